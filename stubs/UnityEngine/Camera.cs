// Stand-in for the Unity engine: Camera, with the orthographic screen/world conversions of the scene's cameras.
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 1f;
		public bool orthographic { get; set; } = true;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		static bool Usable(Camera c) { return c.enabled && c.gameObject.activeInHierarchy; }
		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main { get { return allCameras.FirstOrDefault(c => c.CompareTag("MainCamera")); } }
		public static Camera mainCamera { get { return main; } }
		public static Camera[] allCameras
		{
			get { return Engine.objects.SelectMany(g => g.GetComponents<Camera>()).Where(Usable).OrderBy(c => c.depth).ToArray(); }
		}

		/// <summary>Screen x/y in pixels (origin bottom left); z = distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3((v.x / (orthographicSize * aspect) + 1f) * 0.5f * Screen.width, (v.y / orthographicSize + 1f) * 0.5f * Screen.height, v.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			var v = new Vector3((position.x / Screen.width * 2f - 1f) * orthographicSize * aspect, (position.y / Screen.height * 2f - 1f) * orthographicSize, position.z);
			return transform.position + transform.rotation * v;
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), transform.rotation * Vector3.forward);
		}
	}
}
