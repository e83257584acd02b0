using UnityEngine;

// The project's own list panel: Init makes (or reuses, while TemplatePrefab stays the same) one row per item
// from TemplatePrefab under the panel's grid and hands each row to the callback with its index.
public class UIDraggablePanel2 : UIDraggablePanel
{
	public delegate void ChangeIndexDelegate(UIListItem item, int index);

	public GameObject TemplatePrefab;
	public int ItemCount;
	GameObject rowsTemplate;

	public void Init(int count, ChangeIndexDelegate callback)
	{
		Transform rows = Rows();
		if (TemplatePrefab != rowsTemplate)
		{
			while (rows.childCount > 0)
				NGUITools.Destroy(rows.GetChild(0).gameObject);
			rowsTemplate = TemplatePrefab;
		}
		for (int i = 0; i < count; i++)
		{
			GameObject row = i < rows.childCount ? rows.GetChild(i).gameObject : NGUITools.AddChild(rows.gameObject, TemplatePrefab);
			row.SetActive(true);
			UIListItem item = new UIListItem();
			item.Index = i;
			item.Target = row;
			callback(item, i);
		}
		for (int i = count; i < rows.childCount; i++)
			rows.GetChild(i).gameObject.SetActive(false);
	}

	// Lays the rows out again and keeps the scroll position.
	public void UpdateCurrentPosition()
	{
		UIGrid grid = GetComponentInChildren<UIGrid>();
		if (grid != null) grid.Reposition();
	}

	Transform Rows()
	{
		UIGrid grid = GetComponentInChildren<UIGrid>();
		return grid != null ? grid.transform : transform;
	}
}
