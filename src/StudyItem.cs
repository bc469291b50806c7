/*
 * Shows one upgradable entry with level text, icon, selection frame and a flag that UpdateFlag
 * turns on only when stored material counts cover the next level's requirements. Init must run
 * first, since it locates the flag.
 */
using UnityEngine;

public class StudyItem : MonoBehaviour
{
    public UILabel lblCount;
    public UISprite texIcon;
    public GameObject selectedFrame;
    private GameObject _flag;
    private int _itemId;

    public void Init(int id, string level, string icon, bool isSelect)
    {
        _itemId = id;
        lblCount.text = level;
        selectedFrame.SetActive(isSelect);
        texIcon.spriteName = icon;
        _flag = GameUtility.FindDeepChild(gameObject, "flag").gameObject;
    }

    public void Selected(bool isSelect)
    {
        selectedFrame.SetActive(isSelect);
    }

    public  int GetID()
    {
        return _itemId;
    }

    public void SetLevel(string level)
    {
        lblCount.text = level;
    }

    public void UpdateFlag()
    {
        _flag.SetActive(false);
        // The level defaults to 1 when nothing is stored; at or above the EffectProp row count the
        // flag stays hidden.
        int curLevel = PlayerPrefs.GetInt(_itemId.ToString(), 1);
        int maxLevel = CsvDoubleKeyManager.Instance.GetDataByType<EffectProp>(_itemId).Count;
        if (curLevel >= maxLevel)
        {
            return;
        }

        EffectProp prop = CsvDoubleKeyManager.Instance.GetData<EffectProp>(_itemId, curLevel);

        float stuffNeedCount = 0;
        string[] uptateArr = prop.upgradeNeed.Split(';');
        // upgradeNeed holds id;count pairs, so i steps by two.
        for (int i = 0, iMax = uptateArr.Length; i < iMax; i += 2)
        {
            int needcount = int.Parse(uptateArr[i + 1]);
            int curcount = PlayerPrefs.GetInt(uptateArr[i], 0);

            if (needcount > curcount)
            {
                // Each shortfall adds the missing amount times the ratio; e.g. need 5, have 2,
                // ratio 0.5 adds 1.5, which keeps the flag off.
                float sum = (needcount - curcount) * (StuffExchange.Instance().getFloat(int.Parse(uptateArr[i])-50001, "ratio"));
                stuffNeedCount += sum;
            }
        }

        //当转化的材料值重量<=0时说明可以升级
        if (stuffNeedCount <= 0)
        {
            _flag.SetActive(true);
        }

    }

}
