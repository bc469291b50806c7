/*
 * Loading window that sets its ID and, after base awake, switches its show mode to NoNeedBack.
 */
using UnityEngine;

public class UILoading:UIBaseWindow 
{	
	
    public override void InitWindowOnAwake ()
    {
        windowID=WindowID.WindowID_Loading;
		
        base.InitWindowOnAwake ();	
		
		InitWindowData();	
    }
	
    public override void InitWindowData ()
    {
        base.InitWindowData ();
		windowData.showMode = UIWindowShowMode.NoNeedBack;
    }
}
