// Stand-in for the Unity engine (UnityEngine): the transform hierarchy, composing local position,
// rotation and scale into world space as Unity does. Not Unity: written from the scripts' calls.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps a parent chain of local position, rotation and scale and composes them recursively: a
	/// world point applies scale, then rotation, then position at each level up to the root, and
	/// the inverse undoes them in reverse order, with a zero scale axis giving 0. Reparenting keeps
	/// the world pose by default, and it reports any change of active-in-hierarchy to Engine.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		Vector3 m_LocalPosition, m_LocalScale = Vector3.one;
		Quaternion m_LocalRotation = Quaternion.identity;
		Vector3? m_EulerHint;
		Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; m_EulerHint = null; } }

		public Vector3 localEulerAngles
		{
			get { return m_EulerHint ?? m_LocalRotation.eulerAngles; }
			set { m_LocalRotation = Quaternion.Euler(value); m_EulerHint = value; }
		}

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
			return m_Parent == null ? local : m_Parent.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = (m_Parent == null ? p : m_Parent.InverseTransformPoint(p)) - m_LocalPosition;
			q = Quaternion.Inverse(m_LocalRotation) * q;
			return new Vector3(Div(q.x, m_LocalScale.x), Div(q.y, m_LocalScale.y), Div(q.z, m_LocalScale.z));
		}

		static float Div(float a, float b) => b == 0f ? 0f : a / b;

		public void Rotate(float x, float y, float z) => localRotation = m_LocalRotation * Quaternion.Euler(x, y, z);

		public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }

		public Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }

		public void SetParent(Transform p) => SetParent(p, true);

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == m_Parent) return;
			// As in Unity, a transform never stands under itself or one of its children.
			for (Transform t = p; t != null; t = t.m_Parent) if (t == this) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool before = gameObject.activeInHierarchy;
			m_Parent?.m_Children.Remove(this);
			m_Parent = p;
			p?.m_Children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			if (before != gameObject.activeInHierarchy) Engine.ActiveChanged(gameObject, !before);
		}

		public int childCount => m_Children.Count;
		public Transform GetChild(int index) => m_Children[index];

		/// <summary>Finds a child by name, or by a "a/b/c" path among children, active or not.</summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.m_Children.Find(c => c.name == part && !c.m_Destroyed);
				if (t == null) return null;
			}
			return t;
		}

		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < m_Children.Count; i++) yield return m_Children[i];
		}
	}

	public class RectTransform : Transform
	{
		public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
	}
}
