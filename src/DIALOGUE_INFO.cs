/*
 * Holds one dialogue entry's direction, pet name, look, emoticon and content.
 */
using UnityEngine;

public class DIALOGUE_INFO
{
	public int direction;
	public string petName;
	public string petLook;
	public string emoticon;
	public string content;
}
