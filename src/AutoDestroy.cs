/*
 * Counts destroyTime down each frame and destroys its object once it goes below zero.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour {
	
	public	float destroyTime;
	
	void Update() {
		destroyTime -= Time.deltaTime;
		if(destroyTime < 0) {
			Destroy(gameObject);
		}
	}
}
