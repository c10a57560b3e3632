// Stand-in for the Unity engine (see README.md): the frame loop, messages, Invoke, coroutines, Instantiate copies, scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal int yieldFrame;
		internal double resumeAt;
	}

	/// <summary>The host's handle on the stand-in: builds scenes, runs frames, resets everything.</summary>
	public static class Engine
	{
		/// <summary>Set by the host; builds the named scene by creating GameObjects.</summary>
		public static Action<string> sceneBuilder;

		internal class PendingInvoke
		{
			internal MonoBehaviour target;
			internal string method;
			internal double due;
			internal long order;
			internal bool cancelled;
		}

		/// <summary>Every GameObject not destroyed, in creation order (prefab roots excepted).</summary>
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal static readonly List<Object> pendingDestroys = new List<Object>();
		internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static long invokeCounter;
		internal static string pendingLoad;
		/// <summary>True while sceneBuilder runs: no Awake is sent.</summary>
		internal static bool building;
		/// <summary>Scaled time since Reset, kept in double so timers do not drift.</summary>
		internal static double time;
		internal static int frameCount;
		static double fixedAccumulator;

		/// <summary>The error lines already logged: each is logged once.</summary>
		static readonly HashSet<string> errorsLogged = new HashSet<string>();

		static readonly Dictionary<(Type, string, Type), MethodInfo> methodCache = new Dictionary<(Type, string, Type), MethodInfo>();

		/// <summary>Live scene objects (not prefabs, not destroyed), active or not, in creation order.</summary>
		public static IEnumerable<GameObject> Objects
		{
			get { return all.Where(go => go.InScene).ToList(); }
		}

		/// <summary>Destroys every object at once and puts all engine state back to its start.</summary>
		public static void Reset()
		{
			foreach(GameObject go in all)
				if(go.InScene) MarkDestroyed(go);
			all.Clear();
			pendingDestroys.Clear();
			invokes.Clear();
			coroutines.Clear();
			pendingLoad = null;
			building = false;
			errorsLogged.Clear();
			time = 0;
			frameCount = 0;
			fixedAccumulator = 0;
			Time.timeScale = 1f;
			Time.deltaTime = 0f;
			Input.Clear();
			Physics2D.contacts.Clear();
			AudioListener.volume = 1f;
			AudioSource.played.Clear();
			AudioSource.switched.Clear();
			Application.openedURLs.Clear();
			Application.quitRequested = false;
			Application.loadedLevelName = "";
			Application.isLoadingLevel = false;
		}

		/// <summary>Runs one frame of dt seconds of unscaled time.</summary>
		public static void Frame(float dt = 1f / 60f)
		{
			frameCount++;
			float scaled = dt * Time.timeScale;
			time += scaled;
			Time.deltaTime = scaled;
			Input.BeginFrame();
			RunStarts();
			fixedAccumulator += scaled;
			double step = Time.fixedDeltaTime;
			while(fixedAccumulator >= step - 1e-6)
			{
				fixedAccumulator -= step;
				RunStarts();
				SendToAll("FixedUpdate");
				Physics2D.Step();
			}
			RunStarts();
			SendToAll("Update");
			foreach(GameObject go in all.ToArray())
			{
				if(!go.InScene || !go.activeInHierarchy) continue;
				foreach(Component c in go.components)
					if(c is Animator a && a.enabled) a.stateTime += scaled;
			}
			RunInvokes();
			RunCoroutines();
			Input.EndFrame();
			ProcessDestroys();
			if(pendingLoad != null) Load();
		}

		/// <summary>Runs frames of 1/60 s until the given unscaled seconds have passed.</summary>
		public static void Run(float seconds)
		{
			const float dt = 1f / 60f;
			double elapsed = 0;
			while(elapsed < seconds - 1e-6)
			{
				Frame(dt);
				elapsed += dt;
			}
		}

		// ---- messages ----

		/// <summary>The named instance method (any visibility, declared on the script's classes) taking no
		/// argument, or one argument that accepts argType.</summary>
		internal static MethodInfo FindMethod(Type type, string name, Type argType)
		{
			var key = (type, name, argType);
			if(methodCache.TryGetValue(key, out MethodInfo found)) return found;
			for(Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach(MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if(m.Name != name || m.IsGenericMethodDefinition) continue;
					ParameterInfo[] ps = m.GetParameters();
					if(argType == null ? ps.Length == 0 : ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(argType))
					{
						found = m;
						break;
					}
				}
			}
			methodCache[key] = found;
			return found;
		}

		/// <summary>Calls a message if the script has it; an IEnumerator result runs as a coroutine.</summary>
		internal static void Call(MonoBehaviour mb, string message, object arg = null)
		{
			MethodInfo m = arg == null ? null : FindMethod(mb.GetType(), message, arg.GetType());
			object[] args = null;
			if(m != null) args = new[] { arg };
			else m = FindMethod(mb.GetType(), message, (Type)null);
			if(m == null) return;
			if(RunScript(m, mb, args) is IEnumerator routine) mb.StartCoroutine(routine);
		}

		/// <summary>Runs a script's method and returns its result; an exception it throws is logged
		/// and null returned, so only that call is cut short.</summary>
		static object RunScript(MethodInfo m, MonoBehaviour mb, object[] args)
		{
			try
			{
				return m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			catch(Exception e)
			{
				LogError(e);
				return null;
			}
		}

		/// <summary>As the engine does with a script's exception: logs it, once a distinct line, and goes on.</summary>
		static void LogError(Exception e)
		{
			string line = "error: " + e.GetType().Name + ": " + e.Message.Replace(Environment.NewLine, " ").Replace('\n', ' ');
			if(errorsLogged.Add(line)) Debug.Log(line);
		}

		internal static void Awake(MonoBehaviour mb)
		{
			if(mb.awoken) return;
			mb.awoken = true;
			Call(mb, "Awake");
		}

		/// <summary>Awake for the behaviours of root and its children that are active and not yet awake.</summary>
		internal static void AwakeTree(GameObject root)
		{
			var list = new List<GameObject>();
			Collect(root, list);
			foreach(GameObject go in list)
				AwakeObject(go);
		}

		static void AwakeObject(GameObject go)
		{
			foreach(Component c in go.components.ToArray())
			{
				if(!go.InScene || !go.activeInHierarchy) return;
				if(c is MonoBehaviour mb && !mb.destroyed && !mb.awoken) Awake(mb);
			}
		}

		static void Collect(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach(Transform child in go.transform.children)
				Collect(child.go, list);
		}

		static bool CanRun(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.enabled && mb.go.InScene && mb.go.activeInHierarchy;
		}

		static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach(GameObject go in all)
			{
				if(!go.InScene) continue;
				foreach(Component c in go.components)
					if(c is MonoBehaviour mb) list.Add(mb);
			}
			return list;
		}

		/// <summary>Start, once, for every awake, enabled behaviour of an active object.</summary>
		static void RunStarts()
		{
			bool any = true;
			while(any)
			{
				any = false;
				foreach(MonoBehaviour mb in Behaviours())
				{
					if(mb.started || !mb.awoken || !CanRun(mb)) continue;
					mb.started = true;
					any = true;
					Call(mb, "Start");
				}
			}
		}

		static void SendToAll(string message)
		{
			foreach(MonoBehaviour mb in Behaviours())
				if(mb.started && CanRun(mb)) Call(mb, message);
		}

		/// <summary>Sends a collision message to every MonoBehaviour of go, enabled or not.</summary>
		internal static void SendCollision(GameObject go, string message, Collision2D collision)
		{
			foreach(Component c in go.components.ToArray())
			{
				if(!go.InScene || !go.activeInHierarchy) return;
				if(c is MonoBehaviour mb && !mb.destroyed) Call(mb, message, collision);
			}
		}

		// ---- Invoke and coroutines ----

		static void RunInvokes()
		{
			List<PendingInvoke> due = invokes.Where(i => i.due <= time).OrderBy(i => i.due).ThenBy(i => i.order).ToList();
			foreach(PendingInvoke inv in due)
			{
				if(inv.cancelled) continue;
				invokes.Remove(inv);
				if(inv.target.destroyed) continue;
				MethodInfo m = FindMethod(inv.target.GetType(), inv.method, (Type)null);
				if(m == null)
				{
					Debug.Log("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called.");
					continue;
				}
				RunScript(m, inv.target, null);
			}
		}

		static bool Alive(Coroutine co)
		{
			return !co.done && !co.owner.destroyed && co.owner.go.InScene && co.owner.go.activeInHierarchy;
		}

		static void RunCoroutines()
		{
			foreach(Coroutine co in coroutines.ToArray())
			{
				if(!Alive(co)) { co.done = true; continue; }
				if(co.yieldFrame >= frameCount || time < co.resumeAt) continue;
				Step(co);
			}
			coroutines.RemoveAll(co => co.done);
		}

		/// <summary>Runs a coroutine up to its next yield.</summary>
		internal static void Step(Coroutine co)
		{
			co.yieldFrame = frameCount;
			bool more;
			try
			{
				more = co.routine.MoveNext();
			}
			catch(Exception e)
			{
				LogError(e);
				more = false;
			}
			if(!more)
			{
				co.done = true;
				return;
			}
			co.resumeAt = co.routine.Current is WaitForSeconds w ? time + w.seconds : double.NegativeInfinity;
		}

		/// <summary>Stops the coroutines whose object is no longer active.</summary>
		internal static void DropInactiveCoroutines()
		{
			foreach(Coroutine co in coroutines)
				if(!Alive(co)) co.done = true;
			coroutines.RemoveAll(co => co.done);
		}

		// ---- destruction and scene loads ----

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach(Component c in go.components) c.destroyed = true;
			foreach(Transform child in go.transform.children) MarkDestroyed(child.go);
		}

		static void DestroyNow(Object obj)
		{
			if(obj.destroyed) return;
			if(obj is GameObject go)
			{
				MarkDestroyed(go);
				if(go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
			}
			else if(obj is Component c)
			{
				if(c is Transform) return;
				c.destroyed = true;
				c.go.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void CleanUp()
		{
			all.RemoveAll(go => go.destroyed || !go.InScene);
			invokes.RemoveAll(i => i.target.destroyed);
			DropInactiveCoroutines();
		}

		static void ProcessDestroys()
		{
			if(pendingDestroys.Count == 0) return;
			while(pendingDestroys.Count > 0)
			{
				Object[] batch = pendingDestroys.ToArray();
				pendingDestroys.Clear();
				foreach(Object obj in batch) DestroyNow(obj);
			}
			CleanUp();
		}

		static void Load()
		{
			string level = pendingLoad;
			pendingLoad = null;
			foreach(GameObject go in all.ToArray())
				if(go.InScene && go.transform.parentTransform == null && !go.kept) MarkDestroyed(go);
			CleanUp();
			Application.loadedLevelName = level;
			Application.isLoadingLevel = false;
			building = true;
			try
			{
				if(sceneBuilder != null) sceneBuilder(level);
			}
			finally
			{
				building = false;
			}
			foreach(GameObject go in all.ToArray())
				if(go.InScene && go.activeInHierarchy) AwakeObject(go);
			ProcessDestroys();
		}

		// ---- Instantiate ----

		/// <summary>Copies src and its children (with blank components of the same types) under parent.</summary>
		internal static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var dst = new GameObject(src.name);
			dst.tag = src.tag;
			dst.layer = src.layer;
			dst.activeFlag = src.activeFlag;
			map[src] = dst;
			map[src.transform] = dst.transform;
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localScale = src.transform.localScale;
			dst.transform.rotation = src.transform.rotation;
			if(parent != null)
			{
				dst.transform.parentTransform = parent;
				parent.children.Add(dst.transform);
			}
			foreach(Component c in src.components)
			{
				if(c is Transform || c.destroyed) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.go = dst;
				dst.components.Add(nc);
				map[c] = nc;
			}
			foreach(Transform child in src.transform.children)
				CopyTree(child.go, dst.transform, map);
			return dst;
		}

		/// <summary>Copies every instance field of the original components into their copies, with
		/// references into the copied tree pointing at the copies.</summary>
		internal static void CopyFields(Dictionary<Object, Object> map)
		{
			foreach(KeyValuePair<Object, Object> pair in map)
			{
				if(!(pair.Key is Component orig) || orig is Transform) continue;
				var copy = (Component)pair.Value;
				for(Type t = orig.GetType(); t != typeof(Component); t = t.BaseType)
				{
					foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(copy, Remap(f.GetValue(orig), map));
				}
				copy.AfterCopy();
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if(value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if(value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
			{
				var copy = (Array)array.Clone();
				for(int i = 0; i < copy.Length; i++)
				{
					if(copy.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) copy.SetValue(m, i);
				}
				return copy;
			}
			return value;
		}
	}
}
