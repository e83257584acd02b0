using UnityEngine;

/// <summary>
/// A pooled world model handed out by GameManager.GetGameObject and given back with
/// DestroyGameObject.
/// </summary>
public class GameObjectBuf
{
	public GameObject obj;

	public GameObjectBuf( GameObject obj )
	{
		this.obj = obj;
	}
}
