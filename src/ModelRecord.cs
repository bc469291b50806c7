/*
 * Totals the gold and crystal taken this battle. RobGold notifies listeners with the new gold
 * total, while RobWater adds to the crystal total without an event; zero counts are ignored.
 */
using UnityEngine;
using Core.MVC;

public class ModelRecord : Model
{
	int _spoilsGoldGet;
	int _spoilsCrystalGet;

	public int SpoilsGoldGet
	{
		get { return _spoilsGoldGet; }
	}

	public int SpoilsCrystalGet
	{
		get { return _spoilsCrystalGet; }
	}

	public void Init()
	{
		_spoilsGoldGet = 0;
		_spoilsCrystalGet = 0;
	}

	public void RobGold(int count)
	{
		if (count == 0)
			return;
		_spoilsGoldGet += count;

		Refresh(RecordEvents.SelfGoldChange, _spoilsGoldGet);
	}

	public void RobWater(int count)
	{
		if (count == 0)
			return;
		_spoilsCrystalGet += count;
	}
}
