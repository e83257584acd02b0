/*
 * Drives a quantity popup for buying, selling or promoting one item, reading the mode from
 * MainUIScript_NGUI.instance.curBuySellStatus_NGUI each time it is needed. Start fills the labels
 * and works out the count limit. The plus and minus handlers move curCount within its range, and
 * UpdatePrice redraws the total after every change. Holding plus or minus repeats the step through
 * Update. The OK handler packs the item and count into an ITEM_BUY_INFO and passes it by
 * SendMessage to a controller object found by name.
 */
using UnityEngine;

public class ItemBuySellScript_NGUI : MonoBehaviour {

    public enum BUYSELL_STATUS {
		INIT = -1,
		NONE,
		BUY,
		SELL,
		PROMOTE
	};
	public UIPanel itemBuySellPanel;
	public UILabel title;
	public UILabel msg;
	
	public UIButton plus;
	public UIButton minus;
	
	public UISprite icon;
	
	public UILabel countText;
	
	public UILabel priceStaticText;
	
	public UILabel priceText;
	
	public UILabel okBtnText;
	public UILabel cancelBtnText;
	
	public UISprite priceIcon;
	
	/// <summary>
	/// Buy or Sell Information
	/// </summary>
	
	private INVEN_INFO		invenInfo;
	private T_Item			item;
	
	/// <summary>
	/// Chosen quantity, kept between 1 and maxCount by the step handlers, except that a BUY with
	/// nothing affordable sets it to 0.
	/// </summary>
	private int curCount = 1;
	private int maxCount = 1;

	/// <summary>
	/// press, pressName and pressTime are set on press-down and read by Update to auto-repeat the
	/// step; pressDeltaTime throttles those repeats.
	/// </summary>
	private bool press = false;
	private string pressName;
	
	private float pressTime;
	private float pressDeltaTime;
	
	// Use this for initialization
	void Start () {
		GameManager.ConvertUIResolutionNGUI(itemBuySellPanel, Variable.GetVector3(0, 0, 1700));
		ShowBuySellPanel();
	}
	
	// Update is called once per frame
	void Update () {
		// Repeats begin only after the button has been held for over one second, then fire at most
		// once every 0.1 seconds; e.g. held from 5.0 s, steps fire at about 6.0, 6.1, 6.2 s until
		// release.
		if( press && Time.time - pressTime > 1f && Time.time - pressDeltaTime > 0.1f)
		{
			if(pressName == "Button (Plus)")
				SelectPlus();
			else if(pressName == "Button (Minus)")
				SelectMinus();
			
			pressDeltaTime = Time.time;
		}
	}
	
	#region Selection
	void SelectOnPress(GameObject go)
	{
		// One step happens at once on press-down; the repeats come later from Update.
		if(go.name == "Button (Plus)")
			SelectPlus();
		else if(go.name == "Button (Minus)")
			SelectMinus();
		
		press = true;
		pressName = go.name;
		pressTime = Time.time;
	}
	
	void SelectOnRelease(GameObject go)
	{
		press = false;
		pressTime = Time.time;
	}
	#endregion
	
