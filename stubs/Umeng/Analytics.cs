// Stand-in for the Umeng analytics service: each call prints one line, so a run shows what was
// sent. The online config comes from the setting UMENG_ONLINE_CONFIG (key=value pairs, comma
// separated, e.g. "isMore=1,AD360=0,iskjfs=1").
using System;
using System.Collections.Generic;
using System.Linq;

namespace Umeng
{
	public static class Analytics
	{
		private static Dictionary<string, string> onlineConfig;

		public static string AppKey { get; private set; }
		public static string ChannelId { get; private set; }

		private static void Send(string line) { Console.WriteLine("[analytics] " + line); }

		public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
		{
			AppKey = appKey;
			ChannelId = channelId;
			Send("StartWithAppKeyAndChannelId " + appKey + " " + channelId);
		}

		public static void UpdateOnlineConfig()
		{
			onlineConfig = (Environment.GetEnvironmentVariable("UMENG_ONLINE_CONFIG") ?? "")
				.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
				.Select(kv => kv.Split('=', 2)).ToDictionary(kv => kv[0], kv => kv.Length > 1 ? kv[1] : "");
			Send("UpdateOnlineConfig " + string.Join(",", onlineConfig.Select(kv => kv.Key + "=" + kv.Value)));
		}

		/// <summary>null before UpdateOnlineConfig, and for a key the config doesn't hold.</summary>
		public static string GetConfigParamForKey(string key)
		{
			string value = null;
			if (onlineConfig != null) onlineConfig.TryGetValue(key, out value);
			Send("GetConfigParamForKey " + key + " = " + (value ?? "null"));
			return value;
		}

		public static void PageBegin(string pageName) { Send("PageBegin " + pageName); }
		public static void PageEnd(string pageName) { Send("PageEnd " + pageName); }
		public static void Event(string eventId) { Send("Event " + eventId); }
		public static void onResume(string appKey, string channelId) { Send("onResume " + appKey + " " + channelId); }
		public static void onPause() { Send("onPause"); }
		public static void onKillProcess() { Send("onKillProcess"); }
	}
}
