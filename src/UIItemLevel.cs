/*
 * One button in the level-select list. Setting Level compares the index with
 * LevelManager.ActiveLevel to show either the one-based number with its stars or a lock. A click
 * stores the index as SelSmallLevel, then shows a message, opens the LevelLock window or raises
 * EnterLevel. Stars are read from PlayerPrefs under the bare index in general mode and 2000 plus
 * the index otherwise, while the entered level id adds 1000 or 2000.
 */
using UnityEngine;
using Core.MVC;

public class UIItemLevel : MonoBehaviour {
    public UILabel LevelLabel;
    public UISprite LockSprite;
    public GameObject[] starArray;
    public GameObject vip; // vip专属标签
    public GameObject Unlock; // 未解锁标签

    private int mLevel;

    public int Level
    {
        set
        {
            mLevel = value;
            // Indices up to and including ActiveLevel are open; the label is one-based, so index 4
            // shows "5".
            if(ToolSingleton<LevelManager>.Instance.ActiveLevel >= value)
            {
                LevelLabel.gameObject.SetActive(true);
                LockSprite.gameObject.SetActive(false);

                LevelLabel.text = (value + 1).ToString();
                int level = UILevelWindow.IsGeneral() ? mLevel : 2000 + mLevel;
                int count = PlayerPrefs.GetInt(level.ToString(), 0);
                SetCount(count);
                vip.SetActive(false);
                if( Unlock != null)
                    Unlock.SetActive(false);
            }
            else
            {
                LevelLabel.gameObject.SetActive(false);
                LockSprite.gameObject.SetActive(true);

                // The lock state hides the whole star row through its parent.
                starArray[0].transform.parent.gameObject.SetActive(false);
				vip.SetActive(false);
                if (Unlock != null)
                {
                    // The "not unlocked" tag appears only in general mode.
                    Unlock.SetActive(UILevelWindow.IsGeneral());
                }
            }
        }

        get
        {
            return mLevel;
        }
    }

    // 点击关卡按钮
    public void OnLevelItemClick()
    {
        ToolSingleton<LevelManager>.Instance.SelSmallLevel = mLevel;

        // For a locked level, anything more than one past ActiveLevel gets the "pass the last
        // chapter" message; with ActiveLevel 3, index 5 gets that one and index 4 the other.
        if (ToolSingleton<LevelManager>.Instance.ActiveLevel < mLevel)
        {
            ToolSingleton<ManagerSound>.Instance.PlaySound(UISound.UI_Button_Click);

            if (ToolSingleton<LevelManager>.Instance.ActiveLevel < mLevel - 1)
            {
                UIManager.GetInstance().ShowMessageBox("Pass the last chapter first,please!", "Cancle", delegate(GameObject a)
                {
                    UIManager.GetInstance().CloseMessageBox();
                });
            }
            else
            {
                UIManager.GetInstance().ShowMessageBox("This chapter has not been unlocked,please choose another chapter.", "Cancle", delegate(GameObject a)
                {
                    UIManager.GetInstance().CloseMessageBox();
                });
            }
            return;
        }
        // 噩梦
        if (UILevelWindow.IsGeneral() == false )
        {
            // In the other mode, an index must be below GetNormalAcLevel; the message shows that
            // value plus one as a chapter number.
            int maxNormalActiveLevel = ToolSingleton<LevelManager>.Instance.GetNormalAcLevel();

            // 还没解锁
            if (mLevel >= maxNormalActiveLevel)
            {
                UIManager.GetInstance().ShowMessageBox(string.Format("Only when pass the {0}chapter of the normal mode can continue", maxNormalActiveLevel + 1),
                    "Cancle", delegate(GameObject a)
                {
                    UIManager.GetInstance().CloseMessageBox();
                });
                return;
            }
        }

        // The level id adds a mode offset, so index 7 becomes 1007 in general mode and 2007
        // otherwise.
        int level = mLevel + (UILevelWindow.IsGeneral() ? 1000 :2000);
        // 是不是满足解锁条件
        if ( ToolSingleton<LevelManager>.Instance.ActiveLevel == mLevel && !ToolSingleton<LevelManager>.Instance.UnlockCondition(level) )
        {
            ShowWindowData data = new ShowWindowData();
            data.data = level;
			UIManager.GetInstance().ShowWindow(WindowID.WindowID_LevelLock, data);

            return;
        }
        ToolSingleton<ManagerSound>.Instance.PlaySound(UISound.UI_Click_Enter);
        // 进入关卡
        NotifyManager.RaiseEvent(EventTypes.EnterLevel, level);
    }

    // 关卡评价
    public void SetCount(int count)
    {
        starArray[0].transform.parent.gameObject.SetActive(true);

        // Turns on the first count of three stars; count 2 lights stars 0 and 1, and any count of
        // 3 or more lights all three, so starArray needs at least three entries.
        for (int i = 0; i < 3; i++)
        {
            if (i < count)
                starArray[i].SetActive(true);
            else
                starArray[i].SetActive(false);
        }
    }
}
