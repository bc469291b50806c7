/*
 * Shared view for castle blocks and defenses. Init builds the hit and normal materials, binds the
 * model events, loads textures from the model's material list and creates a hidden lifebar under
 * the UI root. Hits flash the meshes red and show the lifebar; Update restores the look and hides
 * the lifebar once their times pass. Update also turns an AI back on when a freeze ends.
 * Destruction leaves the grid, hides the block and runs the optional destroy callback, and a
 * collapse does the leaving and hiding on a delay.
 */
using UnityEngine;
using System;
using Core.Asset;
using Core.MVC;

public class ViewBlock : View
{
	public Transform                    firePos;
    public Transform                    points;
    protected GridItemInfo              _theGridItem;
    public bool                         isAlive;
    protected Action                    _coreDestory;

    protected DefenseAIBase             _aiAttack;
    protected DefenseAIBase             _aiSearch;

    //冰冻记录
    float                       _frozenStartTime;
    float                       _frozenContinueTime = 268435456f;

    float                       _showTime          = 268435456f;
    Material                    _attackMat;
    Material                    _normalMat;
    float                       _existTime;

    protected Animator           _myAni;

    //UILifebar
    float _lifebarExistTime;
    float _lifebarShowTime;  //显示时间
    Axis2DFrom3D                _axisTrans;

    public override void  Init (Model model)
	{
        // A destroy callback has to be set after Init, because Init clears it.
        _coreDestory = null;

        // The lit material is swapped in with a red color during a hit flash; the unlit texture
        // material restores the normal look.
        _attackMat = new Material(Shader.Find("Diffuse"));
        _attackMat.color = Color.white;

        _normalMat = new Material(Shader.Find("Unlit/Texture"));
        _normalMat.color = Color.white;
		
		base.Init(model);
        isAlive = true;
        BindEventHandler();

        _aiAttack = null;
        _aiSearch = null;
        _existTime = 0.2f;
        _showTime = 268435456f;

        _myAni = this.gameObject.GetComponentInChildren<Animator>();

        ///////////
        string[] matlStr = (model as ModelBlock).GetMaterials.Split('<');
        // Texture names come from the model's material string split on '<', so material j of every
        // renderer gets the name at index j. For example, "wall<roof" gives wall for material 0
        // and roof for material 1. The string needs at least as many names as the largest material
        // count.
        MeshRenderer[] rends = GetComponentsInChildren<MeshRenderer>();
        for (int i = 0; i < rends.Length; i ++)
        {
            var materials = rends[i].materials;
            for (int j = 0, len=materials.Length; j < len; j ++)
            {
                Texture2D texture = Resources.Load("ModelTexture/" + matlStr[j], typeof(Texture2D)) as Texture2D;
                rends[i].materials[j].mainTexture = texture;
            }
            
        }

        //lifebar
        GameObject lifebar = AssetPrefabFactory.Instance.GetAsset("Building/Prefab/lifebar");
        // The Axis2DFrom3D component holds the lifebar and toggles it with SetShow; the lifebar is
        // moved under the UI root and starts hidden.
        _axisTrans = this.gameObject.GetComponent<Axis2DFrom3D>();
        _axisTrans.Lifebar = lifebar.transform;
        _axisTrans.Lifebar.parent = UIManager.GetInstance().uiroot;
        _axisTrans.SetShow(false);
        _lifebarExistTime = 2f;
        _lifebarShowTime = 268435456f;
    }
	
	void BindEventHandler()
	{
        BindModel(BlockEvents.BeDestory,           BeDestoryHandle);
		BindModel(BlockEvents.Collapse,            CollapseHandle);
		BindModel(BlockEvents.BeFrozen,            FrozenHandle);
        BindModel(BlockEvents.GetAttack, GetAttackHandle);
    }

    /// <summary>
    /// Adds one grid item for this block's model at the position of every child of points, so a
    /// block fills each of its cells. Each subclass here calls this after Init, and
    /// UnRegistFromGrid removes the same item from the same positions.
    /// </summary>
    protected void RegistToGrid(GridItemType type)
    {
        _theGridItem = new GridItemInfo();
        _theGridItem.ItemModel = _myModel;
        _theGridItem.type = type;
        
        foreach (Transform item in points)
        {
            ModelBattlefield.Instance.modelGrid.AddItemAt(_theGridItem, item.position);
        }
    }
    void UnRegistFromGrid()
    {
        foreach (Transform item in points)
        {
            ModelBattlefield.Instance.modelGrid.RemoveItemAt(_theGridItem, item.position);
        }
    }
	
	protected void BeDestoryHandle	(object[] objs)
	{
        UnRegistFromGrid();
		BeRemoved();

        if (_coreDestory != null)
        {
            _coreDestory();
        }
    }
	
