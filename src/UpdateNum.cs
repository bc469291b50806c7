/*
 * Animates a label from its current number to a target over timeMax seconds; Init sets a value
 * without animation.
 */
using UnityEngine;

public class UpdateNum : MonoBehaviour {

	public UILabel crtCount;
	public float timeMax;


	private int _countTo;
	private int _countFrom;
	private int _countCrt;

	private float _timeTo;
	private bool _isJump;

	public void Init(int count){
		crtCount.text =count.ToString();
		_countCrt = count;
	}

	public void SetCount(int count){
		_countTo = count;
		_countFrom = _countCrt;
		_timeTo = Time.time + timeMax;
		_isJump = true;
	}

	void Update () {
		if(_isJump){
			// Progress clamps at 1; from 0 to 100 with timeMax 2, one second in shows 50.
			_countCrt =  (int)Mathf.Lerp(_countFrom,_countTo,1-(_timeTo-Time.time)/timeMax);
			crtCount.text =_countCrt.ToString();
			if(Time.time>_timeTo){
				_isJump = false;
			}
		}
	}
}
