/*
 * Builds and runs the bar of attack buttons: a pool of soldier slots sized from the stored VIP
 * value, one missile button per missile template row, and one effect-prop button per prop group.
 * During selection, AddItem, DeleteItem and BtnClick fill and repack the soldier slots, and the
 * missile buttons are shifted to sit after the filled slots. GameStart rebuilds _itemDic to hold
 * the chosen soldiers plus every missile and prop, so model events and clicks during play can find
 * any button by id. InitOnAwake must run before Init, because Init clears _itemDic and walks lists
 * that InitOnAwake creates.
 */
using System;
using Core.MVC;
using UnityEngine;
using System.Collections.Generic;

public class AttackItemTable : UIView
{
    public GameObject _itemPrefab;

	public GameObject _missilePrefab;

    public UIGrid effectPropGrid;

    /// <summary>
    /// Slot pool; list order is display order, and a filled slot sits at x = 110 * index.
    /// </summary>
    private List<AttackItem> _itemList;

    private List<MissileItem> _missileList;

    private List<EffectPropItem> _propList;

    /// <summary>
    /// Maps an id to its button. During selection it holds only the chosen soldiers; after
    /// GameStart it also holds all missiles and props.
    /// </summary>
    private Dictionary<int,AttackItem> _itemDic;

    /// <summary>
    /// Set through SetRemoveItemFun and called with the id each time a chosen soldier is dropped.
    /// </summary>
    private Action<int> _removeItem;

    public void InitOnAwake()
    {
        _itemList=new List<AttackItem>();
        // PlayerPrefs.GetInt returns 0 for a missing key, so a player with no VIP value gets 3
        // slots; VIP 2 gives 5.
        int maxCount=3+PlayerPrefs.GetInt("VIP");
        for (int i = 0; i < maxCount; i++)
        {
            GameObject obj = NGUITools.AddChild(gameObject, _itemPrefab);
            obj.name = "Item" + (i + 1);
            AttackItem item = obj.GetComponent<AttackItem>();
            item.Clear();
            item.Show(false);
            _itemList.Add(item);
        }
        _itemDic=new Dictionary<int, AttackItem>();


		_missileList=new List<MissileItem>();
		_propList=new List<EffectPropItem>();
		// Creates one button per missile table row with a starting count of 0, and Init fills in
		// the real counts. int.Parse throws if a row id is not numeric.
		Dictionary<string,TemplateMissile>.Enumerator enumerator=CsvManager.Instance.GetCsv<TemplateMissile>().GetEnumerator();
		int j=0;
		while(enumerator.MoveNext())
		{
			GameObject obj = NGUITools.AddChild(gameObject, _missilePrefab);
            obj.name = "missile" + (j + 1);
            MissileItem item = obj.GetComponent<MissileItem>();
			int id=int.Parse(enumerator.Current.Value.id);
			item.Init(id,0,enumerator.Current.Value.icon);
            item.Show(true);
			// Missile clicks use the same handler as soldier slots, and BtnClick tells them apart
			// by game state and id.
			item.AddAction(BtnClick);
            _missileList.Add(item);
			j++;
		}
        j = 0;

        Dictionary<int, Dictionary<int, EffectProp>> effectProps = CsvDoubleKeyManager.Instance.GetCsv<EffectProp>();
        foreach (KeyValuePair<int, Dictionary<int, EffectProp>> item in effectProps)
        {
            GameObject obj = NGUITools.AddChild(effectPropGrid.gameObject, Resources.Load<GameObject>("UserInterface/Prefab/EffectPropItem"));
            obj.name = "effectProp" + (j + 1);
            EffectPropItem itemProp = obj.GetComponent<EffectPropItem>();
            // The icon comes from the inner entry keyed 1, so every prop group needs an entry
            // under that key.
            itemProp.Init(item.Key, 0, item.Value[1].icon);
            itemProp.Show(true);
            itemProp.AddAction(PropClick);
            _propList.Add(itemProp);
            j++;
        }
        effectPropGrid.Reposition();
        // The prop grid stays hidden until GameStart decides whether to show it.
        effectPropGrid.gameObject.SetActive(false);
	}
	
	public override void Init(Model model)
	{
		base.Init(model);
		// Clears the previous selection before each new one. _myModel must be a ModelInventory, or
		// the casts below yield null.
		_itemDic.Clear();
        effectPropGrid.gameObject.SetActive(false);
		foreach(MissileItem item in _missileList)
		{
			item.SetCount((_myModel as ModelInventory).GetCount(item.GetId()));
			// The paid count is read from PlayerPrefs under the missile id as a string, with a
			// default of 0.
			item.SetPayCount(PlayerPrefs.GetInt(item.GetId().ToString(),0));
		}
        // The handlers index _itemDic directly, so the events must only carry ids present in it.
        BindModel(InventoryEvents.UseInventory, UseInventoryHandle);
        BindModel(InventoryEvents.UseMissile, UseMissileHandle);

        for (int i = 0; i < _itemList.Count; i++)
        {
            _itemList[i].Clear();
            _itemList[i].Show(false);
        }
        // With _itemDic now empty, the missiles are laid out from x = 0.
        UpdateMissilePos();
	}
	
