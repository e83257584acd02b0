// Replacement for the NGUI plug-in: panels, grids and the draggable (scroll) panel. UIDraggablePanel2, the project's own list on top of it, lives in src.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
	public int depth;
	public Vector4 clipRange;
}

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine;
	public bool sorted;

	// Lays the children out in cells, in child order (or by name when sorted).
	public void Reposition()
	{
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
			children.Add(transform.GetChild(i));
		if (sorted)
			children.Sort(delegate(Transform a, Transform b) { return string.CompareOrdinal(a.name, b.name); });

		int x = 0, y = 0;
		foreach (Transform t in children)
		{
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				y++;
			}
		}
	}
}

public class UIDragPanelContents : MonoBehaviour
{
}

public class UIDraggablePanel : MonoBehaviour
{
	const float ScrollSpeed = 100f;

	public Vector3 scale = new Vector3(0f, 1f, 0f);
	Vector3 startPosition;
	bool started;

	void KeepStart()
	{
		if (started) return;
		startPosition = transform.localPosition;
		started = true;
	}

	// Back to the position the panel had before its first scroll.
	public void ResetPosition()
	{
		KeepStart();
		transform.localPosition = startPosition;
	}

	// A negative delta moves the contents up along the scale axes (as a wheel or a drag would).
	public void Scroll(float delta)
	{
		KeepStart();
		transform.localPosition = transform.localPosition - scale * (delta * ScrollSpeed);
	}
}
