/*
 * Missile button with an extra paid-count label, first read from PlayerPrefs under the missile id
 * with a default of 0.
 */
using UnityEngine;

public class MissileItem : AttackItem
{
    public UILabel payCount;

    public void Init(int id, int count, string icon)
    {
        Init(id, count, icon, false);
        payCount.text = PlayerPrefs.GetInt(id.ToString(), 0).ToString();
    }

    public void SetPayCount(int count)
    {
        payCount.text = count.ToString();
    }
}
