// Stand-in for Unity's Transform: the hierarchy and local/world position, rotation and scale,
// with Euler angles read back in 0..360 as Unity does.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		private Vector3 localPositionValue;
		private Quaternion localRotationValue = Quaternion.identity;
		private Vector3 localScaleValue = Vector3.one;
		private Transform parentValue;
		internal readonly List<Transform> children = new List<Transform> ();

		public Transform parent {
			get { return parentValue; }
			set { SetParent (value, true); }
		}

		public void SetParent (Transform parent) {
			SetParent (parent, true);
		}

		public void SetParent (Transform parent, bool worldPositionStays) {
			Vector3 position = this.position;
			Quaternion rotation = this.rotation;
			Vector3 scale = lossyScale;
			if ((object)parentValue != null)
				parentValue.children.Remove (this);
			parentValue = parent;
			if ((object)parent != null)
				parent.children.Add (this);
			if (worldPositionStays) {
				this.position = position;
				this.rotation = rotation;
				Vector3 parentScale = parent != null ? parent.lossyScale : Vector3.one;
				localScaleValue = new Vector3 (Div (scale.x, parentScale.x), Div (scale.y, parentScale.y), Div (scale.z, parentScale.z));
			}
			if (gameObject.activeInHierarchy)
				Engine.AwakeTree (gameObject);
		}

		static float Div (float a, float b) {
			return b == 0 ? a : a / b;
		}

		public Transform root {
			get { return parentValue == null ? this : parentValue.root; }
		}

		public IEnumerator GetEnumerator () {
			return children.ToArray ().GetEnumerator ();
		}

		public Vector3 localPosition {
			get { return localPositionValue; }
			set { localPositionValue = value; }
		}

		public Quaternion localRotation {
			get { return localRotationValue; }
			set { localRotationValue = value; }
		}

		public Vector3 localScale {
			get { return localScaleValue; }
			set { localScaleValue = value; }
		}

		public Vector3 lossyScale {
			// Here the parent's lossy scale is multiplied axis by axis and rotations between
			// levels are ignored. Unity derives lossyScale from the world rotation-and-scale
			// matrix, so under a rotated parent with non-uniform scale the two can differ.
			get { return parentValue == null ? localScaleValue : Vector3.Scale (parentValue.lossyScale, localScaleValue); }
		}

		public Vector3 position {
			get { return parentValue == null ? localPositionValue : parentValue.TransformPoint (localPositionValue); }
			set { localPositionValue = parentValue == null ? value : parentValue.InverseTransformPoint (value); }
		}

		public Quaternion rotation {
			get { return parentValue == null ? localRotationValue : parentValue.rotation * localRotationValue; }
			set { localRotationValue = parentValue == null ? value : Quaternion.Inverse (parentValue.rotation) * value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler (value); }
		}

		public Vector3 localEulerAngles {
			get { return localRotationValue.eulerAngles; }
			set { localRotationValue = Quaternion.Euler (value); }
		}

		public Vector3 forward {
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation (value); }
		}

		public Vector3 up {
			get { return rotation * Vector3.up; }
			set { rotation = Quaternion.FromToRotation (Vector3.up, value); }
		}

		public Vector3 TransformPoint (Vector3 point) {
			Vector3 local = localRotationValue * Vector3.Scale (localScaleValue, point) + localPositionValue;
			return parentValue == null ? local : parentValue.TransformPoint (local);
		}

		public Vector3 TransformPoint (float x, float y, float z) {
			return TransformPoint (new Vector3 (x, y, z));
		}

		public Vector3 InverseTransformPoint (Vector3 point) {
			if (parentValue != null)
				point = parentValue.InverseTransformPoint (point);
			Vector3 p = Quaternion.Inverse (localRotationValue) * (point - localPositionValue);
			return new Vector3 (Div (p.x, localScaleValue.x), Div (p.y, localScaleValue.y), Div (p.z, localScaleValue.z));
		}

		public Vector3 TransformDirection (Vector3 direction) {
			return rotation * direction;
		}

		public void Rotate (Vector3 eulers, Space relativeTo = Space.Self) {
			if (relativeTo == Space.Self)
				localRotationValue = localRotationValue * Quaternion.Euler (eulers);
			else
				rotation = Quaternion.Euler (eulers) * rotation;
		}

		public void Rotate (float x, float y, float z, Space relativeTo = Space.Self) {
			Rotate (new Vector3 (x, y, z), relativeTo);
		}

		public void Translate (Vector3 translation, Space relativeTo = Space.Self) {
			if (relativeTo == Space.Self)
				position += TransformDirection (translation);
			else
				position += translation;
		}

		public void Translate (float x, float y, float z, Space relativeTo = Space.Self) {
			Translate (new Vector3 (x, y, z), relativeTo);
		}

		public void LookAt (Transform target) {
			LookAt (target.position, Vector3.up);
		}

		public void LookAt (Transform target, Vector3 worldUp) {
			LookAt (target.position, worldUp);
		}

		public void LookAt (Vector3 worldPosition) {
			LookAt (worldPosition, Vector3.up);
		}

		public void LookAt (Vector3 worldPosition, Vector3 worldUp) {
			Vector3 direction = worldPosition - position;
			if (direction != Vector3.zero)
				rotation = Quaternion.LookRotation (direction, worldUp);
		}
	}
}
