// Stand-in for Unity's engine API: Camera (settings kept; rays cast from the camera's pose and field of view).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;

		// The enabled camera on an active GameObject tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType(typeof(Camera)))
					if (c.enabled && c.CompareTag("MainCamera")) return c;
				return null;
			}
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			float fTan = (float)System.Math.Tan(fieldOfView * System.Math.PI / 360.0);
			float fAspect = (float)Screen.width / Screen.height;
			Vector3 dir = new Vector3((2f * position.x / Screen.width - 1f) * fTan * fAspect, (2f * position.y / Screen.height - 1f) * fTan, 1f);
			return new Ray(transform.position, (transform.rotation * dir).normalized);
		}
	}
}
