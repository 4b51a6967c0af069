/*
 * Runs one round of the game scene. The mode comes from the static GMode, which menu scenes set
 * before loading. Modes starting with "ds" use one plane, fj. "ss" modes use two planes, sfj1 and
 * sfj2. Modes containing "nl" are endurance runs scored by distance rather than time to a finish
 * line. Button clicks call move_fj or move_sfj: a matching color makes the plane fly, and a
 * mismatch explodes it. Update pulls the camera upward, detects a fall, and either wins or loses
 * the round. The win path is gameShenli and the loss path is gameOver; both store a best score in
 * PlayerPrefs under "new"+GMode and schedule showGameOver.
 */
using UnityEngine;
using System.Collections;
using cn.sharesdk.unity3d;

public class Game_class : MonoBehaviour {
	
	/// <summary>
	/// Update and gameOver recognise only the values ds, dskl, dsnl, dsklnl, ss and ssnl.
	/// </summary>
	public static string GMode="dsnl";
	
	private fj_class fj;
	private sfj_class sfj1;
	private sfj_class sfj2;
	public GameObject dsp;
	public GameObject ssp;
	public GameObject gop;
	public GameObject boomgo1;
	public GameObject boomgo2;
	public Transform zd;
	
	private bool isShenli=false;
	/// <summary>
	/// Height of the finish line zd in single-plane modes, and the divisor for the completion
	/// percentage.
	/// </summary>
	public float dsover=6f;
	public float ssover=5f;
	
	public UILabel dumiao;
	public UILabel baifengbi;
	private float startTime;
	private float leijiTime;
	private float bfb= 0f;
	private float gamesrc=0f;
	/// <summary>
	/// The round stays paused until the first click, which also starts the timer.
	/// </summary>
	private bool isPause=true;
	/// <summary>
	/// Cleared when a round ends, so late button presses are ignored.
	/// </summary>
	private bool isClick=true;
	
	public Transform[] dsbtn;
	/// <summary>
	/// The three x positions that dsbtn_show assigns to the single-hand buttons.
	/// </summary>
	private ArrayList defds= new ArrayList();
	
	public AudioClip[] acs;
	
	public UISprite morebtn;
	
	/// <summary>
	/// Background tiles by integer height: index i holds the tile at y = i + 0.5.
	/// </summary>
	private ArrayList bgarr;
	/// <summary>
	/// The largest gap allowed between the camera and the top plane, and between the camera and the
	/// lowest plane, before the round is lost.
	/// </summary>
	private float bgjl=0.5f;
	
	void Start () {
		defds.Add(-218f);
		defds.Add(0f);
		defds.Add(218f);
		gameInit();
		gameStart();
		
		if(Umeng.Analytics.GetConfigParamForKey("isMore")!="1"){
			NGUITools.SetActive(morebtn.gameObject,false);
		}
		
		Umeng.Analytics.PageBegin("game");
	}
	
	void OnDestroy(){
		Umeng.Analytics.PageEnd("game");
	}
	
