/*
 * Drives one pet on the tile map. SetObjectData loads its model, shadow, input components and a
 * per-pet table of event animations, and a per-frame Update advances the current clip, fires its
 * timed sound and effect events, and steps the pet from tile to tile as CharacterAI decides.
 * ChangeAI is the common transition step: the AI picks a state, PlayAiAnimation starts the
 * matching clip, and the speech bubble is shown or cleared. Picking up and dropping with the
 * pointer goes through SelectMovingMode and SelectMove, which keep petWorldPosition, tileIndex and
 * the placeable marks in step. The bubble's status decides what a tap does in CheckTouchEvent,
 * which writes back to the player's stored pet, inventory, money and quest records.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Not a MonoBehaviour, so Update runs only when its owner calls it. The scene objects it creates
/// (model, shadow, marks, bubble, effects) are destroyed through Free and the matching Destroy or
/// Show methods.
/// </summary>
public class Character 
{	
	// 캐릭터 생성자
	public int sequentialNo = -10000;
	
	public Character()
	{
	}
	
	/// <summary>
	/// Backing flag for IsHaveGameMoney; CheckTouchEvent clears it after paying out the COLLY
	/// bubble.
	/// </summary>
	public bool GameMoney
	{
		get{ return gameMoney; }
		set{ gameMoney = value; }
	}
	
	/// <summary>
	/// Number of fields Animation_Ref0 through Animation_Ref14 that SetObjectData reads by
	/// reflection.
	/// </summary>
	public const int EVENT_ANIMATION_COUNT	= 15;
	public const int EVENT_EFFECT_COUNT		= 2;	// 1..2
	/// <summary>
	/// Added to z in TransPos so the shadow sits just behind the model, and reused in UpdateIconPos
	/// as the gap between head and bubble.
	/// </summary>
	public const float SHADOW_Z_DIFF                = 0.2f;

	public T_Pet			petData;
	/// <summary>
	/// Current tile. During a walk it already holds the destination while MoveUpdate is still
	/// sliding the model there.
	/// </summary>
	public Index2			tileIndex;
	/// <summary>
	/// Stored from SetObjectData's rotate argument; facing itself is set through the sign of the
	/// model's localScale.x.
	/// </summary>
	public bool				isRotate			= false;
	
	public GameObject		petModel			= null;
	/// <summary>
	/// Maps an animation nick such as "idle" or "run" to its event data. It is rebuilt in
	/// SetObjectData, and a nick missing here makes GetEventAnimation return null.
	/// </summary>
	public Dictionary<string,T_EventAnimation> animationDictionary  
									= new Dictionary<string,T_EventAnimation>();
	/// <summary>
	/// Nick of the playing clip. Empty means nothing has started, which Update and
	/// CheckAnimationEvent treat as a reason to skip.
	/// </summary>
	public string			CurrAniname			= string.Empty;
	/// <summary>
	/// Set to 95% of the clip length, so a clip counts as finished slightly early; a 2.0 s clip
	/// ends at 1.9 s.
	/// </summary>
	public float			AnimationLength		= 0;
	/// <summary>
	/// Seconds since PlayAnimation started the clip, compared with event start times and
	/// AnimationLength.
	/// </summary>
	public float			CurrentTime			= 0;
	
	/// <summary>
	/// Set by StopAnimation and cleared by PlayAnimation(); while it is true, Update only refreshes
	/// the bubble.
	/// </summary>
	public bool				IsStopAnimation		= false;
	
	/// <summary>
	/// World offset from the previous tile centre to the next one. Zero means no step is in
	/// progress, which is Update's cue to ask the AI for the next move.
	/// </summary>
	protected Vector3		moveDirection       = Vector3.zero;
	/// <summary>
	/// Point the pet is dragged to while held, and its landing point once dropped; the MOVE_DOWN
	/// branch of Update lowers the model to this y.
	/// </summary>
	protected Vector3 		petWorldPosition    = Vector3.zero;
				
	public CharacterAI		characterAI			=new CharacterAI();
	/// <summary>
	/// Quest keys offered by this pet. A non-empty list makes IsHaveQuest true, and
	/// GetQuestCharacter handles the first entry.
	/// </summary>
	public List<int>		questList			=new List<int>();
	
	public GameObject  		placeableMarkOk		= null;
	public GameObject   		placeableMarkNo		= null;
		
	/// <summary>
	/// Kind of bubble shown; NONE means no bubble object exists. ChangeIconStatus lets a request
	/// replace it only when the request has a lower enum value.
	/// </summary>
	public CharacterIconStatus	iconStatus			= CharacterIconStatus.NONE;
	public UIButton	    characterIcon			= null;
	public EnergeBarStatus		energeBarStatus		= EnergeBarStatus.NONE;
	public UISlider 		energeBar			= null;
	/// <summary>
	/// Countdown in seconds run by UpdateIconPos; when it drops below zero, CheckPetIconVisible
	/// picks the bubble again.
	/// </summary>
	public float 			iconResetTime		= 0f;
	public bool 			useIconTimer		= false;
	public GameObject		characterShadow		= null;
	public GameObject		cheerUpMark			= null;
	public GameObject		powerUpEff			= null;

	/// <summary>
	/// Effects parented to the model by the event code. ClearAttachEvent destroys them when a new
	/// clip starts and in Free.
	/// </summary>
	public GameObject		attachEffect1		= null;
	public GameObject		attachEffect2		= null;	

	/// <summary>
	/// Set by UpdateGiftTime when the gift timer reaches 100%, and cleared only after the gift is
	/// collected successfully in CheckTouchEvent.
	/// </summary>
	private bool			gift				= false;
	private bool			gameMoney			= false;
		
	/// <summary>
	/// File names of events already fired in the current clip, so each sound or effect plays once
	/// per clip; PlayAnimation(nick) empties it. Because entries are file names, two slots that use
	/// the same file in one clip fire only once.
	/// </summary>
	private List<string>	ActEvents			= new List<string>();
	
	/// <summary>
	/// Free-AI result from the previous ChangeAI, so the bubble is rechecked only on the change
	/// from busy to free.
	/// </summary>
	private bool			isOldFreeAI			= true;
	
	/// <summary>
	/// Bubble scales picked in Update; the version with -1 on x cancels a mirrored parent so the
	/// bubble is not drawn flipped.
	/// </summary>
	private Vector3 		IconScale			= new Vector3(1,1,1);
	private Vector3 		IconScale2			= new Vector3(-1,1,1);
	
	/// <summary>
	/// Per-frame step. The bubble and energy bar update first, so they keep following the pet even
	/// while animation is stopped. Then the clip clock advances and timed events fire. In the
	/// character tool's test mode clips only chain and the AI is skipped. Otherwise walking states
	/// move one tile at a time, MOVE_DOWN lowers a dropped pet, and when a clip runs out walking
	/// states chain to the next clip while other states let the AI choose.
	/// </summary>
	public void Update()
	{
		UpdateIconPos();
		
		UpdateEnergeBar();
		
		// update here
		if( IsStopAnimation == true )
			return;
		
		// No clip has started yet, for example before SetObjectData, so there is no nick to look
		// up events for.
		if( CurrAniname.Length == 0 )
			return;
		
		CurrentTime += Time.deltaTime;
		
		
		CheckAnimationEvent();
		
		if( CharacterTool.instance.isTestCharacter )
		{
			if( CharacterTool.instance.isMultiple)
			{
				if( CurrentTime >= AnimationLength)
				{
					PlayNextAnimation();
				}
				
			}
			return;
		}
		
		

		// AI 동작
		if( characterAI.currentState < AI_STATE.MOVE_IDLE )
		{
			// A new step is chosen only after MoveUpdate has finished the previous one by zeroing
			// moveDirection.
			if( moveDirection == Vector3.zero )
			{	
				ChangeAI();
				
				// ChangeAI may have switched to a non-walking state, so the check is made again
				// before stepping.
				if( characterAI.currentState < AI_STATE.MOVE_IDLE )
				{
					// Direction picks the neighbouring tile, and the sign of the model's x scale
					// sets its facing: LEFT and DOWN use +1, RIGHT and UP use -1. If MoveOneTile
					// refuses the tile, moveDirection stays zero and only the facing changes.
					switch( characterAI.direction )
					{
					case WALK_DIRECTION.LEFT:
						MoveOneTile( tileIndex.x - 1, tileIndex.y );
						petModel.transform.localScale = Variable.GetVector3(1,1,1);
						break;
					case WALK_DIRECTION.RIGHT:
						MoveOneTile( tileIndex.x + 1, tileIndex.y );
						petModel.transform.localScale = Variable.GetVector3(-1,1,1);
						break;
					case WALK_DIRECTION.UP:
						MoveOneTile( tileIndex.x, tileIndex.y + 1 );
						petModel.transform.localScale = Variable.GetVector3(-1,1,1);
						break;
					case WALK_DIRECTION.DOWN:
						MoveOneTile( tileIndex.x, tileIndex.y - 1 );
						petModel.transform.localScale = Variable.GetVector3(1,1,1);
						break;
		
					}
				}
			}
			// Also runs when no step was taken; moveDirection is then zero and the model keeps its
			// place.
			MoveUpdate();
		}
		else if( characterAI.currentState == AI_STATE.MOVE_DOWN )
		{
			// A dropped pet falls at PET_DOWN_SPEED units per second and is clamped so it never
			// goes below petWorldPosition.y. For example, a speed of 5 and a 0.02 s frame lower it
			// by 0.1.
			if( petWorldPosition.y < petModel.transform.position.y)
			{
				Vector3 temp = petModel.transform.position;
				temp.y = petModel.transform.position.y - DataEnum.GetFloat(T_GAMEFLOATDATA.PET_DOWN_SPEED)*Time.deltaTime;
				if( temp.y < petWorldPosition.y )
				    temp.y = petWorldPosition.y;
				petModel.transform.position = temp;
			}

		}
		
		// Clip finished. Walking states follow Next_NickAnimation; every other state hands the
		// choice back to the AI.
		if( CurrentTime >= AnimationLength )
		{
			if ( characterAI.currentState < AI_STATE.MOVE_IDLE)
			{
				PlayNextAnimation();
			}
			else
			{
				ChangeAI();
			}
		}	
		
		// The bubble sits under the UI panel. When that parent's world x scale is negative, the
		// bubble's own scale is flipped to cancel it.
		if (characterIcon != null)
		{
			if (characterIcon.transform.parent.lossyScale.x < 0)
			{
				characterIcon.transform.localScale = IconScale2; 
			}
			else
			{
				characterIcon.transform.localScale = IconScale; 
			}
		}
	}
	
	/// <summary>
	/// Polled gift check. It runs only when the stored pet has petstatus 2 and no gift is pending.
	/// It returns the pending flag either way. The bubble is set on the instance that the character
	/// manager returns for this sequentialNo.
	/// </summary>
	public bool UpdateGiftTime()
	{
		PET_INFO petInfo = MyPlayerInfo.GetPet(sequentialNo);
		// 기쁨 상태 일때
		if( petInfo != null && petInfo.petstatus == 2 )
		{
			if( gift == false )
			{
				T_Pet data = DB.instance.GetT_Pet(petInfo.petCD);

				// Elapsed seconds since giftTime_DT, as a whole percent of GiftTime minutes.
				// GiftTime 30 means 1800 s, so 900 s gives 50, and 1800 s or more gives at least
				// 100.
				int percent = (int)(((float)(TSUtil.NowUnixTime() - petInfo.giftTime_DT ) / ( (float)(data.GiftTime * 60) ) ) * (float)100 );
				// 100 프로 넘었다면
				if( percent >= 100 )
				{
					// 기쁨 발산
					Character pet = SceneManager.instance.characterManager.GetCharacter(sequentialNo);
					pet.ChangeIconStatus(CharacterIconStatus.GIFT);
					gift = true;
				}
			}
		}
		return gift;
	}
	
	/// <summary>
	/// Chains to the nick named in the current clip's Next_NickAnimation. The value "0" ends the
	/// chain: the model's animation stops and CurrAniname is left as it was.
	/// </summary>
	void PlayNextAnimation()
	{
        string nextAnim = GetEventAnimation(CurrAniname).Next_NickAnimation;
        if (nextAnim == "0")
        {
            petModel.animation.Stop();
            return;
        }
		PlayAnimation( nextAnim);
	}
	
	/// <summary>
	/// Clearing the nick first makes PlayAnimation restart even when the state maps to the clip
	/// already playing.
	/// </summary>
	public void ResetPlayAiAnimation()
	{
			CurrAniname = string.Empty;
			PlayAiAnimation();
	}
	
	/// <summary>
	/// Maps AI state to a clip nick. Some states share a clip: IDLE and MOVE_WAIT use idle,
	/// PRODUCING and CHEER_UP_WAIT use magic, and STUN, TIRED and PAINFUL use stun. States not
	/// listed leave the current clip playing.
	/// </summary>
	public void PlayAiAnimation()
	{
		switch( characterAI.currentState )
		{
		case AI_STATE.RUN:
			PlayAnimation("run");
			break;
		case AI_STATE.IDLE:
			PlayAnimation("idle");
			break;
		case AI_STATE.PLAY:
			PlayAnimation("singleplay");
			break;
		case AI_STATE.MOVE_IDLE:
			PlayAnimation("skymove");
			break;
		case AI_STATE.MOVE_WAIT:
			PlayAnimation("idle");
			break;
		case AI_STATE.PRODUCING:
			PlayAnimation("magic");
			break;
		case AI_STATE.MOVE_DOWN:
			PlayAnimation("down");
			break;		
		case AI_STATE.CHEER_UP_WAIT:
			PlayAnimation("magic");
			break;						
		case AI_STATE.STUN:
			PlayAnimation("stun");
			break;
		case AI_STATE.TIRED:
			PlayAnimation("stun");
			break;
		case AI_STATE.PAINFUL:
			PlayAnimation("stun");
			break;	
		case AI_STATE.HIT:
			PlayAnimation("dmg");
			break;
		case AI_STATE.LEVEL_UP:
			PlayAnimation("levelup");
			break;
		}
	}
	
	// character status
	
	public void ChangeAI()
	{
		characterAI.ChangeAnimation();
		PlayAiAnimation();
		
		bool isFreeAI = characterAI.IsFreeAI();
		
		if (isFreeAI)
		{		
			if (!isOldFreeAI)
				CheckPetIconVisible();
		}
		else
		{
			ChangeIcon(CharacterIconStatus.NONE);
		}
		
		isOldFreeAI = isFreeAI;
	}
	
	// 캐릭터의 데이타 값 변경.
	public void SetObjectData(T_Pet data)
	{
		SetObjectData( data, false );
	}
	
	/// <summary>
	/// Rebuilds the pet from table data. Free clears earlier objects, then the prefab loads with
	/// input components and a shadow and is placed on tileIndex. After that animationDictionary is
	/// filled, idle starts, the AI gets the data, the model is parented under the character root
	/// and the bubble timer starts. The dictionary must be filled before PlayAnimation("idle"),
	/// because that call looks up the nick there.
	/// </summary>
	public virtual void SetObjectData(T_Pet data,bool rotate)
	{
		Free();
		
		petData				= data;
		isRotate			= rotate;
		
		string path = "Character/";
		petModel        = GameManager.instance.LoadPrefap( path+petData.Prefab );
	    AddCharacterCollider(petModel.transform);	   
		ViewCharacterShadow();
		// A tileIndex of (0,0) is treated as not placed yet.
		if ((tileIndex.x != 0) || (tileIndex.y != 0))
		{
			SetPosition(tileIndex);
		}
		
		animationDictionary.Clear();
		T_PetAnimations	animationData = petData.Animations_Ref.linkT_PetAnimations;
		// Reads Animation_Ref0..Animation_Ref14 by name through reflection and skips empty links.
		// Two links with the same NickAnimation would make Dictionary.Add throw.
		for( int i = 0; i < EVENT_ANIMATION_COUNT;++i)
		{
			string refString									= "Animation_Ref"+i;
			
			System.Reflection.FieldInfo currField	= animationData.GetType().GetField(refString);
			T_EventAnimationLink link				= (T_EventAnimationLink)currField.GetValue(animationData);
			
			if( link.linkT_EventAnimation == null )
			{
				continue;
			}
			
			animationDictionary.Add(link.linkT_EventAnimation.NickAnimation,link.linkT_EventAnimation);
            
		}
		
		PlayAnimation("idle");
		
		characterAI.petData		= data;
		
		SetCharacterParent(petModel.transform);
		
		ResetIconTimer( DataEnum.GetFloat(T_GAMEFLOATDATA.ICON_RESET_TIME) );
	}
	
	public void SetSequentialNo(int number)
	{
		sequentialNo = number;
	}
	
	/// <summary>
	/// Each step checks for null before destroying, so this can run before anything is loaded, as
	/// SetObjectData does. Clearing the bubble goes through ChangeIcon(NONE).
	/// </summary>
	public virtual void Free()
	{
		if( petModel != null )
		{
			Object.DestroyObject(petModel);
			petModel = null;
		}
		
		DestroyShadow();

		ChangeIcon(CharacterIconStatus.NONE);
		DestroyPlaceableMark();

		ClearAttachEvent();
	}
	
	public void DestroyPlaceableMark()
	{
		
		if( placeableMarkOk != null )
		{
			Object.DestroyObject(placeableMarkOk);
			placeableMarkOk = null;
		}
		
		if( placeableMarkNo != null )
		{
			Object.DestroyObject(placeableMarkNo);
			placeableMarkNo = null;
		}
	}
	
	// 해당 위치에 놓일까?
	public bool ResetPlaceableMark(Vector3 pos3d)
	{
		if ( IsPlaceableCharacter() ||  IsAvailableAddObject() )
		{
			if( placeableMarkOk != null )
			{
				placeableMarkOk.transform.position = pos3d;
				
				placeableMarkOk.SetActive(true);
				placeableMarkNo.SetActive(false);
			}
			return true;
		}
		else
		{
			if(  placeableMarkOk != null)
			{
				placeableMarkNo.transform.position = pos3d;
				placeableMarkNo.SetActive(true);
				placeableMarkOk.SetActive(false);
			}
			return false;
		}
	}	
	
	/// <summary>
	/// Loads both marks together, so in this class they are either both present or both absent.
	/// </summary>
	public void ViewPlaceableMark()
	{
		// view
		if( placeableMarkOk == null )
		{
			
			placeableMarkOk = GameManager.instance.LoadPrefap( "Object/64x32_Blue_Prefab" );
			placeableMarkNo = GameManager.instance.LoadPrefap( "Object/64x32_Red_Prefab" );
		}
	}
	
	/// <summary>
	/// Creates the shadow only if it is missing. It places the shadow by calling SetPosition on the
	/// current tile and parents it under the character root.
	/// </summary>
	public void ViewCharacterShadow()
	{
		if( characterShadow == null )
		{
			characterShadow = GameManager.instance.LoadPrefap("Character/Pet_Nomal_Shadow_Prefab");
			SetPosition(tileIndex);
			SetCharacterParent(characterShadow.transform);
		}
	}
	
	public void DestroyShadow()
	{
		if( characterShadow != null )
		{
			Object.DestroyObject(characterShadow);
			characterShadow = null;
		}
	}
	
	/// <summary>
	/// Converts a world point to a tile and places the pet there; index reports the tile that was
	/// used.
	/// </summary>
	public virtual bool SetPosition(Vector2 position, out Index2 index)
	{
		index = SceneManager.instance.worldManager.GetTileIndexFromPosition(position);
		return(SetPosition(index));
	}
	
	public virtual bool SetPosition(Vector2 position)
	{
		return(SetPosition(SceneManager.instance.worldManager.GetTileIndexFromPosition(position)));
	} 
	
	public bool SetPosition(int indexX, int indexY)
	{
		Index2 index;
		index.x = indexX;
		index.y = indexY;	
		return(SetPosition(index));
	} 
	
	/// <summary>
	/// Main placement step. It stores the tile, moves the model and shadow to the tile's standing
	/// point, keeps the cheer-up mark over the model, and puts the marks at the fixed depth -800
	/// instead of the tile's depth. It returns whether a pet may stand on that tile.
	/// </summary>
	public virtual bool SetPosition(Index2 index)
	{
		tileIndex = index;
		
		Vector3 pos3d = Get3DPosition( GetObjectMiddlePosition(), index);
		
		TransPos(pos3d);	
		
		if (cheerUpMark != null)
		{
			cheerUpMark.transform.position = GetMarkPosition();
		}
		
		pos3d.z = -800;

		ResetPlaceableMark( pos3d );

		return IsPlaceableCharacter();
		
	}
	
	/// <summary>
	/// Moves the model and shadow together. While the pet is held (MOVE_IDLE), the model floats
	/// PET_PICK_HEIGHT above pos and the shadow stays at pos. The shadow is moved SHADOW_Z_DIFF
	/// further in z, so a model at z -500.1 has its shadow at -499.9.
	/// </summary>
	protected void TransPos(Vector3 pos)
	{
		if( characterAI.currentState == AI_STATE.MOVE_IDLE )
		{
			Vector3 temp = pos;
			temp.y += DataEnum.GetFloat(T_GAMEFLOATDATA.PET_PICK_HEIGHT);
			petModel.transform.position = temp;
		}
		else
		{
			petModel.transform.position = pos;
		}
	    pos.z += SHADOW_Z_DIFF;
		if( characterShadow != null )
		{
		    characterShadow.transform.position = pos;
		}
		
	}
	
	/// <summary>
	/// Depth follows the tile: z = -500 + y - x - 0.1. Tile (3,5) gives -498.1 and tile (5,3) gives
	/// -502.1, so a larger x or smaller y gives a more negative z.
	/// </summary>
	public Vector3 Get3DPosition(Vector2 pos2d, Index2 index)
	{
		Vector3 pos3d;
		pos3d.x = pos2d.x;
		pos3d.y = pos2d.y;
		pos3d.z = -500 + index.y - index.x - 0.1f;		
		return(pos3d);
	}
	
	/// <summary>
	/// The standing point is whatever the current tile's GetTilePosition(1, 1) returns; it is used
	/// as the pet's spot everywhere in this class.
	/// </summary>
	public Vector2 GetObjectMiddlePosition()
	{
		return( SceneManager.instance.worldManager.arrayTile[tileIndex.x, tileIndex.y].GetTilePosition(1, 1) );
	}
	
	public bool IsPlaceableCharacter()
	{
		return(SceneManager.instance.worldManager.IsPlaceableCharacter(tileIndex.x, tileIndex.y));
	}

	/// <summary>
	/// true mirrors the model (x scale -1) and false restores +1; the overload below flips whatever
	/// the current sign is.
	/// </summary>
	public void Rotate(bool rotate)
	{
		if( rotate == true )
		{
			petModel.transform.localScale = Variable.GetVector3(-1,1,1);
		}
		else
		{
			petModel.transform.localScale = Variable.GetVector3(1,1,1);
		}
	}
	
	public void Rotate()
	{
		Vector3 temp = petModel.transform.localScale;
		temp.x *= -1;
		petModel.transform.localScale = temp;
	}
	
	// 애니메이션 이벤트 데이타 가져오기
	public virtual T_EventAnimation GetEventAnimation(string nick)
	{
		try
		{
		return animationDictionary[nick];
		}
		catch
		{
			if(BuildVersion.ISVERSION(256))
			{
			Debug.LogError(petData.KeyIndex+" Character "+nick + " animationNick not found");
			}
			return null;
		}
	}
	
	/// <summary>
	/// Starts a clip by nick unless it is already the current one. Rewind, Sample and Stop reset
	/// the pose before the new clip plays. The clock restarts, 95% of the clip length becomes the
	/// end, fired events are forgotten and attached effects are destroyed, so each play of a clip
	/// fires its events again.
	/// </summary>
	public void PlayAnimation(string nick)
	{
		if( CurrAniname == nick )
		{
			return;
		}
		petModel.animation.Rewind();
		petModel.animation.Sample();
		petModel.animation.Stop();
		
		petModel.animation.Play( GetEventAnimation(nick).AnimationName);
		CurrentTime			= 0.0f;
		AnimationClip  current	= petModel.animation.GetClip( GetEventAnimation(nick).AnimationName);
		
		AnimationLength		= current.length*0.95f;
		CurrAniname			= nick;
		
		ActEvents.Clear();
		
		ClearAttachEvent();
	}
	
	/// <summary>
	/// Resumes after StopAnimation from CurrentTime instead of the start of the clip. IsAlive
	/// returns true, so the condition always holds.
	/// </summary>
	public void PlayAnimation()
	{
		IsStopAnimation		= false;
		petModel.animation.enabled	= true;
		
		if( IsAlive() || CurrentTime < AnimationLength)
		{
			petModel.animation.Play( GetEventAnimation(CurrAniname).AnimationName  );
			petModel.animation[GetEventAnimation(CurrAniname).AnimationName].time = CurrentTime;
		}
	}
	
	public void StopAnimation()
	{
		IsStopAnimation		= true;
		petModel.animation.Stop();
		petModel.animation.enabled	= false;
	}
	
	
	public bool IsAlive()
	{
		return true;
	}
	
	/// <summary>
	/// Each frame it gives the current clip's sound slot and two effect slots a chance to fire;
	/// ActEvents makes each fire at most once per clip.
	/// </summary>
	public  void CheckAnimationEvent()
	{
		if( CurrAniname.Length <= 0)
		{
			return;
		}
		T_EventAnimation eventData	= GetEventAnimation(CurrAniname);
		
		// 사운드 이벤트 실행
		CheckSoundEvent( eventData );	

		// 이펙트 이벤트1 실행
		CheckEffectEvent1( eventData );
	
		// 이펙트 이벤트2 실행
		CheckEffectEvent2( eventData );		
	}
	
	
	
	
	/// <summary>
	/// An empty file name means the clip has no sound. With a start time of 0.4, the sound plays on
	/// the first frame where CurrentTime is at least 0.4, and the recorded name stops it from
	/// repeating.
	/// </summary>
	public void CheckSoundEvent(T_EventAnimation eventAnimation)
	{
		if( eventAnimation.SoundEventFileName.Length == 0 )
			return;
		
		if(		ActEvents.Contains(eventAnimation.SoundEventFileName) 
			|| 	CurrentTime < eventAnimation.SoundEventStartTime )
		{
			return;
		}
				
		GameManager.instance.PlayEffectSound( eventAnimation.SoundEventFileName );
		
		ActEvents.Add(eventAnimation.SoundEventFileName);
	}
	
	/// <summary>
	/// Spawns the effect prefab at the model position plus the configured offset. When
	/// EffectEvent1_Attach is 1, the effect is parented to the model and kept in attachEffect1, so
	/// it follows the pet and is removed at the next clip. The name is recorded even when loading
	/// returned nothing, so a missing prefab is tried once per clip.
	/// </summary>
	public void CheckEffectEvent1(T_EventAnimation eventAnimation)
	{	
		if( eventAnimation.EffectEventFileName1.Length == 0 ) return;
		if( ActEvents.Contains(eventAnimation.EffectEventFileName1)||CurrentTime < eventAnimation.EffectEventStartTime1) return;
		
		Vector3  position	= Variable.GetVector3( eventAnimation.EffectEvent_X1,
												   eventAnimation.EffectEvent_Y1,
												   eventAnimation.EffectEvent_Z1     );
		
		Vector3 pos3d		= petModel.transform.position+position;
		GameObject effectObj	= GameManager.instance.LoadPrefap( "Effect/" + eventAnimation.EffectEventFileName1,
															   pos3d, Quaternion.Euler(0,0,0));
		
		if (eventAnimation.EffectEvent1_Attach == 1)
		{
			attachEffect1 = effectObj;
			attachEffect1.transform.parent = petModel.transform;
		}
		
		if ( !effectObj && BuildVersion.ISVERSION(256))
		{
			Debug.Log(eventAnimation.EffectEventFileName1 + " EffectFileName not found");	
		}
				
        ActEvents.Add(eventAnimation.EffectEventFileName1);
	}
	
	/// <summary>
	/// Second effect slot: it follows the same flow as CheckEffectEvent1 using the ...2 name,
	/// offset and start time, and keeps an attached object in attachEffect2.
	/// </summary>
	public void CheckEffectEvent2(T_EventAnimation eventAnimation)
	{	
		if( eventAnimation.EffectEventFileName2.Length == 0 ) return;
		if( ActEvents.Contains(eventAnimation.EffectEventFileName2)||CurrentTime < eventAnimation.EffectEventStartTime2) return;
		
		Vector3  position	= Variable.GetVector3( eventAnimation.EffectEvent_X2,
												   eventAnimation.EffectEvent_Y2,
												   eventAnimation.EffectEvent_Z2     );
		
		Vector3 pos3d		= petModel.transform.position+position;
		GameObject effectObj	= GameManager.instance.LoadPrefap( "Effect/" + eventAnimation.EffectEventFileName2,
															   pos3d, Quaternion.Euler(0,0,0));
				
		if (eventAnimation.EffectEvent1_Attach == 1)
		{
			attachEffect2 = effectObj;
			attachEffect2.transform.parent = petModel.transform;
		}
		
		if ( !effectObj && BuildVersion.ISVERSION(256))
		{
			Debug.Log(eventAnimation.EffectEventFileName2 + " EffectFileName not found");	
		}
		
		ActEvents.Add(eventAnimation.EffectEventFileName2);
	}
	
	
	/// <summary>
	/// Makes the model respond to input. It adds a CharacterCollider pointing back to this object,
	/// the Character tag, and three UIButtonMessage components that send SelectIcon on click,
	/// PresureCharacter on press and ReleaseCharacter on release to the model itself. A
	/// UIDragCamera tied to the "View Camera" object lets a drag on the pet pan the view.
	/// </summary>
	public virtual void AddCharacterCollider(Transform childTransform)
	{
		if( childTransform == null )
		{
			return;
		}
		
		childTransform.gameObject.AddComponent("CharacterCollider");
		
		CharacterCollider collider	= childTransform.GetComponent("CharacterCollider") as CharacterCollider;
		collider.character			= this;
		childTransform.tag			= "Character";
		
		UIButtonMessage clickMessage = childTransform.gameObject.AddComponent<UIButtonMessage>();
		clickMessage.trigger = UIButtonMessage.Trigger.OnClick;
		clickMessage.functionName = "SelectIcon";
		
		UIButtonMessage pressureMessage = childTransform.gameObject.AddComponent<UIButtonMessage>();
		pressureMessage.trigger = UIButtonMessage.Trigger.OnPressure;		
		pressureMessage.functionName = "PresureCharacter";
		
		UIButtonMessage releaseMessage = childTransform.gameObject.AddComponent<UIButtonMessage>();
		releaseMessage.trigger = UIButtonMessage.Trigger.OnRelease;		
		releaseMessage.functionName = "ReleaseCharacter";
		
		clickMessage.target = pressureMessage.target = releaseMessage.target = childTransform.gameObject;
		
		childTransform.gameObject.AddComponent<UIDragCamera>().draggableCamera = GameObject.Find("View Camera").GetComponent<UIDraggableCamera>();
	}
	
	/// <summary>
	/// Clamps the target with CheckIndexValid and refuses tiles where a pet cannot stand, leaving
	/// its state unchanged. Otherwise it stores the offset between the two tile points in
	/// moveDirection and commits tileIndex at once; MoveUpdate then slides the model across.
	/// </summary>
	public bool MoveOneTile(int x, int y)
	{
		Index2 moveIndex;
		moveIndex.x = x;
		moveIndex.y = y;
		SceneManager.instance.worldManager.CheckIndexValid(ref moveIndex, 1, 1);
		if(!SceneManager.instance.worldManager.IsPlaceableCharacter(moveIndex.x, moveIndex.y) )
		{
			return false;
		}
		
		// 상대적인 벡터 측정하기.
		Vector3 currentPosition = Get3DPosition(GetObjectMiddlePosition(), tileIndex);
		Vector3 movePosition = Get3DPosition(SceneManager.instance.worldManager.arrayTile[moveIndex.x, moveIndex.y].GetTilePosition(1, 1), moveIndex);
		moveDirection = movePosition - currentPosition;
		
		tileIndex = moveIndex;
		
		return true;
	}
	
	/// <summary>
	/// Each frame adds moveDirection * RunSpeed * deltaTime, so a full step takes 1/RunSpeed
	/// seconds; RunSpeed 2 gives 0.5 s. Arrival is judged on x only: moving left, the step ends
	/// once x is at or left of the target, and moving right, once it is at or right of it. Then the
	/// model snaps to the tile and moveDirection is cleared.
	/// </summary>
	protected virtual void MoveUpdate()
	{
		Vector3 targetPosition = Get3DPosition(GetObjectMiddlePosition(), tileIndex);
		
		float moveSpeed	= petData.RunSpeed;
			
		TransPos(petModel.transform.position + moveDirection*moveSpeed*Time.deltaTime);
		
		if( moveDirection.x <= 0 )
		{
			if( petModel.transform.position.x > targetPosition.x )
			{
				return;
			}
		}
		
		if( moveDirection.x >= 0 )
		{
			if( petModel.transform.position.x < targetPosition.x )
			{
				return;
			}
		}
		
		TransPos(targetPosition);
		moveDirection = Vector3.zero;	
	}
	
	   /// <summary>
	   /// true picks the pet up. The tile under the pointer, shifted by (-2,+2) and clamped,
	   /// becomes the pet's tile. MOVE_IDLE lifts the model through TransPos, petWorldPosition is
	   /// seeded from the model, SelectMove(zero) refreshes the marks, and the shadow is removed.
	   /// false drops the pet on its current tile.
	   /// </summary>
	   public void SelectMovingMode(bool isSelect)
	   {
		   
			if(isSelect) // mouse down and select
			{
				Index2 tileIndex =
					SceneManager.instance.worldManager.GetTileIndexFromPosition(InputManager.instance.GetCurrentMouseWorldPosition(), 1);
				tileIndex.x -= 2;
				tileIndex.y += 2;
				SceneManager.instance.worldManager.CheckIndexValid(ref tileIndex, 1, 1);
				this.SetPosition(tileIndex);
				characterAI.SetAIState(AI_STATE.MOVE_IDLE);
				ChangeAI();
				petWorldPosition				= petModel.transform.position;
				this.SelectMove(Vector2.zero);
				DestroyShadow();
				GameManager.instance.PlayEffectSound("SE_Pet_PickUp");
			}
			else
			{
				// TransPos runs while the state is still MOVE_IDLE, so the model starts
				// PET_PICK_HEIGHT above the ground point and the MOVE_DOWN branch of Update then
				// lowers it to petWorldPosition.y.
				petWorldPosition				= Get3DPosition(GetObjectMiddlePosition(), tileIndex);
				TransPos(petWorldPosition);
				DestroyPlaceableMark();
				ViewCharacterShadow();
				characterAI.SetAIState(AI_STATE.MOVE_DOWN);
				PlayAnimation("down");
				GameManager.instance.PlayEffectSound("SE_Pet_Throw");
			}			
	   }
	   
	   /// <summary>
	   /// Spawn entrance. It lifts the pet the same way a pickup does, then switches straight to
	   /// MOVE_DOWN so the pet drops onto its spot, and places the appear effect 1 unit lower in z.
	   /// </summary>
	   public virtual void ShowCreateEffect()
	   {
			characterAI.SetAIState(AI_STATE.MOVE_IDLE);
			ChangeAI();
			petWorldPosition				= petModel.transform.position;
			this.SelectMove(Vector2.zero);

			characterAI.SetAIState(AI_STATE.MOVE_DOWN);
			PlayAnimation("down");
			
			GameManager.instance.LoadPrefap( "Effect/Chappear_EFT_Prefab",
											Variable.GetVector3(petWorldPosition.x,
																petWorldPosition.y,
																petWorldPosition.z - 1.0f),
											Quaternion.Euler(0,0,0));
	   }

     /// <summary>
     /// Allows one heart at a time by looking for the spawned child under its clone name, which is
     /// why the new heart is parented to the model.
     /// </summary>
     public virtual void ShowHeartEffect()
	 {
		 if (null == petModel.transform.FindChild("Heart_EFT_Prefab(Clone)"))
		 {
			characterAI.SetAIState(AI_STATE.PLAY);
		    ChangeAI();
			GameObject heartObj = GameManager.instance.LoadPrefap("Effect/Heart_EFT_Prefab",
																	 Variable.GetVector3(petModel.transform.position.x,
																						petModel.transform.position.y + 0.3f,
																						petModel.transform.position.z - 1.0f),
 																		Quaternion.identity);
 				heartObj.gameObject.transform.parent = petModel.transform;
		 }
	 }
	
	   public void SelectMovingWait(bool isWait)
	   {
		   if( isWait )
		   {
				characterAI.SetAIState(AI_STATE.MOVE_WAIT);
		   		ChangeAI();
		   }
		   else
		   {
				characterAI.SetAIState(AI_STATE.PLAY);
		   		ChangeAI();
		   }
	   }
	
	/// <summary>
	/// Drag step. move is a delta added to petWorldPosition's x and y, and the parameter itself is
	/// reused to hold the new point. When the tile underneath changes, the old tile's object is
	/// made opaque again and tileIndex follows. z comes from the tile depth formula so the held pet
	/// sorts with its tile, and the return value says whether it can be dropped here.
	/// </summary>
	public bool SelectMove(Vector2 move)
	{
		petWorldPosition.x = move.x = petWorldPosition.x + move.x;
		petWorldPosition.y = move.y = petWorldPosition.y + move.y;
		Index2 changeIndex		= SceneManager.instance.worldManager.GetTileIndexFromPosition(move);
		
		if( changeIndex.x != tileIndex.x || changeIndex.y != tileIndex.y )
		{
			ResetAvailableAddObjectTransparent();
			tileIndex = changeIndex;
		}
		
		Vector3 pos3d				 = Get3DPosition(GetObjectMiddlePosition(), tileIndex);
		
		petWorldPosition.z = pos3d.z;
		
		TransPos(petWorldPosition);

		pos3d.z	 = -800;
		return ResetPlaceableMark(pos3d);
	}
	   
	public void ResetAvailableAddObjectTransparent()
	{
		TileObject currObject	= GetCurrentTileObject();
		if( currObject != null )
		{
			currObject.SetTransparent(false);
		}
	}

	   
	public bool IsAvailableAddObject()
	{
		TileObject currObject = GetCurrentTileObject();
		
		if (currObject == null) 
		{
			return false;
		}
		
		return( currObject.IsAddPetPossiblie() );
	}
	
	/// <summary>
	/// Returns the object in link slot 1 of the current tile, or null when no tile exists at that
	/// index.
	/// </summary>
	public TileObject GetCurrentTileObject()
	{
		Tile currTile				= SceneManager.instance.worldManager.GetTileFromIndex(tileIndex.x, tileIndex.y );
		
		if( currTile == null )
		{
			return null;
		}
		
		TileObject currObject		= currTile.arrayLinkObject[1];
		
		return currObject;		
	}

	/// <summary>
	/// Puts the pet to work at a placed object. The object under it is made opaque, the pet moves
	/// to the object's pet spot, and the stored record gets objectno and petstatus 3, which
	/// IsWorkingPet checks for. The AI then enters PRODUCING and the dance effect plays.
	/// </summary>
	public void SetObjectProduce(int objectSequentialNo)
	{
		ResetAvailableAddObjectTransparent();
		
		ObjectConnectPosition(objectSequentialNo);
				
		PET_INFO petInfo	= MyPlayerInfo.GetPet(this.sequentialNo );
		petInfo.objectno	= objectSequentialNo;
		petInfo.petstatus	= 3;
		
		MyPlayerInfo.AddPet(petInfo);
		
		characterAI.SetAIState( AI_STATE.PRODUCING );
		ChangeAI();
		
		ShowItemDropEffect();
	}
	
	public bool IsWorkingPet()
	{
		PET_INFO petInfo	= MyPlayerInfo.GetPet(this.sequentialNo );
		return( petInfo.petstatus == 3);
	}
	
	/// <summary>
	/// Object numbers that are not in the world's dictionary are logged in some builds and ignored.
	/// This method only shows the power-up effect; it never hides it.
	/// </summary>
	public void ObjectConnectPosition(int objectSequentialNo)
	{
			
		WorldManager m	= SceneManager.instance.worldManager;
		
		if( m.tileObjectDictionary.ContainsKey(objectSequentialNo) == false )
		{
 			if(BuildVersion.ISVERSION(256)) 
			{
				Debug.Log("LOG:TEAM_A ObjectConnectPosition( objectSequentialNo ) " + objectSequentialNo + " Invalid");
			}
			
			return;
		}
		
		TileObject placeObject	= m.tileObjectDictionary[objectSequentialNo];

		TransPos( placeObject.GetPetPlacePosition() );
		
		if( SceneManager.instance.worldManager.IsPowerUp(placeObject.objectData, petData) == true )
		{
			ShowPowerUpEff(true);
		}
	}
	
	/// <summary>
	/// Undoes SetObjectProduce: objectno becomes 0 and petstatus 2, and the pet moves to newIndex.
	/// It enters PAINFUL if the character manager reports that all pets are painful, and IDLE
	/// otherwise.
	/// </summary>
	public void DetachObject(Index2 newIndex)
	{
		PET_INFO petInfo	= MyPlayerInfo.GetPet(this.sequentialNo );
		petInfo.objectno	= 0;
		petInfo.petstatus	= 2;
		
		MyPlayerInfo.AddPet(petInfo);
		
		SetPosition(newIndex);
		
		if (SceneManager.instance.characterManager.isAllPainful == true)
		{
			characterAI.SetAIState(AI_STATE.PAINFUL);
		}
		else
			characterAI.SetAIState(AI_STATE.IDLE);
		 
		ChangeAI();		
	}
	
	// 캐릭터 아이콘 
	public void ChangeIconStatus(CharacterIconStatus status)
	{
		if( SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE || SceneManager.instance.sceneStatus == SCENE_STATUS.INTRO_SCENE )
			return;
		if( !TUTORIAL_TABLE.IsTutorialStep( TUTORIAL_STEP.STEP_6_1 ) && TUTORIAL_TABLE.IsTutorialMode() )
			return;
		if( characterAI.IsFreeAI() == false )
			return;
		
		if (status != CharacterIconStatus.NONE)
		{
			if ((iconStatus == CharacterIconStatus.NONE) || (iconStatus > status))
			{
				ChangeIcon(status);
			}
		}
	}
	
	/// <summary>
	/// Sets the bubble directly. The first chain stops every status except NONE, the two villain
	/// kinds and GIFT while in the friend scene. After that, NONE destroys the bubble. Any other
	/// status creates the bubble once under the UI panel, sets it to send SelectIcon to the model,
	/// tags it for villains, and sets the sprite for the status.
	/// </summary>
	public virtual void ChangeIcon(CharacterIconStatus status)
	{	
		if( status == CharacterIconStatus.NONE || status == CharacterIconStatus.VILLAIN || status == CharacterIconStatus.VILLAIN_GHOST )
		{
		}
		else if( status == CharacterIconStatus.LEVELUP )
		{
			if( SceneManager.instance.IsFriendScene() )
			{
				return;
			}
		}
		else if( status == CharacterIconStatus.GIFT )
		{
		}
		else if( status == CharacterIconStatus.COLLY || status == CharacterIconStatus.QUEST ||
			status == CharacterIconStatus.UPGRADE || status == CharacterIconStatus.LOVE_NEED )
		{
			if(SceneManager.instance.IsFriendScene() )
			{
				return;
			}
		}
		else
		{
			if(SceneManager.instance.IsFriendScene() )
			{
				return;
			}
		}
		
		// Same status as before, so there is nothing to rebuild.
		if (iconStatus == status)
		{
			return;
		}
		
		iconStatus					= status;
		
		if(iconStatus == CharacterIconStatus.NONE )
		{
			if (characterIcon != null)
			{
				Object.DestroyObject(characterIcon.gameObject);
				characterIcon = null;
			}
			return;
		}
		
		if(characterIcon == null)
		{
			// The bubble object is reused across status changes and only its sprite is swapped, so
			// the villain tags are set only when it is first created.
			characterIcon					= Object.Instantiate(WorldUIScript.instance.bubbleIconPref) as UIButton;
			characterIcon.transform.parent	= AndroidManager.Instance.uipanel.transform;
			
			characterIcon.transform.position = AndroidManager.Instance.nguiCamera.ScreenToWorldPoint( characterShadow.transform.position ); 
			// Starting position at depth -985; UpdateIconPos moves it over the pet every frame.
			characterIcon.transform.position = Variable.GetVector3(characterIcon.transform.position.x, characterIcon.transform.position.y, -985f			);			
			characterIcon.transform.localScale = Vector3.one;
			
			UIButtonMessage button = characterIcon.transform.transform.GetComponent<UIButtonMessage>();
			button.target = petModel.transform.gameObject;
			button.functionName = "SelectIcon";

			characterIcon.GetComponent<UIDragCamera>().draggableCamera = GameObject.Find("View Camera").GetComponent<UIDraggableCamera>();
			
			if( iconStatus == CharacterIconStatus.VILLAIN )
			{	
				characterIcon.tag = "Villain";
			}
			else if (iconStatus == CharacterIconStatus.VILLAIN_GHOST)
            {
				characterIcon.tag = "VillainGhost";
			}
		}
		
		if(BuildVersion.ISVERSION(256))
		{
			Debug.Log("LOG:TEAM_A ChangeIcon() " + SceneManager.instance.IsFriendScene() + iconStatus);
		}
		
		switch( iconStatus )
		{
		case CharacterIconStatus.NONE:
			return;
			
		case CharacterIconStatus.VILLAIN:
			WorldUIScript.instance.SetIcon_NGUI(characterIcon.transform.Find("Item Icon").GetComponent<UISprite>(), "angry_icon");
			break;

		case CharacterIconStatus.VILLAIN_GHOST:
			break;

		case CharacterIconStatus.LEVELUP:
			WorldUIScript.instance.SetIcon_NGUI(characterIcon.transform.Find("Item Icon").GetComponent<UISprite>(), "pet_levelup_icon");
			break;
		
		case CharacterIconStatus.GIFT:
			T_Item item							= MainUIScript_NGUI.instance.GetGiftBoxItem(petData);
			
			WorldUIScript.instance.SetIcon_NGUI(characterIcon.transform.Find("Item Icon").GetComponent<UISprite>(), item.Icon);
			break;

		case CharacterIconStatus.COLLY:
			WorldUIScript.instance.SetIcon_NGUI(characterIcon.transform.Find("Item Icon").GetComponent<UISprite>(), "gamemoney");
			break;

		case CharacterIconStatus.QUEST:
			WorldUIScript.instance.SetIcon_NGUI(characterIcon.transform.Find("Item Icon").GetComponent<UISprite>(), "quest_icon");
			break;
		
		case CharacterIconStatus.LOVE_NEED:
			WorldUIScript.instance.SetIcon_NGUI(characterIcon.transform.Find("Item Icon").GetComponent<UISprite>(), "lovely_point");
			break;
		
		case CharacterIconStatus.UPGRADE:
			WorldUIScript.instance.SetIcon_NGUI(characterIcon.transform.Find("Item Icon").GetComponent<UISprite>(), "pet_evolve_icon");
			break;			

		default:
			break;
		}
	}
	
	/// <summary>
	/// Chooses one bubble by priority: level up, gift, game money, quest, upgrade, love need. It
	/// calls ChangeIcon directly, so it skips ChangeIconStatus's ordering. If nothing applies, the
	/// current bubble is left as it is.
	/// </summary>
	public void CheckPetIconVisible()
	{
		if( characterAI.IsFreeAI() == false )
			return;
		if( TUTORIAL_TABLE.IsTutorialMode() ) 
			return;
		
		// 레벨업 체크
		if( PossibleLevelUp() == true )
		{
			ChangeIcon(CharacterIconStatus.LEVELUP);
		}
		else if( IsHaveGift() == true )
		{
			ChangeIcon(CharacterIconStatus.GIFT);
		}
		else if( IsHaveGameMoney() == true )
		{
			ChangeIcon(CharacterIconStatus.COLLY);
		}	
		else if ( IsHaveQuest() == true )
		{
			ChangeIcon(CharacterIconStatus.QUEST);
		}
		else if ( PossibleUpgrade() == true )
		{
			ChangeIcon(CharacterIconStatus.UPGRADE);
		}

		else if( LoveNeed() == true )
		{
			ChangeIcon(CharacterIconStatus.LOVE_NEED);
		}

	}
	
	// 아이콘 터치 했을때 
	public bool CheckTouchEvent()
	{
		if(BuildVersion.ISVERSION(256)) 
		{
			Debug.Log("LOG:TEAM_B CheckTouchEvent ");
		}
		switch( iconStatus )
		{
		case CharacterIconStatus.NONE:
			break;

			case CharacterIconStatus.VILLAIN:
				SceneManager.instance.villainManager.HitVillain(sequentialNo);
			return true;

		case CharacterIconStatus.VILLAIN_GHOST:
			if (SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE || SceneManager.instance.sceneStatus == SCENE_STATUS.INTRO_SCENE)
				break;
			
			SceneManager.instance.villainManager.DeleteVillainGhost(sequentialNo);
			return true;

		// The level goes up by one, capped at MAX_PET_LEVEL, experience resets to 0 and HP is set
		// to the new maximum. After the effect, the bubble is cleared, its timer restarts, and
		// UPGRADE is requested if the pet can now upgrade.
		case CharacterIconStatus.LEVELUP:
			PET_INFO info							= MyPlayerInfo.GetPet(this.sequentialNo);
			info.petlvl++;
			T_Pet data								= DB.instance.GetT_Pet(info.petCD);

			if (info.petlvl >= DataEnum.GetInt(T_GAMEINTDATA.MAX_PET_LEVEL))
			{
				info.petlvl = DataEnum.GetInt(T_GAMEINTDATA.MAX_PET_LEVEL);
			}
            
			info.petexp								= 0;
			
			info.pethp								= CharacterManager.GetPetMaxHp(info);
			
			QUEST_INFO firstQuest					= MyPlayerInfo.GetQuest(20018);
			
			if (firstQuest == null || firstQuest.IsProgress() == false )
			{
				info.pethp							= CharacterManager.GetPetMaxHp(info);
			}
			
			MyPlayerInfo.AddPet(info);
			
			// 데이타 레벨업 처리..
			
			
			WorldUIScript.instance.ShowNumber(GetObjectMiddlePosition(),info.petlvl,7);
			
			ShowLevelUpEffect();
			ChangeIcon(CharacterIconStatus.NONE);
			
			ResetIconTimer( DataEnum.GetFloat( T_GAMEFLOATDATA.ICON_RESET_TIME) );
			
			if(info.IsPossibleUpgrade())
			{
				ChangeIconStatus(CharacterIconStatus.UPGRADE);
			}
			
			return true;
		
		case CharacterIconStatus.GIFT:
			PET_INFO giftInfo						= MyPlayerInfo.GetPet(this.sequentialNo);
			T_Pet giftData							= DB.instance.GetT_Pet(giftInfo.petCD);
			
			T_Item item								= MainUIScript_NGUI.instance.GetGiftBoxItem(giftData);
			
			// On success, the gift clock restarts from now, the drop is shown, the pending gift
			// and bubble are cleared and the pet's sound plays. On failure the bubble stays, and a
			// popup is chosen by the item's InvenCategory.
			if(MyPlayerInfo.AddInventoryItem(2,item,1))
			{
				giftInfo.giftTime_DT					= TSUtil.NowUnixTime();
				MyPlayerInfo.AddPet(giftInfo);
				WorldUIScript.instance.AddDropQueue( WorldUIScript.WORLDUI_TYPE.WT_ITEM, item, petModel.transform.position);
				
				MyPlayerInfo.UpdateInventoryItemCnt(2,item, 1);
				
				gift									= false;
				
				ShowItemDropEffect();
				ChangeIcon(CharacterIconStatus.NONE);
				
				ResetIconTimer( DataEnum.GetFloat( T_GAMEFLOATDATA.ICON_RESET_TIME) );
                                                
                GameManager.instance.PlayEffectSound(giftData.PetSound);				
			}
			else
			{
				if( item.InvenCategory == 0 )
				{
					PopupManager.instance.ShowPopup(1);
				}
				else if( item.InvenCategory == 1 )
				{
					PopupManager.instance.ShowPopup(2);
				}		
			}
			return true;

		case CharacterIconStatus.COLLY:
			 // Random.Range with int arguments excludes the upper bound, so a level 5 player and a
			 // Grade 3 pet get 6, 12, 18 or 24.
			 int gameMoney							= UnityEngine.Random.Range(1, MyPlayerInfo.playerInfo.lvl)*2*petData.Grade;
			
			WorldUIScript.instance.AddDropQueue(WorldUIScript.WORLDUI_TYPE.WT_GAMEMONEY, gameMoney, petModel.transform.position);
			MyPlayerInfo.UpdateMoney(1,gameMoney,false);
		
			GameMoney								= false;
			ChangeIcon(CharacterIconStatus.NONE);
			
			ResetIconTimer( DataEnum.GetFloat( T_GAMEFLOATDATA.ICON_RESET_TIME) );
			
			MainUIScript_NGUI.instance.CheckQuestProgress(29);
            GameManager.instance.PlayEffectSound(petData.PetSound);
			
			return true;

		case CharacterIconStatus.QUEST:
			GetQuestCharacter();
			ChangeIcon(CharacterIconStatus.NONE);

			ResetIconTimer( DataEnum.GetFloat( T_GAMEFLOATDATA.ICON_RESET_TIME) );
            
            GameManager.instance.PlayEffectSound(petData.PetSound);

			return true;

		case CharacterIconStatus.LOVE_NEED:
			// Opens the pet info panel for this pet and, if its controller object is found, asks
			// it to play the matching button effect. The timer uses the heart reset time and the
			// pet goes back to PLAY.
			MainUIScript_NGUI.instance.SelectSeq = this.sequentialNo;
			UIManagerScript.instance.ShowPanel(UI_PANEL.PETINFO_PANEL);
			GameObject controller = GameObject.Find("PetInfoPanel_NGUI Controller");
			if(controller != null)
			{
				controller.SendMessage("Play_GiveLoveBtnEff");				
			}
			ChangeIcon(CharacterIconStatus.NONE);
			
			ResetIconTimer( DataEnum.GetFloat( T_GAMEFLOATDATA.ICON_HEART_RESET_TIME) );
			SelectMovingWait(false);
			return true;
		
		case CharacterIconStatus.UPGRADE:
			MainUIScript_NGUI.instance.SelectSeq = this.sequentialNo;
			
			UIManagerScript.instance.ShowPanel(UI_PANEL.PETINFO_PANEL);
			
			controller = GameObject.Find("PetInfoPanel_NGUI Controller");
			if(controller != null)
			{
				controller.SendMessage("Play_UpgradeBtnEff");				
			}
			ChangeIcon(CharacterIconStatus.NONE);
			
			ResetIconTimer( DataEnum.GetFloat( T_GAMEFLOATDATA.ICON_HEART_RESET_TIME) );
			SelectMovingWait(false);
			return true;	
			
		default:
			break;
		}

		if( MyPlayerInfo.IsCompleteQuest(20010) == false ) // because of villain cleared quest.
		{
			return true;
		}
		
		return false;
		
	}
	
	
	public void ClearHeartIcon()
	{
		if( iconStatus == CharacterIconStatus.LOVE_NEED )
		{
			ChangeIcon(CharacterIconStatus.NONE);
		}
	}
	
	
	/// <summary>
	/// Schedules CheckPetIconVisible after time seconds; a new call replaces any countdown already
	/// running.
	/// </summary>
	public void ResetIconTimer(float time)
	{
		iconResetTime						= time;
		useIconTimer						= true;
	}
	   
		// position
	protected virtual  void UpdateIconPos()
	{
		if( useIconTimer == true )
		{
			if( SceneManager.instance.sceneStatus != SCENE_STATUS.FRIEND_SCENE && SceneManager.instance.sceneStatus != SCENE_STATUS.INTRO_SCENE )
			{
				iconResetTime					-= Time.deltaTime;
				if( iconResetTime < 0.0f)
				{
					useIconTimer				= false;
					CheckPetIconVisible();
				}
			}
		}
		
		if( characterIcon == null || petModel == null)
		{			
			return;
		}
		
		Vector3 screenPosition		= Vector3.one;
		
		switch( iconStatus )
		{
		case  CharacterIconStatus.VILLAIN:
			if(WorldUIScript.instance.mainCamera.gameObject.activeSelf == true )
			{	
				screenPosition		= Camera.main.WorldToScreenPoint( Variable.GetVector3(petModel.transform.position.x,
																							petModel.transform.position.y+GetCharacterHeight()+0.24f,
																							20) );
			}
			
			break;
			
		 default:
			if(WorldUIScript.instance.mainCamera.gameObject.activeSelf == true )
			{
				screenPosition		= Camera.main.WorldToScreenPoint( Variable.GetVector3(petModel.transform.position.x,
																						petModel.transform.position.y+GetCharacterHeight()+SHADOW_Z_DIFF,
																						20) );
			}
			break;
		}
		
		Vector3 worldPosition		= AndroidManager.Instance.nguiCamera.ScreenToWorldPoint(screenPosition);
		
		characterIcon.transform.position	= worldPosition; 
		
		SceneManager.instance.worldManager.DepthSortManager( characterIcon.gameObject );
	}
	
	/// <summary>
	/// Empty hook for subclasses that Update calls every frame.
	/// </summary>
	protected virtual  void UpdateEnergeBar()
	{

	}
	
	//  퀘스트 아이템
	public void AddQuestCharacter(int questKey)
	{
		if(BuildVersion.ISVERSION(256))
		{
			Debug.Log("LOG:TEAM_B =================PetAddQuest = "+questKey.ToString());
		}
		ChangeIcon(CharacterIconStatus.QUEST);
		questList.Add(questKey);
	}
	
	public void RemoveQuestCharacter(int questKey)
	{
		if(BuildVersion.ISVERSION(256))
		{
			Debug.Log("LOG:TEAM_B ==================PetRemoveQuest = "+questKey.ToString());
		}
		questList.Remove(questKey);
	}
	
	// check possile
	
	public bool  PossibleLevelUp()
	{
		PET_INFO	petInfo		= MyPlayerInfo.GetPet(sequentialNo);
		
		if( MainUIScript_NGUI.instance == null )
		{
			return(false);
		}
		
		if( petInfo.petexp	== MainUIScript_NGUI.instance.GetPetLevelUpEXP( petInfo ))
			return true;
		
		return false;
	}
	
	public bool IsHaveGift()
	{
		return(gift);
	}
	
	public bool IsHaveGameMoney()
	{
		return(gameMoney);
	}
	
	public bool IsHaveQuest()
	{
		return( !(questList.Count == 0) );
	}
	
	public bool PossibleUpgrade()
	{
		PET_INFO info		= MyPlayerInfo.GetPet(this.sequentialNo);
		
		return( info.IsPossibleUpgrade() );
	}
	
	/// <summary>
	/// True when the character manager reports this pet's HP below 3.
	/// </summary>
	public bool LoveNeed()
	{
		PET_INFO info		= MyPlayerInfo.GetPet(this.sequentialNo);
				
		if( SceneManager.instance.characterManager.GetPetHP(sequentialNo) < 3 )
		{
			return( true );
		}
		
		return(false);
	}
	
	// 아이콘 터치 
	public void SelectIconClick()
	{
		CheckTouchEvent();
	}
	
	// 아이템 퀘스트 진행
	public void GetQuestCharacter()
	{
		if( questList.Count > 0 )
		{
			QUEST_INFO curQuest 						= MyPlayerInfo.GetQuest(this.questList[0]);
			T_Quest curQuestData						= DB.instance.GetT_Quest(curQuest.questCD.ToString());
			
			curQuest.questStatus						= (int)QUEST_STATUS.PROGRESS_READY;
			
			if (curQuestData.Type == 3)
			{
				curQuest.petCD = DB.instance.ConvertToInt32(petData.KeyIndex);
			}
		    MyPlayerInfo.AddQuest(curQuest);
			
			RemoveQuestCharacter(curQuest.questCD);
			MainUIScript_NGUI.instance.ShowQuestPanel();
			
			ResetFreedomAI();
		}
	}
	
	/// <summary>
	/// Create-or-destroy toggle, so repeated calls with the same value do nothing. SetPosition
	/// keeps the mark over the pet afterwards.
	/// </summary>
	public void ShowCheerUpMark(bool showMark)
	{
		if( showMark == true && cheerUpMark == null)
		{
			cheerUpMark				= GameManager.instance.LoadPrefap( "Effect/Cheerup_EFT_Prefab" );
			cheerUpMark.transform.position = GetMarkPosition();
		}
		
		if( showMark == false && cheerUpMark != null)
		{
			Object.DestroyObject(cheerUpMark);
			cheerUpMark = null;
		}
	}
	
	/// <summary>
	/// Same toggle pattern as the cheer-up mark, but SetPosition does not move this effect.
	/// </summary>
	public void ShowPowerUpEff(bool showMark)
	{
		if( showMark == true && powerUpEff == null)
		{
			powerUpEff				= GameManager.instance.LoadPrefap( "Effect/powerup_world_EFT_Prefab" );
			
			powerUpEff.transform.position = GetMarkPosition();
		}
		
		if( showMark == false && powerUpEff != null)
		{
			Object.DestroyObject(powerUpEff);
			powerUpEff = null;
		}
	}
	
	public void HideMark(bool hide)
	{
	}
	
	/// <summary>
	/// Half the character height above the model and 0.5 lower in z; a collider 1.0 high places it
	/// 0.4 above the model (1.0 * 0.8 * 0.5).
	/// </summary>
	Vector3 GetMarkPosition()
	{
		Vector3 markPos				= petModel.transform.position;
		
		markPos.y += GetCharacterHeight()*0.5f;
		markPos.z -= 0.5f;
		
		return markPos;
	}
	
	/// <summary>
	/// 80% of the model's CapsuleCollider height, so a collider 1.5 high gives 1.2; a model without
	/// one gives 0.
	/// </summary>
	public float GetCharacterHeight()
	{
		CapsuleCollider characterCollider = petModel.GetComponent("CapsuleCollider") as CapsuleCollider;
		
		if( characterCollider == null)
		{
			return 0;
		}
		
		return characterCollider.height*0.8f;
	}
	
	public void SetCharacterParent(Transform trans)
	{
		trans.parent = SceneManager.instance.characterManager.characterRoot.gameObject.transform;
	}

	public void ClearAttachEvent()
	{
		if (attachEffect1 != null)
		{
			Object.DestroyObject(attachEffect1);
			attachEffect1 = null;
		}
		
		if (attachEffect2 != null)
		{
			Object.DestroyObject(attachEffect2);
			attachEffect2 = null;
		}
	}
	
	
	// 공포의 상태  ( 쓰러짐 )
	public void SetPainfulState(bool isPainful)
	{
		if( characterAI.currentState == AI_STATE.CHEER_UP_WAIT || characterAI.currentState == AI_STATE.PRODUCING )
			return;
		
		 if( isPainful )
		 {	 
			 if( characterAI.currentState != AI_STATE.PAINFUL )
			 {
				petWorldPosition				= Get3DPosition(GetObjectMiddlePosition(), tileIndex);
				TransPos(petWorldPosition);
				DestroyPlaceableMark();
				ViewCharacterShadow();
				characterAI.SetAIState(AI_STATE.PAINFUL);
				ChangeAI();
			 }
		 }
		 else
		 {
			ResetFreedomAI();
		 }
	}
	
	/// <summary>
	/// Returns the pet to free AI unless the character manager says all pets are painful, in which
	/// case it forces PAINFUL. In both cases ChangeAI restarts the clip and updates the bubble.
	/// </summary>
	public void ResetFreedomAI()
	{
		if (SceneManager.instance.characterManager.isAllPainful == true)
		{
			characterAI.SetAIState(AI_STATE.PAINFUL);
		}
		else
			characterAI.ResetFreedomAI();
		
		ChangeAI();
	}
		
// 캐릭터 Z 값을 올리는 현상 부분  ( Tool 전용 )
	public virtual void PositionZPull(AI_STATE state)
	{
		characterAI.SetAIState(state);		
		characterAI.isNoMove = true;		
		ChangeAI();
		
		PET_INFO petInfo	= MyPlayerInfo.GetPet(this.sequentialNo );
		Vector3 pos3d;
		if (petInfo != null && petInfo.objectno != 0)
		{
			TileObject placeObject	= SceneManager.instance.worldManager.tileObjectDictionary[petInfo.objectno];
			pos3d = placeObject.GetPetPlacePosition();
		}
		else
		{
			pos3d = Get3DPosition(GetObjectMiddlePosition(), tileIndex);
			pos3d.z -= 400;
		}
		petWorldPosition.z = pos3d.z;
		TransPos(pos3d);
	}
	
	// Tool look view return
	public void PositionZReturn(AI_STATE state)
	{
		characterAI.isNoMove				= false;
		characterAI.SetAIState(state);
		ChangeAI();
		Vector3 pos3d				= Get3DPosition(GetObjectMiddlePosition(), tileIndex);
		pos3d.z						= petWorldPosition.z;
		TransPos(pos3d);
	}
	
	/// <summary>
	/// Sets LEVEL_UP and its clip directly instead of through ChangeAI, so the bubble logic in
	/// ChangeAI does not run here.
	/// </summary>
	public  void ShowLevelUpEffect()
	{
		characterAI.SetAIState(AI_STATE.LEVEL_UP);
		PlayAnimation("levelup");
		
		GameManager.instance.PlayEffectSound("SE_Pet_LevelUp");
		GameManager.instance.LoadPrefap("Effect/Levelup_EFT_Prefab", Variable.GetVector3(petModel.transform.position.x,
																							petModel.transform.position.y,
																							petModel.transform.position.z),
																Quaternion.Euler(0,0,0));
	}
	
	public void ShowBookCallEffect()
	{
		GameManager.instance.LoadPrefap("Effect/leave_EFT_Prefab", Variable.GetVector3(petModel.transform.position.x,
																							petModel.transform.position.y,
																							petModel.transform.position.z - 1.0f),
																Quaternion.Euler(0,0,0));
	}
	
	/// <summary>
	/// Uses the same state and clip as a level up, with a dance effect 1 unit lower in z.
	/// </summary>
	public void ShowItemDropEffect()
	{
		characterAI.SetAIState(AI_STATE.LEVEL_UP);
		PlayAnimation("levelup");
		GameManager.instance.LoadPrefap("Effect/Dance_EFT_Prefab", Variable.GetVector3(petModel.transform.position.x,
																							petModel.transform.position.y,
																							petModel.transform.position.z - 1.0f),
																Quaternion.Euler(0,0,0));
	}
	
	public bool IsCheerUpWait()
	{
		if (characterAI.currentState == AI_STATE.CHEER_UP_WAIT)
			return true;
		
		return false;
	}
}
