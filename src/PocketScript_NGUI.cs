/*
 * Runs an NGUI pocket inventory panel with a use tab and a sell tab. ShowPocket builds itemlist
 * with one placeholder per pocket slot, then one trailing slot-extension entry, and copies
 * matching inventory items over the placeholders. UpdateListItem hands that list to the drag
 * panel, whose row callback sets up each row by its index and by curSatus. A tap on a row first
 * reveals that row's action button, and a tap on the button then uses or sells the item or buys a
 * slot. Sales and slot purchases change player data, then refresh the money labels or rebuild the
 * whole list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PocketScript_NGUI : MonoBehaviour {
	/// <summary>
	/// Backing list for the scroll rows: placeholder slots first, the extension entry last, so the
	/// last index is always the extension row.
	/// </summary>
	List<INVEN_INFO> itemlist = new List<INVEN_INFO>();

	public enum POCKET_STATUS
	{
		USE,
		SELL,
		MAX,
	}

	public UIPanel pocketPanel;
	
	public UILabel pocketCount;

	public UISprite lovelyBack;
	public UILabel lovelyPoint;
	public UISprite gamemoneyBack;
	public UILabel gameMoney;
	public UISprite cashmoneyBack;
	public UILabel cashMeony;	
	
	public UISprite[] pocketTab = new UISprite[2];
	
	/// <summary>
	/// Selected tab, shared by SetTabBG, the row callback and SelectListItem; a tab selector must
	/// set it before ShowPocket so rows draw in the right mode.
	/// </summary>
	POCKET_STATUS curSatus;
	
	public UIDraggablePanel2 dragPanel;
	
	public UIGrid grid;
	public GameObject pocketItemPref;
	UIDragPanelContents lastClickDpc;
	UIListItem item;
	/// <summary>
	/// Stays false until the first UpdateListItem call, which repositions the grid and resets the
	/// scroll.
	/// </summary>
	bool bInitCheck = false;
	bool bSelectListItem = false;
	// Use this for initialization
	void Start () {	

		GameManager.ConvertUIResolutionNGUI_ScrollList(pocketPanel, Variable.GetVector3(0, 0, 2000));
		Show();
	}
	
	void Show()
	{
		ShowPocket();
	}
	
	void SelectUseTab()
	{
		curSatus = POCKET_STATUS.USE;
		SetTabBG();
		ShowPocket();
	}
	
	void SelectSellTab()
	{
		curSatus = POCKET_STATUS.SELL;
		SetTabBG();
		ShowPocket();
	}
	
	void SetTabBG()
	{
		// Resets every tab sprite and then highlights only the current one, so pocketTab needs at
		// least MAX entries.
		for(int i = 0; i < (int)POCKET_STATUS.MAX; i++)
		{
			pocketTab[i].spriteName = "BG_Tap";
		}
		
		pocketTab[(int)curSatus].spriteName = "BG_Tap1";
	}
	
	void InitScrollList()
	{
	}
	
	void ShowPocket()
	{
		int itemIndex = 0;
		
		lovelyPoint.text = MyPlayerInfo.playerInfo.frindlyPoint.ToString();
		gameMoney.text = MyPlayerInfo.playerInfo.coin.ToString("#,0");
		cashMeony.text = MyPlayerInfo.playerInfo.cash_money.ToString("#,0");
		
		itemlist.Clear();
		
		// One placeholder per slot, so empty slots still show as rows. For example, InvenMax 20
		// gives indices 0 to 19, and the extension entry lands at 20.
		for (int emptyIndex = 0; emptyIndex < MyPlayerInfo.playerInfo.InvenMax[(int)INVENTORY_CATEGORY.POCKET]; emptyIndex++) {
			INVEN_INFO data = new INVEN_INFO();
			itemlist.Add(data);
		}
		INVEN_INFO extendItem = new INVEN_INFO();
		// Marks the trailing entry with its own CD_type so it is told apart from the default
		// placeholders.
		extendItem.CD_type = -2;
		itemlist.Add(extendItem);
		
		// Copies the item inventory into a SortedDictionary, so items fill the slots in ascending
		// key order.
		SortedDictionary<int, INVEN_INFO> itemInfoList = new SortedDictionary<int, INVEN_INFO>(MyPlayerInfo.inventory[(int)MyInventoryInfo.INVEN_DIVIDE_TYPE.ITEM]);
		SortedDictionary<int, INVEN_INFO>.Enumerator iter = itemInfoList.GetEnumerator();
		for (int index = 0; index < itemInfoList.Count; index++) {
			iter.MoveNext();
			T_Item itemData = DB.instance.GetT_Item(iter.Current.Key.ToString());
			// Only items whose table entry has InvenCategory 1 go in the pocket. Keys with no
			// table entry or another category are skipped without taking a slot.
			if(itemData != null && itemData.InvenCategory == 1){
				// Stops before overwriting the extension entry. With 20 slots, the 21st matching
				// item reaches index 20, which equals Count-1, so the loop logs and ends.
				if (itemIndex == itemlist.Count - 1) {
					if (BuildVersion.ISVERSION(256)) {
						Debug.Log("Pocket Error!!! PocketMax = " + MyPlayerInfo.playerInfo.InvenMax[(int)INVENTORY_CATEGORY.POCKET].ToString()
								+ " curCount = " + itemIndex.ToString());
					}
					break;
				}
				itemlist[itemIndex] = iter.Current.Value;
				itemIndex++;
				
			}
			
		}
		// Shows filled over total, for example "7/20". Items cut off by the break above are not
		// counted.
		pocketCount.text = itemIndex.ToString() + "/" + MyPlayerInfo.playerInfo.InvenMax[(int)INVENTORY_CATEGORY.POCKET].ToString();
		UILabel rewardTypeLabel = pocketPanel.transform.FindChild("Panel (UI)").FindChild("Contents").
										FindChild("RewardType3").FindChild("Label").GetComponent<UILabel>();
		UILabel itemButtonLabel = pocketPanel.transform.FindChild("Panel (UI)").FindChild("Contents").FindChild("ChkboxGroup").FindChild("Button (Tab 0)").
										FindChild("Label").GetComponent<UILabel>();
		UILabel sellButtonLabel = pocketPanel.transform.FindChild("Panel (UI)").FindChild("Contents").FindChild("ChkboxGroup").FindChild("Button (Tab 1)").
										FindChild("Label").GetComponent<UILabel>();
		rewardTypeLabel.text = StringManager.instance.GetString("STR088");
		itemButtonLabel.text = StringManager.instance.GetString("STR097");
		sellButtonLabel.text = StringManager.instance.GetString("STR018");
		
		UpdateListItem();
	}
	
	void ShowPocketScrollList()
	{
		itemlist.Clear();
	}
	
	void UpdateMoney()
	{
		lovelyPoint.text = MyPlayerInfo.playerInfo.frindlyPoint.ToString();
		gameMoney.text = MyPlayerInfo.playerInfo.coin.ToString("#,0");
		cashMeony.text = MyPlayerInfo.playerInfo.cash_money.ToString("#,0");		
	}
	
	void UpdateListItem()
	{
		string strName = string.Empty;
		string strIcon = string.Empty;
		int nPrice = 0;
		string strHappyPoint = string.Empty;
		int nMaxStack = 99;
		int nStack = 0;

		// Init takes the row count and a callback that fills each row by index. Rows may be
		// reused, so the callback resets every child's visibility before filling it in.
		dragPanel.Init(itemlist.Count,	
			delegate(UIListItem item, int index ) {
				
				// Names the row after its list index. SelectListItem compares this name with
				// Count-1 to find the extension row.
				item.Target.name = item.Index.ToString();
				
				UISprite itemSprite = item.Target.transform.FindChild("Sprite (Item Icon)").
											GetComponent<UISprite>();
				
				itemSprite.gameObject.SetActive(true);
				
				UIButtonMessage clickMessage = item.Target.GetComponent<UIButtonMessage>();
				clickMessage.target = gameObject;
				
				UILabel itemName = item.Target.transform.FindChild("Label (Item Name)").
											GetComponent<UILabel>();
				
				UISprite itemHappyIcon = item.Target.transform.FindChild("Sprite (Item Happy Point Mark)").GetComponent<UISprite>();
				
				UILabel itemHappy = item.Target.transform.FindChild("Label (Item Happy Point Text)").
											GetComponent<UILabel>();
				
				UILabel itemPrice = item.Target.transform.FindChild("Label (Item Price)").
											GetComponent<UILabel>();				
				UIButtonMessage btnMessage = item.Target.transform.FindChild("Button (Item Btn)").
										GetComponent<UIButtonMessage>();	
				btnMessage.target = gameObject;
				
				UILabel itemBtnDesc = btnMessage.transform.FindChild("Label").GetComponent<UILabel>();
				
				UISprite itemPriceType = item.Target.transform.FindChild("Sprite (Item Price Type)").
											GetComponent<UISprite>();
											
				UILabel itemDesc = item.Target.transform.FindChild("Label (Item Desc)").GetComponent<UILabel>();
				itemDesc.text = string.Empty;
				itemDesc.gameObject.SetActive(true);
				
				UILabel itemCnt = item.Target.transform.FindChild("Label (Item Count)").GetComponent<UILabel>();
				
				UISprite proIcon = item.Target.transform.FindChild("Sprite (Item ProIcon)").GetComponent<UISprite>();
				proIcon.gameObject.SetActive(false);
				UILabel itemProTime = item.Target.transform.FindChild("Label (Item Pro Time)").GetComponent<UILabel>();
				itemProTime.gameObject.SetActive(false);
												
				// Hides the action button on redraw, so no row keeps an open button after a
				// refresh.
				btnMessage.gameObject.SetActive(false);
				itemCnt.gameObject.SetActive(false);
				
				INVEN_INFO itemInfo = itemlist[item.Index];
				
				if( itemInfo.CD_type == (int)CD_TYPE.ITEM )
				{
					T_Item itemData = DB.instance.GetT_Item(itemInfo.CD.ToString());
					strName = StringManager.instance.GetString(itemData.DisplayName);
					strIcon = itemData.Icon;
					nPrice = itemData.SellPrice;
					nMaxStack = itemData.StackSize;
					// The count comes from the player's live inventory, not from the copied
					// INVEN_INFO.
					nStack = MyPlayerInfo.GetInventoryItem((int)CD_TYPE.ITEM, itemData.KeyIndex).cnt;
					
					if( curSatus == POCKET_STATUS.USE )
					{
						itemBtnDesc.text = DB.instance.GetString("STR097");
						itemPriceType.gameObject.SetActive(false);
						itemPrice.gameObject.SetActive(false);
						itemDesc.text = StringManager.instance.GetString(itemData.Description);
					}
					else if( curSatus == POCKET_STATUS.SELL )
					{
						itemPriceType.gameObject.SetActive(true);
						itemPrice.gameObject.SetActive(true);
						itemBtnDesc.text = DB.instance.GetString("STR018");
						itemDesc.text = string.Empty;
						// In the sell tab, items with no sell price show a text instead of a
						// price, and SelectListItem will not sell them.
						if (itemData.SellPrice <= 0) {
							itemDesc.text = DB.instance.GetString("STR019");
							itemPriceType.gameObject.SetActive(false);
							itemPrice.gameObject.SetActive(false);
						}
					}
					itemHappy.gameObject.SetActive(false);
					itemHappyIcon.gameObject.SetActive(false);
					strHappyPoint = string.Empty;
					
					WorldUIScript.instance.SetIcon_NGUI(itemSprite, strIcon);
					itemName.text = strName;
					itemHappy.text = strHappyPoint;							
					itemPrice.text = nPrice.ToString("#,0");
					// Items with stack size 1 show no count label. Others show it as held over
					// max, for example "3/99".
					if(itemData.StackSize != 1)
					{
						itemCnt.gameObject.SetActive(true);
						itemCnt.text = nStack.ToString() + "/" + nMaxStack.ToString();
					}										
					item.Target.GetComponent<Object_Data>().data = itemInfo;
				}
				else if( itemInfo.CD_type == (int)CD_TYPE.NONE )
				{
					itemName.text = DB.instance.GetString("STR025");
					itemPriceType.gameObject.SetActive(false);
					itemPrice.gameObject.SetActive(false);
					itemHappy.gameObject.SetActive(false);
					itemHappyIcon.gameObject.SetActive(false);
					
					itemSprite.gameObject.SetActive(false);
					// Clearing the data makes SelectListItem return early for empty slots.
					item.Target.GetComponent<Object_Data>().data = null;									
				}
				else if( itemInfo.CD_type == (int)CD_TYPE.EXTEND )
				{					
					itemHappy.gameObject.SetActive(false);
					itemHappyIcon.gameObject.SetActive(false);
					itemName.text = DB.instance.GetString("STR024");
					WorldUIScript.instance.SetIcon_NGUI(itemSprite, "lock");
					itemBtnDesc.text = DB.instance.GetString("STR023");
					// Sets the slot price, using the same thresholds as InvenExtend. At 100 or
					// more slots it shows "Max". At 31 or more it shows the fixed 50 with the icon
					// for type 2. Below that it costs (slots-4)*100, so 10 slots give 6*100 =
					// "600".
					int curSlotCnt = MyPlayerInfo.playerInfo.InvenMax[(int)INVENTORY_CATEGORY.POCKET] - 4;
					if(MyPlayerInfo.playerInfo.InvenMax[(int)INVENTORY_CATEGORY.POCKET] >= 100){
						itemPriceType.gameObject.SetActive(false);
						itemPrice.gameObject.SetActive(true);
						itemPrice.text = "Max";
					}else if(MyPlayerInfo.playerInfo.InvenMax[(int)INVENTORY_CATEGORY.POCKET] >= 31){
						itemPriceType.gameObject.SetActive(true);
						itemPrice.gameObject.SetActive(true);
						WorldUIScript.instance.SetIcon_NGUI(itemPriceType, MainUIScript_NGUI.instance.GetPriceTypeIcon(2));
						itemPrice.text = "50";
					}else{
						itemPriceType.gameObject.SetActive(true);
						itemPrice.gameObject.SetActive(true);
						WorldUIScript.instance.SetIcon_NGUI(itemPriceType, MainUIScript_NGUI.instance.GetPriceTypeIcon(1));
						itemPrice.text = (curSlotCnt*100).ToString("#,0");
					}
								
					item.Target.GetComponent<Object_Data>().data = itemInfo;
				}
				
			}
						);
		
		// Only the first fill repositions the grid and resets the scroll. Later refreshes, after a
		// sale or a slot purchase, call UpdateCurrentPosition instead.
		if (!bInitCheck) {
			grid.Reposition();
			dragPanel.ResetPosition();		
			bInitCheck = true;
		} else {
			dragPanel.UpdateCurrentPosition();
		}
	}
	
	void AddListItem()
	{
		
	}
	
	void SelectListItem(GameObject go)
	{
		UIDragPanelContents dpc;
		INVEN_INFO itemInfo = null;
		
		// A tap can come from the row itself or from its child button, so the row's drag-panel
		// contents are found from either one.
		if(go.name != "Button (Item Btn)")
		{
			lastClickDpc = dpc = go.GetComponent<UIDragPanelContents>();
			itemInfo = dpc.GetComponent<Object_Data>().data as INVEN_INFO;
		}
		else if(go. name == "Button (Item Btn)")
		{
			lastClickDpc = dpc = go.transform.parent.GetComponent<UIDragPanelContents>();
			itemInfo = (INVEN_INFO)dpc.GetComponent<Object_Data>().data;
		}
		
		if(bSelectListItem == true)
			return;
		
		if(itemInfo == null)
			return;
			
		MainUIScript_NGUI.instance.SelectInvenInfo = itemInfo;
		MainUIScript_NGUI.instance.SelectItem = (string)itemInfo.CD.ToString();
			
		// Restores the price or description label that an opened button hid on each row. In the
		// sell tab, a row whose button is open gets its price back.
		for(int index = 0; index < grid.transform.childCount; index++)
		{
			UIDragPanelContents dpc1 = grid.transform.GetChild(index).GetComponent<UIDragPanelContents>();
			if(dpc1 != null)
			{
				UIButton itemBtn = dpc1.transform.FindChild("Button (Item Btn)").GetComponent<UIButton>();
				
				if(curSatus == POCKET_STATUS.SELL && itemBtn.gameObject.activeSelf == true)
				{
					dpc1.transform.FindChild("Sprite (Item Price Type)").gameObject.SetActive(true);
					dpc1.transform.FindChild("Label (Item Price)").gameObject.SetActive(true);
				}
				else
				{
					Transform itemDesc = dpc1.transform.FindChild("Label (Item Desc)");
					itemDesc.gameObject.SetActive(true);
				}
					
				// If another row has its button open and the tap was not on a button, the tap only
				// closes that button and returns. Opening a new row takes a second tap.
				if(itemBtn.gameObject.activeSelf == true && go.name != "Button (Item Btn)")
				{
					Transform objParent = itemBtn.transform.parent;
					// The extension row shows its price in both tabs, so its price is restored
					// here even outside the sell tab.
					if(objParent.name == (itemlist.Count -1).ToString())
					{
						dpc1.transform.FindChild("Sprite (Item Price Type)").gameObject.SetActive(true);
						dpc1.transform.FindChild("Label (Item Price)").gameObject.SetActive(true);
					}
					itemBtn.gameObject.SetActive(false);
					return;
				}
			}			
		}
		
		// Placeholder slots have no action. The null check above already stops most of them.
		if(itemInfo.CD_type == (int)CD_TYPE.NONE)
			return;
			
		if(go.name == "Button (Item Btn)")
		{
			// Hides the button right away, so the next tap on this row opens it again rather than
			// acting twice.
			go.SetActive(false);
			if(itemInfo.CD_type == (int)CD_TYPE.ITEM)
			{
				T_Item itemData = DB.instance.GetT_Item(itemInfo.CD.ToString());
				
				if(itemData != null)
				{				
					if( curSatus == POCKET_STATUS.USE )
					{			
						MainUIScript_NGUI.instance.SelectItem = itemData.KeyIndex;
						UIManagerScript.instance.ShowPanel(UI_PANEL.ITEMINFO_PANEL, false);
					}
					else if( curSatus == POCKET_STATUS.SELL && itemData.SellPrice > 0 )
					{						
						// Single-unit items sell at once. Stacked items open the buy/sell panel in
						// sell mode to choose a count.
						if(itemData.StackSize == 1)
						{
							SellItem((int)CD_TYPE.ITEM, itemData);
						}
						else
						{
							MainUIScript_NGUI.instance.curBuySellStatus_NGUI = ItemBuySellScript_NGUI.BUYSELL_STATUS.SELL;
							UIManagerScript.instance.ShowPanel(UI_PANEL.ITEMBUYSELL_PANEL, false);
						}
					}
				}
			}
			else if(itemInfo.CD_type == (int)CD_TYPE.EXTEND)
			{
				InvenExtend();
			}
		}
		else
		{
			// First tap on a row shows its button with a punch-scale animation. It hides the price
			// in the sell tab, or the description in the use tab, so the button takes their place.
			UIButton itemBtn = go.transform.FindChild("Button (Item Btn)").GetComponent<UIButton>();
			itemBtn.gameObject.SetActive(true);
			iTween.PunchScale(itemBtn.gameObject, Vector3.one * 0.3f, 0.5f);
			
			Transform itemDesc;
			if(curSatus == POCKET_STATUS.SELL)
			{
				itemDesc = go.transform.FindChild("Label (Item Price)");
				go.transform.FindChild("Sprite (Item Price Type)").gameObject.SetActive(false);
			}
			else
			{
				itemDesc = go.transform.FindChild("Label (Item Desc)");
			}
			itemDesc.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Sells one unit of an item. It credits SellPrice, removes one from the inventory, reports one
	/// sale to quest progress, then refreshes the money labels. The list itself is not rebuilt
	/// here.
	/// </summary>
	void SellItem(int type, object obj)
	{	
		int sellPrice = 0;
		
		if(type == (int)CD_TYPE.ITEM)
		{
			T_Item sellItem = (T_Item)obj;
			sellPrice = sellItem.SellPrice;
			MyPlayerInfo.UpdateMoney(1, sellPrice);
			BtnEffect(1);
			
			MyPlayerInfo.UpdateInventoryItemCnt(type, obj, -1);
			MainUIScript_NGUI.instance.CheckQuestProgress((int)QuestScript.QUEST_TYPE.ITEM_SELL, int.Parse(sellItem.KeyIndex), 1);			
		}
		lovelyPoint.text = MyPlayerInfo.playerInfo.frindlyPoint.ToString();
		gameMoney.text = MyPlayerInfo.playerInfo.coin.ToString("#,0");
		cashMeony.text = MyPlayerInfo.playerInfo.cash_money.ToString("#,0");
		GameManager.instance.PlayEffectSound("SE_UI_Sell");
	}
	
	/// <summary>
	/// Sells several units at once. It credits SellPrice*count, for example 30*4 = 120, removes
	/// count units, reports count sales and closes the buy/sell panel.
	/// </summary>
	void SellItem_(ITEM_BUY_INFO sellInfo)
	{		
		MyPlayerInfo.UpdateMoney(1, sellInfo.item.SellPrice * sellInfo.count);
		BtnEffect(1);		
		
		MyPlayerInfo.UpdateInventoryItemCnt((int)CD_TYPE.ITEM, sellInfo.item, -sellInfo.count);
		MainUIScript_NGUI.instance.CheckQuestProgress((int)QuestScript.QUEST_TYPE.ITEM_SELL, int.Parse(sellInfo.item.KeyIndex), sellInfo.count);
		
		lovelyPoint.text = MyPlayerInfo.playerInfo.frindlyPoint.ToString();
		gameMoney.text = MyPlayerInfo.playerInfo.coin.ToString("#,0");
		cashMeony.text = MyPlayerInfo.playerInfo.cash_money.ToString("#,0");			
		UIManagerScript.instance.HidePanel(UI_PANEL.ITEMBUYSELL_PANEL);
		GameManager.instance.PlayEffectSound("SE_UI_Sell");
	}
	
	/// <summary>
	/// Buys one pocket slot, using the price thresholds shown on the extension row. At 100 slots or
	/// more it does nothing.
	/// </summary>
	void InvenExtend(){
		int curSlotCnt = MyPlayerInfo.playerInfo.InvenMax[(int)INVENTORY_CATEGORY.POCKET] - 4;
		if(MyPlayerInfo.playerInfo.InvenMax[(int)INVENTORY_CATEGORY.POCKET] >= 100){
			return ;
		}else if(MyPlayerInfo.playerInfo.InvenMax[(int)INVENTORY_CATEGORY.POCKET] >= 31){
			// The 50-cost path hands PocketSlotBuyCallBack to UpdateMoney, so the slot is added
			// only in that callback, not here.
			if(MyPlayerInfo.BuyPossible((int)MONEY_TYPE.CASHMONEY, 50)){
				MyPlayerInfo.UpdateMoney((int)MONEY_TYPE.CASHMONEY, -50
												, (int)SOCIAL_GAME_DATA.USE_CASHMONEY_TYPE.MONEY_SLOT_BUY
												, 0, PocketSlotBuyCallBack
				);
			}else{
				PopupManager.instance.LackOfMoneyMsg((int)MONEY_TYPE.CASHMONEY);
			}
		}else{
			// The gold path costs (slots-4)*100. It spends at once, adds the slot and rebuilds the
			// list so the new empty row appears.
			if(MyPlayerInfo.BuyPossible((int)MONEY_TYPE.GOLD, (curSlotCnt*100))){
				MyPlayerInfo.UpdateMoneyUsed((int)MONEY_TYPE.GOLD, -(curSlotCnt*100)
												, (int)SOCIAL_GAME_DATA.USE_GAMEMONEY_TYPE.MONEY_SLOT_BUY
				);
				BtnEffect((int)MONEY_TYPE.GOLD);
				MyPlayerInfo.AddInventorySlot((int)INVENTORY_CATEGORY.POCKET, 1);
				ShowPocket();
			}else {
				PopupManager.instance.LackOfMoneyMsg((int)MONEY_TYPE.GOLD);
			}
		}
	}
	
	/// <summary>
	/// Completes the cash slot purchase: flashes the cash backing, adds one pocket slot and
	/// rebuilds the list.
	/// </summary>
	void PocketSlotBuyCallBack(int data)
	{
		BtnEffect((int)MONEY_TYPE.CASHMONEY);
		MyPlayerInfo.AddInventorySlot((int)INVENTORY_CATEGORY.POCKET, 1);
		ShowPocket();
	}
	
	/// <summary>
	/// Turns on the backing sprite that matches the money type. Other type values do nothing.
	/// </summary>
	public void BtnEffect(int type)
	{
		switch(type)
		{
		case (int)MONEY_TYPE.GOLD:
			gamemoneyBack.gameObject.SetActive(true);
			break;
		case (int)MONEY_TYPE.CASHMONEY:
			cashmoneyBack.gameObject.SetActive(true);
			break;
		case (int)MONEY_TYPE.BLOCK_POINT:
			lovelyBack.gameObject.SetActive(true);
			break;
		}
	}
	void SelectClose()
	{
		// Resets to the use tab before hiding, so the tab sprites and curSatus start on use at the
		// next open.
		curSatus = POCKET_STATUS.USE;
		SetTabBG();
		UIManagerScript.instance.HidePanel(UI_PANEL.POCKET_PANEL);
	}
}