	public void SetRemoveItemFun(Action<int> fun)
	{
		_removeItem=fun;
	}
	
	private void RemoveItem(int id)
	{
		// Dropping an item with no callback set does nothing beyond the local update.
		if(_removeItem!=null)
		{
			_removeItem(id);
		}
	}

    public void AddItem(AttackSelect item,int id)
    {
        // A repeated pick is ignored, so an id is never added twice.
        if(_itemDic.ContainsKey(id))
        {
            return;
        }
        int count = _itemDic.Count;
        // The first Count-1 picks fill slots in order. After that, each new pick goes into the
        // last slot and evicts whatever that slot held. With 3 slots, picks A, B and C take slots
        // 0, 1 and 2, and a fourth pick D evicts C from slot 2.
        if(_itemDic.Count>=_itemList.Count-1)
        {
            count = _itemList.Count - 1;
            _itemDic.Remove(_itemList[count].GetId());
            RemoveItem(_itemList[count].GetId());
        }
        _itemList[count].Init(id, (_myModel as ModelInventory).GetCount(id), item.GetIcon());
		_itemList[count].Show(true);
		
		// Uses the same 110-unit step as UpdateMissilePos, so soldiers and missiles line up in one
		// row.
		_itemList[count].transform.localPosition=new Vector3(110*count,0,0);
        _itemList[count].AddAction(BtnClick);
		_itemDic.Add(id,_itemList[count]);
		UpdateMissilePos();
    }

    public void DeleteItem(int id)
    {
        _itemDic.Remove(id);
		RemoveItem(id);
        UpdateItemList();
    }
	
	/// <summary>
	/// Missiles start right after the chosen soldiers. With 2 soldiers chosen, missile 0 goes to x
	/// = 220 and missile 1 to x = 330.
	/// </summary>
	private void UpdateMissilePos()
	{
		int itemCount=_itemDic.Count;
		for(int i=0;i<_missileList.Count;i++)
		{
			_missileList[i].transform.localPosition=new Vector3(110*(i+itemCount),0,0);
		}
	}
	
	/// <summary>
	/// Rewrites the slots from _itemDic in its enumeration order, packing the chosen soldiers into
	/// slots 0..n-1. The remaining slots are cleared and hidden, and then the missiles are moved
	/// up.
	/// </summary>
	private void UpdateItemList()
    {
		int index=0;
        foreach (KeyValuePair<int, AttackItem> item in _itemDic)
        {
			_itemList[index].Init(item.Key,(_myModel as ModelInventory).GetCount(item.Key),(_myModel as ModelInventory).GetIcon(item.Key));
			_itemList[index].Show(true);
			_itemList[index].AddAction(BtnClick);
			_itemList[index].transform.localPosition=new Vector3(110*index,0,0);
			index++;
        }
		for(;index<_itemList.Count;index++)
		{
			_itemList[index].Clear();
            _itemList[index].Show(false);
		}
		UpdateMissilePos();
    }
	
	private void UseInventoryHandle(params object[] objs)
	{
		// The arguments are the item id and its new count; _itemDic[id] throws if the id is not
		// present.
		int id = (int)objs[0];
		int count=(int)objs[1];
		_itemDic[id].SetCount(count);

        // When a prop runs out, its button switches to a gold price. The prop row is chosen by id
        // and by the value stored under the id (default 1). buyCount lists prices separated by ';'
        // and is indexed by use count, clamped to the last entry: for "10;20;40" and a use count
        // of 5, the index becomes 2 and the price is 40. An empty or "0" buyCount leaves the count
        // label in place.
        if (ConstantFun.IsProp(id) && count == 0)
        {
            int useCount = (_myModel as ModelInventory).GetUseCount(id);
            EffectProp prop = CsvDoubleKeyManager.Instance.GetData<EffectProp>(id, PlayerPrefs.GetInt(id.ToString(), 1));
			if(!prop.buyCount.Equals(string.Empty) && !prop.buyCount.Equals("0"))
			{
	            string[] goldInfo = prop.buyCount.Split(new char[] { ';' });
	            if (useCount >= goldInfo.Length)
	            {
	                useCount = goldInfo.Length - 1;
	            }
	            (_itemDic[id] as EffectPropItem).SetGold(int.Parse(goldInfo[useCount]));
	            (_itemDic[id] as EffectPropItem).SetCDTime(prop.cdTime);
			}
        }
	}
	
	private void UseMissileHandle(params object[] objs)
	{
		// The arguments are the id, the count and a spend flag. Spending updates the owned count;
		// otherwise the paid count is updated.
		int id = (int)objs[0];
		int count=(int)objs[1];
		bool isSpend=(bool)objs[2];
		if(isSpend)
		{
			(_itemDic[id] as MissileItem).SetCount(count);
		}
		else
		{
			(_itemDic[id] as MissileItem).SetPayCount(count);
		}
    }

