// Replacement for the NGUI plug-in: NGUITools helpers used by the scripts (sound is not played).
using UnityEngine;

public static class NGUITools
{
	public static float soundVolume = 1f;

	// A copy of prefab as a child of parent, at the parent's origin, on the parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
		return go;
	}

	// Takes a GameObject out of its parent at once (so childCount drops now), then destroys it.
	public static void Destroy(Object obj)
	{
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}

	public static void SetActiveChildren(GameObject go, bool state)
	{
		for (int i = 0; i < go.transform.childCount; i++)
			go.transform.GetChild(i).gameObject.SetActive(state);
	}
}
