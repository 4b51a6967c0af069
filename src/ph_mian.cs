/*
 * Shows global leaderboards fetched through KTPlay, one board at a time, and lets the player step
 * through six boards with the left and right buttons. curid indexes titles and phid in parallel,
 * so both arrays must keep the same length and order. getPaihang shows a loading tip, resets the
 * scroll view and asks for the top 100 entries of the current board; onLeaderboard later answers
 * asynchronously, removes the old rows and builds one row per user from the "item" resource. Page
 * start and end are reported to Umeng, and a share button sends a screenshot through a share menu.
 */
using UnityEngine;
using System.Collections;
using cn.sharesdk.unity3d;

public class ph_mian : MonoBehaviour {
	public UILabel tiplab;
	public UILabel titlelab;
	private int curid=0;
	private string[] titles=new string[]{"单手模式","双手模式","单手困难","单手耐力","双手耐力","单手困难耐力"};
	/// <summary>
	/// Leaderboard ids sent to KTPlay; the entry at curid must match the title at the same index.
	/// </summary>
	private string[] phid=new string[]{"ds","ss","dskl","dsnl","ssnl","dsklnl"};
	// Use this for initialization
	void Start () {
		setTitle();
		getPaihang();
		Umeng.Analytics.PageBegin("paihang");
	}
	void OnDestroy(){
		Umeng.Analytics.PageEnd("paihang");
	}
	private void setTitle(){
		titlelab.text=titles[curid];
	}
	private void getPaihang(){
		NGUITools.SetActive(tiplab.gameObject,true);
		tiplab.text="加载中...";
		GameObject gameSv=GameObject.Find("Scroll View");
		// Moving the panel and its clip offset together returns the list to its starting scroll
		// position for the new board.
		gameSv.transform.localPosition=new Vector3(0f,18f,0f);
        gameSv.GetComponent<UIPanel>().clipOffset=new Vector2(0f,4f);
		// When KTPlay is disabled no request is made, so the loading tip stays on screen.
		if(KTPlay.IsEnabled()){
				//获取排行榜的前100名数据、请求全局排名
				KTPlayLeaderboard.GlobalLeaderboard(phid[curid],0,100,this,onLeaderboard);
				Debug.Log("huoqupaihang!!!!!");
		}		
	}
	private void clearItem(){
		// Rows are found by tag, so the "item" prefab must carry the ph_item tag or old rows would
		// pile up.
		GameObject[] gs=GameObject.FindGameObjectsWithTag("ph_item");
		print(gs.Length.ToString()+"|||||||length");
		for(int i=gs.Length-1;i>=0;i--){
			GameObject g=gs[i];
			Destroy(g);
		}
	}
	/// <summary>
	/// 获取排行榜数据
	/// </summary>
	/// <param name="param">Parameter.</param>
	private void onLeaderboard(string param){
		KTPlayLeaderboard.KTLeaderboardCallbackParams kTLeaderboardCallbackParams = new KTPlayLeaderboard.KTLeaderboardCallbackParams(param);
		Debug.Log("||||||onLeaderboard||||"+kTLeaderboardCallbackParams.leaderboardId+kTLeaderboardCallbackParams.leaderboardEventResult);
		switch (kTLeaderboardCallbackParams.leaderboardEventResult) {
		case KTPlayLeaderboard.KTLeaderboardCallbackParams.KTLeaderboardEvent.KTLBEventGlobalDataReceived:
			// A reply for a board that the player has left since is dropped.
			if(kTLeaderboardCallbackParams.leaderboardId!=phid[curid]){
				break;
			}
			KTPlayLeaderboard.KTLeaderboardPaginator leaderboard=kTLeaderboardCallbackParams.globalLeaderboardPaginator;
			ArrayList items=leaderboard.items;
			int itemCount=items.Count;
			Debug.Log("||||||onLeaderboard||||"+itemCount);
			clearItem();
			GameObject gameItems=GameObject.Find("Grid");
			UIGrid rankingsGrid = gameItems.GetComponent<UIGrid>();
			// An empty board keeps the tip visible with a message in place of rows.
			if(itemCount==0){
				NGUITools.SetActive(tiplab.gameObject,true);
				tiplab.text="还没有人上榜喔！";
			}else{
				NGUITools.SetActive(tiplab.gameObject,false);
				for(int i=0;i<itemCount;i++){
					KTUser user = (KTUser)items[i];
					// The labels are read by child order, so the prefab must list rank, nickname
					// and score in that order; the first user gets rank 1.
					GameObject item_gb=NGUITools.AddChild(gameItems,(GameObject)Resources.Load("item"));
					item_gb.name="it"+i.ToString();			
					UILabel[] labs=item_gb.GetComponentsInChildren<UILabel>();
					labs[0].text=(i+1).ToString();
					labs[1].text=user.nickname;
					labs[2].text=user.score;
					// The avatar downloads in a coroutine. The row shows without it until then,
					// and on error, or when the row is gone by then, the texture is left unchanged.
					setHeader(user.headerUrl,item_gb.GetComponentInChildren<UITexture>());
					
				}				
			}
			// Asks the grid to lay out the new rows on its next update.
			rankingsGrid.repositionNow = true;
			break;
		// On error only a log line is written and the loading tip stays shown.
		case KTPlayLeaderboard.KTLeaderboardCallbackParams.KTLeaderboardEvent.KTLBEventError:
			Debug.Log("||||||onLeaderboard||||onerr");
			break;
		default:
			break;
		}
	}
	

