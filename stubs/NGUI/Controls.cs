// Replacement for the NGUI plug-in: buttons, button messages, toggle, slider and text input, acting on the touch messages the host sends (see UICamera).
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public Color defaultColor = Color.white;
}

public class UIButton : UIButtonColor
{
	public Color disabledColor = Color.gray;
	// false: UICamera.IsClickable refuses the object, so no touch reaches it.
	public bool isEnabled = true;

	public void UpdateColor(bool shouldBeEnabled, bool immediate)
	{
		UIWidget widget = GetComponentInChildren<UIWidget>();
		if (widget != null) widget.color = shouldBeEnabled ? defaultColor : disabledColor;
	}
}

public class UIImageButton : MonoBehaviour
{
}

// Forwards a touch on its object to target.functionName(this object).
public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick = 0, OnPress = 3, OnRelease = 4, OnPressure = 6 }

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren;

	void OnClick() { Send(Trigger.OnClick); }
	void OnPress(bool isPressed) { Send(isPressed ? Trigger.OnPress : Trigger.OnRelease); }
	// The project's long-press trigger: the host sends OnPressure for a held touch.
	void OnPressure() { Send(Trigger.OnPressure); }

	void Send(Trigger happened)
	{
		if (happened != trigger || !enabled || string.IsNullOrEmpty(functionName)) return;
		SendTo(target != null ? target.transform : transform);
	}

	void SendTo(Transform t)
	{
		t.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		if (!includeChildren) return;
		for (int i = 0; i < t.childCount; i++)
			SendTo(t.GetChild(i));
	}
}

public class UIToggle : MonoBehaviour
{
	public bool value;
	public bool instantTween;

	void OnClick()
	{
		if (enabled) value = !value;
	}
}

public class UISlider : MonoBehaviour
{
	public float value;
}

public class UIInput : MonoBehaviour
{
	public string value = "";
	public GameObject selectOnTab;
	public int characterLimit;
	public GameObject eventReceiver;
	public string functionName;

	// The player typed text and pressed enter: the value becomes the text (cut to characterLimit) and shows
	// in the child label, the receiver (eventReceiver, else this object) gets OnInputChanged(this), then functionName(value).
	public void Submit(string text)
	{
		value = characterLimit > 0 && text.Length > characterLimit ? text.Substring(0, characterLimit) : text;
		UILabel label = GetComponentInChildren<UILabel>();
		if (label != null) label.text = value;
		GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
		receiver.SendMessage("OnInputChanged", this, SendMessageOptions.DontRequireReceiver);
		if (!string.IsNullOrEmpty(functionName))
			receiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
	}
}
