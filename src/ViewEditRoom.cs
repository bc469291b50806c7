/*
 * Shows a room placed on an editing grid and converts between world and grid coordinates. Init
 * creates a private material and binds model events for moving, selecting and destroying the room.
 * On each grid move, the room is repositioned and its meshes are tinted red or white. OnDestroy
 * frees the material created in Init.
 */
using UnityEngine;
using Core.MVC;

public class ViewEditRoom : View {

	public const int OFFSET_X = 27;
	public const int OFFSET_Y = 0;
	public const int GRID_SIZE = 1;

	public Material mat;

	public override void Init (Model model)
	{
		// Each instance owns this material; OnDestroy destroys it, so it must not be handed to
		// other objects.
		mat = new Material(Shader.Find("Diffuse"));
		mat.color = Color.white;
		base.Init (model); 
		this.transform.position = ((ModelEditRoom)model).PointToPos();

		BindModel(EditBuildingEvents.UpdateGridPos,UpdateGridPos);
		BindModel(EditBuildingEvents.SelectBuiding,SelectBuilding);
		BindModel(EditBuildingEvents.DestroyBuilding,DestroyBuilding);
	}

	void DestroyBuilding(params object[] objs)
	{
		Destroy(gameObject);
	}

	protected override void OnDestroy ()
	{
		Destroy(mat);
		mat = null;
		base.OnDestroy ();
	}

	void SelectBuilding(params object[] objs)
	{
	}

	void UpdateGridPos(params object[] objs)
	{
		transform.position = ((ModelEditRoom)_myModel).PointToPos();

		// The event's first argument must be a bool: false tints the room red, true tints it
		// white.
		bool isValid = (bool)objs[0];

		MeshRenderer[] meshes = GetComponentsInChildren<MeshRenderer>();
		for(int n=0;n<meshes.Length;n++)
		{
			if(meshes[n].sharedMaterial == null)
			{
				continue;
			}
			// Reads the old material's texture first, then puts it on the shared tint material so
			// the mesh keeps its look.
			Texture texture = meshes[n].sharedMaterial.mainTexture;
			meshes[n].sharedMaterial = mat;
			if(!isValid)
			{
				meshes[n].sharedMaterial.color = Color.red;
			}
			else
			{
				meshes[n].sharedMaterial.color = Color.white;
			}
			meshes[n].sharedMaterial.mainTexture = texture;
		}
	}


	/// <summary>
	/// 世界坐标转为地图坐标
	/// </summary>
	/// <returns>The GridPos.</returns>
	/// <param name="vec">Vec.</param>
	public static Vector2i WorldPosToGridPos(Vector3 vec)
	{
		// Rounds down, so x 27.9 gives grid 0 and x 26.5 gives grid -1.
		return new Vector2i((int)System.Math.Floor((vec.x - OFFSET_X) / GRID_SIZE),(int)System.Math.Floor(vec.y / GRID_SIZE));
	}

	/// <summary>
	/// 世界偏移转为地图坐标偏移
	/// </summary>
	/// <returns>The pos to grid delta position.</returns>
	/// <param name="vec">Vec.</param>
	public static Vector2i DeltaPosToGridDeltaPos(Vector3 vec)
	{
		// Casting truncates toward zero, unlike the floor above, so a delta of -1.5 gives -1
		// rather than -2; a delta needs no offset.
		return new Vector2i((int)(vec.x / GRID_SIZE),(int)(vec.y / GRID_SIZE));
	}

	/// <summary>
	/// 地图坐标转为世界坐标
	/// </summary>
	/// <returns>The to position.</returns>
	/// <param name="gridX">Grid x.</param>
	/// <param name="gridY">Grid y.</param>
	public static Vector3 PointToPos (int gridX, int gridY)
	{
		// Inverse of WorldPosToGridPos: grid (3,2) gives world (30,2,0), which converts back to
		// (3,2); z is always 0.
		return new Vector3 (((float) gridX) * GRID_SIZE + OFFSET_X, ((float) gridY) * GRID_SIZE );

	}
}
