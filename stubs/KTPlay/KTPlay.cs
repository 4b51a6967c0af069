// Stand-in for the KTPlay login, leaderboard and community service. Settings: KTPLAY_ENABLED ("0"
// turns it off), KTPLAY_NICKNAME (the local player, default "Player"). The boards live in
// persistentDataPath/ktplay_<board>.tsv, a player per row: nickname, score, avatar URL, tab
// separated. Callbacks get the event as JSON text, which the CallbackParams constructors read back,
// one frame later on the caller's behaviour, as an SDK's answer comes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public class KTUser
{
	public string nickname, score, headerUrl;
}

public class KTError
{
	public int code;
	public string description;
}

/// <summary>What a callback's text holds.</summary>
internal class KTEvent
{
	public string result, leaderboardId;
	public KTUser user;
	public List<KTUser> items;
	public KTError error;
}

public static class KTPlay
{
	private static readonly JsonSerializerOptions fields = new JsonSerializerOptions { IncludeFields = true };

	public static bool IsEnabled() { return Environment.GetEnvironmentVariable("KTPLAY_ENABLED") != "0"; }
	public static void Show() { Console.WriteLine("[ktplay] the community opens"); }

	internal static void Answer(MonoBehaviour behaviour, Action<string> callback, KTEvent e)
	{
		behaviour.StartCoroutine(Later(callback, JsonSerializer.Serialize(e, fields)));
	}

	internal static KTEvent Read(string param) { return JsonSerializer.Deserialize<KTEvent>(param, fields); }

	private static IEnumerator Later(Action<string> callback, string param)
	{
		yield return null;
		callback(param);
	}
}

public static class KTAccountManager
{
	internal static KTUser user;

	public static bool IsLoggedIn() { return user != null; }

	/// <summary>Logs the local player in.</summary>
	public static void ShowLoginView(bool closeable, MonoBehaviour behaviour, Action<string> callback)
	{
		var nickname = Environment.GetEnvironmentVariable("KTPLAY_NICKNAME") ?? "Player";
		Console.WriteLine("[ktplay] login view: " + nickname + " logs in");
		user = new KTUser { nickname = nickname, headerUrl = string.Empty };
		KTPlay.Answer(behaviour, callback, new KTEvent { result = "KTAccountManagerEventLoggedIn", user = user });
	}

	public class KTAccountManagerCallbackParams
	{
		public enum KTAccountManagerEvent { KTAccountManagerEventLoggedIn, KTAccountManagerEventError }

		public KTAccountManagerEvent accountManagerEventResult;
		public KTUser oneUser;
		public KTError playError;
		public string userId;

		public KTAccountManagerCallbackParams(string param)
		{
			var e = KTPlay.Read(param);
			accountManagerEventResult = Enum.Parse<KTAccountManagerEvent>(e.result);
			oneUser = e.user;
			playError = e.error;
			userId = e.user == null ? null : e.user.nickname;
		}
	}
}

public static class KTPlayLeaderboard
{
	private static string BoardFile(string leaderboardId) { return Path.Combine(Application.persistentDataPath, "ktplay_" + leaderboardId + ".tsv"); }

	private static double Score(KTUser row) { return double.Parse(row.score, CultureInfo.InvariantCulture); }

	/// <summary>The timed boards rank the lowest first, the endurance boards (nl) the highest.</summary>
	private static bool HighestFirst(string leaderboardId) { return leaderboardId.Contains("nl"); }

	private static List<KTUser> Rows(string leaderboardId)
	{
		var rows = !File.Exists(BoardFile(leaderboardId)) ? new List<KTUser>() : File.ReadAllLines(BoardFile(leaderboardId))
			.Where(l => l.Trim() != string.Empty).Select(l => l.Split('\t'))
			.Select(f => new KTUser { nickname = f[0], score = f[1], headerUrl = f.Length > 2 ? f[2] : string.Empty }).ToList();
		return (HighestFirst(leaderboardId) ? rows.OrderByDescending(Score) : rows.OrderBy(Score)).ToList();
	}

	/// <summary>Needs a login; keeps the player's best.</summary>
	public static void ReportScore(long score, string leaderboardId, MonoBehaviour behaviour, Action<string> callback)
	{
		Console.WriteLine("[ktplay] ReportScore " + score + " to " + leaderboardId);
		var user = KTAccountManager.user;
		if (user == null)
		{
			KTPlay.Answer(behaviour, callback, new KTEvent { result = "KTLBEventError", leaderboardId = leaderboardId, error = new KTError { code = 1, description = "not logged in" } });
			return;
		}
		var rows = Rows(leaderboardId);
		var mine = rows.FirstOrDefault(r => r.nickname == user.nickname);
		if (mine == null) rows.Add(new KTUser { nickname = user.nickname, score = score.ToString(), headerUrl = user.headerUrl });
		else if (HighestFirst(leaderboardId) ? score > Score(mine) : score < Score(mine)) mine.score = score.ToString();
		File.WriteAllLines(BoardFile(leaderboardId), rows.Select(r => r.nickname + "\t" + r.score + "\t" + r.headerUrl));
		KTPlay.Answer(behaviour, callback, new KTEvent { result = "REPORT_SCORE_SUCCESS", leaderboardId = leaderboardId });
	}

	/// <summary>Answers rows startIndex to startIndex + count, best first.</summary>
	public static void GlobalLeaderboard(string leaderboardId, int startIndex, int count, MonoBehaviour behaviour, Action<string> callback)
	{
		Console.WriteLine("[ktplay] GlobalLeaderboard " + leaderboardId);
		KTPlay.Answer(behaviour, callback, new KTEvent { result = "KTLBEventGlobalDataReceived", leaderboardId = leaderboardId, items = Rows(leaderboardId).Skip(startIndex).Take(count).ToList() });
	}

	public class KTLeaderboardPaginator
	{
		public ArrayList items;
	}

	public class KTLeaderboardCallbackParams
	{
		public enum KTLeaderboardEvent { KTLBEventGlobalDataReceived, REPORT_SCORE_SUCCESS, KTLBEventError }

		public string leaderboardId;
		public KTLeaderboardEvent leaderboardEventResult;
		public KTLeaderboardPaginator globalLeaderboardPaginator;
		public KTError playError;

		public KTLeaderboardCallbackParams(string param)
		{
			var e = KTPlay.Read(param);
			leaderboardId = e.leaderboardId;
			leaderboardEventResult = Enum.Parse<KTLeaderboardEvent>(e.result);
			globalLeaderboardPaginator = new KTLeaderboardPaginator { items = new ArrayList(e.items ?? new List<KTUser>()) };
			playError = e.error;
		}
	}
}
