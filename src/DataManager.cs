using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Core;
using LumenWorks.Framework.IO.Csv;

public class DataManager : ToolSingleton<DataManager>
{
    public static readonly string PathURL =
#if UNITY_ANDROID && !UNITY_EDITOR
                    "jar:file://" + Application.dataPath + "!/assets/";
#elif UNITY_ANDROID
                //for editor
                "file://" + System.IO.Directory.GetCurrentDirectory() + "/Resources/";
#else
                //for iPhone
                "file://" + Application.streamingAssetsPath + "/";
#endif

    [HideInInspector]
    public static bool HasDoneResource = false;

    void Start()
    {
        StartCoroutine(LoadMainGameObject(PathURL));
    }

    IEnumerator LoadMainGameObject(string path)
    {
        WWW bundle = new WWW(path + "csv.assetbundle");
        yield return bundle;
        UnityEngine.Object[] objs = bundle.assetBundle.LoadAll(typeof(CsvData));
        for (int i = 0, max = objs.Length; i < max; ++i)
        {
            CsvData csv = objs[i] as CsvData;
            MemoryStream ms = new MemoryStream(csv.content);
            if (ms == null)
            {
                Debug.LogWarning("covert csv failed");
                continue;
            }
            StreamReader sr = new StreamReader(ms, Encoding.Default, true);
            TextReader tr = sr;
            if (tr == null)
            {
                Debug.LogWarning("text reader is null");
                continue;
            }
            CsvReader cr = new CsvReader(tr, true);
            if (cr == null)
            {
                Debug.LogWarning("CsvReader is null");
                continue;
            }

            switch (csv.name)
            {

            case "TemplateBullet":
                InitBullet(cr);
                break;
            case "TemplateCastleMap":
                InitCastleMap(cr);
                break;

            case "TemplateRoom":
                InitNormalRoom(cr);
                break;

            case "TemplateDefense":
                InitDefense(cr);
                break;

            case "TemplateMissile":
                InitMissile(cr);
                break;

            case "TemplateEditRoom":
                InitEditRoom(cr);
                break;
				
			case "TemplateMoney":
				InitMoney(cr);
				break;
				
			case "TemplateMilitary":
					InitMilitary(cr);
			break;
				
			case "TemplateShop":
				InitShop(cr);
				break;

			case "RoomsData":
				InitRoomsData(cr);
				break;

			case "TemplateAchievement":
				IntiAchievement(cr);
				break;

            case "EffectProp":
                InitEffectProp(cr);
                break;

            case "FirstRechargeConfig":
                InitFirstRecharge(cr);
                break;
            }
        }
        
        bundle.assetBundle.Unload(false);
        HasDoneResource = true;
        ManagerMain.LoadConfigFinish();
    }
	
	void InitBullet(CsvReader cr)
    {
        int headerCount = cr.FieldCount;
        string[] headers = cr.GetFieldHeaders();

		Dictionary<string, TemplateBullet> dirT = new Dictionary<string, TemplateBullet>();
		while(cr.ReadNextRecord())
		{
            int colIndex = 0;
            TemplateBullet t = new TemplateBullet();
            t.id = cr[colIndex++];
            t.prefab = cr[colIndex++];
            t.speed = float.Parse(cr[colIndex++], CultureInfo.InvariantCulture);
            t.damage = int.Parse(cr[colIndex++]);
            t.param1 = int.Parse(cr[colIndex++]);
            t.param2 = float.Parse(cr[colIndex++], CultureInfo.InvariantCulture);
            dirT.Add(t.id, t);
		}
		
		CsvManager.Instance.Register<TemplateBullet>(dirT);
		dirT = null;
	}

