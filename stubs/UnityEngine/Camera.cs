// Stand-in for Unity's Camera: the projection settings and ScreenPointToRay for perspective and
// orthographic views (screen pixels from the bottom left). Nothing is rendered.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;

		// The first enabled camera on an active object tagged MainCamera.
		public static Camera main {
			get {
				foreach (GameObject go in Engine.SceneObjects ())
					if (go.tag == "MainCamera" && go.activeInHierarchy)
						foreach (Camera c in go.GetComponents<Camera> ())
							if (c.enabled)
								return c;
				return null;
			}
		}

		public float aspect {
			get { return Screen.width / (float)Screen.height; }
		}

		// The ray starts on the near plane at the pixel; perspective rays leave the camera position
		// through it, orthographic ones go straight forward.
		public Ray ScreenPointToRay (Vector3 position) {
			float x = position.x / Screen.width * 2f - 1f, y = position.y / Screen.height * 2f - 1f;
			float halfHeight = orthographic ? orthographicSize : Mathf.Tan (fieldOfView * 0.5f * Mathf.Deg2Rad) * nearClipPlane;
			Vector3 local = new Vector3 (x * halfHeight * aspect, y * halfHeight, nearClipPlane);
			Quaternion rotation = transform.rotation;
			Vector3 origin = transform.position + rotation * local;
			return new Ray (origin, orthographic ? rotation * Vector3.forward : origin - transform.position);
		}
	}
}
