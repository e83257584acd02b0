/*
 * Keeps a destroy time and height, and ComDelegate destroys the owning GameObject.
 */
using UnityEngine;

public class NumberScript : MonoBehaviour {
	
	public float destroyTime = 1.0f;
	public float height = 1.0f;
	
	private void ComDelegate()
	{
		Destroy(gameObject);
	}
}
