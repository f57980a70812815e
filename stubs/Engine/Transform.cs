// Stand-in for UnityEngine.Transform (the engine is not here): the parent/child hierarchy with local
// position, rotation and scale; world values are composed through the parents (scale applied
// per axis, as lossyScale). Reparenting into or out of an inactive parent sends OnEnable/OnDisable.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// World position, rotation and scale are computed by walking the m_Parent chain and composing
	/// each ancestor's local values, while the world setters convert a value back through the
	/// parent's inverse. SetParent returns early for the same parent and refuses a parent that is
	/// this transform or one of its descendants. Otherwise it captures the world pose, moves the
	/// transform between the parents' children lists and, when worldPositionStays, restores that
	/// pose. It calls Engine.Refresh only when the object's liveness has changed.
	/// </summary>
	public enum Space { World = 0, Self = 1 }

	public class Transform : Component, IEnumerable
	{
		internal Vector3 m_LocalPosition;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;
		internal Transform m_Parent;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform() { }

		// --- local ---

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }

		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = Quaternion.Normalize(value); } }

		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

		// --- world ---

		public Vector3 position
		{
			get { return (object)m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = (object)m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get
			{
				Quaternion r = m_LocalRotation;
				for (Transform t = m_Parent; (object)t != null; t = t.m_Parent) r = t.m_LocalRotation * r;
				return r;
			}
			set
			{
				Quaternion r = Quaternion.Normalize(value);
				m_LocalRotation = (object)m_Parent == null ? r : Quaternion.Normalize(Quaternion.Inverse(m_Parent.rotation) * r);
			}
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = m_LocalScale;
				for (Transform t = m_Parent; (object)t != null; t = t.m_Parent) s = Vector3.Scale(t.m_LocalScale, s);
				return s;
			}
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 position)
		{
			for (Transform t = this; (object)t != null; t = t.m_Parent)
				position = t.m_LocalPosition + t.m_LocalRotation * Vector3.Scale(t.m_LocalScale, position);
			return position;
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			if ((object)m_Parent != null) position = m_Parent.InverseTransformPoint(position);
			return DivideScale(Quaternion.Inverse(m_LocalRotation) * (position - m_LocalPosition), m_LocalScale);
		}

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

		static Vector3 DivideScale(Vector3 v, Vector3 s)
		{
			return new Vector3(s.x == 0f ? 0f : v.x / s.x, s.y == 0f ? 0f : v.y / s.y, s.z == 0f ? 0f : v.z / s.z);
		}

		// --- moving ---

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.World ? translation : TransformDirection(translation);
		}

		public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }

		public void Rotate(Vector3 eulers, Space relativeTo) { ApplyRotation(Quaternion.Euler(eulers), relativeTo); }

		public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self); }

		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo) { Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo); }

		public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }

		public void Rotate(Vector3 axis, float angle, Space relativeTo) { ApplyRotation(Quaternion.AngleAxis(angle, axis), relativeTo); }

		void ApplyRotation(Quaternion q, Space relativeTo)
		{
			if (relativeTo == Space.Self) localRotation = m_LocalRotation * q;
			else rotation = q * rotation;
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }

		public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }

		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(d, worldUp);
		}

		// --- hierarchy ---

		public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }

		public Transform root
		{
			get
			{
				Transform t = this;
				while ((object)t.m_Parent != null) t = t.m_Parent;
				return t;
			}
		}

		public int childCount { get { return children.Count; } }

		public void SetParent(Transform parent) { SetParent(parent, true); }

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (ReferenceEquals(parent, m_Parent)) return;
			for (Transform t = parent; (object)t != null; t = t.m_Parent)
			{
				if (ReferenceEquals(t, this))
				{
					Debug.LogError("SetParent: '" + name + "' cannot become a child of itself or of its own child");
					return;
				}
			}
			Vector3 p = position, s = lossyScale;
			Quaternion r = rotation;
			bool wasLive = m_GameObject.IsLive;
			if ((object)m_Parent != null) m_Parent.children.Remove(this);
			m_Parent = parent;
			if ((object)parent != null) parent.children.Add(this);
			if (worldPositionStays)
			{
				position = p;
				rotation = r;
				m_LocalScale = (object)parent == null ? s : DivideScale(s, parent.lossyScale);
			}
			if (wasLive != m_GameObject.IsLive) Engine.Refresh(m_GameObject);
		}

		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < children.Count; i++) yield return children[i];
		}
	}
}
