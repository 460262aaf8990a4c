// Stand-in for the Unity engine (UnityEngine): objects, components and GameObjects with the plain
// lifetime rules the game's scripts rely on. Not Unity: written from the scripts' calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_Destroyed;
		string m_Name = "";

		public string name
		{
			get { return this is Component c ? c.gameObject.m_Name : m_Name; }
			set { if (this is Component c) c.gameObject.m_Name = value; else m_Name = value; }
		}

		/// <summary>As in Unity, a destroyed object's engine side is gone: reaching it throws.</summary>
		internal void CheckAlive()
		{
			if (m_Destroyed) throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
		}

		static bool IsNull(Object o) => o is null || o.m_Destroyed;
		public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object o) => o is Object u ? this == u : o == null && IsNull(this);
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => m_Destroyed ? "null" : name;

		public static void Destroy(Object obj) => Engine.Destroy(obj, 0f);
		public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj is Component c ? c.gameObject : obj as GameObject;
			if (go != null) go.transform.root.gameObject.m_DontDestroyOnLoad = true;
		}

		public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null, false, Vector3.zero, Quaternion.identity);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false, Vector3.zero, Quaternion.identity);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Instantiate(original, null, true, position, rotation);

		static T Instantiate<T>(T original, Transform parent, bool place, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject source = original is Component c ? c.gameObject : original as GameObject;
			var map = Engine.Clone(source, parent, place, position, rotation);
			return (T)map[original];
		}

		/// <summary>Every loaded, active object of the type (assets and inactive objects are left out).</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = Engine.s_GameObjects.Where(g => g.activeInHierarchy)
				.SelectMany(g => g.m_Components).Where(type.IsInstanceOfType).ToList();
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return (Object[])result;
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;
		public GameObject gameObject { get { CheckAlive(); return m_GameObject; } }
		/// <summary>
		/// Unlike gameObject, this skips the alive check, so a destroyed component still gives its
		/// Transform where Unity throws MissingReferenceException.
		/// </summary>
		public Transform transform => m_GameObject.transform;
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
		public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (this is MonoBehaviour mb && !m_Destroyed && gameObject.activeInHierarchy && mb.m_Awoken && !Engine.Building)
				{
					if (value) Engine.EnableBehaviour(mb); else Engine.Send(mb, "OnDisable");
				}
			}
		}
		public bool isActiveAndEnabled => m_Enabled && !m_Destroyed && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_Started, m_StartQueued;
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public void StopCoroutine(Coroutine routine) => Engine.s_Coroutines.Remove(routine);
		public void StopAllCoroutines() => Engine.s_Coroutines.RemoveAll(c => c.m_Owner == this);
	}

	public class ScriptableObject : Object
	{
		/// <summary>
		/// The instance is made with new and gets no Awake or OnEnable, unlike Unity, which calls
		/// both when it creates a ScriptableObject.
		/// </summary>
		public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true, m_DontDestroyOnLoad, m_IsAsset;
		readonly Transform m_Transform;

		public GameObject() : this("New Game Object") { }

		/// <summary>A RectTransform in the list takes the place of the plain Transform, as in Unity.</summary>
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			m_Transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			Engine.Register(this);
			foreach (Type t in components)
				if (t != typeof(RectTransform)) AddComponent(t);
		}

		public Transform transform => m_Transform;
		public GameObject gameObject => this;
		/// <summary>
		/// Any int is accepted, unlike Unity, which rejects a layer outside 0 to 31 with an error.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string can be set as the tag, unlike Unity, which throws for a tag not defined in
		/// the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool activeSelf => m_ActiveSelf;
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.parent)
					if (!t.gameObject.m_ActiveSelf || t.gameObject.m_IsAsset) return false;
				return !m_Destroyed;
			}
		}

		public void SetActive(bool value)
		{
			if (value == m_ActiveSelf) return;
			bool before = activeInHierarchy;
			m_ActiveSelf = value;
			if (before != activeInHierarchy) Engine.ActiveChanged(this, !before);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components) if (c is T t && !c.m_Destroyed) return t;
			return default(T);
		}

		public T[] GetComponents<T>() => m_Components.Where(c => !c.m_Destroyed).OfType<T>().ToArray();

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T own = includeInactive || activeInHierarchy ? GetComponent<T>() : default(T);
			if (own != null) return own;
			foreach (Transform child in m_Transform)
			{
				T found = child.gameObject.GetComponentInChildren<T>(includeInactive);
				if (found != null) return found;
			}
			return default(T);
		}

		/// <summary>The components of this object and its active descendants.</summary>
		public T[] GetComponentsInChildren<T>()
		{
			if (!activeInHierarchy) return new T[0];
			return GetComponents<T>().Concat(m_Transform.m_Children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = m_Transform; t != null; t = t.parent)
			{
				T found = t.gameObject.GetComponent<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!m_Components.Any(r.m_Type.IsInstanceOfType)) AddComponent(r.m_Type);
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			Engine.ComponentAdded(c);
			return c;
		}

		/// <summary>Calls the named method on every script of this object, whatever its access.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			// A method name that no script has gives no error here, unlike Unity's default, which
			// logs that the message has no receiver.
			foreach (var mb in GetComponents<MonoBehaviour>())
				Engine.Send(mb, methodName, value == null ? null : new[] { value });
		}
	}

	public class MissingReferenceException : Exception { public MissingReferenceException(string message) : base(message) { } }

	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public readonly Type m_Type; public RequireComponent(Type type) { m_Type = type; } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
