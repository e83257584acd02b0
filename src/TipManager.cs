/*
 * Cycles tips on the main UI: after each interval it shows a random tip, hides it after that tip's
 * exposure time, and waits again. Init loads the timings from tip "0" and enters WAIT. Init must
 * be called after Start, because Start resets the state to NONE.
 */
using UnityEngine;

public class TipManager : MonoBehaviour {
	
	private static TipManager s_instance;	
	public static TipManager instance {
		
		get	{
			if (null == s_instance) {
				
				s_instance = FindObjectOfType (typeof(TipManager)) as TipManager;
				
				if (null == s_instance && BuildVersion.ISVERSION (BuildVersion.VERSION.DevelopmentVersion)) {
					
					Debug.Log ("Fail to get TipManager Instance");
				}
			}
			
			return s_instance;
		}
	}
	
	private long	lCurrentTime	= 0;
	private int		iExposureTime	= 0;
	private int		iIntervalTime	= 0;
	
	private TIP_STATE				tipState;
	
	// Use this for initialization
	void Start () {
		
		tipState = TIP_STATE.NONE;
	}
	
	public void Init()
	{
		T_Tip tip = DB.instance.GetT_Tip("0");
		
		lCurrentTime	= TSUtil.NowMillisecondsTime();
		iExposureTime	= tip.ExposureTime;
		iIntervalTime	= tip.IntervalTime;
		
		tipState = TIP_STATE.WAIT;
	}
	
	// Update is called once per frame
	void Update () {
		
		switch ( tipState ) {
			case TIP_STATE.NONE:
				break;
				
			case TIP_STATE.SHOW:
				if( TSUtil.NowMillisecondsTime() - lCurrentTime > iExposureTime ) {
				
					lCurrentTime = TSUtil.NowMillisecondsTime();
					tipState = TIP_STATE.WAIT;
					MainUIScript_NGUI.instance.HideTip(this.gameObject);
				}
				
				break;
				
			case TIP_STATE.WAIT:
				if( TSUtil.NowMillisecondsTime() - lCurrentTime > iIntervalTime ) {
				
					// These two checks return without resetting the timer, so the wait is tested
					// again every frame until both pass.
					if ( SceneManager.instance.sceneStatus == SCENE_STATUS.INTRO_SCENE) 
					{
						return;
					}
					
					if ( !MyPlayerInfo.IsCompleteQuest(20010) ) 
					{
						return;
					}
					
					// The timer is reset before the tooltip check, so with tooltip 0 the manager
					// stays in WAIT for another full interval.
					lCurrentTime = TSUtil.NowMillisecondsTime();
									
					if ( GameManager.instance.tooltip == 0) 
					{
						return;
					}
					
					tipState = TIP_STATE.SHOW;
					
					// Random.Range on ints excludes the upper bound, so tips with keys "0" through
					// Count-1 must all exist.
					int index = Random.Range( 0, DB.instance.T_TipDictionary.Count );
					
					T_Tip tip = DB.instance.GetT_Tip(index.ToString());
					iExposureTime	= tip.ExposureTime;
					iIntervalTime	= tip.IntervalTime;
					
					MainUIScript_NGUI.instance.ShowTip( StringManager.instance.GetTipString( GetContents(index.ToString()),null) );
				}
				break;
		}
	}
	
	
	public string GetContents(string keyIndex)
	{
		T_Tip tip = DB.instance.GetT_Tip(keyIndex);
		
		switch( GameManager.currentLanguage )
		{
			case LANGUAGE.KOREAN:
				return tip.Korean;
			case LANGUAGE.ENGLISH:
				return tip.English;
			case LANGUAGE.TAIWAN:
				return tip.Taiwan;
			default:
				// Unknown languages fall back to Korean here.
				return tip.Korean;
		}
	}
}
