/*
 * Endurance mode menu. Each button records an analytics event, stores its mode in the static
 * Game_class.GMode and loads the game scene, whose Start reads that mode. PageBegin and PageEnd
 * bracket the time spent on this page.
 */
using UnityEngine;

public class laili_main : MonoBehaviour {
	public void OnDestroy () {
		Umeng.Analytics.PageEnd("naili");
	}
	
	// Use this for initialization
	void Start () {
		Umeng.Analytics.PageBegin("naili");
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void dsnl_click(){
		Umeng.Analytics.Event("dsnl");
		Game_class.GMode="dsnl";
		Application.LoadLevel("game");
	}
	
	public void ssnl_click(){
		Umeng.Analytics.Event("ssnl");
		Game_class.GMode="ssnl";
		Application.LoadLevel("game");
	}
	
	public void dsklnl_click(){
		Umeng.Analytics.Event("dsklnl");
		Game_class.GMode="dsklnl";
		Application.LoadLevel("game");
	}
	
	public void go_home(){
		Application.LoadLevel("start");
	}
}
