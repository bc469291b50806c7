/*
 * Draws a stretchable arrow from a stored start point to a moving target. Init must be called
 * before SetTarget, which aims the head and shaft and stretches the shaft along z to the distance.
 */
using UnityEngine;

public class MagicArrow : MonoBehaviour
{
    public Transform arrowHead;
    public Transform arrowShaft;
    public Renderer arrowShaftRender1;
    public Renderer arrowShaftRender2;

    private Vector3 _posFrom;
    private Vector3 _deltaDirection;
    private Quaternion _diretion;
    /// <summary>
    /// Only z is changed after Init, so x and y stay 1.
    /// </summary>
    private Vector3 _shaftScale;

    public void Init(Vector3 pos)
    {
        _posFrom = pos;
        _shaftScale = Vector3.one;
        arrowHead.position = pos;
        arrowShaft.localScale = _shaftScale;
        this.gameObject.SetActive(true);
    }

    public void SetTarget(Vector3 pos)
    {
        this._deltaDirection = pos - this._posFrom;
        // A zero delta gives no direction to look along, so the arrow keeps its last pose.
        if (this._deltaDirection == Vector3.zero)
        {
            return;
        }

        this._diretion = Quaternion.LookRotation(this._deltaDirection);
        float length = Vector3.Distance(this._posFrom, pos);
        this.arrowHead.position = pos;
        this.arrowHead.rotation = this._diretion;
        this.arrowShaft.rotation = this._diretion;
        this._shaftScale.z = length;
        this.arrowShaft.localScale = this._shaftScale;
        // Tiling by length keeps the texture from stretching: a length of 3 repeats it three
        // times.
        this.arrowShaftRender1.material.mainTextureScale = new Vector2(length, 1f);
        this.arrowShaftRender2.material.mainTextureScale = new Vector2(length, 1f);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
}
