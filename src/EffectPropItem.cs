/*
 * Effect-prop button that swaps its count label for a gold price and drains a cooling overlay as
 * the cooldown runs down.
 */
using Core.MVC;
using UnityEngine;

public class EffectPropItem : AttackItem
{
    public UILabel lbGold;
    public UISprite spCooling;

    public void Init(int id, int count, string icon)
    {
        Init(id, count, icon, false);
		lbGold.gameObject.SetActive(false);
        spCooling.fillAmount = 0;

        SetCount(count);
    }

	public override void SetCount(int count)
	{
		lblCount.text=count.ToString();
		lbGold.gameObject.SetActive(false);
		lblCount.gameObject.SetActive(true);
	}
	
	public void SetGold(int goldnum)
	{
		lblCount.gameObject.SetActive(false);
		lbGold.gameObject.SetActive(true);
		lbGold.text=goldnum.ToString();
	}
	
	public override void CoolingSet()
	{
		// Runs only while both times are positive, and each frame's time is subtracted. With 3 s
		// of a 6 s cooldown left, the fill is 0.5.
		if(_cddeltaTime>0 && _cdAllTime>0)
		{
			_cddeltaTime-=Time.deltaTime;
            spCooling.fillAmount = _cddeltaTime / _cdAllTime;
		}
	}
}
