/*
 * Spins the object endlessly about z at constant speed with an iTween loop.
 */
using UnityEngine;

public class TweenSpin : MonoBehaviour 
{
	public float rotateValue = -1;
	public float rotateTime  = 5;
	void Start ()
	{
		iTween.RotateBy(gameObject, iTween.Hash("z",rotateValue, "time",rotateTime, "easeType", iTween.EaseType.linear, "loopType",iTween.LoopType.loop));
	}
}
