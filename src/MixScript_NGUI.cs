/*
 * Drives the mix panel for the tile object chosen by MainUIScript_NGUI.instance.SelectSeq. It
 * switches between a production list, an upgrade preview and an upgrade-in-progress view.
 * ShowMixPanel reads the tile's DEPLOY_INFO and caches it, its T_Object and a matching UPGRADE
 * production in deployInfo, _object and upgrade; Update, the upgrade views and the upgrade
 * handlers read those fields, so ShowMixPanel must run before them. List rows are filled on demand
 * through dragPanel from the production keys in listItem, and each row keeps its state as a
 * MixItemInfo on its icon. Click handlers recheck money and materials against the inventory, spend
 * them, update the tile and close through SelectClose.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Reflection;

public class MixScript_NGUI : MonoBehaviour {
	
	public UILabel objName;
	/// <summary>
	/// Star toggles on the list view: the first N are switched on, where N comes from the first
	/// digit 1, 2 or 3 found in the object's DisplayName.
	/// </summary>
	public UIToggle[] level = new UIToggle[3];
	public UIToggle[] upInfoLevel = new UIToggle[3];
	public UIButton upgradeBtn;

	public UIPanel contentsPanel;
	public UIPanel upInfoPanel;
	
	public UILabel upInfoObjName;
	public UISprite upInfoObjIcon;
	public UILabel upInfoTimeStatic;
	public UISprite upInfoTimeMark;
	public UILabel upInfoTime;
	/// <summary>
	/// Cost slots of the upgrade preview: index 0 always shows the coin price, and indexes 1 and 2
	/// show the items in the production's Mix1 and Mix2 fields.
	/// </summary>
	public UIToggle[] upInfoItemSlot = new UIToggle[3];
	/// <summary>
	/// Reward slots of the upgrade preview: 0 is experience, 1 is the currency reward, 2 is the
	/// produced item; slot 3 is hidden and never switched back on here.
	/// </summary>
	public GameObject[] upInfoRewardItemSlot = new GameObject[4]; 	
	public UIButton upInfoUpgradeBtn;

	public UIPanel upgradePanel;
	public UILabel upgradeTime;
	public UILabel upgradeCurObjName;
	public UILabel upgradeNextObjName;
	public UISprite upgradeCurObjIcon;
	public UISprite upgradeNextObjIcon;
	public UILabel upgradeSpeedUpText;
	/// <summary>
	/// Reward slots of the in-progress view, filled in the same order as upInfoRewardItemSlot but
	/// without name labels.
	/// </summary>
	public GameObject[] upgradeRewardItemSlot = new GameObject[4];
	
	public UIPanel mixPanelMgr;
	public UIPanel mixListPanel;

	public UIDraggablePanel2 dragPanel;
	public UIGrid grid;

	/// <summary>
	/// Set by ShowMixPanel from the selected tile; SelectUpgradeOK writes productKey and issue_DT
	/// back into this same object before handing it to the tile.
	/// </summary>
	DEPLOY_INFO deployInfo;
	T_Object _object;
	/// <summary>
	/// The UPGRADE production found for the selected object, or null when none matches;
	/// ShowUpgradeInfoPanel, ShowUpgradePanel, SelectUpgradeOK and Update dereference it without a
	/// null check.
	/// </summary>
	T_Production upgrade;

	UIDragPanelContents lastClickDpc;
	UIListItem item;
	
	/// <summary>
	/// Production keys for the list rows, in dictionary enumeration order; a row's item.Index is an
	/// index into this list.
	/// </summary>
	List<string> listItem = new List<string>();
	
	/// <summary>
	/// Per-row state stored in the result icon's Object_Data.data and read back by
	/// SelectMixListItem when that icon is clicked.
	/// </summary>
	public class MixItemInfo
	{
		public string key;
		public bool bLock;
		public bool noMoney;
		/// <summary>
		/// Starts true and is cleared while a row is drawn if any listed material is short; a coin
		/// shortfall does not clear it.
		/// </summary>
		public bool mixPossible = true;
	}
	
	void Start () {
		GameManager.ConvertUIResolutionNGUI_ScrollList(mixPanelMgr, Variable.GetVector3(0,0,2400));
		// The coroutine is started by name, so renaming HideCor breaks this call without a compile
		// error.
		StartCoroutine("HideCor");
	}
	
	IEnumerator HideCor()
	{
		// The panel is deactivated half a second after Start rather than immediately.
		yield return new WaitForSeconds(0.5f);
		Hide ();
	}
	
	void Update () {
		// The countdown runs only while the in-progress view is actually on screen.
		if(!mixPanelMgr.gameObject.activeSelf) return;
       	if(deployInfo != null && deployInfo.objstatus==(int)OBJECT_STATUS.OST_UPDATE)
		{
			if(!upgradePanel.gameObject.activeSelf) return;
			// Remaining seconds are the production time minus the seconds elapsed since issue_DT;
			// e.g. ProTime 600 issued 150 seconds ago gives 450.
			int time = upgrade.ProTime- (TSUtil.NowUnixTime()- deployInfo.issue_DT);
			upgradeTime.text=MainUIScript_NGUI.instance.GetTimeString(time);

			// The speed-up price is read from the tile every frame so the button label follows
			// whatever GetSpeedUpPrice returns at that moment.
			TileObject to = SceneManager.instance.worldManager.tileObjectDictionary[MainUIScript_NGUI.instance.SelectSeq];
			int priceStone = to.GetSpeedUpPrice();
			upgradeSpeedUpText.text = priceStone.ToString ();
        }
	}

	void Show()
	{
		ShowMixPanel();
	}
	
	void Hide()
	{
		mixPanelMgr.gameObject.SetActive(false);
	}
	
	void ShowMixPanel()
	{
		// Caches the selected tile's deploy data and object so later handlers act on the same tile
		// without looking it up again.
		deployInfo = SceneManager.instance.worldManager.tileObjectDictionary[MainUIScript_NGUI.instance.SelectSeq].GetDEPLOY_INFO();
		_object = DB.instance.GetT_Object(deployInfo.objCD);

		// 업그레이드 중
		if(deployInfo.objstatus==(int)OBJECT_STATUS.OST_UPDATE)
		{
			bool isFind = false;
			// The enumerator is advanced exactly Count times by the for loop, visiting every
			// production once.
			var upgradingProEnum = DB.instance.T_ProductionDictionary.GetEnumerator();
			for(int i=0;i<DB.instance.T_ProductionDictionary.Count;i++)
			{
				upgradingProEnum.MoveNext();
				T_Production pro = upgradingProEnum.Current.Value;
				// An upgrade in progress matches only on Object_Ref0 and needs a linked
				// UpgradeObject; the first match in enumeration order is kept.
				if(pro.UpgradeObject.linkT_Object!=null && pro.Object_Ref0.key==_object.KeyIndex && pro.Type == (int)PRODUCTION_TYPE.UPGRADE)
				{
					upgrade = pro;
					isFind = true;
					break;
				}
			}
			if(!isFind) upgrade = null;

			// An object being upgraded skips the list and shows only the progress view, which
			// Update then ticks.
			ShowUpgradePanel();
			return;
		}
		
		bool isFind1 = false;
		var proEnum = DB.instance.T_ProductionDictionary.GetEnumerator();
		for(int i=0;i<DB.instance.T_ProductionDictionary.Count;i++)
		{
			proEnum.MoveNext();
			
			T_Production _pro = proEnum.Current.Value;
			// The object may appear in any of the three Object_Ref fields; each is read by name
			// through reflection, so those field names must exist on T_Production.
			for(int j=0; j<3; j++)
			{
				string mixStr = "Object_Ref"+ j;
				FieldInfo fi = _pro.GetType().GetField(mixStr);
				T_ObjectLink value = (T_ObjectLink)fi.GetValue(_pro);
				if(value.linkT_Object!=null && value.linkT_Object.KeyIndex==_object.KeyIndex && _pro.Type == (int)PRODUCTION_TYPE.UPGRADE)
				{
					upgrade = _pro;
					isFind1 = true;
					// This break leaves only the reference loop, so the scan goes on over the
					// remaining productions and a later UPGRADE match replaces an earlier one.
					break;
				}
			}
		}
		// A null upgrade here hides the list's upgrade button in ShowMixListPanel.
		if(!isFind1) upgrade = null;

		ShowMixListPanel(MainUIScript_NGUI.instance.SelectSeq);
	}
	
	void ShowMixListPanel(int seq)
	{
		mixPanelMgr.gameObject.SetActive(true);
		mixListPanel.gameObject.SetActive(true);
		contentsPanel.gameObject.SetActive(true);
		upgradePanel.gameObject.SetActive(false);
		upInfoPanel.gameObject.SetActive(false);
		
		// The object is looked up again from the seq argument rather than taken from the cached
		// _object.
		DEPLOY_INFO di = SceneManager.instance.worldManager.tileObjectDictionary[seq].GetDEPLOY_INFO();
		T_Object _o =  DB.instance.GetT_Object(di.objCD);
		
		objName.text=StringManager.instance.GetString(_o.DisplayName);
	
		for(int i=0;i<3;i++)
		{
			level[i].gameObject.SetActive(true);
			level[i].instantTween = true;
			level[i].value = false;
		}
		
		int levelCnt = 0;
		
		// The first digit found wins in the order 1, 2, 3; a name with no such digit gives zero
		// stars and leaves the upgrade button possible.
		if(_o.DisplayName.IndexOf("1")!=-1) levelCnt = 1;
		else if(_o.DisplayName.IndexOf("2")!=-1) levelCnt = 2;
		else if(_o.DisplayName.IndexOf("3")!=-1) levelCnt = 3;
		
		for(int i=0;i<levelCnt;i++)	level[i].value = true;
		
		// Three stars counts as the top level, so the upgrade button is hidden whatever upgrade
		// holds.
		if(levelCnt==3)
		{
			upgradeBtn.gameObject.SetActive(false);
		}
		else 
		{
			upgradeBtn.gameObject.SetActive(upgrade != null);
			upgradeBtn.transform.FindChild("Label").GetComponent<UILabel>().text = StringManager.instance.GetString("MIXPANEL_STR1");
		} 
		
		// Rebuilt on every show; a production that references the object in two of its three
		// Object_Ref fields is added twice and so shows twice.
		listItem.Clear();
		var proEnum = DB.instance.T_ProductionDictionary.GetEnumerator();
		for(int i=0;i<DB.instance.T_ProductionDictionary.Count;i++)
		{
			proEnum.MoveNext();
			
			T_Production _pro = proEnum.Current.Value;
			for(int j=0; j<3; j++)
			{
				string mixStr = "Object_Ref"+ j;
				FieldInfo fi = _pro.GetType().GetField(mixStr);
				T_ObjectLink value = (T_ObjectLink)fi.GetValue(_pro);
				if(value.linkT_Object!=null && value.linkT_Object.KeyIndex==_o.KeyIndex && _pro.Type == (int)PRODUCTION_TYPE.PRODUCE)
				{
					listItem.Add(proEnum.Current.Key);
				}
			}
		}
		
		// 마법가방
		if(_o.WorldObjectType==(int)T_WORLDOBJECT_TYPE.MYSTERYBAG)
		{
			objName.text=StringManager.instance.GetString("MAGICBAG_MAIN_STR1");
			for(int i=0;i<3;i++)
			{
				level[i].gameObject.SetActive(false);
			}
			upgradeBtn.gameObject.SetActive(false);
		}
	
		UpdateListItem();
	}
	
	
	void UpdateListItem()
	{
		// The callback runs once per row that dragPanel asks to fill and reads everything through
		// item.Index, not the index parameter.
		dragPanel.Init(listItem.Count, delegate(UIListItem item, int index) {
			T_Production _pro = DB.instance.GetT_Production(listItem[item.Index]);
			
			// Renaming the row to its index keeps its name in step with listItem.
			item.Target.name = item.Index.ToString();
			if(_pro.Type == (int)PRODUCTION_TYPE.PRODUCE)
			{
				// Material0 always holds the produced item; Material1 to Material4 hold the costs.
				UISprite resultIcon =  item.Target.transform.FindChild("Material0").FindChild("Sprite_1").GetComponent<UISprite>();
				// Pointing the icon's UIButtonMessage at this object routes its clicks to this
				// script.
				resultIcon.GetComponent<UIButtonMessage>().target = gameObject;
				WorldUIScript.instance.SetIcon_NGUI(resultIcon, _pro.ProItem.linkT_Item.Icon);
				
				MixItemInfo info = new MixItemInfo();
				info.key = listItem[item.Index];
				// A row is locked when MainUIScript_NGUI reports the player does not meet the
				// production's ReqLevel.
				if(!MainUIScript_NGUI.instance.ReqLevel(_pro.ReqLevel)) info.bLock = true;
				
				resultIcon.GetComponent<Object_Data>().data = info;
				
				UIToggle toggle = item.Target.transform.FindChild("Material0").GetComponent<UIToggle>();
				UILabel resultLabel = item.Target.transform.FindChild("Material0/Name").GetComponent<UILabel>();
				UILabel resultCountLabel = item.Target.transform.FindChild("Material0/Count").GetComponent<UILabel>();
				UILabel xpLabel = item.Target.transform.FindChild("Label (XP)").GetComponent<UILabel>();
				UILabel timeLabel = item.Target.transform.FindChild("Label (TIME)").GetComponent<UILabel>();
				UILabel lockLabel = item.Target.transform.FindChild("Label").GetComponent<UILabel>();
				
				resultLabel.text = StringManager.instance.GetString(_pro.DisplayName);
				// Shows the inventory count of the produced item over its stack size, e.g. (3/20).
				resultCountLabel.text = "(" + MyPlayerInfo.GetInventoryItemCnt((int)TS_COUNT_MONEY.ITEM, _pro.ProItem.key) + "/" + _pro.ProItem.linkT_Item.StackSize + ")";
				xpLabel.text = _pro.Exp.ToString() + "Xp";
				timeLabel.text = MainUIScript_NGUI.instance.GetTimeString(_pro.ProTime);
				resultIcon.GetComponent<Object_Data>().data = info;
				
				if(info.bLock)
				{
					toggle.value = false;
					lockLabel.gameObject.SetActive(true);
					lockLabel.text = StringManager.instance.GetString("MIX_REQ_LEVEL", _pro.ReqLevel.ToString ());
					
					// 1~4번 재료 Off
					for(int i=1;i<5;i++)
					{
						Transform material = item.Target.transform.FindChild("Material" + i.ToString());
						material.gameObject.SetActive(false);
					}
					
					item.Target.transform.FindChild("BoxBg").gameObject.SetActive(false);
				}
				else
				{
					item.Target.transform.FindChild("BoxBg").gameObject.SetActive(true);					
					lockLabel.gameObject.SetActive(false);
					
					// 1~4번 재료 On
					for(int i=1;i<5;i++)
					{
						Transform material = item.Target.transform.FindChild("Material" + i.ToString());
						material.gameObject.SetActive(true);
					}
					
					// When a coin price exists, it takes the Material1 slot and the three item
					// materials shift to Material2 to Material4. Without a price they use
					// Material1 to Material3 and Material4 is hidden.
					int offset = 0;
					// 1번 재료(돈)
					if(_pro.Price > 0)
					{
						offset = 1;
						Transform mat1 = item.Target.transform.FindChild("Material1");
						UISprite moneyIcon = mat1.FindChild("Sprite_1").GetComponent<UISprite>();
						UILabel moneyLabel = mat1.FindChild("Count").GetComponent<UILabel>();
						UIToggle moneyToggle = mat1.GetComponent<UIToggle>();
						UILabel moneyName = mat1.FindChild("Name").GetComponent<UILabel>();
						
						moneyIcon.gameObject.SetActive(true);
						moneyLabel.text =_pro.Price.ToString();
						moneyName.text = "Coin";
						
						// Both known price types show the coin icon; any other value leaves the
						// icon as it was.
						switch(_pro.PriceType)
						{
					        case 1:
        						WorldUIScript.instance.SetIcon_NGUI(moneyIcon, MainUIScript_NGUI.instance.GetPriceTypeIcon((int)TS_COUNT_MONEY.COIN));
 								break;
						    case 2:
								WorldUIScript.instance.SetIcon_NGUI(moneyIcon,  MainUIScript_NGUI.instance.GetPriceTypeIcon((int)TS_COUNT_MONEY.COIN));
					            break;
						}
						
						// The coin toggle only reflects affordability for display; money is
						// checked again when the row is clicked.
						if(MyPlayerInfo.BuyPossible(_pro.PriceType, _pro.Price))
						{
							moneyToggle.value = true;
						}
						else
						{
							moneyToggle.value = false;
						}
					}
					if(offset == 0) item.Target.transform.FindChild("Material4").gameObject.SetActive(false);
					
					for(int i=0;i<3;i++)
					{
						// Mix1 to Mix3 and MixCount1 to MixCount3 are read by reflection, so the
						// field names must match exactly.
						string mixStr = "Mix"+ (i+1);
						FieldInfo fi = _pro.GetType().GetField(mixStr);
						T_ItemLink value = (T_ItemLink)fi.GetValue(_pro);
						
						string mixCountStr = "MixCount" + (i+1);
						FieldInfo fi1 = _pro.GetType().GetField(mixCountStr);
						int valueCount = (int)fi1.GetValue(_pro);
						
						// With a price the slot index is shifted by one; e.g. offset 1 and i 0
						// gives Material2, and without a price i 0 gives Material1.
						Transform matObj = item.Target.transform.FindChild("Material" + (offset+ i+1));
			
						UISprite resultIcon1 =  matObj.FindChild("Sprite_1").GetComponent<UISprite>();
						UILabel resultCountLabel1 = matObj.FindChild("Count").GetComponent<UILabel>();
						UIToggle toggle1 = matObj.GetComponent<UIToggle>();
						UILabel itemName = matObj.FindChild("Name").GetComponent<UILabel>();
						
						resultIcon1.GetComponent<UIButtonMessage>().target = gameObject;
						
				   		if(value.linkT_Item!=null)
						{
							WorldUIScript.instance.SetIcon_NGUI(resultIcon1, value.linkT_Item.Icon);
							// Material icons carry the item key string as data; SelectMixListItem
							// treats any data that is not a MixItemInfo as such a key.
							resultIcon1.GetComponent<Object_Data>().data = value.linkT_Item.KeyIndex;
							
							int itemCnt = MyPlayerInfo.GetInventoryItemCnt((int)TS_COUNT_MONEY.ITEM, value.linkT_Item.KeyIndex);
							resultCountLabel1.text = itemCnt + "/" + valueCount ;
							itemName.text = StringManager.instance.GetString(value.linkT_Item.DisplayName);
							
							// An item is sufficient when the held count is at least the required
							// count; e.g. 4/3 shows green and 2/3 red.
							if(itemCnt>=valueCount)
							{
								resultCountLabel1.color = TSColor.green;
								toggle1.value = true;
								resultIcon1.color = Color.white;
							}
							else
							{
								resultCountLabel1.color = TSColor.red;
								toggle1.value = false;
								info.mixPossible = false;
								resultIcon1.color = Color.white;
							}
						}
						else
						{
							matObj.gameObject.SetActive(false);
						}	
					}
				}
				
				// The result toggle is on only for an unlocked row whose listed materials are all
				// held.
				if(info.mixPossible && !info.bLock) toggle.value = true;
				else toggle.value = false;
				
			}
		} );
		
		// The grid is repositioned and scrolled back after the rows are set up.
		grid.Reposition();
		dragPanel.ResetPosition();
	}
	
	void ShowUpgradeInfoPanel()
	{
		// Hides the list but leaves mixPanelMgr active, so SelectUpgradeInfoCancel can return to
		// the list.
		upInfoPanel.gameObject.SetActive(true);
		mixListPanel.gameObject.SetActive(false);
		contentsPanel.gameObject.SetActive(false);
		
		// 오브젝트 업그레이드 
		for(int i=0;i<3;i++)
		{
			upInfoLevel[i].value = false;	
		}
		
		int levelCnt = 0;
		
		if(_object.DisplayName.IndexOf("1")!=-1) levelCnt = 1;
		else if(_object.DisplayName.IndexOf("2")!=-1) levelCnt = 2;
		else if(_object.DisplayName.IndexOf("3")!=-1) levelCnt = 3;
		
		for(int i=0;i<levelCnt;i++)
			upInfoLevel[i].value = true;
		
		// Shows the object that the upgrade produces, not the current one.
		upInfoObjName.text = StringManager.instance.GetString(upgrade.UpgradeObject.linkT_Object.DisplayName);
		WorldUIScript.instance.SetIcon_NGUI(upInfoObjIcon, upgrade.UpgradeObject.linkT_Object.Icon);
		
		bool bUpgradePossible = true;
		// A player below the required level sees the level message in place of the time, and the
		// upgrade button stays hidden.
		if(upgrade.ReqLevel > MyPlayerInfo.playerInfo.lvl)
		{
			bUpgradePossible = false;
			upInfoTimeStatic.text = StringManager.instance.GetString("MIX_UPGRADE_LEVEL", upgrade.ReqLevel.ToString());
			upInfoTimeMark.gameObject.SetActive(false);
			upInfoTime.gameObject.SetActive(false);
		}
		else
		{
			upInfoTimeStatic.text = DB.instance.GetString("STR036");
			upInfoTimeMark.gameObject.SetActive(true);
			upInfoTime.gameObject.SetActive(true);
			upInfoTime.text =MainUIScript_NGUI.instance.GetTimeString(upgrade.ProTime);
		}
		
		
		for(int i=0;i<3;i++)
		{
			upInfoItemSlot[i].value = false;	
		}
		
		
		// 1번 (무조건 돈만)
		upInfoItemSlot[0].value = true;
		UISprite itemIcon = upInfoItemSlot[0].transform.FindChild("Sprite").GetComponent<UISprite>();
		UIToggle itemIconToggle = upInfoItemSlot[0].GetComponent<UIToggle>();
		UILabel itemName = upInfoItemSlot[0].transform.FindChild("Label (Name)").GetComponent<UILabel>();	
		UILabel itemNumberLabel = upInfoItemSlot[0].transform.FindChild("Label (Number)").GetComponent<UILabel>();
		
		WorldUIScript.instance.SetIcon_NGUI(itemIcon, MainUIScript_NGUI.instance.GetPriceTypeIcon((int)TS_COUNT_MONEY.COIN));	
		itemName.text = "Coin";
		itemNumberLabel.text = upgrade.Price.ToString();

		if(MyPlayerInfo.BuyPossible((int)TS_COUNT_MONEY.COIN, upgrade.Price))
		{
			itemIconToggle.value = true;
		}
		else
		{
			itemIconToggle.value = false;
			bUpgradePossible = false;
		}
		
		UILabel upginfoLabel = upInfoPanel.transform.FindChild("Contents/Label (UpGrade text)").GetComponent<UILabel>();
		UILabel upexp = upInfoPanel.transform.FindChild("Contents/Label").GetComponent<UILabel>();

		upginfoLabel.text = StringManager.instance.GetString("MIXPANEL_STR2");
		upexp.text = StringManager.instance.GetString("LEVELUPVIRAL_STR2");

		// 업그레이드 아이템 셋팅
		for(int i=1;i<3;i++)
		{
			string mixStr = "Mix"+ i;
			FieldInfo fi = upgrade.GetType().GetField(mixStr);
			T_ItemLink value = (T_ItemLink)fi.GetValue(upgrade);
				
			string mixCountStr = "MixCount" + i;
			FieldInfo fi1 = upgrade.GetType().GetField(mixCountStr);
			int valueCount = (int)fi1.GetValue(upgrade);

		   	if(value.linkT_Item!=null)
			{	
				upInfoItemSlot[i].gameObject.SetActive(true);

				itemIcon = upInfoItemSlot[i].transform.FindChild("Sprite").GetComponent<UISprite>();
				itemIconToggle = upInfoItemSlot[i].GetComponent<UIToggle>();
				itemName = upInfoItemSlot[i].transform.FindChild("Label (Name)").GetComponent<UILabel>();	
				itemNumberLabel = upInfoItemSlot[i].transform.FindChild("Label (Number)").GetComponent<UILabel>();
				
				int itemCnt = MyPlayerInfo.GetInventoryItemCnt((int)TS_COUNT_MONEY.ITEM, value.linkT_Item.KeyIndex);
				itemIcon.GetComponent<Object_Data>().data = value.linkT_Item.KeyIndex;
				WorldUIScript.instance.SetIcon_NGUI(itemIcon, value.linkT_Item.Icon);
							
				itemNumberLabel.text = itemCnt + "/" + valueCount ;
				itemName.text = StringManager.instance.GetString(value.linkT_Item.DisplayName);
				
				if(itemCnt>=valueCount)
				{
					itemNumberLabel.color = TSColor.green;
					itemIconToggle.value = true;
					itemIcon.color = Color.white;
				}
				else
				{
					itemNumberLabel.color = TSColor.red;
					itemIconToggle.value = false;
					bUpgradePossible = false;
					itemIcon.color = Color.white;
				}
			}
			else
			{
				// An empty material link hides its slot. A shortage of an item colours it red and
				// hides the button.
				upInfoItemSlot[i].gameObject.SetActive(false);
			}
		}
	
		UILabel upInfoLabel = upInfoUpgradeBtn.transform.FindChild("Label (Btn Text)").GetComponent<UILabel>();
		upInfoLabel.text = StringManager.instance.GetString("MIXPANEL_STR1");
		
		// The button appears only when the level, coin and item checks above all passed.
		if(!bUpgradePossible)
		{
			upInfoUpgradeBtn.gameObject.SetActive(false);
		}
		else
		{
			upInfoUpgradeBtn.gameObject.SetActive(true);
		}
		
		// 리워드 슬롯
		for(int i=0;i<4;i++)
		{
			upInfoRewardItemSlot[i].SetActive(false);
		}
		
		// Experience is always shown, even when upgrade.Exp is zero.
		upInfoRewardItemSlot[0].SetActive(true);
		UISprite rewardIcon = upInfoRewardItemSlot[0].transform.FindChild("Sprite").GetComponent<UISprite>();
		UILabel rewardName = upInfoRewardItemSlot[0].transform.FindChild("Label(Name)").GetComponent<UILabel>();
		UILabel rewardCountLabel = upInfoRewardItemSlot[0].transform.FindChild("Label").GetComponent<UILabel>();
		
		WorldUIScript.instance.SetIcon_NGUI(rewardIcon, "exp");
		rewardName.text = "EXP";
		rewardCountLabel.text = upgrade.Exp.ToString();
		
		// A currency reward appears only when its count is positive.
		if(upgrade.UpgradeRewardCount > 0)
		{
			upInfoRewardItemSlot[1].SetActive(true);
			rewardIcon = upInfoRewardItemSlot[1].transform.FindChild("Sprite").GetComponent<UISprite>();
			rewardName = upInfoRewardItemSlot[1].transform.FindChild("Label(Name)").GetComponent<UILabel>();
			rewardCountLabel = upInfoRewardItemSlot[1].transform.FindChild("Label").GetComponent<UILabel>();
		
			WorldUIScript.instance.SetIcon_NGUI(rewardIcon, MainUIScript_NGUI.instance.GetPriceTypeIcon(upgrade.UpgradeRewardType));
			rewardName.text = MainUIScript_NGUI.instance.GetPriceString(upgrade.UpgradeRewardType);
			rewardCountLabel.text = upgrade.UpgradeRewardCount.ToString();
		}
		
		if(upgrade.ProItem.linkT_Item != null)
		{
			upInfoRewardItemSlot[2].SetActive(true);
			rewardIcon = upInfoRewardItemSlot[2].transform.FindChild("Sprite").GetComponent<UISprite>();
			rewardName = upInfoRewardItemSlot[2].transform.FindChild("Label(Name)").GetComponent<UILabel>();
			rewardCountLabel = upInfoRewardItemSlot[2].transform.FindChild("Label").GetComponent<UILabel>();
		
			WorldUIScript.instance.SetIcon_NGUI(rewardIcon, upgrade.ProItem.linkT_Item.Icon);
			rewardName.text = StringManager.instance.GetString(upgrade.ProItem.linkT_Item.DisplayName);
			rewardCountLabel.text = upgrade.ProCount.ToString();
		}
	}
	
	void ShowUpgradePanel()
	{
		// Read-only progress view; the remaining time and speed-up price are filled in each frame
		// by Update.
		upgradePanel.gameObject.SetActive(true);
		mixListPanel.gameObject.SetActive(false);
		contentsPanel.gameObject.SetActive(false);
		upInfoPanel.gameObject.SetActive(false);
		
		// Object_Ref0 is taken as the current object, matching the field ShowMixPanel used to find
		// this upgrade.
		upgradeCurObjName.text = StringManager.instance.GetString(upgrade.Object_Ref0.linkT_Object.DisplayName);
		WorldUIScript.instance.SetIcon_NGUI(upgradeCurObjIcon, upgrade.Object_Ref0.linkT_Object.Icon);
		
		upgradeNextObjName.text = StringManager.instance.GetString(upgrade.UpgradeObject.linkT_Object.DisplayName);
		WorldUIScript.instance.SetIcon_NGUI(upgradeNextObjIcon, upgrade.UpgradeObject.linkT_Object.Icon);

		UILabel upgradeTitleLabel = upgradePanel.transform.FindChild("Title/Label").GetComponent<UILabel>();
		UILabel upgradeLabel = upgradePanel.transform.FindChild("Contents/Label (UpGrade)").GetComponent<UILabel>();
		UILabel rewardLabel = upgradePanel.transform.FindChild("Contents/Label (Reward)").GetComponent<UILabel>();
		UILabel upgradeBtnLabel = upgradePanel.transform.FindChild("Contents/Button (OK)/Label (Speed Up)").GetComponent<UILabel>();
		
		upgradeTitleLabel.text = StringManager.instance.GetString("MIXPANEL_STR1");
		upgradeLabel.text = StringManager.instance.GetString("MIXPANEL_STR3");
		rewardLabel.text = StringManager.instance.GetString("LEVELUPVIRAL_STR2");
		upgradeBtnLabel.text = StringManager.instance.GetString("MIXPANEL_STR4");
		
		
		// 리워드 슬롯
		for(int i=0;i<4;i++)
		{
			upgradeRewardItemSlot[i].SetActive(false);
		}
		
		upgradeRewardItemSlot[0].SetActive(true);
		UISprite rewardIcon = upgradeRewardItemSlot[0].transform.FindChild("Sprite_1").GetComponent<UISprite>();
		UILabel rewardCountLabel = upgradeRewardItemSlot[0].transform.FindChild("Label_1").GetComponent<UILabel>();
		
		WorldUIScript.instance.SetIcon_NGUI(rewardIcon, "exp");
		rewardCountLabel.text = upgrade.Exp.ToString();
		
		if(upgrade.UpgradeRewardCount > 0)
		{
			upgradeRewardItemSlot[1].SetActive(true);
			rewardIcon = upgradeRewardItemSlot[1].transform.FindChild("Sprite_1").GetComponent<UISprite>();
			rewardCountLabel = upgradeRewardItemSlot[1].transform.FindChild("Label_1").GetComponent<UILabel>();
		
			WorldUIScript.instance.SetIcon_NGUI(rewardIcon, MainUIScript_NGUI.instance.GetPriceTypeIcon(upgrade.UpgradeRewardType));

			rewardCountLabel.text = upgrade.UpgradeRewardCount.ToString();
		}
		
		if(upgrade.ProItem.linkT_Item != null)
		{
			upgradeRewardItemSlot[2].SetActive(true);
			rewardIcon = upgradeRewardItemSlot[2].transform.FindChild("Sprite_1").GetComponent<UISprite>();
			rewardCountLabel = upgradeRewardItemSlot[2].transform.FindChild("Label_1").GetComponent<UILabel>();
		
			WorldUIScript.instance.SetIcon_NGUI(rewardIcon, upgrade.ProItem.linkT_Item.Icon);
			rewardCountLabel.text = upgrade.ProCount.ToString();
		}

	}
	
	// 슬롯 클릭
	void SelectMixListItem(GameObject GO)
	{
		
		MixItemInfo info = null;
		// A click whose object has no UISprite returns at once, before the collider at the end is
		// re-enabled.
		if(GO.GetComponent<UISprite>()!=null)
		{
			info = GO.GetComponent<Object_Data>().data as MixItemInfo;
		}
		else
		{
			return;
		}

		if(info!=null)
		{
			// Locked rows do nothing when clicked.
			if(info.bLock) return;
			T_Production _pro = DB.instance.GetT_Production(info.key);
		
			if(info.mixPossible)
			{
				// Money is checked at click time because the row only showed coin affordability
				// without blocking.
				if(MyPlayerInfo.BuyPossible(_pro.PriceType, _pro.Price))
				{
					TileObject to =  SceneManager.instance.worldManager.tileObjectDictionary[MainUIScript_NGUI.instance.SelectSeq];
					// The production key is recorded on the tile before the material check, so it
					// is set even when the mix does not start.
					to.lastProductKey = _pro.KeyIndex;
						
					bool allenought = true;
					// Materials are checked again against the current inventory, since it may have
					// changed after the row was drawn.
					for(int i=0;i<3;i++)
					{
						string mixStr = "Mix"+ (i+1);
						FieldInfo fi = _pro.GetType().GetField(mixStr);
						T_ItemLink value = (T_ItemLink)fi.GetValue(_pro);
									
						string mixCountStr = "MixCount" + (i+1);
						FieldInfo fi1 = _pro.GetType().GetField(mixCountStr);
						int valueCount = (int)fi1.GetValue(_pro);
							
						if(value.linkT_Item!=null)
						{
							if(MyPlayerInfo.GetInventoryItemCnt((int)TS_COUNT_MONEY.ITEM, value.linkT_Item.KeyIndex) < valueCount)
							{
								allenought = false;
							}
						}
					}
	
					// 조합 시작
					if(allenought)
					{
						DEPLOY_INFO di = to.GetDEPLOY_INFO();
								
						to.produceStatus = PRODUCE_STATUS.SEED;
						// The tile is set to producing with the current time as its start; the
						// same issue_DT is what the remaining time is measured from.
						di.objstatus = (int)OBJECT_STATUS.OST_PRODUCT;
						di.productKey =  to.lastProductKey;
						di.issue_DT = TSUtil.NowUnixTime();
						di.petSeq = 0;
						to.SetMixProduction();
						// The production key is parsed as an int, so a key that is not numeric
						// throws a FormatException here.
						MainUIScript_NGUI.instance.CheckQuestProgress((int)TASK_OBJECT_VERB.TASK_PRODUCT_OBJECT, int.Parse(to.lastProductKey));
						to.SetDEPLOY_INFO(di);
					
						// Money and materials are spent only after the tile state has been set and
						// saved.
						MyPlayerInfo.UpdateMoneyUsed(_pro.PriceType, -_pro.Price, (int)TS_LOG.POPULATION_MIX);
						for(int i=0;i<3;i++)
						{
							string mixStr = "Mix"+ (i+1);
							FieldInfo fi = _pro.GetType().GetField(mixStr);
							T_ItemLink value = (T_ItemLink)fi.GetValue(_pro);
							string mixCountStr = "MixCount" + (i+1);
							FieldInfo fi1 = _pro.GetType().GetField(mixCountStr);
							int valueCount = (int)fi1.GetValue(_pro);
						
							if(value.linkT_Item!=null)
							{
								MyPlayerInfo.UpdateInventoryItemCnt((int)TS_COUNT_MONEY.ITEM, value.linkT_Item, -valueCount );
							}
						}
						// Queues a production command at the tile's world position.
						CommanderController.instance.AddCommand(CommanderController.COMMMAND_TYPE.CT_PRODUCTION, to, SceneManager.instance.worldManager.GetTileObjectTransform(to.sequentialNo).position);
				
					}
					
					SelectClose();
				}
				else
				{
					PopupManager.instance.LackOfMoneyMsg(_pro.PriceType);
				}
			}
			else
			{
				// A row that cannot be mixed opens item info for the item it would produce.
				MainUIScript_NGUI.instance.SelectItem = _pro.ProItem.linkT_Item.KeyIndex;
				UIManagerScript.instance.ShowPanel(UI_PANEL.ITEMINFO_PANEL, false);
			}
		}
		else
		{
			MainUIScript_NGUI.instance.SelectItem = (string)GO.GetComponent<Object_Data>().data;
			UIManagerScript.instance.ShowPanel(UI_PANEL.ITEMINFO_PANEL, false);
		}

		// Re-enables the clicked object's collider on every path that reaches here.
		GO.GetComponent<BoxCollider>().enabled=true;
	}
	
	
	void SelectOK()
	{
		SelectClose();
	}

	void SelectUpgrade()
	{
		ShowUpgradeInfoPanel();
	}
	
	/// <summary>
	/// Checks and spends the same costs the preview showed: the coin price and the Mix1 and Mix2
	/// items.
	/// </summary>
	void SelectUpgradeOK()
	{
		// 조합 가능 여부 판단
		bool makePossible = true;
		
		// 업그레이드 재료가 가능하다면...
		if(!MyPlayerInfo.BuyPossible((int)TS_COUNT_MONEY.COIN, upgrade.Price)) makePossible = false;
		
		// 업그레이드 아이템 셋팅
		for(int i=1;i<3;i++)
		{
			string mixStr = "Mix"+ (i);
			FieldInfo fi = upgrade.GetType().GetField(mixStr);
			T_ItemLink value = (T_ItemLink)fi.GetValue(upgrade);
				
			string mixCountStr = "MixCount" + (i);
			FieldInfo fi1 = upgrade.GetType().GetField(mixCountStr);
			int valueCount = (int)fi1.GetValue(upgrade);

		   	if(value.linkT_Item!=null)
			{	
				int itemCnt = MyPlayerInfo.GetInventoryItemCnt((int)TS_COUNT_MONEY.ITEM, value.linkT_Item.KeyIndex);
				if(itemCnt<valueCount)
				{
					makePossible = false;
				}
				
			}
		}
		
		// When anything is short nothing is spent and the panel stays open.
		if(makePossible)
		{
			// 재료 차감
			MyPlayerInfo.UpdateMoneyUsed((int)TS_COUNT_MONEY.COIN, -upgrade.Price, (int)TS_LOG.POPULATION_MIX);
			
			// 업그레이드 아이템
			for(int i=1;i<3;i++)
			{
				string mixStr = "Mix"+ (i);
				FieldInfo fi = upgrade.GetType().GetField(mixStr);
				T_ItemLink value = (T_ItemLink)fi.GetValue(upgrade);
				
				string mixCountStr = "MixCount" + (i);
				FieldInfo fi1 = upgrade.GetType().GetField(mixCountStr);
				int valueCount = (int)fi1.GetValue(upgrade);
				
				if(value.linkT_Item != null)
				{
					MyPlayerInfo.UpdateInventoryItemCnt((int)TS_COUNT_MONEY.ITEM, value.linkT_Item, -valueCount);
				}
			}
			
			TileObject to = SceneManager.instance.worldManager.tileObjectDictionary[MainUIScript_NGUI.instance.SelectSeq];
			// Writes into the cached deployInfo rather than re-reading it, so ShowMixPanel must
			// have run for this tile.
			deployInfo.productKey = upgrade.KeyIndex;
			deployInfo.issue_DT = TSUtil.NowUnixTime();
		
			to.SetDEPLOY_INFO(deployInfo);
		
			// UpgradeStart is called after the new deploy data has been given to the tile.
			to.UpgradeStart();

			SelectClose();
		}
	}
	
	void SelectUpgradeInfoCancel()
	{
		// Returns from the upgrade preview to the list; mixPanelMgr was never hidden, so the list
		// reappears as it was.
		mixListPanel.gameObject.SetActive(true);
		contentsPanel.gameObject.SetActive(true);
		upInfoPanel.gameObject.SetActive(false);
		upgradePanel.gameObject.SetActive(false);
	}

	// 아이콘 클릭
	void SelectUpgradeIcon(GameObject GO)
	{
		MainUIScript_NGUI.instance.SelectItem = (string)GO.GetComponent<Object_Data>().data;
		UIManagerScript.instance.ShowPanel(UI_PANEL.ITEMINFO_PANEL, false);
	}

	void SelectUpgradeSpeedUp()
	{
		int priceStone;
		TileObject to = SceneManager.instance.worldManager.tileObjectDictionary[MainUIScript_NGUI.instance.SelectSeq];
		// 스석으로 변경함 
		priceStone = to.GetSpeedUpPrice();
		
		if(MyPlayerInfo.BuyPossible((int)TS_COUNT_MONEY.CASH, priceStone))
		{
			PopupManager.instance.ShowPopup(POPUP.TYPE2, StringManager.instance.GetString("SPEEDUP_TITLE"), StringManager.instance.GetString("SPEEDUP_MSG", StringManager.instance.GetString(to.objectData.DisplayName)),	StringManager.instance.GetString("POPUP_OK"), StringManager.instance.GetString("POPUP_NO"), to.objectData.Icon,  StringManager.instance.GetString("SPEEDUP_TITLE"),  MainUIScript_NGUI.instance.GetPriceTypeIcon((int)TS_COUNT_MONEY.CASH), to.GetSpeedUpPrice().ToString());
			// The confirm button calls SelectUpgradeSpeedUpOK, which checks the price again before
			// paying.
			PopupManager.instance.SelectPopupButton0Event += this.SelectUpgradeSpeedUpOK;
		}
		else
		{
			PopupManager.instance.LackOfMoneyMsg((int)TS_COUNT_MONEY.CASH);
		}
	}
	
	void SelectUpgradeSpeedUpOK()
	{
	  	int priceStone;
		TileObject to = SceneManager.instance.worldManager.tileObjectDictionary[MainUIScript_NGUI.instance.SelectSeq];
		// 스석으로 변경함
		priceStone = to.GetSpeedUpPrice();
		
		
		if(MyPlayerInfo.BuyPossible((int)TS_COUNT_MONEY.CASH, priceStone))
		{
			// SelectSeq is passed with the callback; UpgradeSpeedUpCallBack looks the tile up by
			// the int it receives, not by the current SelectSeq.
			MyPlayerInfo.UpdateMoney((int)TS_COUNT_MONEY.CASH, -priceStone, (int)TS_LOG.POPULATION_MIX, MainUIScript_NGUI.instance.SelectSeq, UpgradeSpeedUpCallBack);
		}
		else
		{
			PopupManager.instance.LackOfMoneyMsg((int)TS_COUNT_MONEY.CASH);
		}
	}
	
	void  UpgradeSpeedUpCallBack(int data)
	{
		TileObject to = SceneManager.instance.worldManager.tileObjectDictionary[data];

		// Finishes the upgrade on the tile that was paid for, then closes the panel.
		to.UpgradeEnd();
		SelectClose();
	}
	
	void SelectClose()
	{
        // Every path that finishes an action closes the panel through UIManagerScript, not through
        // Hide.
        UIManagerScript.instance.HidePanel(UI_PANEL.MIX_PANEL);
	}
}
