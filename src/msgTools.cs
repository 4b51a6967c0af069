using UnityEngine;

public class msgTools : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// Starts above the visible area at y 710. showMsg slides it down to 570.
		transform.localPosition=new Vector3(0,710,0);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void showMsg(string txt){
		UILabel newtext=GetComponentInChildren<UILabel>();
		newtext.text=txt;
		TweenPosition tp=TweenPosition.Begin(gameObject,0.5f,new Vector3(0,570,0));
		tp.method=UITweener.Method.EaseInOut;
		// The message destroys itself after 4 s, so each message object can only be used once.
		Invoke("del",4);
	}
	
	public void del(){
		NGUITools.Destroy(gameObject);
	}
}
