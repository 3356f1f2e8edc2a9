// Plain stand-in for the Unity engine: Transform, the position, rotation, scale and hierarchy of an object.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Local position, rotation and scale under a parent; world values are composed from them.</summary>
	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
		/// <summary>
		/// This stub matches only the names of direct children, so a path such as "a/b" gives null;
		/// Unity's Transform.Find follows slash-separated paths down the hierarchy.
		/// </summary>
		public Transform Find(string n)
		{
			foreach (Transform c in children)
				if (c.name == n) return c;
			return null;
		}

		public void SetParent(Transform newParent) { SetParent(newParent, true); }
		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (newParent == parentTransform)
				return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool was = gameObject.activeInHierarchy;
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null)
				newParent.children.Add(this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
				Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			Engine.ActiveChanged(gameObject, was);
		}
		static float Div(float a, float b) { return b == 0 ? a : a / b; }

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}
		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }
		/// <summary>
		/// This stub has no setter here, while Unity's forward can also be assigned.
		/// </summary>
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parentTransform == null ? local : parentTransform.TransformPoint(local);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentTransform != null)
				p = parentTransform.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
		}
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}
}
