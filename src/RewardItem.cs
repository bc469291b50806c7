/*
 * Reward grid entry that shows an icon and a count label such as "+3".
 */
using UnityEngine;

public class RewardItem : MonoBehaviour
{
    public UILabel lblCount;

    public UISprite texIcon;

	public void Init(string icon,int count)
	{
		texIcon.spriteName=icon;
		lblCount.text=string.Format("+{0}",count);
	}
}
