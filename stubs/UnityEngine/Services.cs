// Stands in for the Unity engine's platform services: Application, Screen, Debug, SystemInfo, Handheld,
// WWW/WWWForm, the Android Java bridge and the Social (Game Center) API. Prints where a device would act.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer }
	public enum SystemLanguage { Chinese, English, German, Japanese, Korean }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public static class Application
	{
		public static bool isPlaying { get { return true; } }
		public static RuntimePlatform platform { get { return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer; } }
		public static SystemLanguage systemLanguage { get { return EngineLoop.SystemLanguage; } }
		public static string persistentDataPath { get { return EngineLoop.PersistentDataPath; } }
		public static NetworkReachability internetReachability { get { return NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; } }

		public static void Quit()
		{
			Console.WriteLine("Application.Quit");
			EngineLoop.QuitRequested = true;
		}

		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

		/// <summary>Hands the level to EngineLoop.LevelLoader (the Player loads the scene again).</summary>
		public static void LoadLevel(string name)
		{
			Time.levelLoadTime = Time.now;
			EngineLoop.LevelLoader?.Invoke(name);
		}

		public static void LoadLevel(int index) { LoadLevel(index.ToString()); }
	}

	public static class Screen
	{
		public static int width { get { return 480; } }
		public static int height { get { return 800; } }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message ?? "Null"); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + (message ?? "Null")); }
		public static void LogError(object message) { Console.WriteLine("Error: " + (message ?? "Null")); }
		/// <summary>Would pause the editor; there is none, so it is only reported.</summary>
		public static void Break() { Console.WriteLine("Debug.Break"); }
	}

	public static class Handheld
	{
		public static void Vibrate() { Console.WriteLine("Handheld.Vibrate"); }
	}

	public static class SystemInfo
	{
		/// <summary>A hash of the machine's name: the same on every run on this machine.</summary>
		public static string deviceUniqueIdentifier { get { return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant(); } }
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	/// <summary>A download: file:// or a plain path reads the file at once; http(s) GETs (or POSTs the form) in the background.</summary>
	public class WWW
	{
		static readonly HttpClient http = new HttpClient();
		volatile bool done;
		Task fetch;
		byte[] data;
		string err;

		public string url { get; }
		public bool isDone { get { return done; } }
		public string error { get { return err; } }
		public byte[] bytes { get { return data; } }
		public string text { get { return data == null ? "" : Encoding.UTF8.GetString(data); } }
		/// <summary>No image decoding here: a blank texture named after the url.</summary>
		public Texture2D texture { get { return new Texture2D { name = url, width = 4, height = 4 }; } }

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			if (!url.StartsWith("http://") && !url.StartsWith("https://"))
			{
				string path = url.StartsWith("file://") ? new Uri(url).LocalPath : url;
				if (File.Exists(path)) data = File.ReadAllBytes(path);
				else err = "Couldn't open file " + path;
				done = true;
				return;
			}
			Uri uri = new Uri(url);
			data = global::FB.Picture(uri);
			if (data != null)
			{
				done = true;
				return;
			}
			if (!uri.IsLoopback)
			{
				// This device is offline but for servers on this machine.
				err = "Could not resolve host: " + uri.Host;
				done = true;
				return;
			}
			fetch = Task.Run(async () =>
			{
				try
				{
					HttpResponseMessage r = form == null ? await http.GetAsync(url) : await http.PostAsync(url, new FormUrlEncodedContent(form.fields));
					data = await r.Content.ReadAsByteArrayAsync();
					if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
				catch (Exception e)
				{
					err = e.Message;
				}
				done = true;
			});
		}

		/// <summary>Frames here don't take real time, so a coroutine waiting on a download waits for it (30 s at
		/// most) and goes on in the next frame.</summary>
		internal bool WaitDone()
		{
			if (fetch != null) fetch.Wait(30000);
			return done;
		}
	}

	/// <summary>The Java bridge has no Java here: calls are printed; a Java object asked for is another such
	/// printing object, getCurrentLanguage the current culture as a Java locale names it ("zh_TW"), isAppInstalled
	/// whether the package is one of those listed, comma-separated, in GAME_INSTALLED_APPS; any other answer is its
	/// type's default.</summary>
	public class AndroidJavaObject
	{
		readonly string className;

		AndroidJavaObject(string className, bool quiet) { this.className = className; }

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			Console.WriteLine(GetType().Name + ": " + className);
		}

		public void Call(string methodName, params object[] args) { Console.WriteLine("AndroidJavaObject.Call: " + className + "." + methodName + "(" + string.Join(", ", args) + ")"); }

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			Call(methodName, args);
			if (methodName == "isAppInstalled") return (ReturnType)(object)(Array.IndexOf((Environment.GetEnvironmentVariable("GAME_INSTALLED_APPS") ?? "").Split(','), args[0]) >= 0);
			return Answer<ReturnType>(methodName);
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			Console.WriteLine("AndroidJavaObject.GetStatic: " + className + "." + fieldName);
			return Answer<FieldType>(fieldName);
		}

		static T Answer<T>(string name)
		{
			if(name == "getCurrentLanguage") return (T)(object)System.Globalization.CultureInfo.CurrentUICulture.Name.Replace('-', '_');
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(name, true) : default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	/// <summary>A local player who signs in at once; reports succeed and are printed, as are the screens.</summary>
	public static class Social
	{
		class LocalUser : ILocalUser
		{
			public bool authenticated { get; private set; }
			public IUserProfile[] friends { get; } = new IUserProfile[0];

			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				callback(true);
			}

			public void LoadFriends(Action<bool> callback) { callback(true); }
		}

		public static ILocalUser localUser { get; } = new LocalUser();

		public static void LoadAchievements(Action<IAchievement[]> callback) { callback(new IAchievement[0]); }
		public static void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) { callback(new IAchievementDescription[0]); }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Console.WriteLine("Social.ReportProgress: " + achievementID + " " + progress);
			callback(true);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Console.WriteLine("Social.ReportScore: " + board + " " + score);
			callback(true);
		}

		public static void ShowAchievementsUI() { Console.WriteLine("Social.ShowAchievementsUI"); }
		public static void ShowLeaderboardUI() { Console.WriteLine("Social.ShowLeaderboardUI"); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile { }

	public interface ILocalUser : IUserProfile
	{
		bool authenticated { get; }
		IUserProfile[] friends { get; }
		void Authenticate(Action<bool> callback);
		void LoadFriends(Action<bool> callback);
	}

	public interface IAchievement { }
	public interface IAchievementDescription { }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform
	{
		public static void ShowDefaultAchievementCompletionBanner(bool value) { Console.WriteLine("GameCenterPlatform.ShowDefaultAchievementCompletionBanner: " + value); }
	}
}
