/*
 * Builds and drives a production-choice list for either a farm tile or a scarecrow. Start fills
 * itemlist once with the keys of type-1 productions linked to one fixed object. ShowContainer then
 * titles and places the panel, and UpdateListItem hands the list to the drag panel, whose per-row
 * callback fills each row and stores a ProductionItemInfo on it. A row click lands in
 * SelectProductionListItem, which reads that info back: farm mode queues a production command on
 * the cached tile, and scarecrow mode opens a confirm popup whose OK button runs SelectAllFarmSeed
 * on the row kept in dpc. The mode comes from MainUIScript_NGUI.instance.curProductListStatus_NGUI
 * and is read anew at each step.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProductListScript_NGUI : MonoBehaviour
{
	/// <summary>
	/// INIT is -1, so the implicit values that follow are NONE 0, FARM 1 and SCARECROW 2.
	/// </summary>
	public enum PRODUCTLIST_STATUS
	{
		INIT = -1,
		NONE,
		FARM,
		SCARECROW,
	}

	public UIPanel productionPanel;
	public UIDraggablePanel2 dragPanel;
	public UIGrid grid;
	public GameObject productListItemPref;

	/// <summary>
	/// Set only by ShowContainer in FARM mode, and read only by the FARM branch of
	/// SelectProductionListItem.
	/// </summary>
	private TileObject tileObject;
	private UIListItem item;
	/// <summary>
	/// Row last clicked in SelectProductionListItem; SelectAllFarmSeed reads its stored
	/// ProductionItemInfo later, when the popup is confirmed.
	/// </summary>
	private UIDragPanelContents dpc;
	/// <summary>
	/// Production keys shown as rows, in list order; a row's Index is an index into this list.
	/// </summary>
	private List<string> itemlist = new List<string>(20);
	
	private void Start()
	{
		GameManager.ConvertUIResolutionNGUI_ScrollList(productionPanel, Variable.GetVector3(0f, 0f, 2000f));

		// The list must be filled before ShowContainer, because its last step, UpdateListItem,
		// sizes the drag panel from itemlist.Count.
		InitScrollList();
		
		ShowContainer(true);
	}

	private void Show()
	{
		ShowContainer(false);
	}

	private void ShowContainer(bool init)
	{
		// Farm mode caches the selected tile so that a later row click can queue production on it.
		if (MainUIScript_NGUI.instance.curProductListStatus_NGUI == PRODUCTLIST_STATUS.FARM)
		{
			UILabel titleLable = productionPanel.transform.FindChild("Panel (UI)").FindChild("Title").FindChild("Label").GetComponent<UILabel>();
			Transform t = SceneManager.instance.worldManager.GetTileObjectTransform(MainUIScript_NGUI.instance.SelectSeq);
			tileObject = SceneManager.instance.worldManager.tileObjectDictionary[MainUIScript_NGUI.instance.SelectSeq];
			titleLable.text = StringManager.instance.GetString(STRKEY.PRODUCTLIST_STR1);

			// Places the panel on the side of the screen away from the tile: a tile drawn at x 900
			// on a 1280-wide screen is past 640, so the panel moves to x -200; otherwise it moves
			// to +200. Only x changes.
			if (Camera.main.WorldToScreenPoint(t.position).x > Screen.width / 2)
				productionPanel.transform.localPosition = Variable.GetVector3(-200f, productionPanel.transform.localPosition.y, productionPanel.transform.localPosition.z);
			else
				productionPanel.transform.localPosition = Variable.GetVector3(200f, productionPanel.transform.localPosition.y, productionPanel.transform.localPosition.z);
		}
		else
		{
			if (MainUIScript_NGUI.instance.curProductListStatus_NGUI == PRODUCTLIST_STATUS.SCARECROW)
			{
				UILabel titleLable = productionPanel.transform.FindChild("Panel (UI)").FindChild("Title").FindChild("Label").GetComponent<UILabel>();
				titleLable.text = StringManager.instance.GetString(STRKEY.PRODUCTLIST_STR1);
			}

			// Every mode other than FARM centres the panel at x 0 and keeps its y and z.
			productionPanel.transform.localPosition = Variable.GetVector3(0f, productionPanel.transform.localPosition.y, productionPanel.transform.localPosition.z);
		}

		// In tutorial mode the finish checks for steps 2_1 and 3_1 run before the list is handed
		// to the drag panel.
		if (TUTORIAL_TABLE.IsTutorialMode()) 
		{
			TUTORIAL_TABLE.TutorialFinishCheck(TUTORIAL_STEP.STEP_2_1);
			TUTORIAL_TABLE.TutorialFinishCheck(TUTORIAL_STEP.STEP_3_1);
			dragPanel.scale = Variable.GetVector3(0f, 1f, 0f);
		}
		else
		{
			dragPanel.scale = Variable.GetVector3(0f, 1f, 0f);
		}

		UpdateListItem();
	}

	private void InitScrollList()
	{
		// Cleared first so that a repeat call does not add the same keys twice.
		itemlist.Clear();

			// Reference object whose KeyIndex each production's links are compared with.
			T_Object t_object = DB.instance.GetT_Object("11000");
			
			Dictionary<string, T_Production>.Enumerator em = DB.instance.T_ProductionDictionary.GetEnumerator();
			
			// Moves the enumerator once per entry, so each production in the dictionary is visited
			// once.
			for (int i = 0; i < DB.instance.T_ProductionDictionary.Count; i++)
			{
				em.MoveNext();
				
				T_Production production = em.Current.Value;
			
			
				if (production.Type == 1)
				{
					// Reads the public fields Object_Ref0, Object_Ref1 and Object_Ref2 by name
					// through reflection. A production is added once for each of the three that
					// links to the reference object, so two matching links give two rows.
					for (int j = 0; j < 3; j++)
					{
						string objRef = "Object_Ref" + j.ToString();
						System.Reflection.FieldInfo info = production.GetType().GetField(objRef);
						T_ObjectLink tObject = (T_ObjectLink)info.GetValue(production);
						
						if (tObject.linkT_Object != null && tObject.linkT_Object.KeyIndex == t_object.KeyIndex)
							itemlist.Add(production.KeyIndex);
					}
				}
			}
	}

	private void UpdateListItem()
	{
		// Init gets the row count and a fill callback; the callback maps each row to its key
		// through item.Index.
		dragPanel.Init(itemlist.Count, delegate (UIListItem item, int index)
       	{
			T_Production production = DB.instance.GetT_Production(itemlist[item.Index]);
			item.Target.name = item.Index.ToString();
			// In scarecrow mode, rows priced in currency type 2 are hidden and the callback
			// returns before the rest of the row is filled.
			if(MainUIScript_NGUI.instance.curProductListStatus_NGUI == PRODUCTLIST_STATUS.SCARECROW && production.PriceType == 2)
			{
				item.Target.gameObject.SetActive(false);
				return;
			}
			else
				item.Target.gameObject.SetActive(true);
			
			UIButtonMessage buttonMessage = item.Target.transform.GetComponent<UIButtonMessage>();
         	// Points the row's button at this object so the click reaches this component;
         	// SelectProductionListItem takes the clicked row's GameObject.
         	buttonMessage.target = gameObject;

			UILabel itemName = item.Target.transform.FindChild("Label (Name)").GetComponent<UILabel>();
			UISprite itemIcon = item.Target.transform.FindChild("Sprite (Item Icon)").GetComponent<UISprite>();
			UILabel itemCount = item.Target.transform.FindChild("Label (Cur Count)").GetComponent<UILabel>();
			UILabel productionExpStatic = item.Target.transform.FindChild("Label (Exp Static)").GetComponent<UILabel>();
			UILabel productionExp = item.Target.transform.FindChild("Label (Exp)").GetComponent<UILabel>();
			UILabel productionTimeStatic = item.Target.transform.FindChild("Label (Time Static)").GetComponent<UILabel>();
			UILabel productionTime = item.Target.transform.FindChild("Label (Time)").GetComponent<UILabel>();
			UILabel itemPrice = item.Target.transform.FindChild("Label (Price)").GetComponent<UILabel>();
			UISprite itemPriceType = item.Target.transform.FindChild("Sprite (Price Type)").GetComponent<UISprite>();
			UISlicedSprite itemClose = item.Target.transform.FindChild("SlicedSprite (Close)").GetComponent<UISlicedSprite>();
			UISprite Lock = item.Target.transform.FindChild("Sprite (Lock)").GetComponent<UISprite>();
			UISlicedSprite lockBG = item.Target.transform.FindChild("SlicedSprite (Lock_BG)").GetComponent<UISlicedSprite>();
			UILabel lockDesc = item.Target.transform.FindChild("Label (Lock Desc)").GetComponent<UILabel>();
			UISprite expIcon = item.Target.transform.FindChild("Sprite (Exp Icon)").GetComponent<UISprite>();
			UISprite timeIcon = item.Target.transform.FindChild("Sprite (Time Icon)").GetComponent<UISprite>();
			
			ProductionItemInfo productitemInfo = new ProductionItemInfo();
			
			// Values fixed at fill time: the key, whether the level requirement fails, and whether
			// the player could pay then.
			productitemInfo.key = itemlist[item.Index];
			productitemInfo.bLock = !MainUIScript_NGUI.instance.ReqLevel(production.ReqLevel);
			productitemInfo.noMoney = !MyPlayerInfo.BuyPossible(production.PriceType, production.Price);

			WorldUIScript.instance.SetIcon_NGUI(itemIcon, production.ProItem.linkT_Item.Icon);
			// Shows the owned count over the stack size; for example, 3 owned of a 20-stack reads
			// "(3/20)".
			itemCount.text = "(" + MyPlayerInfo.GetInventoryItemCnt((int)ProductInGridCell.ITEM_PROC_COLUMN.CONSUME, production.ProItem.key) + "/" + production.ProItem.linkT_Item.StackSize + ")";
			itemName.text = StringManager.instance.GetString(production.DisplayName);
			productionExpStatic.text = StringManager.instance.GetString("PRODUCTLIST_STR2");
			productionExp.text = production.Exp + "";
			productionTimeStatic.text = StringManager.instance.GetString("PRODUCTLIST_STR3");
			productionTime.text = MainUIScript_NGUI.instance.GetTimeString(production.ProTime);
			WorldUIScript.instance.SetIcon_NGUI(itemPriceType, MainUIScript_NGUI.instance.GetPriceTypeIcon(production.PriceType));
			itemPrice.text = production.Price + "";
			
			// A locked row hides the stats, price and icons and shows the lock overlay with the
			// required level; the unlocked branch swaps them back.
			if(productitemInfo.bLock)
			{
				itemCount.gameObject.SetActive(false);
				productionExpStatic.gameObject.SetActive(false);
				productionExp.gameObject.SetActive(false);
				productionTimeStatic.gameObject.SetActive(false);
				productionTime.gameObject.SetActive(false);
				itemPriceType.gameObject.SetActive(false);
				itemPrice.gameObject.SetActive(false);
				itemIcon.gameObject.SetActive(false);
				expIcon.gameObject.SetActive(false);
				timeIcon.gameObject.SetActive(false);
				
				itemClose.gameObject.SetActive(true);
				Lock.gameObject.SetActive(true);
				lockBG.gameObject.SetActive(true);
				lockDesc.gameObject.SetActive(true);
				
				lockDesc.text = StringManager.instance.GetString(STRKEY.MIX_REQ_LEVEL, production.ReqLevel.ToString());
			}
			else
			{
				itemCount.gameObject.SetActive(true);
				productionExp.gameObject.SetActive(true);
				productionTime.gameObject.SetActive(true);
				itemPriceType.gameObject.SetActive(true);
				itemPrice.gameObject.SetActive(true);
				itemIcon.gameObject.SetActive(true);
				expIcon.gameObject.SetActive(true);
				timeIcon.gameObject.SetActive(true);

				itemClose.gameObject.SetActive(false);
				Lock.gameObject.SetActive(false);
				lockBG.gameObject.SetActive(false);
				lockDesc.gameObject.SetActive(false);
			}
			
			// The price turns red when the player cannot pay; the click path in
			// SelectProductionListItem tests affordability again rather than relying on this flag.
			if(productitemInfo.noMoney)
				itemPrice.color = Color.red;
			else
				itemPrice.color = TSColor.normal;
			
			// Read back in SelectProductionListItem and SelectAllFarmSeed through the same
			// Object_Data component.
			item.Target.GetComponent<Object_Data>().data = productitemInfo;
		});

		// Lays the grid out and resets the scroll position after the rows are set up.
		grid.Reposition();
		dragPanel.ResetPosition();
		
		// Scrolling is frozen while in tutorial mode.
		if (TUTORIAL_TABLE.IsTutorialMode()) 
			dragPanel.enabled = false;
		else
			dragPanel.enabled = true;
	}

	private void SelectProductionListItem(GameObject go)
	{
		// Kept in a field because SelectAllFarmSeed runs later from the popup and takes no
		// argument.
		dpc = go.GetComponent<UIDragPanelContents>();
		
		ProductionItemInfo itemInfo = (ProductionItemInfo)dpc.GetComponent<Object_Data>().data;
		T_Production production = DB.instance.GetT_Production(itemInfo.key);
		
		// A click on a locked row does nothing.
		if(itemInfo.bLock)
			return;
		
		if(MainUIScript_NGUI.instance.curProductListStatus_NGUI == PRODUCTLIST_STATUS.FARM)
		{
			// Affordability is checked again at click time. On success the product key is saved on
			// the tile before the production command is queued at the tile's world position, and
			// then the list closes.
			if(MyPlayerInfo.BuyPossible(production.PriceType, production.Price))
			{
				tileObject.lastProductKey = production.KeyIndex;

				CommanderController.instance.AddCommand(CommanderController.COMMMAND_TYPE.CT_PRODUCTION, tileObject, SceneManager.instance.worldManager.GetTileObjectTransform(tileObject.sequentialNo).position);

				SelectClose();
			}
			else
			{
				PopupManager.instance.LackOfMoneyMsg(production.PriceType);
			}
		}
		else
		{
			// Scarecrow mode acts only on productions priced in popcorn; a click on any other row
			// is ignored.
			if(production.PriceType != (int)CURRENCY_TYPE.POPCORN) return;

			// Counts deployed objects whose table entry is a farm tile and whose objstatus is 0;
			// deploy entries with no matching T_Object are skipped.
			int farmTileCnt = 0;

			Dictionary<int, DEPLOY_INFO>.Enumerator em = MyPlayerInfo.deploy.GetEnumerator();
			
			for (int j = 0; j < MyPlayerInfo.deploy.Count; j++)
			{
				em.MoveNext();
				
				T_Object tObject = DB.instance.GetT_Object(em.Current.Value.objCD + "");
				if (tObject != null)
				{
					if(tObject.WorldObjectType == (byte)ServerCommon.OBJECT_TYPE.FARM_TILE)
					{
						if(em.Current.Value.objstatus == 0)
							farmTileCnt++;
					}
				}
			}

			// The fee shown is 0 while ScarecrowScript_NGUI.free is set; otherwise it is the table
			// value.
			int useMoney = 0;
			if(ScarecrowScript_NGUI.free)
				useMoney = 0;
			else
				useMoney = DataEnum.GetInt(T_GAMEINTDATA.SCARECROW_FARMSEED_PRICE);

			// The popup shows the fee and the seed total, which is the tile count times Price; for
			// example, 4 tiles at Price 10 read 40.
			PopupManager.instance.ShowPopup(POPUP.TYPE2, StringManager.instance.GetString(STRKEY.ALL_FARM_SEED), StringManager.instance.GetString(STRKEY.ALL_FARM_SEED_MSG, farmTileCnt, StringManager.instance.GetString(production.DisplayName)),
			                                StringManager.instance.GetString(STRKEY.POPUP_OK), StringManager.instance.GetString(STRKEY.POPUP_NO), production.ProItem.linkT_Item.Icon, StringManager.instance.GetString(STRKEY.ALL_FARM_SEED),
			                                MainUIScript_NGUI.instance.GetPriceTypeIcon((int)CURRENCY_TYPE.POPCORN), useMoney.ToString(), MainUIScript_NGUI.instance.GetPriceTypeIcon((int)CURRENCY_TYPE.POPCORN), (production.Price * farmTileCnt).ToString());
			
			// Confirming the popup runs SelectAllFarmSeed.
			PopupManager.instance.SelectPopupButton0Event += SelectAllFarmSeed;
		}
	}

	private void SelectAllFarmSeed()
	{
		// When offline, only the connection popup is shown and nothing is charged.
		if(!NetworkManager.instance.bOnline)
		{
			PopupManager.instance.ShowPopup(POPUP.NO_CONNECTION);
			return;
		}

		// Returns when the kept row has no stored info.
		if(dpc.GetComponent<Object_Data>().data == null) return;
		
		ProductionItemInfo itemInfo = (ProductionItemInfo)dpc.GetComponent<Object_Data>().data;
		T_Production production = DB.instance.GetT_Production(itemInfo.key);
		
		// Tiles are counted again, by the same rule, because the popup may be confirmed after they
		// have changed.
		int farmTileCnt = 0;
		Dictionary<int, DEPLOY_INFO>.Enumerator em = MyPlayerInfo.deploy.GetEnumerator();
		for (int j = 0; j < MyPlayerInfo.deploy.Count; j++)
		{
			em.MoveNext();
			
			T_Object tObject = DB.instance.GetT_Object(em.Current.Value.objCD + "");
			if (tObject != null)
			{
				if(tObject.WorldObjectType == (byte)ServerCommon.OBJECT_TYPE.FARM_TILE)
				{
					if(em.Current.Value.objstatus == 0)
						farmTileCnt++;
				}
			}
		}

		// Free use checks and charges only the seed total, starts seeding, and then lowers the
		// free-use count by one.
		if(ScarecrowScript_NGUI.free)
		{
			int price = farmTileCnt * production.Price;
			
			if(MyPlayerInfo.BuyPossible((int)CURRENCY_TYPE.POPCORN, price))
			{
				SelectClose();

				WorldUIScript.instance.AllFarmSeed(production.KeyIndex);

				MyPlayerInfo.UpdateMoneyUsed((byte)CURRENCY_TYPE.POPCORN, -price, (int)PropertyEnum.USED_POPCORN.SCARECROW);
				MyPlayerInfo.UpdateScarecrowFreeCnt((int)ProductType.ALL_FARM_FREE, -1);
			}
			else
			{
				PopupManager.instance.LackOfMoneyMsg((int)CURRENCY_TYPE.POPCORN);
			}
		}
		else
		{
			int useMoney = DataEnum.GetInt(T_GAMEINTDATA.SCARECROW_FARMSEED_PRICE);
			int price = farmTileCnt * production.Price;
			
			// Paid use: one check covers the fee and the seed total together,
			// so the charge stays within the balance checked.
			if(MyPlayerInfo.BuyPossible((int)CURRENCY_TYPE.POPCORN, useMoney + price))
			{
				SelectClose();

				// Only the fee is charged here; AllFarmSeedCallBack then charges the seed total
				// and starts seeding. With a fee of 5 and 4 tiles at 10, the check covers 45 and
				// is charged as 5, then 40.
				MyPlayerInfo.UpdateMoneyUsed((byte)CURRENCY_TYPE.POPCORN, -useMoney, (int)PropertyEnum.USED_POPCORN.SCARECROW);
				// The key must parse as an int, or int.Parse throws FormatException.
				AllFarmSeedCallBack(int.Parse(itemInfo.key));
			}
			else if(!MyPlayerInfo.BuyPossible((int)CURRENCY_TYPE.POPCORN, useMoney))
			{
				PopupManager.instance.LackOfMoneyMsg((int)CURRENCY_TYPE.POPCORN);
			}
			else
			{
				PopupManager.instance.LackOfMoneyMsg((int)CURRENCY_TYPE.POPCORN);
			}
		}
	}

	/// <summary>
	/// Counts farm tiles again by the same rule, charges the count times Price in popcorn, and
	/// calls AllFarmSeed with the key turned back into a string.
	/// </summary>
	private void AllFarmSeedCallBack(int data)
	{
		T_Production production = DB.instance.GetT_Production(data.ToString());
		
		int farmTileCnt = 0;
		Dictionary<int, DEPLOY_INFO>.Enumerator em = MyPlayerInfo.deploy.GetEnumerator();
		for (int j = 0; j < MyPlayerInfo.deploy.Count; j++)
		{
			em.MoveNext();
			
			T_Object tObject = DB.instance.GetT_Object(em.Current.Value.objCD + "");
			if (tObject != null)
			{
				if(tObject.WorldObjectType == (byte)ServerCommon.OBJECT_TYPE.FARM_TILE)
				{
					if(em.Current.Value.objstatus == 0)
						farmTileCnt++;
				}
			}
		}
		
		int price = farmTileCnt * production.Price;
		MyPlayerInfo.UpdateMoneyUsed((byte)CURRENCY_TYPE.POPCORN, -price, (int)PropertyEnum.USED_POPCORN.SCARECROW);
		WorldUIScript.instance.AllFarmSeed(data.ToString());
	}

	/// <summary>
	/// Closes this list through UIManagerScript.
	/// </summary>
	private void SelectClose()
	{
		UIManagerScript.instance.HidePanel(UI_PANEL.PRODUCTLIST_PANEL);
	}
}
