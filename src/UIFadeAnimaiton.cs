using UnityEngine;

/// <summary>
/// Punches the scale and fades the object out over time seconds, then destroys it.
/// </summary>
public class UIFadeAnimaiton : MonoBehaviour {
	public float time = 1.0f;
	
	// Use this for initialization
	void Start () {
		iTween.PunchScale(gameObject,Vector3.one,time);
		iTween.FadeTo(gameObject,0,time);
	}
	
	// Update is called once per frame
	void Update () {
		// Counts down the same time the tweens use, so the object is destroyed when the fade ends.
		time -= Time.deltaTime;
		
		if(time < 0)
			Destroy(gameObject);
	}
}
