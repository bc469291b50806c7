/*
 * Shows one gift entry by setting its sprite name and count label.
 */
using UnityEngine;

public class GiftItem : MonoBehaviour
{

    public UISprite spicon;//图标
    public UILabel lbcount;//个数


    public void Init(string icon, string count)
    {
        spicon.spriteName = icon;
        lbcount.text = count;
    }
}
