/*
 * Builds the market list and sends each purchase down one of three paths. UpdateMarketPanel
 * filters T_Market into itemlist, and the draggable panel's delegate fills each row from it,
 * storing a MarketItemInfo on the row's Object_Data. SelectListItem reads that info back: objects
 * open the install panel, coin or cash items open the quantity panel, which answers through
 * BuyItem, and dollar items start a store purchase. BuyItem and BuyItemCallBack share buyInfo, so
 * buyInfo must be set before any payment starts. BuyCashPack, BuyItemResult and
 * CashBillingValidatioReq share pTid, which is created when the purchase starts and sent to the
 * server for validation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System;

/// <summary>
/// The market panel ("MarketPanel_NGUI Controller"). Lists the T_Market goods of the category in
/// MainUIScript_NGUI.curMarketCategory_NGUI (T_Market.Category is the category + 1; 6 is the gift
/// list) and buys them: objects go to the install panel, items through the quantity panel, cash
/// packs through the store.
/// </summary>
public class MarketScript_NGUI : MonoBehaviour
{
	public enum MARKET_CATEGORY
	{
		HOT,
		SPECIAL,
		CHARACTER,
		BUILDING,
		DECORATION,
	}

	public class MarketItemInfo
	{
		public object	selectItem;		// T_Item or T_Object
		public int		type;			// T_Market.Type: 2 item, 3 object
		public bool		bLevelLock;
		public bool		bQuestLock;
		public bool		noMoney;
	}

	public UIDraggablePanel2 dragPanel;
	public UIGrid grid;
	public UILabel gameMoney;
	public UILabel cashMoney;

	// Store packs by item name, in the order of AndroidManager.sProductID.
	private string[] cashPacks = { "Item_Point_PoP1", "Item_Point_PoP2", "Item_Point_PoP3", "Item_Point_PoP4", "Item_Point_PoP5", "Item_Point_PoP6" };

	/// <summary>
	/// T_Market keys for the shown category, in dictionary order; the panel's row index selects
	/// into this list.
	/// </summary>
	private List<string> itemlist = new List<string>();
	/// <summary>
	/// The quantity panel's request, kept so that BuyItemCallBack still has it when the cash path
	/// answers later.
	/// </summary>
	private ITEM_BUY_INFO buyInfo;
	/// <summary>
	/// Transaction id for the store purchase in progress; BuyItemResult saves it and the validation
	/// request sends it.
	/// </summary>
	private string pTid;

	void Start () {
		Show();
	}

	void Show() {
		UpdateMoney();
		UpdateMarketPanel();
	}

	void UpdateMoney() {
		gameMoney.text = MyPlayerInfo.playerInfo.coin.ToString("#,0");
		cashMoney.text = MyPlayerInfo.playerInfo.cash_money.ToString("#,0");
	}

	/// <summary>
	/// The tab buttons are named after MARKET_CATEGORY.
	/// </summary>
	void SelectTab(GameObject go) {
		// Enum.Parse throws if a tab button's name is not one of the MARKET_CATEGORY names.
		MainUIScript_NGUI.instance.curMarketCategory_NGUI = (MARKET_CATEGORY)Enum.Parse(typeof(MARKET_CATEGORY), go.name);
		UpdateMarketPanel();
	}

	void UpdateMarketPanel() {
		itemlist.Clear();
		foreach (T_Market mk in DB.instance.T_MarketDictionary.Values) {
			// Enum value + 1 gives the stored category. For example, HOT (0) matches Category 1
			// and BUILDING (3) matches Category 4.
			if (mk.Category != (int)MainUIScript_NGUI.instance.curMarketCategory_NGUI + 1)
				continue;
			// CashType 0 rows appear in every build; other rows appear only where they match the
			// cash type of this build's market.
			if (mk.CashType == 0 || mk.CashType == (int)TSUtil.getCashType(PatchVersion.marketType))
				itemlist.Add(mk.KeyIndex);
		}

		// Called with a row and its index into itemlist; fills the row's labels and attaches a
		// fresh MarketItemInfo, so each row's lock and money state is taken again from current
		// data.
		dragPanel.Init(itemlist.Count, new UIDraggablePanel2.ChangeIndexDelegate((UIListItem list, int index) => {
			list.Target.name = list.Index.ToString();
			list.Target.GetComponent<UIButtonMessage>().target = this.gameObject;
			UILabel itemName = list.Target.transform.FindChild("Label (Item Name)").GetComponent<UILabel>();
			UILabel itemDesc = list.Target.transform.FindChild("Label (Item Desc)").GetComponent<UILabel>();
			UILabel txtPrice = list.Target.transform.FindChild("Label (Item Price)").GetComponent<UILabel>();

			T_Market mk = DB.instance.GetT_Market(itemlist[index]);
			MarketItemInfo item = new MarketItemInfo();
			item.type = mk.Type;
			int priceType = 0, price = 0, reqLevel = 0;
			string name = string.Empty, desc = string.Empty;
			// Type 3 is read as a T_Object; every other type is read as a T_Item. Only items can
			// be quest-locked.
			if (mk.Type == 3) {
				T_Object obj = DB.instance.GetT_Object(mk.Key);
				item.selectItem = obj;
				priceType = obj.PriceType;
				reqLevel = obj.ReqLevel;
				name = obj.DisplayName;
				desc = obj.Description;
			}
			else {
				T_Item titem = DB.instance.GetT_Item(mk.Key);
				item.selectItem = titem;
				item.bQuestLock = !MainUIScript_NGUI.instance.ReqQuest(titem.ReqQuest.linkT_Quest);
				priceType = titem.PriceType;
				reqLevel = titem.ReqLevel;
				name = titem.DisplayName;
				desc = titem.Description;
			}
			price = MainUIScript_NGUI.instance.GetBuyPrice(item.selectItem);
			item.bLevelLock = !MainUIScript_NGUI.instance.ReqLevel(reqLevel);
			// Dollar prices are paid through the store, so noMoney stays false for them whatever
			// the balance.
			item.noMoney = priceType != PRICE_TYPE.DOLLAR && !MyPlayerInfo.BuyPossible(priceType, price);

			itemName.text = StringManager.instance.GetString(name);
			// A level lock replaces the description before a quest lock does; only an unlocked row
			// shows its real description.
			if (item.bLevelLock)
				itemDesc.text = "Level " + reqLevel.ToString() + " \nOPEN";
			else if (item.bQuestLock)
				itemDesc.text = "Quest Lock";
			else
				itemDesc.text = StringManager.instance.GetString(desc);
			// Unformatted, unlike the money labels: a dollar price of 3 shows "$3", and a coin
			// price of 1200 shows "1200".
			txtPrice.text = (priceType == PRICE_TYPE.DOLLAR ? "$" : string.Empty) + price.ToString();
			txtPrice.color = item.noMoney ? Color.red : TSColor.normal;

			list.Target.GetComponent<Object_Data>().data = item;
		}));

		grid.Reposition();
		dragPanel.ResetPosition();
	}

	void SelectListItem(GameObject go) {
		MarketItemInfo dataObj = go.GetComponent<Object_Data>().data as MarketItemInfo;
		// Tapping a locked row does nothing. So does a row whose Object_Data holds anything other
		// than a MarketItemInfo.
		if (dataObj == null || dataObj.bLevelLock || dataObj.bQuestLock)
			return;

		if (dataObj.type == 3) {
			T_Object obj = dataObj.selectItem as T_Object;
			if (dataObj.noMoney) {
				PopupManager.instance.LackOfMoneyMsg(obj.PriceType);
				return;
			}
			// Paid for in ObjectInstallScript_NGUI.BuyObject when the player places it.
			UIManagerScript.instance.HidePanel(UI_PANEL.MARKET_PANEL);
			SceneManager.instance.worldManager.CreateObject(obj.KeyIndex);
			UIManagerScript.instance.ShowPanel(UI_PANEL.OBJECTINSTALL_PANEL);
			MainUIScript_NGUI.instance.objectInstallType = OBJECT_INSTALL_TYPE.BUY;
			return;
		}

		T_Item item = dataObj.selectItem as T_Item;
		// Checked before noMoney, because noMoney is never set for dollar prices.
		if (item.PriceType == PRICE_TYPE.DOLLAR) {
			BuyCashPack(item);
		}
		else if (dataObj.noMoney) {
			PopupManager.instance.LackOfMoneyMsg(item.PriceType);
		}
		else {
			MainUIScript_NGUI.instance.SelectItem = item.KeyIndex;
			MainUIScript_NGUI.instance.curBuySellStatus_NGUI = ItemBuySellScript_NGUI.BUYSELL_STATUS.BUY;
			UIManagerScript.instance.ShowPanel(UI_PANEL.ITEMBUYSELL_PANEL, false);
		}
	}

	/// <summary>
	/// Sent by the quantity panel. Coins are paid here; cash is paid on the server first and the
	/// items are added in BuyItemCallBack.
	/// </summary>
	void BuyItem(ITEM_BUY_INFO info) {
		UIManagerScript.instance.HidePanel(UI_PANEL.ITEMBUYSELL_PANEL);

		// Total = unit price × count; for example, a unit price of 50 and 3 pieces cost 150.
		int price = MainUIScript_NGUI.instance.GetBuyPrice(info.item) * info.count;
		if (!MyPlayerInfo.BuyPossible(info.item.PriceType, price)) {
			PopupManager.instance.LackOfMoneyMsg(info.item.PriceType);
			return;
		}
		// The inventory is checked before any money moves, so a full inventory costs nothing.
		// Popup 2 is used for pocket items and popup 1 for everything else.
		if (!MyPlayerInfo.AddInventoryItem((int)OBJECT_KIND.ITEM, info.item, info.count)) {
			PopupManager.instance.ShowPopup(info.item.InvenCategory == (int)INVENTORY_TYPE.POCKET ? 2 : 1);
			return;
		}

		// Stored before either payment call, because the cash path runs BuyItemCallBack later from
		// the server's answer.
		buyInfo = info;
		if (info.item.PriceType == PRICE_TYPE.CASHMONEY) {
			// The count goes along with the cash request, so the callback receives it as data,
			// just as the coin path passes info.count directly.
			MyPlayerInfo.UpdateMoney(info.item.PriceType, -price, (int)MONEY_USE.USE__CREATE_OBJECT, info.count, BuyItemCallBack);
		}
		else {
			MyPlayerInfo.UpdateMoneyUsed(info.item.PriceType, -price, (int)MONEY_USE.USE__CREATE_OBJECT);
			BuyItemCallBack(info.count);
		}
	}

	void BuyItemCallBack(int data) {
		// Money and the list are refreshed after the count changes, because each row's red price
		// and lock state depend on the new balance.
		MyPlayerInfo.UpdateInventoryItemCnt((int)OBJECT_KIND.ITEM, buyInfo.item, data);
		UpdateMoney();
		UpdateMarketPanel();
	}

	void BuyCashPack(T_Item item) {
		// The pack's position in cashPacks also selects its product id in
		// AndroidManager.sProductID; an item whose name is not in the list starts no purchase.
		int pack = Array.IndexOf(cashPacks, item.DisplayName);
		if (pack < 0)
			return;
		if (NetworkManager.instance.bOnline == false) {
			PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("BUY"), DB.instance.GetString("STR105"));
			return;
		}
		// Player id, "_", then a new GUID, for example "123_" followed by the GUID text, so each
		// attempt gets its own id.
		pTid = MyPlayerInfo.playerID.ToString() + "_" + Guid.NewGuid().ToString();
		AndroidManager.Instance.showProgressBar(0);
		AlraroMunerisHelper.Instance.purchase(AndroidManager.sProductID[pack]);
	}

	/// <summary>
	/// The store's answer (AlraroCallback): "Success", package id, receipt, key index, joined by
	/// "\n\r\t"; anything else is the failure message.
	/// </summary>
	void BuyItemResult(string _result) {
		AndroidManager.Instance.hideProgressBar();
		// Splits on the three-character sequence as a whole. Success also needs at least four
		// parts: the status, then pid, receipt and key index.
		string[] spliteString = Regex.Split(_result, "\n\r\t");
		if (spliteString[0].Equals("Success") && spliteString.Length > 3) {
			// The id and date are saved before validation starts, so they survive even if the
			// request never finishes.
			PlayerPrefs.SetString(SAVEKEY.IAP_TID, pTid);
			PlayerPrefs.SetString(SAVEKEY.IAP_TID_DATE, string.Format("{0:yyyyMMdd}", DateTime.Now));
			StartCoroutine(CashBillingValidatioReq(spliteString[1], spliteString[2], spliteString[3]));
		}
		else {
			PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("STR015"), StringManager.instance.GetString("MARKET_BUY_FAIL") + "\n\n" + _result);
		}
	}

	/// <summary>
	/// The server adds the pack's cash once it has checked the store's receipt.
	/// </summary>
	IEnumerator CashBillingValidatioReq(string pid, string receipt, string keyIndex) {
		AndroidManager.Instance.showProgressDialog(StringManager.instance.GetString("MARKET_PAYMENT"));
		CASH_REQ client = new CASH_REQ();
		client.toPlayerID = MyPlayerInfo.playerID.ToString();
		client.market = AssetBundleManager.GetPayMarket(PatchVersion.marketType);
		client.tid = pTid;
		client.pid = pid;
		client.billReceipt = receipt;
		client.key_index = keyIndex;
		// The yyyyMMdd date saved by BuyItemResult for this purchase.
		client.billDate = PlayerPrefs.GetString(SAVEKEY.IAP_TID_DATE);

		byte[] bytes = Encoding.UTF8.GetBytes(Newtonsoft.Json.JsonConvert.SerializeObject(client));
		// Checksum headers are computed over the same bytes the request sends.
		WWWManager.instance.SetMD5ChecksumHeaders(bytes);
		WWW www = new WWW(URL_TABLE.cash_billingvalidation, bytes, WWWManager.instance.headers);
		yield return www;
		AndroidManager.Instance.hideProgressDialog();

		if (www.error != null) {
			// On a network failure the client goes offline, and IAP_TID keeps the unvalidated
			// transaction.
			NetworkManager.instance.setOnline(false);
			PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("STR015"), DB.instance.GetString("STR074"));
			yield break;
		}
		CASH_RES res = (CASH_RES)new JsonExSerializer.Serializer(typeof(CASH_RES)).Deserialize(www.text);
		// An answer whose checksum header does not match is dropped with no popup, even though it
		// was already parsed; IAP_TID stays set.
		if (WWWManager.instance.IsRightResponseMD5ChecksumHeader(www) == false)
			yield break;
		if (res.result == 0) {
			// A transaction left in IAP_TID is validated again by NetworkManager after login.
			PlayerPrefs.SetString(SAVEKEY.IAP_TID, "NONE");
			// Cash is replaced with the server's total, not increased by the pack amount.
			MyPlayerInfo.playerInfo.cash_money = res.cash;
			MainUIScript_NGUI.instance.cashmoneyText.text = MyPlayerInfo.playerInfo.cash_money.ToString("#,0");
			UpdateMoney();
		}
		else {
			// A non-zero result shows a failure popup and leaves IAP_TID holding the transaction
			// id.
			PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("STR015"), DB.instance.GetString("STR073"));
		}
	}

	void SelectClose() {
		UIManagerScript.instance.HidePanel(UI_PANEL.MARKET_PANEL);
	}
}