	void Update () {
		if(isPause){
			return;
		}
		
		movebg();
		
		float maxy=0f;
		float miny=0f;
		float mysc=0f;
		if(GMode=="ds"||GMode=="dskl"||GMode=="dsnl"||GMode=="dsklnl"){
			miny=maxy=fj.transform.position.y;
			mysc=dsover;
		}else if(GMode=="ss"||GMode=="ssnl"){
			maxy=Mathf.Max(sfj1.transform.position.y,sfj2.transform.position.y);
			miny=Mathf.Min(sfj1.transform.position.y,sfj2.transform.position.y);
			mysc=ssover;
		}
		
		// The camera only moves up. For example, with the top plane at 3.2 and the camera at 2.5,
		// the gap of 0.7 moves the camera to 2.7.
		if((maxy-camera.transform.position.y)>bgjl){
			camera.transform.position=new Vector3(camera.transform.position.x,maxy-bgjl, camera.transform.position.z);
		}
		
		// Because the camera never drops, a plane that falls more than 0.5 below it ends the
		// round.
		if(camera.transform.position.y-miny>bgjl){
			gameOver();
		}
		
		if(!isNL()){//不是耐力
			// For example, a lowest plane at 3 with a finish at 6 gives 50%. Starting positions
			// below zero are clamped to 0%.
			bfb=Mathf.Round((miny/mysc)*100f);
			if(bfb<0){
				bfb=0f;
			}
			baifengbi.text = "已完成"+bfb+"%";
			// The time since the first click, plus leijiTime.
			gamesrc=(leijiTime+Time.time)-startTime;
			dumiao.text = BelvalixTools.toChenji(gamesrc)+"\"";
			
			// The lowest plane must pass the finish, so in two-plane modes both planes must.
			// gameShenli sets isPause, which stops Update on the next frame.
			if(miny>mysc){
				gameShenli();
				baifengbi.text = "已完成100%";
			}
		}else{
			baifengbi.text = string.Empty;
			dumiao.text = BelvalixTools.toJuli(camera.transform.position.y)+" 米";
		}
	}
	
