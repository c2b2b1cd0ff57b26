// Stand-in for the Unity engine's runtime, headless: the frame loop with a fixed time step, the
// script messages found by name, coroutines, scene loading, input set by the host, PlayerPrefs in a
// file, Resources registered by the host and WWW over real HTTP (through the standard http_proxy
// setting) and file://. Sounds, opened URLs, log lines and scene loads are printed, one line each.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	// The host's side of the engine: it registers scenes, runs frames and reads the scene.
	public static class Engine
	{
		/// <summary>
		/// Every frame advances Time by this fixed 0.02 seconds, 50 frames a second, unlike Unity,
		/// where deltaTime is the real time since the last frame.
		/// </summary>
		public const float Step = 0.02f;
		public static TextWriter Output = Console.Out;
		private static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		private static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly List<KeyValuePair<GameObject, string>> messages = new List<KeyValuePair<GameObject, string>>();
		private static string pendingScene;
		private static bool loading;

		public static IEnumerable<GameObject> Objects => objects.Where(o => o.activeInHierarchy).ToList();
		public static void RegisterScene(string name, Action build) => scenes[name] = build;
		public static void Print(string line) => Output.WriteLine(line);

		// Sends OnMouseDown, OnMouseEnter or OnMouseExit to an object in the next frame.
		public static void SendMouse(GameObject target, string message) => messages.Add(new KeyValuePair<GameObject, string>(target, message));

		public static void LoadScene(string name)
		{
			pendingScene = name;
			LoadPending();
		}

		internal static void Defer(string name) => pendingScene = name;

		public static void Frame()
		{
			Time.frameCount++;
			Time.deltaTime = Step;
			Time.time += Step;
			List<MonoBehaviour> scripts = Running();
			foreach (MonoBehaviour script in scripts)
			{
				if (script.started || !Alive(script)) continue;
				script.started = true;
				Call(script, "Start");
			}
			foreach (KeyValuePair<GameObject, string> message in messages)
				foreach (MonoBehaviour script in message.Key.components.OfType<MonoBehaviour>().ToList())
					if (Alive(script)) Call(script, message.Value);
			messages.Clear();
			Each(scripts, "Update");
			foreach (Coroutine routine in coroutines.ToList())
			{
				if (!Alive(routine.owner)) routine.done = true;
				else if (routine.Ready()) routine.Next();
			}
			coroutines.RemoveAll(c => c.done);
			Each(scripts, "LateUpdate");
			GUI.BeginFrame();
			foreach (MonoBehaviour script in scripts)
			{
				GUI.matrix = Matrix4x4.identity;
				GUI.skin = null;
				// OnGUI runs once a frame here, unlike Unity, which calls it at least twice a
				// frame for layout and repaint and again for input events.
				if (Alive(script)) Call(script, "OnGUI");
			}
			GUI.EndFrame();
			objects.RemoveAll(o => o.destroyed);
			Input.EndFrame();
			LoadPending();
		}

		private static void LoadPending()
		{
			if (pendingScene == null) return;
			string name = pendingScene;
			pendingScene = null;
			if (!scenes.TryGetValue(name, out Action build))
			{
				Print($"Error: no scene named {name}");
				return;
			}
			foreach (GameObject gameObject in objects) gameObject.destroyed = true;
			objects.Clear();
			coroutines.Clear();
			Print($"Scene: {name}");
			loading = true;
			build();
			loading = false;
			foreach (GameObject gameObject in objects.ToList()) Awaken(gameObject);
		}

		internal static void Register(GameObject gameObject) => objects.Add(gameObject);

		internal static void Destroy(GameObject gameObject)
		{
			gameObject.destroyed = true;
			foreach (Transform child in gameObject.transform.children) Destroy(child.gameObject);
		}

		internal static void Awaken(GameObject gameObject)
		{
			if (loading || !gameObject.activeInHierarchy) return;
			foreach (MonoBehaviour script in gameObject.components.OfType<MonoBehaviour>().ToList())
			{
				if (script.awoken) continue;
				script.awoken = true;
				Call(script, "Awake");
			}
			foreach (Transform child in gameObject.transform.children.ToList()) Awaken(child.gameObject);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(coroutine);
			coroutine.Next();
			return coroutine;
		}

		private static List<MonoBehaviour> Running() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
		private static bool Alive(MonoBehaviour script) => script.enabled && script.gameObject.activeInHierarchy;

		private static void Each(List<MonoBehaviour> scripts, string message)
		{
			foreach (MonoBehaviour script in scripts)
				if (script.started && Alive(script)) Call(script, message);
		}

		// Calls a message by name, as the engine does; one returning IEnumerator runs as a coroutine.
		private static void Call(MonoBehaviour script, string message)
		{
			MethodInfo method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			if (method == null) return;
			try
			{
				object result = method.Invoke(script, null);
				if (result is IEnumerator routine) StartCoroutine(script, routine);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
			}
		}

		internal static void Report(Exception e) => Print($"Exception: {e.GetType().Name}: {e.Message} {e.StackTrace?.Split('\n').FirstOrDefault()?.Trim()}");
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		private float resumeAt;
		private WWW download;
		private Coroutine inner;
		private int steppedAt;

		// A coroutine goes on at most once a frame, and never in the frame that it last ran in.
		internal bool Ready()
		{
			// Waits up to 20 milliseconds for a download, blocking the frame, unlike Unity, whose
			// frame never waits on a download.
			if (download != null && !download.isDone) download.Wait(20);
			return Time.frameCount > steppedAt && Time.time >= resumeAt && (download == null || download.isDone) && (inner == null || inner.done);
		}

		internal void Next()
		{
			download = null;
			inner = null;
			steppedAt = Time.frameCount;
			try
			{
				if (!routine.MoveNext())
				{
					done = true;
					return;
				}
			}
			catch (Exception e)
			{
				done = true;
				Engine.Report(e);
				return;
			}
			object current = routine.Current;
			if (current is WaitForSeconds wait) resumeAt = Time.time + wait.seconds - Engine.Step / 2;
			else if (current is WWW www) download = www;
			else if (current is Coroutine coroutine) inner = coroutine;
			else if (current is IEnumerator nested) inner = Engine.StartCoroutine(owner, nested);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		internal static int frameCount;
	}

	public static class Debug
	{
		public static void Log(object message) => Engine.Print($"Log: {message}");
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position, deltaPosition;
		public int tapCount;
	}

	// Input that the scripts read and the host sets: keys and mouse buttons ("mouse0", "mouse1")
	// pressed this frame and held for a number of frames, axes and the touches of the next frame.
	public static class Input
	{
		private static readonly Dictionary<string, int> held = new Dictionary<string, int>();
		private static readonly HashSet<string> pressed = new HashSet<string>();
		private static readonly Dictionary<string, KeyValuePair<float, int>> axes = new Dictionary<string, KeyValuePair<float, int>>();
		private static readonly List<Touch> fingers = new List<Touch>();

		public static void Hold(string key, int frames)
		{
			pressed.Add(key);
			held[key] = Math.Max(1, frames);
		}

		public static void SetAxis(string axis, float value, int frames) => axes[axis] = new KeyValuePair<float, int>(value, Math.Max(1, frames));
		public static void AddTouch(Touch touch) => fingers.Add(touch);

		public static bool GetKey(string name) => held.ContainsKey(name);
		public static bool GetKeyDown(string name) => pressed.Contains(name);
		public static bool anyKeyDown => pressed.Count > 0;
		public static bool GetMouseButton(int button) => held.ContainsKey("mouse" + button);
		/// <summary>
		/// An axis the host never set reads 0 here, unlike Unity, which throws ArgumentException
		/// for an axis not defined in its input settings.
		/// </summary>
		public static float GetAxis(string axis) => axes.TryGetValue(axis, out KeyValuePair<float, int> value) ? value.Key : 0;
		public static int touchCount => fingers.Count;
		public static Touch GetTouch(int index) => fingers[index];
		public static Touch[] touches => fingers.ToArray();

		internal static void EndFrame()
		{
			pressed.Clear();
			fingers.Clear();
			foreach (string key in held.Keys.ToList()) if (--held[key] <= 0) held.Remove(key);
			foreach (string axis in axes.Keys.ToList())
			{
				KeyValuePair<float, int> value = axes[axis];
				if (value.Value <= 1) axes.Remove(axis);
				else axes[axis] = new KeyValuePair<float, int>(value.Key, value.Value - 1);
			}
		}
	}

	// The screen, the platform and the folders come from the host's settings.
	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 800;

		/// <summary>
		/// The fullscreen argument is ignored here, unlike Unity, which switches full-screen mode
		/// with it.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class Application
	{
		/// <summary>
		/// Settable, with the Linux player as default, unlike Unity, where platform is read-only
		/// and reports the platform actually running.
		/// </summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		/// <summary>
		/// This and persistentDataPath stay null until the host sets them, unlike Unity, which
		/// fills both paths itself and makes them read-only.
		/// </summary>
		public static string dataPath { get; set; }
		public static string persistentDataPath { get; set; }
		/// <summary>
		/// Only printed here, unlike Unity, which opens the URL in the system browser.
		/// </summary>
		public static void OpenURL(string url) => Engine.Print($"Open URL: {url}");
	}

	public static class SystemInfo
	{
		public static string operatingSystem => System.Runtime.InteropServices.RuntimeInformation.OSDescription;
		/// <summary>
		/// Processor architecture and machine name here, unlike Unity, where deviceModel names the
		/// device model.
		/// </summary>
		public static string deviceModel => System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture + " " + Environment.MachineName;
		public static string deviceUniqueIdentifier => File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
	}

	// Kept in a file that the host names, one "key<TAB>kind<TAB>value" line each, so they last between runs.
	public static class PlayerPrefs
	{
		public static string FilePath;
		private static Dictionary<string, object> values;

		private static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (FilePath != null && File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						string[] parts = line.Split('\t');
						if (parts.Length != 3) continue;
						string text = Uri.UnescapeDataString(parts[2]);
						values[parts[0]] = parts[1] == "int" ? int.Parse(text) : (object)text;
					}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out object value) && value is int i ? i : defaultValue;
		public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out object value) && value is string s ? s : defaultValue;
		public static void SetInt(string key, int value) => Values[key] = value;
		public static void SetString(string key, string value) => Values[key] = value;

		public static void Save()
		{
			if (FilePath == null) return;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
			File.WriteAllLines(FilePath, Values.Select(v => $"{v.Key}\t{(v.Value is int ? "int" : "string")}\t{Uri.EscapeDataString(v.Value.ToString())}"));
		}
	}

	public static class Resources
	{
		private static readonly Dictionary<string, Object[]> assets = new Dictionary<string, Object[]>();
		public static void Register(string path, Object[] found) => assets[path] = found;
		public static Object[] LoadAll(string path) => assets.TryGetValue(path, out Object[] found) ? found : new Object[0];
		/// <summary>
		/// Does nothing here, unlike Unity, where it unloads assets nothing references and returns
		/// an AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
	}

	// A download: file:// is read at once, http GETs (POSTs with a form) through HttpClient,
	// which the standard http_proxy setting points anywhere.
	public class WWW
	{
		private static HttpClient client;
		private readonly Task task = Task.CompletedTask;
		public byte[] bytes = new byte[0];
		public string error;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			if (url.StartsWith("file://"))
			{
				try { bytes = File.ReadAllBytes(url.Substring("file://".Length)); }
				catch (Exception e) { error = e.Message; }
			}
			else task = Fetch(url, form);
		}

		public bool isDone => task.IsCompleted;
		public string text => Encoding.UTF8.GetString(bytes);
		public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
		internal void Wait(int milliseconds) => ((IAsyncResult)task).AsyncWaitHandle.WaitOne(milliseconds);

		private async Task Fetch(string url, WWWForm form)
		{
			try
			{
				HttpResponseMessage response = form == null ? await Client.GetAsync(url) : await Client.PostAsync(url, new FormUrlEncodedContent(form.fields));
				bytes = await response.Content.ReadAsByteArrayAsync();
				if (!response.IsSuccessStatusCode) error = $"{(int)response.StatusCode} {response.ReasonPhrase}";
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		private static HttpClient Client
		{
			get
			{
				if (client != null) return client;
				string proxy = Environment.GetEnvironmentVariable("http_proxy");
				HttpClientHandler handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy) };
				if (handler.UseProxy) handler.Proxy = new WebProxy(proxy);
				return client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) };
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// As in the engine, the scene changes at the end of the frame; static fields stay.
		public static void LoadScene(string sceneName) => Engine.Defer(sceneName);
	}
}