    string empty2number(string val)
    {
        return (val==string.Empty) ? "0" : val;
    }

    
    void InitCastleMap(CsvReader cr)
    {
        string[] headers = cr.GetFieldHeaders();

		Dictionary<string, TemplateCastleMap> dirT = new Dictionary<string, TemplateCastleMap>();
		while(cr.ReadNextRecord())
		{
            int colIndex = 0;
            TemplateCastleMap t = new TemplateCastleMap();
            t.id = cr[colIndex++];
            t.buildDataId = int.Parse(cr[colIndex++]);
            t.buildingId = cr[colIndex++];
            t.gridX = cr[colIndex++];
            t.gridY = cr[colIndex++]; 
            t.inventory = cr[colIndex++];
            t.missileCount = cr[colIndex++];
            t.countdown = int.Parse(cr[colIndex++]);
			
			t.target1 = cr[colIndex++];
			t.target2 = cr[colIndex++];
			t.target3 = cr[colIndex++];
			t.reward1 = cr[colIndex++];
			t.reward2 = cr[colIndex++];
			t.reward3 = cr[colIndex++];
			t.unlock = cr[colIndex++];
			t.winReward = cr[colIndex++];

			t.condition1 = cr[colIndex++];
			t.condition2 = cr[colIndex++];

			t.deductStamina = int.Parse(cr[colIndex++]);
			t.deductStaminaByWin = int.Parse(cr[colIndex++]);
			t.propCount = cr[colIndex++];
			//策略游戏的道具数量

			t.strategy = int.Parse(empty2number(cr[colIndex++]));
            dirT.Add(t.id, t);
        }

		CsvManager.Instance.Register<TemplateCastleMap>(dirT);
		dirT = null;
	}

	void InitNormalRoom(CsvReader cr)
	{
		string[] headers = cr.GetFieldHeaders();
		Dictionary<string, TemplateRoom> dirT = new Dictionary<string, TemplateRoom>();
		while(cr.ReadNextRecord())
		{
			int colIndex = 0;
			TemplateRoom t = new TemplateRoom();
			t.id = cr[colIndex++];
			t.name = cr[colIndex++];
			t.prefabName = cr[colIndex++];
			dirT.Add(t.id, t);
		}

		CsvManager.Instance.Register<TemplateRoom>(dirT);
		dirT = null;
	}
	
	void InitDefense(CsvReader cr)
	{
		string[] headers = cr.GetFieldHeaders();
		
		Dictionary<string, TemplateDefense> dirT = new Dictionary<string, TemplateDefense>();
		while(cr.ReadNextRecord())
		{
			int colIndex = 0;
			TemplateDefense t = new TemplateDefense();
			t.id = cr[colIndex++];
			t.name = cr[colIndex++];
			t.prefabName = cr[colIndex++];
			t.searchRadius = int.Parse(cr[colIndex++]);
			t.indicatorType = int.Parse(cr[colIndex++]);
			t.attackHeight = int.Parse(cr[colIndex++]);
			dirT.Add(t.id, t);
		}
		
		CsvManager.Instance.Register<TemplateDefense>(dirT);
		dirT = null;
	}
	
	void InitMissile(CsvReader cr)
	{
		string[] headers = cr.GetFieldHeaders();
		
		Dictionary<string, TemplateMissile> dirT = new Dictionary<string, TemplateMissile>();
		while(cr.ReadNextRecord())
		{
			int colIndex = 0;
			TemplateMissile t = new TemplateMissile();
			t.id = cr[colIndex++];
			t.prefab = cr[colIndex++];
			t.type = int.Parse(cr[colIndex++]);
			t.demage = int.Parse(cr[colIndex++]);
	        t.name = cr[colIndex++];
	        t.radius = int.Parse(cr[colIndex++]);
			t.width = int.Parse(cr[colIndex++]);
			t.height = int.Parse(cr[colIndex++]);
			t.icon = cr[colIndex++];
			t.param = float.Parse(cr[colIndex++], CultureInfo.InvariantCulture);
			t.activate = int.Parse(cr[colIndex++]);
			dirT.Add(t.id, t);
		}
		
		CsvManager.Instance.Register<TemplateMissile>(dirT);
		dirT = null;
	}
	
	void InitEditRoom(CsvReader cr)
	{
		string[] headers = cr.GetFieldHeaders();
		
		Dictionary<string, TemplateEditRoom> dirT = new Dictionary<string, TemplateEditRoom>();
		while(cr.ReadNextRecord())
		{
			int colIndex = 0;
			TemplateEditRoom t = new TemplateEditRoom();
			t.id = cr[colIndex++];
			t.name = cr[colIndex++];
			t.prefabName = cr[colIndex++]; 
			t.gridsWidth = int.Parse(cr[colIndex++]);
			t.gridsHeight = int.Parse(cr[colIndex++]);
			t.buildType = int.Parse(cr[colIndex++]);
			t.icon = cr[colIndex++];
			dirT.Add(t.id, t);
		}
		
		CsvManager.Instance.Register<TemplateEditRoom>(dirT);
		dirT = null;
	}
	
