/*
 * In edit mode, setting swit assigns d_font as the TrueType font of every child UILabel, inactive
 * ones included, then clears swit.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Replace_Font : MonoBehaviour {

	public bool swit;
	public GameObject prefab;

	public Font d_font;
	public Material d_mate;
	public Texture2D d_tex;

	public UIFont d_uifont;
	public int font_size;

	void Update ()
	{
		if( swit == false ) return;

		UILabel[] labels = gameObject.GetComponentsInChildren<UILabel>(true);
		int cnt = 0;
		foreach( UILabel l in labels )
		{
			UIFont font = l.font;
			l.trueTypeFont = d_font;
			swit = false;
		}
	}

}
