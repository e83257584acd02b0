/*
 * Drives design-mode editing of world objects from the world camera panel. Each frame, while
 * design mode is on and the design range object's Object_Data flag is true, it scrolls the camera
 * at screen borders during a move and feeds the range object's x,y to the world manager.
 * DragEndCheck passes the same position on drag end. Button handlers rotate, sell, store to
 * inventory, confirm or cancel the object in ObjectMovingMode. Confirming writes every entry in
 * moveTempList back to the player's deploy records before the list is cleared, and selling waits
 * for the first button of a confirmation popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldCameraScript_NGUI : MonoBehaviour
{
#region Test
	/// <summary>
	/// MatchTempObject compares each MoveTempObject against this static value, which starts at 0.
	/// </summary>
	private static int sequentialNo = 0;

#endregion


#region MonoBehaviour_Function
	void Update()
	{
		if (SceneManager.instance.worldManager.isDesignMode)
		{
			if (UIManagerScript.instance.DesignRangeObj != null)
			{
				// true.Equals(object) is true only when data is a boxed bool equal to true, so a
				// null, false or non-bool value skips the update.
				if (true.Equals(UIManagerScript.instance.DesignRangeObj.GetComponent<Object_Data>().data))
				{
					if (SceneManager.instance.worldManager.ObjectMovingMode != null)
					{
						// Border scrolling runs only while an object is held in ObjectMovingMode;
						// the position update below runs either way.
						InputManager.instance.BorderMoveCamera2();
					}

					// Only x and y of the range object are passed; its z is dropped.
					SceneManager.instance.worldManager.UpdateMovingObject(new Vector2(UIManagerScript.instance.DesignRangeObj.transform.position.x, UIManagerScript.instance.DesignRangeObj.transform.position.y));					
				}
			}
		}
	}

#endregion

	void DragEndCheck()
	{
		if (SceneManager.instance.worldManager.isDesignMode)
		{
			if (UIManagerScript.instance.DesignRangeObj != null)
			{
				if (true.Equals(UIManagerScript.instance.DesignRangeObj.GetComponent<Object_Data>().data))
				{
					// Same guards as Update, so a drag end reaches the world manager only under
					// the conditions that allowed the per-frame updates.
					SceneManager.instance.worldManager.DragEndMoveObject(new Vector2(UIManagerScript.instance.DesignRangeObj.transform.position.x, UIManagerScript.instance.DesignRangeObj.transform.position.y));
				}
			}
		}
	}

	void SelectRotation()
	{

		SceneManager.instance.worldManager.RotateTile();
	}

	void SelectSell()
	{	
		// With nothing in ObjectMovingMode, no popup is shown and nothing is subscribed.
		if (SceneManager.instance.worldManager.ObjectMovingMode != null)
		{
			T_Object t_object = SceneManager.instance.worldManager.ObjectMovingMode.objectData;
			
			//비밀농장일 경우
			if (t_object.WorldObjectType == 7)
			{
				// For world object type 7, COOP_Stat 2, 3 or 4 shows a notice and returns before
				// the sell popup, so SellObjectOK is never subscribed.
				if(MyPlayerInfo.playerInfo.COOP_Stat == 2
				|| MyPlayerInfo.playerInfo.COOP_Stat == 3
				|| MyPlayerInfo.playerInfo.COOP_Stat == 4)
				{
					PopupManager.instance.ShowPopup(POPUP.TYPE0, StringManager.instance.GetString("STR018"), StringManager.instance.GetString("OBJECT_CANNOT_SELL"));
					return;
				}
			}
			PopupManager.instance.ShowPopup(POPUP.TYPE2, StringManager.instance.GetString("STR018"),
				StringManager.instance.GetString("SELL_MSG", StringManager.instance.GetString(t_object.DisplayName)),
				StringManager.instance.GetString("POPUP_OK"), StringManager.instance.GetString("POPUP_NO"),
				t_object.Icon, StringManager.instance.GetString("SELL_PRICE"),
				MainUIScript_NGUI.instance.GetPriceTypeIcon((int) PRICE_TYPE.TYPE_GOLD), t_object.SellPrice.ToString());

			// SellObject runs only when the player presses the popup's first button.
			PopupManager.instance.SelectPopupButton0Event += SellObjectOK;
		}
	}

	void SellObjectOK()
	{
		SellObject();
	}

	void SelectInventory()
	{
		if (SceneManager.instance.worldManager.ObjectMovingMode != null)
		{
			TileObject tile = SceneManager.instance.worldManager.ObjectMovingMode;

			if(tile.objectData.WorldObjectType == 7)
			{
				if(MyPlayerInfo.playerInfo.COOP_Stat == 2
				|| MyPlayerInfo.playerInfo.COOP_Stat == 3
				|| MyPlayerInfo.playerInfo.COOP_Stat == 4)
				{
					PopupManager.instance.ShowPopup(POPUP.TYPE8);
					return;
				}
			}

			// Only objects in produce status EMPTY can be stored. Any other status shows a popup
			// and the object stays in the world.
			if (tile.produceStatus == PRODUCE_STATUS.EMPTY)
			{
				// A false result shows the TYPE1 popup and leaves the object in the world.
				if (MyPlayerInfo.AddInventoryItem(1, tile.objectData, 1))
				{
					MainUIScript_NGUI.instance.Design_SelectEmpty();
					// The same removal call SellObject uses; here no gold is credited, the item
					// goes to inventory category 1 instead.
					SceneManager.instance.worldManager.DesignModeSellObject();
					MyPlayerInfo.UpdateInventoryItemCnt(1, tile.objectData, 1);

					MainUIScript_NGUI.instance.UpdateHappyPoint();
				}
				else
				{
					PopupManager.instance.ShowPopup(POPUP.TYPE1);
				}
			}
			else
			{
				PopupManager.instance.ShowPopup(POPUP.TYPE8);
			}
		}
	}

	void SelectOK()
	{
		// MoveObject must run before moveTempList is cleared below, because it reads that list to
		// write the deploy records.
		MoveObject();

		SceneManager.instance.worldManager.SaveObjectMovingBuffer();
		SceneManager.instance.worldManager.moveTempList.Clear();
		
		MainUIScript_NGUI.instance.Design_SelectEmpty();							
	}

	void SelectCancel()
	{
		SceneManager.instance.worldManager.CancelObjectMoving();
		MainUIScript_NGUI.instance.Design_SelectEmpty();		
	}

	void SelectClose()
	{
		UIManagerScript.instance.HidePanel(UI_PANEL.WORLDCAMERA_PANEL);
		UIManagerScript.instance.HidePanel(UI_PANEL.DESIGN_PANEL);

		// Resets the stored camera size to 0 when both panels close.
		WorldUIScript.instance.mainCameraPreSize = 0.0f;
	}

	void SellObject()
	{
	        // Expects ObjectMovingMode to be non-null, as SelectSell checked before showing the
	        // popup.
	        if (SceneManager.instance.worldManager.ObjectMovingMode.objectData != null)
	        {
	            // The price, number popup and effect position are all read from ObjectMovingMode
	            // before DesignModeSellObject runs; the gold credited comes from this captured
	            // addGold.
	            int addGold = SceneManager.instance.worldManager.ObjectMovingMode.objectData.SellPrice;
	            WorldUIScript.instance.ShowNumber(
	                SceneManager.instance.worldManager.ObjectMovingMode.GetObjectMiddlePosition(),
	                SceneManager.instance.worldManager.ObjectMovingMode.objectData.SellPrice, 1);
	            GameManager.instance.LoadPrefap("Effect/Chappear_EFT_Prefab",
	                SceneManager.instance.worldManager.ObjectMovingMode.GetPetPlacePosition(),
	                Quaternion.identity);
	            MainUIScript_NGUI.instance.Design_SelectEmpty();
	            SceneManager.instance.worldManager.DesignModeSellObject();

	            MyPlayerInfo.UpdateMoney(1, addGold);
	            MainUIScript_NGUI.instance.UpdateHappyPoint();

	            GameManager.instance.PlayEffectSound("SE_UI_Sell");
	        }
	}

    void MoveObject()
    {
        SceneManager.instance.worldManager.SaveObjectMovingBuffer();

        // GetRange(0, Count) makes a shallow copy, so the loop walks a snapshot of the entries.
        List<MoveTempObject> list = SceneManager.instance.worldManager.moveTempList.GetRange(0, SceneManager.instance.worldManager.moveTempList.Count);
        for (int i = 0; i < list.Count; i++)
        {
            TileObject tileObject = SceneManager.instance.worldManager.GetTileObject(list[i].sequentialNo);

            // For each moved entry, the deploy record with the same sequential number gets the
            // tile's current grid index and its isRotate flag as an int, then is stored back
            // through AddDeploy.
            DEPLOY_INFO di = MyPlayerInfo.GetDeploy(list[i].sequentialNo);
            di.posX = tileObject.tileIndex.x;
            di.posY = tileObject.tileIndex.y;
            di.dir = ProtocolStruct.BoolConvertInt(tileObject.isRotate);
            MyPlayerInfo.AddDeploy(di);
        }
    }

#region Test

	/// <summary>
	/// Predicate form: true only when the entry's sequentialNo equals the static sequentialNo.
	/// </summary>
	private static bool MatchTempObject(MoveTempObject tempObject)
	{
		if (tempObject.sequentialNo == sequentialNo)
		{
			return true;
		}

		return false;
	}

#endregion
}