	void ShowBuySellPanel()
	{
		okBtnText.text = StringManager.instance.GetString("POPUP_CONFIRM");
		cancelBtnText.text = StringManager.instance.GetString("COMMON_CANCEL");

		if(MainUIScript_NGUI.instance.curBuySellStatus_NGUI == ItemBuySellScript_NGUI.BUYSELL_STATUS.BUY)
		{
			item = DB.instance.GetT_Item(MainUIScript_NGUI.instance.SelectItem);
			
			title.text = DB.instance.GetString("BUY");
			
			msg.text = StringManager.instance.GetString("ITEM_BUY_MSG", item);
			WorldUIScript.instance.SetIcon_NGUI(icon, item.Icon);
			
			priceStaticText.text = StringManager.instance.GetString("BUY_PRICE");
			WorldUIScript.instance.SetIcon_NGUI(priceIcon, MainUIScript_NGUI.instance.GetPriceTypeIcon(item.PriceType));
			
			curCount = 1;
			maxCount = 0;

			int price = MainUIScript_NGUI.instance.GetBuyPrice(item);
			// Counts how many units are affordable, up to 50: with price 100 and funds for 250,
			// i=1 and i=2 pass and i=3 fails, so maxCount is 2.
			for(int i=1; i<51; i++)
			{
				if(!MyPlayerInfo.BuyPossible(item.PriceType, i*price))
					break;
				maxCount = maxCount + 1;
			}
			// Non-stacking items replace the affordability count with 1; stacking items are
			// further limited to the room left in the stack, e.g. StackSize 20 with 15 held gives
			// min(2, 5) = 2.
			if (item.StackSize == 1) {
				maxCount = 1;
			} else {
				// If the held count exceeds StackSize, this goes negative. SelectPlus then allows
				// no step.
				maxCount = Mathf.Min(maxCount, item.StackSize - MyPlayerInfo.GetInventoryItemCnt((int)INVENTORY_TYPE.ITEM, item.KeyIndex));
			}
			
			// With nothing buyable the count shows 0, and SelectOK then closes the popup without
			// buying.
			if (maxCount == 0) {
				curCount = 0;
			}
			
			// Making books get no count controls, so their purchase count stays at its initial
			// value.
			if(item.Type != (int)ITEM_TYPE.MAKING_BOOK)
			{
				minus.gameObject.SetActive(true);
				plus.gameObject.SetActive(true);
				countText.gameObject.SetActive(true);
			}
			else
			{
				minus.gameObject.SetActive(false);
				plus.gameObject.SetActive(false);
				countText.gameObject.SetActive(false);
			}
		}
		else if(MainUIScript_NGUI.instance.curBuySellStatus_NGUI == ItemBuySellScript_NGUI.BUYSELL_STATUS.SELL)
		{
			invenInfo = MainUIScript_NGUI.instance.SelectInvenInfo;
			item = DB.instance.GetT_Item(invenInfo.CD.ToString());
			title.text = DB.instance.GetString("STR018");
			msg.text = StringManager.instance.GetString("SELL_MSG", StringManager.instance.GetString(item.DisplayName));
			WorldUIScript.instance.SetIcon_NGUI(icon, item.Icon);
			
			priceStaticText.text = StringManager.instance.GetString("SELL_PRICE");
			// Sell totals are always shown against the cash icon, whatever the item's own price
			// type.
			WorldUIScript.instance.SetIcon_NGUI(priceIcon, MainUIScript_NGUI.instance.GetPriceTypeIcon((int)PRICE_TYPE.CASH));
			
			curCount = 1;
			// Selling is limited to the number of this item held.
			maxCount = MyPlayerInfo.GetInventoryItemCnt((int)INVENTORY_TYPE.ITEM, item.KeyIndex);
		}
		else if(MainUIScript_NGUI.instance.curBuySellStatus_NGUI == ItemBuySellScript_NGUI.BUYSELL_STATUS.PROMOTE)
		{
			invenInfo = MainUIScript_NGUI.instance.SelectInvenInfo;
			item = DB.instance.GetT_Item(invenInfo.CD.ToString());
			title.text = DB.instance.GetString("CHOICE_ITEM");
			msg.text = StringManager.instance.GetString("PROMOTE_MSG", StringManager.instance.GetString(item.DisplayName));
			WorldUIScript.instance.SetIcon_NGUI(icon, item.Icon);
			priceStaticText.text = StringManager.instance.GetString("MAGICBAG_PROMOTE_STR2");
			// Promotion shows the item's PetExp per unit against an exp icon instead of a price.
			WorldUIScript.instance.SetIcon_NGUI(priceIcon, "exp");
			
			curCount = 1;
			maxCount = MyPlayerInfo.GetInventoryItemCnt((int)INVENTORY_TYPE.ITEM, item.KeyIndex);
		}
		
		UpdatePrice();
	}
	
	void SelectMinus()
	{
		// Minus never goes below 1, so a count of 0 stays at 0.
		if (curCount <= 1) 
			return;
		
		--curCount;
		
		UpdatePrice();
	}
	
