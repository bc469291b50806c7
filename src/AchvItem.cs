/*
 * Shows one achievement row. Init reads a TemplateAchievement and parses its semicolon-separated
 * condition and reward strings. It fills up to four reward label/icon pairs and hides the unused
 * ones. UpdateProgressBar then reads current progress from PlayerPrefs under a key chosen by the
 * condition type, writes a "current / target" label and slider fraction, and shows the get button
 * once the target is reached. A stored "Ach"+id value above zero hides the whole row. Init must
 * run before UpdateProgressBar, because the condition fields and the reward arrays are only set
 * there.
 */
using UnityEngine;

public class AchvItem : MonoBehaviour
{
    /// <summary>
    /// Also forms the PlayerPrefs key "Ach"+id; a value above zero under that key hides this row in
    /// UpdateProgressBar.
    /// </summary>
    private int _AchvId;
    /// <summary>
    /// Slot count in the prefab. A reward string must describe at most this many entries, since
    /// each entry takes the next index in rews and icons.
    /// </summary>
    private const int MaxRewardItem = 4;
    private UISprite[] icons;
    private UILabel[] rews;
    public UILabel lblDiscribe;
    public UILabel lblCount;
    public GameObject btnGet;
    public UISlider progressBar;
    private string Rewards;
    /// <summary>
    /// The three condition fields come from the "type;param1;param2" string. param1 picks the
    /// PlayerPrefs key to read, and param2 is the target that the progress is compared against.
    /// </summary>
    private AchCondition _conditionType;
    private int _conditionParam1;
    private int _conditionParam2;
    private int _type;

    public void Init(TemplateAchievement achv)
    {
        // Slot n takes its sprite from child "Rews/iconN" and its text from that sprite's "LabelN"
        // child.
        rews = new UILabel[MaxRewardItem];
        rews[0] = GameUtility.FindDeepChild<UILabel>(gameObject, "Rews/icon1/Label1");
        rews[1] = GameUtility.FindDeepChild<UILabel>(gameObject, "Rews/icon2/Label2");
        rews[2] = GameUtility.FindDeepChild<UILabel>(gameObject, "Rews/icon3/Label3");
        rews[3] = GameUtility.FindDeepChild<UILabel>(gameObject, "Rews/icon4/Label4");

        icons = new UISprite[MaxRewardItem];
        icons[0] = GameUtility.FindDeepChild<UISprite>(gameObject, "Rews/icon1");
        icons[1] = GameUtility.FindDeepChild<UISprite>(gameObject, "Rews/icon2");
        icons[2] = GameUtility.FindDeepChild<UISprite>(gameObject, "Rews/icon3");
        icons[3] = GameUtility.FindDeepChild<UISprite>(gameObject, "Rews/icon4");

        _type = achv.Type;
        _AchvId = achv.AchvID;
        lblDiscribe.text = achv.Discribe;
        // These starting values show until UpdateProgressBar overwrites the label and the slider.
        lblCount.text = "0/50";
        Rewards = achv.Rewards;
        progressBar.value = 0.2f;
        // For example, "3;10;5" gives condition value 3, param1 10 and param2 5. Fewer than three
        // parts throws an IndexOutOfRangeException, and a non-numeric part makes int.Parse throw.
        string[] condition = achv.condition.Split(';');
        _conditionType = (AchCondition)int.Parse(condition[0]);
        _conditionParam1 = int.Parse(condition[1]);
        _conditionParam2 = int.Parse(condition[2]);

        // Rewards are read in triples: element i+1 is the item id used for the icon and element
        // i+2 is the label text, while element i is not read. "a;7;100;b;8;20" fills slot 0 with
        // item 7 and "100", fills slot 1 with item 8 and "20", and leaves slots 2 and 3 to the
        // hiding loop. The part count must be a multiple of three.
        string[] rewards = achv.Rewards.Split(';');
        int arrayIndex = 0;
        for (int i = 0; i < rewards.Length; )
        {
            rews[arrayIndex].text = rewards[i + 2];
            icons[arrayIndex].spriteName = ConstantFun.GetItemIcon(int.Parse(rewards[i + 1]));
            rews[arrayIndex].gameObject.SetActive(true);
            icons[arrayIndex].gameObject.SetActive(true);
            i += 3;
            arrayIndex++;
        }

        // arrayIndex carries on from the fill loop, so only the slots after the last reward get
        // hidden.
        for (; arrayIndex < MaxRewardItem; arrayIndex++)
        {
            rews[arrayIndex].gameObject.SetActive(false);
            icons[arrayIndex].gameObject.SetActive(false);
        }

        // The button stays hidden until UpdateProgressBar finds the target reached.
        btnGet.SetActive(false);
    }

    public string GetRewards
    {
        get
        {
            return Rewards;
        }
    }

