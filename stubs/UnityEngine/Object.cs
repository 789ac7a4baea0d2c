// Stand-in of the Unity engine: the base object with Unity's null semantics, Instantiate and Destroy,
// ScriptableObject, Time, Debug and the attributes and enums the scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public class Object {
		static int lastId;
		internal int instanceId = ++lastId;
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public int GetInstanceID() { return instanceId; }
		public override int GetHashCode() { return instanceId; }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		static bool gone(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		// A destroyed object compares equal to null and is false as a bool, as in Unity.
		public static bool operator ==(Object a, Object b) {
			bool an = gone(a), bn = gone(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !gone(o); }

		public static Object Instantiate(Object original) {
			return Cloner.instantiate(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Cloner.instantiate(original, position, rotation);
		}

		public static void Destroy(Object obj) {
			// Every message goes to standard error, and warnings, errors and exceptions only get a
			// text prefix, where Unity logs each to its Console with its own log type and a stack
			// trace.
			if (obj) Host.pendingDestroys.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keptOnLoad = true;
		}
	}

	public class ScriptableObject : Object {
		public static T CreateInstance<T>() where T : ScriptableObject {
			T instance = Activator.CreateInstance<T>();
			Cloner.fillSerializable(instance);
			// Only OnEnable is sent here, while Unity sends Awake to a new ScriptableObject before
			// OnEnable.
			Host.call(instance, "OnEnable");
			return instance;
		}
	}

	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get { return Host.step; } }
		public static int frameCount { get; internal set; }
	}

	public static class Debug {
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { Console.Error.WriteLine("Exception: " + e); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class ContextMenu : Attribute {
		public ContextMenu(string itemName) { }
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resumeTime;
		internal int resumeFrame;
		internal Coroutine waitingFor;
		internal bool done;
	}

	// Copies a GameObject hierarchy as Unity's serializer does for Instantiate.
	static class Cloner {
		internal static Object instantiate(Object original, Vector3? position, Quaternion? rotation) {
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			// Unity can also instantiate other objects such as materials or ScriptableObjects, but
			// this stub copies only a GameObject or a Component's GameObject and throws for
			// anything else.
			if (source == null) throw new ArgumentException("Instantiate takes a GameObject or a Component");
			var map = new Dictionary<Object, Object>();
			GameObject copy = copyObjects(source, map);
			foreach (var pair in map) {
				if (pair.Key is Component from && !(from is Transform)) copyFields(from, (Component)pair.Value, map);
			}
			copy.name = source.name + "(Clone)";
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			copy.goLive();
			return map[original];
		}

		static GameObject copyObjects(GameObject from, Dictionary<Object, Object> map) {
			var to = new GameObject(from.name, false);
			map[from] = to;
			to.layer = from.layer;
			to.tag = from.tag;
			to.activeSelfValue = from.activeSelfValue;
			map[from.transform] = to.transform;
			to.transform.localPosition = from.transform.localPosition;
			to.transform.localRotation = from.transform.localRotation;
			to.transform.localScale = from.transform.localScale;
			foreach (Component c in from.components) {
				if (c is Transform) continue;
				var made = (Component)Activator.CreateInstance(c.GetType(), true);
				made.go = to;
				to.components.Add(made);
				map[c] = made;
			}
			foreach (Transform child in from.transform.children) {
				copyObjects(child.gameObject, map).transform.attach(to.transform);
			}
			return to;
		}

		static bool engineType(Type t) { return t.Assembly == typeof(Object).Assembly; }

		static IEnumerable<FieldInfo> fields(Type t) {
			for (; t != null && t != typeof(object) && t != typeof(Component) && t != typeof(Object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					yield return f;
				}
			}
		}

		// Unity serializes public fields of scripts, and all the state of its own types.
		static bool serialized(FieldInfo f) {
			if (engineType(f.DeclaringType)) return true;
			if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			// Private fields marked with [SerializeField] are left uncopied here, though Unity's
			// serializer copies them for Instantiate.
			return f.IsPublic && serializable(f.FieldType);
		}

		static bool serializable(Type t) {
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return serializable(t.GetGenericArguments()[0]);
			if (typeof(Delegate).IsAssignableFrom(t)) return false;
			return engineType(t) || custom(t);
		}

		// A [Serializable] class of the game's own, not one of the runtime's.
		static bool custom(Type t) {
			return t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;
		}

		static void copyFields(object from, object to, Dictionary<Object, Object> map) {
			foreach (FieldInfo f in fields(from.GetType())) {
				if (serialized(f)) f.SetValue(to, copyValue(f.GetValue(from), map));
			}
		}

		static object copyValue(object value, Dictionary<Object, Object> map) {
			if (value == null || value is string || value.GetType().IsValueType) return value;
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value is Array array) {
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(copyValue(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType) {
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(copyValue(item, map));
				return copy;
			}
			if (!serializable(value.GetType())) return value;
			object made = engineType(value.GetType()) ? RuntimeHelpers.GetUninitializedObject(value.GetType()) : Activator.CreateInstance(value.GetType(), true);
			copyFields(value, made, map);
			return made;
		}

		// Unity's serializer gives null public fields of GUIStyle or [Serializable] classes an instance.
		internal static void fillSerializable(object target) {
			foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
				Type t = f.FieldType;
				if (f.GetValue(target) != null || t.IsValueType || t.IsArray || t.IsAbstract || typeof(Object).IsAssignableFrom(t)) continue;
				if (t == typeof(GUIStyle) || custom(t)) {
					f.SetValue(target, Activator.CreateInstance(t, true));
				}
			}
		}
	}
}
