using UnityEngine;
using Umeng;

public class UmengManager : MonoBehaviour
{
	/// <summary>
	/// The pause state that the platform last reported.
	/// </summary>
	bool isPause=true;
	void Awake()
	{
		DontDestroyOnLoad(transform.gameObject);
		Analytics.onResume(Analytics.AppKey, Analytics.ChannelId);
	}
	void OnApplicationPause(bool pauseStatus){
		isPause=pauseStatus;
		if(isPause){
			Analytics.onPause();
		}else{
			Analytics.onResume(Analytics.AppKey, Analytics.ChannelId);
		}
	}
	void OnApplicationQuit(){
		Analytics.onKillProcess();
	}
}