	// Update is called once per frame
	void Update () {
	}
	public void setHeader(string str,UITexture header){
		StartCoroutine(strToTexture(str,header));
		
	}
	private IEnumerator strToTexture(string str,UITexture header){
		WWW wwwTexture = new WWW(str);  
		yield return wwwTexture;  
		if (wwwTexture.error != null)
			Debug.Log("error :" + wwwTexture.error);
		else if (header != null)
		{
			header.mainTexture=wwwTexture.texture;
		}
		wwwTexture.Dispose();
	}
	public void zuo_click(){
		// Adding the length before the modulo keeps the operand non-negative; from curid 0 this
		// gives (0+6-1)%6 = 5, the last board.
		curid=(curid+phid.Length-1)%phid.Length;
		getPaihang();
		setTitle();
	}
	public void you_click(){
		// Wraps forward, so from curid 5 it gives (5+1)%6 = 0.
		curid=(curid+1)%phid.Length;
		getPaihang();
		setTitle();
	}
	public void home_click(){
		Application.LoadLevel("start");
	}
	public void shrae_click(){
		Umeng.Analytics.Event("shareph");
		string shareString = "我在玩休闲小清新虐心游戏《小快手冲冲冲》，我终于上榜了";
		// The image entry below points to this file under persistentDataPath, where a relative
		// screenshot name is written on mobile platforms.
		Application.CaptureScreenshot("Sceenshot.png");
		Hashtable content = new Hashtable();
		content["content"] = shareString + " 点击下载：http://a.app.qq.com/o/simple.jsp?pkgname=com.belvalix.game.xiaohuojian";
		content["image"] = Application.persistentDataPath + "/Sceenshot.png";
		content["title"] = shareString + " 点击下载：http://a.app.qq.com/o/simple.jsp?pkgname=com.belvalix.game.xiaohuojian";
		content["description"] = shareString + " 点击下载：http://a.app.qq.com/o/simple.jsp?pkgname=com.belvalix.game.xiaohuojian";
		content["url"] = "http://a.app.qq.com/o/simple.jsp?pkgname=com.belvalix.game.xiaohuojian";
		content["type"] = "1";
		content["siteUrl"] = string.Empty;
		content["site"] ="小快手冲冲冲";
		content["musicUrl"] = string.Empty;
 		ShareResultEvent et = new ShareResultEvent(ShareResultHandler);
	    StartCoroutine(BelvalixTools.showShareMenu(content, et));	
	}	
	/// <summary>
	/// Success and failure are only logged; any other state is ignored.
	/// </summary>
	private void ShareResultHandler (ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end)
	{
		if (state == ResponseState.Success)
		{
			print ("share result :");
			print (MiniJSON.jsonEncode(shareInfo));
		}
		else if (state == ResponseState.Fail)
		{
			print ("fail! error code = " + error["error_code"] + 
			       "; error msg = " + error["error_msg"]);
		}
	}
}
