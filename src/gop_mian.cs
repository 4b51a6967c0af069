/*
 * Fills the result panel's labels. Game_class's showGameOver calls each setter after a round ends,
 * passing the outcome, the score text, the best score and the mode name.
 */
using UnityEngine;

public class gop_mian : MonoBehaviour {
	public UILabel cg_lab,js_lab,cj_lab,new_lab,mode_lab;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	
	public void setcglab(bool isshenli){
		if(isshenli){
			cg_lab.text="成功";
			// A win shows a red-pink label, and a loss shows a grey one.
			cg_lab.color=BelvalixTools.returnColor(234,0,69);
		}else{
			cg_lab.text="失败";
			cg_lab.color=BelvalixTools.returnColor(200,200,200);
		}
	}
	
	public void setjslab(bool isshenli){
		if(isshenli){
			js_lab.text="恭喜获得小快手荣誉证书，赶紧告诉女朋友";
		}else{
			js_lab.text="尼玛太难了，叫朋友来帮忙";
		}
	}
	
	public void setmode(string txt){
		mode_lab.text=txt;
	}
	public void setcjlab(string txt){
		cj_lab.text=txt;
	}
	
	public void setnewlab(string txt){
		new_lab.text=txt;
	}
	
	
	
}
