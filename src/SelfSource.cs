/*
 * Hooks the gold counter up to the battlefield record model.
 */
using UnityEngine;

public class SelfSource : MonoBehaviour
{
    public SelfItem selfGold;

    public void Init()
    {
        selfGold.Init(ModelBattlefield.Instance.modelRecord, SourceTypes.Gold);
    }
}
