using UnityEngine;

/// <summary>
/// The boss life bar of the battle HUD: a filled sprite, the boss icon and the life in numbers.
/// </summary>
public class BossHPBarControl : MonoBehaviour
{
	public UISprite spHp;
	public UISprite spIcon;
	public UILabel lblHp;

	public void InitBoosBar(int cur, int max, string icon)
	{
		spIcon.spriteName = icon;
		UpdateBossBar(cur, max);
	}

	public void UpdateBossBar(int cur, int max)
	{
		if (cur < 0)
		{
			cur = 0;
		}
		spHp.fillAmount = (float)cur / (float)max;
		lblHp.text = cur + "/" + max;
	}
}
