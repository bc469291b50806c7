/*
 * Bridges to the Android SDK class "com.sdk.API". A lazily created single instance keeps one
 * AndroidJavaClass handle, and each method calls a static Java method of that class by name,
 * passing its arguments through. Callers get the object from GetInStance, which is what sets jc.
 */
using UnityEngine;

/*
  *调用原生层代码
  */
public class CallDeviceAPI
{
    private static CallDeviceAPI mCallDeviceAPI;
    private AndroidJavaClass jc;

    private CallDeviceAPI()
    {

    }

    public static CallDeviceAPI GetInStance()
    {
        if(mCallDeviceAPI == null)
        {
            mCallDeviceAPI = new CallDeviceAPI();
            // The Java class handle is made only once, on the first request, and reused by every
            // later call.
            mCallDeviceAPI.jc = new AndroidJavaClass("com.sdk.API");
        }

        return mCallDeviceAPI;
    }

    //SDK初始化操作
    public void Initialization()
    {
        jc.CallStatic("InitSdk");
    }

    //登录游戏
    public void LoginGame()
    {
        jc.CallStatic("LoginGame");
    }

    //支付操作
    public void PayMoney(string payCode,int count,string oderName,string currency)
    {
        jc.CallStatic("PayMoney", new object[] { payCode, count, oderName, currency });
        // The log line runs after the Java call returns, echoing the payment arguments.
        Debug.Log("_money:" + payCode + "-----count:" + count + "-----oderName:" + oderName + "-----currency:" + currency);
    }
    //退出游戏
    public void LogOut()
    {
        jc.CallStatic("LogOut");
    }

    public void PayStat(int money, int diamondAmount)
    {
        // Both amounts are cast to float, so the Java method receives float arguments, e.g. 30
        // becomes 30.0f.
        jc.CallStatic("PayStat",(float)money,(float)diamondAmount);
    }

    public void RewardVirtual(int diamondAmount,string reason)
    {
        jc.CallStatic("RewardVirtual", diamondAmount,reason);
    }

    public void ExpendVirtual(string propName,int itemTotalPrice,int itemAmount)
    {
        jc.CallStatic("ExpendVirtual", propName, itemTotalPrice, itemAmount);
    }

    public void LevelBegin(string levelId)
    {
        jc.CallStatic("LevelBegin", levelId);
    }

    public void LevelWin(string levelId)
    {
        jc.CallStatic("LevelWin", levelId);
    }

    public void LevelFail(string levelId,string reason)
    {
        jc.CallStatic("LevelFail", levelId, reason);
    }

    public void MilitaryLevelStat(string militaryName,string militaryLevel)
    {
        // The Java method called here is named "MilitaryLevel", not "MilitaryLevelStat".
        jc.CallStatic("MilitaryLevel",militaryName,militaryLevel);
    }

    //调用更多游戏操作
    public void MoreGame()
    {
        jc.CallStatic("MoreGame");
    }

    public string GetPriceInfo()
    {
        string result = string.Empty;
        result = jc.CallStatic<string>("PriceInfo");
        return result;
    }

}