	void InitMoney(CsvReader cr)
	{
		string[] headers = cr.GetFieldHeaders();
		
		Dictionary<string, TemplateMoney> dirT = new Dictionary<string, TemplateMoney>();
		while(cr.ReadNextRecord())
		{
			int colIndex = 0;
			TemplateMoney t = new TemplateMoney();
			t.id = cr[colIndex++];
			t.exchangeCount = int.Parse(cr[colIndex++]); 
			t.itemId1 = cr[colIndex++]; 
			t.itemCount1 = cr[colIndex++];
			t.itemId2 = cr[colIndex++]; 
			t.itemCount2 = cr[colIndex++];
			t.itemId3 = cr[colIndex++]; 
			t.itemCount3 = cr[colIndex++];
			dirT.Add(t.id, t);
		}
		
		CsvManager.Instance.Register<TemplateMoney>(dirT);
		dirT = null;
	}
	
	void InitShop(CsvReader cr)
	{
		string[] headers = cr.GetFieldHeaders();
		
		Dictionary<string, TemplateShop> dirT = new Dictionary<string, TemplateShop>();
		while(cr.ReadNextRecord())
		{
			int colIndex = 0;
			TemplateShop t = new TemplateShop();
			t.itemId = cr[colIndex++];
			t.explain = cr[colIndex++];
			t.icon = cr[colIndex++]; 
			t.type = int.Parse(cr[colIndex++]);
			t.count = cr[colIndex++];
			t.privilege = cr[colIndex++];
			dirT.Add(t.itemId, t);
		}
		
		CsvManager.Instance.Register<TemplateShop>(dirT);
		dirT = null;
	}
	
	//room data 
	void InitRoomsData(CsvReader cr)
	{
        string[] headers = cr.GetFieldHeaders();
        
        //GroupId <BuildId,Data>
		Dictionary<int, Dictionary<int,RoomDatas>> dirT = new Dictionary<int, Dictionary<int,RoomDatas>>();
		while(cr.ReadNextRecord())
		{
			int colIndex = 0;
			RoomDatas t = new RoomDatas();
			t.groupId = int.Parse(cr[colIndex++]);
			t.buildId = int.Parse(cr[colIndex++]);
			t.level = int.Parse(cr[colIndex++]); 
			t.leftLife = int.Parse(empty2number(cr[colIndex++]));
			t.rightLift = int.Parse(empty2number(cr[colIndex++]));
			t.wallMaterial = cr[colIndex++];
			t.ceilingLife = int.Parse(empty2number(cr[colIndex++]));
			t.ceilingMaterial = cr[colIndex++];
			t.coreLife = int.Parse(cr[colIndex++]);
			t.coreMaterial = cr[colIndex++];
			t.defense = int.Parse(cr[colIndex++]);
			t.attackInterval = float.Parse(empty2number(cr[colIndex++]), CultureInfo.InvariantCulture); 
			t.bulletId = int.Parse(empty2number(cr[colIndex++]));
			t.dropGold = int.Parse(empty2number(cr[colIndex++]));


			if(!dirT.ContainsKey(t.groupId))
			{
				dirT.Add(t.groupId,new Dictionary<int, RoomDatas>());
			}
			dirT[t.groupId].Add(t.buildId, t);
		}
		
		CsvDoubleKeyManager.Instance.Register<RoomDatas>(dirT);

	}
	
	void IntiAchievement(CsvReader cr)
	{
		string[] headers = cr.GetFieldHeaders();
		
		Dictionary<int, Dictionary<int,TemplateAchievement>> dirT = new Dictionary<int, Dictionary<int,TemplateAchievement>>();
		while(cr.ReadNextRecord())
		{
			int colIndex = 0;
			TemplateAchievement t = new TemplateAchievement();
			t.AchvID = int.Parse(cr[colIndex++]);
			t.Type = int.Parse(cr[colIndex++]);
			t.Discribe = cr[colIndex++];
			t.condition = cr[colIndex++];
			t.Rewards = cr[colIndex++]; 

			
			if(!dirT.ContainsKey(t.Type))
			{
				dirT.Add(t.Type,new Dictionary<int, TemplateAchievement>());
			}
			dirT[t.Type].Add(t.AchvID, t);
		}

		CsvDoubleKeyManager.Instance.Register<TemplateAchievement>(dirT);
		
	}

