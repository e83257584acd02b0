/*
 * Handles the design-mode panel's actions on the object the world is currently moving. These
 * actions store it in the inventory, sell it for jelly currency, confirm or cancel its move, or
 * save every moved object into the player's deploy records. Each action goes through
 * SceneManager's worldManager, and several then clear the main UI's design selection. Save and
 * close both hide the camera and design panels; only close resets the camera pre-size.
 */
using UnityEngine;
using System.Collections.Generic;

public class DesignScript_NGUI : MonoBehaviour
{
	public UIPanel designPanel;

	/// <summary>
	/// Static, so every instance shares this value; MatchTempObject compares against it.
	/// </summary>
	static int sequentialNo = 0;

	// Use this for initialization
	void Start ()
	{
		GameManager.ConvertUIResolutionNGUI(designPanel, Variable.GetVector3(0.0f, 0.0f, 2800.0f));
		InitStandardText();
	}

	void InitStandardText()
	{
		UILabel label= designPanel.transform.FindChild("Design Text Box").FindChild("Label").GetComponent<UILabel>();
		label.text = StringManager.instance.GetString("DESIGN_STR1");
	}


	/// <summary>
	/// Confirm handler that runs the sale.
	/// </summary>
	void SellObjectOK()
	{
		SellObject();
	}

	void SelectInventory()
	{ 
		// Nothing happens when no object is being moved.
		if(SceneManager.instance.worldManager.ObjectMovingMode != null)
		{
			TileObject tileObject = SceneManager.instance.worldManager.ObjectMovingMode;

			if(tileObject.objectData.WorldObjectType == Global.WORLD_OBJECT_PET)
			{
				// A pet cannot be stored while COOP_Stat is 2, 3 or 4.
				if(MyPlayerInfo.playerInfo.COOP_Stat == 2 || MyPlayerInfo.playerInfo.COOP_Stat == 3 || MyPlayerInfo.playerInfo.COOP_Stat == 4)
				{
					PopupManager.instance.ShowPopup(ErrorCode.CHAR_STATE_COOP);
					return;
				}
			}

			// Only objects whose produce status is SALE can be stored; any other status gets the
			// same popup as the pet block.
			if(tileObject.produceStatus == Global.ObjectProduceStatus.SALE)
			{
				// A false result means no room, so the object stays in the world and the
				// inventory-full popup is shown.
				if(MyPlayerInfo.AddInventoryItem(ProtocolCode.INVENTORY_HAIR, tileObject.objectData, 1))
				{
					MainUIScript_NGUI.instance.Design_SelectEmpty();
					SceneManager.instance.worldManager.DesignModeSellObject();
					
					// The item count is updated only after the object has been added and removed
					// from the world.
					MyPlayerInfo.UpdateInventoryItemCnt(ProtocolCode.INVENTORY_HAIR, tileObject.objectData, 1);
					MainUIScript_NGUI.instance.UpdateHappyPoint();
				}
				else
				{
					PopupManager.instance.ShowPopup(POPUP.INVEN_FULL);
				}
			}
			else
			{
				PopupManager.instance.ShowPopup(ErrorCode.CHAR_STATE_COOP);
			}
		}
	}

	void SelectOK()
	{
		SceneManager.instance.worldManager.SaveObjectMovingBuffer();
		MainUIScript_NGUI.instance.Design_SelectEmpty();
	}

	void SelectCancel()
	{
		SceneManager.instance.worldManager.CancelObjectMoving();
		MainUIScript_NGUI.instance.Design_SelectEmpty();
	}

	void SelectSave()
	{
		MoveObject();
		SceneManager.instance.worldManager.DesignModeOk();
		SceneManager.instance.worldManager.grid.HideGrid();
		UIManagerScript.instance.HidePanel(UI_PANEL.WORLDCAMERA_PANEL);
		UIManagerScript.instance.HidePanel(UI_PANEL.DESIGN_PANEL);
		MainUIScript_NGUI.instance.CheckQuestProgress(QUEST_TABLE.TYPE_FURNITURE_MOVE);
	}

	void SelectClose()
	{
		UIManagerScript.instance.HidePanel(UI_PANEL.WORLDCAMERA_PANEL);
		UIManagerScript.instance.HidePanel(UI_PANEL.DESIGN_PANEL);
		// Unlike save, closing also resets the camera's stored pre-size to zero.
		WorldUIScript.instance.mainCameraPreSize = 0.0f;
	}

	void SellObject()
	{
		if(SceneManager.instance.worldManager.ObjectMovingMode.objectData != null)
		{
			// The price is captured before the world removes the object, and then credited as
			// jelly.
			int sellPrice = SceneManager.instance.worldManager.ObjectMovingMode.objectData.SellPrice;

			WorldUIScript.instance.ShowNumber(SceneManager.instance.worldManager.ObjectMovingMode.GetObjectMiddlePosition(), 
				SceneManager.instance.worldManager.ObjectMovingMode.objectData.SellPrice, 1);

			GameManager.instance.LoadPrefap(
				"Effect/Chappear_EFT_Prefab",
				SceneManager.instance.worldManager.ObjectMovingMode.GetPetPlacePosition(),
				Quaternion.identity);

			MainUIScript_NGUI.instance.Design_SelectEmpty();
			SceneManager.instance.worldManager.DesignModeSellObject();
			MyPlayerInfo.UpdateMoney(ProtocolCode.CASH_TYPE_JELLY, sellPrice);
			MainUIScript_NGUI.instance.UpdateHappyPoint();

			GameManager.instance.PlayEffectSound("SE_UI_Sell");
		}
	}

	void MoveObject()
	{
		SceneManager.instance.worldManager.SaveObjectMovingBuffer();
		
		// GetRange copies the list, so the loop walks a snapshot of the moved objects.
		List<MoveTempObject> tempList 
			= SceneManager.instance.worldManager.moveTempList.GetRange(0, SceneManager.instance.worldManager.moveTempList.Count);
		
		for(int i = 0; i < tempList.Count; i++)
		{
			TileObject tileObject = SceneManager.instance.worldManager.GetTileObject(tempList[i].sequentialNo);
			DEPLOY_INFO deployInfo = MyPlayerInfo.GetDeploy(tempList[i].sequentialNo);

			// The object's current tile index and rotation overwrite its deploy record, and the
			// record is written back with AddDeploy.
			deployInfo.posX = tileObject.tileIndex.x;
			deployInfo.posY = tileObject.tileIndex.y;
			// The rotation flag is stored in the record as an int.
			deployInfo.dir = ProtocolStruct.BoolConvertInt(tileObject.isRotate);
			MyPlayerInfo.AddDeploy(deployInfo);
		}
	}

	/// <summary>
	/// Matches a temp object against the static sequentialNo, so that field must be set before this
	/// is used as a search predicate.
	/// </summary>
	static bool MatchTempObject(MoveTempObject tempObject)
	{
		if(tempObject.sequentialNo == sequentialNo)
		{
			return true;
		}

		return false;
	}
}
