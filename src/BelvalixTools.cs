/*
 * Static helpers shared by the game scripts. The helpers convert 0–255 color channels to Unity
 * colors and format the time and distance strings that Game_class shows. They also call Java
 * methods on the current Android activity through UnityPlayer. Each bridge call creates and
 * disposes its JNI wrappers inside using blocks. showShareMenu is a coroutine that Game_class
 * starts with StartCoroutine.
 */
using UnityEngine;
using System.Collections;
using cn.sharesdk.unity3d;

public class BelvalixTools {
	
	
	/// <summary>
	/// Divides each channel by 255 to get Unity's 0–1 range, so 234 becomes about 0.918.
	/// </summary>
	public static Color returnColor(int r, int g, int b, int a){
		return new Color(r/255.0f, g/255.0f, b/255.0f, a/255.0f);
	}
	/// <summary>
	/// The alpha is fixed at 1, so the color is fully opaque.
	/// </summary>
	public static Color returnColor(int r, int g, int b){
		return new Color(r/255.0f, g/255.0f, b/255.0f, 1);
	}
	
	/// <summary>
	/// Formats a time with exactly three decimals. For example, 1.5 rounds to 1.5, becomes "1.5",
	/// has one digit after the point, and gets two zeros to give "1.500". A whole number such as 2
	/// becomes "2.000".
	/// </summary>
	public static string toChenji(float a){
		//需要四舍五入
		a=Mathf.Round(a*1000)/1000;
		string b=a.ToString();
		if(b.IndexOf(".")==-1){
			b=b+".000";
		}
		// The digit count after the point is the length minus the index after the point. It is
		// below 3 when rounding dropped trailing zeros.
		if(b.Length-(b.IndexOf(".")+1)<3){
			float d=3-(b.Length-(b.IndexOf(".")+1));
			for(int i=0;i<d;i++){
				b+="0";
			}
		}
		return b;
	}
	
	/// <summary>
	/// Converts a camera height to the distance shown in the game. The height is scaled by 100 and
	/// rounded, so 3.456 gives "346".
	/// </summary>
	public static string toJuli(float a){
		return Mathf.Round(a*100f).ToString();
	}
	
	public static void showToast(string str){
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
			using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")){
				// CallStatic invokes a static Java method, reached through the activity object.
				// showAD, createKJ and getPingLun use Call, which invokes instance methods.
				jo.CallStatic("showToast",str);
			}
		}
	}
	public static void showmore(){
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
			using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")){
				jo.CallStatic("showMore");
			}
		}
	}

	public static void showad(){
		// Ads are skipped only when the online config value is exactly "0". Any other value lets
		// the ad show.
		if(Umeng.Analytics.GetConfigParamForKey("AD360")=="0"){
			return;
		}
		
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
			using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")){
				jo.Call("showAD");
			}
		}
	}
	
	public static void createKJ(){
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
			using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")){
				jo.Call("createKJ");
			}
		}
	}
	
	/// <summary>
	/// Opens the share menu at the end of the frame, once CaptureScreenshot has written the image.
	/// </summary>
	public static IEnumerator showShareMenu(Hashtable content, ShareResultEvent resultEvent){
		yield return new WaitForEndOfFrame();
		ShareSDK.showShareMenu(null, content, 100, 100, MenuArrowDirection.Up, resultEvent);
	}
	
	public static void getPingLun(){
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
			using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")){
				jo.Call("getPingLun");
			}
		}
	}
}
