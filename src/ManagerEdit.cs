/*
 * Sets up the castle editor when its object starts. It creates a ViewEditCastle bound to
 * ModelEditCastle.Instance, then initializes the model and a new CtrEdit. On destroy it tears down
 * the model and releases that controller.
 */
using UnityEngine;

public class ManagerEdit : MonoBehaviour {

    private static ManagerEdit _instance;
    public static ManagerEdit Instance
    {
        get
        {
            return _instance;
        }
    }

    private CtrEdit _ctrEdit;

	// Use this for initialization
	void Start () 
    {
        _instance = this;
        _instance.Init();
	}

    public void Init()
    {
        GameObject goViewEdit = new GameObject("ViewEidtCastle");
        ViewEditCastle viewEditCastle = goViewEdit.AddComponent<ViewEditCastle>();
        viewEditCastle.Init(ModelEditCastle.Instance);

        ModelEditCastle.Instance.Init();

        _ctrEdit = new CtrEdit();
        _ctrEdit.Init();
    }

    void OnDestroy()
    {
        ModelEditCastle.Instance.Destroy();

        _ctrEdit.Release();
    }
}
