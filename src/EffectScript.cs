using UnityEngine;

/// <summary>
/// Added to an object that is going away (the fog of a purified sector): fades it out and
/// destroys it after the given seconds.
/// </summary>
public class EffectScript : MonoBehaviour
{
	public void SetSelfDestroy( int time )
	{
		Destroy( gameObject, time );
	}

	public void SetFade( int time )
	{
		iTween.FadeTo( gameObject, 0.0f, time );
	}
}
