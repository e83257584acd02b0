/*
 * Shows the expansion requirements for the sector selected in MainUIScript_NGUI and starts its
 * expansion. On Start the panel is rescaled, labels are set, and ShowWorldExtenPanel checks the
 * landmark level plus up to three condition slots read by reflection from the sector's OpenType,
 * OpenKey and OpenCount fields numbered 1 to 3. A condition is gold to spend, a held item count or
 * a placed object count; a met slot is white and toggled on, an unmet one gray. The extend button
 * needs the landmark level and every shown condition, while speed-up needs only the landmark level
 * and a positive cash price. Both actions hide the panel and queue a CommanderController command
 * at the sector's base tile.
 */
using UnityEngine;

public class WorldExtendScript_NGUI : MonoBehaviour 
{
	public UIPanel worldExtendPanel;
	public UILabel landMarkLevel;
	public UIButton extendBtn;

	public UIButton speedUpBtn;
	public UILabel speedUpPrice;

	public GameObject btnEff;
	/// <summary>
	/// Index i here matches field suffix i + 1 in the reflection loop, so three slots cover
	/// OpenType1 to OpenType3.
	/// </summary>
	public GameObject[] slot = new GameObject[3];

	void Start()
	{
		// Places the panel at z 2000 while converting it to the UI resolution.
		GameManager.ConvertUIResolutionNGUI(worldExtendPanel, Variable.GetVector3(0f, 0f, 2000f));

		InitStandardText();
		ShowWorldExtenPanel();
	}

	void InitStandardText()
	{
		// Walks the child path TweenPanel/Title/Label by name, so that hierarchy must exist in the
		// prefab or the GetComponent call throws.
		UILabel label = worldExtendPanel.transform.FindChild("TweenPanel").FindChild("Title").FindChild("Label").GetComponent<UILabel>();
		UILabel label2 = extendBtn.transform.FindChild("Label").GetComponent<UILabel>();
		UILabel label3 = speedUpBtn.transform.FindChild("Label").GetComponent<UILabel>();

		label.text = StringManager.instance.GetString("WORLDEXTEND_STR5");
		label2.text = StringManager.instance.GetString("WORLDEXTEND_STR6");
		label3.text = StringManager.instance.GetString("WORLDEXTEND_STR7");
	}

	#region 부동산 관련

