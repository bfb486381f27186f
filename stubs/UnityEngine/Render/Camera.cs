// Stand-in for UnityEngine.Camera: real screen/world conversions from its transform, fieldOfView and Screen size; no drawing.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);

		public static Camera main
		{
			get
			{
				var go = GameObject.FindGameObjectWithTag("MainCamera");
				return go != null ? go.GetComponent<Camera>() : null;
			}
		}

		public float aspect => (float)Screen.width / Screen.height;

		// Half the view height at depth d in front of the camera.
		float HalfHeight(float depth) => Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * depth;

		// screen.z is the distance in front of the camera (along its forward).
		public Vector3 ScreenToWorldPoint(Vector3 screen)
		{
			float h = HalfHeight(screen.z);
			var local = new Vector3((screen.x / Screen.width * 2f - 1f) * h * aspect, (screen.y / Screen.height * 2f - 1f) * h, screen.z);
			return transform.position + transform.rotation * local;
		}

		// From the near plane, away from the camera through the screen point.
		public Ray ScreenPointToRay(Vector3 screen)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(screen.x, screen.y, nearClipPlane));
			return new Ray(origin, (origin - transform.position).normalized);
		}
	}
}
