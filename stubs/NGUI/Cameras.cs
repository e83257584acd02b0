// Replacement for the NGUI plug-in: UICamera (the current touch and the way the host delivers touches), camera drag and viewport settings, anchor.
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

public class UIDraggableCamera : MonoBehaviour
{
	public Vector2 scale = new Vector2(1f, 1f);
}

public class UIDragCamera : MonoBehaviour
{
	public UIDraggableCamera draggableCamera;
}

public class UIViewport : MonoBehaviour
{
	public float fullSize = 1f;
}

public class UIAnchor : MonoBehaviour
{
}
