/*
 * Controls the single-hand plane. Start collects the child transforms and shows only one randomly
 * chosen colored child. fly re-rolls that color, clears the velocity and pushes the plane upward
 * under gravity. Game_class compares getCID with the pressed button, and shenli zeroes gravity to
 * freeze the plane on a win.
 */
using UnityEngine;

public class fj_class : MonoBehaviour {
	
	private float upli=150f;
	private Transform[] ts;
	private int colorid=0;
	// Use this for initialization
	void Start () {
		ts=gameObject.GetComponentsInChildren<Transform>();
		// ts[0] is the root object itself, because GetComponentsInChildren includes it. The +1
		// therefore picks among children 1–3.
		colorid=Random.Range(0,3)+1;//从第1个开始
		NGUITools.SetActiveChildren(gameObject,false);
		NGUITools.SetActive(ts[colorid].gameObject,true);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void fly(){
		colorid=Random.Range(0,3)+1;//从第1个开始
		NGUITools.SetActiveChildren(gameObject,false);
		NGUITools.SetActive(ts[colorid].gameObject,true);
		Rigidbody2D b=gameObject.GetComponent<Rigidbody2D>();
		b.gravityScale=0.8f;
		// Clearing the velocity first gives each tap the same lift, whatever the plane was doing.
		b.velocity=new Vector2(0,0);
		b.AddForce(Vector2.up*upli);
		audio.Play();
	}
	public void shenli(){
		Rigidbody2D b=gameObject.GetComponent<Rigidbody2D>();
		b.gravityScale=0f;
	}
	
	public int getCID(){
		return colorid;
	}
	
	
}
