/*
 * Displays one shop entry and keeps the id and currency type it was set up with, so a caller can
 * read back the chosen item, its price text and its count. Init fills every widget and clears the
 * selection marker; Selected then toggles that marker.
 */
using UnityEngine;

/// <summary>
/// 两数据，一个是物品id一个是物品个数
/// </summary>
public class ShopItem : MonoBehaviour
{
    public UILabel lblCount;              //购买的物品个数
    public UISprite texIcon;              //购买的物品图片
    public UISprite moneyIcon;            //金钱图标
    public UILabel moneyText;             //消费金钱个数
    public GameObject selectForm;         //选中标示
    public UILabel privilege;//附加内容


    private MoneyType moneyType;          //金钱类型
    private int itemId;                             //物品ID

    /// <summary>
    /// For MT_Rmb the currency icon is hidden, and any other type shows the fixed icon_13 sprite.
    /// Item 50005 hides its count, and privilege text equal to "1" hides the privilege label.
    /// </summary>
    public virtual void Init(string icon, MoneyType type, string money, string count, int id, string privilegetext)
    {
        if (type == MoneyType.MT_Rmb)
        {
            moneyIcon.gameObject.SetActive(false);

        }
        else
        {
            moneyIcon.gameObject.SetActive(true);
            moneyIcon.spriteName = "icon_13";

        }
        moneyText.text = money;
        lblCount.text = count;
        texIcon.spriteName = icon;
        lblCount.gameObject.SetActive(!(id == 50005));
        moneyType = type;
        itemId = id;
        selectForm.SetActive(false);
        privilege.text = privilegetext;
        privilege.gameObject.SetActive(!privilegetext.Equals("1"));

    }

    public MoneyType GetMoneyType()
    {
        return moneyType;
    }


    public string GetMoney()
    {
        return moneyText.text;
    }

    public string GetMoneyT()
    {
        return moneyText.text;
    }


    public int GetItemId()
    {
        return itemId;
    }

    public int GetItemCount()
    {
        // Reads the count back from the label text, so int.Parse throws FormatException if Init
        // was given a count that is not an integer.
        return int.Parse(lblCount.text);
    }

    public void Selected(bool select)
    {
        selectForm.SetActive(select);
    }
}
public class ShopItem2 : ShopItem
{
    public UIGrid giftGrid;//奖励显示
}
