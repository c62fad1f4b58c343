// Stand-in for the Unity engine (UnityEngine.Transform): plain, lets the game's code run.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> m_Children = new List<Transform>();
		Transform m_Parent;

		Vector3 m_LocalPosition;
		Quaternion m_LocalRotation = Quaternion.identity;
		Vector3 m_LocalScale = Vector3.one;

		internal Transform() { }

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }
		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }
		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 m = Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale);
				return m_Parent == null ? m : m_Parent.localToWorldMatrix * m;
			}
		}
		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		static Vector3 Div(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
		}
		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
			return m_Parent == null ? v : m_Parent.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = m_Parent == null ? p : m_Parent.InverseTransformPoint(p);
			return Div(Quaternion.Inverse(m_LocalRotation) * (v - m_LocalPosition), m_LocalScale);
		}
		public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Inverse(rotation) * direction; }
		public Vector3 InverseTransformVector(Vector3 vector)
		{
			Vector3 v = m_Parent == null ? vector : m_Parent.InverseTransformVector(vector);
			return Div(Quaternion.Inverse(m_LocalRotation) * v, m_LocalScale);
		}

		public void Translate(Vector3 translation) { position += rotation * translation; }
		public void Translate(float x, float y, float z, Space relativeTo)
		{
			var t = new Vector3(x, y, z);
			position += relativeTo == Space.World ? t : rotation * t;
		}
		public void Rotate(Vector3 eulerAngles) { m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulerAngles); }
		public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(d, Vector3.up);
		}

		public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
		public Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
		public int childCount { get { return m_Children.Count; } }
		public int GetChildCount() { return m_Children.Count; }
		public Transform GetChild(int index) { return m_Children[index]; }

		public void SetParent(Transform parent) { SetParent(parent, true); }
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			// Nothing here stops a transform from being parented under itself or one of its own
			// children, which Unity refuses with an error.
			if (ReferenceEquals(parent, m_Parent)) return;
			bool was = gameObject.activeInHierarchy;
			Vector3 p = position, ls = lossyScale;
			Quaternion r = rotation;
			if (m_Parent != null) m_Parent.m_Children.Remove(this);
			m_Parent = parent;
			if (parent != null) parent.m_Children.Add(this);
			if (worldPositionStays)
			{
				position = p;
				rotation = r;
				localScale = parent == null ? ls : Div(ls, parent.lossyScale);
			}
			bool now = gameObject.activeInHierarchy;
			if (was != now && gameObject.m_InScene) EngineLoop.ActiveChanged(gameObject, now);
		}

		public void DetachChildren() { foreach (Transform c in m_Children.ToArray()) c.SetParent(null, true); }

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform found = null;
				foreach (Transform c in t.m_Children) if (c.name == part) { found = c; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }
	}
}