	void ShowWorldExtenPanel()
	{
		// With no sector row, the panel keeps its prefab state and both buttons are left
		// untouched.
		T_Sector t_sector = DB.instance.GetT_Sector(MainUIScript_NGUI.instance.SelectSector);

		if (t_sector != null)
		{
			// The dictionary indexer throws KeyNotFoundException if landmarkSeq has no tile.
			TileObject orgTile = SceneManager.instance.worldManager.tileObjectDictionary[MyPlayerInfo.landmarkSeq];

			bool isOpen = true;				//전부개통할수있는지 아닌지, 개통가능: true, 불가능: false
			bool isSubOpen = true;			//랜드마크레벨달성했는지 체크
			landMarkLevel.text = StringManager.instance.GetString("WORLDEXTEND_STR1") + StringManager.instance.GetString("WORLDEXTEND_STR2", t_sector.LandMarkLevelReq);

			// Example: required level 5 and player level 3 clears both flags, so every shown slot
			// turns gray and both buttons end up disabled.
			if (t_sector.LandMarkLevelReq > MyPlayerInfo.GetLandMarkLevel())
			{
				isOpen = false;
				isSubOpen = false;
			}

			speedUpPrice.text = t_sector.SpeedUpPrice.ToString();

			// For i = 1 the loop reads OpenType2, OpenKey2 and OpenCount2; each field must exist
			// on T_Sector and hold an int, or GetValue or the unboxing cast throws.
			for (int i=0; i<3; i++)
			{
				string openType = "OpenType" + (1 + i);
				System.Reflection.FieldInfo openTypeInfo = t_sector.GetType().GetField(openType);
				int openTypeObject = (int)openTypeInfo.GetValue(t_sector);

				string openKey = "OpenKey" + (1 + i);
				System.Reflection.FieldInfo openKeyInfo = t_sector.GetType().GetField(openKey);
				int openKeyObject = (int)openKeyInfo.GetValue(t_sector);

				string openCount = "OpenCount" + (1 + i);
				System.Reflection.FieldInfo openCountInfo = t_sector.GetType().GetField(openCount);
				int openCountObject = (int)openCountInfo.GetValue(t_sector);

				// OpenType 0 means no condition: the slot is hidden and does not affect isOpen.
				if (openTypeObject != 0)
				{
					UISprite icon = slot[i].transform.FindChild("Icon").GetComponent<UISprite>();
					UILabel countLabel = slot[i].transform.FindChild("Count").GetComponent<UILabel>();
					UILabel descLabel = slot[i].transform.FindChild("Desc").GetComponent<UILabel>();
					UIToggle sl = slot[i].GetComponent<UIToggle>();
					UISlicedSprite bg = slot[i].transform.FindChild("BG").GetComponent<UISlicedSprite>();
					switch ( (OPEN_TYPE) openTypeObject )
					{
						case OPEN_TYPE.TYPE1:
							{
								WorldUIScript.instance.SetIcon_NGUI(icon, MainUIScript_NGUI.instance.GetPriceTypeIcon((int)PRICE_TYPE.TYPE_GOLD));
								// "#,0" adds group separators, for example 12500 becomes "12,500"
								// under a culture that uses commas.
								countLabel.text = openCountObject.ToString("#,0");
								descLabel.text = DB.instance.GetString("STR050");

								// Being able to afford the gold is not enough; the landmark level
								// must also be met for the slot to count as satisfied.
								if (MyPlayerInfo.BuyPossible(PRICE_TYPE.TYPE_GOLD, openCountObject) && isSubOpen)
								{
									bg.color = Color.white;
									sl.value = true;
								}
								else
								{
									bg.color = Color.gray;
									sl.value = false;
									isOpen = false;
								}
							}
							break;
						case OPEN_TYPE.TYPE2:
							{
								T_Item keyItem = DB.instance.GetT_Item(openKeyObject.ToString());

								// If the key item is not found, the slot keeps its prefab look and
								// isOpen is not cleared.
								if (keyItem != null)
								{
									WorldUIScript.instance.SetIcon_NGUI(icon, keyItem.Icon);
									// Counts the key item in inventory category 2.
									int inventoryCount = MyPlayerInfo.GetInventoryItemCnt(2, keyItem.KeyIndex);
									countLabel.text = inventoryCount.ToString() + "/" + openCountObject.ToString();
									descLabel.text = StringManager.instance.GetString("WORLDEXTEND_STR3", StringManager.instance.GetString(keyItem.DisplayName));

									// Example: holding 2 of a required 3 shows "2/3", grays the
									// slot and blocks the extend button.
									if (inventoryCount >= openCountObject && isSubOpen)
									{
										bg.color = Color.white;
										sl.value = true;
									}
									else
									{
										bg.color = Color.gray;
										sl.value = false;
										isOpen = false;
									}
								}
							}
							break;
						case OPEN_TYPE.TYPE3:
							{
								T_Object keyObject = DB.instance.GetT_Object(openKeyObject.ToString());

								if (keyObject != null)
								{
									WorldUIScript.instance.SetIcon_NGUI(icon, keyObject.Icon);
									// Counts how many objects with this key are deployed in the
									// world.
									int placedCount = MyPlayerInfo.GetDeployCount(openKeyObject);
									countLabel.text = placedCount.ToString() + "/" + openCountObject.ToString();
									descLabel.text = StringManager.instance.GetString("WORLDEXTEND_STR4", StringManager.instance.GetString(keyObject.DisplayName));

									if (placedCount >= openCountObject && isSubOpen)
									{
										bg.color = Color.white;
										sl.value = true;
									}
									else
									{
										bg.color = Color.gray;
										sl.value = false;
										isOpen = false;
									}
								}
							}
							break;
					}
				}
				else
				{
					slot[i].gameObject.SetActive(false);
				}
			}

			if (isOpen == false)
			{
				extendBtn.isEnabled = false;
				// Copying disabledColor into defaultColor makes the button look disabled; the
				// enabled branch leaves defaultColor as it is.
				extendBtn.defaultColor = extendBtn.disabledColor;
			}
			else
			{
				extendBtn.isEnabled = true;
			}

			//즉시개통
			//즉시개통불가
			if (!isSubOpen)
			{
				speedUpBtn.isEnabled = false;
				speedUpBtn.defaultColor = speedUpBtn.disabledColor;
			}
			else
			{
				// With the landmark level met but a price of 0, isEnabled is not set here and
				// keeps its earlier state.
				if (t_sector.SpeedUpPrice > 0)
				{
					speedUpBtn.isEnabled = true;
				}
			}
		}
	}

