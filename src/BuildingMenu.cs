/*
 * Fills a scrolling grid with one button per edit-room table row and highlights the clicked one.
 * Every click raises ClickBuildingIcon with the row id; the highlight is a button's fourth child,
 * moved from the previously clicked button to the new one.
 */
using System.Collections.Generic;
using UnityEngine;
using Core.MVC;

public class BuildingMenu : MonoBehaviour
{
    public UnityEngine.GameObject attacItemPrefab;
    public UIGrid itemGrid;
    public GameObject scrollBar;
    private void Start()
    {
        Dictionary<string, TemplateEditRoom> itemList = CsvManager.Instance.GetCsv<TemplateEditRoom>();
        foreach (KeyValuePair<string, TemplateEditRoom> item in itemList)
        {
            GameObject go = NGUITools.AddChild(itemGrid.gameObject, attacItemPrefab);
            go.SetActive(true);
            AttackItem attackItem = AttackItem.Get(go);
            attackItem.lblCount.text = item.Value.name;
            attackItem.texIcon.spriteName = item.Value.icon;
            UIBtnListener clickHandler = UIBtnListener.Get(go);
            // The row id string must parse as an int, else int.Parse throws and the remaining rows
            // are not added.
            clickHandler.SetClickListener(BtnClick, int.Parse(item.Value.id));
        }
        itemGrid.Reposition();
        UIScrollView scr = gameObject.GetComponent<UIScrollView>();
        scr.UpdatePosition();
    }

    private void InitBuildingNum(object[] objs)
    {
        // Does nothing until a button has been clicked; otherwise hides the fifth child of the
        // highlighted button.
        if (currentBM != null)
        {
            currentBM.transform.GetChild(4).gameObject.SetActive(false);
        }
    }

    GameObject currentBM;

    private void BtnClick(GameObject gameObj, int param)
    {
        NotifyManager.RaiseEvent(EditorEvents.ClickBuildingIcon, param);
        if (currentBM == null || currentBM != gameObj)
        {
            if (currentBM != null)
            {
                currentBM.transform.GetChild(3).gameObject.SetActive(false);
            }
            currentBM = gameObj;
            currentBM.transform.GetChild(3).gameObject.SetActive(true);
        }
    }
    private void OnDestroy()
    {	
    }
}
