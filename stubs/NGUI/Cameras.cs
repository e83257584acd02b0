// Replacement for the NGUI plug-in: UICamera (the current touch and the way the host delivers touches), camera and object drag, viewport size, anchor.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 delta;
	}

	// Set by the host while a touch is down (screen position and its move since the last frame).
	public static MouseOrTouch currentTouch;

	// Whether a touch reaches go: it and its parents are active and no UIButton on it is disabled.
	public static bool IsClickable(GameObject go)
	{
		UIButton button = go.GetComponent<UIButton>();
		return go.activeInHierarchy && (button == null || button.isEnabled);
	}

	// How the host delivers a touch: Notify(go, "OnClick", null), (go, "OnPress", true/false),
	// (go, "OnPressure", null). Objects that are not clickable get nothing.
	public static void Notify(GameObject go, string message, object arg)
	{
		if (go != null && IsClickable(go))
			go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
	}
}

// Pans its camera: a drag moves it opposite to the finger, by the camera's world units per screen pixel times scale.
public class UIDraggableCamera : MonoBehaviour
{
	public Vector2 scale = new Vector2(1f, 1f);

	public void Drag(Vector2 delta)
	{
		float unitsPerPixel = 2f * GetComponent<Camera>().orthographicSize / Screen.height;
		transform.position -= new Vector3(delta.x * scale.x, delta.y * scale.y, 0f) * unitsPerPixel;
	}
}

// On a world object: a drag that starts on it pans the draggable camera.
public class UIDragCamera : MonoBehaviour
{
	public UIDraggableCamera draggableCamera;

	void OnDrag(Vector2 delta)
	{
		if (enabled && draggableCamera != null)
			draggableCamera.Drag(delta);
	}
}

// On a view in the world: a drag that starts on it moves target with the finger, in the main camera's world units.
public class UIDragObject : MonoBehaviour
{
	public Transform target;

	void OnDrag(Vector2 delta)
	{
		if (enabled && target != null)
			target.position += (Vector3)delta * (2f * Camera.main.orthographicSize / Screen.height);
	}
}

// The camera's visible size follows fullSize in proportion: setting fullSize scales the camera's orthographicSize
// by new / last (the scene's own size stays until fullSize changes; a size of 0 or less leaves the camera as it is).
public class UIViewport : MonoBehaviour
{
	float size = 1f, last = 1f;

	public float fullSize
	{
		get { return size; }
		set
		{
			Camera camera = GetComponent<Camera>();
			if (camera != null && value > 0f)
			{
				camera.orthographicSize *= value / last;
				last = value;
			}
			size = value;
		}
	}
}

public class UIAnchor : MonoBehaviour
{
}