    /// <summary>
    /// Returns true only when the target is met and the "Ach" flag is not set. Each case computes
    /// currentValue from its own key, then sets the label, the fraction and the button the same
    /// way. A condition value with no case leaves the label, slider and button as they were.
    /// </summary>
    public bool UpdateProgressBar()
    {
        switch (_conditionType)
        {
            case AchCondition.ACondition_Building_Destory:
                {
                    // The key is just param1 as text, and a missing key counts as 0.
                    int currentValue = PlayerPrefs.GetInt(_conditionParam1.ToString(), 0);
                    lblCount.text = currentValue.ToString() + " / " + _conditionParam2.ToString();
                    // The slider gets current over target; for example, 3 of 10 gives 0.3.
                    progressBar.value = (float)currentValue / (float)_conditionParam2;
                    if (currentValue >= _conditionParam2)
                    {
                        btnGet.SetActive(true);
                    }
                    else
                    {
                        btnGet.SetActive(false);
                    }
                }
                break;
            case AchCondition.ACondition_Military_Upgrade:
                {
                    // The key is param1 followed by "level", and a missing key counts as level 1,
                    // not 0.
                    int currentValue = PlayerPrefs.GetInt(_conditionParam1.ToString() + "level", 1);
                    lblCount.text = currentValue.ToString() + " / " + _conditionParam2.ToString();
                    progressBar.value = (float)currentValue / (float)_conditionParam2;
                    if (currentValue >= _conditionParam2)
                    {
                        btnGet.SetActive(true);
                    }
                    else
                    {
                        btnGet.SetActive(false);
                    }
                }
                break;
            case AchCondition.ACondition_Bomb_UseCount:
                {
                    // The key is param1 followed by "use", and a missing key counts as 0.
                    int currentValue = PlayerPrefs.GetInt(_conditionParam1.ToString() + "use", 0);
                    lblCount.text = currentValue.ToString() + " / " + _conditionParam2.ToString();
                    progressBar.value = (float)currentValue / (float)_conditionParam2;
                    if (currentValue >= _conditionParam2)
                    {
                        btnGet.SetActive(true);
                    }
                    else
                    {
                        btnGet.SetActive(false);
                    }
                }
                break;
            case AchCondition.ACondition_Normal_AllStarCount:
                {
                    int currentValue = 0;
                    // Sums the keys "0" through GetMaxLevel() inclusive. For a maximum of 2, keys
                    // "0", "1" and "2" are added.
                    for (int i = 0; i <= ToolSingleton<LevelManager>.Instance.GetMaxLevel(); i++)
                    {
                        currentValue += PlayerPrefs.GetInt(i.ToString(), 0);
                    }
                    lblCount.text = currentValue.ToString() + " / " + _conditionParam2.ToString();
                    progressBar.value = (float)currentValue / (float)_conditionParam2;
                    if (currentValue >= _conditionParam2)
                    {
                        btnGet.SetActive(true);
                    }
                    else
                    {
                        btnGet.SetActive(false);
                    }
                }
                break;
            case AchCondition.ACondition_Difficult_AllStarCount:
                {
                    int currentValue = 0;
                    for (int i = 0; i <= ToolSingleton<LevelManager>.Instance.GetMaxLevel(); i++)
                    {
                        // Same inclusive range as the previous case, shifted by 2000. For a
                        // maximum of 2, keys "2000" to "2002" are added.
                        currentValue += PlayerPrefs.GetInt((i + 2000).ToString(), 0);
                    }
                    lblCount.text = currentValue.ToString() + " / " + _conditionParam2.ToString();
                    progressBar.value = (float)currentValue / (float)_conditionParam2;
                    if (currentValue >= _conditionParam2)
                    {
                        btnGet.SetActive(true);
                    }
                    else
                    {
                        btnGet.SetActive(false);
                    }
                }
                break;
            case AchCondition.ACondition_Appoint_Normal_StarCount:
                {
                    // param1 is treated as 1-based, so param1 5 reads key "4".
                    int currentValue = PlayerPrefs.GetInt((_conditionParam1 - 1).ToString(), 0);
                    lblCount.text = currentValue.ToString() + " / " + _conditionParam2.ToString();
                    progressBar.value = (float)currentValue / (float)_conditionParam2;
                    if (currentValue >= _conditionParam2)
                    {
                        btnGet.SetActive(true);
                    }
                    else
                    {
                        btnGet.SetActive(false);
                    }
                }
                break;
            case AchCondition.ACondition_Appoint_Difficult_StarCount:
                {
                    // 1-based like the previous case and offset by 2000, so param1 5 reads key
                    // "2004".
                    int currentValue = PlayerPrefs.GetInt((_conditionParam1 - 1 + 2000).ToString(), 0);
                    lblCount.text = currentValue.ToString() + " / " + _conditionParam2.ToString();
                    progressBar.value = (float)currentValue / (float)_conditionParam2;
                    if (currentValue >= _conditionParam2)
                    {
                        btnGet.SetActive(true);
                    }
                    else
                    {
                        btnGet.SetActive(false);
                    }
                }
                break;
        }

        // Checked after the switch, so a flagged achievement hides its row and its button even
        // when the target is met, and the method then returns false.
        if (PlayerPrefs.GetInt("Ach" + _AchvId.ToString(), 0) > 0)
        {
            gameObject.SetActive(false);
            btnGet.SetActive(false);
        }
        return btnGet.activeSelf;
    }

    public int GetType
    {
        get
        {
            return _type;
        }
    }

    public int GetId
    {
        get
        {
            return _AchvId;
        }
    }

    public int GetParam2
    {
        get
        {
            return _conditionParam2;
        }
    }
}
