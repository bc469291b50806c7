/*
 * Label for the gold or crystal spoils collected in battle. It shows 0 until the record model
 * reports a new total.
 */
using Core.MVC;
using UnityEngine;

public class SpoilsItem : UIView
{
    public UILabel _countLabel;

    private SourceTypes _type;

    public void Init(Model model, SourceTypes type)
    {
        base.Init(model);
        _type = type;
        BindEventHandle();
    }
    private void BindEventHandle()
    {
        int goldCount = 0;

        switch (_type)
        {
            case SourceTypes.Gold:
                BindModel(RecordEvents.SpoilsGoldChange, CountChange);

                break;
            case SourceTypes.Crystal:
                BindModel(RecordEvents.SpoilsCrystalChange, CountChange);
                break;
        }

        _countLabel.text = goldCount.ToString();

    }
    private void CountChange(params object[] obj)
    {
        // Shows the first event argument as it is, with no animation.
        _countLabel.text = obj[0].ToString();

    }
}
