// Stand-in for the ShareSDK share service: the share menu prints what is shared and answers
// Success with the shared content, or Fail when the image file is not there. MiniJSON hands on to
// System.Text.Json.
using System;
using System.Collections;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace cn.sharesdk.unity3d
{
	public enum ResponseState { Success, Fail }
	public enum PlatformType { Any }
	public enum MenuArrowDirection { Up }

	public delegate void ShareResultEvent(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end);

	public static class ShareSDK
	{
		public static void setCallbackObjectName(string objectName) { Console.WriteLine("[share] callback object " + objectName); }
		public static void open(string appKey) { Console.WriteLine("[share] open " + appKey); }

		public static void showShareMenu(PlatformType[] platforms, Hashtable content, int x, int y, MenuArrowDirection direction, ShareResultEvent resultHandler)
		{
			var image = (string)content["image"];
			Console.WriteLine("[share] menu: " + content["title"] + " | image " + image);
			if (File.Exists(image))
				resultHandler(ResponseState.Success, PlatformType.Any, content, null, true);
			else
				resultHandler(ResponseState.Fail, PlatformType.Any, null, new Hashtable { { "error_code", -1 }, { "error_msg", "no image file at " + image } }, true);
		}
	}

	public static class MiniJSON
	{
		public static string jsonEncode(object json)
		{
			return JsonSerializer.Serialize(json, new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
		}
	}
}