	void SelectSpeedUp()
	{
		T_Sector t_sector = DB.instance.GetT_Sector(MainUIScript_NGUI.instance.SelectSector);

		if (t_sector != null)
		{
			// Cash is checked before the popup, so a player who cannot pay sees the shortage
			// message instead.
			if (MyPlayerInfo.BuyPossible(PRICE_TYPE.TYPE_CASH, t_sector.SpeedUpPrice))
			{
				PopupManager.instance.ShowPopup(POPUP.TYPE2, StringManager.instance.GetString("WORLD_EXTEND_SPPEDUP_TITILE"),
					StringManager.instance.GetString("WORLD_EXTEND_SPPEDUP_MSG"),
					StringManager.instance.GetString("POPUP_OK"), StringManager.instance.GetString("POPUP_NO"), "expend_world",
					StringManager.instance.GetString("WORLD_EXTEND_SPPEDUP_TITILE"), MainUIScript_NGUI.instance.GetPriceTypeIcon((int)PRICE_TYPE.TYPE_CASH),
					 t_sector.SpeedUpPrice.ToString());

				// SelectSpeedUpOK runs only on the popup's first button.
				PopupManager.instance.SelectPopupButton0Event += SelectSpeedUpOK;
			}
			else
			{
				PopupManager.instance.LackOfMoneyMsg(PRICE_TYPE.TYPE_CASH);
			}
		}
	}

	void SelectSpeedUpOK()
	{
		T_Sector t_sector = DB.instance.GetT_Sector(MainUIScript_NGUI.instance.SelectSector);

		if (t_sector != null)
		{
			// Cash is checked again when the player confirms, and the command is queued only if it
			// still suffices.
			if (MyPlayerInfo.BuyPossible(PRICE_TYPE.TYPE_CASH, t_sector.SpeedUpPrice))
			{
				UIManagerScript.instance.HidePanel(UI_PANEL.WORLDEXTEND_PANEL);

				// The command carries the sector key and the world position of the base tile at
				// the sector's IndexX, IndexY.
				CommanderController.instance.AddCommand(CommanderController.COMMMAND_TYPE.CT_WORLD_EXTEND_CASH, t_sector.KeyIndex, SceneManager.instance.worldManager.arrayBaseTile[t_sector.IndexX, t_sector.IndexY].GetPosition());
			}
			else
			{
				//부족하면 팝업 출력
				PopupManager.instance.LackOfMoneyMsg(PRICE_TYPE.TYPE_CASH);
			}
		}
	}

	void CashUseCallBack(int data)
	{
		T_Item T_item = DB.instance.GetT_Item(data.ToString());

		if (T_item != null)
		{
			// The item is added to inventory category 2, the same category the item conditions
			// count.
			if (MyPlayerInfo.AddInventoryItem(2, T_item, 1))
			{
				MyPlayerInfo.UpdateInventoryItemCnt(2, T_item, 1);

				// Re-running the panel refreshes the counts and the buttons; slots hidden earlier
				// stay hidden.
				ShowWorldExtenPanel();
			}
			else
			{
				// Item categories other than 0 and 1 fail without any popup.
				if (T_item.InvenCategory == 0)				//인벤토리칸 부족
				{
					PopupManager.instance.ShowPopup(POPUP.TYPE1);
				}
				else if (T_item.InvenCategory == 1)			//품목갯수 초과
				{
					PopupManager.instance.ShowPopup(POPUP.TYPE2);
				}
			}
		}
	}

	void SelectExtend()
	{
		T_Sector t_sector = DB.instance.GetT_Sector(MainUIScript_NGUI.instance.SelectSector);

		if (t_sector != null)
		{
			UIManagerScript.instance.HidePanel(UI_PANEL.WORLDEXTEND_PANEL);
			// Conditions are not checked again here; the extend button's enabled state decides
			// whether this can be reached.
			CommanderController.instance.AddCommand(CommanderController.COMMMAND_TYPE.CT_WORLD_EXTEND, t_sector.KeyIndex, SceneManager.instance.worldManager.arrayBaseTile[t_sector.IndexX, t_sector.IndexY].GetPosition());
		}
	}

	void SelectClose()
	{
		UIManagerScript.instance.HidePanel(UI_PANEL.WORLDEXTEND_PANEL);
	}

	#endregion 부동산 관련
}
