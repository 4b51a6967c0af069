// One test for each thing a player does, played through the console host, then the rules they rest on.
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class GameTests
{
	/// <summary>
	/// Contents for PlayerPrefs.txt holding a one-hand best of 9.5; writing it into the data folder
	/// unlocks two-hand mode, as the second start-menu player shows.
	/// </summary>
	private const string OneHandRecord = "newds=9.5";

	/// <summary>
	/// Counts non-overlapping literal occurrences; Regex.Escape keeps characters such as "[" or "."
	/// in the part from acting as a pattern.
	/// </summary>
	private static int Count(string text, string part) { return Regex.Matches(text, Regex.Escape(part)).Count; }

	/// <summary>
	/// The first host gets a channel and an iskjfs online flag through its environment and must log
	/// both analytics calls and createKJ; the second, with no settings, must not call createKJ.
	/// </summary>
	[Fact]
	public void SplashStartsAnalyticsThenOpensTheStartMenu()
	{
		using (var p = new Player("ANDROID_CHANNEL=store UMENG_ONLINE_CONFIG=iskjfs=1"))
		{
			Assert.Contains("Portrait", p.Screen);
			Assert.Contains("[analytics] StartWithAppKeyAndChannelId YOUR_UMENG_APP_KEY store", p.Screen);
			Assert.Contains("[analytics] UpdateOnlineConfig iskjfs=1", p.Screen);
			Assert.Contains("[activity] createKJ()", p.Screen);
			Assert.Contains("PageBegin cold", p.Screen);
			// After 1.38 s of waiting the cold scene is shown, and 0.1 s more must end its page,
			// begin the start page and load the start scene, in that order.
			Assert.Contains("scene cold", p.Do("wait 1.38"));
			Assert.Matches("PageEnd cold\n(.|\n)*PageBegin start\n(.|\n)*scene start", p.Do("wait 0.1"));
		}
		using (var p = new Player())
			Assert.DoesNotContain("createKJ", p.Screen);
	}

	[Fact]
	public void AnalyticsSessionLivesAcrossScenesUntilQuit()
	{
		using (var p = new Player())
		{
			// A resume that no pause came before still reports a resume.
			Assert.Contains("onResume", p.Do("wait 2", "resume"));
			// The pattern fixes the order: a pause and resume, the laili scene from nl_click, a
			// pause, the tc event and onKillProcess last, so tc_click on the start menu ends the
			// process.
			var session = p.Do("pause", "resume", "nl_click", "pause", "go_home", "tc_click");
			Assert.Matches("onPause(.|\n)*onResume(.|\n)*scene laili(.|\n)*onPause(.|\n)*Event tc\n(.|\n)*onKillProcess", session);
		}
	}

	/// <summary>
	/// With no record, both the two-hand and the hard mode start locked; tapping one shows its
	/// unlock message and stays on the start menu.
	/// </summary>
	[Fact]
	public void StartMenuLocksModesUntilTheRecordBefore()
	{
		using (var p = new Player())
		{
			p.Do("wait 2");
			Assert.Contains("locked: sss", p.Screen);
			Assert.Contains("locked: dskls", p.Screen);
			Assert.Contains("text: 通关单手模式后解锁", p.Do("ss_click"));
			Assert.Contains("scene start", p.Screen);
			// Half a second after the tap, the message sits at y 570.
			Assert.Contains("message at y 570", p.Do("wait 0.5"));
			p.Do("dskn_click");
			// A second locked tap replaces the message instead of adding one, so exactly one text
			// line is on screen.
			Assert.Equal(1, Count(p.Screen, "text: "));
			Assert.Contains("text: 通关双手模式后解锁", p.Screen);
			// Counted from the second tap, the message is still up after 3.9 s and gone 0.1 s
			// later.
			Assert.Contains("text: ", p.Do("wait 3.9"));
			Assert.DoesNotContain("text: ", p.Do("wait 0.1"));
			Assert.Contains("scene laili", p.Do("nl_click"));
			Assert.Contains("scene start", p.Do("go_home"));
			// One-hand mode needs no record.
			Assert.Contains("scene game", p.Do("ds_click"));
		}
		// With a one-hand best stored, sss loses its lock and the ss tap leads to the two-hand
		// buttons, such as ss22_click.
		using (var p = new Player("", "PlayerPrefs.txt", OneHandRecord))
		{
			p.Do("wait 2");
			Assert.DoesNotContain("locked: sss", p.Screen);
			Assert.Contains("dskls", p.Screen);
			Assert.Contains("ss22_click", p.Do("ss_click"));
		}
	}

	[Fact]
	public void OneHandWinKeepsTheTimeAndShowsTheResult()
	{
		using (var p = new Player())
		{
			p.Do("wait 2", "ds_click");
			// One-hand mode has a single rocket whose colour is 1, 2 or 3; Climb taps the ds
			// button of that colour.
			Assert.Contains(p.Colours().Single(), new[] { "1", "2", "3" });
			Assert.Contains("dumiao: 0.000\"", p.Screen);
			// Climb stops early once 100% shows, so 60 taps is only an upper bound; on the way the
			// ad call and the 50% mark must appear.
			var climb = p.Climb(60);
			Assert.Contains("[activity] showAD()", climb);
			Assert.Contains("baifengbi: 已完成50%", climb);
			// Every printed time is collected in order and must never decrease.
			var times = Regex.Matches(climb, "dumiao: (\\S+)\"").Select(m => float.Parse(m.Groups[1].Value)).ToList();
			Assert.Equal(times.OrderBy(t => t), times);
			Assert.Contains("camera y 3.", climb);
			// The tiles follow the camera: none more than three units below it.
			foreach (Match m in Regex.Matches(climb, "camera y (\\S+)\n(.|\n)*?background tiles at y ([^\n]*)"))
				Assert.All(m.Groups[3].Value.Split(' '), y => Assert.True(float.Parse(y) > float.Parse(m.Groups[1].Value) - 3));
			// After 1.2 s the result panel is up; its score and best must both equal the last
			// shown time.
			p.Do("wait 1.2");
			var time = Regex.Match(p.Screen, "dumiao: (\\S+)\"").Groups[1].Value;
			Assert.Contains("cg_lab: 成功", p.Screen);
			Assert.Contains("cj_lab: " + time + "\"", p.Screen);
			Assert.Contains("new_lab: 最佳：" + time + "\"", p.Screen);
			Assert.Contains("mode_lab: 单手模式", p.Screen);
			// The best is saved as a float in seconds, so a shown "12.500" must be written as
			// newds=12.5.
			Assert.Contains("newds=" + float.Parse(time), File.ReadAllText(Path.Combine(p.Data, "PlayerPrefs.txt")));
		}
	}

	[Fact]
	public void OneHandLosesOnAWrongTapOrAFall()
	{
		using (var p = new Player())
		{
			p.Do("wait 2", "ds_click");
			p.Climb(8);
			// A tap of the other colour explodes the rocket and removes it at once.
			Assert.Contains("explosion", p.Miss());
			Assert.DoesNotContain("rocket", p.Screen);
			var percent = Regex.Match(p.Screen, "已完成(\\d+)%").Groups[1].Value;
			p.Do("wait 1.2");
			Assert.Contains("cg_lab: 失败", p.Screen);
			// The remaining share is 100 minus the last shown progress: at 已完成16% the panel must
			// read 还差84%就完成.
			Assert.Contains("cj_lab: 还差" + (100 - int.Parse(percent)) + "%就完成", p.Screen);
			Assert.Contains("new_lab: 无最佳成绩", p.Screen);
			// A fall: the progress never shows below 0%.
			p.Do("reStart");
			// After one tap, two seconds without input must end the round in a loss that reports
			// the full 100% remaining.
			p.Climb(1);
			var fall = p.Do("wait 2");
			Assert.DoesNotContain("已完成-", fall);
			Assert.Contains("cg_lab: 失败", p.Screen);
			Assert.Contains("cj_lab: 还差100%就完成", p.Screen);
		}
	}

	[Fact]
	public void TwoHandWinsWithBothRocketsAndLosesWithEither()
	{
		using (var p = new Player("", "PlayerPrefs.txt", OneHandRecord))
		{
			p.Do("wait 2", "ss_click");
			// Two-hand mode shows two rockets, one per hand, and Climb taps one ss1 and one ss2
			// button each step.
			Assert.Equal(2, p.Colours().Length);
			p.Climb(60);
			p.Do("wait 1.2");
			Assert.Contains("cg_lab: 成功", p.Screen);
			Assert.Contains("mode_lab: 双手模式", p.Screen);
			p.Do("reStart");
			// Only the first rocket is tapped, up to 15 times or until the result panel appears,
			// and the round must end in a loss.
			for (int i = 0; i < 15 && !p.Screen.Contains("cg_lab"); i++) p.Do("ss1" + p.Colours()[0] + "_click");
			p.Do("wait 1.2");
			Assert.Contains("cg_lab: 失败", p.Screen);
		}
	}

	[Fact]
	public void HardModeMovesTheButtonsAfterEveryRightTap()
	{
		// A two-hand best of 4 unlocks hard mode.
		using (var p = new Player("", "PlayerPrefs.txt", "newss=4"))
		{
			p.Do("wait 2", "dskn_click");
			// All button layouts printed over ten climbing taps are collected; more than one
			// distinct layout shows that they moved.
			var layouts = Regex.Matches(p.Climb(10), "buttons: [^\n]*").Select(m => m.Value).Distinct();
			Assert.True(layouts.Count() > 1);
		}
	}

	[Fact]
	public void EnduranceShowsTheDistanceAndKeepsTheHighest()
	{
		using (var p = new Player())
		{
			p.Do("wait 2", "nl_click", "dsnl_click");
			// Endurance starts at 0 m and shows no progress percentage.
			Assert.Contains("dumiao: 0米", p.Screen);
			Assert.DoesNotContain("baifengbi", p.Screen);
			p.Climb(15);
			var distance = Regex.Match(p.Screen, "dumiao: (\\d+) 米").Groups[1].Value;
			// The miss ends the round; with no login only the leaderboard toast appears, and the
			// panel shows the last distance as both score and best.
			var end = p.Miss() + p.Do("wait 1.2");
			Assert.Contains("[toast] 只有登录游戏小组后，分数才能进入排行榜喔", end);
			Assert.Contains("cj_lab: 飞行距离：" + distance, p.Screen);
			Assert.Contains("new_lab: 最佳：" + distance + "米", p.Screen);
			Assert.Contains("mode_lab: 单手耐力赛", p.Screen);
			// A second round missed at once scores 0 and must leave the earlier best in place, so
			// endurance keeps the highest.
			p.Do("reStart");
			p.Miss();
			p.Do("wait 1.2");
			Assert.Contains("cj_lab: 飞行距离：0", p.Screen);
			Assert.Contains("new_lab: 最佳：" + distance + "米", p.Screen);
			Assert.Contains("scene start", p.Do("goHome"));
		}
	}

	[Fact]
	public void AfterARoundRestartHomeAdsAndMoreGames()
	{
		using (var p = new Player())
		{
			p.Do("wait 2", "ds_click");
			p.Climb(60);
			p.Do("wait 1.2");
			// Without the isMore setting the more-games button is absent, and tapping it only
			// reports so.
			Assert.Contains("go_more is not on screen", p.Do("go_more"));
			p.Do("reStart");
			// A restart shows exactly one rocket, hides the result panel and puts the tiles back
			// at y 0.5.
			Assert.Equal(1, Count(p.Screen, "rocket"));
			Assert.DoesNotContain("cg_lab", p.Screen);
			Assert.Contains("background tiles at y 0.5\n", p.Screen);
			Assert.Contains("scene start", p.Miss() + p.Do("wait 1.2", "goHome"));
			// Winning one-hand mode unlocks two-hand mode on the start menu.
			Assert.DoesNotContain("locked: sss", p.Screen);
		}
		// isMore=1 brings the more-games button, and AD360=0 keeps the ad call out of the whole
		// round.
		using (var p = new Player("UMENG_ONLINE_CONFIG=isMore=1,AD360=0"))
		{
			var round = p.Do("wait 2", "ds_click") + p.Miss() + p.Do("wait 1.2");
			Assert.DoesNotContain("showAD", round);
			Assert.Contains("[activity] showMore()", p.Do("go_more"));
		}
	}

	[Fact]
	public void LeaderboardEntryNeedsKTPlayAndALogin()
	{
		// With KTPlay off, the leaderboard tap only answers with a toast.
		using (var p = new Player("KTPLAY_ENABLED=0"))
			Assert.Contains("[toast] 稍后开放", p.Do("wait 2", "ph_click"));
		using (var p = new Player())
		{
			// With KTPlay on, the first tap opens the login view, logs in and stays on the start
			// menu; only the second opens the leaderboard scene.
			var login = p.Do("wait 2", "ph_click");
			Assert.Matches("login view(.|\n)*登陆后查看和提交排行榜(.|\n)*登录成功", login);
			Assert.Contains("scene start", p.Screen);
			Assert.Contains("scene paihang", p.Do("ph_click"));
		}
	}

	[Fact]
	public void ScoresGoToTheBoardOfTheModeOnceLoggedIn()
	{
		// Seeds a login nickname, a one-hand board entry of 1000, an endurance entry of 1 and a
		// one-hand best of 1 s.
		using (var p = new Player("KTPLAY_NICKNAME=Dora", "ktplay_ds.tsv", "Dora\t1000\t\n", "ktplay_dsnl.tsv", "Dora\t1\t\n", "PlayerPrefs.txt", "newds=1"))
		{
			p.Do("wait 2", "ds_click");
			Assert.Contains("[toast] 只有登录游戏小组后，分数才能进入排行榜喔", p.Climb(60));
			p.Do("wait 1.2");
			// Logging in from the result panel keeps the game scene.
			Assert.Contains("登录成功", p.Do("paiHang"));
			Assert.Contains("scene game", p.Screen);
			p.Do("reStart");
			var report = p.Climb(60) + p.Do("wait 1.2");
			// The report carries milliseconds: a shown 12.500 becomes 12500, so the line must read
			// ReportScore 12500 to ds.
			var ms = float.Parse(Regex.Match(p.Screen, "cj_lab: (\\S+)\"").Groups[1].Value) * 1000;
			Assert.Contains("[ktplay] ReportScore " + ms + " to ds", report);
			Assert.Contains("[toast] 分数已提交排行榜", report);
			// The stored 1 s best beats the new time, and the one-hand board keeps the seeded
			// 1000, since the lower time counts there.
			Assert.Contains("new_lab: 最佳：1.000\"", p.Screen);
			Assert.Equal("Dora\t1000\t", File.ReadAllLines(Path.Combine(p.Data, "ktplay_ds.tsv")).Single());
			Assert.Contains("scene paihang", p.Do("paiHang"));
			p.Do("home_click", "nl_click", "dsnl_click");
			p.Climb(10);
			var distance = Regex.Match(p.Screen, "dumiao: (\\d+) 米").Groups[1].Value;
			p.Miss();
			// On the endurance board the new, higher distance replaces the seeded 1.
			Assert.Equal("Dora\t" + distance + "\t", File.ReadAllLines(Path.Combine(p.Data, "ktplay_dsnl.tsv")).Single());
		}
	}

	[Fact]
	public void LeaderboardScreenShowsEachBoardBestFirst()
	{
		// A real file for the first entry's avatar; the second entry's path points at no file.
		var avatar = Path.Combine(Path.GetTempPath(), "avatar.png");
		File.WriteAllText(avatar, "png");
		using (var p = new Player("", "ktplay_ds.tsv", "Ann\t9000\tfile://" + avatar + "\nBob\t7000\tfile:///no/such.png\nCy\t12000\t\n",
			"ktplay_dsklnl.tsv", "Ann\t300\t\nBob\t700\t\n"))
		{
			p.Do("wait 2", "ph_click", "ph_click");
			Assert.Contains("titlelab: 单手模式", p.Screen);
			// The one-hand board sorts ascending, 7000 then 9000 then 12000; the entry with a
			// readable avatar shows a picture and the one with a missing file shows none.
			Assert.Matches("rank: 1\nnickname: Bob\nscore: 7000\nit0 avatar: none\nrank: 2\nnickname: Ann\nscore: 9000\nit1 avatar: picture\nrank: 3\nnickname: Cy", p.Screen);
			p.Do("zuo_click");
			// One step left reaches the hard endurance board, sorted descending, 700 before 300;
			// the entry seeded only on the one-hand board is absent.
			Assert.Contains("titlelab: 单手困难耐力", p.Screen);
			Assert.Matches("nickname: Bob(.|\n)*nickname: Ann", p.Screen);
			Assert.DoesNotContain("nickname: Cy", p.Screen);
			// Two steps right from there reach the empty two-hand board, which shows its tip and
			// no ranks.
			p.Do("you_click", "you_click");
			Assert.Contains("titlelab: 双手模式", p.Screen);
			Assert.Contains("tiplab: 还没有人上榜喔！", p.Screen);
			Assert.DoesNotContain("rank:", p.Screen);
			Assert.Contains("scene start", p.Do("home_click"));
		}
	}

	[Fact]
	public void SharingSendsTheScreenshotAndTheText()
	{
		using (var p = new Player())
		{
			p.Do("wait 2", "ph_click", "ph_click");
			var first = p.Do("shrae_click");
			Assert.Contains("[share] menu: 我在玩休闲小清新虐心游戏《小快手冲冲冲》，我终于上榜了 点击下载：http://a.app.qq.com", first);
			// The menu waits for the screenshot, so a fresh data folder shares it too.
			Assert.Matches("share result :\n\\{.*\"site\":\"小快手冲冲冲\"", first);
			p.Do("home_click", "ds_click");
			p.Miss();
			p.Do("wait 1.2");
			// shareGame from the result panel must post the game's share text as its content.
			Assert.Matches("share result :\n\\{.*\"content\":\"我在玩休闲小清新虐心游戏", p.Do("shareGame"));
		}
	}

	[Fact]
	public void CommunityOpensOnlyForALoggedInPlayer()
	{
		using (var p = new Player("KTPLAY_ENABLED=0"))
		{
			p.Do("wait 2", "ds_click");
			p.Miss();
			// With KTPlay off, the community button only answers with a toast.
			Assert.Contains("[toast] 稍后开放", p.Do("wait 1.2", "bbs_click"));
		}
		using (var p = new Player())
		{
			p.Do("wait 2", "ds_click");
			p.Miss();
			p.Do("wait 1.2");
			// The first tap logs in through the login view; only the second opens the community.
			Assert.Contains("login view", p.Do("bbs_click"));
			Assert.Contains("[ktplay] the community opens", p.Do("bbs_click"));
		}
	}

	/// <summary>
	/// toChenji rounds to three decimals and pads with zeros: 12.3456 gives 12.346 and 7 gives
	/// 7.000.
	/// </summary>
	[Theory]
	[InlineData(12.3456f, "12.346")]
	[InlineData(12.5f, "12.500")]
	[InlineData(7f, "7.000")]
	public void TimesShowThreeDecimals(float seconds, string shown)
	{
		Assert.Equal(shown, BelvalixTools.toChenji(seconds));
	}
}
