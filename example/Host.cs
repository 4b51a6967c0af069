// The console host: plays the Unity player's part for the game's scripts. It builds the scenes and
// prefabs as the scene and prefab files would hold them (art is blank), starts at scene cold, runs
// frames on the engine stand-in and takes typed lines: a button's name clicks it, "wait S" runs S
// seconds, "pause" and "resume" send OnApplicationPause, "quit" or the end of input quits. After each
// line it prints what a player would see, then a ">" prompt.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>A button on its panel: named after the public method that it calls on its target.</summary>
public class Button : MonoBehaviour
{
	/// <summary>
	/// The behaviour that receives the click. Do sends it a message named after this button's
	/// GameObject, and SendMessage calls that method on every behaviour of the target's object.
	/// </summary>
	public MonoBehaviour target;
}

public static class Host
{
	public static void Main()
	{
		// Invariant culture makes "wait 1.5" parse with a dot and the "0.00" numbers print with a
		// dot on any machine.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Console.OutputEncoding = Encoding.UTF8;
		// This must run before the first LoadLevel, which calls scenes[name](); an unregistered
		// "cold" would throw KeyNotFoundException.
		Register();
		Engine.LoadLevel("cold");
		// 0.06 s at 0.02 s per frame is three frames. That gives new behaviours Start and Update,
		// and builds any level asked for through Application.LoadLevel (loaded at the end of a
		// frame) before the first screen is printed.
		Run(0.06f);
		Show();
		string line;
		// The loop ends when "quit" or a script calls Application.Quit, which clears
		// Engine.running, or when input ends and ReadLine gives null.
		while (Engine.running && (line = Console.ReadLine()) != null)
		{
			Do(line.Trim());
			if (Engine.running) Show();
		}
		// Only the end of input reaches here with the engine running; quitting now still
		// broadcasts OnApplicationQuit. After a "quit" this is skipped, so that broadcast is not
		// sent twice.
		if (Engine.running) Application.Quit();
	}

	private static void Do(string line)
	{
		float seconds;
		// "wait" with a number that does not parse falls through to the button lookup, so "wait x"
		// prints "wait x is not on screen". An empty line does nothing, but the screen is still
		// printed.
		if (line == "quit") Application.Quit();
		else if (line.StartsWith("wait ") && float.TryParse(line.Substring(5), out seconds)) Run(seconds);
		else if (line == "pause" || line == "resume") Engine.Broadcast("OnApplicationPause", line == "pause");
		else if (line != string.Empty)
		{
			// The match is exact and covers only buttons active in the hierarchy. If two share a
			// name, the one with the lowest x wins.
			var button = Buttons().FirstOrDefault(b => b.name == line);
			if (button == null) Console.WriteLine(line + " is not on screen");
			else
			{
				// A target with no method of that name is skipped silently by Engine.Send.
				button.GetComponent<Button>().target.SendMessage(line);
				Run(0.06f);
			}
		}
	}

	private static void Run(float seconds)
	{
		// Seconds are rounded to whole frames: "wait 1" runs 50 frames, while "wait 0.005" (0.25
		// of a frame) or a negative time runs none. The loop stops early if a frame quits.
		for (int i = Mathf.RoundToInt(seconds / Engine.frameTime); i > 0 && Engine.running; i--) Engine.Frame();
	}

	private static GameObject[] Buttons()
	{
		// Buttons are sorted by local x, so ssp's four show left to right at -270, -90, 90, 270.
		// Buttons at 0 tie, and the stable OrderBy keeps them in creation order.
		return Engine.objects.Where(g => g.activeInHierarchy && g.GetComponent<Button>() != null).OrderBy(g => g.transform.localPosition.x).ToArray();
	}

