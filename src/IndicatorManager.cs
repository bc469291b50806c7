/*
 * Shows a range indicator for a selected defensive tower and hides it about a second after the
 * selection is cleared. Static methods forward to the instance stored in Awake. Selecting a tower
 * hides any shown indicator, then picks a prefab by the model's indicatorType, loading it from the
 * prefab factory on first use. It parents the prefab here and places and scales it from the
 * tower's fire position and searchRadius. clearTime links selection and Update: clearing stores
 * the current time, selecting sets it far ahead, and Update hides the indicators once more than
 * one second has passed since it.
 */
using UnityEngine;

public class IndicatorManager : MonoBehaviour
{
    Transform _rangeIndicatorCone;
    Transform _rangeIndicatorRect;
    Transform _rangeEmpty;
    Transform _rangeIndicator;
    Transform _propEffect;

    static IndicatorManager instance;
    ViewBlock selectedTower;
    float clearTime;

    public static IndicatorManager GetInstance()
    {
        return instance;
    }
    
    void Awake()
    {
        instance = this;
        ClearSelectedTower();
    }

    public static void ClearSelectedTower()
    {
        instance._ClearSelectedTower();
    }

    public void _ClearSelectedTower()
    {
        clearTime = Time.time;
    }

    public static void SelectTower(ViewBlock tower)
    {
        instance._SelectTower(tower);
    }

    public void _SelectTower(ViewBlock tower)
    {

        // Clearing first means a null tower only starts the one-second countdown, leaving any
        // current indicator visible until Update hides it.
        _ClearSelectedTower();
        
        if (tower == null)
        {
            return;
        }
        
        // The previous tower's indicator is hidden before the new tower's one shows.
        HideIndicators();

        selectedTower = tower;
        clearTime = 1048575f;
        
        
        ModelCoreDefense modelCoreDe = selectedTower.MyModel as ModelCoreDefense;
        float searchRadius = modelCoreDe.searchRadius;

        if (modelCoreDe.indicatorType == 1)     //circle
        {
            if( _rangeIndicator ==  null ) {
                _rangeIndicator = ToolSingleton<Core.Asset.AssetPrefabFactory>.Instance.GetAsset("Indicator/Prefab/RangeIndicator").transform;
                _rangeIndicator.parent = transform;
            }

            _rangeIndicator.position = tower.firePos.position;
            // Scale is the diameter: a searchRadius of 3 gives a 6 by 6 indicator.
            _rangeIndicator.localScale = new Vector3(2.0f * searchRadius, 2.0f * searchRadius, 1);
            _rangeIndicator.gameObject.SetActive(true);
        }
        else if (modelCoreDe.indicatorType == 2)        //scan line
        {
            if (_rangeIndicatorCone == null)
            {
                _rangeIndicatorCone = ToolSingleton<Core.Asset.AssetPrefabFactory>.Instance.GetAsset("Indicator/Prefab/RangeIndicatorCone").transform;
                _rangeIndicatorCone.parent = transform;
            }

            _rangeIndicatorCone.position = tower.firePos.position;
            _rangeIndicatorCone.localScale = new Vector3(2.0f * searchRadius, 2.0f * searchRadius, 1);
            _rangeIndicatorCone.gameObject.SetActive(true);
        }
        else if (modelCoreDe.indicatorType == 3 || modelCoreDe.indicatorType == 4)      //scan rect
        {
            if (_rangeIndicatorRect == null)
            {
                _rangeIndicatorRect = ToolSingleton<Core.Asset.AssetPrefabFactory>.Instance.GetAsset("Indicator/Prefab/RangeIndicatorRectangle").transform;
                _rangeIndicatorRect.parent = transform;
            }

            // Type 3 shifts the rectangle half its width toward negative x and type 4 toward
            // positive x. With radius 4 and fire x 10 the centre is at 8 or 12, while y and z come
            // from the tower's transform rather than its fire point.
            float factor = modelCoreDe.indicatorType == 3 ? 1 : -1;
            _rangeIndicatorRect.position = new Vector3(tower.firePos.position.x - searchRadius / 2.0f * factor, tower.transform.position.y, tower.transform.position.z);
            // Width equals searchRadius and height is the model's attackHeight.
            _rangeIndicatorRect.localScale = new Vector3(searchRadius, (float)modelCoreDe.attackHeight, 1);
            _rangeIndicatorRect.gameObject.SetActive(true);
        }
        else if (modelCoreDe.indicatorType == 5)
        {
            if (_rangeEmpty == null)
            {
                _rangeEmpty = ToolSingleton<Core.Asset.AssetPrefabFactory>.Instance.GetAsset("Indicator/Prefab/PaijipaoIndicator").transform;
                _rangeEmpty.parent = transform;
            }

            _rangeEmpty.position = tower.firePos.position;
            _rangeEmpty.localScale = new Vector3(2.0f * searchRadius, 2.0f * searchRadius, 1);
            _rangeEmpty.gameObject.SetActive(true);
        }
    }

    public static void TowerScanAngleChanged(ViewDefense tower)
    {
    }

    void Update()
    {
        if (selectedTower != null && (Time.time - clearTime > 1))
        {
            selectedTower = null;
            HideIndicators();
        }
    }

    void HideIndicators()
    {
        // Each indicator exists only after its type was first selected, so unloaded ones are
        // skipped.
        if (_rangeIndicator) _rangeIndicator.gameObject.SetActive(false);
        if (_rangeIndicatorCone) _rangeIndicatorCone.gameObject.SetActive(false);
        if (_rangeIndicatorRect) _rangeIndicatorRect.gameObject.SetActive(false);
        if (_rangeEmpty) _rangeEmpty.gameObject.SetActive(false);
    }
}
