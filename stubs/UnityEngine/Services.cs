// Stand-in for Unity 4's services that the game's scripts call: PlayerPrefs (kept in a file in
// persistentDataPath), Resources (the host's prefabs), Application, WWW, 2D physics, audio, the
// camera, textures, and the Android bridge to the game's own Java activity, which prints each call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static string file { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		private static Dictionary<string, float> Read()
		{
			return !File.Exists(file) ? new Dictionary<string, float>() : File.ReadAllLines(file).Select(l => l.Split('='))
				.ToDictionary(kv => kv[0], kv => float.Parse(kv[1], CultureInfo.InvariantCulture));
		}

		public static float GetFloat(string key, float defaultValue)
		{
			float value;
			return Read().TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			var prefs = Read();
			prefs[key] = value;
			File.WriteAllLines(file, prefs.Select(kv => kv.Key + "=" + kv.Value.ToString("R", CultureInfo.InvariantCulture)));
		}
	}

	public static class Resources
	{
		public static Object Load(string path) { return Engine.prefabs[path]; }
	}

	public static class Application
	{
		/// <summary>The setting UNITY_DATA_PATH, else ~/.local/share/rocket-game; the folder exists, as on a device.</summary>
		public static string persistentDataPath
		{
			get
			{
				var path = Environment.GetEnvironmentVariable("UNITY_DATA_PATH") ??
					Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "rocket-game");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static void LoadLevel(string name) { Engine.pendingLevel = name; }

		public static void Quit()
		{
			Engine.Broadcast("OnApplicationQuit");
			Engine.running = false;
		}

		/// <summary>Written at the end of the frame, as in Unity.</summary>
		public static void CaptureScreenshot(string filename) { Engine.screenshots.Add(filename); }

		/// <summary>There is no renderer: the screenshot is a blank 1x1 image.</summary>
		internal static void WriteScreenshot(string filename)
		{
			File.WriteAllBytes(Path.Combine(persistentDataPath, filename),
				Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC"));
		}
	}

	/// <summary>Reads a file:// or http(s) URL; error is null on success, else the reason.</summary>
	public class WWW : IDisposable
	{
		private static readonly HttpClient http = new HttpClient();
		public readonly string error;
		public readonly Texture2D texture;

		public WWW(string url)
		{
			try
			{
				if (url.StartsWith("file://")) File.ReadAllBytes(new Uri(url).LocalPath);
				else http.GetByteArrayAsync(url).Wait();
				texture = new Texture2D();
			}
			catch (Exception e)
			{
				error = (e.InnerException ?? e).Message;
			}
		}

		/// <summary>Nothing native is held here, so there is nothing to release.</summary>
		public void Dispose() { }
	}

	/// <summary>A coroutine that yields it resumes at the end of the frame, after the screenshots are written.</summary>
	public class WaitForEndOfFrame { }

	public class Texture { }
	public class Texture2D : Texture { }
	public class AudioClip { }
	public class Camera : Component { }

	public class AudioSource : Component
	{
		public void Play() { }
		public void Stop() { }
	}

	/// <summary>Mass 1: gravity is -9.81 times gravityScale; AddForce is Unity's default Force mode over one 0.02 s step.</summary>
	public class Rigidbody2D : Component
	{
		public float gravityScale = 1f;
		public Vector2 velocity;

		public void AddForce(Vector2 force) { velocity = velocity + force * Engine.frameTime; }

		internal void Step()
		{
			velocity.y -= 9.81f * gravityScale * Engine.frameTime;
			transform.position = transform.position + velocity * Engine.frameTime;
		}
	}

	/// <summary>UnityPlayer.currentActivity: the game's Java activity, which prints each call.</summary>
	public class AndroidJavaObject : IDisposable
	{
		public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new() { return new T(); }

		public void Call(string methodName, params object[] args) { Print(methodName, args); }
		public void CallStatic(string methodName, params object[] args) { Print(methodName, args); }

		/// <summary>getChannelId answers the setting ANDROID_CHANNEL, else "local".</summary>
		public T CallStatic<T>(string methodName, params object[] args)
		{
			Print(methodName, args);
			return methodName == "getChannelId" ? (T)(object)(Environment.GetEnvironmentVariable("ANDROID_CHANNEL") ?? "local") : default(T);
		}

		private static void Print(string methodName, object[] args)
		{
			Console.WriteLine(methodName == "showToast" ? "[toast] " + args[0] : "[activity] " + methodName + "(" + string.Join(", ", args) + ")");
		}

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass() { }
		public AndroidJavaClass(string className) { }
	}
}