	private static void Show()
	{
		Console.WriteLine("== scene " + Engine.loadedLevel + ", " + Time.time.ToString("0.00") + " s, " + Screen.orientation);
		// Only objects active in the hierarchy print, in creation order.
		foreach (var g in Engine.objects.Where(g => g.activeInHierarchy).ToList())
		{
			var label = g.GetComponent<UILabel>();
			if (label != null && label.text != string.Empty) Console.WriteLine(g.name + ": " + label.text);
			if (g.name == "sss" || g.name == "dskls") Console.WriteLine("locked: " + g.name);
			// The colour list names the rocket's active children, "1" to "3" for fj or "1" to "2"
			// for sfj.
			if (g.GetComponent<fj_class>() != null || g.GetComponent<sfj_class>() != null)
				Console.WriteLine("rocket x " + g.transform.position.x.ToString("0.00") + " y " + g.transform.position.y.ToString("0.00") +
					" colour " + string.Join(",", g.transform.Cast<Transform>().Where(c => c.gameObject.activeSelf).Select(c => c.gameObject.name)));
			if (g.GetComponent<Camera>() != null) Console.WriteLine("camera y " + g.transform.position.y.ToString("0.00"));
			if (g.name.StartsWith("boom")) Console.WriteLine("explosion");
			if (g.GetComponent<msgTools>() != null) Console.WriteLine("message at y " + g.transform.localPosition.y.ToString("0"));
			var avatar = g.GetComponent<UITexture>();
			// This relies on the texture having a parent. In the item prefab the parent is the
			// item, so clones print as "item(Clone)".
			if (avatar != null) Console.WriteLine(g.transform.parent.gameObject.name + " avatar: " + (avatar.mainTexture != null ? "picture" : "none"));
		}
		// Unlike the loop above, this takes inactive tiles too. The prefab originals are built
		// outside Engine.objects, so only instances count.
		var tiles = Engine.objects.Where(g => g.name.StartsWith("gbg")).Select(g => g.transform.position.y.ToString("0.0")).ToArray();
		if (tiles.Length > 0) Console.WriteLine("background tiles at y " + string.Join(" ", tiles));
		// A non-zero x is appended, for example "ss11_click(x -270)".
		Console.WriteLine("buttons: " + string.Join(" ", Buttons().Select(b => b.name + (b.transform.localPosition.x != 0 ? "(x " + b.transform.localPosition.x + ")" : ""))));
		Console.WriteLine(">");
	}

