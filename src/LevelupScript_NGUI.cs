/*
 * Builds and runs the level-up reward panel. Start reads the player's new level and picks either a
 * share button or a plain OK button by country and login state. It shows a per-level event popup,
 * grants the level's money from the T_Levelup row, and gathers every item and object unlocked at
 * that level into itemlist, which UpdateListItem turns into grid cells. Update watches
 * ViralManager for a finished share and relabels the button once. SelectViral and SelectClose are
 * button handlers, and SelectClose destroys the panel and then runs country and platform
 * follow-ups.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelupScript_NGUI : MonoBehaviour
{
	public UIPanel levelupPanel;

	public GameObject levelupContainer;

	public UIDraggablePanel dragPanel;

	public UIGrid grid;

	public UILabel gameMoney;

	public UILabel cashMoney;

	public UISprite cashMark;

	public UILabel stTitle;

	public UILabel ok;

	public UILabel facebookLabel;

	public UILabel descText;

	/// <summary>
	/// Latches to true on the first frame Update sees a successful share; together with
	/// ViralManager.instance.sendSuccess it decides what the share button does next in SelectViral.
	/// </summary>
	public bool bViralTextChange;

	/// <summary>
	/// Holds T_Item and T_Object rows for the new level, items first and objects after, so
	/// UpdateListItem has to type-test each entry.
	/// </summary>
	private List<object> itemlist = new List<object>();

	/// <summary>
	/// Static flag that LevelupViralScript_NGUI sets to true when its panel starts.
	/// </summary>
	public static bool bEventViral;

	private void Start()
	{
		GameManager.ConvertUIResolutionNGUI_ScrollList(this.levelupPanel, Variable.GetVector3(0f, 0f, 1500f));
		this.dragPanel.ResetPosition();
		// Clears any earlier share result so Update and SelectViral begin this panel in the
		// not-yet-shared state.
		ViralManager.instance.sendSuccess = false;
		this.stTitle.text = StringManager.instance.GetString("LEVELUP_LEVEL", new object[]
		{
			MyPlayerInfo.playerInfo.lvl
		});
		this.descText.gameObject.SetActive(false);
		// The share button replaces OK only for USA with the SPFacebook session logged in, or for
		// HONGKONG with the AlraroMunerisHelper login; every other case gets the OK button,
		// including those two countries when logged out.
		if (PatchVersion.countryType == CountryType.USA && Singletone<SPFacebook>.instance.IsLoggedIn)
		{
			this.levelupPanel.transform.FindChild("Panel (UI)").FindChild("Contents").FindChild("Button (Facebook)").gameObject.SetActive(true);
			this.levelupPanel.transform.FindChild("Panel (UI)").FindChild("Contents").FindChild("Button (OK)").gameObject.SetActive(false);
			this.facebookLabel.text = StringManager.instance.GetString("LEVELUPPANEL_STR2");
		}
		else if (PatchVersion.countryType == CountryType.HONGKONG && AlraroMunerisHelper.Instance.facebookIsLoggedIn())
		{
			this.levelupPanel.transform.FindChild("Panel (UI)").FindChild("Contents").FindChild("Button (Facebook)").gameObject.SetActive(true);
			this.levelupPanel.transform.FindChild("Panel (UI)").FindChild("Contents").FindChild("Button (OK)").gameObject.SetActive(false);
			this.facebookLabel.text = StringManager.instance.GetString("LEVELUPPANEL_STR2");
		}
		else
		{
			this.levelupPanel.transform.FindChild("Panel (UI)").FindChild("Contents").FindChild("Button (Facebook)").gameObject.SetActive(false);
			this.levelupPanel.transform.FindChild("Panel (UI)").FindChild("Contents").FindChild("Button (OK)").gameObject.SetActive(true);
			this.ok.text = StringManager.instance.GetString("OK");
		}
		// Levels 2 through 15 each open one event popup whose title, text, reward type, code and
		// count come from level-numbered keys; level 4 also calls SendTnkOffers first, and any
		// other level shows no popup.
		if (MyPlayerInfo.playerInfo.lvl == 2)
		{
			PopupManager.instance.ShowEvent(DB.instance.GetString("LEVEL2_EVENT_TITLE"), DB.instance.GetString("LEVEL2_EVENT_CONTENTS"), DataEnum.GetInt(T_GAMEINTDATA.LEVEL2_EVENT_ITEMTYPE), DataEnum.GetInt(T_GAMEINTDATA.LEVEL2_EVENT_ITEMCODE), DataEnum.GetInt(T_GAMEINTDATA.LEVEL2_EVENT_ITEMCNT), DB.instance.GetString("OK"));
		}
		else if (MyPlayerInfo.playerInfo.lvl == 3)
		{
			PopupManager.instance.ShowEvent(DB.instance.GetString("LEVEL3_EVENT_TITLE"), DB.instance.GetString("LEVEL3_EVENT_CONTENTS"), DataEnum.GetInt(T_GAMEINTDATA.LEVEL3_EVENT_ITEMTYPE), DataEnum.GetInt(T_GAMEINTDATA.LEVEL3_EVENT_ITEMCODE), DataEnum.GetInt(T_GAMEINTDATA.LEVEL3_EVENT_ITEMCNT), DB.instance.GetString("OK"));
		}
		else if (MyPlayerInfo.playerInfo.lvl == 4)
		{
			AndroidManager.Instance.SendTnkOffers();
			PopupManager.instance.ShowEvent(DB.instance.GetString("LEVEL4_EVENT_TITLE"), DB.instance.GetString("LEVEL4_EVENT_CONTENTS"), DataEnum.GetInt(T_GAMEINTDATA.LEVEL4_EVENT_ITEMTYPE), DataEnum.GetInt(T_GAMEINTDATA.LEVEL4_EVENT_ITEMCODE), DataEnum.GetInt(T_GAMEINTDATA.LEVEL4_EVENT_ITEMCNT), DB.instance.GetString("OK"));
		}
		else if (MyPlayerInfo.playerInfo.lvl == 5)
		{
			PopupManager.instance.ShowEvent(DB.instance.GetString("LEVEL5_EVENT_TITLE"), DB.instance.GetString("LEVEL5_EVENT_CONTENTS"), DataEnum.GetInt(T_GAMEINTDATA.LEVEL5_EVENT_ITEMTYPE), DataEnum.GetInt(T_GAMEINTDATA.LEVEL5_EVENT_ITEMCODE), DataEnum.GetInt(T_GAMEINTDATA.LEVEL5_EVENT_ITEMCNT), DB.instance.GetString("OK"));
		}
		else if (MyPlayerInfo.playerInfo.lvl == 6)
		{
			PopupManager.instance.ShowEvent(DB.instance.GetString("LEVEL6_EVENT_TITLE"), DB.instance.GetString("LEVEL6_EVENT_CONTENTS"), DataEnum.GetInt(T_GAMEINTDATA.LEVEL6_EVENT_ITEMTYPE), DataEnum.GetInt(T_GAMEINTDATA.LEVEL6_EVENT_ITEMCODE), DataEnum.GetInt(T_GAMEINTDATA.LEVEL6_EVENT_ITEMCNT), DB.instance.GetString("OK"));
		}
		else if (MyPlayerInfo.playerInfo.lvl == 7)
		{
			PopupManager.instance.ShowEvent(DB.instance.GetString("LEVEL7_EVENT_TITLE"), DB.instance.GetString("LEVEL7_EVENT_CONTENTS"), DataEnum.GetInt(T_GAMEINTDATA.LEVEL7_EVENT_ITEMTYPE), DataEnum.GetInt(T_GAMEINTDATA.LEVEL7_EVENT_ITEMCODE), DataEnum.GetInt(T_GAMEINTDATA.LEVEL7_EVENT_ITEMCNT), DB.instance.GetString("OK"));
		}
		else if (MyPlayerInfo.playerInfo.lvl == 8)
		{
			PopupManager.instance.ShowEvent(DB.instance.GetString("LEVEL8_EVENT_TITLE"), DB.instance.GetString("LEVEL8_EVENT_CONTENTS"), DataEnum.GetInt(T_GAMEINTDATA.LEVEL8_EVENT_ITEMTYPE), DataEnum.GetInt(T_GAMEINTDATA.LEVEL8_EVENT_ITEMCODE), DataEnum.GetInt(T_GAMEINTDATA.LEVEL8_EVENT_ITEMCNT), DB.instance.GetString("OK"));
		}
		else if (MyPlayerInfo.playerInfo.lvl == 9)
		{
			PopupManager.instance.ShowEvent(DB.instance.GetString("LEVEL9_EVENT_TITLE"), DB.instance.GetString("LEVEL9_EVENT_CONTENTS"), DataEnum.GetInt(T_GAMEINTDATA.LEVEL9_EVENT_ITEMTYPE), DataEnum.GetInt(T_GAMEINTDATA.LEVEL9_EVENT_ITEMCODE), DataEnum.GetInt(T_GAMEINTDATA.LEVEL9_EVENT_ITEMCNT), DB.instance.GetString("OK"));
		}
		else if (MyPlayerInfo.playerInfo.lvl == 10)
		{
			PopupManager.instance.ShowEvent(DB.instance.GetString("LEVEL10_EVENT_TITLE"), DB.instance.GetString("LEVEL10_EVENT_CONTENTS"), DataEnum.GetInt(T_GAMEINTDATA.LEVEL10_EVENT_ITEMTYPE), DataEnum.GetInt(T_GAMEINTDATA.LEVEL10_EVENT_ITEMCODE), DataEnum.GetInt(T_GAMEINTDATA.LEVEL10_EVENT_ITEMCNT), DB.instance.GetString("OK"));
		}
		else if (MyPlayerInfo.playerInfo.lvl == 11)
		{
			PopupManager.instance.ShowEvent(DB.instance.GetString("LEVEL11_EVENT_TITLE"), DB.instance.GetString("LEVEL11_EVENT_CONTENTS"), DataEnum.GetInt(T_GAMEINTDATA.LEVEL11_EVENT_ITEMTYPE), DataEnum.GetInt(T_GAMEINTDATA.LEVEL11_EVENT_ITEMCODE), DataEnum.GetInt(T_GAMEINTDATA.LEVEL11_EVENT_ITEMCNT), DB.instance.GetString("OK"));
		}
		else if (MyPlayerInfo.playerInfo.lvl == 12)
		{
			PopupManager.instance.ShowEvent(DB.instance.GetString("LEVEL12_EVENT_TITLE"), DB.instance.GetString("LEVEL12_EVENT_CONTENTS"), DataEnum.GetInt(T_GAMEINTDATA.LEVEL12_EVENT_ITEMTYPE), DataEnum.GetInt(T_GAMEINTDATA.LEVEL12_EVENT_ITEMCODE), DataEnum.GetInt(T_GAMEINTDATA.LEVEL12_EVENT_ITEMCNT), DB.instance.GetString("OK"));
		}
		else if (MyPlayerInfo.playerInfo.lvl == 13)
		{
			PopupManager.instance.ShowEvent(DB.instance.GetString("LEVEL13_EVENT_TITLE"), DB.instance.GetString("LEVEL13_EVENT_CONTENTS"), DataEnum.GetInt(T_GAMEINTDATA.LEVEL13_EVENT_ITEMTYPE), DataEnum.GetInt(T_GAMEINTDATA.LEVEL13_EVENT_ITEMCODE), DataEnum.GetInt(T_GAMEINTDATA.LEVEL13_EVENT_ITEMCNT), DB.instance.GetString("OK"));
		}
		else if (MyPlayerInfo.playerInfo.lvl == 14)
		{
			PopupManager.instance.ShowEvent(DB.instance.GetString("LEVEL14_EVENT_TITLE"), DB.instance.GetString("LEVEL14_EVENT_CONTENTS"), DataEnum.GetInt(T_GAMEINTDATA.LEVEL14_EVENT_ITEMTYPE), DataEnum.GetInt(T_GAMEINTDATA.LEVEL14_EVENT_ITEMCODE), DataEnum.GetInt(T_GAMEINTDATA.LEVEL14_EVENT_ITEMCNT), DB.instance.GetString("OK"));
		}
		else if (MyPlayerInfo.playerInfo.lvl == 15)
		{
			PopupManager.instance.ShowEvent(DB.instance.GetString("LEVEL15_EVENT_TITLE"), DB.instance.GetString("LEVEL15_EVENT_CONTENTS"), DataEnum.GetInt(T_GAMEINTDATA.LEVEL15_EVENT_ITEMTYPE), DataEnum.GetInt(T_GAMEINTDATA.LEVEL15_EVENT_ITEMCODE), DataEnum.GetInt(T_GAMEINTDATA.LEVEL15_EVENT_ITEMCNT), DB.instance.GetString("OK"));
		}
		// Looks up the reward row keyed by the level as text, so level 7 uses "7"; the GameMoney
		// amount is both shown and credited through UpdateMoney with code 1.
		T_Levelup levelup = DB.instance.GetT_Levelup(MyPlayerInfo.playerInfo.lvl.ToString());
		this.gameMoney.text = levelup.GameMoney.ToString();
		MyPlayerInfo.UpdateMoney(1, levelup.GameMoney);
		// Offline, the cash label shows a fixed "50" with the price-type-3 icon and one unit of
		// the row's linked item goes to the inventory; online, the row's CashMoney is shown with
		// the price-type-2 icon and credited with codes 2 and 20.
		if (!NetworkManager.instance.bOnline)
		{
			this.cashMoney.text = "50";
			this.cashMark.spriteName = MainUIScript_NGUI.instance.GetPriceTypeIcon(3);
			MyPlayerInfo.UpdateInventoryItemCnt(2, levelup.Item.linkT_Item, 1);
		}
		else
		{
			this.cashMoney.text = levelup.CashMoney.ToString();
			this.cashMark.spriteName = MainUIScript_NGUI.instance.GetPriceTypeIcon(2);
			MyPlayerInfo.UpdateMoney(2, levelup.CashMoney, 20);
		}
		// Walks the dictionary with a struct enumerator, calling MoveNext once per counted entry,
		// and keeps every row whose ReqLevel equals the current level; objects are gathered the
		// same way afterwards, so they land after the items.
		Dictionary<string, T_Item>.Enumerator itemEnumerator = DB.instance.T_ItemDictionary.GetEnumerator();
		for (int i = 0; i < DB.instance.T_ItemDictionary.Count; i++)
		{
			itemEnumerator.MoveNext();
			if (itemEnumerator.Current.Value.ReqLevel == MyPlayerInfo.playerInfo.lvl)
			{
				this.itemlist.Add(itemEnumerator.Current.Value);
			}
		}
		Dictionary<string, T_Object>.Enumerator objectEnumerator = DB.instance.T_ObjectDictionary.GetEnumerator();
		for (int j = 0; j < DB.instance.T_ObjectDictionary.Count; j++)
		{
			objectEnumerator.MoveNext();
			if (objectEnumerator.Current.Value.ReqLevel == MyPlayerInfo.playerInfo.lvl)
			{
				this.itemlist.Add(objectEnumerator.Current.Value);
			}
		}
		// The list has to be complete before UpdateListItem runs, because it builds one cell per
		// entry and sets scrolling from the final count.
		GameManager.instance.PlayEffectSound("SE_UI_LevelUp");
		this.UpdateListItem();
	}

	/// <summary>
	/// Creates one levelupContainer cell under the grid for each itemlist entry and fills in its
	/// icon and localized name. It then lays out the grid and turns dragging on only when there are
	/// more than four entries.
	/// </summary>
	private void UpdateListItem()
	{
		string iconName = string.Empty;
		string displayName = string.Empty;
		for (int i = 0; i < this.itemlist.Count; i++)
		{
			// The cell is added before the type check; an entry that is neither T_Item nor
			// T_Object hits the return below, which ends the method before Reposition and the drag
			// setting.
			GameObject cell = NGUITools.AddChild(this.grid.gameObject, this.levelupContainer);
			T_Item item = this.itemlist[i] as T_Item;
			if (item == null)
			{
				T_Object objectData = this.itemlist[i] as T_Object;
				if (objectData != null)
				{
					iconName = objectData.Icon;
					displayName = objectData.DisplayName;
				}
				else
				{
					return;
				}
			}
			else
			{
				iconName = item.Icon;
				displayName = item.DisplayName;
			}
			// The container prefab needs children named "Sprite (ItemIcon)" and "Label (Name)";
			// displayName is a string key that DB.instance.GetString translates.
			UISprite itemSlot = cell.transform.FindChild("Sprite (ItemIcon)").GetComponent<UISprite>();
			WorldUIScript.instance.SetIcon_NGUI(itemSlot, iconName);
			UILabel label = cell.transform.FindChild("Label (Name)").GetComponent<UILabel>();
			label.text = DB.instance.GetString(displayName);
		}
		this.grid.Reposition();
		this.dragPanel.ResetPosition();
		// With five or more entries the list scrolls; with four or fewer, such as two unlocked
		// items, dragging is disabled after ResetPosition has put the grid back at its start.
		if (this.itemlist.Count > 4)
		{
			this.dragPanel.enabled = true;
		}
		else
		{
			this.dragPanel.enabled = false;
		}
	}

	/// <summary>
	/// Polls every frame. Once sendSuccess turns true, the flag latches so the label is rewritten
	/// only once: to LEVELUPPANEL_STR2 in the two logged-in share cases, or to LEVELUP_OK
	/// otherwise.
	/// </summary>
	private void Update()
	{
		if (ViralManager.instance.sendSuccess && !this.bViralTextChange)
		{
			this.bViralTextChange = true;
			if (PatchVersion.countryType == CountryType.USA && Singletone<SPFacebook>.instance.IsLoggedIn)
			{
				this.facebookLabel.text = StringManager.instance.GetString("LEVELUPPANEL_STR2");
			}
			else if (PatchVersion.countryType == CountryType.HONGKONG && AlraroMunerisHelper.Instance.facebookIsLoggedIn())
			{
				this.facebookLabel.text = StringManager.instance.GetString("LEVELUPPANEL_STR2");
			}
			else
			{
				this.ok.text = StringManager.instance.GetString("LEVELUP_OK");
			}
		}
	}

	/// <summary>
	/// A two-step handler: before any success it sends a MY_LEVEL_UP share, and after Update has
	/// seen the success it closes the panel. If sendSuccess is already true but Update has not run
	/// yet, a press does nothing.
	/// </summary>
	private void SelectViral()
	{
		if (!ViralManager.instance.sendSuccess && !this.bViralTextChange)
		{
			ViralManager.instance.SendViral(VIRAL_TYPE.MY_LEVEL_UP);
		}
		else if (ViralManager.instance.sendSuccess && this.bViralTextChange)
		{
			this.SelectClose();
		}
	}

	/// <summary>
	/// Destroys the whole panel object, then runs follow-ups that read the current level. For
	/// HONGKONG it logs level, coin and cash and reports levels 2, 3 and 5 by name; on Android,
	/// levels 10, 20 and 30 open a rating prompt.
	/// </summary>
	private void SelectClose()
	{
		UnityEngine.Object.Destroy(this.levelupPanel.gameObject);
		this.levelupPanel = null;
		if (PatchVersion.countryType == CountryType.HONGKONG)
		{
			AlraroMunerisHelper.Instance.logeventPlayer(MyPlayerInfo.playerInfo.lvl, MyPlayerInfo.playerInfo.coin, MyPlayerInfo.playerInfo.cash_money);
			if (MyPlayerInfo.playerInfo.lvl == 2)
			{
				AlraroMunerisHelper.Instance.tapjoyppa("ReachLevel2");
			}
			else if (MyPlayerInfo.playerInfo.lvl == 3)
			{
				AlraroMunerisHelper.Instance.tapjoyppa("ReachLevel3");
			}
			else if (MyPlayerInfo.playerInfo.lvl == 5)
			{
				AlraroMunerisHelper.Instance.tapjoyppa("ReachLevel5");
			}
		}
		if (Application.platform == RuntimePlatform.Android && (MyPlayerInfo.playerInfo.lvl == 10 || MyPlayerInfo.playerInfo.lvl == 20 || MyPlayerInfo.playerInfo.lvl == 30))
		{
			if (PatchVersion.countryType == CountryType.HONGKONG)
			{
				PopupManager.instance.ShowPopupRating();
			}
			else
			{
				// Outside HONGKONG a generic popup is used and SelectVisit is subscribed to its
				// first button, so choosing that button opens the market page.
				PopupManager.instance.ShowPopup(POPUP.LevelUp, StringManager.instance.GetString("NOTICE"), StringManager.instance.GetString("LEVELUPRATING_STR1"), "redhood_n_icon_4", StringManager.instance.GetString("GUESTBOOK_VISIT"), StringManager.instance.GetString("COMMON_CANCEL"));
				PopupManager.instance.SelectPopupButton0Event += new Action(this.SelectVisit);
			}
		}
	}

	/// <summary>
	/// Builds a market details link from the bundle identifier for PatchVersion.marketType and
	/// passes it to Application.OpenURL.
	/// </summary>
	private void SelectVisit()
	{
		Application.OpenURL("market://details?id=" + AssetBundleManager.GetBundleIdentifier(PatchVersion.marketType));
	}
}
