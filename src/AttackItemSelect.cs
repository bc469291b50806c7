/*
 * Lists the model's inventory items as buttons in a grid and previews the clicked one with a
 * looping skeleton "attack" animation. InitOnAwake must run first to find the child widgets and
 * wire the stamina and VIP buttons. Init rebuilds the buttons, and BtnClick highlights one, shows
 * its description and adds or removes it in ItemTable. CancenlSelect and SelectItem change an
 * item's state by id, and Hide tears the buttons down.
 */
using UnityEngine;
using Core.MVC;
using System.Collections.Generic;

public class AttackItemSelect : UIView
{
	public GameObject itemPrefab;
	
	public SkeletonAnimation objAnimation;
	public SkeletonDataAsset[] skeletonDataList;
	
	private AttackItemTable _mItemTable;
	
	private GameObject _btnAddStamina;
	/// <summary>
	/// Buttons created by Init, one per inventory entry; Hide and the next Init destroy them, and
	/// the by-id lookups search it.
	/// </summary>
	private List<GameObject> _mObjList=new List<GameObject>();
	private UIGrid _militoryGrid;

	private UILabel _describe;
	
	private GameObject _btnVip;
	private UILabel _vipDescribe;
	
	public void InitOnAwake()
	{

		_btnAddStamina = GameUtility.FindDeepChild(gameObject,"Stamina/add").gameObject;
		_militoryGrid = GameUtility.FindDeepChild<UIGrid>(gameObject,"MilitoryList");
		_describe =GameUtility.FindDeepChild<UILabel>(gameObject,"describe");		
		_btnVip = GameUtility.FindDeepChild(gameObject,"VIP/Button").gameObject;
		_vipDescribe =GameUtility.FindDeepChild<UILabel>(gameObject,"VIP/Descript");
		
		UIEventListener.Get(_btnAddStamina).onClick= delegate(GameObject a){
			// The cap is the value under one PlayerPrefs key plus the configured "max"; at or
			// above it the click does nothing, else an exchange of "staminaCount" is raised.
			int maxStamina =PlayerPrefs.GetInt(55000.ToString(), 0)+StaminaConfig.Instance().getInt("max");
			int staminaId = 55001;
			int curStamina = PlayerPrefs.GetInt(staminaId.ToString(), 0);
			if(curStamina >= maxStamina)
				return;
			NotifyManager.RaiseEvent(EventTypes.StaminaExchange,StaminaConfig.Instance().getInt("staminaCount"));	
		};

		UIEventListener.Get(_btnVip).onClick = delegate(GameObject a) {
			UIManager.GetInstance().ShowWindow(WindowID.WindowID_VipPanel);
		};
	}
	
	public override void Init(Model model){
		base.Init(model);
		
		//重置物体池里的数据
		for(int i=_mObjList.Count-1;i>-1;i--){
			DestroyImmediate(_mObjList[i]);
		}
		_mObjList.Clear();
		gameObject.SetActive(true);

		List<int> keyList = new List<int>();
		
		keyList.AddRange(((ModelInventory)_myModel)._inventoryCount.Keys);
		
		foreach(int itemId in keyList){
			GameObject itemObj = NGUITools.AddChild(_militoryGrid.gameObject,itemPrefab);
			itemObj.SetActive(true);
			AttackSelect attackSel = itemObj.GetComponent<AttackSelect>();
			int amount = ((ModelInventory)_myModel)._inventoryCount[itemId];
			TemplateMilitary temMilitary = CsvDoubleKeyManager.Instance.GetData<TemplateMilitary>(itemId,1);
			attackSel.Init(itemId, amount, ((ModelInventory)_myModel).GetIcon(itemId),false,temMilitary.unlock);
			UIBtnListener clickHandler = UIBtnListener.Get(itemObj);
			clickHandler.SetClickListener(BtnClick, itemId);
			_mObjList.Add(itemObj);
		}
		
		_militoryGrid.Reposition();

		_describe.text = string.Empty;
		objAnimation.gameObject.SetActive(false);
		UpdateVip();
	}

	public void BtnClick(GameObject obj,int param)
	{
		objAnimation.gameObject.SetActive(true);
		objAnimation.gameObject.layer =LayerMask.NameToLayer( Layers.Military.ToString() );
		
		//取消其他已经选择的项
		_mObjList.ApplyAllItem(delegate (GameObject AttItem)
		{
			AttItem.GetComponent<AttackSelect>().Selected(false);
		});
		//触发选项动画
		AttackSelect attackSel = obj.GetComponent<AttackSelect>();
		attackSel.Selected(true);

		
		_describe.text = ((ModelInventory)_myModel).GetDiscription(param);
		
		
		// Assets are indexed by item id minus 10010001, so id 10010003 uses element 2; ids must
		// lie in that contiguous range.
		objAnimation.skeletonDataAsset = skeletonDataList[param - 10010001];
		objAnimation.AnimationName = "attack";
		objAnimation.loop = true;
		objAnimation.Reset();
		
		// Locked items still get the highlight, description and preview but never enter the table.
		if(attackSel.IsLock())
		{
			return;
		}
		
		// An item that does not report IsSelect is confirmed and added to ItemTable; one that does
		// is removed from the table instead.
		if(!attackSel.IsSelect())
		{
			//之前没有选中
			attackSel.SureSelect();
			ItemTable.AddItem(attackSel,param);
		}
		else
		{
			ItemTable.DeleteItem(param);
		}
		
	}
	
	public void Hide()
	{
		//重置物体池里的数据
		for(int i=_mObjList.Count-1;i>-1;i--){
			DestroyImmediate(_mObjList[i]);
		}
		_mObjList.Clear();
		
		gameObject.SetActive(false);
		objAnimation.skeletonDataAsset = null;
		objAnimation.AnimationName = string.Empty;
		objAnimation.loop = false;
	}
	
	public AttackItemTable ItemTable
	{
		set
		{
			_mItemTable = value;
		}
		get{
			return _mItemTable;
		}
	}
	
	public void CancenlSelect(int id)
	{
		foreach(GameObject obj in _mObjList)
		{
			if(obj.GetComponent<AttackSelect>().GetId() == id)
			{
				obj.GetComponent<AttackSelect>().CancelSelect();
				break;
			}
		}
	}
	
	/// <summary>
	/// Sets only the first matching button's own state, leaving ItemTable untouched; an unknown id
	/// does nothing.
	/// </summary>
	public void SelectItem(int id)
	{
		foreach(GameObject obj in _mObjList)
		{
			if(obj.GetComponent<AttackSelect>().GetId() == id)
			{
				obj.GetComponent<AttackSelect>().Selected(true);
				obj.GetComponent<AttackSelect>().SureSelect();
				break;
			}
		}
	}

	public void UpdateVip()
	{
		// A VIP value of 0 shows the button and a positive one the description; a negative value
		// hides both.
		_btnVip.SetActive(PlayerPrefs.GetInt("VIP",0)==0);
		_vipDescribe.gameObject.SetActive (PlayerPrefs.GetInt("VIP",0)>0);
	}
}
