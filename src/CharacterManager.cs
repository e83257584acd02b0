/*
 * Keeps the world's pet characters in a dictionary keyed by pet sequence number, and creates,
 * places, drags, assigns and removes them. Creation goes through the private CreateCharacter(int),
 * which registers the character, and then one of the placement methods; each of these falls back
 * to FindAroundPlaceableTileIndex when the chosen tile is not placeable. During a drag,
 * characterMovingMode holds the pet being dragged and UpdateMovingCharacter records its last good
 * tile. DragEndCharacter then either hands the pet to a building through CharacterMovingAddProduce
 * or puts it back on a good tile, and CharacterMovingCancel reverts it. CharacterLoad builds the
 * characters from MyPlayerInfo.pet one at a time, and UpdatePerSecond drives gift and game-money
 * timers that count its own calls.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class CharacterManager : MonoBehaviour
{
	public WorldManager worldManager; // 전체를 관리하는 객체
	/// <summary>
	/// Keyed by pet sequential number. Most loops here step a manual enumerator Count times, which
	/// visits every entry in the dictionary's enumeration order.
	/// </summary>
	public Dictionary<int, Character> characterDictionary = new Dictionary<int, Character>();	//이 안에 캐릭터들이 꽉꽉꽉
	/// <summary>
	/// The character being dragged, or null when no drag is active. DragEndCharacter,
	/// CharacterMovingCancel, DeleteCharacter() and a successful CharacterMovingAddProduce(int,int)
	/// clear it.
	/// </summary>
	public Character characterMovingMode;	// 조이고 놓고 있는 캐릭터
	public Vector2 movePos = new Vector2();
	/// <summary>
	/// Last tile the dragged character reached through a successful SetPosition. An x of -10000
	/// marks that no tile is recorded; CreateCharacter(string) writes that mark each time it runs.
	/// </summary>
	public Index2 movingAvailableTileIndex;
	public Index2 movingStartTileIndex;
	public float pickCharacterTime;
	private Vector2 oldPos = Vector2.zero;
	public GameObject characterRoot;
	/// <summary>
	/// Caches the last value given to SetAllCharacterPainful, so that repeating the same value
	/// skips the loop.
	/// </summary>
	public bool isAllPainful;
	/// <summary>
	/// Counted in calls to UpdatePerSecond: game money is granted on every 300th call.
	/// </summary>
	private const int GAMEMONEY_TIME = 300; // 콜리를 주는 시간 : 5분
	private int gameMoneyTime;
	
	/// <summary>
	/// Set once enough gifts have been charged in a friend scene. Only ClearManager resets it, so a
	/// friend visit grants gifts just once.
	/// </summary>
	private bool isFriendGiftDone;
	public void UpdatePerSecond()
	{
		UpdateGiftTime();
		UpdateGameMoneyTime();
	}

	private void UpdateGiftTime()
	{
		// In a friend scene, only the first charge characters whose UpdateGiftTime returns true
		// are counted, and the loop stops there. Outside a friend scene every character is
		// updated.
		int chageCount = 0;
		if(SceneManager.instance.IsFriendScene() && isFriendGiftDone) return;
		// Random.Range with int arguments excludes the upper bound, so charge is 1 or 2. It is
		// drawn again on every call.
		int charge = UnityEngine.Random.Range(1,3);
		Dictionary<int, Character>.Enumerator enumer = characterDictionary.GetEnumerator();
		for(int i = 0; i < characterDictionary.Count; i++)
		{
			enumer.MoveNext();
			Character character = enumer.Current.Value;
			
			if(character.UpdateGiftTime()) chageCount ++;
			if(SceneManager.instance.IsFriendScene() && chageCount >= charge)
			{
				isFriendGiftDone = true;
				return;
			}
		}
	}
	
	private void UpdateGameMoneyTime() 
	{		
		gameMoneyTime ++;
		if(gameMoneyTime >= GAMEMONEY_TIME) 
		{
			int petCount = MyPlayerInfo.GetWorldPetCount();
			if(petCount != 0)
			{
				// The grant count comes from MyPlayerInfo's world pet count, not from the
				// dictionary. For example, 4 pets give 1 + (int)0.8 = 1, 7 give 1 + (int)1.4 = 2,
				// and 10 give 3. The first characters the enumerator yields receive it.
				int charge = 1 + (int)(petCount * 0.2f);
				Dictionary<int, Character>.Enumerator enumer = characterDictionary.GetEnumerator();
				// The loop is bounded by characterDictionary and steps its enumerator. The loop
				// stops at charge, so it reads at most that many characters.
				for(int i = 0; i < characterDictionary.Count; i++) 
				{
					if(i == charge) break;
					enumer.MoveNext();
					Character character = enumer.Current.Value;
					character.GameMoney = true;
					character.ChangeIconStatus(CharacterIconStatus.COLLY);
				}
			}
			// The counter resets even when there are no pets, so the next check comes another 300
			// calls later.
			gameMoneyTime = 0;
		}
	}
	
	public void StartGameScene()
	{
		// Expects a WorldPanel object in the scene. characterRoot becomes the parent that
		// CharacterHide later turns on and off.
		GameObject worldPanel = GameObject.Find("WorldPanel");
		characterRoot = new GameObject("characterRoot");
		characterRoot.transform.parent = worldPanel.transform;
	}

	// *** public character function ***
	
	// 캐릭터를 만든다. 포지션은 차후에. 차후에가 언제가될지는 또 모를 일이죠.
	public Character CreateCharacter(string characterKey)
	{
		// This overload only builds the character from its pet table row. It does not add it to
		// characterDictionary or give it a position.
		Character character = new Character();
		character.SetObjectData(DB.instance.GetT_Pet(characterKey));
	
		// Resetting the recorded tile here means ReturnAvailableLastIndex will not move a dragged
		// pet until UpdateMovingCharacter records a new tile.
		movingAvailableTileIndex.x = -10000;
		return character;
	}
	
	private Character CreateCharacter(int petSequentialNo)
	{
		// Uses the pet's petCD to choose the table row. If petSequentialNo is already a key, the
		// existing entry stays in the dictionary, but the newly built character is still returned.
		PET_INFO petInfo = MyPlayerInfo.GetPet(petSequentialNo);
		Character character = CreateCharacter(petInfo.petCD);
		character.SetSequentialNo(petSequentialNo);
		if( !characterDictionary.ContainsKey(petSequentialNo) ) {
			characterDictionary.Add(petSequentialNo,character);
		}
		character.ResetFreedomAI();
		return character;
	}
	// 랜덤배치
	public Character CreateRandomPositionCharacter(int petSequentialNo, bool showEffect = false)
	{
		// When the pet claims a building, the building must exist and its deploy info must point
		// back at this pet. If either check fails, the link is cleared (petstatus 2, objectno 0)
		// and the pet is placed on a random tile instead.
		Character character = CreateCharacter(petSequentialNo);
		PET_INFO petInfo = MyPlayerInfo.GetPet(petSequentialNo);

		if(petInfo.objectno != 0)
		{
			WorldManager worldManager = SceneManager.instance.worldManager;
			if(!worldManager.tileObjectDictionary.ContainsKey(petInfo.objectno))
			{
				if(BuildVersion.ISVERSION(256))
					Debug.Log("ALRARO:DEV CreateRandomPositionCharacter() petInfo.objectno " + petInfo.objectno + " Invalid");
					
				petInfo.petstatus = 2;
				petInfo.objectno = 0;
				// The changed pet info is passed to AddPet only after MyPlayerInfo.loadComplete.
				// During loading it is just edited in place.
				if(MyPlayerInfo.loadComplete) MyPlayerInfo.AddPet(petInfo);
				CreateCameraPositionCharacter(character, showEffect);
				return character;
			}
			else
			{
				// The pet is attached to the building before the back-reference check. If that
				// check fails, the random placement below moves it again.
				character.ObjectConnectPosition(petInfo.objectno);
				TileObject tileObject = SceneManager.instance.worldManager.tileObjectDictionary[petInfo.objectno];
				if(tileObject.GetDEPLOY_INFO().petSeq != petSequentialNo)
				{
					if(BuildVersion.ISVERSION(256))
						Debug.Log("ALRARO:DEV CreateRandomPositionCharacter() petSequentialNo" + petSequentialNo + " Invalid");
					petInfo.petstatus = 2;
					petInfo.objectno = 0;
						
					if(MyPlayerInfo.loadComplete) MyPlayerInfo.AddPet(petInfo);
					CreateCameraPositionCharacter(character, showEffect);
					return character;
				}
			}
		}
		else
		{
			// Despite its name, this overload picks a random tile; it does not use the camera.
			CreateCameraPositionCharacter( character , showEffect);
		}

		return character;
	}

	// 현재 캐릭터의 SetPosition부터 실행시켜야지만 해당된다.
	// 캐릭터의 위치를 정하는 함수는 항상 캐릭터가 써줘야 한다.
	public Character CreateCameraPositionCharacter( Character character , bool showEffect)
	{
		// Tries up to 100 random tiles. Each axis is drawn from 0 to tileCount minus 1, and the
		// first placeable tile is used.
		int x; int y;
		for(int i = 0; i < 100; i++)
		{
			x = UnityEngine.Random.Range(0, worldManager.tileCount.x);
			y = UnityEngine.Random.Range(0, worldManager.tileCount.y);
			if(worldManager.IsPlaceableCharacter(x,y))
			{
				character.SetPosition(x,y);
								
				if(showEffect)
					character.ShowCreateEffect();
				return character;
			}
		}
		// All 100 tries failed, so the pet goes to tile (10,10) and, if that is blocked, to the
		// nearest placeable tile found around it.
		character.SetPosition(10,10);
		if(!character.IsPlaceableCharacter())
		{
			FindAroundPlaceableTileIndex(character, character.tileIndex);
		}
		
		if(showEffect)
			character.ShowCreateEffect();
		return character;
	}

	// 카메라 중앙
	public Character CreateCameraPositionCharacter(int petSequentialNo)
	{
		Character character = CreateCharacter(petSequentialNo);
		
		// 카메라의 중앙부
		Vector3 screenVector3 = UnityEngine.Camera.mainCamera.transform.position;
		// The main camera's world position is turned into a tile index, so the new pet appears at
		// the centre of the view. Unlike the random overload, this one always plays the effect and
		// the sound.
		Index2 index2 = worldManager.GetTileIndexFromPosition((Vector2)screenVector3);

		character.SetPosition(index2);

		if(!character.IsPlaceableCharacter())
		{
			FindAroundPlaceableTileIndex(character, character.tileIndex);
		}
		
		character.ShowCreateEffect();
		GameManager.instance.PlayEffectSound("SE_Pet_Appear");
		return character;
	}

	// 인덱스 번호 넣어서 잡기.
	public Character CreateCharacterIndexPosition(int petSequentialNo, int xIndex, int yIndex)
	{
		Character character = CreateCharacter(petSequentialNo);
		// The given indices are used as they are. A blocked tile leads to the nearest placeable
		// one instead.
		character.SetPosition(xIndex, yIndex);
		
		if(!character.IsPlaceableCharacter())
		{
			FindAroundPlaceableTileIndex(character, character.tileIndex);
		}
		character.ShowCreateEffect();
		return character;
	}

	// 캐릭터 이동시키기.
	public void UpdateMovingCharacter(Vector2 position)
	{
		if(characterMovingMode == null)
		{
			if(BuildVersion.ISVERSION(256))
				Debug.LogError("UpdateMovingCharacter() characterMovingMode == null");
			return;
		}
		// The pointer position is shifted down by a table value before it becomes a tile. A move
		// that SetPosition rejects keeps the previously recorded tile.
		position.y -= DataEnum.GetFloat(T_GAMEFLOATDATA.PLACE_CIRCLE_DOWN_VALUE);
		Index2 index2;
		if(characterMovingMode.SetPosition(position , out index2))
		{
		    movingAvailableTileIndex = index2;
		}
	}
	
	public void DeleteCharacter()
	{
		if(characterMovingMode == null)
		{
			if(BuildVersion.ISVERSION(256))
				Debug.LogError("DeleteCharacter() characterMovingMode == null");
			return;
		}
		
		// Only the dragged character is removed. Its sequence number is looked up so that the
		// dictionary no longer holds a freed character.
		if(characterDictionary.ContainsKey( characterMovingMode.sequentialNo) ) {
			characterDictionary.Remove(characterMovingMode.sequentialNo);
		}

		characterMovingMode.Free();
		characterMovingMode = null;
	}
	
	public void DeleteCharacter(int sequentialNo)
	{
		// An unknown sequence number is ignored.
		if(characterDictionary.ContainsKey( sequentialNo) ) {
			characterDictionary[sequentialNo].Free();
			characterDictionary[sequentialNo] = null;
			characterDictionary.Remove(sequentialNo);
		}
	}

	// 깔끔하게 들어간구만 훌륭하다.
	public void ClearManager()
	{
		// Clears marks and effects first. For a pet linked to a building, it also frees that
		// building's cheer-up effect, which assumes every nonzero objectno is a key of
		// tileObjectDictionary.
		Dictionary<int,Character>.Enumerator dicEnum = characterDictionary.GetEnumerator();

		for(int i = 0; i < characterDictionary.Count; i ++)
		{
			dicEnum.MoveNext();
			Character character = dicEnum.Current.Value;
			character.ShowCheerUpMark(false);
			character.ShowPowerUpEff(false);
			PET_INFO petInfo = MyPlayerInfo.GetPet(character.sequentialNo);
			if(petInfo != null)
			{
				if(petInfo.objectno != 0)
				{
					TileObject tileObject = SceneManager.instance.worldManager.tileObjectDictionary[petInfo.objectno];
					tileObject.FreeCheerUpEffect();
				}
			}
			character.Free();
			character = null;
		}
		// The dictionary is cleared only after the loop, because removing entries while the
		// enumerator is active would invalidate it.
		characterDictionary.Clear();
		isFriendGiftDone = false;	
	}

	// *** member function ***
	public void DragEndCharacter()
	{
		//셀렉트 한 오브젝트 위치로 보내야 한다. 만약에 선택되지 않았을 경우 원래자리로 돌아가야한다..
		bool isPossibleAddObject = false;
		
		//해당 위치에 오브젝트 있는지 체크.
		if(!characterMovingMode.IsPlaceableCharacter())
		{
			// A pet dropped on a building that takes it stays there for CharacterMovingAddProduce,
			// which reads the building under it; otherwise it goes back to its last valid tile.
			isPossibleAddObject = characterMovingMode.IsAvailableAddObject();

			// A drop on a tile that is not placeable stuns the pet. The stun is lifted below only
			// when a building takes it.
			characterMovingMode.characterAI.isStun = true;
			if(!isPossibleAddObject)
				ReturnAvailableLastIndex();
			if(BuildVersion.ISVERSION(256))
				Debug.Log("ALRARO:DEV " + Time.frameCount +" stun stun" + UnityEngine.StackTraceUtility.ExtractStackTrace());
		}
		
		//해당 위치에 오브젝트 있으면.
		if(characterMovingMode.IsAvailableAddObject() && isPossibleAddObject)
		{
			// Reached only when the drop tile was not placeable and the building under the pet
			// accepts it. A drop on a placeable tile leaves isPossibleAddObject false and goes to
			// the else branch.
			characterMovingMode.characterAI.isStun = false;
			// The int overload clears characterMovingMode once the pet is linked to the building.
			CharacterMovingAddProduce();
		}
		else
		{
			//없으면 원래 자리로 복귀.
			if(!isPossibleAddObject)
			{
				characterMovingMode.SelectMove(Vector2.zero);
			}
			
			// If no good tile was recorded (x still -10000), the pet is still blocked here, so the
			// nearest placeable tile is searched for.
			if(!characterMovingMode.IsPlaceableCharacter())
			{
				FindAroundPlaceableTileIndex(characterMovingMode, characterMovingMode.tileIndex);
			}
			characterMovingMode.SelectMovingMode(false);
			characterMovingMode = null;
		}
	}

	// 잠시 위치한 장소에서 원래 위치로 가져옴.
	public void ReturnAvailableLastIndex()
	{
		//장소를 바꾼적이 없기 때문에 원래 위치로 돌아감.
		if(characterMovingMode.IsPlaceableCharacter()) return;

		// A pet already on a placeable tile keeps its position. Otherwise it moves to the recorded
		// tile, when one exists.
		if(movingAvailableTileIndex.x != -10000)
		{
			characterMovingMode.SetPosition(movingAvailableTileIndex.x, movingAvailableTileIndex.y);
		}
	}

	// 반짝거림 제거와 캐릭터 제거
	public void CharacterMovingCancel()
	{
		if(characterMovingMode == null)
		{
			if(BuildVersion.ISVERSION(256))
				Debug.LogError(characterMovingMode);
			return;
		}
		// Puts the pet back on its last good tile and then ends the drag.
		ReturnAvailableLastIndex();
		characterMovingMode.SelectMovingMode(false);
		characterMovingMode = null;
	}

	public void CharacterMovingAddProduce()
	{
		if(BuildVersion.ISVERSION(256))
			Debug.Log("ALRARO:DEV CharacterMovingAddProduce");
		if(characterMovingMode == null)
		{
			if(BuildVersion.ISVERSION(256))
				Debug.Log("ALRARO:DEV " + characterMovingMode);
			return;
		}
		// The building under the dragged pet. If there is none, the method returns and the drag
		// stays active.
		TileObject tileObject = characterMovingMode.GetCurrentTileObject();
		if(tileObject == null)
		{
			if(BuildVersion.ISVERSION(256))
				Debug.Log("ALRARO:DEV " + characterMovingMode);
			return;
		}
		characterMovingMode.SelectMovingMode(false);
		CharacterMovingAddProduce(characterMovingMode.sequentialNo, tileObject.sequentialNo );
	}

	// 애니메이션 시작.
	public void CharacterMovingAddProduce(int petSequentialNo, int objectSequentialNo )
	{
		// Both sequence numbers must be keys of their dictionaries. The building must also be
		// growing, or the method returns without linking.
		if(!characterDictionary.ContainsKey(petSequentialNo))
		{
			if(BuildVersion.ISVERSION(256))
				Debug.Log("ALRARO:DEV CharacterMovingAddProduce petSequentialNo " + petSequentialNo + " Invalid");
			return;
		}
		
		if(!worldManager.tileObjectDictionary.ContainsKey(objectSequentialNo))
		{
			if(BuildVersion.ISVERSION(256))
				Debug.Log("ALRARO:DEV CharacterMovingAddProduce objectSequentialNo " + objectSequentialNo + " Invalid");
			return;
		}		

		Character character = characterDictionary[petSequentialNo];
		TileObject tileObject = worldManager.tileObjectDictionary[objectSequentialNo];
		if(!tileObject.IsGrowing()) return;

		// Links both ways: the character records the building and the building records the pet.
		// Only then does the drag end and the tutorial step get checked.
		character.SetObjectProduce(objectSequentialNo);
		tileObject.SetPet(petSequentialNo);
		characterMovingMode = null;
		GameManager.instance.PlayEffectSound("SE_Pet_Work");
		TUTORIAL_TABLE.TutorialFinishCheck(TUTORIAL_STEP.STEP_2_5);
	}

	public Character GetCharacter(int seqno)
	{
		// Returns null for a sequence number that isn't registered.
		if(characterDictionary.ContainsKey(seqno))
		{
			return characterDictionary[seqno];
		}
		if(BuildVersion.ISVERSION(256))
			Debug.Log("ALRARO:DEV GetCharacter() petSequentialNo " + seqno + " Invalid");
		return null;
	}

	#region Quest ---

	// 캐릭터에게 퀘스트 지급
	public void AddQuestCharacter( int questKey )
	{
		// Quests are handed out only after quest 20018 is complete, and only while fewer than 2
		// quests are held in total.
		if ( MyPlayerInfo.IsCompleteQuest( 20018 ) == false )
			return;

		// 추가 가능 갯수보다 넘쳤으면 넘어가도록 수정
		if ( GetExtraQuestTotalCount() >= 2 )
			return;

		Dictionary<int,Character>.Enumerator dicEnum = characterDictionary.GetEnumerator();
		for(int i = 0; i < characterDictionary.Count; i ++)
		{
			dicEnum.MoveNext();
			Character _character = dicEnum.Current.Value;
			// Gives the quest to the first character in enumeration order that is neither working
			// nor holding a quest. The return means at most one pet gets it per call.
			if( !_character.IsWorkingPet() && !_character.IsHaveQuest() )
			{
				// 빈 펫에게 현재 퀘스트를 넣어준다.
				_character.AddQuestCharacter( questKey );
				
				_character.ChangeIconStatus(CharacterIconStatus.QUEST); 
				return;
			}
		}
	}

	// 캐릭터가 가지고 있는 퀘스트 제거
	public void RemoveQuestCharacter( int questKey )
	{
		// Every character is asked to drop questKey, whether or not it holds it.
		Dictionary<int,Character>.Enumerator dicEnum = characterDictionary.GetEnumerator();
		for(int i = 0; i < characterDictionary.Count; i ++)
		{
			dicEnum.MoveNext();
			Character _character = dicEnum.Current.Value;
			// 일단 반복문 전부 돌리는걸로 가자
			_character.RemoveQuestCharacter( questKey );
		}
	}
	
	/// <summary>
	/// 마구간에 있는 펫을 제외한 퀘스트 전담 중인 펫의 마릿수 
	/// </summary>
	// 퀘스트 진행 중인 펫 마릿수
	public int GetExtraQuestTotalCount()
	{
		// Adds the count stored in MyPlayerInfo to the characters currently holding a quest. For
		// example, 1 stored plus 1 character gives 2, and AddQuestCharacter then refuses.
		int count = MyPlayerInfo.GetHaveExtraQuestCount();

		Dictionary<int,Character>.Enumerator dicEnum = characterDictionary.GetEnumerator();
		for(int i = 0; i < characterDictionary.Count; i ++)
		{
			dicEnum.MoveNext();
			Character _character = dicEnum.Current.Value;

			if( _character.IsHaveQuest() )
				count++;
		}
		
		return count;
	}

	#endregion

	public void FindAroundPlaceableTileIndex(Character character, Index2 index)
	{
		if(character == null)
		{
			if(BuildVersion.ISVERSION(256))
				Debug.LogError(character);
			return;
		}
		WorldManager worldManager = SceneManager.instance.worldManager;
		Index2 findedIndex = Variable.GetIndex2();
		// Calls FindPlaceableCharacterTile up to 100 times with a growing third argument and stops
		// at the first success. The out value from the last call is what SetPosition receives.
		for(int i = 0; i < 100; i++ )
		{
			if(worldManager.FindPlaceableCharacterTile(index, 1, i, out findedIndex)) break;
		}
		character.SetPosition(findedIndex);
		
	}
	
	public void CharacterHide(bool isHide)
	{
		// Hiding the root deactivates the characters under it. Cheer-up marks are still switched
		// one by one for characters in CHEER_UP_WAIT.
		characterRoot.SetActive(!isHide);
		
		if(isHide)
		{
			Dictionary<int, Character>.Enumerator enumer = characterDictionary.GetEnumerator();
			for(int i = 0; i < characterDictionary.Count; i++)
			{
				enumer.MoveNext();
				Character character = enumer.Current.Value;
				if( null != character && AI_STATE.CHEER_UP_WAIT == character.characterAI.currentState)
				{
					character.ShowCheerUpMark(false);
				}
			}
		}
		else
		{
			Dictionary<int, Character>.Enumerator enumer = characterDictionary.GetEnumerator();
			for(int i = 0; i < characterDictionary.Count; i++)
			{
				enumer.MoveNext();
				Character character = enumer.Current.Value;
				if(null != character)
				{
					if( AI_STATE.CHEER_UP_WAIT == character.characterAI.currentState)
					{
						character.ShowCheerUpMark(true);
					}
					// On show, pets with petstatus 2 that stand on a blocked tile are moved to the
					// nearest placeable tile before their animation restarts.
					if(!character.IsPlaceableCharacter() && MyPlayerInfo.GetPet(character.sequentialNo).petstatus == 2)
					{
						FindAroundPlaceableTileIndex(character, character.tileIndex);
					}
					character.ResetPlayAiAnimation();
				}
			}
		}
	}
	
	public void HideMark(bool hide)
	{
		Dictionary<int, Character>.Enumerator enumer = characterDictionary.GetEnumerator();
		for(int i = 0; i < characterDictionary.Count; i++)
		{
			enumer.MoveNext();
		}
	}
	
	public bool GetAroundPlaceableCharacter(out int petSequentialNo, out Index2 position)
	{	
		Dictionary<int, Character>.Enumerator enumer = characterDictionary.GetEnumerator();
		for(int i = 0; i < characterDictionary.Count; i++)
		{
			enumer.MoveNext();
			Character character = enumer.Current.Value;
			position = character.tileIndex;
			petSequentialNo = character.sequentialNo;
			
			// For each character, checks the neighbour tiles at x+1, y+1, x-1 and y-1 in that
			// order. It returns the first placeable one together with that character's sequence
			// number.
			position.SetIndex(character.tileIndex.x + 1,character.tileIndex.y);
			if(worldManager.IsPlaceableCharacter(position.x, position.y))
			{
				return true;
			}
			position.SetIndex(character.tileIndex.x,character.tileIndex.y + 1);
			if(worldManager.IsPlaceableCharacter(position.x, position.y))
			{
				return true;
			}
			position.SetIndex(character.tileIndex.x - 1,character.tileIndex.y);
			if(worldManager.IsPlaceableCharacter(position.x, position.y))
			{
				return true;
			}
			position.SetIndex(character.tileIndex.x,character.tileIndex.y - 1);
			if(worldManager.IsPlaceableCharacter(position.x, position.y))
			{
				return true;
			}
		}
		
		// No neighbour was free, or there are no characters, so the outputs become 0 and index
		// (0,0).
		petSequentialNo = 0;
		position = Variable.GetIndex2();
		position.SetIndex(0,0);
		return false;
	}
	
	public void SetAllCharacterPainful(bool isPainful)
	{
		// A repeated call with the current state does nothing.
		if(isPainful == isAllPainful) return;
		
		isAllPainful = isPainful;
		Dictionary<int, Character>.Enumerator enumer = characterDictionary.GetEnumerator();
		for(int i = 0; i < characterDictionary.Count; i++)
		{
			enumer.MoveNext();
			Character character = enumer.Current.Value;			
			character.SetPainfulState(isPainful);
		}
		
		if(BuildVersion.ISVERSION(256))
			Debug.Log("ALRARO:DEV SetPainfulState(" + isPainful + ")");
	}
	
	
	
	// 카드 사용 체력이 MAX 체력보다 낮아야지 체력 업그레이드 팝업이 뜬다.
	public bool IsNeedLove(PET_INFO petInfo)
	{
		// True only while HP is below the computed maximum.
		return (GetPetHP(petInfo) < GetPetMaxHp(petInfo)) ? true : false;
	}
	
	// 펫 체력 구하기
	public int GetPetHP(PET_INFO petInfo)
	{
		return petInfo.pethp;
	}
	
	// 펫 체력 구하기
	public  int GetPetHP( int petSeq)
	{
		return GetPetHP( MyPlayerInfo.GetPet(petSeq));
	}
	
	// petInfo를 파라미터로 받아서 펫의 최대 체력(MAX HP)을 계산
	public static int GetPetMaxHp(PET_INFO petInfo)
	{
		// Example: with TiredCount 3, BaseHP 10, HPWeight 2 and level 5, the result is 3 + 10 + 2
		// × 5 = 23. The cast truncates any fraction.
		T_Pet pet = DB.instance.GetT_Pet(petInfo.petCD);
		// Hp = 체력소모 횟수(페트레벨업에 따라 변함) + 테이블에 저장된 최대  체력 + 페트 레벨 * 가중치
		return (int)(pet.TiredCount + pet.LevelInfo.linkT_PetLevelInfo.BaseHP + pet.LevelInfo.linkT_PetLevelInfo.HPWeight * petInfo.petlvl);
	}
	
	// 내가 최대체력까지 얼마나 덜 나왔는지
	public int GetHpNeedCount(PET_INFO petInfo)
	{
		// Example: a maximum of 23 and HP of 20 give 3.
		return GetPetMaxHp(petInfo) - GetPetHP(petInfo);		
	}
	
	// 상승치 구하기
	public int GetPetProductionIncrease(T_Object _object, T_Pet pet)
	{
		// The base value applies unless the pet's Job matches the building type: Job 1 for FARM, 2
		// for PRODUCTION or PRODUCTION3, 3 for COMPOUND or MAGIC_BAG, and 4 for ADVENTURE. For
		// example, a Job 2 pet on a FARM gets the base value.
		int value = pet.ProductionIncrease;
		
		switch((WORLD_OBJECT_TYPE)_object.WorldObjectType)
		{
			case WORLD_OBJECT_TYPE.FARM:
				if(pet.Job == 1)
					value = pet.ProductionIncrease_Job;
				break;
			case WORLD_OBJECT_TYPE.PRODUCTION:
			case WORLD_OBJECT_TYPE.PRODUCTION3:
				if(pet.Job == 2)
					value = pet.ProductionIncrease_Job;
				break;
			case WORLD_OBJECT_TYPE.COMPOUND:
			case WORLD_OBJECT_TYPE.MAGIC_BAG:	// 보물받이 관련 추가
				if(pet.Job == 3)
					value = pet.ProductionIncrease_Job;
				break;
			case WORLD_OBJECT_TYPE.ADVENTURE:
				if(pet.Job == 4)
					value = pet.ProductionIncrease_Job;
			break;
		}
		return value;
	}

	// 증가비율 구하기
	public float GetPetCheerUpIncreaseTime(T_Object _object, T_Pet pet)
	{
		// Uses the same Job-to-building-type matching as GetPetProductionIncrease, applied to the
		// cheer-up time values.
		float value = pet.CheerUpIncreaseTime;
		
		switch((WORLD_OBJECT_TYPE)_object.WorldObjectType)
		{
			case WORLD_OBJECT_TYPE.FARM:
				if(pet.Job == 1)
					value = pet.CheerUpIncreaseTime_Job;
				break;
			case WORLD_OBJECT_TYPE.PRODUCTION:
			case WORLD_OBJECT_TYPE.PRODUCTION3:
				if(pet.Job == 2)
					value = pet.CheerUpIncreaseTime_Job;
				break;
			case WORLD_OBJECT_TYPE.COMPOUND:
			case WORLD_OBJECT_TYPE.MAGIC_BAG:	// 보물받이 관련 추가
				if(pet.Job == 3)
					value = pet.CheerUpIncreaseTime_Job;
				break;
			case WORLD_OBJECT_TYPE.ADVENTURE:
				if(pet.Job == 4)
					value = pet.CheerUpIncreaseTime_Job;
			break;
		}
		return value;
	}
	
	// 체력 카드 사용하기
	public bool AddTiredLovelyCount(PET_INFO petInfo)
	{
		// 펫 체력이 최대 체력보다 낮을 때만 쓸수 있게
		if(IsNeedLove(petInfo) == false) return false;


		// 체력카드 가격 이상의 도토리가 있는가?	
		if(MyPlayerInfo.BuyPossible(3, 1) == false)
		{
			// Returns false when the pet is already at maximum HP or when there is not enough
			// currency 3. Otherwise it spends 1, reports progress for quest type 8, raises HP by 1
			// and saves the pet with AddPet.
			PopupManager.instance.LackOfMoneyMsg(3);
			return false;
		}		
		
		//있으면 가격을 깎자
		MyPlayerInfo.UpdateMoney(3,-1);

        MainUIScript_NGUI.instance.CheckQuestProgress(8, -1);
		// 체력을 1 증가시킨다.
		petInfo.pethp++;
		
		MyPlayerInfo.AddPet(petInfo);
		GameManager.instance.PlayEffectSound("SE_Pet_Heal");
		return true;
	}
	
	// 아이템으로 체력풀로 채우기
	public bool AddFullTiredLovelyCount(PET_INFO petInfo)
	{
		// The cost equals the missing HP. For example, a maximum of 23 and HP of 20 cost 3, and HP
		// is then set straight to the maximum.
		int needCount = GetHpNeedCount(petInfo);		
		
		// 체력카드 가격 이상의 도토리가 있는가?	
		if(MyPlayerInfo.BuyPossible(3, needCount) == false)
		{
			PopupManager.instance.LackOfMoneyMsg(3);
			return false;
		}
		
		//있으면 가격을 깎자
		MyPlayerInfo.UpdateMoney(3,-needCount);

        MainUIScript_NGUI.instance.CheckQuestProgress(8, -needCount);
		// 체력을 최대로 채운다.
		petInfo.pethp = GetPetMaxHp(petInfo);
		
		MyPlayerInfo.AddPet(petInfo);
		GameManager.instance.PlayEffectSound("SE_Pet_Heal");
		return true;
	}
	
	// 월드에 펫파는 중인 펫 처리
	public void AllCharacterIconDisable()
	{
		Dictionary<int, Character>.Enumerator enumer = characterDictionary.GetEnumerator();
		for(int i = 0; i < characterDictionary.Count; i++)
		{
			enumer.MoveNext();
			Character character = enumer.Current.Value;
			// Every character's icon is set to NONE.
			character.ChangeIcon(CharacterIconStatus.NONE);
		}
	}


	public void AllCharacterIconSetVisible( bool bVisible)
	{
		Dictionary<int, Character>.Enumerator enumer = characterDictionary.GetEnumerator();
		for(int i = 0; i < characterDictionary.Count; i++)
		{
			enumer.MoveNext();
			Character character = enumer.Current.Value;
			// Characters that have no icon are skipped.
			if(null != character.characterIcon)
			{
				character.characterIcon.gameObject.SetActive(bVisible);
			}
		}
	}
	
	public void StartCharacterLoad()
	{
		// Started by name, so StopCoroutine with the same name in StopCharacterLoad can stop it.
		StartCoroutine("CharacterLoad");
	}
	
	public void StopCharacterLoad()
	{
		StopCoroutine("CharacterLoad");
	}

	IEnumerator CharacterLoad()
	{
		// Handles one stored pet per step and waits LOAD_INTERVAL seconds after each one,
		// including pets that produce no character.
		Dictionary<int, PET_INFO>.Enumerator enummer = MyPlayerInfo.pet.GetEnumerator();
		for(int i = 0; i < MyPlayerInfo.pet.Count; i++)
		{
			enummer.MoveNext();
			PET_INFO petInfo = enummer.Current.Value;
			
			if(petInfo.petstatus == 2 || petInfo.petstatus == 3)
			{
				CreateRandomPositionCharacter(petInfo.seqno, false);	
			}
			else if(petInfo.petstatus == 4)
			{
				// For petstatus 4, a pet with no building, or whose building's object is not
				// ADVENTURE, is reset to petstatus 2, placed on the map and saved. Otherwise it
				// only takes an adventure slot, and no character is created.
				DEPLOY_INFO deployInfo = MyPlayerInfo.GetDeploy(petInfo.objectno);
				if(petInfo.objectno == 0)
				{
					petInfo.petstatus = 2;
					CreateRandomPositionCharacter(petInfo.seqno, false);
					MyPlayerInfo.AddPet(petInfo);
				}
				else
				{
					T_Object _object = DB.instance.GetT_Object(deployInfo.objCD);
					if(_object != null && _object.WorldObjectType != (int)WORLD_OBJECT_TYPE.ADVENTURE)
					{
						petInfo.petstatus = 2;
						petInfo.objectno = 0;
						CreateRandomPositionCharacter(petInfo.seqno, false);
						MyPlayerInfo.AddPet(petInfo);
					}					
					else
					{
						// 비워진 자리를 찾아 이 펫을 임시 파견 보냄.
						for(int j = 0; j < (int)ADVENTURE_PET.NUM; j++)
						{
							if(deployInfo.adventurePet[j] == 0)
							{
								// The pet fills the first empty adventure slot, and the building's
								// produce status is refreshed. If every slot is taken, nothing
								// changes.
								deployInfo.adventurePet[j] = petInfo.seqno;
								
								WorldUIScript.instance.ChangeProduceStatus(SceneManager.instance.worldManager.tileObjectDictionary[deployInfo.seqno]);
								break;
							}
						}
					}
				}
			}
			
			yield return new WaitForSeconds(DataEnum.GetFloat(T_GAMEFLOATDATA.LOAD_INTERVAL));
		}
	}

}
