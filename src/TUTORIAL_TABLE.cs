/*
 * Runs a scripted, step-by-step tutorial from one table that maps each tutorial step to optional
 * start, update and end callbacks plus a continue flag. The static step field ties the three entry
 * points together. TutorialStart records a step and runs its start callback, TutorialUpdate is
 * meant to run once per frame for that step, and TutorialEnd runs its end callback. The step
 * callbacks stage the scene: they move the first character, put the tile under object key 11000
 * into a given production state, place a point mark and show a guide label. Most steps advance by
 * calling MyPlayerInfo.SetNextTutorialStep once their condition holds, and a countdown timer
 * forces that call if a step stalls. Helpers manage one lazily loaded guide label and raise or
 * lower NGUI widget depths for the highlighted controls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class TUTORIAL_TABLE
{
	/// <summary>
	/// Seconds left before TutorialUpdate forces the next step. TutorialStart sets it to 900000,
	/// and a step's start callback may lower it through SetTutorialEndTime.
	/// </summary>
	public static float	timer;
	public static Vector3	prePostion;
	/// <summary>
	/// Current step as the integer value of TUTORIAL_STEP, used directly as the index into
	/// tutorialTable; IsTutorialMode treats 0 as being outside the tutorial.
	/// </summary>
	public static int	step = 0;
	
	/// <summary>
	/// The single guide label. ShowGuideText creates it on first use, and HideGuideText destroys it
	/// and clears this field, so this field never holds more than one.
	/// </summary>
	static GameObject	guideText = null;

	/// <summary>
	/// Entries are looked up by the step's integer value, so each entry's position must match its
	/// TUTORIAL_STEP value; inserting or removing an entry shifts every later step onto the wrong
	/// callbacks. Each entry holds the step, its start, update and end callbacks (null where
	/// unused), a string that is empty for most steps, and the flag IsNextContinue returns.
	/// STEP_3_1 and STEP_3_2 reuse the STEP_2_1 and STEP_2_2 callbacks, so editing those methods
	/// changes both phases.
	/// </summary>
	public static TUTORIAL_DATA[]	tutorialTable = 
	{
		new TUTORIAL_DATA( TUTORIAL_STEP.STEP_INVALID, null, null, null, string.Empty, false ),
			
			new TUTORIAL_DATA( TUTORIAL_STEP.STEP_0_0, new TutorialStartDelegate( STEP_0_0_START ), null, null, "TUTORIAL_0_0", true ),
			new TUTORIAL_DATA( TUTORIAL_STEP.STEP_0_1, new TutorialStartDelegate( STEP_0_1_START ), null, null, string.Empty, true ),
			new TUTORIAL_DATA( TUTORIAL_STEP.STEP_0_2, new TutorialStartDelegate( SHOW_STORY_START ), null, null, "TUTORIAL_0_1", true ),
			new TUTORIAL_DATA( TUTORIAL_STEP.STEP_0_3, new TutorialStartDelegate( STEP_0_3_START ), null, new TutorialEndDelegate( STEP_0_3_END ), string.Empty, false ),

			new TUTORIAL_DATA( TUTORIAL_STEP.STEP_1_0, new TutorialStartDelegate( STEP_1_0_START ), new TutorialUpdateDelegate( STEP_1_0_UPDATE ), new TutorialEndDelegate( STEP_1_0_END ), string.Empty, false ),
			new TUTORIAL_DATA( TUTORIAL_STEP.STEP_1_1, new TutorialStartDelegate( STEP_1_1_START ), new TutorialUpdateDelegate( STEP_1_1_UPDATE ), new TutorialEndDelegate( STEP_1_1_END ), string.Empty, false ),
			new TUTORIAL_DATA( TUTORIAL_STEP.STEP_1_2, new TutorialStartDelegate( STEP_1_2_START ), null, null, string.Empty, true ),
			new TUTORIAL_DATA( TUTORIAL_STEP.STEP_1_3, new TutorialStartDelegate( STEP_1_3_START ), null, null, string.Empty, true ),
			new TUTORIAL_DATA( TUTORIAL_STEP.STEP_1_4, new TutorialStartDelegate( SHOW_STORY_START ), null, null, "TUTORIAL_1_4", false ),
			
			new TUTORIAL_DATA( TUTORIAL_STEP.STEP_2_0, new TutorialStartDelegate( SHOW_STORY_START ), null, null, "TUTORIAL_2_0", true ),		
			new TUTORIAL_DATA( TUTORIAL_STEP.STEP_2_1, new TutorialStartDelegate( STEP_2_1_START ), null, null, string.Empty, true ),		
			new TUTORIAL_DATA( TUTORIAL_STEP.STEP_2_2, new TutorialStartDelegate( STEP_2_2_START ), new TutorialUpdateDelegate( STEP_2_2_UPDATE ), new TutorialEndDelegate( STEP_EMPTY_END ), string.Empty, true ),
			new TUTORIAL_DATA( TUTORIAL_STEP.STEP_2_3, new TutorialStartDelegate( SHOW_STORY_START ), null, null, "TUTORIAL_2_1", true ),
			new TUTORIAL_DATA( TUTORIAL_STEP.STEP_2_4, new TutorialStartDelegate( STEP_2_4_START ), new TutorialUpdateDelegate( STEP_2_4_UPDATE ), null, string.Empty, true ),
			new TUTORIAL_DATA( TUTORIAL_STEP.STEP_2_5, new TutorialStartDelegate( STEP_2_5_START ), new TutorialUpdateDelegate( STEP_2_5_UPDATE ), new TutorialEndDelegate( STEP_2_5_END ), string.Empty, true ),
			new TUTORIAL_DATA( TUTORIAL_STEP.STEP_2_6, new TutorialStartDelegate( SHOW_STORY_START ), null, null, "TUTORIAL_2_2", true ),
			new TUTORIAL_DATA( TUTORIAL_STEP.STEP_2_7, new TutorialStartDelegate( STEP_2_7_START ), new TutorialUpdateDelegate( STEP_2_7_UPDATE ), new TutorialEndDelegate( STEP_2_7_END ), string.Empty, true ),
			new TUTORIAL_DATA( TUTORIAL_STEP.STEP_2_8, new TutorialStartDelegate( STEP_2_8_START ), null, new TutorialEndDelegate( STEP_2_8_END ), string.Empty, false ),
			
			new TUTORIAL_DATA( TUTORIAL_STEP.STEP_3_0, new TutorialStartDelegate( SHOW_STORY_START ), null, null, "TUTORIAL_3_0", true ),
			new TUTORIAL_DATA( TUTORIAL_STEP.STEP_3_1, new TutorialStartDelegate( STEP_2_1_START ), null, null, string.Empty, true ),
			new TUTORIAL_DATA( TUTORIAL_STEP.STEP_3_2, new TutorialStartDelegate( STEP_2_2_START ), new TutorialUpdateDelegate( STEP_2_2_UPDATE ), new TutorialEndDelegate( STEP_EMPTY_END ), string.Empty, true ),
			new TUTORIAL_DATA( TUTORIAL_STEP.STEP_3_3, new TutorialStartDelegate( SHOW_STORY_START ), null, null, "TUTORIAL_3_1", true ),
			new TUTORIAL_DATA( TUTORIAL_STEP.STEP_3_4, new TutorialStartDelegate( STEP_3_4_START ), null, null, string.Empty, true ),

			new TUTORIAL_DATA( TUTORIAL_STEP.STEP_3_5, new TutorialStartDelegate( STEP_3_5_START ), new TutorialUpdateDelegate( STEP_3_5_UPDATE ), new TutorialEndDelegate( STEP_EMPTY_END ), string.Empty, true ),
			new TUTORIAL_DATA( TUTORIAL_STEP.STEP_3_6, new TutorialStartDelegate( STEP_3_6_START ), new TutorialUpdateDelegate( STEP_3_6_UPDATE ), new TutorialEndDelegate( STEP_3_6_END ), string.Empty, false ),

			new TUTORIAL_DATA( TUTORIAL_STEP.STEP_6_1, new TutorialStartDelegate( STEP_6_1_START ), null, null, string.Empty, false ),
			new TUTORIAL_DATA( TUTORIAL_STEP.STEP_7_1, new TutorialStartDelegate( STEP_7_1_START ), null, null, string.Empty, false ),
			new TUTORIAL_DATA( TUTORIAL_STEP.STEP_8_1, new TutorialStartDelegate( STEP_8_1_START ), null, null, string.Empty, false ),
			new TUTORIAL_DATA( TUTORIAL_STEP.STEP_9_1, new TutorialStartDelegate( STEP_9_1_START ), null, null, string.Empty, false ),

		new TUTORIAL_DATA( TUTORIAL_STEP.STEP_FINISH, new TutorialStartDelegate( STEP_FINISH_START ), null, new TutorialEndDelegate( STEP_FINISH_END ), string.Empty, false ),
	};
	
	/// <summary>
	/// Records the new step and runs its start callback. The step is stored before the range check,
	/// so an out-of-range value is still kept, and the same range checks in TutorialUpdate and
	/// TutorialEnd then make those calls do nothing.
	/// </summary>
	public static void TutorialStart( int tutorialStep )
	{
		step = tutorialStep;
		
		if( step < (int)TUTORIAL_STEP.STEP_0_0 || step >= (int)TUTORIAL_STEP.STEP_MAX_EVENT_NUM ) {
			//비정상
			return;
		}

		// Reset the stall timer before the start callback runs. A start callback that calls
		// SetTutorialEndTime can then override this default; STEP_0_1 sets 2 seconds this way.
		timer = 900000;

		if( BuildVersion.ISVERSION( BuildVersionType.DEBUG_BUILD ) == true )
		{
			Debug.Log( "Tutorial Start Step = " + (TUTORIAL_STEP)step );
		}

		if( tutorialTable[ step ].startDel != null )
		{
			tutorialTable[ step ].startDel();
		}
	}
	
	/// <summary>
	/// Per-frame driver: runs the current step's update callback first, then counts the stall timer
	/// down by the frame time.
	/// </summary>
	public static void TutorialUpdate()
	{
		if( step < (int)TUTORIAL_STEP.STEP_0_0 || step >= (int)TUTORIAL_STEP.STEP_MAX_EVENT_NUM ) {
			//비정상
			return;
		}

		// Most entries have a null update, so for them this call only counts the timer down.
		if( tutorialTable[ step ].updateDel != null )
		{
			tutorialTable[ step ].updateDel();
		}

		//time deley를 가지고, step에 갇히지 않도록...
		timer -= Time.deltaTime;
		// Worked example: after STEP_0_1 sets 2.0 seconds, at 60 frames per second deltaTime is
		// about 0.0167. The timer crosses zero after roughly 120 frames and the step is advanced.
		// The timer stays negative until TutorialStart or SetTutorialEndTime sets it again.
		if( timer < 0 )
		{
			MyPlayerInfo.SetNextTutorialStep();
		}
	}
	
	/// <summary>
	/// Runs the current step's end callback. The shared cleanup hides both tutorial panels and both
	/// point marks and makes the UI camera draggable again. It runs only for steps that have an end
	/// callback, so steps with a null end leave those panels and marks as they were.
	/// </summary>
	public static void TutorialEnd()
	{
		if( step < (int)TUTORIAL_STEP.STEP_0_0 || step >= (int)TUTORIAL_STEP.STEP_MAX_EVENT_NUM ) {
			//비정상
			return;
		}

		if( BuildVersion.ISVERSION( BuildVersionType.DEBUG_BUILD ) == true )
		{
			Debug.Log( "Tutorial End Step = " + (TUTORIAL_STEP)step );
		}
		
		if( tutorialTable[ step ].endDel != null )
		{
			UIManagerScript.instance.HidePanel( UI_PANEL.TUTORIAL_PANEL );
			UIManagerScript.instance.HidePanel( UI_PANEL.WORLD_TUTORIAL_PANEL );
			MainUIScript_NGUI.instance.SetActivePointMark1( false );
			MainUIScript_NGUI.instance.SetActivePointMark2( false );
			MainUIScript_NGUI.instance.IsViewUICameraDraggable( true );
			// The step's own end callback runs after the shared cleanup, so anything it shows
			// again stays visible.
			tutorialTable[ step ].endDel();
		}
	}

	/// <summary>
	/// Overrides the stall countdown in seconds; it holds only until the next TutorialStart resets
	/// it.
	/// </summary>
	public static void SetTutorialEndTime( float time )
	{
		timer = time;
	}

	/// <summary>
	/// Reads the flag stored for the current step. Unlike the three entry points, it does not
	/// range-check step, so the caller must hold a step that indexes the table.
	/// </summary>
	public static bool IsNextContinue()
	{
		return tutorialTable[ step ].isContinue;
	}

	/// <summary>
	/// Start callback shared by the story entries in the table, each of which carries a non-empty
	/// string; it only shows the tutorial panel.
	/// </summary>
	public static void SHOW_STORY_START()
	{
		UIManagerScript.instance.ShowPanel( UI_PANEL.TUTORIAL_PANEL );
	}
	
	/// <summary>
	/// End callback for steps whose only cleanup, beyond TutorialEnd's shared part, is removing the
	/// guide label.
	/// </summary>
	public static void STEP_EMPTY_END()
	{
		HideGuideText();
	}	

	/// <summary>
	/// Shows str on the guide label at local position (x, y) under the anchor, with z fixed at 1500
	/// and unit scale. The prefab is loaded only when no label exists, so repeated calls reuse and
	/// move the same label instead of stacking new ones.
	/// </summary>
	public static void ShowGuideText( string str, float x, float y )
	{
		if( guideText == null )
		{
			guideText = GameManager.instance.LoadPrefap( "GUI/GuideText_NGUI" );
		}		
		
		// The label component is read from the cached object on each call, so the prefab must
		// carry a UILabel on its root object.
		UILabel label = guideText.GetComponent< UILabel >() as UILabel;
		
		label.text = str;
		// The label is reparented on every call, before position and scale are set, so
		// localPosition and localScale are taken in the anchor's space.
		label.transform.parent = AndroidManager.Instance.anchor.transform;
		label.transform.localPosition = Variable.GetVector3( x, y, 1500.0f );
		label.transform.localScale = Vector3.one;
		
		if( BuildVersion.ISVERSION( BuildVersionType.DEBUG_BUILD ) == true )
		{
			Debug.Log( "ALRARO:DEV ShowGuideText " + str );
		}
	}
	
	/// <summary>
	/// Default placement (0, -200), used by most steps.
	/// </summary>
	public static void ShowGuideText( string str )
	{
		ShowGuideText( str, 0.0f, -200.0f );
	}
	
	/// <summary>
	/// Destroys the label and clears the field, so the next ShowGuideText loads a fresh one; with
	/// no label shown it only logs in debug builds.
	/// </summary>
	public static void HideGuideText()
	{
		if( guideText != null )
		{
			GameObject.Destroy( guideText );
			guideText = null;
		}

		if( BuildVersion.ISVERSION( BuildVersionType.DEBUG_BUILD ) == true )
		{
			Debug.Log( "ALRARO:DEV HideGuideText" );
		}

	}

	/***********************************************************************************/
	/***********************************(TUTORIAL 0-0)**********************************/
	/***********************************************************************************/
	public static void STEP_0_0_START()
	{
		// Removes every villain and marks all characters as not painful, then pulls the first
		// character forward in IDLE and places it at (9, 52).
		UIManagerScript.instance.ShowPanel( UI_PANEL.TUTORIAL_PANEL );

		SceneManager.instance.villainManager.DeleteVillainAll();
		SceneManager.instance.characterManager.SetAllCharacterPainful( false );
		
		//첫펫 얻는 장면.
		Dictionary<int, Character>.Enumerator characters = SceneManager.instance.characterManager.characterDictionary.GetEnumerator();
		// The first character the dictionary's enumerator yields is taken as the tutorial pet;
		// every later step picks its pet the same way.
		characters.MoveNext();
		Character character = characters.Current.Value;
		// Current.Value is null when the dictionary is empty, and this step checks for it; the
		// later steps that use this pattern assume at least one character exists.
		if( character != null )
		{
			character.PositionZPull( AI_STATE.IDLE );
			character.SetPosition( 9, 52 );
		}
	}
	
	/***********************************************************************************/
	/***********************************(TUTORIAL 0-1)**********************************/
	/***********************************************************************************/
	public static void STEP_0_1_START()
	{			
		// Spawns the tutorial villain, puts the first character into the PAINFUL pose and locks
		// camera dragging. This step has no update or end callback, so the 2-second stall timer
		// set below is what advances it.
		UIManagerScript.instance.ShowPanel( UI_PANEL.WORLD_TUTORIAL_PANEL );		

		SceneManager.instance.villainManager.CreateTutorialVillain();
		
		Dictionary<int, Character>.Enumerator characters = SceneManager.instance.characterManager.characterDictionary.GetEnumerator();
		characters.MoveNext();
		Character character = characters.Current.Value;
		character.PositionZPull( AI_STATE.PAINFUL );

		MainUIScript_NGUI.instance.IsViewUICameraDraggable( false );
		
		SetTutorialEndTime( 2.0f );
	}
	
	/***********************************************************************************/
	/***********************************(TUTORIAL 0-3)**********************************/
	/***********************************************************************************/
	public static void STEP_0_3_START()
	{
		UIManagerScript.instance.ShowPanel( UI_PANEL.WORLD_TUTORIAL_PANEL );
		
		// Villain 1 must exist. The point mark goes 0.5 above its model's top, computed as model y
		// plus the character height.
		Villain villain = SceneManager.instance.villainManager.GetVillain( 1 );
		MainUIScript_NGUI.instance.SetPointMarkWorldToScreenPosition( 
			Variable.GetVector3( villain.petModel.transform.position.x, 
			villain.petModel.transform.position.y + villain.GetCharacterHeight() + 0.5f, 1.0f ) );
		
		MainUIScript_NGUI.instance.IsViewUICameraDraggable( false );
		
		ShowGuideText( DB.instance.GetString( "Tutorial_Guide_0_3" ) );
	}
	
	/// <summary>
	/// Returns the first character from its forward pull into IDLE and removes the point mark and
	/// guide label.
	/// </summary>
	public static void STEP_0_3_END()
	{
		Dictionary<int, Character>.Enumerator characters = SceneManager.instance.characterManager.characterDictionary.GetEnumerator();
		characters.MoveNext();
		Character character = characters.Current.Value;
		character.PositionZReturn( AI_STATE.IDLE );

		MainUIScript_NGUI.instance.SetActivePointMark1( false );
		
		HideGuideText();
	}
	
	
	/***********************************************************************************/
	/***********************************(TUTORIAL 1-0)**********************************/
	/***********************************************************************************/
	public static void STEP_1_0_START()
	{
		// Only turns the point mark on; STEP_1_0_UPDATE positions it every frame.
		MainUIScript_NGUI.instance.SetActivePointMark1( true );
	}
	
	/// <summary>
	/// Looks the quest panel up by name on every frame and advances as soon as the intro quest info
	/// panel becomes inactive. The named objects must exist, because each FindChild result is used
	/// without a null check.
	/// </summary>
	public static void STEP_1_0_UPDATE()
	{		
		GameObject questParent = GameObject.Find( "QuestPanelManager_NGUI(Clone)" );
		GameObject questPanel = questParent.transform.FindChild( "Intro Quest Info Panel" ).gameObject;
		Transform tempTransform = questPanel.transform.FindChild( "Condition1" ).FindChild( "Condition Market" );

		if( questPanel.activeSelf == true )
		{
			Vector3 pointMarkPosition = Variable.GetVector3( tempTransform.position.x, tempTransform.position.y, -710.0f );

			Vector3 screenPosition = AndroidManager.Instance.nguiCamera.WorldToScreenPoint( tempTransform.position );
			// The mark is lifted in screen space by half its own height plus half the Background
			// sprite's height, each divided by the NGUI camera's orthographic size, and the result
			// is converted back to world space. For example, a 60-high mark, a 40-high background
			// and size 1 give a lift of 30 + 20 = 50.
			screenPosition.y += MainUIScript_NGUI.instance.pointMark1.height * 0.5f * ( 1.0f / AndroidManager.Instance.nguiCamera.orthographicSize ) + ( tempTransform.FindChild( "Background" ).GetComponent< UISprite >().height * 0.5f * ( 1.0f / AndroidManager.Instance.nguiCamera.orthographicSize ) );
			MainUIScript_NGUI.instance.pointMark1.transform.position = AndroidManager.Instance.nguiCamera.ScreenToWorldPoint( screenPosition );
		}
		else
		{
			MyPlayerInfo.SetNextTutorialStep();
		}
	}
	
	public static void STEP_1_0_END()
	{
		MainUIScript_NGUI.instance.SetActivePointMark1( false );
	}
	
	
	/***********************************************************************************/
	/***********************************(TUTORIAL 1-1)**********************************/
	/***********************************************************************************/
	public static void STEP_1_1_START()
	{
		// Enables the mark; STEP_1_1_UPDATE moves it.
		MainUIScript_NGUI.instance.SetActivePointMark1( true );
	}
	
	/// <summary>
	/// Uses the same advance-when-hidden rule as STEP_1_0_UPDATE, but on the progress panel. The
	/// mark is placed directly in world space, 0.3 above the target at z -710, with no screen
	/// conversion, and it is re-enabled on every frame while the panel is shown.
	/// </summary>
	public static void STEP_1_1_UPDATE()
	{
		GameObject questParent = GameObject.Find( "QuestPanelManager(Clone)" );
		GameObject questPanel = questParent.transform.FindChild( "Progress Panel" ).gameObject;
		Transform tempTransform = questParent.transform.FindChild( "Progress Panel" ).FindChild( "Condition1" ).FindChild( "Condition Market" );

		if( questPanel.activeSelf == true )
		{
			MainUIScript_NGUI.instance.SetActivePointMark1( true );
			Vector3 pointMarkPosition = Variable.GetVector3( tempTransform.position.x, tempTransform.position.y + 0.3f, -710.0f );
			MainUIScript_NGUI.instance.pointMark1.transform.position = pointMarkPosition;
		}
		else
		{
			MyPlayerInfo.SetNextTutorialStep();
		}
	}
	
	public static void STEP_1_1_END()
	{
		MainUIScript_NGUI.instance.SetActivePointMark1( false );
	}
	
	
	/***********************************************************************************/
	/*********************************(TUTORIAL 1-2)************************************/
	/***********************************************************************************/
	public static void STEP_1_2_START()
	{
		UIManagerScript.instance.ShowPanel( UI_PANEL.TUTORIAL_PANEL, false );
	}
	
	public static void STEP_1_2_END()
	{
	}
	
	
	/***********************************************************************************/
	/***********************************(TUTORIAL 1-3)**********************************/
	/***********************************************************************************/
	public static void STEP_1_3_START()
	{
		UIManagerScript.instance.ShowPanel( UI_PANEL.WORLD_TUTORIAL_PANEL );
	}
	
	
	/***********************************************************************************/
	/***********************************(TUTORIAL 2-1)**********************************/
	/***********************************************************************************/
	public static void STEP_2_1_START()
	{
		// The pet's PET_INFO is fetched before any tile changes so that it can be given full HP
		// and stored at the end.
		Dictionary< int, Character >.Enumerator characters = SceneManager.instance.characterManager.characterDictionary.GetEnumerator();
		characters.MoveNext();
		Character Char = characters.Current.Value;

		PET_INFO pet = MyPlayerInfo.GetPet( Char.sequentialNo );

		UIManagerScript.instance.ShowPanel( UI_PANEL.WORLD_TUTORIAL_PANEL );
		
		//11000의 타일 위치 Empty로 설정. pet 이동.
		TileObject house = SceneManager.instance.worldManager.GetObject( "11000", 0 );
		// The house's deploy record is read after its status is set to EMPTY, but it is saved only
		// after the old-tile cleanup below.
		house.produceStatus = PRODUCE_STATUS.EMPTY;
		DEPLOY_INFO deploy_House = house.GetDEPLOY_INFO();
		
		// If the pet is already working elsewhere, that tile is emptied and the pet is detached. A
		// deploy record built from the old tile with petSeq and cheerUpCnt cleared is also stored.
		// The house's own deploy record is saved afterwards in either case.
		if( Char.IsWorkingPet() == true )
		{
			//펫이 현재 깔려 있다면..
			TileObject oldTileObject = SceneManager.instance.worldManager.GetTileObject( pet.objectno );
			oldTileObject.produceStatus = PRODUCE_STATUS.EMPTY;
			oldTileObject.DetachPet();
			
			DEPLOY_INFO deploy = oldTileObject.GetDEPLOY_INFO();
			deploy.petSeq = 0;
			deploy.cheerUpCnt = 0;
			MyPlayerInfo.AddDeploy( deploy );
		}
		
		MyPlayerInfo.AddDeploy( deploy_House );
				
		// Refresh the house image for its new status and pull the house forward; STEP_2_4_START
		// later clears this pull with PositoinZPull( false ).
		house.ChangeProducingImage();
		house.PositoinZPull( true );
		
		//point mark
		Vector3 housePosition = (Vector3)house.GetObjectMiddlePosition();
		// Centre the camera on the house and place the mark 0.2 above its top. Dragging stays
		// locked until TutorialEnd's shared cleanup turns it back on.
		InputManager.instance.SetCameraPosition( housePosition );
		MainUIScript_NGUI.instance.SetPointMarkWorldToScreenPosition( Variable.GetVector3( housePosition.x, housePosition.y + house.GetObjectHeight() + 0.2f, 1.0f ) );
		MainUIScript_NGUI.instance.IsViewUICameraDraggable( false );

		//펫 멀리 이동.
		Index2 petMoveIndex = house.tileIndex;
		petMoveIndex = GetFarmAwayPosition( petMoveIndex, house.tileSize.x );
		
		Char.SetPosition( petMoveIndex );
		// The pet is placed at the tile GetFarmAwayPosition chose and its AI is set to MOVE_WAIT.
		Char.characterAI.SetAIState( AI_STATE.MOVE_WAIT );	

		//First Insert Tutorial Pet
		pet.pethp = CharacterManager.GetPetMaxHp( pet );
		// The pet is saved with the HP that CharacterManager.GetPetMaxHp reports as its maximum.
		MyPlayerInfo.AddPet( pet );

		SceneManager.instance.characterManager.AllCharacterIconDisable();

		ShowGuideText( DB.instance.GetString( "Tutorial_Guide_2_1" ) );
	}
	
	
	/***********************************************************************************/
	/***********************************(TUTORIAL 2-2)**********************************/
	/***********************************************************************************/
	public static void STEP_2_2_START()
	{
		// Leaves only the first product-list entry clickable by disabling UIButtonMessage on every
		// other grid child; index 0 is skipped.
		GameObject iventoryParent = GameObject.Find( "ProductListPanel_NGUI(Clone)" );

		UIGrid grid = iventoryParent.transform.FindChild( "Panel (ScrollList)" ).FindChild( "UIGrid" ).GetComponent< UIGrid >();		
		for( int i = 0;	i < grid.transform.childCount; i++ )
		{
			if( i != 0)
			{
				UIButtonMessage btnScript = grid.transform.GetChild( i ).GetComponent<UIButtonMessage>();
				btnScript.enabled = false;
			}
		}

		UIManagerScript.instance.ShowPanel( UI_PANEL.TUTORIAL_PANEL, false );
		ShowGuideText( DB.instance.GetString( "Tutorial_Guide_2_2" ) );
	}

  
	/// <summary>
	/// On every frame the house's deploy issue time is set to now. While the product list is open,
	/// the mark tracks item 0's icon and that item's depth is raised; once the list is closed, only
	/// the mark is hidden.
	/// </summary>
	public static void STEP_2_2_UPDATE()
	{
		TileObject obj = SceneManager.instance.worldManager.GetObject( "11000", 0 );
		DEPLOY_INFO di = MyPlayerInfo.GetDeploy( obj.sequentialNo );
		di.issue_DT = TSUtil.NowUnixTime();

		GameObject iventoryParent = GameObject.Find( "ProductListPanel_NGUI(Clone)" );
		if( iventoryParent != null )
		{	
			Transform temp = iventoryParent.transform.FindChild( "Panel (ScrollList)" ).FindChild( "UIGrid" );			
			GameObject tempParent = temp.FindChild( "0" ).gameObject;
			Transform tempTransform = tempParent.transform.FindChild( "Sprite (Item Icon)" );
			
			Vector3 screenPosition = AndroidManager.Instance.nguiCamera.WorldToScreenPoint( tempTransform.position );
			screenPosition.y += MainUIScript_NGUI.instance.pointMark1.height * 0.5f * ( 1.0f / AndroidManager.Instance.nguiCamera.orthographicSize ) + ( tempTransform.GetComponent< UISprite >().height * 0.5f * ( 1.0f / AndroidManager.Instance.nguiCamera.orthographicSize ) );
			MainUIScript_NGUI.instance.pointMark1.transform.position = AndroidManager.Instance.nguiCamera.ScreenToWorldPoint( screenPosition );

			// This call runs on every frame, but TutorialNGUIDepthUp stops once the first widget's
			// depth is above 1200. A widget starting at 100 therefore goes to 600, 1100 and 1600
			// over three frames and then stays there.
			TutorialNGUIDepthUp( tempParent );
		}
		else
		{
			MainUIScript_NGUI.instance.SetActivePointMark1( false );
		}
	}
	
	
	/***********************************************************************************/
	/***********************************(TUTORIAL 2-4)**********************************/
	/***********************************************************************************/
	public static void STEP_2_4_START()
	{
		UIManagerScript.instance.ShowPanel( UI_PANEL.WORLD_TUTORIAL_PANEL );
		
		TileObject house = SceneManager.instance.worldManager.GetObject( "11000", 0 );

		// Zeroes data1 and data2 on quest 20009 and saves the quest.
		QUEST_INFO quest_info = MyPlayerInfo.GetQuest( DB.instance.ConvertToInt32( "20009" ) );
		quest_info.data1 = 0;
		quest_info.data2 = 0;
		MyPlayerInfo.AddQuest( quest_info );
		
		// Clears the house's forward pull before the pet is moved away from it again.
		house.PositoinZPull( false );

		//멀리 이동.
		Index2 petMoveIndex = house.tileIndex;
		petMoveIndex = GetFarmAwayPosition( petMoveIndex, house.tileSize.x );

		Dictionary<int, Character>.Enumerator characters = SceneManager.instance.characterManager.characterDictionary.GetEnumerator();
		characters.MoveNext();
		Character character = characters.Current.Value;
		character.SetPosition( petMoveIndex );
		character.PositionZPull( AI_STATE.MOVE_WAIT );
		
		//point mark
		Vector3 characterPosition = (Vector3)character.petModel.transform.position;
		// The mark goes 0.3 above the pet's head, using the model's own z.
		MainUIScript_NGUI.instance.SetPointMarkWorldToScreenPosition( Variable.GetVector3( characterPosition.x, characterPosition.y + character.GetCharacterHeight() + 0.3f, characterPosition.z ) );
		MainUIScript_NGUI.instance.IsViewUICameraDraggable( false );

		ShowGuideText( DB.instance.GetString( "Tutorial_Guide_2_4" ) );
	}

	/// <summary>
	/// Picks a tile away from a house for the pet. It first tries three tiles further on both axes,
	/// so a house at (10, 10) gives (13, 13). If that tile cannot hold a character, it calls
	/// FindPlaceableCharacterTileUp with distance values 3 through 29 and stops at the first
	/// success.
	/// </summary>
	private static Index2 GetFarmAwayPosition( Index2 petMoveIndex, int tileSizeX )
	{
		if( SceneManager.instance.worldManager.IsPlaceableCharacter( petMoveIndex.x + 3, petMoveIndex.y + 3 ) )
		{
			petMoveIndex.SetIndex( petMoveIndex.x + 3, petMoveIndex.y + 3 );
		}
		else
		{
			for( int i = 3; i < 30; i++ )
			{
				// The out argument replaces petMoveIndex on every call, found or not, so each
				// later attempt starts from the previous call's output. If all 27 calls fail, the
				// method returns whatever the last one wrote.
				if( SceneManager.instance.worldManager.FindPlaceableCharacterTileUp( petMoveIndex, tileSizeX, i, out petMoveIndex ) )
				{
					break;
				}
			}
		}		
		
		return petMoveIndex;
	}	
	
	/// <summary>
	/// Advances once the pet reaches MOVE_IDLE. The check does not return, so the deploy refresh
	/// below still runs on that frame.
	/// </summary>
	public static void STEP_2_4_UPDATE()
	{
		Dictionary<int, Character>.Enumerator characters = SceneManager.instance.characterManager.characterDictionary.GetEnumerator();
		characters.MoveNext();
		Character character = characters.Current.Value;

		if( character.characterAI.currentState == AI_STATE.MOVE_IDLE )
		{
			MyPlayerInfo.SetNextTutorialStep();
		}
		
		TileObject obj = SceneManager.instance.worldManager.GetObject( "11000", 0 );
		DEPLOY_INFO di = MyPlayerInfo.GetDeploy( obj.sequentialNo );

		// The deploy time is refreshed and saved only when it is more than 5 behind now. For
		// example, issue_DT 1000 is refreshed at now 1006 but not at now 1005.
		if( di.issue_DT + 5 < TSUtil.NowUnixTime() )
		{
			di.issue_DT = TSUtil.NowUnixTime();
			MyPlayerInfo.AddDeploy( di );
		}
	}


	/***********************************************************************************/
	/***********************************(TUTORIAL 2-5)**********************************/
	/***********************************************************************************/
	public static void STEP_2_5_START()
	{
		TileObject obj = SceneManager.instance.worldManager.GetObject( "11000", 0 );
		DEPLOY_INFO di = MyPlayerInfo.GetDeploy( obj.sequentialNo );

		// Detaches only when the record still names a pet. The record is then reset to product
		// 99001, started now, with no pet and no cheer-ups, saved, and production is started on
		// the tile.
		if( di.petSeq != 0 )
		{
			obj.DetachPet();
		}
		
		di.productKey = "99001";
		di.issue_DT = TSUtil.NowUnixTime();
		di.petSeq = 0;
		di.cheerUpCnt = 0;
		MyPlayerInfo.AddDeploy( di );

		obj.SetProduction();
		obj.PositoinZPull( true );
		
		UIManagerScript.instance.ShowPanel( UI_PANEL.WORLD_TUTORIAL_PANEL );
		
		Vector3 housePosition = (Vector3)obj.GetObjectMiddlePosition();
		MainUIScript_NGUI.instance.SetPointMarkWorldToScreenPosition( Variable.GetVector3( housePosition.x, housePosition.y + obj.GetObjectHeight() + 0.3f, housePosition.z ) );
		MainUIScript_NGUI.instance.IsViewUICameraDraggable( false );		
		
		ShowGuideText( DB.instance.GetString( "Tutorial_Guide_2_5" ) );
	}
	
	
	/// <summary>
	/// While the pet is in any state other than IDLE, it is kept pulled forward in that state on
	/// every frame. Once it goes IDLE, the tutorial is set back to STEP_2_4 with the second
	/// argument false.
	/// </summary>
	public static void STEP_2_5_UPDATE()
	{
		Dictionary<int, Character>.Enumerator characters = SceneManager.instance.characterManager.characterDictionary.GetEnumerator();
		characters.MoveNext();
		Character character = characters.Current.Value;

		if( character.characterAI.currentState == AI_STATE.IDLE )
		{
			//act 생산 retry를 기다림.
			MyPlayerInfo.SetTutorialStep( (int)TUTORIAL_STEP.STEP_2_4, false );
		}
		else
		{
			character.PositionZPull( character.characterAI.currentState );
		}			
	}

	/// <summary>
	/// Keeps the pet pulled forward in its current state and puts the house into cheer-up wait,
	/// then removes the guide label.
	/// </summary>
	public static void STEP_2_5_END()
	{
		Dictionary<int, Character>.Enumerator characters = SceneManager.instance.characterManager.characterDictionary.GetEnumerator();
		characters.MoveNext();
		Character character = characters.Current.Value;
		character.PositionZPull( character.characterAI.currentState );

		TileObject house = SceneManager.instance.worldManager.GetObject( "11000", 0 );
		house.SetCheerUpWaitState( true );

		HideGuideText();
	}
	
	
	/***********************************************************************************/
	/**********************************(TUTORIAL 2-7)*************************************/
	/***********************************************************************************/
	public static void STEP_2_7_START()
	{
		UIManagerScript.instance.ShowPanel( UI_PANEL.WORLD_TUTORIAL_PANEL );
		
		Dictionary<int, Character>.Enumerator characters = SceneManager.instance.characterManager.characterDictionary.GetEnumerator();
		characters.MoveNext();
		Character character = characters.Current.Value;
		character.PositionZPull( character.characterAI.currentState );
		
		TileObject house = SceneManager.instance.worldManager.GetObject( "11000", 0 );
		house.SetCheerUpWaitState( true );

		Vector3 housePosition = (Vector3)house.GetObjectMiddlePosition();
		MainUIScript_NGUI.instance.SetPointMarkWorldToScreenPosition( Variable.GetVector3( housePosition.x, housePosition.y + house.GetObjectHeight() + 0.3f, housePosition.z ) );
		MainUIScript_NGUI.instance.IsViewUICameraDraggable( false );
		
		ShowGuideText( DB.instance.GetString( "Tutorial_Guide_2_7" ) );
	}
	
	
	/// <summary>
	/// Re-applies cheer-up wait on the house every frame. Under the same more-than-5 rule as
	/// STEP_2_4_UPDATE, it moves both issue_DT and pet_DT to now and saves the record.
	/// </summary>
	public static void STEP_2_7_UPDATE()
	{
		TileObject house = SceneManager.instance.worldManager.GetObject( "11000", 0 );
		house.SetCheerUpWaitState( true );

		DEPLOY_INFO di = MyPlayerInfo.GetDeploy( house.sequentialNo );

		if( di.issue_DT + 5 < TSUtil.NowUnixTime() )
		{
			di.issue_DT = TSUtil.NowUnixTime();
			di.pet_DT = TSUtil.NowUnixTime();
			MyPlayerInfo.AddDeploy( di );
		}
	}
	
	
	/// <summary>
	/// Completes the house's production, then moves the pet away by the same rule as STEP_2_1_START
	/// and sets its AI to MOVE_WAIT.
	/// </summary>
	public static void STEP_2_7_END()
	{
		TileObject house = SceneManager.instance.worldManager.GetObject( "11000", 0 );
		house.SetCompleteProduce();
		
		Index2 petMoveIndex = house.tileIndex;
		petMoveIndex = GetFarmAwayPosition( petMoveIndex, house.tileSize.x );
		
		Dictionary<int, Character>.Enumerator characters = SceneManager.instance.characterManager.characterDictionary.GetEnumerator();
		characters.MoveNext();
		Character character = characters.Current.Value;
		
		character.SetPosition( petMoveIndex );
		character.characterAI.SetAIState( AI_STATE.MOVE_WAIT );	
	}
	
	
	/***********************************************************************************/
	/**********************************(TUTORIAL 2-8)*************************************/
	/***********************************************************************************/
	public static void STEP_2_8_START()
	{
		UIManagerScript.instance.ShowPanel( UI_PANEL.WORLD_TUTORIAL_PANEL );	
		
		TileObject obj = SceneManager.instance.worldManager.GetObject( "11000", 0 );
		obj.PositoinZPull( true );
		
		Vector3 housePosition = (Vector3)obj.GetObjectMiddlePosition();
		MainUIScript_NGUI.instance.SetPointMarkWorldToScreenPosition( Variable.GetVector3( housePosition.x, housePosition.y + obj.GetObjectHeight() + 0.3f, housePosition.z ) );
		MainUIScript_NGUI.instance.IsViewUICameraDraggable( false );
		
		ShowGuideText( DB.instance.GetString( "Tutorial_Guide_2_8" ) );
	}
	
	public static void STEP_2_8_END()
	{
		MainUIScript_NGUI.instance.SetActivePointMark1( false );
		
		Dictionary< int, Character >.Enumerator characters = SceneManager.instance.characterManager.characterDictionary.GetEnumerator();
		characters.MoveNext();
		Character character = characters.Current.Value;
		character.PositionZReturn( AI_STATE.PLAY );
		character.characterAI.SetAIState( AI_STATE.MOVE_WAIT );
		
		HideGuideText();
	}
	
	
	/***********************************************************************************/
	/**********************************(TUTORIAL 3-4)*************************************/
	/***********************************************************************************/
	public static void STEP_3_4_START()
	{
		UIManagerScript.instance.ShowPanel( UI_PANEL.WORLD_TUTORIAL_PANEL );

		// Restarts product 99001 on the house's deploy record with the issue time set to now;
		// unlike STEP_2_5_START, it leaves petSeq and cheerUpCnt as they are.
		TileObject obj = SceneManager.instance.worldManager.GetObject( "11000", 0 );
		DEPLOY_INFO di = MyPlayerInfo.GetDeploy( obj.sequentialNo );
		di.productKey = "99001";
		di.issue_DT = TSUtil.NowUnixTime();
		MyPlayerInfo.AddDeploy( di );
		
		
		obj.SetProduction();		
		obj.PositoinZPull( true );
		
		Vector3 housePosition = (Vector3)obj.GetObjectMiddlePosition();
		MainUIScript_NGUI.instance.SetPointMarkWorldToScreenPosition( Variable.GetVector3( housePosition.x, housePosition.y + obj.GetObjectHeight() + 0.2f, housePosition.z ) );
		MainUIScript_NGUI.instance.IsViewUICameraDraggable( false );
		
		// Reuses the 2_1 guide string.
		ShowGuideText( DB.instance.GetString( "Tutorial_Guide_2_1" ) );
	}
	
	
	/***********************************************************************************/
	/**********************************(TUTORIAL 3-5)*************************************/
	/***********************************************************************************/
	public static void STEP_3_5_START()
	{	
		// Expects the production panel to be open. It scales that panel's tutorial child to one,
		// places the mark over the speed-up button using the same screen-space lift as
		// STEP_1_0_UPDATE (with the button's UISlicedSprite Background), and raises the button's
		// widget depth once.
		GameObject productionPanel = GameObject.Find( "ProductionPanel_NGUI(Clone)" );
		
		Transform tempTransform = productionPanel.transform.FindChild( "TweenPanel" ).FindChild( "Panel (Tutorial)" );
		GameObject btn = productionPanel.transform.FindChild( "TweenPanel" ).FindChild( "Panel (SpeedUp Btn)" ).FindChild( "Button (SpeedUp Btn)" ).gameObject;
		
		tempTransform.localScale = Variable.one();
		
		MainUIScript_NGUI.instance.SetActivePointMark1( true );
		
		Vector3 screenPosition = AndroidManager.Instance.nguiCamera.WorldToScreenPoint( btn.transform.position );
		screenPosition.y += MainUIScript_NGUI.instance.pointMark1.height * 0.5f * ( 1.0f / AndroidManager.Instance.nguiCamera.orthographicSize ) + ( btn.transform.FindChild( "Background" ).GetComponent< UISlicedSprite >().height * 0.5f * ( 1.0f / AndroidManager.Instance.nguiCamera.orthographicSize ) );
		MainUIScript_NGUI.instance.pointMark1.transform.position = AndroidManager.Instance.nguiCamera.ScreenToWorldPoint( screenPosition );
		TutorialNGUIDepthUp( btn );
		
		UIManagerScript.instance.ShowPanel( UI_PANEL.TUTORIAL_PANEL, false );

		// The guide text is centred at (0, 0) here instead of the default (0, -200).
		ShowGuideText( DB.instance.GetString( "Tutorial_Guide_3_5" ), 0.0f, 0.0f );
	}
	
	
	/// <summary>
	/// Sets the house's issue time to now on every frame and keeps the mark over the speed-up
	/// button. The test on btnPanel uses Unity's object truth test, which is false both for a
	/// missing panel and for a destroyed one.
	/// </summary>
	public static void STEP_3_5_UPDATE()
	{
		TileObject obj = SceneManager.instance.worldManager.GetObject( "11000", 0 );
		DEPLOY_INFO di = MyPlayerInfo.GetDeploy( obj.sequentialNo );
		di.issue_DT = TSUtil.NowUnixTime();
		
		GameObject btnPanel = GameObject.Find( "ProductionPanel_NGUI(Clone)" );
		if( btnPanel )
		{
			GameObject btn = btnPanel.transform.FindChild( "TweenPanel" ).FindChild( "Panel (SpeedUp Btn)" ).FindChild( "Button (SpeedUp Btn)" ).gameObject;
			Vector3 screenPosition = AndroidManager.Instance.nguiCamera.WorldToScreenPoint( btn.transform.position );
			screenPosition.y += MainUIScript_NGUI.instance.pointMark1.height * 0.5f * ( 1.0f / AndroidManager.Instance.nguiCamera.orthographicSize ) + ( btn.transform.FindChild( "Background" ).GetComponent< UISlicedSprite >().height * 0.5f * ( 1.0f / AndroidManager.Instance.nguiCamera.orthographicSize ) );
			MainUIScript_NGUI.instance.pointMark1.transform.position = AndroidManager.Instance.nguiCamera.ScreenToWorldPoint( screenPosition );
		}
		else
		{
			MainUIScript_NGUI.instance.SetActivePointMark1( false );
		}
	}
	
	
	/***********************************************************************************/
	/**********************************(TUTORIAL 3-6)*************************************/
	/***********************************************************************************/
	public static void STEP_3_6_START()
	{
		// Hides the tutorial panel before showing the world tutorial panel, and reuses the 2_8
		// guide string at the default position, passed explicitly.
		UIManagerScript.instance.HidePanel( UI_PANEL.TUTORIAL_PANEL );
		UIManagerScript.instance.ShowPanel( UI_PANEL.WORLD_TUTORIAL_PANEL );
		
		TileObject house = SceneManager.instance.worldManager.GetObject( "11000", 0 );
		house.PositoinZPull( true );

		Vector3 housePosition = (Vector3)house.GetObjectMiddlePosition();
		MainUIScript_NGUI.instance.SetPointMarkWorldToScreenPosition( Variable.GetVector3( housePosition.x, housePosition.y + house.GetObjectHeight() + 0.3f, housePosition.z ) );
		MainUIScript_NGUI.instance.IsViewUICameraDraggable( false );
		
		ShowGuideText( DB.instance.GetString( "Tutorial_Guide_2_8" ), 0.0f, -200.0f );
	}
	
	
	/// <summary>
	/// Keeps the house pulled forward on every frame until STEP_3_6_END releases it.
	/// </summary>
	public static void STEP_3_6_UPDATE()
	{
		TileObject house = SceneManager.instance.worldManager.GetObject( "11000", 0 );
		house.PositoinZPull( true );
	}
	
	/// <summary>
	/// Releases the house, shows the world icons again, returns the pet into PLAY and removes the
	/// guide label.
	/// </summary>
	public static void STEP_3_6_END()
	{
		TileObject house = SceneManager.instance.worldManager.GetObject( "11000", 0 );
		house.PositoinZPull( false );

		WorldUIScript.instance.ShowIcon();
		
		
		Dictionary< int, Character >.Enumerator characters = SceneManager.instance.characterManager.characterDictionary.GetEnumerator();
		characters.MoveNext();
		Character character = characters.Current.Value;
		character.PositionZReturn( AI_STATE.PLAY );
		
		HideGuideText();
	}
	
	/***********************************************************************************/
	/**********************************(TUTORIAL 6-1)*************************************/
	/***********************************************************************************/
	public static void STEP_6_1_START()
	{
		// Sets the first pet's HP to 0, saves it and shows the LOVE_NEED icon. It then advances at
		// once, so this step finishes inside its own start callback.
		Dictionary< int, Character >.Enumerator characters = SceneManager.instance.characterManager.characterDictionary.GetEnumerator();
		characters.MoveNext();
		Character character = characters.Current.Value;
		
		PET_INFO pet = MyPlayerInfo.GetPet( character.sequentialNo );
		pet.pethp = 0;
		MyPlayerInfo.AddPet( pet );
		
		character.ChangeIconStatus( CharacterIconStatus.LOVE_NEED );
		
		MyPlayerInfo.SetNextTutorialStep();
	}
	
	
	/***********************************************************************************/
	/**********************************(TUTORIAL 7-1)*************************************/
	/***********************************************************************************/
	public static void STEP_7_1_START()
	{
		// Grants item 88004 in EggPieceMixCount copies, with 2 as the first argument of each
		// inventory call.
		T_Item itemdata = DB.instance.GetT_Item( "88004" );
	
		// On success, the count is updated only while the held count of this item is under 20. On
		// failure, quest 21001 gets status 2, the quest list is shown and the receive-full popup
		// opens. The step advances in both cases.
		if(MyPlayerInfo.AddInventoryItem( 2, itemdata, itemdata.EggPieceMixCount ))
		{
			if( MyPlayerInfo.GetInventoryItemCnt( 2, itemdata.KeyIndex ) < 20 )
			{
				MyPlayerInfo.UpdateInventoryItemCnt( 2, itemdata, itemdata.EggPieceMixCount );
			}
		}
		else
		{
			 QUEST_INFO qi = MyPlayerInfo.GetQuest(21001);
			 qi.questStatus = 2; // fail.
			MainUIScript_NGUI.instance.ShowQuestList();
			PopupManager.instance.ShowPopup( POPUP_TYPE.RECEIVE_FULL );
		}
		
		MyPlayerInfo.SetNextTutorialStep();
	}
	
	
	/***********************************************************************************/
	/**********************************(TUTORIAL 8-1)*************************************/
	/***********************************************************************************/
	public static void STEP_8_1_START()
	{
		// Follows the same grant-or-fail flow as STEP_7_1 for one copy of item 88205 and quest
		// 21004, but updates the count without the under-20 check.
		T_Item itemdata = DB.instance.GetT_Item("88205");
		
		if(MyPlayerInfo.AddInventoryItem(2, itemdata, 1))
		{
			MyPlayerInfo.UpdateInventoryItemCnt(2, itemdata, 1);
		}
		else
		{
			 QUEST_INFO qi = MyPlayerInfo.GetQuest(21004);
			 qi.questStatus = 2; // fail.
			MainUIScript_NGUI.instance.ShowQuestList();
			PopupManager.instance.ShowPopup( POPUP_TYPE.RECEIVE_FULL );
		}
		MyPlayerInfo.SetNextTutorialStep();
	}
	
	
	/***********************************************************************************/
	/**********************************(TUTORIAL 9-1)*************************************/
	/***********************************************************************************/
	public static void STEP_9_1_START()
	{
		// Pass-through step that advances as soon as it starts.
		MyPlayerInfo.SetNextTutorialStep();
	}

	/***********************************************************************************/
	/**********************************(TUTORIAL FINISH)*************************************/
	/***********************************************************************************/
	public static void STEP_FINISH_START()
	{
	}
	
	/// <summary>
	/// The body is empty, but the entry's non-null end callback is what makes TutorialEnd run its
	/// shared panel and point-mark cleanup for the finish step, as long as that step passes the
	/// range check.
	/// </summary>
	public static void STEP_FINISH_END()
	{
	}
	
	/***********************************************************************************/
	/**********************************(TUTORIAL UTIL)*************************************/
	/***********************************************************************************/
	public static void TutorialFinishCheck( TUTORIAL_STEP tutorialStep )
	{
		// Advances only when the tutorial is at exactly the given step, so a completion signal for
		// any other step, earlier or later, is ignored.
		if( step == (int)tutorialStep )
		{
			MyPlayerInfo.SetNextTutorialStep();

			if( BuildVersion.ISVERSION( BuildVersionType.DEBUG_BUILD ) == true )
			{
				Debug.Log( "ALRARO:DEV TutorialFinishCheck() " + tutorialStep );
			}
		}
	}
	
	/// <summary>
	/// Only step 0 counts as outside the tutorial; any other value returns true, including one the
	/// range checks reject.
	/// </summary>
	public static bool IsTutorialMode()
	{
		if( step == 0 )
		{
			return false;
		}
	
		return true;
	}

	public static bool IsTutorialStep( TUTORIAL_STEP tutorialStep )
	{
		if( step == (int)tutorialStep )
		{
			return true;
		}

		return false;
	}


	/// <summary>
	/// Adds 500 to the depth of every UIWidget under obj, unless the first widget found already has
	/// a depth above 1200; the guard looks only at widgets[0]. With no widgets, the guard is
	/// skipped, the debug log still runs and the loop does nothing.
	/// </summary>
	public static void TutorialNGUIDepthUp( GameObject obj )
	{
		UIWidget[] widgets = obj.GetComponentsInChildren< UIWidget >();
			
		if( widgets.Length > 0 )
		{
			if( widgets[ 0 ].depth > 1200 )
			{
				return;
			}
		}
		
		if( BuildVersion.ISVERSION( BuildVersionType.DEBUG_BUILD ) == true )
		{
			Debug.Log( "TutorialNGUIDepthUp >>>>>>>>>>>>>>>>>>>>>" );
		}
		for( int i = 0; i < widgets.Length; ++i )
		{
			int depth = widgets[ i ].depth + 500;
			widgets[ i ].depth = (int)depth;
		}
	}
	
	/// <summary>
	/// Inverse of TutorialNGUIDepthUp: subtracts 500 from every widget unless the first one is
	/// already below 1200, so 1300 becomes 800. A first depth of exactly 1200 passes the guard in
	/// both methods, so either call changes it.
	/// </summary>
	public static void TutorialNGUIDepthDown( GameObject obj )
	{
		UIWidget[] widgets = obj.GetComponentsInChildren< UIWidget >();
		if( widgets.Length > 0 )
		{
			if( widgets[ 0 ].depth < 1200 )
			{
				return;
			}
		}

		if( BuildVersion.ISVERSION( BuildVersionType.DEBUG_BUILD ) == true )
		{
			Debug.Log( "TutorialNGUIDepthDown >>>>>>>>>>>>>>>>>>>>>" );
		}
		for( int i = 0; i < widgets.Length; ++i )
		{
			
			int depth = widgets[ i ].depth - 500;
			widgets[ i ].depth = (int)depth;
		}
	}
	
	
	
	/// <summary>
	/// Lowers the two controls the tutorial raises, product-list item 0 and the speed-up button,
	/// when their panels are present under UI Root (2D)/Camera/Anchor. The root, camera and anchor
	/// must exist; the two parent panels are found with FindChild and skipped when null.
	/// </summary>
	public static void CheckNGUIDepth()
	{
		GameObject nguiRoot = GameObject.Find( "UI Root (2D)" ).gameObject;
		Transform nguiAnchor = nguiRoot.transform.FindChild( "Camera" ).FindChild( "Anchor" );
		
		Transform iventoryParent = nguiAnchor.FindChild( "ProductListPanel_NGUI(Clone)" );
		if( iventoryParent != null )
		{	
			GameObject tempParent = iventoryParent.FindChild( "Panel (ScrollList)" ).FindChild( "UIGrid" ).FindChild( "0" ).gameObject;
			TutorialNGUIDepthDown( tempParent );
		}

		Transform productionParent = nguiAnchor.FindChild( "ProductionPanel_NGUI(Clone)" );
		if( productionParent != null )
		{	
			GameObject tempParent = productionParent.FindChild( "TweenPanel" ).FindChild( "Panel (SpeedUp Btn)" ).FindChild( "Button (SpeedUp Btn)" ).gameObject;
			TutorialNGUIDepthDown( tempParent );
		}		
	}
}
