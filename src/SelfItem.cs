/*
 * Counter for the player's gold or crystal. When the record model reports a change, the label
 * counts from the shown value to the new one over timeMax seconds while the icon tween plays. Init
 * must run first, since it sets the type that decides which event is bound.
 */
using Core.MVC;
using UnityEngine;

public class SelfItem : UIView
{
    public UILabel crtCount;

    public UISprite icon;

    public float timeMax;

    private SourceTypes _type;

    private TweenScale _iconAnim;

    private int _countTo;

    private int _countFrom;

    private int _countCrt;

    private float _timeTo;

    private bool _isJump;

    public void Init(Model model, SourceTypes type)
    {
        base.Init(model);
        _countFrom = _countTo = _countCrt = 0;
        _isJump = false;
        _type = type;
        _iconAnim = icon.GetComponent<TweenScale>();
        _iconAnim.enabled = false;
		icon.transform.localScale=Vector3.one;
        BindEventHandle();

    }
    private void Update()
    {
        if (_isJump)
        {
            // Progress runs from 0 to 1 across timeMax, and Mathf.Lerp clamps it. Going from 100
            // to 200 with timeMax 2, the label shows 150 one second in and exactly 200 once time
            // passes _timeTo.
            _countCrt = (int)Mathf.Lerp(_countFrom, _countTo, 1 - (_timeTo - Time.time) / timeMax);
            SetCrtCount(_countCrt);
            if (Time.time > _timeTo)
            {
                _isJump = false;
                _iconAnim.enabled = false;
            }
        }
    }
    private void BindEventHandle()
    {
        switch (_type)
        {
            case SourceTypes.Gold:
                BindModel(RecordEvents.SelfGoldChange, CountChange);
                break;
            case SourceTypes.Crystal:
                BindModel(RecordEvents.SelfCrystalChange, CountChange);
                break;
        }

		// Shows 0 until the first change arrives.
		SetCrtCount(_countCrt);
    }

    private void CountChange(params object[] obj)
    {
        _countTo = (int)obj[0];
        // A change that arrives mid-count restarts from the value currently shown, so the label
        // never jumps back.
        _countFrom = _countCrt;
        _timeTo = Time.time + timeMax;
        _isJump = true;
        _iconAnim.enabled = true;
    }
	
	private void SetCrtCount(int crt)
	{
		crtCount.text=crt.ToString();
	}
}
