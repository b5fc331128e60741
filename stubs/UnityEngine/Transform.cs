// Stand-in for the engine's Transform: a parent/child hierarchy with positions, rotations and
// scales. World values are the parent's plus the local ones (no matrix maths is needed here).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		private Transform parent_;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent { get { return parent_; } set { SetParent(value); } }
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 world = position;
			parent_?.children.Remove(this);
			parent_ = p;
			p?.children.Add(this);
			if (worldPositionStays) position = world;
		}

		public Transform root { get { return parent_ == null ? this : parent_.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		/// <summary>Finds a child by name or by a path of names ("A/B"), active or not.</summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => !c.gameObject.destroyed && c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public Vector3 position
		{
			get { return parent_ == null ? localPosition : parent_.position + localPosition; }
			set { localPosition = parent_ == null ? value : value - parent_.position; }
		}
		public Quaternion rotation
		{
			get { return parent_ == null ? localRotation : Quaternion.Euler(parent_.rotation.eulerAngles + localRotation.eulerAngles); }
			set { localRotation = parent_ == null ? value : Quaternion.Euler(value.eulerAngles - parent_.rotation.eulerAngles); }
		}
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public void Translate(Vector3 translation) { position += translation; }
		public void Rotate(Vector3 eulers, Space relativeTo) { localEulerAngles = localEulerAngles + eulers; }
		/// <summary>Turns the object about an axis through point, moving its position on the circle.</summary>
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			float rad = angle * Mathf.Deg2Rad * (axis.z >= 0 ? 1 : -1);
			Vector3 d = position - point;
			position = point + new Vector3(d.x * Mathf.Cos(rad) - d.y * Mathf.Sin(rad), d.x * Mathf.Sin(rad) + d.y * Mathf.Cos(rad), d.z);
			Rotate(axis * angle, Space.Self);
		}
	}
}