	void SelectPlus()
	{
		// This uses >= so a maxCount below curCount also stops the step.
		if (curCount >= maxCount)
			return;
		
		++curCount;
		
		UpdatePrice();
	}

	void UpdatePrice()
	{
		if(MainUIScript_NGUI.instance.curBuySellStatus_NGUI == ItemBuySellScript_NGUI.BUYSELL_STATUS.BUY)
		{
			int price = MainUIScript_NGUI.instance.GetBuyPrice(item);
			
			// The total is unit price times count, e.g. 3 units at 100 give 300, and countText
			// reads 3/5 when maxCount is 5.
			priceText.text = (curCount*price).ToString();
			countText.text = curCount.ToString() + "/" + maxCount.ToString();
		}
		else if(MainUIScript_NGUI.instance.curBuySellStatus_NGUI == ItemBuySellScript_NGUI.BUYSELL_STATUS.SELL)
		{
			priceText.text = (curCount*item.SellPrice).ToString();
			countText.text = curCount.ToString() + "/" + maxCount.ToString();
		}
		else if(MainUIScript_NGUI.instance.curBuySellStatus_NGUI == ItemBuySellScript_NGUI.BUYSELL_STATUS.PROMOTE)
		{
			priceText.text = (curCount*item.PetExp).ToString();
			countText.text = curCount.ToString() + "/" + maxCount.ToString();
		}
	}
	
	#region Selection
	void SelectOK()
	{
		if(MainUIScript_NGUI.instance.curBuySellStatus_NGUI == ItemBuySellScript_NGUI.BUYSELL_STATUS.BUY)
		{
			if (curCount == 0) {
				SelectClose();
				return;
			}

			GameObject go = GameObject.Find("MarketPanel_NGUI Controller");
			if(go != null)
			{
				ITEM_BUY_INFO itemBuyInfo = new ITEM_BUY_INFO();
				itemBuyInfo.item = item;
				itemBuyInfo.count = curCount;
				
				// The market controller receives the item and count; this branch does not close
				// the popup itself.
				go.SendMessage("BuyItem", itemBuyInfo);
			}
		}
		else if(MainUIScript_NGUI.instance.curBuySellStatus_NGUI == ItemBuySellScript_NGUI.BUYSELL_STATUS.SELL)
		{
			GameObject go = null;
			// Items in neither category leave go null, so nothing is sent.
			if(item.InvenCategory == (int)INVENTORY_CATEGORY.INVENTORY)
				go = GameObject.Find("InventoryPanel_NGUI Controller");
			else if(item.InvenCategory == (int)INVENTORY_CATEGORY.POCKET)
				go = GameObject.Find("PocketPanel_NGUI Controller");
			
			if(go != null)
			{
				ITEM_BUY_INFO itemBuyInfo = new ITEM_BUY_INFO();
				itemBuyInfo.item = item;
				itemBuyInfo.count = curCount;
				
				go.SendMessage("SellItem_", itemBuyInfo);
			}
		}
		else if(MainUIScript_NGUI.instance.curBuySellStatus_NGUI == ItemBuySellScript_NGUI.BUYSELL_STATUS.PROMOTE)
		{
			GameObject go = GameObject.Find("MagicBagPromote Controller");
			if(go !=null)
			{
				ITEM_BUY_INFO itemBuyInfo = new ITEM_BUY_INFO();
				itemBuyInfo.item = item;
				itemBuyInfo.count = curCount;
				go.SendMessage("SetSlotInfo", itemBuyInfo);
				
				GameObject sc = GameObject.Find("ItemListPanel Controller");
				
				if(sc != null)
				{
					// The item list is hidden only when its controller is found in the scene.
					UIManagerScript.instance.HidePanel(UI_PANEL.ITEMLIST_PANEL);
				}
			}
			// Promotion closes this popup whether or not the promote controller was found.
			SelectClose();
		}
	}
	
	void SelectClose()
	{
		UIManagerScript.instance.HidePanel(UI_PANEL.ITEMBUYSELL_PANEL);
	}
	#endregion
}
