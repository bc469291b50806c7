/*
 * On Start, swaps the material of the object named "Far" for one picked by the selected level,
 * with one material per ten levels.
 */
using UnityEngine;
using Core.MVC;

public class ManagerBackGroundMaterial : MonoBehaviour
{
    public Material[] materials;
    public static ManagerBackGroundMaterial Instance;

	// Use this for initialization
	void Awake ()
    {
        Instance = this;
	}
	
	void Start ()
    {
        ChangeMaterial();
	}

    void Update()
    {

    }

    public void ChangeMaterial()
    {
        GameObject go = GameObject.Find("Far");
        if (null == go)
        {
            return;
        }
        int level = LevelManager.Instance.SelSmallLevel;
        // Level 37 gives index 3; with only three materials it clamps to index 2.
        level /= 10;
        if (level >= materials.Length)
        {
            level = materials.Length - 1;
        }
        go.renderer.material = materials[level];
    }
}