    void InitEffectProp(CsvReader cr)
    {
        string[] headers = cr.GetFieldHeaders();

        Dictionary<int, Dictionary<int, EffectProp>> dirT = new Dictionary<int, Dictionary<int, EffectProp>>();
        while (cr.ReadNextRecord())
        {
            int colIndex = 0;
            EffectProp t = new EffectProp();
            t.groupId = int.Parse(cr[colIndex++]);
            t.name = cr[colIndex++];
            t.level = int.Parse(cr[colIndex++]);
            t.icon = cr[colIndex++];
            t.prefab = cr[colIndex++];
            t.description = cr[colIndex++];
            t.nextDesc = cr[colIndex++]; 
            t.range = int.Parse(cr[colIndex++]);
            t.cdTime = float.Parse(cr[colIndex++], CultureInfo.InvariantCulture);
            t.intervalTime = float.Parse(cr[colIndex++], CultureInfo.InvariantCulture); 
            t.count = int.Parse(cr[colIndex++]);
            t.effectParam = cr[colIndex++];
            t.continueTime = float.Parse(empty2number(cr[colIndex++]), CultureInfo.InvariantCulture);
            t.upgradeNeed = cr[colIndex++];
            t.buyCount = cr[colIndex++];

            if (!dirT.ContainsKey(t.groupId))
            {
                dirT.Add(t.groupId, new Dictionary<int, EffectProp>());
            }
            dirT[t.groupId].Add(t.level, t);
        }

		CsvDoubleKeyManager.Instance.Register<EffectProp>(dirT);

    }

    void InitFirstRecharge(CsvReader cr)
    {
        string[] headers = cr.GetFieldHeaders();


        Dictionary<int, Dictionary<int, FirstRechargeConfig>> dirT = new Dictionary<int, Dictionary<int, FirstRechargeConfig>>();
        while (cr.ReadNextRecord())
        {
            int colIndex = 0;
            FirstRechargeConfig t = new FirstRechargeConfig();
            t.id = int.Parse(cr[colIndex++]);
            t.group = int.Parse(cr[colIndex++]);
            t.itemId = cr[colIndex++];
            t.icon = cr[colIndex++];
            t.count = int.Parse(cr[colIndex++]);

            if (!dirT.ContainsKey(t.group))
            {
                dirT.Add(t.group, new Dictionary<int, FirstRechargeConfig>());
            }
            dirT[t.group].Add(int.Parse(t.itemId), t);
        }

        CsvDoubleKeyManager.Instance.Register<FirstRechargeConfig>(dirT);

    }

    void InitMilitary(CsvReader cr)
    {
        string[] headers = cr.GetFieldHeaders();


        Dictionary<int, Dictionary<int, TemplateMilitary>> dirT = new Dictionary<int, Dictionary<int, TemplateMilitary>>();
        while (cr.ReadNextRecord())
        {
            int colIndex = 0;
            TemplateMilitary t = new TemplateMilitary();
            t.id = int.Parse(cr[colIndex++]);
            t.name = cr[colIndex++];
            t.group = int.Parse(cr[colIndex++]);
            t.level = int.Parse(cr[colIndex++]);
            t.prefab = cr[colIndex++];
            t.attackRange = float.Parse(cr[colIndex++], CultureInfo.InvariantCulture);
            t.bulletID = cr[colIndex++];
            t.minDamage = int.Parse(cr[colIndex++]);
            t.maxDamage = int.Parse(cr[colIndex++]);
            t.defense = int.Parse(cr[colIndex++]);
            t.life = int.Parse(cr[colIndex++]);
            t.attackInterval = float.Parse(cr[colIndex++], CultureInfo.InvariantCulture);
            t.moveSpeed = float.Parse(cr[colIndex++], CultureInfo.InvariantCulture);
            t.icon = cr[colIndex++];
            t.unlock = int.Parse(cr[colIndex++]);
            t.description = cr[colIndex++];
            t.itemId = int.Parse(empty2number(cr[colIndex++]));
            t.itemCount = int.Parse(empty2number(cr[colIndex++]));
            t.goldCount = int.Parse(empty2number(cr[colIndex++]));
            t.needDiamond = int.Parse(empty2number(cr[colIndex++]));
            if (!dirT.ContainsKey(t.group))
            {
                dirT.Add(t.group, new Dictionary<int, TemplateMilitary>());
            }
            dirT[t.group].Add(t.level, t);
        }

        CsvDoubleKeyManager.Instance.Register<TemplateMilitary>(dirT);

    }
}