	/// <summary>
	/// The mode counts as endurance whenever its name contains "nl".
	/// </summary>
	private bool isNL(){
		if(GMode.IndexOf("nl")==-1){
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Winning freezes the plane or planes by zeroing their gravity. The best time is kept as the
	/// minimum, and -1 means no record yet. The leaderboard score is in milliseconds, so 12.3456 s
	/// is reported as 12346.
	/// </summary>
	private void gameShenli(){
		isPause=true;
		isClick=false;
		isShenli=true;
		if(GMode=="ds"||GMode=="dskl"){
			fj.shenli();
		}else if(GMode=="ss"){
			sfj1.shenli();
			sfj2.shenli();
		}
		float best=PlayerPrefs.GetFloat("new"+GMode,-1f);
		if(best!=-1){
			PlayerPrefs.SetFloat("new"+GMode,Mathf.Min(best,gamesrc));
		}else{
			PlayerPrefs.SetFloat("new"+GMode,gamesrc);
		}
		
		audio.Stop();
		dumiao.audio.Play();
		BelvalixTools.showad();
		if (KTPlay.IsEnabled()) {
			bool isLogin=KTAccountManager.IsLoggedIn();
			
			if(isLogin){
				KTPlayLeaderboard.ReportScore(Mathf.RoundToInt(gamesrc*1000),GMode, this, onLeaderboard);
			}else{
				BelvalixTools.showToast("只有登录游戏小组后，分数才能进入排行榜喔");
			}
			
        }
		
		// The result panel opens after one second, leaving time for the win sound.
		Invoke("showGameOver",1f);
	}
	
	/// <summary>
	/// Parses the KTPlay callback string. Only the success and error events produce a toast; other
	/// events are ignored.
	/// </summary>
	void onLeaderboard(string param) {

        KTPlayLeaderboard.KTLeaderboardCallbackParams LeaderboardCallbackParams = new KTPlayLeaderboard.KTLeaderboardCallbackParams(param);

        switch (LeaderboardCallbackParams.leaderboardEventResult) {

            case KTPlayLeaderboard.KTLeaderboardCallbackParams.KTLeaderboardEvent.REPORT_SCORE_SUCCESS:
                BelvalixTools.showToast("分数已提交排行榜");
                break;
            case KTPlayLeaderboard.KTLeaderboardCallbackParams.KTLeaderboardEvent.KTLBEventError:
                KTError err1 = LeaderboardCallbackParams.playError;
                BelvalixTools.showToast("description:" + err1.description);
                break;
        }
    }
	
	/// <summary>
	/// isBoom is true only for a wrong button press. That case spawns a "boom" object at each plane
	/// and hides the planes. A fall past the camera skips this step.
	/// </summary>
	private void gameOver(bool isBoom=false){
		isPause=true;
		isClick = false;
		isShenli=false;
		if(isBoom){
			if(GMode=="ds"||GMode=="dskl"||GMode=="dsnl"||GMode=="dsklnl"){
				boomgo1= Instantiate(Resources.Load("boom")) as GameObject;
				boomgo1.transform.position=fj.transform.position;
				NGUITools.SetActive(fj.gameObject,false);
			}else if(GMode=="ss"||GMode=="ssnl"){
				boomgo1= Instantiate(Resources.Load("boom")) as GameObject;
				boomgo1.transform.position=sfj1.transform.position;
				boomgo2= Instantiate(Resources.Load("boom")) as GameObject;
				boomgo2.transform.position=sfj2.transform.position;
				NGUITools.SetActive(sfj1.gameObject,false);
				NGUITools.SetActive(sfj2.gameObject,false);
			}
		}
		
		// Only endurance modes record a score on loss. The score is the camera height times 100,
		// and the best is kept as the maximum because a longer flight is better.
		if(isNL()){//耐力有分数
			int myscore=Mathf.RoundToInt(camera.transform.position.y*100f);
			if (KTPlay.IsEnabled()) {
				bool isLogin=KTAccountManager.IsLoggedIn();
				if(isLogin){
		             KTPlayLeaderboard.ReportScore(myscore,GMode, this, onLeaderboard);
				}else{
					BelvalixTools.showToast("只有登录游戏小组后，分数才能进入排行榜喔");
				}
            }
			
			float best=PlayerPrefs.GetFloat("new"+GMode,-1f);
			if(best!=-1){
				PlayerPrefs.SetFloat("new"+GMode,Mathf.Max(best,myscore));
			}else{
				PlayerPrefs.SetFloat("new"+GMode,myscore);
			}
		}
				
		audio.Stop();
		baifengbi.audio.Play();
		BelvalixTools.showad();
		Invoke("showGameOver",1f);
	}
	
	/// <summary>
	/// reclear runs first, so the planes, explosions and background tiles are gone before the panel
	/// shows.
	/// </summary>
	private void showGameOver(){
		reclear();
		NGUITools.SetActive(gop,true);
		gop_mian gp=gop.GetComponent<gop_mian>();
		gp.setcglab(isShenli);
		gp.setjslab(isShenli);
		if(isShenli){
			gp.setcjlab(BelvalixTools.toChenji(gamesrc)+"\"");
		}else{
			if(!isNL()){
				// bfb is the last percentage Update computed, so 37% done shows 63% remaining.
				gp.setcjlab("还差"+(100f-bfb)+"%就完成");
			}else{
				gp.setcjlab("飞行距离："+Mathf.RoundToInt(camera.transform.position.y*100f));
			}
		}
		float best=PlayerPrefs.GetFloat("new"+GMode,-1f);
		if(best==-1){
			gp.setnewlab("无最佳成绩");
		}else{
			if(!isNL()){
				gp.setnewlab("最佳："+BelvalixTools.toChenji(best)+"\"");
			}else{
				// In endurance modes the stored best is the scaled distance from gameOver, so it
				// matches the distance label shown in play.
				gp.setnewlab("最佳："+best+"米");			}
		}
		// Analytics events are sent only for ds, ss and dskl. Endurance modes set only the mode
		// label.
		if(GMode=="ds"){
			if(isShenli){
				Umeng.Analytics.Event("dscg");
			}else{
				Umeng.Analytics.Event("dssb");
			}
			gp.setmode("单手模式");
		}else if(GMode=="ss"){
			if(isShenli){
				Umeng.Analytics.Event("sscg");
			}else{
				Umeng.Analytics.Event("sssb");
			}
			gp.setmode("双手模式");
		}else if(GMode=="dskl"){
			if(isShenli){
				Umeng.Analytics.Event("sdklcg");
			}else{
				Umeng.Analytics.Event("dsklsb");
			}
			gp.setmode("单手困难");
		}else if(GMode=="dsnl"){
			gp.setmode("单手耐力赛");
		}else if(GMode=="ssnl"){
			gp.setmode("双手耐力赛");
		}else if(GMode=="dsklnl"){
			gp.setmode("单手困难耐力赛");
		}
		
	}
	/// <summary>
	/// t1 is the camera height rounded up. At the start, height 0 and an empty list add tile "gbg0"
	/// at y 0.5 as index 0, and the parity of t1 alternates between the two prefabs. Each call
	/// appends at most one tile.
	/// </summary>
	private void movebg(){
		int t1=(int)Mathf.Ceil(camera.transform.position.y);
		if(bgarr.Count<=t1){
			GameObject g1=Instantiate(Resources.Load("gbg"+(t1%2))) as GameObject;
			g1.transform.position=new Vector3(0,t1+.5f,0);
			bgarr.Add(g1);
		}
		
		// The tile three steps below the camera is destroyed; at t1 = 5 this is index 2. Destroyed
		// entries stay in the list, and Unity's overloaded null check makes later passes skip
		// them.
		if(t1>2){
			if((GameObject)bgarr[t1-3]!=null){
				GameObject g2=(GameObject)bgarr[t1-3];
				NGUITools.Destroy(g2);
			}
		}
		
		
	}
	private void gameInit(){
		
	}
	private void gameStart(){
		// reclear sets bgarr to null, so the new list must be created after it.
		reclear();
		bgarr=new ArrayList();
		isPause = true;
		isClick =true;
		isShenli=false;
		bfb=0f;
		if(GMode=="ds"||GMode=="dskl"||GMode=="dsnl"||GMode=="dsklnl"){
			//初始化单手模式
			fj= ((GameObject)Instantiate(Resources.Load("fj"))).GetComponent<fj_class>();
			NGUITools.SetActive(dsp,true);
			NGUITools.SetActive(ssp,false);
			NGUITools.SetActive(gop,false);
			// The finish marker is placed at the mode's finish height. It is hidden further down
			// for endurance modes.
			zd.transform.position=new Vector3(0,dsover);
			dsbtn_show(0);
		}else if(GMode=="ss"||GMode=="ssnl"){
			NGUITools.SetActive(dsp,false);
			NGUITools.SetActive(ssp,true);
			NGUITools.SetActive(gop,false);
			sfj1=((GameObject)Instantiate(Resources.Load("sfj"))).GetComponent<sfj_class>();
			sfj2=((GameObject)Instantiate(Resources.Load("sfj"))).GetComponent<sfj_class>();
			sfj1.transform.position=new Vector3(-0.25f,sfj1.transform.position.y,sfj1.transform.position.z);
			sfj2.transform.position=new Vector3(0.25f,sfj2.transform.position.y,sfj2.transform.position.z);
			zd.transform.position=new Vector3(0,ssover);
		}
		
		audio.Play();
		// The camera is reset to the origin so the follow and fall checks in Update start from
		// zero.
		camera.transform.position=new Vector3(0f,0f,-10f);
		if(!isNL()){
			dumiao.text="0.000\"";
			baifengbi.text="已完成0%";
			NGUITools.SetActive(zd.gameObject,true);
		}else{
			dumiao.text="0米";
			baifengbi.text=string.Empty;
			NGUITools.SetActive(zd.gameObject,false);
		}
		movebg();
	}
	
	
	/// <summary>
	/// Button (ran + i) % 3 moves to position i. For example, ran = 1 sends button 1 to -218,
	/// button 2 to 0 and button 0 to 218. The modulo assumes exactly three buttons.
	/// </summary>
	private void dsbtn_show(int ran){
		for(int i=0;i<dsbtn.Length;i++){
			Transform t=dsbtn[(ran+i)%3];
			t.localPosition=new Vector3((float)defds[i],t.localPosition.y,0f);
		}
	}
	
	/// <summary>
	/// Each field is checked before destroying it, so the first gameStart, with nothing spawned
	/// yet, runs through without effect.
	/// </summary>
	private void reclear(){
		if(fj!=null){
			print("fjclear");
			Destroy(fj.gameObject);
			fj=null;
		}
		if(sfj1!=null){
			Destroy(sfj1.gameObject);
			sfj1=null;
		}
		if(sfj2!=null){
			Destroy(sfj2.gameObject);
			sfj2=null;
		}
		if(boomgo1!=null){
			Destroy(boomgo1);
			boomgo1=null;
		}
		if(boomgo2!=null){
			Destroy(boomgo2);
			boomgo2=null;
		}
		if(bgarr!=null){
			for(int i=0;i<bgarr.Count;i++){
				if((GameObject)bgarr[i]!=null){
					NGUITools.Destroy((GameObject)bgarr[i]);
				}
			}
			bgarr=null;
		}
		
	}
	
	/// <summary>
	/// cid 1–3 is compared with the plane's current color index, which fly re-rolls on each correct
	/// tap. In the hard modes the buttons are also shuffled after each correct tap.
	/// </summary>
	private void move_fj(int cid){
		if(!isClick){return;}
		if(isPause){
			startTime=Time.time;
		}
		isPause=false;
		if(cid==fj.getCID()){
			fj.fly();
			if(GMode=="dskl"||GMode=="dsklnl"){
				dsbtn_show(Random.Range(0,3));
			}
		}else{
			gameOver(true);
		}
	}
	/// <summary>
	/// hid selects the plane: 1 is sfj1 on the left at x -0.25, and 2 is sfj2 on the right. cid is
	/// 1 or 2, matching sfj_class's two colors.
	/// </summary>
	private void move_sfj(int hid,int cid){
		if(!isClick){return;}
		if(isPause){
			startTime=Time.time;
		}
		isPause=false;
		if(hid==1){
			if(cid==sfj1.getCID()){
				sfj1.fly();
			}else{
				gameOver(true);
			}
		}else if(hid==2){
			if(cid==sfj2.getCID()){
				sfj2.fly();
			}else{
				gameOver(true);
			}
		}
	}

	/// <summary>
	/// Only writes the result to the log.
	/// </summary>
	public void HandleScoreReported(bool success)
    {
        Debug.Log("*** HandleScoreReported: success = " + success);
    }
	
	public void ds1_click(){
		move_fj(1);
	}
	public void ds2_click(){
		move_fj(2);
	}
	public void ds3_click(){
		move_fj(3);
	}
	
	public void ss11_click(){
		move_sfj(1,1);
	}
	public void ss12_click(){		
		move_sfj(1,2);
	}
	public void ss21_click(){
		move_sfj(2,1);
	}
	public void ss22_click(){		
		move_sfj(2,2);
	}
	public void shareGame(){
		Umeng.Analytics.Event("share");
		string tx="";
		if(isShenli){
			tx="我在玩休闲小清新虐心游戏《小快手冲冲冲》，赶紧下下下!";
		}else{
			tx="我在玩休闲小清新虐心游戏《小快手冲冲冲》，赶紧下下下!!";
		}
		
		// The screenshot is written under persistentDataPath, which the "image" entry reads.
		// Capture finishes at the end of the frame, so the menu opens then, once the file is
		// written.
		Application.CaptureScreenshot("Sceenshot.png");
		
		// The text is repeated in content, title and description, and ShareSDK picks the field
		// that suits the chosen platform.
		Hashtable content = new Hashtable();
        content["content"] = tx+" 点击下载：http://a.app.qq.com/o/simple.jsp?pkgname=com.belvalix.game.xiaohuojian";  //用于微信内分享纯文本
        content["image"] = Application.persistentDataPath+"/Sceenshot.png";  //本地图片
        content["title"] = tx+" 点击下载：http://a.app.qq.com/o/simple.jsp?pkgname=com.belvalix.game.xiaohuojian";
        content["description"] = tx+" 点击下载：http://a.app.qq.com/o/simple.jsp?pkgname=com.belvalix.game.xiaohuojian";
        content["url"] = "http://a.app.qq.com/o/simple.jsp?pkgname=com.belvalix.game.xiaohuojian";
        content["type"] = "1";
        content["siteUrl"] = string.Empty;
        content["site"] = "小快手冲冲冲";
        content["musicUrl"] = string.Empty;

        ShareResultEvent resultEvent = new ShareResultEvent(ShareResultHandler);
        //使用快捷分享
        StartCoroutine(BelvalixTools.showShareMenu(content, resultEvent));
	}
	
	/// <summary>
	/// On success the returned share info is logged as JSON. On failure the error code and message
	/// are logged.
	/// </summary>
	private void ShareResultHandler(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end)
    {
        if (state == ResponseState.Success)
        {
            print ("share result :");
            print (MiniJSON.jsonEncode(shareInfo));
        }
        else if (state == ResponseState.Fail)
        {
            print ("fail! error code = " + error["error_code"] + "; error msg = " + error["error_msg"]);
        }
    }
	
	public void goHome(){
		Application.LoadLevel("start");
	}
	
	/// <summary>
	/// Restarts in the same scene. gameStart clears the previous round's objects first.
	/// </summary>
	public void reStart(){
		gameStart();
	}
	
	/// <summary>
	/// The leaderboard scene opens only when KTPlay is enabled and the user is logged in. Otherwise
	/// the login view opens, and onLogined reports the outcome.
	/// </summary>
	public void paiHang(){
		if (KTPlay.IsEnabled ()) {
			bool isLogin=KTAccountManager.IsLoggedIn();
			if(isLogin){
				Umeng.Analytics.Event("ph");
				Application.LoadLevel("paihang");
			}else{
				Umeng.Analytics.Event("paihang_nologin");
				KTAccountManager.ShowLoginView(true,this,onLogined);
				BelvalixTools.showToast("登陆后查看和提交排行榜");
			}
		}else{
			Umeng.Analytics.Event("paihang_err");
			BelvalixTools.showToast("稍后开放");
		}
	}
	
	public void go_more(){
		Umeng.Analytics.Event("go_more");
		BelvalixTools.showmore();
	}
	
	public void bbs_click(){
		if (KTPlay.IsEnabled ()) {
			Umeng.Analytics.Event("bbs");
			bool isLogin=KTAccountManager.IsLoggedIn();
			if(isLogin){
				KTPlay.Show();
			}else{
				KTAccountManager.ShowLoginView(true,this,onLogined);
			}
		}else{
			Umeng.Analytics.Event("bbs_err");
			BelvalixTools.showToast("稍后开放");
		}
	}
	
	/// <summary>
	/// A successful login only shows a toast. An error is logged with its code and user id and
	/// shown as a toast.
	/// </summary>
	void onLogined(string param) {

        KTAccountManager.KTAccountManagerCallbackParams AccountManagerCallbackParams = new KTAccountManager.KTAccountManagerCallbackParams(param);

        switch (AccountManagerCallbackParams.accountManagerEventResult) {

            case KTAccountManager.KTAccountManagerCallbackParams.KTAccountManagerEvent.KTAccountManagerEventLoggedIn:
                KTUser myTestLoginUser = AccountManagerCallbackParams.oneUser;
                BelvalixTools.showToast("登录成功");
                break;

            case KTAccountManager.KTAccountManagerCallbackParams.KTAccountManagerEvent.KTAccountManagerEventError:
                KTError err = AccountManagerCallbackParams.playError;
                Debug.Log("KTPlayParams.OnKTPlayError::::   code:" + err.code + "    description:" + err.description);
                Debug.Log("[requestInfo] userId = " + AccountManagerCallbackParams.userId);
                BelvalixTools.showToast("description:" + err.description);
                break;
        }
    }
	
}
