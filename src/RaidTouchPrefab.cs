/*
 * Enables TweenAlpha after 0.5 seconds and destroys the object one second after Start.
 */
using UnityEngine;

public class RaidTouchPrefab : MonoBehaviour {
	
	void Start () {
		
		Invoke("StartAlpha", 0.5f);
		Destroy(gameObject, 1);
	}
	
	void StartAlpha () {
		GetComponent<TweenAlpha>().enabled = true;
	}
}
