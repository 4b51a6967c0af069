// Test helper: starts the console host in its own process, with its own data folder and settings,
// and plays it as a player does, one typed line at a time.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

sealed class Player : IDisposable
{
	public readonly string Data = Directory.CreateTempSubdirectory("rocket").FullName;
	public string Screen;
	private readonly Process host;

	public Player(string settings = "", params string[] files)
	{
		for (int i = 0; i < files.Length; i += 2) File.WriteAllText(Path.Combine(Data, files[i]), files[i + 1]);
		var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll"))
		{ RedirectStandardInput = true, RedirectStandardOutput = true, StandardOutputEncoding = Encoding.UTF8 };
		info.Environment["UNITY_DATA_PATH"] = Data;
		foreach (var setting in settings.Split(' ', StringSplitOptions.RemoveEmptyEntries))
			info.Environment[setting.Split('=', 2)[0]] = setting.Split('=', 2)[1];
		host = Process.Start(info);
		Screen = Read();
	}

	/// <summary>Types the lines; answers all that was printed, and keeps the last screen.</summary>
	public string Do(params string[] lines)
	{
		var all = new StringBuilder();
		foreach (var line in lines)
		{
			host.StandardInput.WriteLine(line);
			all.Append(Screen = Read());
		}
		return all.ToString();
	}

	/// <summary>Taps the button of each rocket's colour, up to taps times or until the goal is reached.</summary>
	public string Climb(int taps)
	{
		var all = new StringBuilder();
		for (int i = 0; i < taps && !Screen.Contains("已完成100%"); i++)
		{
			var colours = Colours();
			all.Append(colours.Length == 1 ? Do("ds" + colours[0] + "_click") : Do("ss1" + colours[0] + "_click", "ss2" + colours[1] + "_click"));
		}
		return all.ToString();
	}

	/// <summary>Taps a one-hand button of another colour than the rocket's.</summary>
	public string Miss()
	{
		return Do(Colours().Single() == "1" ? "ds2_click" : "ds1_click");
	}

	public string[] Colours()
	{
		return Regex.Matches(Screen, @"rocket x \S+ y \S+ colour (\d)").Select(m => m.Groups[1].Value).ToArray();
	}

	private string Read()
	{
		var screen = new StringBuilder();
		string line;
		while ((line = host.StandardOutput.ReadLine()) != null && line != ">") screen.AppendLine(line);
		return screen.ToString();
	}

	public void Dispose()
	{
		host.StandardInput.Close();
		host.WaitForExit();
	}
}