    public void SetItemCount(int id, int count)
    {
        // Unknown ids are ignored. Missiles get their paid count set; everything else gets its
        // owned count.
        if(!_itemDic.ContainsKey(id))
        {
            return;
        }
        if (ConstantFun.IsMissile(id))
        {
			(_itemDic[id] as MissileItem).SetPayCount(count);
        }
        else
        {
            _itemDic[id].SetCount(count);
        }
    }

    public void BtnClick(int id)
    {
		// During selection, a click removes that soldier and repacks the slots.
		if(ToolSingleton<ManagerGameState>.Instance.GetState==GameState.GS_Select_AttackItem)
		{
			_itemDic.Remove(id);
			RemoveItem(id);
	        UpdateItemList();
		}
		else if(ToolSingleton<ManagerGameState>.Instance.GetState==GameState.GS_Game_Play)
		{
			// During play, the click makes this id the current attack and highlights it. A missile
			// the inventory cannot use also opens the shop, with the id as window data.
			AttackIDChange(id);
			UpdateSelect(id);
			if(ConstantFun.IsMissile(id) && !ModelBattlefield.Instance.modelInventory.CanUseInventory(id))
			{
				ShowWindowData data=new ShowWindowData();
				data.data=id;
				UIManager.GetInstance().ShowWindow(WindowID.WindowID_Shop,data);
			}
		}
    }

    public void PropClick(int id)
    {
        // Props respond only during play, never in the selection state.
        if (ToolSingleton<ManagerGameState>.Instance.GetState == GameState.GS_Game_Play)
        {
            AttackIDChange(id);
            UpdateSelect(id);
        }
    }

    private void UpdateSelect(int id)
    {
        foreach (KeyValuePair<int, AttackItem> item in _itemDic)
        {
			// Highlights only the entry whose key matches id and clears all others.
			item.Value.Selected(item.Key == id);
        }
    }

    private void AttackIDChange(int id)
    {
        NotifyManager.RaiseEvent(EventTypes.ChangeAttackID, id);
    }

    public void GameStart()
    {
        // Relies on the chosen soldiers sitting in slots 0..n-1, which AddItem and UpdateItemList
        // keep true.
        int selectedCount = _itemDic.Count;
        _itemDic.Clear();
        int militaryTotal=0;
		for (int i = 0; i < selectedCount; i++)
        {
            _itemDic.Add(_itemList[i].GetId(), _itemList[i]);
            // The owned counts of the chosen soldiers are summed into MilitaryTotalCount.
            militaryTotal += ModelBattlefield.Instance.modelInventory.GetCount(_itemList[i].GetId());
        }
        ModelBattlefield.Instance.modelInventory.MilitaryTotalCount = militaryTotal;
        foreach(MissileItem item in _missileList)
        {
            _itemDic.Add(item.GetId(), item);
        }
        foreach(EffectPropItem item in _propList)
        {
            // Props are re-initialised with current inventory counts, keeping the sprite they
            // already show.
            item.Init(item.GetId(), ModelBattlefield.Instance.modelInventory.GetCount(item.GetId()), item.texIcon.spriteName);
            _itemDic.Add(item.GetId(),item);
        }
        // The loop breaks after one pass, so the first entry in enumeration order becomes the
        // starting attack. An empty _itemDic selects nothing.
        foreach (KeyValuePair<int, AttackItem> item in _itemDic)
        {
            AttackIDChange(item.Key);
            UpdateSelect(item.Key);
            break;
        }
        effectPropGrid.gameObject.SetActive((_myModel as ModelInventory).IsShowPropList());
    }

    public bool IsSelectMilitary(int level)
    {
        // Levels 5 and up need 3 soldiers, levels 2–4 need 2, and any other level needs 1. For
        // example, level 3 with one soldier chosen shows the two-soldier message and returns
        // false.
        if (level >=5)
        {
            if (_itemDic.Count < 3)
            {
                UIManager.GetInstance().ShowMessageBox("Please choose 3 kinds of soldiers！", "Cancle", (a) => { UIManager.GetInstance().CloseMessageBox(); });
                return false;
            }
        }
        else if (level >= 2)
        {
            if (_itemDic.Count < 2)
            {
                UIManager.GetInstance().ShowMessageBox("Please choose 2 kinds of soldiers！", "Cancle", (a) => { UIManager.GetInstance().CloseMessageBox(); });
                return false;
            }
        }
        if (_itemDic.Count < 1)
        {
            UIManager.GetInstance().ShowMessageBox("Please choose your soldiers first！", "Cancle", (a) => { UIManager.GetInstance().CloseMessageBox(); });
            return false;
        }
        return true;
    }

    /// <summary>
    /// Adds one more hidden slot, which raises the selection limit by one; its position is set when
    /// it is filled.
    /// </summary>
    public void AddAttackItem()
    {
        GameObject obj = NGUITools.AddChild(gameObject, _itemPrefab);
        AttackItem item = obj.GetComponent<AttackItem>();
        item.Clear();
        item.Show(false);
        _itemList.Add(item);
    }
}
