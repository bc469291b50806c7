/*
 * Bootstraps the game once and keeps itself across scenes. On the first copy only, Awake sets the
 * frame rate, hands this object to CoroutineManager, marks it persistent and stores the device
 * price info. Start creates core singletons and initializes the device API. LoadConfigFinish
 * creates the config singletons and then the UI and controllers, and OrderManagerCall applies
 * purchase results to stored items, diamonds and the VIP flag.
 */
using UnityEngine;
using Core.MVC;
using Core.Managers;
using System.Collections.Generic;
using System;

public class ManagerMain : MonoBehaviour
{
	private bool loadingFinish;

    static bool _isLoaded = false;
    void Awake()
    {
        // The static flag outlives scene loads, so any later copy of this object destroys itself.
        if (_isLoaded == true)
        {
            //防止返回主界面时对ManagerMain进行二次加载
            UnityEngine.Object.Destroy(gameObject);
            return;
        }

        Application.targetFrameRate = 45;

        //异步加载管理器
        #region 异步加载管理器
        CoroutineManager.Init(this);

        #endregion

        _isLoaded = true;

        //常驻
        GameObject.DontDestroyOnLoad(gameObject);

        PriceInfo(CallDeviceAPI.GetInStance().GetPriceInfo());
    }
	// Use this for initialization
    void Start()
    {
        // Reading each Instance forces those singletons to exist before the device API starts.
        DataManager dat = ToolSingleton<DataManager>.Instance;
        ManagerSound man = ToolSingleton<ManagerSound>.Instance;
        ManagerTimer time = ToolSingleton<ManagerTimer>.Instance;

        CallDeviceAPI.GetInStance().Initialization();
    }
	
    void LoadConfig()
    {
    }

    public static void LoadConfigFinish()
    {
        StuffExchange.Instance();
		StaminaConfig.Instance();
        ActivityConfig.Instance();
        LotteryConfig.Instance();

        // ToFileTime gives a long tick count, which is stored as a string because PlayerPrefs has
        // no long setter.
        PlayerPrefs.SetString("LotteryTime", System.DateTime.Now.ToFileTime().ToString());

        UIManager.GetInstance().LoadFinish();
        ManagerController.Instance.Init();
        ManagerController.Instance.InitCTR((int)ControllerType.CTRT_GLOBAL);
    }

    public void PriceInfo(string mesg)
    {
        Debug.Log("----PriceInfo------");

        PlayerPrefs.SetString("PriceInfo", mesg);
    }

    public void OrderManagerCall(string mesg)
    {
        // Expects "code|count": "1001|3" adds the items of FirstRechargeConfig type 3. A message
        // missing '|' or with a non-numeric count throws.
        string[] result = mesg.Split('|');
        int count = int.Parse(result[1]);

        if (result[0] == "1001" || result[0] == "1002")
        {
            //首冲礼包的钻石
            Dictionary<int, FirstRechargeConfig> configDic = CsvDoubleKeyManager.Instance.GetDataByType<FirstRechargeConfig>(count);
            foreach (KeyValuePair<int, FirstRechargeConfig> kv in configDic)
            {
                // GetInt returns 0 for a key never set, so the first grant just stores the count.
                int total = PlayerPrefs.GetInt(kv.Value.itemId.ToString());
                PlayerPrefs.SetInt(kv.Value.itemId.ToString(), total + kv.Value.count);
            }
        }
        else if (result[0] == "1007")
        {
            PlayerPrefs.SetInt("VIP", 1);
            // The open game window is refreshed only while attack items are being chosen.
            if (ToolSingleton<ManagerGameState>.Instance.GetState == GameState.GS_Select_AttackItem)
            {
                UIGame uigame = (UIGame)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Game);
                if (uigame)
                {
                    uigame._attackItemSelect.UpdateVip();
                    uigame._attackItemTable.AddAttackItem();
                }
            }
        }
        else
        {
            //单次充值钻石
            int key = (int)ConfigType.CFGT_PROPERTY_DIAMOND;
            // Any other code adds count diamonds: 100 stored plus "2001|60" leaves 160. The first
            // such purchase also sets FirstRecharge and opens its window once.
            int total = PlayerPrefs.GetInt(key.ToString());
            PlayerPrefs.SetInt(key.ToString(), total + count);

            if (PlayerPrefs.GetInt("FirstRecharge", 0) == 0)
            {
                PlayerPrefs.SetInt("FirstRecharge", 1);
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_FirstRecharge, null);
            }
        }
    }
}
