/*
 * Pans the editor camera whenever an EditorEvents.CameraMove event arrives, registering in Awake
 * and unregistering in OnDestroy. The result is clamped like the battle camera's, but with fixed
 * bounds.
 */
using UnityEngine;
using Core.MVC;

public class ManagerEditCamera : MonoBehaviour 
{
	public float scrollFar;
	public float scrollNear;
    public float offsetX;
    public float offsetY;

	public	float		scrollSpeed = 800f;					
    //摄像机位置
    private Vector3 _camPos = new Vector3();			

    // Use this for initialization
    void Awake()
    {
        NotifyManager.AddEventHandler(EditorEvents.CameraMove, CameraMove);
    }

    void OnDestroy()
    {
        NotifyManager.RemoveEventHandler(EditorEvents.CameraMove, CameraMove);
    }

    void CameraMove(object[] objs)
    {
        // The payload is a boxed Vector2 screen offset. Projecting it and the screen origin at
        // depth 30 turns it into a world offset, which is subtracted so the view follows the drag.
        Vector3 srcPos = (Vector3)(Vector2)objs[0];
        srcPos.z = 30f;
        srcPos = Camera.main.ScreenToWorldPoint(srcPos) - Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 30f));
        Vector3 moveTo = transform.position - srcPos;
        transform.position = LimitPosArea(moveTo);
    }

	/// <summary>
	/// 超过限制位置
	/// </summary>
	/// <param name="oldPos"></param>
	/// <returns></returns>
	private Vector3 LimitPosArea(Vector3 oldPos)
	{
		//back左右边界判定
		Vector3 newPos = oldPos;
        // x ranges over plus or minus (49.3 - 1.02|z|) around offsetX.
        float left = -49.3f + 1.02f * Mathf.Abs(newPos.z);
        float right = -left;
        float top = -(27.272728f - 0.57735f * Mathf.Abs(newPos.z));
        float bottom = -top;
        newPos.x = Mathf.Clamp(newPos.x, left + offsetX, right + offsetX);
        newPos.y = Mathf.Clamp(newPos.y, top + offsetY, bottom + offsetY);
		
		return newPos;
	}

    // Update is called once per frame
    void LateUpdate()
    {
        
    }
}
