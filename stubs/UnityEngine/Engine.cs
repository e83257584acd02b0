// Stand-in for the Unity engine: the frame loop the host runs, the scene's objects, the script life cycle and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Host-facing entry: RunFrames/RunSeconds advance simulated time by FrameStep per frame (no sleeping);
	/// SceneBuilder is called with the level name by Application.LoadLevel after the old scene is cleared;
	/// Reset clears every object, time, input and cached asset for a fresh run.
	/// </summary>
	public static class Engine
	{
		public static float FrameStep = 1f / 30f;
		public static Action<string> SceneBuilder;
		/// <summary>Receives exceptions thrown by scripts (default: printed as Unity logs them).</summary>
		public static Action<Exception> ExceptionHandler;
		public static bool QuitRequested { get; internal set; }

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static string pendingLevel;
		[ThreadStatic] internal static GameObject creating;

		internal class Invocation { public MonoBehaviour owner; public string name; public float at, repeat; }

		public static void RunFrames(int n) { for (int i = 0; i < n && !QuitRequested; i++) Frame(); }
		public static void RunSeconds(float s) { RunFrames(Math.Max(1, (int)Math.Ceiling(s / FrameStep - 1e-4))); }

		public static void Reset()
		{
			foreach (GameObject go in objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
			objects.Clear(); behaviours.Clear(); routines.Clear(); invokes.Clear(); destroyQueue.Clear();
			pendingLevel = null;
			QuitRequested = inFrame = false;
			Time.Reset();
			Input.Reset();
			Resources.cache.Clear();
			PlayerPrefs.Reload();
			Random.Reseed();
			Application.loadedLevelName = "";
		}

		/// <summary>Sends OnApplicationPause(paused) to every script, as the device does on leaving/returning.</summary>
		public static void Pause(bool paused) { Broadcast("OnApplicationPause", paused); }

		internal static bool inFrame;

		static void Frame()
		{
			inFrame = true;
			Time.Advance(FrameStep);
			Input.BeginFrame();
			foreach (var b in Live()) if (!b.started && b.enabled) { b.started = true; Call(b, "Start", null); }
			foreach (var b in Live()) if (b.started && b.enabled) Call(b, "Update", null);
			foreach (var inv in invokes.ToArray())
			{
				if (inv.at > Time.time || !invokes.Contains(inv)) continue;
				if (inv.repeat >= 0) inv.at += Math.Max(inv.repeat, FrameStep); else invokes.Remove(inv);
				if (Object.Alive(inv.owner)) Call(inv.owner, inv.name, null); else invokes.Remove(inv);
			}
			Resume(false);
			foreach (var b in Live()) if (b.started && b.enabled) Call(b, "LateUpdate", null);
			Resume(true);
			foreach (var d in destroyQueue.ToArray())
				if (d.Value <= Time.time) { destroyQueue.Remove(d); DestroyNow(d.Key); }
			if (pendingLevel != null) LoadLevelNow();
			Input.EndFrame();
			inFrame = false;
			if (QuitRequested) Broadcast("OnApplicationQuit", null);
		}

		internal static void Quit()
		{
			if (QuitRequested) return;
			QuitRequested = true;
			if (!inFrame) Broadcast("OnApplicationQuit", null);
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			return behaviours.ToArray().Where(b => !b.destroyed && b.awoken && b.gameObject.activeInHierarchy);
		}

		static void Broadcast(string message, object value)
		{
			foreach (var b in behaviours.ToArray()) if (!b.destroyed && b.awoken) Call(b, message, value);
		}

		static void LoadLevelNow()
		{
			string name = pendingLevel;
			pendingLevel = null;
			foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null && !go.keep) DestroyNow(go);
			Application.loadedLevelName = name;
			Time.levelStart = Time.time;
			if (SceneBuilder != null) SceneBuilder(name);
			Broadcast("OnLevelWasLoaded", Application.loadedLevel);
		}

		// ---- types and methods by name ----

		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		/// <summary>A type by (full or short) name across the loaded assemblies.</summary>
		public static Type FindType(string name)
		{
			Type t;
			lock (types)
			{
				if (types.TryGetValue(name, out t)) return t;
				t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(Types).Where(x => x.FullName == name || x.Name == name)
					.OrderBy(x => x.FullName == name ? 0 : typeof(Object).IsAssignableFrom(x) ? 1 : 2).FirstOrDefault();
				if (t != null) types[name] = t;
			}
			return t;
		}

		static Type[] Types(Assembly asm)
		{
			try { return asm.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); }
		}

		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		/// <summary>An instance method by name, public or not, in the type or its bases; with a value, one taking an argument first.</summary>
		internal static MethodInfo FindMethod(Type type, string name) { return FindMethod(type, name, false); }
		internal static MethodInfo FindMethod(Type type, string name, bool withValue)
		{
			string key = withValue ? name + "(1)" : name;
			lock (methods)
			{
				Dictionary<string, MethodInfo> byName;
				if (!methods.TryGetValue(type, out byName)) methods[type] = byName = new Dictionary<string, MethodInfo>();
				MethodInfo m;
				if (byName.TryGetValue(key, out m)) return m;
				for (Type t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition)
						.OrderBy(x => x.GetParameters().Length == (withValue ? 1 : 0) ? 0 : 1).FirstOrDefault();
				return byName[key] = m;
			}
		}

		/// <summary>Calls a script's method by name (no argument, or the value); an IEnumerator result runs as a coroutine.</summary>
		internal static bool Call(MonoBehaviour target, string name, object value)
		{
			MethodInfo m = FindMethod(target.GetType(), name, value != null);
			if (m == null) return false;
			// A value the one-parameter form can't take goes to the form without one, where there is one.
			if (value != null && m.GetParameters().Length == 1 && !m.GetParameters()[0].ParameterType.IsInstanceOfType(value)
				&& FindMethod(target.GetType(), name, false).GetParameters().Length == 0)
				m = FindMethod(target.GetType(), name, false);
			try
			{
				var ps = m.GetParameters();
				object arg = ps.Length == 0 ? null : value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null);
				object r = m.Invoke(target, ps.Length == 0 ? null : new[] { arg });
				if (r is IEnumerator) StartRoutine(target, (IEnumerator)r, null);
			}
			catch (TargetInvocationException e) { Report(e.InnerException); }
			catch (ArgumentException e) { Report(e); }
			return true;
		}

		internal static void Report(Exception e)
		{
			if (ExceptionHandler != null) ExceptionHandler(e); else Debug.LogError(e);
		}

		internal static bool Send(GameObject go, string name, object value)
		{
			bool any = false;
			foreach (var b in go.components.OfType<MonoBehaviour>().ToArray()) if (!b.destroyed) any |= Call(b, name, value);
			return any;
		}

		// ---- components and life cycle ----

		internal static Component NewComponent(GameObject go, Type type)
		{
			GameObject saved = creating;
			creating = go;
			try { return (Component)Activator.CreateInstance(type, true); }
			catch (TargetInvocationException e) { throw e.InnerException; }
			finally { creating = saved; }
		}

		internal static Component Add(GameObject go, Type type)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract) return null;
			Component c = NewComponent(go, type);
			go.components.Add(c);
			if (c is MonoBehaviour && go.inScene) { behaviours.Add((MonoBehaviour)c); RefreshOne((MonoBehaviour)c); }
			return c;
		}

		/// <summary>Brings the scripts of an object and its children in line with their active/enabled state.</summary>
		internal static void Refresh(GameObject go)
		{
			if (!go.inScene || go.destroyed) return;
			foreach (var b in go.components.OfType<MonoBehaviour>().ToArray()) RefreshOne(b);
			foreach (Transform t in go.transform.children.ToArray()) Refresh(t.gameObject);
		}

		internal static void RefreshOne(MonoBehaviour b)
		{
			if (b.destroyed || !b.gameObject.inScene) return;
			if (b.gameObject.activeInHierarchy && !b.awoken) { b.awoken = true; Call(b, "Awake", null); }
			bool on = b.gameObject.activeInHierarchy && b.enabled && !b.destroyed;
			if (on && !b.onEnabled) { b.onEnabled = true; Call(b, "OnEnable", null); }
			else if (!on && b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable", null); }
		}

		internal static void DestroyNow(Object obj)
		{
			if (!Object.Alive(obj)) return;
			var go = obj as GameObject;
			GameObject owner = go ?? (obj is Component ? ((Component)obj).gameObject : null);
			if (owner != null && !owner.inScene) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
			if (go != null)
			{
				foreach (Transform t in go.transform.children.ToArray()) DestroyNow(t.gameObject);
				foreach (var c in go.components.ToArray()) DestroyNow(c);
				go.transform.SetParentRaw(null);
				objects.Remove(go);
				go.destroyed = true;
				return;
			}
			var b = obj as MonoBehaviour;
			if (b != null)
			{
				if (b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable", null); }
				if (b.awoken) Call(b, "OnDestroy", null);
				behaviours.Remove(b);
				foreach (var r in routines) if (r.owner == b) r.done = true;
				invokes.RemoveAll(i => i.owner == b);
			}
			var comp = obj as Component;
			if (comp != null && !(comp is Transform)) comp.gameObject.components.Remove(comp);
			// Destroying a Transform on its own is silently ignored here, whereas Unity logs an
			// error and leaves the Transform in place.
			if (comp is Transform && !comp.gameObject.destroyed) return;
			obj.destroyed = true;
		}

		// ---- coroutines ----

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine, name = name };
			routines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutinesIn(GameObject go)
		{
			foreach (var r in routines) if (r.owner.transform.IsChildOf(go.transform)) r.done = true;
		}

		static void Step(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext()) { c.done = true; return; }
			}
			catch (Exception e) { c.done = true; Report(e); return; }
			object w = c.routine.Current;
			if (w is IEnumerator) w = StartRoutine(c.owner, (IEnumerator)w, null);
			c.wait = w;
			c.yieldFrame = Time.frameCount;
			if (w is WaitForSeconds) c.until = Time.time + ((WaitForSeconds)w).seconds;
		}

		static void Resume(bool endOfFrame)
		{
			foreach (var c in routines.ToArray())
			{
				if (c.done || !Object.Alive(c.owner)) { c.done = true; continue; }
				if ((c.wait is WaitForEndOfFrame) != endOfFrame) continue;
				if (c.wait is Coroutine ? ((Coroutine)c.wait).done
					: endOfFrame || c.yieldFrame < Time.frameCount && (!(c.wait is WaitForSeconds) || Time.time >= c.until) && (!(c.wait is WWW) || ((WWW)c.wait).isDone))
					Step(c);
			}
			routines.RemoveAll(c => c.done);
		}

		// ---- Instantiate: deep clone with references into the clone remapped ----

		internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
		{
			if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (src == null)
			{
				// Objects outside a GameObject get a shallow member-wise copy here, so
				// reference-typed fields share their instances with the original, while Unity
				// copies such objects through serialization.
				var copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				copy.id = Object.NewId();
				return copy;
			}
			var map = new Dictionary<object, object>();
			GameObject root = CloneTree(src, map);
			root.name = src.name + "(Clone)";
			root.transform.localPosition = pos ?? src.transform.position;
			root.transform.localRotation = rot ?? src.transform.rotation;
			foreach (var pair in map.ToArray())
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			Refresh(root);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name, true) { tag = src.tag, layer = src.layer };
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			if (!src.activeSelf) go.SetActive(false);
			foreach (var c in src.components)
			{
				if (c is Transform) continue;
				Component n = NewComponent(go, c.GetType());
				go.components.Add(n);
				if (n is MonoBehaviour) behaviours.Add((MonoBehaviour)n);
				map[c] = n;
			}
			foreach (Transform t in src.transform.children)
				CloneTree(t.gameObject, map).transform.SetParentRaw(go.transform);
			return go;
		}

		/// <summary>
		/// Copies what Unity serializes: public and [SerializeField] fields of game scripts; for the engine's
		/// and the stand-ins' own components (not in the game's assembly) also their private plain values.
		/// </summary>
		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			bool own = from.GetType().Assembly == typeof(Engine).Assembly;
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Object) && t != null; t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || t == typeof(MonoBehaviour)) continue;
					bool plain = f.FieldType.IsValueType || f.FieldType == typeof(string);
					if (f.IsPublic || f.IsDefined(typeof(SerializeField), false) || own && plain || t == typeof(Behaviour))
					{
						object v;
						if (CloneValue(f.GetValue(from), f.FieldType, map, 0, out v)) f.SetValue(to, v);
					}
				}
		}

		static bool CloneValue(object v, Type type, Dictionary<object, object> map, int depth, out object result)
		{
			result = v;
			if (v == null || v is string || type.IsPrimitive || type.IsEnum) return true;
			if (v is Object) { object m; if (map.TryGetValue(v, out m)) result = m; return true; }
			if (depth > 8) return false;
			if (v is Array)
			{
				var a = (Array)v;
				var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { object e; if (CloneValue(a.GetValue(i), a.GetType().GetElementType(), map, depth + 1, out e)) n.SetValue(e, i); }
				result = n;
				return true;
			}
			Type vt = v.GetType();
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(vt);
				foreach (object item in (IList)v) { object e; if (CloneValue(item, vt.GetGenericArguments()[0], map, depth + 1, out e)) list.Add(e); }
				result = list;
				return true;
			}
			if (vt.IsValueType) return true;
			if (!vt.IsSerializable || vt.Assembly == typeof(object).Assembly || typeof(Delegate).IsAssignableFrom(vt) || vt.GetConstructor(Type.EmptyTypes) == null)
				return false;
			object copy = Activator.CreateInstance(vt);
			foreach (var f in vt.GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				object e;
				if (!f.IsInitOnly && CloneValue(f.GetValue(v), f.FieldType, map, depth + 1, out e)) f.SetValue(copy, e);
			}
			result = copy;
			return true;
		}
	}
}
