// Stand-in for the Unity engine (UnityEngine): the frame loop that calls the scripts' messages,
// coroutines, deferred destruction and scene loading, plus the host API that the example and the
// tests use to register scene builders and step frames. Not Unity: written from the scripts' calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal object m_Wait;
		internal int m_ResumeFrame;
		internal bool m_Done;
	}
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	/// <summary>Engine components whose state moves on with time (animations).</summary>
	internal interface ITicking { void Tick(); }

	/// <summary>The engine's part: what Unity does around the scripts. Public members are the host API.</summary>
	public static class Engine
	{
		internal static readonly List<GameObject> s_GameObjects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<MonoBehaviour> s_StartQueue = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> s_Pending = new List<MonoBehaviour>();
		static readonly List<Object> s_DestroyQueue = new List<Object>();
		static readonly List<KeyValuePair<float, Object>> s_DelayedDestroys = new List<KeyValuePair<float, Object>>();
		static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		internal static readonly List<AsyncOperation> s_Loads = new List<AsyncOperation>();
		static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
		static int s_Suppress;

		/// <summary>Errors logged and exceptions thrown by scripts, as Unity's console would show them.</summary>
		public static readonly List<string> Errors = new List<string>();
		/// <summary>Called with the name of each scene once it is loaded.</summary>
		public static event Action<string> SceneLoaded;
		/// <summary>Seconds per frame; the host runs at 60 frames per second.</summary>
		public static float FrameTime = 1f / 60f;

		internal static bool Building => s_Suppress > 0;

		/// <summary>Registers what a scene holds: the builder creates its objects as Unity would load them.</summary>
		public static void RegisterScene(string name, Action build) => s_Scenes[name] = build;

		/// <summary>
		/// Runs a builder the way Unity loads a scene: objects and fields are set first, then Awake
		/// and OnEnable run for the active ones, and Start before their first Update.
		/// </summary>
		public static void Build(Action build)
		{
			s_Suppress++;
			try { build(); }
			finally { s_Suppress--; }
			Flush();
		}

		/// <summary>Marks a built object as an asset (a prefab): it takes no part in the frame until instantiated.</summary>
		public static GameObject Prefab(GameObject go)
		{
			go.m_IsAsset = true;
			return go;
		}

		/// <summary>Loads a scene at once; a single load first destroys what was not kept with DontDestroyOnLoad.</summary>
		public static void LoadScene(string name, bool additive)
		{
			if (!s_Scenes.TryGetValue(name, out Action build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			if (!additive)
			{
				foreach (GameObject go in s_GameObjects.Where(g => g.transform.parent == null && !g.m_DontDestroyOnLoad && !g.m_IsAsset).ToList())
					DestroyNow(go);
			}
			// The scene is built and SceneLoaded is raised within this call, unlike Unity's
			// SceneManager.LoadScene, which finishes loading the scene in the next frame.
			Build(build);
			SceneLoaded?.Invoke(name);
		}

		/// <summary>Runs one frame: starts, triggers, Update, coroutines, LateUpdate, end of frame, destroys, loads.</summary>
		public static void Step()
		{
			Time.Advance(FrameTime);
			Input.BeginFrame();
			// No FixedUpdate is sent at any point in the frame, unlike Unity, which calls it on
			// its fixed time step before Update.
			RunStarts();
			Physics2D.UpdateTriggers();
			foreach (MonoBehaviour mb in s_Behaviours.ToList())
				if (mb.m_Started && mb.isActiveAndEnabled) Send(mb, "Update");
			foreach (ITicking ticking in Active<ITicking>().ToList()) ticking.Tick();
			RunCoroutines(false);
			foreach (MonoBehaviour mb in s_Behaviours.ToList())
				if (mb.m_Started && mb.isActiveAndEnabled) Send(mb, "LateUpdate");
			RunCoroutines(true);
			foreach (var d in s_DelayedDestroys.Where(d => d.Key <= Time.time).ToList())
			{
				s_DelayedDestroys.Remove(d);
				s_DestroyQueue.Add(d.Value);
			}
			foreach (Object o in s_DestroyQueue.ToList()) DestroyNow(o);
			s_DestroyQueue.Clear();
			foreach (AsyncOperation op in s_Loads.ToList()) op.Tick();
		}

		/// <summary>Runs frames for the given seconds of scaled-free frame time.</summary>
		public static void Run(float seconds)
		{
			for (int n = (int)Math.Round(seconds / FrameTime); n > 0; n--) Step();
		}

		/// <summary>Destroys every object, assets included, and starts the clock, input and errors afresh.</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_GameObjects.Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
			s_GameObjects.Clear();
			s_Behaviours.Clear();
			s_Coroutines.Clear();
			s_StartQueue.Clear();
			s_Pending.Clear();
			s_DestroyQueue.Clear();
			s_DelayedDestroys.Clear();
			s_Loads.Clear();
			Errors.Clear();
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Load();
		}

		internal static void Register(GameObject go) => s_GameObjects.Add(go);

		internal static void ComponentAdded(Component c)
		{
			if (!(c is MonoBehaviour mb)) return;
			s_Behaviours.Add(mb);
			s_Pending.Add(mb);
			if (s_Suppress == 0) Flush();
		}

		static void Flush()
		{
			if (s_Suppress > 0) return;
			var pending = s_Pending.ToList();
			s_Pending.Clear();
			foreach (MonoBehaviour mb in pending)
			{
				if (mb.m_Destroyed || mb.m_Awoken || !mb.gameObject.activeInHierarchy) continue;
				mb.m_Awoken = true;
				Send(mb, "Awake");
				if (mb.enabled && mb.gameObject.activeInHierarchy && !mb.m_Destroyed) EnableBehaviour(mb);
			}
		}

		internal static void EnableBehaviour(MonoBehaviour mb)
		{
			Send(mb, "OnEnable");
			if (!mb.m_Started && !mb.m_StartQueued)
			{
				mb.m_StartQueued = true;
				s_StartQueue.Add(mb);
			}
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (s_Suppress > 0 || go.m_IsAsset) return;
			var affected = new List<GameObject>();
			Collect(go.transform, true, affected);
			foreach (GameObject g in affected)
			{
				foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>())
				{
					if (nowActive)
					{
						if (!g.activeInHierarchy || mb.m_Destroyed) continue;
						if (!mb.m_Awoken)
						{
							mb.m_Awoken = true;
							Send(mb, "Awake");
						}
						if (mb.enabled && g.activeInHierarchy) EnableBehaviour(mb);
					}
					else
					{
						if (mb.m_Awoken && mb.enabled) Send(mb, "OnDisable");
						s_Coroutines.RemoveAll(co => co.m_Owner == mb);
					}
				}
			}
		}

		static void Collect(Transform t, bool isRoot, List<GameObject> into)
		{
			if (!isRoot && !t.gameObject.m_ActiveSelf) return;
			into.Add(t.gameObject);
			foreach (Transform child in t.m_Children.ToList()) Collect(child, false, into);
		}

		static void RunStarts()
		{
			while (s_StartQueue.Count > 0)
			{
				var queue = s_StartQueue.ToList();
				s_StartQueue.Clear();
				foreach (MonoBehaviour mb in queue)
				{
					mb.m_StartQueued = false;
					if (mb.m_Started || !mb.m_Awoken || !mb.isActiveAndEnabled) continue;
					mb.m_Started = true;
					Send(mb, "Start");
				}
			}
		}

		/// <summary>
		/// Calls a message the way Unity does: the method of that name on the object's own class
		/// first, then its bases, whatever its access; only that one. An IEnumerator result runs as a
		/// coroutine. Exceptions are logged, not thrown.
		/// </summary>
		internal static void Send(MonoBehaviour mb, string name, object[] args = null)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, args?.Length ?? 0);
			if (m == null) return;
			try
			{
				object result = m.Invoke(mb, args);
				if (result is IEnumerator routine) StartCoroutine(mb, routine);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException);
			}
		}

		static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			var key = (type, name, argCount);
			if (s_Methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
				if (found != null) break;
			}
			return s_Methods[key] = found;
		}

		internal static void LogException(Exception e)
		{
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { m_Owner = owner };
			co.m_Stack.Push(routine);
			s_Coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			co.m_Wait = null;
			while (co.m_Stack.Count > 0)
			{
				IEnumerator top = co.m_Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					LogException(e);
					more = false;
					co.m_Stack.Clear();
					break;
				}
				if (!more)
				{
					co.m_Stack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested)
				{
					co.m_Stack.Push(nested);
					continue;
				}
				if (current is Coroutine other && other.m_Done) continue;
				if (current is AsyncOperation op && op.isDone) continue;
				co.m_Wait = current is WaitForSeconds w ? (object)(Time.time + w.m_Seconds) : current;
				co.m_ResumeFrame = Time.frameCount + 1;
				return;
			}
			co.m_Done = true;
			s_Coroutines.Remove(co);
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_Coroutines.ToList())
			{
				if (!s_Coroutines.Contains(co) || co.m_Owner.m_Destroyed) continue;
				bool ready;
				switch (co.m_Wait)
				{
					case WaitForEndOfFrame _: ready = endOfFrame; break;
					case float until: ready = !endOfFrame && Time.time >= until - 1e-5f; break;
					case Coroutine other: ready = other.m_Done; break;
					case AsyncOperation op: ready = op.isDone; break;
					default: ready = !endOfFrame && Time.frameCount >= co.m_ResumeFrame; break;
				}
				if (ready) Advance(co);
			}
		}

		internal static void Destroy(Object obj, float t)
		{
			if (!obj) return;
			if (t > 0f) s_DelayedDestroys.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
			else s_DestroyQueue.Add(obj);
		}

		static void DestroyNow(Object obj)
		{
			if (!obj) return;
			// A Transform given here falls to the last branch and is only flagged destroyed, with
			// no error; Unity instead logs an error and leaves the Transform and its object in
			// place.
			if (obj is GameObject go)
			{
				bool active = go.activeInHierarchy;
				var all = new List<GameObject>();
				CollectAll(go.transform, all);
				foreach (GameObject g in all)
					foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>())
						Retire(mb, active && g.activeInHierarchy);
				go.transform.parent?.m_Children.Remove(go.transform);
				foreach (GameObject g in all)
				{
					foreach (Component c in g.m_Components) c.m_Destroyed = true;
					g.m_Destroyed = true;
					s_GameObjects.Remove(g);
				}
			}
			else if (obj is Component c && !(c is Transform))
			{
				if (c is MonoBehaviour mb) Retire(mb, c.gameObject.activeInHierarchy);
				c.m_Destroyed = true;
				c.m_GameObject.m_Components.Remove(c);
			}
			else obj.m_Destroyed = true;
		}

		static void Retire(MonoBehaviour mb, bool active)
		{
			if (mb.m_Awoken && active && mb.enabled) Send(mb, "OnDisable");
			if (mb.m_Awoken) Send(mb, "OnDestroy");
			s_Coroutines.RemoveAll(co => co.m_Owner == mb);
			s_Behaviours.Remove(mb);
			mb.m_Destroyed = true;
		}

		static void CollectAll(Transform t, List<GameObject> into)
		{
			into.Add(t.gameObject);
			foreach (Transform child in t.m_Children) CollectAll(child, into);
		}

		/// <summary>Enabled components of the type on loaded, active objects.</summary>
		internal static IEnumerable<T> Active<T>()
		{
			foreach (GameObject go in s_GameObjects.ToList())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.m_Components)
					if (c is T t && !c.m_Destroyed && (!(c is Behaviour b) || b.enabled)) yield return t;
			}
		}

		// Instantiate: copies a hierarchy with its components and remaps references into the copy.
		internal static Dictionary<Object, Object> Clone(GameObject source, Transform parent, bool place, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			s_Suppress++;
			GameObject root;
			try
			{
				root = CopyTree(source, map);
				foreach (var pair in map.ToList())
					if (pair.Key is Component sc && !(sc is Transform))
						CopyFields(sc, (Component)pair.Value, map);
				root.name = source.name + "(Clone)";
				if (place)
				{
					root.transform.position = position;
					root.transform.rotation = rotation;
				}
				else if (parent != null) root.transform.SetParent(parent, false);
			}
			finally { s_Suppress--; }
			Flush();
			return map;
		}

		static GameObject CopyTree(GameObject s, Dictionary<Object, Object> map)
		{
			var g = new GameObject(s.name) { layer = s.layer, tag = s.tag };
			g.m_ActiveSelf = s.m_ActiveSelf;
			g.transform.localPosition = s.transform.localPosition;
			g.transform.localRotation = s.transform.localRotation;
			g.transform.localScale = s.transform.localScale;
			map[s] = g;
			map[s.transform] = g.transform;
			foreach (Component c in s.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.m_GameObject = g;
				g.m_Components.Add(copy);
				map[c] = copy;
				if (copy is MonoBehaviour mb)
				{
					s_Behaviours.Add(mb);
					s_Pending.Add(mb);
				}
			}
			foreach (Transform child in s.transform.m_Children)
				CopyTree(child.gameObject, map).transform.SetParent(g.transform, false);
			return g;
		}

		static readonly object Skip = new object();

		static void CopyFields(object source, object target, Dictionary<Object, Object> map)
		{
			bool engine = source.GetType().Assembly == typeof(Object).Assembly;
			for (Type t = source.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour)) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool inEngine = t.Assembly == typeof(Object).Assembly;
					if (!inEngine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (Attribute.IsDefined(f, typeof(NonSerializedAttribute)) || f.Name == "m_GameObject" || f.Name == "m_Destroyed") continue;
					object value = CopyValue(f.GetValue(source), map, engine || inEngine);
					if (value != Skip) f.SetValue(target, value);
				}
			}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, bool engine)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
				case string _: return v;
				case ValueType _: return v;
				case Array a:
					var array = (Array)a.Clone();
					for (int i = 0; i < a.Length; i++) array.SetValue(CopyValue(a.GetValue(i), map, engine), i);
					return array;
				case IList list when v.GetType().IsGenericType:
					var copy = (IList)Activator.CreateInstance(v.GetType());
					foreach (object item in list)
					{
						object value = CopyValue(item, map, engine);
						if (value == Skip) return Skip;
						copy.Add(value);
					}
					return copy;
				case IDictionary dict when engine:
					var d = (IDictionary)Activator.CreateInstance(v.GetType());
					foreach (DictionaryEntry e in dict) d[e.Key] = CopyValue(e.Value, map, engine);
					return d;
			}
			if (Attribute.IsDefined(v.GetType(), typeof(SerializableAttribute)) && !(v is Delegate) && !(v is IDictionary))
			{
				object copy = Activator.CreateInstance(v.GetType(), true);
				CopyFields(v, copy, map);
				return copy;
			}
			return engine ? v : Skip;
		}
	}
}
