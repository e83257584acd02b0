/*
 * Slides ParantPanel and rotates this button together, with bIsTween tracking the open state that
 * both entry points share.
 */
using UnityEngine;

public class GameMenuLeft : MonoBehaviour {

	private  bool  bIsTween = false;
	private Vector3 tVector3;

	public void MenuLeftButton()
	{
		bIsTween = ( bIsTween == true ) ? false : true;
		ParantPanel.GetComponent<TweenPosition>().Play( bIsTween );
		gameObject.GetComponent<TweenRotation>().Play( bIsTween );
		if (bIsTween) {
		  MainUIScript_NGUI.instance.HideTooltip();
		}
	}

	public void MenuLeftButton(bool bIsActive)
	{
		ParantPanel.GetComponent<TweenPosition>().Play( bIsActive );
		gameObject.GetComponent<TweenRotation>().Play( bIsActive );
		// Stores the forced state so the next toggle flips from it.
		bIsTween = bIsActive;
	}

	public GameObject ParantPanel;
}
