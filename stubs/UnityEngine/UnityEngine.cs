// Plain stand-in of the Unity engine: what the game's scripts call, and Engine.Frame, one frame of its loop.
using System.Collections;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// Only a null reference gives false here, while Unity also gives false for a destroyed object.
	/// </summary>
	public class Object { public static implicit operator bool(Object exists) => exists != null; }

	public class GameObject : Object {
		public string tag = "Untagged";
		public GameObject parent;
		internal readonly List<Component> components = new();

		public T AddComponent<T>() where T : Component, new() {
			var component = new T { gameObject = this };
			components.Add(component);
			if (component is MonoBehaviour behaviour) Engine.behaviours.Add(behaviour);
			component.Send("Awake");
			return component;
		}

		/// <summary>
		/// A message that no component handles is silently ignored here, while Unity by default
		/// logs an error.
		/// </summary>
		public void SendMessage(string methodName, object value) => components.ForEach(component => component.Send(methodName, value));
	}

	public class Component : Object {
		public GameObject gameObject;

		public T GetComponentInParent<T>() {
			for (var owner = gameObject; owner != null; owner = owner.parent)
				foreach (var component in owner.components)
					if (component is T found) return found;
			return default;
		}

		internal object Send(string methodName, params object[] args) =>
			GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
	}

	public class Collider : Component { }

	public class MonoBehaviour : Component {
		internal bool started;
		public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);
	}

	public static class Engine {
		internal static readonly List<MonoBehaviour> behaviours = new();
		static readonly List<IEnumerator> coroutines = new();

		// Start before the first Update, Update, then coroutines (scene loads too); true while any goes on.
		public static bool Frame() {
			Thread.Sleep(10);
			foreach (var behaviour in behaviours.Where(behaviour => !behaviour.started).ToArray()) {
				behaviour.started = true;
				if (behaviour.Send("Start") is IEnumerator routine) Resume(routine);
			}
			foreach (var behaviour in behaviours.ToArray()) behaviour.Send("Update");
			foreach (var routine in coroutines.ToArray()) Resume(routine);
			return coroutines.Count > 0;
		}

		internal static void Resume(IEnumerator routine) {
			// Only a CustomYieldInstruction is waited on here, so a yielded AsyncOperation resumes
			// on the next frame, while Unity waits until it is done.
			if (routine.Current is CustomYieldInstruction wait && wait.keepWaiting) return;
			coroutines.Remove(routine);
			try {
				if (routine.MoveNext()) coroutines.Add(routine);
			} catch (Exception e) {
				Debug.LogError(e);
			}
		}
	}

	public abstract class CustomYieldInstruction { public abstract bool keepWaiting { get; } }

	public class WaitForSeconds : CustomYieldInstruction {
		readonly DateTime until;
		public WaitForSeconds(float seconds) => until = DateTime.Now.AddSeconds(seconds);
		/// <summary>
		/// Uses wall-clock time here, where Unity counts scaled game time.
		/// </summary>
		public override bool keepWaiting => DateTime.Now < until;
	}

	public class AsyncOperation { public float progress; public bool allowSceneActivation = true; }

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.Error.WriteLine(message);
	}

	// Key=value lines in the file named by PLAYERPREFS, kept between runs.
	public static class PlayerPrefs {
		static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "PlayerPrefs.txt";
		static Dictionary<string, string> Read() => !File.Exists(FilePath) ? new() :
			File.ReadLines(FilePath).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1]);

		public static bool HasKey(string key) => Read().ContainsKey(key);
		public static string GetString(string key) => Read().GetValueOrDefault(key, "");
		public static void SetString(string key, string value) => File.WriteAllLines(FilePath,
			Read().Where(pair => pair.Key != key).Select(pair => pair.Key + "=" + pair.Value).Append(key + "=" + value));
	}

	public class WWWForm { }

	// A real GET, through http_proxy.
	public class WWW : CustomYieldInstruction {
		readonly Task request;
		public string text = "", error;

		public WWW(string url) => request = Get(url.Contains("://") ? url : "http://" + url);

		async Task Get(string url) {
			try {
				text = await new HttpClient().GetStringAsync(url);
			} catch (Exception e) {
				error = e.Message;
			}
		}

		public override bool keepWaiting => !request.IsCompleted;
		/// <summary>
		/// Spaces become %20 here, where Unity's EscapeURL gives +.
		/// </summary>
		public static string EscapeURL(string s) => Uri.EscapeDataString(s);
	}

	public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }

	public struct LocationInfo { public float latitude, longitude; }

	// From LOCATION=latitude,longitude; unset, the user has not enabled location.
	public class LocationService {
		static string Setting => Environment.GetEnvironmentVariable("LOCATION");
		public bool isEnabledByUser => Setting != null;
		public LocationServiceStatus status;
		public LocationInfo lastData;

		public void Start() {
			// Status becomes Running or Failed at once, with no Initializing phase as in Unity,
			// and an unset LOCATION throws here.
			var parts = Setting.Split(',');
			status = parts.Length == 2 && float.TryParse(parts[0], out lastData.latitude) && float.TryParse(parts[1], out lastData.longitude)
				? LocationServiceStatus.Running : LocationServiceStatus.Failed;
		}

		public void Stop() => status = LocationServiceStatus.Stopped;
	}

	public static class Input { public static LocationService location { get; } = new(); }
}

namespace UnityEngine.UI {
	public class Text : Component { public string text; }
	public class Image : Component { public float fillAmount; }
}

namespace UnityEngine.SceneManagement {
	public struct Scene { public string name; }

	public static class SceneManager {
		static Scene active;
		public static Scene GetActiveScene() => active;

		public static AsyncOperation LoadSceneAsync(string sceneName) {
			var load = new AsyncOperation();
			Engine.Resume(Load(load, sceneName));
			return load;
		}

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) =>
			LoadSceneAsync(Path.GetFileNameWithoutExtension(SceneUtility.GetScenePathByBuildIndex(sceneBuildIndex)));

		// Rises a quarter a frame and holds at 0.9 until activation is allowed; then the scene is active.
		static IEnumerator Load(AsyncOperation load, string sceneName) {
			while (load.progress < 1) {
				yield return null;
				load.progress = load.progress < 0.9f ? Math.Min(load.progress + 0.25f, 0.9f) : load.allowSceneActivation ? 1 : 0.9f;
			}
			active.name = sceneName;
		}
	}

	public static class SceneUtility {
		public static string GetScenePathByBuildIndex(int buildIndex) =>
			File.ReadLines(AppContext.BaseDirectory + "ProjectSettings/EditorBuildSettings.asset")
				.Where(line => line.Contains("path: ")).Select(line => line.Split("path: ")[1]).ElementAtOrDefault(buildIndex) ?? "";
	}
}
