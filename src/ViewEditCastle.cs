/*
 * Castle edit view that builds a room from a model's prefab as its own child. It shows a save
 * result in the Result label for about three seconds.
 */
using UnityEngine;
using Core.MVC;

public class ViewEditCastle : View {

	UILabel _lbl;

	public override void Init(Model model)
	{
		base.Init(model);
		BindModel(EditEvents.CreateBuilding, CreateBuilding);
		BindModel(EditEvents.SaveResult, SaveResult);
	}

	private void CreateBuilding(object[] objs)
	{
		ModelEditRoom model = objs[0] as ModelEditRoom;
		GameObject roomObj = (GameObject) GameObject.Instantiate(Resources.Load<GameObject>(model.prefabPath));
		roomObj.transform.parent = this.transform;
		ViewEditRoom viewEditRoom = roomObj.AddComponent<ViewEditRoom>();
		viewEditRoom.Init(model);
	}

	private void SaveResult(object[] objs)
	{
		if (!_lbl) {
			_lbl = GameObject.Find("Result").GetComponent<UILabel>();
		}
		// While a message is showing, later results are dropped.
		if (_lbl.text != string.Empty) {
			return;
		}

		if ((bool)objs[0]) {
			_lbl.text = "数据已保存";
		} else {
			_lbl.text = "建筑摆放不合理，无法保存数据";
		}
		// setInterval first runs after 3 s, clears the label and cancels itself.
		InvokeRepeating("setInterval", 3, 1);
	}

	void setInterval()
	{
		_lbl.text = string.Empty;
		CancelInvoke("setInterval");
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
}
