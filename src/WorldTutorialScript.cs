/*
 * Moves this object's parent under the scene object named WorldPanel.
 */
using UnityEngine;

public class WorldTutorialScript : MonoBehaviour 
{
	public UIPanel worldTutoPanel;

	void Start()
	{
		gameObject.transform.parent.parent = GameObject.Find("WorldPanel").transform;
	}
}
