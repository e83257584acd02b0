using UnityEngine;

public class UIMovingAnimation : MonoBehaviour {
	
	float minusXPosition;			// 패널의 가장 왼쪽 최종 X위치
	
	float speed = 0f;
	float addSpeed = -10f;

	// Use this for initialization
	void Start () 
	{
		// The left stop is one unit, scaled by XConvertRatio, left of the starting position.
		minusXPosition = this.transform.localPosition.x - 1f * GameManager.XConvertRatio;
		addSpeed = addSpeed * GameManager.XConvertRatio;
	}
	
	// Update is called once per frame
	void Update () 
	{		
		if (GameManager.instance == null) {
			return;
		}
		
		// A zero scale is treated as hidden, and the panel does not move.
		if(this.gameObject.transform.localScale == Vector3.zero)
			return;
		
		float deltaTime = Time.deltaTime;
		
		// Debug을 위해 델타타임이 너무 길어지면 강제로 떨구어준다
		if(deltaTime > 0.1f)
			deltaTime = 0.1f;

		transform.localPosition = CalMovePosition(transform.localPosition, deltaTime);
	}
	
	private Vector3 CalMovePosition(Vector3 temp, float deltaTime)
	{
		// Speed decreases each frame, so the panel accelerates leftward. On reaching the stop it
		// is clamped and given a positive speed of 5 × ratio, which makes it bounce back.
		speed += addSpeed * deltaTime;
		
		temp.x += speed * deltaTime;
		if(temp.x < minusXPosition) {
			speed = 5f * GameManager.XConvertRatio;
			temp.x = minusXPosition;
		}
		
		return temp;
	}
}