	/// <summary>
	/// Collapse uses the model's collapseTime: a time of 4 s frees the grid at 2 s and removes the
	/// block at 4 s. Invoke finds the methods by name, and unlike destruction no destroy callback
	/// runs.
	/// </summary>
	protected void CollapseHandle	(object[] objs)
	{
        float time = (_myModel as ModelBlock).collapseTime;
		Invoke("UnRegistFromGrid", time * 0.5f);
		Invoke("BeRemoved", 	   time);
	}

    /// <summary>
    /// objs[0] must be a boxed float duration. Every DefenseAIBase on this object is disabled, a
    /// frozen effect is spawned at the block, and Update reactivates one AI once the duration
    /// passes.
    /// </summary>
    void FrozenHandle(object[] objs)
    {
        float time = (float)objs[0];
        _frozenStartTime = Time.time;
        _frozenContinueTime = time;

        DefenseAIBase[] aiArray = gameObject.GetComponents<DefenseAIBase>();
        foreach (DefenseAIBase ai in aiArray)
        {
            ai.Disabled();
        }

        #region 生成冰冻特效
        string path = "Magic/prefab/";
        path += "FrozenEffect";
        GameObject go = AssetPrefabFactory.Instance.GetInvisibleAsset(path);
        var frozen = go.GetComponent<ViewFrozenEffect>();
        frozen.Init(time, path, this);
        frozen.transform.position = this.gameObject.transform.position;
        go.SetActive(true);
        
        #endregion
    }

    /// <summary>
    /// Marks the block dead so later hits are ignored, then hides it and destroys the lifebar,
    /// which sits under the UI root and so is not hidden with the block.
    /// </summary>
    protected void BeRemoved()
    {
        isAlive = false;
        this.gameObject.SetActive(false);

        GameObject.Destroy(_axisTrans.Lifebar.gameObject);
    }

    public void Update()
    {
        // Once the freeze time has passed, the search restarts if set, otherwise the attack; the
        // large value then keeps this check false until the next freeze.
        if (Time.time - _frozenStartTime > _frozenContinueTime)
        {
            if (_aiSearch)
            {
                _aiSearch.Active();
            }
            else if (_aiAttack)
            {
                _aiAttack.Active();
            }

            _frozenContinueTime = 268435456f;
            _frozenStartTime = Time.time;
        }

        //attack
        if (Time.time - _showTime > _existTime)
        {
            _showTime = 268435456f;
            MeshRenderer[] rends = GetComponentsInChildren<MeshRenderer>();
            for (int i = 0; i < rends.Length; i++)
            {
                if (rends[i].sharedMaterial == null)
                {
                    continue;
                }
                Texture tex =  rends[i].sharedMaterial.mainTexture;
                rends[i].sharedMaterial = _normalMat;
                rends[i].sharedMaterial.color = Color.white;
                rends[i].sharedMaterial.mainTexture = tex;
            }
        }

        // The lifebar hides 2 s after the latest hit; e.g. a hit at 10.0 s hides it on the first
        // frame after 12.0 s.
        if (_axisTrans && Time.time - _lifebarShowTime > _lifebarExistTime)
        {
            _lifebarShowTime = 268435456f;
            _axisTrans.SetShow(false);
        }
    }


    public virtual void GetAttackHandle(object[] objs)
    {
        if (!isAlive)
        {
            return;
        }
        _showTime = Time.time;
        MeshRenderer[] rends = GetComponentsInChildren<MeshRenderer>();
        for (int i = 0; i < rends.Length; i++)
        {
            if (rends[i].sharedMaterial == null)
            {
                continue;
            }
            Texture tex = rends[i].sharedMaterial.mainTexture;
            rends[i].sharedMaterial = _attackMat;
            rends[i].sharedMaterial.color = Color.red;
            rends[i].sharedMaterial.mainTexture = tex;
        }

        // The lifebar's second child is scaled on x to crtLife over maxLife, keeping y and z; e.g.
        // 30 of 120 life gives 0.25.
        _lifebarShowTime = Time.time;
        //刷新lifebar
        Transform tsf = _axisTrans.Lifebar.transform.GetChild(1); //姑且认为reduce是第二个分支

        //                      当前血量          血量比            需要变化量   最大血量    本来本量值
        tsf.gameObject.transform.localScale = new Vector3((MyModel as ModelBlock).crtLife / (float)(MyModel as ModelBlock).maxLife, tsf.gameObject.transform.localScale.y, tsf.gameObject.transform.localScale.z);
        _axisTrans.SetShow(true);

        // When the hit's int value is zero or below, a pooled box effect is placed at the block
        // and returned to the pool after 2 s. Turning it off and on again reruns its enable logic.
        if ((int)objs[0] <= 0)
        {
            string path = "Building/Prefab/";
            path += "Box_effect";
            GameObject go = AssetPrefabFactory.Instance.GetInvisibleAsset(path);
            go.transform.position = this.gameObject.transform.position;
            go.SetActive(false);
            go.SetActive(true);
            AssetPrefabFactory.Instance.ReclaimAsset(path, go, 2.0f);
        }
    }
}
