// Stand-in of the Unity engine: GameObject, Component, Behaviour and MonoBehaviour, with lookups,
// messages, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool isAsset;
		internal bool isLive;
		internal bool keptOnLoad;
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool live) {
			this.name = name;
			var t = new Transform();
			t.go = this;
			components.Add(t);
			// Under Host.Assets the new object becomes a prefab that stays out of the frame loop
			// and is never woken; Unity has no such mode.
			isAsset = Host.assetMode > 0;
			if (live && !isAsset) goLive();
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy {
			get { return activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		// Registers the hierarchy with the scene and wakes what is active, as Unity does on load or Instantiate.
		internal void goLive() {
			if (isAsset) return;
			foreach (GameObject go in hierarchy()) {
				if (!go.isLive) { go.isLive = true; Host.live.Add(go); }
			}
			wake();
		}

		void wake() {
			foreach (GameObject go in hierarchy()) {
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray()) c.wake();
			}
		}

		internal IEnumerable<GameObject> hierarchy() {
			yield return this;
			foreach (Transform child in transform.children.ToArray()) {
				foreach (GameObject go in child.gameObject.hierarchy()) yield return go;
			}
		}

		public void SetActive(bool value) {
			// Unity throws MissingReferenceException here; this stub throws
			// InvalidOperationException with the same message.
			if (destroyed) throw new InvalidOperationException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
			if (activeSelfValue == value) return;
			activeSelfValue = value;
			if (value) {
				if (isLive) wake();
			} else {
				// Deactivating only stops the coroutines of the whole hierarchy and sends no
				// OnDisable, unlike Unity, which calls OnDisable on each enabled script.
				foreach (GameObject go in hierarchy()) Host.stopCoroutines(go);
			}
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (GetComponent(r.type) == null) AddComponent(r.type);
			}
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			Cloner.fillSerializable(c);
			components.Add(c);
			if (isLive && activeInHierarchy) c.wake();
			return c;
		}

		public Component GetComponent(Type type) {
			return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
		}

		public T GetComponent<T>() {
			foreach (Component c in components) {
				if (c is T found && !c.destroyed) return found;
			}
			return default(T);
		}

		public T GetComponentInChildren<T>() {
			return GetComponentsInChildren<T>().FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			var found = new List<T>();
			foreach (GameObject go in hierarchy()) {
				if (!includeInactive && !go.activeInHierarchy) continue;
				foreach (Component c in go.components) {
					if (c is T t && !c.destroyed) found.Add(t);
				}
			}
			return found.ToArray();
		}

		public void SendMessage(string methodName) { send(new[] { this }, methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { send(new[] { this }, methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			send(new[] { this }, methodName, value, options);
		}

		public void BroadcastMessage(string methodName) { send(hierarchy(), methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { send(hierarchy(), methodName, null, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			send(hierarchy(), methodName, value, options);
		}

		public void SendMessageUpwards(string methodName) { send(lineage(), methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { send(lineage(), methodName, null, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			send(lineage(), methodName, value, options);
		}

		IEnumerable<GameObject> lineage() {
			for (Transform t = transform; t != null; t = t.parent) yield return t.gameObject;
		}

		// Messages reach every script of the active objects named, public method or not.
		static void send(IEnumerable<GameObject> targets, string methodName, object value, SendMessageOptions options) {
			bool received = false;
			foreach (GameObject go in targets.ToList()) {
				if (!go.activeInHierarchy || go.destroyed) continue;
				foreach (Component c in go.components.ToArray()) {
					if (c is MonoBehaviour && !c.destroyed && Host.call(c, methodName, value)) received = true;
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError(string.Format("SendMessage {0} has no receiver!", methodName));
			}
		}
	}

	public class Component : Object {
		internal GameObject go;
		internal bool awoken;
		internal bool started;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }

		public Camera camera { get { return go.camera; } }
		public Renderer renderer { get { return go.renderer; } }
		public Collider collider { get { return go.collider; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public AudioSource audio { get { return go.audio; } }

		// Awake the first time the object is active, then OnEnable each time it becomes active.
		internal void wake() {
			if (destroyed || !(this is MonoBehaviour b)) { awoken = true; return; }
			if (!awoken) { awoken = true; Host.call(this, "Awake"); }
			if (b.enabled && !destroyed) Host.call(this, "OnEnable");
		}

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { go.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { go.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.BroadcastMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName) { go.SendMessageUpwards(methodName); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { go.SendMessageUpwards(methodName, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessageUpwards(methodName, value, options); }
	}

	public class Behaviour : Component {
		/// <summary>
		/// A plain property: changing enabled sends no OnEnable or OnDisable, unlike Unity.
		/// </summary>
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour {
		// Runs the routine to its first yield at once; the host's frame loop resumes it.
		public Coroutine StartCoroutine(IEnumerator routine) {
			var co = new Coroutine { owner = this, routine = routine };
			Host.coroutines.Add(co);
			// On an inactive or destroyed owner the routine is dropped without running and without
			// a message, where Unity logs an error that the coroutine couldn't be started.
			Host.advance(co);
			return co;
		}

		public void Invoke(string methodName, float time) {
			Host.invokes.Add(new Host.Invocation { owner = this, method = methodName, due = Time.time + time });
		}
	}
}
