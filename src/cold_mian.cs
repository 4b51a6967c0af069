using UnityEngine;



/// <summary>
/// Splash scene: forces portrait, starts analytics with the channel from the host activity, then
/// opens "start" after 1.5 s.
/// </summary>
public class cold_mian : MonoBehaviour {
	
    // Use this for initialization
    void Start () {
		Screen.orientation=ScreenOrientation.Portrait;
		
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
			using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")){
				string channelId = jo.CallStatic<string>("getChannelId");
				Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY",channelId);
				// The online config is requested here because Game_class and BelvalixTools read
				// keys such as isMore and AD360 later.
				Umeng.Analytics.UpdateOnlineConfig();
			}
		}
		
		// Adds the home-screen shortcut only when the online config turns it on.
		if(Umeng.Analytics.GetConfigParamForKey("iskjfs")=="1"){
			BelvalixTools.createKJ();//创建快捷方式
		}
		Umeng.Analytics.PageBegin("cold");
		Invoke("goStart",1.5f);
	}
	
	private void ProcessAuthentication(bool success){
        if (success) {
            Debug.Log("Authenticated, checking achievements");
        } else {
            Debug.Log("Failed to authenticate");
        }
    }
	
	void OnDestroy(){
		Umeng.Analytics.PageEnd("cold");
	}
	
	
    // Update is called once per frame
    void Update () {
	}
	
	private void goStart () {
        Application.LoadLevel("start");
    }
	
}
