using UnityEngine;
using Umeng;

public class UmengManager : MonoBehaviour
{
	/// <summary>
	/// Flips on every pause callback, so the callbacks must alternate between pause and resume.
	/// </summary>
	bool isPause=true;
	void Awake()
	{
		DontDestroyOnLoad(transform.gameObject);
		Analytics.onResume(Analytics.AppKey, Analytics.ChannelId);
	}
	void OnApplicationPause(){
		if(isPause){
			Analytics.onPause();
		}else{
			Analytics.onResume(Analytics.AppKey, Analytics.ChannelId);
		}
		isPause=!isPause;
	}
	void OnApplicationQuit(){
		Analytics.onKillProcess();
	}
}
