// Stand-in of the Unity engine: the frame loop, assets, scenes, Application and Resources. Host holds
// the few calls a host program needs that Unity lacks: run a frame, register assets and scene builders,
// reset the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Host {
		public const float step = 0.02f;

		internal static List<GameObject> live = new List<GameObject>();
		internal static List<Object> pendingDestroys = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
		internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static int assetMode;
		internal static string levelToLoad;

		internal class Invocation {
			internal MonoBehaviour owner;
			internal string method;
			internal float due;
		}

		// Every GameObject made while build runs is a prefab asset: outside the scene and the loop.
		public static void Assets(Action build) {
			assetMode++;
			try { build(); } finally { assetMode--; }
		}

		public static void Register(string name, Object asset) {
			if (asset is GameObject go) {
				foreach (GameObject part in go.hierarchy()) { part.isAsset = true; part.isLive = false; live.Remove(part); }
			}
			assets[name] = asset;
		}

		public static void Scene(string name, Action build) { scenes[name] = build; }

		// Unity's player loads the first scene at start.
		public static void Load(string name) {
			if (!scenes.ContainsKey(name)) { Debug.LogError("Level '" + name + "' couldn't be loaded"); return; }
			Application.loadedLevelName = name;
			scenes[name]();
		}

		public static void Run(float seconds) {
			for (int i = Mathf.RoundToInt(seconds / step); i > 0; i--) Frame();
		}

		public static void Frame() {
			// Each frame lasts exactly step seconds, so Time.time is frameCount times 0.02, while
			// Unity's frame time follows the real clock.
			Time.time = Time.frameCount * step;
			Input.beginFrame();
			each(b => !b.started, b => { b.started = true; call(b, "Start"); });
			// FixedUpdate runs once per frame; Unity runs it as often as the fixed step fits the
			// elapsed time.
			each(b => b.started, b => call(b, "FixedUpdate"));
			Physics.contacts();
			Input.mouseEvents();
			each(b => b.started, b => call(b, "Update"));
			// No LateUpdate pass follows, unlike Unity.
			foreach (Coroutine co in coroutines.ToArray()) {
				if (!co.done && co.resumeFrame <= Time.frameCount && Time.time >= co.resumeTime - 1e-4f && (co.waitingFor == null || co.waitingFor.done)) advance(co);
			}
			coroutines.RemoveAll(co => co.done);
			foreach (Invocation i in invokes.Where(i => Time.time >= i.due - 1e-4f).ToArray()) {
				invokes.Remove(i);
				// A missing method is skipped silently, where Unity logs that it couldn't be
				// called.
				if (i.owner) call(i.owner, i.method);
			}
			// Once per frame, where Unity calls OnGUI once per GUI event, several times a frame.
			each(b => b.started, b => call(b, "OnGUI"));
			destroyPending();
			if (levelToLoad != null) {
				string name = levelToLoad;
				levelToLoad = null;
				destroyAll(go => !go.keptOnLoad);
				Load(name);
			}
			Time.frameCount++;
		}

		static void each(Func<MonoBehaviour, bool> which, Action<MonoBehaviour> act) {
			foreach (GameObject go in live.ToArray()) {
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray()) {
					if (c is MonoBehaviour b && b.enabled && b.awoken && !b.destroyed && go.activeInHierarchy && which(b)) act(b);
				}
			}
		}

		static Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

		// Calls a script's method by name, public or not, with or without its one argument; false when it has none.
		internal static bool call(object target, string methodName, object value = null) {
			Type type = target.GetType();
			if (!methods.TryGetValue((type, methodName), out MethodInfo[] found)) {
				found = new MethodInfo[0];
				for (Type t = type; t != null && found.Length == 0; t = t.BaseType) {
					found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == methodName && m.GetParameters().Length <= 1).ToArray();
				}
				methods[(type, methodName)] = found;
			}
			MethodInfo method = found.FirstOrDefault(m => m.GetParameters().Length == (value == null ? 0 : 1)) ?? found.FirstOrDefault();
			if (method == null) return false;
			try {
				object result = method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
				if (result is IEnumerator routine && target is MonoBehaviour b) b.StartCoroutine(routine);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		internal static void advance(Coroutine co) {
			if (!co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; return; }
			try {
				if (!co.routine.MoveNext()) { co.done = true; return; }
			} catch (Exception e) {
				Debug.LogException(e);
				co.done = true;
				return;
			}
			object current = co.routine.Current;
			co.resumeFrame = Time.frameCount + 1;
			co.resumeTime = current is WaitForSeconds w ? Time.time + w.seconds : 0;
			co.waitingFor = current as Coroutine;
		}

		internal static void stopCoroutines(GameObject go) {
			foreach (Coroutine co in coroutines) {
				if (co.owner != null && co.owner.go == go) co.done = true;
			}
		}

		static void destroyPending() {
			while (pendingDestroys.Count > 0) {
				Object o = pendingDestroys[0];
				pendingDestroys.RemoveAt(0);
				if (o.destroyed) continue;
				if (o is GameObject go) destroy(go);
				else if (o is Component c) {
					// Only OnDestroy is called, with no OnDisable first as in Unity.
					if (c.awoken && c is MonoBehaviour) call(c, "OnDestroy");
					c.destroyed = true;
					c.go.components.Remove(c);
				} else o.destroyed = true;
			}
		}

		static void destroy(GameObject root) {
			List<GameObject> all = root.hierarchy().ToList();
			foreach (GameObject go in all) {
				foreach (Component c in go.components.ToArray()) {
					// Likewise no OnDisable precedes OnDestroy here.
					if (c.awoken && c is MonoBehaviour && !c.destroyed) call(c, "OnDestroy");
				}
			}
			root.transform.attach(null);
			foreach (GameObject go in all) {
				stopCoroutines(go);
				go.destroyed = true;
				go.isLive = false;
				foreach (Component c in go.components) c.destroyed = true;
				live.Remove(go);
			}
		}

		static void destroyAll(Func<GameObject, bool> which) {
			foreach (GameObject go in live.Where(g => (g.transform.parent == null || g.transform.parent.gameObject.destroyed) && which(g)).ToArray()) {
				pendingDestroys.Add(go);
			}
			destroyPending();
		}

		// Clears the scene, its objects (with OnDestroy), assets, scenes, time and input, for a new start.
		public static void Reset() {
			destroyAll(go => true);
			// What OnDestroy handlers made while the scene went is dropped too.
			foreach (GameObject go in live) go.destroyed = true;
			live.Clear();
			pendingDestroys.Clear();
			coroutines.Clear();
			invokes.Clear();
			assets.Clear();
			scenes.Clear();
			levelToLoad = null;
			Time.time = 0;
			Time.frameCount = 0;
			Input.SetFrame();
			Physics.clear();
		}

		internal static IEnumerable<T> liveComponents<T>() {
			foreach (GameObject go in live) {
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components) {
					if (c is T t && !c.destroyed) yield return t;
				}
			}
		}
	}

	public static class Application {
		static string cachePath = Path.Combine(Path.GetTempPath(), "space-combat-cache");

		public static string loadedLevelName { get; internal set; }

		/// <summary>
		/// Settable, unlike Unity's read-only temporaryCachePath.
		/// </summary>
		public static string temporaryCachePath { get { return cachePath; } set { cachePath = value; } }

		// As in Unity, the level loads at the end of the frame.
		public static void LoadLevel(string name) { Host.levelToLoad = name; }
	}

	public static class Resources {
		static Dictionary<string, Object> files = new Dictionary<string, Object>();

		// An asset the host registered, else a file of that name in the Resources folder beside the program.
		public static Object Load(string path) {
			if (Host.assets.TryGetValue(path, out Object asset)) return asset;
			if (files.TryGetValue(path, out asset)) return asset;
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
			// Only files directly in that folder match, so a path with subfolders finds nothing,
			// unlike in Unity.
			string file = Directory.Exists(folder) ? Directory.GetFiles(folder).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == path) : null;
			if (file == null) return null;
			// Only .png gives a Texture2D; any other file becomes a TextAsset.
			if (Path.GetExtension(file) == ".png") {
				var tex = new Texture2D(2, 2);
				tex.LoadImage(File.ReadAllBytes(file));
				asset = tex;
			} else {
				asset = new TextAsset(File.ReadAllText(file));
			}
			asset.name = path;
			return files[path] = asset;
		}
	}
}