	/// <summary>
	/// The object is parented first, so x is local to the parent. Objects made inside
	/// Engine.AddPrefab stay out of the scene.
	/// </summary>
	private static GameObject Obj(string name, GameObject parent = null, float x = 0f)
	{
		var g = new GameObject(name);
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, 0f, 0f);
		return g;
	}

	private static T Add<T>(string name, GameObject parent = null) where T : Component, new()
	{
		return Obj(name, parent).AddComponent<T>();
	}

	/// <summary>
	/// Button i sits at x0 + dx * i: the paihang zuo and you buttons land at -200 and 200.
	/// </summary>
	private static GameObject AddButtons(GameObject panel, MonoBehaviour target, float x0, float dx, params string[] methods)
	{
		for (int i = 0; i < methods.Length; i++) Obj(methods[i], panel, x0 + dx * i).AddComponent<Button>().target = target;
		return panel;
	}

	/// <summary>
	/// The AudioSource on the same object gives the label's component an audio property that is not
	/// null.
	/// </summary>
	private static UILabel SoundLabel(string name, GameObject parent)
	{
		var label = Add<UILabel>(name, parent);
		label.gameObject.AddComponent<AudioSource>();
		return label;
	}

	/// <summary>
	/// With a gravity scale of 0, Rigidbody2D.Step adds no fall, so the rocket moves only by its
	/// velocity. Its children are named "1" up to the colour count.
	/// </summary>
	private static GameObject Rocket<T>(string name, int colours) where T : Component, new()
	{
		var g = new GameObject(name);
		g.AddComponent<Rigidbody2D>().gravityScale = 0f;
		g.AddComponent<AudioSource>();
		g.AddComponent<T>();
		for (int i = 1; i <= colours; i++) Obj(i.ToString(), g);
		return g;
	}

	/// <summary>The scenes and prefabs, as their files would hold them.</summary>
	private static void Register()
	{
		// LoadLevel destroys the root objects not kept by DontDestroyOnLoad, then runs one of
		// these builders, which makes fresh objects each time.
		Engine.scenes["cold"] = () =>
		{
			Add<cold_mian>("cold");
			Add<UmengManager>("UmengManager");
		};
		Engine.scenes["start"] = () =>
		{
			var start = Add<start_mian>("start");
			start.sss = Obj("sss", start.gameObject);
			start.dskls = Obj("dskls", start.gameObject);
			AddButtons(start.gameObject, start, 0f, 0f, "ds_click", "ss_click", "dskn_click", "nl_click", "ph_click", "tc_click");
		};
		Engine.scenes["laili"] = () =>
		{
			var laili = Add<laili_main>("laili");
			AddButtons(laili.gameObject, laili, 0f, 0f, "dsnl_click", "ssnl_click", "dsklnl_click", "go_home");
		};
		Engine.scenes["game"] = () =>
		{
			var camera = Obj("Main Camera");
			camera.AddComponent<Camera>();
			camera.AddComponent<AudioSource>();
			var game = camera.AddComponent<Game_class>();
			var ui = Obj("UI Root");
			game.dumiao = SoundLabel("dumiao", ui);
			game.baifengbi = SoundLabel("baifengbi", ui);
			game.zd = Obj("zd").transform;
			game.dsp = AddButtons(Obj("dsp", ui), game, 0f, 0f, "ds1_click", "ds2_click", "ds3_click");
			// The three buttons just added are dsp's only children, so dsbtn holds exactly those,
			// in order.
			game.dsbtn = game.dsp.transform.Cast<Transform>().ToArray();
			game.ssp = AddButtons(Obj("ssp", ui), game, -270f, 180f, "ss11_click", "ss12_click", "ss21_click", "ss22_click");
			game.gop = Obj("gop", ui);
			var panel = game.gop.AddComponent<gop_mian>();
			panel.cg_lab = Add<UILabel>("cg_lab", game.gop);
			panel.js_lab = Add<UILabel>("js_lab", game.gop);
			panel.cj_lab = Add<UILabel>("cj_lab", game.gop);
			panel.new_lab = Add<UILabel>("new_lab", game.gop);
			panel.mode_lab = Add<UILabel>("mode_lab", game.gop);
			AddButtons(game.gop, game, 0f, 0f, "reStart", "goHome", "shareGame", "paiHang", "bbs_click", "go_more");
			// Find sees only objects active in the hierarchy, so this must come after the
			// AddButtons call above and while gop is still active.
			game.morebtn = GameObject.Find("go_more").AddComponent<UISprite>();
		};
		Engine.scenes["paihang"] = () =>
		{
			var ph = Add<ph_mian>("paihang");
			ph.titlelab = Add<UILabel>("titlelab", ph.gameObject);
			ph.tiplab = Add<UILabel>("tiplab", ph.gameObject);
			Add<UIGrid>("Grid", Add<UIPanel>("Scroll View", ph.gameObject).gameObject);
			AddButtons(ph.gameObject, ph, -200f, 400f, "zuo_click", "you_click");
			AddButtons(ph.gameObject, ph, 0f, 0f, "home_click", "shrae_click");
		};
		// Each prefab is built once, outside the scene and not woken. Resources.Load hands it out,
		// and Instantiate copies it into the scene.
		Engine.AddPrefab("fj", () => Rocket<fj_class>("fj", 3));
		Engine.AddPrefab("sfj", () => Rocket<sfj_class>("sfj", 2));
		Engine.AddPrefab("boom", () => Obj("boom"));
		Engine.AddPrefab("gbg0", () => Obj("gbg0"));
		Engine.AddPrefab("gbg1", () => Obj("gbg1"));
		Engine.AddPrefab("msg", () =>
		{
			var msg = Add<msgTools>("msg");
			Add<UILabel>("text", msg.gameObject);
			// Copy carries localPosition over, so every clone starts at y 710.
			msg.transform.localPosition = new Vector3(0f, 710f, 0f);
			return msg.gameObject;
		});
		Engine.AddPrefab("item", () =>
		{
			var item = Obj("item");
			// The tag lets GameObject.FindGameObjectsWithTag("ph_item") find the active clones.
			item.tag = "ph_item";
			foreach (var name in new[] { "rank", "nickname", "score" }) Add<UILabel>(name, item);
			Add<UITexture>("avatar", item);
			return item;
		});
	}
}
