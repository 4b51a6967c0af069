/*
 * Runs the start menu: it shows or hides two lock overlays from saved PlayerPrefs values, opens
 * ShareSDK and turns button clicks into a game mode stored in Game_class.GMode before loading the
 * game scene. The overlays' active state is what locks the two harder modes, so Start must run
 * before those buttons are used. The leaderboard button needs an enabled, logged-in KTPlay account
 * and otherwise opens a login view or a toast.
 */
using UnityEngine;
using cn.sharesdk.unity3d;

public class start_mian : MonoBehaviour {
	public GameObject sss;
	public GameObject dskls;

	// Use this for initialization
	void Start () {
		Umeng.Analytics.PageBegin("start");
		// The -1 default means the key was never saved, so the overlay stays visible and the mode
		// stays locked; any stored value hides it.
		float go_sss=PlayerPrefs.GetFloat("newds",-1f);
		if(go_sss==-1){
			sss.SetActive(true);
		}else{
			sss.SetActive(false);
		}
		float go_dskls=PlayerPrefs.GetFloat("newss",-1f);
		if(go_dskls==-1){
			dskls.SetActive(true);
		}else{
			dskls.SetActive(false);
		}
		ShareSDK.setCallbackObjectName("Main Camera");//设置回调对象，默认为 Main Camera
		ShareSDK.open("SHARESDK_APP_KEY");//参数是应用程序在 ShareSDK 注册的AppKey
		
	}
	void OnDestroy(){
		Umeng.Analytics.PageEnd("start");
	}
	// Update is called once per frame
	void Update () {
	
	}
	public void ds_click(){
		Umeng.Analytics.Event("ds");
		Game_class.GMode="ds";
		Application.LoadLevel("game");
	}
    public msgTools msg;
    /// <summary>
    /// The previous message is destroyed first, so at most one message object is kept in msg.
    /// </summary>
    private void showMsg(string msgtxt)
    {
        if (msg != null)
        {
            NGUITools.Destroy(msg.gameObject);
        }
        msg = ((GameObject)Instantiate(Resources.Load("msg"))).GetComponent<msgTools>();
        msg.showMsg(msgtxt);
    }
	public void ss_click(){
		Umeng.Analytics.Event("ss");
		if(sss.activeSelf){
            showMsg("通关单手模式后解锁");
			return;
		}
		Game_class.GMode="ss";
		Application.LoadLevel("game");
		
	}
	public void dskn_click(){
		Umeng.Analytics.Event("dskl");
		if(dskls.activeSelf){
            showMsg("通关双手模式后解锁");
			return;
		}
		Game_class.GMode="dskl";
		Application.LoadLevel("game");
		
	}
	public void ph_click(){
        if (KTPlay.IsEnabled())
        {
			//如果用户已经登录，就直接跳转到排行榜，否则弹出登录窗口
			if(KTAccountManager.IsLoggedIn()){
				Umeng.Analytics.Event("ph");
				Application.LoadLevel("paihang");
			}else{
				Umeng.Analytics.Event("paihang_nologin");
				// A successful login only shows a toast; the player has to tap again to open the
				// board.
				KTAccountManager.ShowLoginView(true,this, onLogined);
				BelvalixTools.showToast("登陆后查看和提交排行榜");
			}
        }
        else
        {
			Umeng.Analytics.Event("paihang_err");
            BelvalixTools.showToast("稍后开放");
        }
	}
	/// <summary>
	/// 在此获取用户资料
	/// </summary>
	/// <param name="param">Parameter.</param>
	private void onLogined(string param){
		KTAccountManager.KTAccountManagerCallbackParams callbackParams =
			new KTAccountManager.KTAccountManagerCallbackParams(param);
		// Events other than login and error fall through without action.
		switch (callbackParams.accountManagerEventResult)
		{
		case KTAccountManager.KTAccountManagerCallbackParams.KTAccountManagerEvent.KTAccountManagerEventLoggedIn:
			KTUser oneUser = callbackParams.oneUser;
			BelvalixTools.showToast("登录成功");
			break;
		case KTAccountManager.KTAccountManagerCallbackParams.KTAccountManagerEvent.KTAccountManagerEventError:
			KTError e = callbackParams.playError;
			Debug.Log("KTPlayParams.OnKTPlayError::::   code:" + e.code + "    description:"+e.description);
			Debug.Log("[requestInfo] userId = " + callbackParams.userId);
			BelvalixTools.showToast("description:"+e.description);
			break;
		}
	}
	public void tc_click(){
		Umeng.Analytics.Event("tc");
        Application.Quit();
	}
	public void nl_click(){
		Umeng.Analytics.Event("nl");
		Application.LoadLevel("laili");
	}	
}
