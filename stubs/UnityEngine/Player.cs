// Stand-in for the Unity player loop: scene loading, Awake/Start/Update order, messages, coroutines on simulated time, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly Dictionary<string, Func<string, WWWForm, byte[]>> webHosts = new Dictionary<string, Func<string, WWWForm, byte[]>>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<(Object obj, double time)> destroyQueue = new List<(Object, double)>();
		static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static string pendingLevel;
		internal static double now;
		static bool loading;

		internal sealed class Routine
		{
			public MonoBehaviour owner;
			public string name;
			public IEnumerator body;
			public object wait;
			public double until;
			public bool done;
		}

		static void Frame()
		{
			LoadPending();
			now += FrameTime;
			Time.deltaTime = FrameTime;
			drawn.Clear();
			List<MonoBehaviour> live = Live(typeof(MonoBehaviour)).Cast<MonoBehaviour>().ToList();
			foreach (MonoBehaviour b in live)
				if (!b.started && Alive(b)) { b.started = true; Guard(b, "Start"); }
			// FixedUpdate runs exactly once per frame here, and bodies move by one frame's time;
			// Unity runs as many fixed steps as fixedDeltaTime fits into the frame, possibly none.
			foreach (MonoBehaviour b in live) Guard(b, "FixedUpdate");
			foreach (Rigidbody rb in Live(typeof(Rigidbody)).Cast<Rigidbody>())
				if (!rb.isKinematic) rb.transform.position += rb.velocity * FrameTime;
			foreach (MonoBehaviour b in live) Guard(b, "Update");
			foreach (Routine r in routines.ToArray())
			{
				if (r.done) continue;
				if (!Alive(r.owner, false)) r.done = true;
				else if (Ready(r)) Advance(r);
			}
			routines.RemoveAll(r => r.done);
			foreach (MonoBehaviour b in live) Guard(b, "LateUpdate");
			// OnAnimatorIK comes after LateUpdate here, always with layer 0; Unity calls it while
			// animating, before LateUpdate.
			foreach (MonoBehaviour b in live) if (b.GetComponent<Animator>() != null) Guard(b, "OnAnimatorIK", 0);
			Event.current = new Event { type = EventType.Repaint };
			// OnGUI gets a single Repaint event per frame here; Unity calls it several times a
			// frame, with Layout and input events as well.
			foreach (MonoBehaviour b in live) Guard(b, "OnGUI");
			foreach (var d in destroyQueue.ToArray())
				if (d.time <= now + 1e-6) { destroyQueue.Remove(d); DestroyNow(d.obj); }
			Input.keysDown.Clear();
			LoadPending();
		}

		/// <summary>A level asked for during a frame loads at its end; one asked for between frames, before the next.</summary>
		static void LoadPending()
		{
			if (pendingLevel == null) return;
			string level = pendingLevel;
			pendingLevel = null;
			LoadNow(level);
		}

		static bool Alive(MonoBehaviour b, bool mustBeEnabled = true) => !b.destroyed && (b.enabled || !mustBeEnabled) && !b.gameObject.isAsset && b.gameObject.activeInHierarchy;

		/// <summary>Calls a message as the player loop does: an exception is logged and the loop goes on.</summary>
		static void Guard(MonoBehaviour b, string message, object value = null)
		{
			if (!Alive(b)) return;
			try { Call(b, message, value); }
			catch (Exception e) { Debug.LogError(e.GetType().Name + ": " + e.Message + " in " + b.GetType().Name + "." + message + "\n" + e.StackTrace); }
		}

		static void LoadNow(string name)
		{
			if (!scenes.TryGetValue(name, out Action builder)) { Debug.LogError("Level '" + name + "' couldn't be loaded"); return; }
			foreach (GameObject g in objects.ToArray())
				if (g.transform.parent == null && !g.keep && !g.destroyed) DestroyNow(g);
			loading = true;
			builder();
			loading = false;
			FlushAwake();
		}

		internal static void Attach(GameObject go, Component c)
		{
			c.owner = go;
			go.components.Add(c);
		}

		internal static Component Add(GameObject go, Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
			{
				Transform old = go.transform, t = (Transform)Activator.CreateInstance(type, true);
				t.owner = go;
				go.components[0] = t;
				t.localPosition = old.localPosition; t.localRotation = old.localRotation; t.localScale = old.localScale;
				t.SetParent(old.parent, false);
				old.SetParent(null, false);
				foreach (Transform child in old.children.ToArray()) child.SetParent(t, false);
				return t;
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(go, c);
			if (c is MonoBehaviour mb && !go.isAsset)
			{
				if (loading) pendingAwake.Add(mb);
				else if (go.activeInHierarchy) Awake(mb);
			}
			return c;
		}

		static void Awake(MonoBehaviour mb)
		{
			if (mb.awoken || mb.destroyed) return;
			mb.awoken = true;
			Call(mb, "Awake");
		}

		static void FlushAwake()
		{
			MonoBehaviour[] all = pendingAwake.ToArray();
			pendingAwake.Clear();
			foreach (MonoBehaviour mb in all) if (!mb.gameObject.isAsset && mb.gameObject.activeInHierarchy) Awake(mb);
		}

		internal static void AwakeTree(GameObject go)
		{
			if (go.isAsset || !go.activeInHierarchy) return;
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
				if (loading) pendingAwake.Add(mb); else Awake(mb);
			foreach (Transform child in go.transform.children.ToArray()) AwakeTree(child.gameObject);
		}

		internal static List<Object> Live(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject g in objects.ToArray())
			{
				if (g.isAsset || !g.activeInHierarchy) continue;
				if (type == typeof(GameObject)) { found.Add(g); continue; }
				foreach (Component c in g.components) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found;
		}

		static MethodInfo Method(Type type, string name, bool withValue)
		{
			if (methods.TryGetValue((type, name + withValue), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
			{
				MethodInfo[] all = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).ToArray();
				m = all.FirstOrDefault(x => x.GetParameters().Length == (withValue ? 1 : 0)) ?? all.FirstOrDefault();
			}
			return methods[(type, name + withValue)] = m;
		}

		/// <summary>Calls the named method, of any visibility, converting the value to its parameter's type.</summary>
		internal static object Call(object target, string name, object value = null)
		{
			MethodInfo m = Method(target.GetType(), name, value != null);
			if (m == null) return null;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { Convert(value, ps[0].ParameterType) };
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
		}

		static object Convert(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value)) return value;
			if (type.IsEnum) return value is string s ? Enum.Parse(type, s) : Enum.ToObject(type, value);
			return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
		}

		internal static void Send(GameObject go, string name, object value, SendMessageOptions options)
		{
			bool received = false;
			// Delivers to the object even when it is inactive; Unity doesn't send messages to
			// inactive objects.
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
				if (Method(mb.GetType(), name, value != null) != null) { received = true; Call(mb, name, value); }
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body, string name)
		{
			if (body == null) { Debug.LogError("Coroutine '" + name + "' couldn't be started!"); return null; }
			var r = new Routine { owner = owner, body = body, name = name };
			Advance(r);
			if (!r.done) routines.Add(r);
			return new Coroutine { routine = r };
		}

		internal static void StopRoutines(MonoBehaviour owner, string name)
		{
			foreach (Routine r in routines) if (r.owner == owner && r.name == name) r.done = true;
		}

		static bool Ready(Routine r)
		{
			switch (r.wait)
			{
				case WaitForSeconds _: return now + 1e-6 >= r.until;
				case WWW w: return w.isDone;
				case Coroutine c: return c.routine == null || c.routine.done;
				// Anything else, including a nested IEnumerator, WaitForEndOfFrame or a
				// CustomYieldInstruction, resumes next frame here; Unity waits on each of those
				// instead.
				default: return true;
			}
		}

		static void Advance(Routine r)
		{
			try
			{
				if (!r.body.MoveNext()) { r.done = true; return; }
			}
			catch (Exception e)
			{
				r.done = true;
				Debug.LogError(e.GetType().Name + ": " + e.Message + " in coroutine of " + r.owner.GetType().Name + "\n" + e.StackTrace);
				return;
			}
			r.wait = r.body.Current;
			if (r.wait is WaitForSeconds w) r.until = now + w.seconds;
		}

		internal static void Destroy(Object obj, float t)
		{
			if (obj) destroyQueue.Add((obj, now + t));
		}

		static void DestroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject g)
			{
				foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in g.components.ToArray()) DestroyNow(c);
				g.transform.SetParent(null, false);
				g.destroyed = true;
				objects.Remove(g);
			}
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb && mb.awoken)
				{
					try { Call(mb, "OnDestroy"); }
					catch (Exception e) { Debug.LogError(e.GetType().Name + ": " + e.Message + " in " + mb.GetType().Name + ".OnDestroy"); }
				}
				c.destroyed = true;
				if (!(c is Transform)) c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		/// <summary>Copies the hierarchy and its components; references inside the copy point at the copy's own objects.</summary>
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<(Component, Component)>();
			bool wasLoading = loading;
			loading = true;
			GameObject copy = CloneTree(source, map, pairs);
			foreach (var (from, to) in pairs) CopyFields(from, to, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position ?? source.transform.position;
			copy.transform.rotation = rotation ?? source.transform.rotation;
			copy.transform.localScale = source.transform.localScale;
			loading = wasLoading;
			if (!loading) FlushAwake();
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active };
			map[source] = copy;
			if (source.transform.GetType() != typeof(Transform)) Add(copy, source.transform.GetType());
			foreach (Component c in source.components)
			{
				Component n = c is Transform ? copy.transform : Add(copy, c.GetType());
				map[c] = n;
				pairs.Add((c, n));
			}
			foreach (Transform child in source.transform.children)
				CloneTree(child.gameObject, map, pairs).transform.SetParent(copy.transform, false);
			return copy;
		}

		static bool IsEngineType(Type t) => t.Namespace != null && t.Namespace.StartsWith("UnityEngine");

		/// <summary>Copies what Unity serializes: public fields of the game's types, every field of the engine's own, none marked NonSerialized.</summary>
		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.Attributes & FieldAttributes.NotSerialized) == 0 && !f.IsInitOnly && (f.IsPublic || IsEngineType(t)))
						f.SetValue(to, Remap(f.GetValue(from), map));
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			switch (value)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out object m) ? m : o;
				case string _: return value;
				case Array a:
					Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) na.SetValue(Remap(a.GetValue(i), map), i);
					return na;
				case IList l when value.GetType().IsGenericType:
					IList nl = (IList)Activator.CreateInstance(value.GetType());
					foreach (object e in l) nl.Add(Remap(e, map));
					return nl;
			}
			Type type = value.GetType();
			// A reference to a class Unity doesn't serialize, such as a Dictionary, is shared with
			// the clone here; Unity leaves that field as the clone's own constructor made it.
			if (type.IsValueType || !type.IsDefined(typeof(SerializableAttribute), false)) return value;
			object copy = Activator.CreateInstance(type, true);
			CopyFields(value, copy, map);
			return copy;
		}
	}
}
