// Replacement for the NGUI plug-in: widgets (UIWidget, UILabel, UISprite, UISlicedSprite, UITexture), atlas and font; they keep their state, nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	/// <summary>
	/// These are plain fields, so a change only stores the value. NGUI's widget setters also mark
	/// the widget for redrawing.
	/// </summary>
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	public int depth;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UILabel : UIWidget
{
	public string text = "";
	public int fontSize = 16;
	public UIFont font;
	public Font trueTypeFont;
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
}

public class UISlicedSprite : UISprite
{
}

public class UITexture : UIWidget
{
	Material mMaterial;

	public Texture mainTexture;

	public Material material
	{
		get
		{
			if (mMaterial == null) mMaterial = new Material((Shader)null);
			return mMaterial;
		}
		set { mMaterial = value; }
	}
}

public class UISpriteData
{
	public string name;
}

public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	public UISpriteData GetSprite(string name)
	{
		foreach (UISpriteData sprite in spriteList)
			if (sprite.name == name) return sprite;
		return null;
	}
}

public class UIFont : MonoBehaviour
{
}
