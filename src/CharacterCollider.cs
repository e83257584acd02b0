using UnityEngine;

/// <summary>
/// On a pet's model (Character.AddCharacterCollider): receives the model's button messages. A tap
/// cheers up a pet waiting on its building, else runs the pet's bubble action, or opens its info
/// panel when it shows none; a long press picks a free pet of one's own farm up, it follows the
/// pointer, and releasing drops it (CharacterManager.DragEndCharacter). Villains only take taps.
/// </summary>
public class CharacterCollider : MonoBehaviour
{
	public Character character;

	private bool isMoving = false;
	private int releaseFrame = -1;

	void Update()
	{
		if( isMoving && UICamera.currentTouch != null && SceneManager.instance.characterManager.characterMovingMode == character )
		{
			SceneManager.instance.characterManager.UpdateMovingCharacter( InputManager.instance.GetCurrentMouseWorldPosition() );
		}
	}

	void SelectIcon()
	{
		// The click that ends a drag is not a tap.
		if( isMoving || releaseFrame == Time.frameCount )
			return;

		// A pet waiting for cheering on its building is cheered up by a tap, as the building is (the
		// tutorial's STEP_2_7 keeps the building itself from taps: MainUIScript_NGUI.IsTutorialTileObject).
		if( !( character is Villain ) && !SceneManager.instance.IsFriendScene() && character.IsCheerUpWait() )
		{
			PET_INFO pet = MyPlayerInfo.GetPet( character.sequentialNo );
			if( pet != null && SceneManager.instance.worldManager.tileObjectDictionary.ContainsKey( pet.objectno ) && SceneManager.instance.worldManager.tileObjectDictionary[ pet.objectno ].CheerUpCheck() )
				return;
		}

		if( character.CheckTouchEvent() )
			return;

		if( character is Villain || SceneManager.instance.IsFriendScene() || SceneManager.instance.worldManager.isDesignMode )
			return;

		WorldUIScript.instance.PickCharacter( character );
	}

	void PresureCharacter()
	{
		if( isMoving || character is Villain || SceneManager.instance.IsFriendScene() || SceneManager.instance.worldManager.isDesignMode )
			return;

		// The tutorial (STEP_2_4) holds the pet in MOVE_WAIT for the player to pick it up.
		if( character.characterAI.IsFreeAI() == false && character.characterAI.currentState != AI_STATE.MOVE_WAIT )
			return;

		CharacterManager manager = SceneManager.instance.characterManager;
		// Where the pet stood is where a drop on a blocked tile sends it back.
		manager.movingAvailableTileIndex = character.tileIndex;
		manager.characterMovingMode = character;
		character.SelectMovingMode( true );
		isMoving = true;
		// The world stays still while the pet is carried.
		GetComponent<UIDragCamera>().enabled = false;
	}

	void ReleaseCharacter()
	{
		if( isMoving == false )
			return;

		isMoving = false;
		releaseFrame = Time.frameCount;
		GetComponent<UIDragCamera>().enabled = true;
		if( SceneManager.instance.characterManager.characterMovingMode == character )
		{
			SceneManager.instance.characterManager.DragEndCharacter();
		}
	}
}
