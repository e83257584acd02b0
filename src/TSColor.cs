using UnityEngine;

/// <summary>
/// Label colours: red for a goal or price not met, green for met, blue for a pet's state, normal
/// for plain text.
/// </summary>
public class TSColor
{
	public static Color red = new Color(1f, 0.2f, 0.2f);
	public static Color green = new Color(0.2f, 0.8f, 0.2f);
	public static Color blue = new Color(0.2f, 0.4f, 1f);
	public static Color normal = Color.white;
}
