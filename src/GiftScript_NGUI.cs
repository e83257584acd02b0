/*
 * Builds a gift shop list and runs the in-app purchase that sends a gift to a friend. On Start it
 * collects market entries of category 6 whose cash type is 0 or matches the current market, then
 * binds them to a draggable list through a per-row callback. That callback fills each row's
 * labels, icons, lock state and price colors, and stores a MarketItemInfo on the row. Clicking a
 * row toggles its buy button and hides or restores its detail labels. Pressing the button on an
 * unlocked item of item type 5 opens a confirm popup, and OK starts a purchase chosen by display
 * name. A successful result is saved to PlayerPrefs and posted by a coroutine for billing
 * validation, with LastClickedControl and pTid carrying the selection and transaction id across
 * these asynchronous steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System;

public class GiftScript_NGUI : MonoBehaviour {
	public UIPanel	giftPanel;
	public UIDraggablePanel2 dragPanel;
	public UIGrid grid;
	public GameObject	giftItemPref;

	/// <summary>
	/// Sprite names indexed by the market entry's Tag value; slot 0 is empty because a tag of 0
	/// means no tag sprite is set.
	/// </summary>
	private string[] strTag = { string.Empty, "New", "Event", "Limit", "Hot" };

	/// <summary>
	/// Transaction id built in GiftCashMoney as the friend id, an underscore and a new GUID;
	/// BuyItemResult saves it to PlayerPrefs for the validation request.
	/// </summary>
	private string pTid;
	/// <summary>
	/// Row that was clicked most recently; GiftCashMoney and the validation coroutine read its
	/// stored item data later, so it must still refer to that row when those callbacks run.
	/// </summary>
	private UIDragPanelContents	LastClickedControl;
	private UIListItem	list;

	/// <summary>
	/// KeyIndex of each listed gift entry in dictionary enumeration order; the list's data index is
	/// a position in this list.
	/// </summary>
	private List<string> itemlist = new List<string>();
	/// <summary>
	/// Five visibility flags saved by HideLabel in a fixed order: count, description, happy point,
	/// happy point 2, pro time. ShowLabel reads them back by position.
	/// </summary>
	private List<bool> hideLabel = new List<bool>();

	// Use this for initialization
	void Start () {
		// Rescales the scroll panel for the screen resolution before the drag position is reset
		// and rows are built.
		GameManager.ConvertUIResolutionNGUI_ScrollList(giftPanel, Variable.GetVector3(0f, 0f, 2000.0f));
		dragPanel.ResetPosition();
		
		ShowGiftPanel ();
	}

	void ShowGiftPanel() {
		itemlist.Clear ();

		// The enumerator is advanced once per step for Count steps, so each dictionary entry is
		// visited exactly once.
		Dictionary< string, T_Market >.Enumerator enumItem = DB.instance.T_MarketDictionary.GetEnumerator ();
		for (int i = 0; i < DB.instance.T_MarketDictionary.Count; ++i) {
			enumItem.MoveNext ();
			T_Market mk = enumItem.Current.Value;
			if (mk == null)
				continue;
			if (mk.Category != 6)		// Category 6 : Gift
				continue;

			// Entries with cash type 0 are listed on every market; any other cash type is listed
			// only when it equals the cash type derived from PatchVersion.marketType.
			if (mk.CashType == 0)
			{
					itemlist.Add (mk.KeyIndex);
			}
			else if (mk.CashType == (int)TSUtil.getCashType(PatchVersion.marketType))
			{
					itemlist.Add (mk.KeyIndex);
			}
		}


		// Rows are bound only after itemlist is fully rebuilt, because the list is initialised
		// with its count.
		UpdateListItem ();
	}

	void UpdateListItem() {
		// Declared outside the callback, so these values are shared by every row update. Only the
		// item branch (type 2) assigns them, and nTag is only ever set, never reset to 0.
		int nPriceType = 0;
		int nPrice = 0;
		int nSalePrice = 0;
		int nTag = 0;

		// Init takes the number of entries and a delegate that is called with a list item and its
		// index into itemlist, so it can fill that row's widgets.
		dragPanel.GetComponent<UIDraggablePanel2>().Init(itemlist.Count, new UIDraggablePanel2.ChangeIndexDelegate((UIListItem list, int index) => {
			// Names the row's target after its list index.
			list.Target.name = list.Index.ToString();
			UIButtonMessage	dragButtonMessage = list.Target.gameObject.transform.GetComponent<UIButtonMessage>();
			// Sends the row's button messages to this component's GameObject so its handlers
			// receive the clicks.
			dragButtonMessage.target = this.gameObject;

			UILabel	itemName = list.Target.transform.FindChild("Label (Item Name)").GetComponent(typeof(UILabel)) as UILabel;
			UISprite	itemIcon = list.Target.transform.FindChild("Sprite (Item Icon)").GetComponent(typeof(UISprite)) as UISprite;
			UISprite	txtHappypointMark = list.Target.transform.FindChild("Sprite (Item Happy Point Mark)").GetComponent(typeof(UISprite)) as UISprite;
			UILabel	txtHappyPoint = list.Target.transform.FindChild("Label (Item Happy Point Text)").GetComponent(typeof(UILabel)) as UILabel;
			UILabel	txtHappyPoint2 = list.Target.transform.FindChild("Label (Item Happy Point Text2)").GetComponent(typeof(UILabel)) as UILabel;
			UILabel	txtSalePrice = list.Target.transform.FindChild("Label (Item Sale Price)").GetComponent(typeof(UILabel)) as UILabel;
			UILabel	txtPrice = list.Target.transform.FindChild("Label (Item Price)").GetComponent(typeof(UILabel)) as UILabel;
			UITexture	txtLineRed = list.Target.transform.FindChild("Texture (Red Bar)").GetComponent(typeof(UITexture)) as UITexture;

			UIButtonMessage	itemSelectButton = list.Target.transform.FindChild("Button (Item Buy Btn)").GetComponent<UIButtonMessage>();
			itemSelectButton.target = this.gameObject;
			UILabel		itemSelectText = ( itemSelectButton.transform.FindChild("Label") ).GetComponent<UILabel>();

			UISprite	txtItemPriceType = list.Target.transform.FindChild("Sprite (Item Price Type)").GetComponent(typeof(UISprite)) as UISprite;
			UISprite	proIcon = list.Target.transform.FindChild("Sprite (Pro Icon)").GetComponent(typeof(UISprite)) as UISprite;
			UILabel	proTime = list.Target.transform.FindChild("Label (Item Pro Time)").GetComponent(typeof(UILabel)) as UILabel;

			UISprite	itemSale = list.Target.transform.FindChild("Sprite (Item Sale)").GetComponent(typeof(UISprite)) as UISprite;
			UISprite	itemTag = list.Target.transform.FindChild("Sprite (Item Tag)").GetComponent(typeof(UISprite)) as UISprite;
			UILabel	itemDesc = list.Target.transform.FindChild("Label (Item Desc)").GetComponent(typeof(UILabel)) as UILabel;
			UILabel	itemCount = list.Target.transform.FindChild("Label (Item Count)").GetComponent(typeof(UILabel)) as UILabel;

			// Puts the row in its collapsed state: the buy button and extra labels are hidden, and
			// only the description is shown.
			txtHappypointMark.gameObject.SetActive(false);
			txtHappyPoint.gameObject.SetActive(false);
			txtHappyPoint2.gameObject.SetActive(false);
			proIcon.gameObject.SetActive(false);
			proTime.gameObject.SetActive(false);
			itemSelectButton.gameObject.SetActive(false);
			itemCount.gameObject.SetActive(false);
			itemDesc.gameObject.SetActive(true);
			// Places the description 25 units below the count label's height, keeping its own x
			// and z.
			itemDesc.transform.localPosition = Variable.GetVector3(itemDesc.transform.localPosition.x, itemCount.transform.localPosition.y - 25, itemDesc.transform.localPosition.z);

			// Looks up the market entry for this row; its Type selects which branch fills the row.
			T_Market	itemInfo = DB.instance.GetT_Market(itemlist[index]);
			MarketScript_NGUI.MarketItemInfo	item = new MarketScript_NGUI.MarketItemInfo();
			switch (itemInfo.Type)
			{
			case 1:			// gem
				break;
			case 2:			// item
				T_Item Titem = DB.instance.GetT_Item(itemInfo.Key);
				item.type = 2;
				item.selectItem = Titem;
				// A lock is the inverse of the player check, so item.bLevelLock is true when
				// ReqLevel fails for the item's required level.
				item.bLevelLock = !MainUIScript_NGUI.instance.ReqLevel(Titem.ReqLevel);
				item.bQuestLock = !MainUIScript_NGUI.instance.ReqQuest(Titem.ReqQuest.linkT_Quest);

				nPriceType = Titem.PriceType;
				nPrice = Titem.BuyPrice;
				// The sale price comes from GetBuyPrice, while nPrice keeps the raw BuyPrice for
				// the list price label.
				nSalePrice = MainUIScript_NGUI.instance.GetBuyPrice(Titem);

				itemName.text = StringManager.instance.GetString(Titem.DisplayName);
				// The level lock is checked before the quest lock, so an item failing both shows
				// the level message.
				if (item.bLevelLock == true)
				{
					// Locked items get a black icon and no price, price type or tag, and the
					// description is replaced by the lock text.
					itemIcon.color = Color.black;
					txtPrice.gameObject.SetActive(false);
					txtItemPriceType.gameObject.SetActive(false);
					itemTag.gameObject.SetActive(false);
					itemDesc.text = "Level " + Titem.ReqLevel.ToString() + " \nOPEN";
				}
				else if (item.bQuestLock == true)
				{
					itemIcon.color = Color.black;
					txtPrice.gameObject.SetActive(false);
					txtItemPriceType.gameObject.SetActive(false);
					itemTag.gameObject.SetActive(false);
					itemDesc.text = "Quest Lock";
				}
				else {
					itemIcon.color = Color.white;
					itemDesc.text = StringManager.instance.GetString(Titem.Description);
					txtPrice.gameObject.SetActive(true);
					txtItemPriceType.gameObject.SetActive(true);
				}
				// Sale 0 means no discount, so the sale badge, sale price and red bar are hidden.
				if (Titem.Sale == 0)
				{
					itemSale.gameObject.SetActive(false);
					txtSalePrice.gameObject.SetActive(false);
					txtLineRed.gameObject.SetActive(false);
				}
				else
				{
					itemSale.gameObject.SetActive(true);
					WorldUIScript.instance.SetIcon_NGUI(itemSale, Titem.Sale.ToString());
					txtSalePrice.gameObject.SetActive(true);
					txtSalePrice.text = nSalePrice.ToString();
					txtLineRed.gameObject.SetActive(true);
					// The red bar's x scale is the character count of the price label's text times
					// the label's x scale. For example, 4 characters at scale 20 give a width of
					// 80.
					txtLineRed.transform.localScale = Variable.GetVector3(txtPrice.text.Length * txtPrice.transform.localScale.x, txtLineRed.transform.localScale.y, txtLineRed.transform.localScale.z);
				}
				if (itemInfo.Tag == 0)
					itemTag.gameObject.SetActive(false);
				else
				{
					itemTag.gameObject.SetActive(true);
					nTag = itemInfo.Tag;
				}
				
				// A BuyPrice of 0 hides the price and its type icon, and the affordability
				// coloring below is skipped.
				if (Titem.BuyPrice == 0)
				{
					txtPrice.gameObject.SetActive(false);
					txtItemPriceType.gameObject.SetActive(false);
				}
				else
				{
					// Affordability is checked against the sale price. With a sale, the sale price
					// turns red or normal and the list price is always gray; without one, only the
					// list price is colored.
					if (MyPlayerInfo.BuyPossible(Titem.PriceType, nSalePrice) == false)
					{
						item.noMoney = true;
						if (Titem.Sale == 0)
							txtPrice.color = Color.red;
						else
						{
							txtSalePrice.color = Color.red;
							txtPrice.color = Color.gray;
						}
					}
					else
					{
						item.noMoney = false;
						if (Titem.Sale == 0)
							txtPrice.color = TSColor.normal;
						else
						{
							txtSalePrice.color = TSColor.normal;
							txtPrice.color = Color.gray;
						}
					}
				}
				WorldUIScript.instance.SetIcon_NGUI(itemIcon, Titem.Icon);

				itemSelectText.text = StringManager.instance.GetString("FRIEND_GIFT");
				break;
			}
			
			// Runs for every row type and uses the shared nPrice from the last item that assigned
			// it.
			txtPrice.text = nPrice.ToString();
			
			WorldUIScript.instance.SetIcon_NGUI(txtItemPriceType, MainUIScript_NGUI.instance.GetPriceTypeIcon(nPriceType));
			if (nTag != 0)
			{
				WorldUIScript.instance.SetIcon_NGUI(itemTag, strTag[nTag]);
			}
			// Stores the row's info on its Object_Data, where SelectListItem, GiftCashMoney and
			// the validation coroutine read it back.
			list.Target.GetComponent<Object_Data>().data = item;
		}));

		grid.Reposition();
		dragPanel.ResetPosition();
	}

	/// <summary>
	/// Clears the saved flags, then records each label's activeSelf before hiding it; only the most
	/// recently hidden row's states are kept.
	/// </summary>
	void HideLabel(UIDragPanelContents dpc) {
		hideLabel.Clear ();
		UILabel itemCount = dpc.transform.FindChild("Label (Item Count)").GetComponent<UILabel> ();
		hideLabel.Add (itemCount.gameObject.activeSelf);
		itemCount.gameObject.SetActive(false);
		
		UILabel itemDesc = dpc.transform.FindChild("Label (Item Desc)").GetComponent<UILabel> ();
		hideLabel.Add (itemDesc.gameObject.activeSelf);
		itemDesc.gameObject.SetActive(false);
		
		UILabel txtHappyPoint = dpc.transform.FindChild("Label (Item Happy Point Text)").GetComponent<UILabel>();
		hideLabel.Add (txtHappyPoint.gameObject.activeSelf);
		txtHappyPoint.gameObject.SetActive(false);
		
		UILabel txtHappyPoint2 = dpc.transform.FindChild("Label (Item Happy Point Text2)").GetComponent<UILabel>();
		hideLabel.Add (txtHappyPoint2.gameObject.activeSelf);
		txtHappyPoint2.gameObject.SetActive(false);
		
		UILabel proTime = dpc.transform.FindChild("Label (Item Pro Time)").GetComponent<UILabel>();
		hideLabel.Add (proTime.gameObject.activeSelf);
		proTime.gameObject.SetActive(false);
	}

	/// <summary>
	/// Restores the five labels from hideLabel by position, so it relies on HideLabel having filled
	/// all five entries beforehand.
	/// </summary>
	void ShowLabel(UIDragPanelContents dpc) {
		UILabel itemCount = dpc.transform.FindChild("Label (Item Count)").GetComponent<UILabel> ();
		itemCount.gameObject.SetActive(hideLabel [0]);
		
		UILabel itemDesc = dpc.transform.FindChild("Label (Item Desc)").GetComponent<UILabel> ();
		itemDesc.gameObject.SetActive(hideLabel [1]);
		
		UILabel txtHappyPoint = dpc.transform.FindChild("Label (Item Happy Point Text)").GetComponent<UILabel>();
		txtHappyPoint.gameObject.SetActive(hideLabel [2]);
		
		UILabel txtHappyPoint2 = dpc.transform.FindChild("Label (Item Happy Point Text2)").GetComponent<UILabel>();
		txtHappyPoint2.gameObject.SetActive(hideLabel [3]);
		
		UILabel proTime = dpc.transform.FindChild("Label (Item Pro Time)").GetComponent<UILabel>();
		proTime.gameObject.SetActive(hideLabel [4]);
	}

	/// <summary>
	/// go is either a row or its buy button. A row click opens that row's buy button, and a button
	/// click confirms the gift.
	/// </summary>
	void SelectListItem(GameObject go) {
		MarketScript_NGUI.MarketItemInfo dataObj;

		if( go.name.Equals("Button (Item Buy Btn)") == false )
		{
			// A click on the row itself: the row object carries UIDragPanelContents directly.
			LastClickedControl = go.GetComponent<UIDragPanelContents>();
			dataObj = LastClickedControl.GetComponent<Object_Data>().data as MarketScript_NGUI.MarketItemInfo;
		}
		else if (go.name.Equals ("Button (Item Buy Btn)"))
		{
			// The buy button is a direct child of the row, so its parent holds the row data.
			LastClickedControl = go.transform.parent.GetComponent<UIDragPanelContents>();
			dataObj = LastClickedControl.GetComponent<Object_Data>().data as MarketScript_NGUI.MarketItemInfo;
		}
		else
		{
			LastClickedControl = null;
			dataObj = null;
		}

		if (LastClickedControl == null || LastClickedControl.GetComponent<Object_Data>().data == null)
			return;

		if( dataObj == null )
			return;

		// Scans no more children than there are list entries: the smaller of itemlist.Count and
		// the grid's child count.
		int nCount = (( itemlist.Count > grid.transform.childCount ) ? grid.transform.childCount : itemlist.Count);
		for( int i = 0; i < nCount ; i++ )
		{
			UIDragPanelContents	listItem = grid.transform.GetChild(i).GetComponent<UIDragPanelContents>();
			if( listItem != null)
			{
				UIButton	itemSelectButton = listItem.transform.FindChild("Button (Item Buy Btn)").GetComponent<UIButton>();
				// On a row click while any row's buy button is open, that button is closed and its
				// labels are restored, and the method returns. For example, with row A open,
				// clicking row B only closes A; a second click opens B.
				if( itemSelectButton.gameObject.activeSelf == true && go.name != "Button (Item Buy Btn)")
				{
					itemSelectButton.gameObject.SetActive(false);
					ShowLabel( listItem );
					return;
				}
			}
		}

		// Locked items never open the buy button or a purchase popup.
		if (dataObj.bLevelLock || dataObj.bQuestLock)
			return;

		if (go.name == "Button (Item Buy Btn)")
		{
			// Collapses the row back to its labels before the confirm popup appears.
			go.SetActive(false);
			ShowLabel(LastClickedControl);

			switch (dataObj.type)
			{
			case 1:			//jewel
				break;
				
			case 2:			//item
				T_Item item = dataObj.selectItem as T_Item;
				
				switch (item.Type)
				{
				// Only items of item type 5 lead to the gift confirmation; other types do nothing.
				case 5:
					PopupManager.instance.ShowPopup(POPUP.TYPE1,
					                                StringManager.instance.GetString( "FRIEND_GIFT" ),
					                                StringManager.instance.GetString("FRIEND_GIFT_MSG", "Lv " + MainUIScript_NGUI.instance.SelectFriendInfo.lvl.ToString() + " " + MainUIScript_NGUI.instance.SelectFriendInfo.PlayerNM.ToString() , StringManager.instance.GetString( item.DisplayName )),
					                                StringManager.instance.GetString("OK"),
					                                StringManager.instance.GetString("PopupDeleteButton1"));
					// The OK handler is added each time this popup is shown.
					PopupManager.instance.SelectPopupButton0Event += SelectGiftOK;
					break;

				default:	// etc
					break;
				}
				break;
			}
		}
		else
		{
			// A row click on an unlocked item with no button open shows its buy button and hides
			// the detail labels.
			UIButtonMessage	itemSelectButton = LastClickedControl.transform.FindChild("Button (Item Buy Btn)").GetComponent<UIButtonMessage>();
			itemSelectButton.gameObject.SetActive(true);
			HideLabel(LastClickedControl);
		}
	}

	void SelectGiftOK()
	{
		GiftCashMoney ();
	}

	// ask IAB engine to fulfill purchase with the given PurchaseInfo
	void GiftCashMoney() {
		// The purchase is started only while the network manager reports online; otherwise a buy
		// popup is shown.
		if (NetworkManager.instance.bOnline == true) {
			if (BuildVersion.ISVERSION (BUILD_TYPE.DEBUG))
				Debug.Log ("결제 페이지로 이동");

			MarketScript_NGUI.MarketItemInfo	dataObj = LastClickedControl.GetComponent<Object_Data>().data as MarketScript_NGUI.MarketItemInfo;
			T_Item item = dataObj.selectItem as T_Item;

			Guid g = Guid.NewGuid();
			// Prefixing the friend id to a fresh GUID gives each attempt a distinct transaction id
			// tied to the recipient.
			pTid = MainUIScript_NGUI.instance.SelectFriendInfo.FriendID + "_" + g.ToString();
			
			// The product id is chosen by the item's display name; any other name starts no
			// purchase.
			switch (item.DisplayName) {
			case "Item_Point_PoP1":
				AndroidManager.Instance.InAppPurChaseBuyItem(PURCHASED.PROID_POINT_1, pTid, BuyItemResult);
				break;
			case "Item_Point_PoP2":
				AndroidManager.Instance.InAppPurChaseBuyItem(PURCHASED.PROID_POINT_2, pTid, BuyItemResult);
				break;
			case "Item_Point_PoP3":
				AndroidManager.Instance.InAppPurChaseBuyItem(PURCHASED.PROID_POINT_3, pTid, BuyItemResult);
				break;
			case "Item_Point_PoP4":
				AndroidManager.Instance.InAppPurChaseBuyItem(PURCHASED.PROID_POINT_4, pTid, BuyItemResult);
				break;
			case "Item_Point_PoP5":
				AndroidManager.Instance.InAppPurChaseBuyItem(PURCHASED.PROID_POINT_5, pTid, BuyItemResult);
				break;
			case "Item_Point_PoP6":
				AndroidManager.Instance.InAppPurChaseBuyItem(PURCHASED.PROID_POINT_6, pTid, BuyItemResult);
				break;
			}
		}
		else
		{
			PopupManager.instance.ShowPopup(POPUP.TYPE0,
			                                DB.instance.GetString("BUY"),
			                                DB.instance.GetString("STR105"));
		}
	}

	void BuyItemResult(string _result) 
	{
		// The result is split on the three-character sequence newline, carriage return, tab. On
		// success the parts are status, product id, receipt and key index, e.g.
		// "Success\n\r\tP\n\r\tR\n\r\tK" gives four parts.
		string[] spliteString = Regex.Split(_result, "\n\r\t");
		if( spliteString != null && spliteString[0].Equals( "Success" ) == true )
		{
			// Everything the validation needs is saved to PlayerPrefs, because the coroutine reads
			// its request from there, including the date in yyyyMMdd form.
			PlayerPrefs.SetString(SAVEKEY.IAP_TOPLAYERID, MainUIScript_NGUI.instance.SelectFriendInfo.FriendID.ToString());
			PlayerPrefs.SetString(SAVEKEY.IAP_TID, pTid);
			PlayerPrefs.SetString(SAVEKEY.IAP_PID, spliteString [1]);
			PlayerPrefs.SetString (SAVEKEY.IAP_RECEIPT, spliteString [2]);
			PlayerPrefs.SetString (SAVEKEY.IAP_KEYINDEX, spliteString [3]);
			PlayerPrefs.SetString (SAVEKEY.IAP_TID_DATE, string.Format ("{0:yyyyMMdd}", System.DateTime.Now));
			
			AndroidManager.Instance.showProgressDialog(StringManager.instance.GetString( "MARKET_PAYMENT" ));
			// The coroutine is started by name, so it can be started again the same way by
			// PopSendRetry.
			StartCoroutine ("CashBillingValidatioReq");
		}
		else
		{
			PopupManager.instance.ShowPopup(POPUP.TYPE0,
			                                DB.instance.GetString("STR015"),
			                                StringManager.instance.GetString("MARKET_BUY_FAIL" ) + "\n\n" + _result );
			
		}
	}

	/// <summary>
	/// Builds the request only from PlayerPrefs values, so a retry resends exactly what
	/// BuyItemResult saved.
	/// </summary>
	IEnumerator CashBillingValidatioReq () {
		
		CASH_REQ client = new CASH_REQ ();
		client.toPlayerID = PlayerPrefs.GetString (SAVEKEY.IAP_TOPLAYERID);
		client.market = AssetBundleManager.GetPayMarket (PatchVersion.marketType);
		client.tid = PlayerPrefs.GetString (SAVEKEY.IAP_TID);
		client.pid = PlayerPrefs.GetString (SAVEKEY.IAP_PID);
		client.billReceipt = PlayerPrefs.GetString (SAVEKEY.IAP_RECEIPT);
		client.key_index = PlayerPrefs.GetString (SAVEKEY.IAP_KEYINDEX);
		client.billDate = PlayerPrefs.GetString (SAVEKEY.IAP_TID_DATE);

		string strParam = Newtonsoft.Json.JsonConvert.SerializeObject (client);

		if (BuildVersion.ISVERSION (BUILD_TYPE.DEBUG))
			Debug.Log ("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod ().DeclaringType + " Send : " + strParam);
		
		Encoding encoder = Encoding.UTF8;
		var bytes = encoder.GetBytes (strParam);

		// Sets MD5 checksum headers computed from the exact UTF-8 body bytes that are then posted.
		WWWManager.instance.SetMD5ChecksumHeaders (bytes);

		WWW www = new WWW (URL_TABLE.cash_billingvalidation, bytes, WWWManager.instance.headers);

		// Polls once per frame until the request is done, reports an error, or about 10 seconds of
		// accumulated frame time pass.
		float fDelayTime = 0.0f;
		while( (www.isDone == false) && (www.error == null) && fDelayTime < 10.0f   )
		{
			fDelayTime += Time.deltaTime;

			yield return 0;
		}

		// The progress dialog is hidden on every path, before the outcome is handled.
		AndroidManager.Instance.hideProgressDialog ();
		
		if (www.error == null) {
			// A delay under 10 means the loop ended because the request finished, not because of
			// the timeout.
			if ( fDelayTime < 10.0f ) 
			{
				if (BuildVersion.ISVERSION (BUILD_TYPE.DEBUG))
					Debug.Log ("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod ().DeclaringType + " Receive : " + www.text);
				
				JsonExSerializer.Serializer ser = new JsonExSerializer.Serializer (typeof(CASH_RES));
				CASH_RES res = (CASH_RES)ser.Deserialize (www.text);

				// The response is acted on only when its checksum header is valid; otherwise no
				// popup is shown.
				if (WWWManager.instance.IsRightResponseMD5ChecksumHeader(www) == true)
				{
					// Result 0 is success; it resets IAP_TID, as does the generic error branch,
					// while results 1 and 3 leave it as saved.
					if (res.result == 0) {
						// billingvalidation 성공 (아이템 인벤토리 추가완료)
						
						PlayerPrefs.SetString (SAVEKEY.IAP_TID, "NONE");

						MarketScript_NGUI.MarketItemInfo	dataObj = LastClickedControl.GetComponent<Object_Data>().data as MarketScript_NGUI.MarketItemInfo;
						T_Item item = dataObj.selectItem as T_Item;

						PopupManager.instance.ShowPopup(POPUP.TYPE0,
						                                StringManager.instance.GetString("FRIEND_GIFT"),
						                                StringManager.instance.GetString("FRIEND_GIFT_COM_MSG",
						                                                                 "Lv " + MainUIScript_NGUI.instance.SelectFriendInfo.lvl.ToString() + " " + MainUIScript_NGUI.instance.SelectFriendInfo.PlayerNM.ToString() ,
						                                                                 StringManager.instance.GetString( item.DisplayName ) ) );

					} else if (res.result == 1) {
						// 인적없음 error 
						PopupManager.instance.ShowPopup(POPUP.TYPE_NOTOREGISTEREDUSER);
						
					} else if (res.result == 3) {
						// 상품없음 err
						PopupManager.instance.ShowPopup(POPUP.TYPE_NOPRODUCTID);
					
					} else {
						// 그 외 error
						PlayerPrefs.SetString (SAVEKEY.IAP_TID, "NONE");
						PopupManager.instance.ShowPopup(POPUP.TYPE0,
						                                DB.instance.GetString("STR015"),
						                                DB.instance.GetString("STR073"));
						
						if (BuildVersion.ISVERSION (BUILD_TYPE.DEBUG))
							Debug.Log ("ALRARO === [E]Error : GameServerError[E]" + System.Reflection.MethodBase.GetCurrentMethod ().DeclaringType + "[E]CODE : " + res.result);
					}
				}	// if (WWWManager.instance.IsRightResponseMD5ChecksumHeader(www) == true)
			} 
			else 
			{
				NetworkManager.instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + System.Reflection.MethodBase.GetCurrentMethod ().DeclaringType);
				// On timeout, waits for the request itself to finish before offering the retry
				// popup.
				yield return www;
				PopupManager.instance.ShowPopup(POPUP.TYPE0,
				                                DB.instance.GetString("STR015"),
				                                DB.instance.GetString("STR074"),
				                                DB.instance.GetString("STR075"));
				// OK on the retry popup runs PopSendRetry, which resends the same saved request.
				PopupManager.instance.SelectPopupButton0Event += PopSendRetry;
			}
		} else {
			//통신에러 발생!
			NetworkManager.instance.setOnline( false );
			
			if (BuildVersion.ISVERSION (BUILD_TYPE.DEBUG))
			{
				Debug.Log ("ALRARO === [E]Error : www.error[E]" + System.Reflection.MethodBase.GetCurrentMethod ().DeclaringType + " : " + www.error);
				
				Dictionary<string, string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
				for (int i = 0; i < www.responseHeaders.Count; i++) {
					enumer.MoveNext();
					Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value );
				}
			}
			PopupManager.instance.ShowPopup(POPUP.TYPE0,
			                                DB.instance.GetString("STR015"),
			                                DB.instance.GetString("STR074"),
			                                DB.instance.GetString("STR075"));
			PopupManager.instance.SelectPopupButton0Event += PopSendRetry;
		}
		
		// The request is disposed on every path after handling, including after the timeout wait.
		www.Dispose();
		www = null;

		// Clears the network manager's timeout flag once this request is finished.
		NetworkManager.instance.bTimeoutCheck = false;
	}

	/// <summary>
	/// Shows the reconnect dialog and restarts validation with the values still stored in
	/// PlayerPrefs.
	/// </summary>
	void PopSendRetry()
	{
		AndroidManager.Instance.showProgressDialog(StringManager.instance.GetString( "MARKET_RECONNECT" ));
		StartCoroutine ("CashBillingValidatioReq");
	}

	/// <summary>
	/// Closes the gift panel through the UI manager.
	/// </summary>
	void SelectClose() {
		UIManagerScript.instance.HidePanel(UI_PANEL.GIFT_PANEL);
	}

}
