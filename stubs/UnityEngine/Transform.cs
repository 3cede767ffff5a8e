// Stand-in for the Unity engine's Transform (UnityEngine): position and rotation, local and world,
// and the hierarchy. There is no scale.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform parentValue;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return parentValue; }
			set
			{
				// Keeps the world pose.
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentValue)
					parentValue.children.Remove(this);
				parentValue = value;
				if (value)
					value.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Transform root { get { return parentValue ? parentValue.root : this; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		/// <summary>
		/// Only direct children with the exact name are found here. Unity's FindChild, like Find,
		/// also follows a path such as a/b.
		/// </summary>
		public Transform FindChild(string name)
		{
			foreach (Transform child in children)
				if (child.name == name)
					return child;
			return null;
		}

		public Vector3 position
		{
			get { return parentValue ? parentValue.position + parentValue.rotation * localPosition : localPosition; }
			set { localPosition = parentValue ? Quaternion.Inverse(parentValue.rotation) * (value - parentValue.position) : value; }
		}

		public Quaternion rotation
		{
			get { return parentValue ? parentValue.rotation * localRotation : localRotation; }
			set { localRotation = parentValue ? Quaternion.Inverse(parentValue.rotation) * value : value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }
		public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		// In local space unless Space.World is given, as in the engine.
		public void Translate(Vector3 translation, Space relativeTo = Space.Self) { position += relativeTo == Space.World ? translation : rotation * translation; }

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
		public Vector3 InverseTransformPoint(Vector3 point) { return Quaternion.Inverse(rotation) * (point - position); }
		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
	}

	public enum Space { World, Self }
}
