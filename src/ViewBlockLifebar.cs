/*
 * Slider lifebar for a block that starts hidden, shows on each GetAttack event and hides itself 5
 * s after the latest one. The slider takes the event's int value over max life, e.g. 60 of 120
 * gives 0.5. A value of zero or below hides it at once.
 */
using UnityEngine;
using Core.MVC;

public class ViewBlockLifebar : View {

    float       _maxLife;
    float       _existTime;
    float       _showTime;
    UISlider    _blood;
	
	public override void Init(Model model)
    {
		base.Init(model);
		BindEventHandler();
        _maxLife = (model as ModelBlock).maxLife;
        _existTime = 5;
        _blood = gameObject.GetComponentInChildren<UISlider>();
        _blood.value = 1;
        gameObject.SetActive(false);
	}
	
    void Update()
    {
        if (Time.time - _showTime > _existTime)
        {
            gameObject.SetActive(false);
        }
    }

    void GetAttackHandle(object[] objs)
    {
        gameObject.SetActive(true);
        _showTime = Time.time;
        
        int reduce = (int)objs[0];
        if (reduce <= 0)
        {
            gameObject.SetActive(false);
            return;
        }

        _blood.value = reduce / _maxLife;
    }

	void BindEventHandler()
	{
        BindModel(BlockEvents.GetAttack, GetAttackHandle);
	}
}
