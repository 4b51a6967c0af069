/*
 * Controls each plane of the two-hand mode, mirroring fj_class with two colors instead of three.
 * It uses a weaker lift and lower gravity. Game_class spawns two of them and sets their x
 * positions.
 */
using UnityEngine;

public class sfj_class : MonoBehaviour {
	private float upli=110f;
	private Transform[] ts;
	private int colorid=0;
	// Use this for initialization
	void Start () {
		ts=gameObject.GetComponentsInChildren<Transform>();
		// Index 0 is the root transform, so colors come from children 1 and 2. These match
		// move_sfj's cid values.
		colorid=Random.Range(0,2)+1;//从第1个开始
		NGUITools.SetActiveChildren(gameObject,false);
		NGUITools.SetActive(ts[colorid].gameObject,true);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void fly(){
		colorid=Random.Range(0,2)+1;//从第1个开始
		NGUITools.SetActiveChildren(gameObject,false);
		NGUITools.SetActive(ts[colorid].gameObject,true);
		Rigidbody2D b=gameObject.GetComponent<Rigidbody2D>();
		b.gravityScale=0.5f;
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
