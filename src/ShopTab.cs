/*
 * Backs one treasure tab. Init copies the TemplateShop row into fields and shows how many of the
 * item the player owns, read from PlayerPrefs with the item id as key. UpdateCount rereads that
 * value after it changes, and the getters hand the stored data to callers.
 */
using System;
using UnityEngine;
/// <summary>
/// 宝物按钮组件
/// </summary>
public class ShopTab : MonoBehaviour
{
    public UILabel lblCount;
    public UISprite texIcon;
    public GameObject selectedFrame;
    private int itemId;
    private String count;
    private MoneyType moneyType;
    private String explain;
    private String privilegetext;

    public void Init(TemplateShop shop, bool isSelect)
    {

        // int.Parse throws if shop.itemId is not numeric. A missing PlayerPrefs key shows 0, and
        // item 50005 hides the count label.
        itemId = int.Parse(shop.itemId);
        lblCount.text = PlayerPrefs.GetInt(shop.itemId).ToString();
        selectedFrame.SetActive(isSelect);
        texIcon.spriteName = shop.icon;
        count = shop.count;
        moneyType = (MoneyType)shop.type;
        lblCount.gameObject.SetActive(!(itemId == 50005));
        explain = shop.explain;
        privilegetext = shop.privilege;
    }

    public void UpdateCount()
    {
        lblCount.text = PlayerPrefs.GetInt(itemId.ToString()).ToString();
    }

    public void Selected(bool isSelect)
    {
        selectedFrame.SetActive(isSelect);
    }


    public int GetItemId
    {
        get { return itemId; }
    }

    public string GetCount
    {
        get { return count; }
    }

    public string GetIcon
    {
        get { return texIcon.spriteName; }
    }

    public MoneyType GetMoneyType()
    {
        return moneyType;
    }

    public String GetExplain
    {
        get { return explain; }
    }
    public String PrivilegeInfo
    {
        get
        {
            return privilegetext;
        }
    }
}
