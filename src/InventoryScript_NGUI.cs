/*
 * Builds and runs the inventory screen with NGUI widgets. Each build turns the player's pet-object
 * and pet-item inventories into a flat list of slots. The list is padded to the inventory maximum
 * and ends with a lock entry, then handed to a drag panel whose callback draws each row. Two tabs
 * switch a shared status between use and sell, and both row drawing and click handling branch on
 * it. A click on a row opens its action button and hides its labels, saving their active flags; a
 * click on that button restores them and acts. The action can install or sell an object, use, sell
 * or open an item, mix egg pieces, hatch an egg through a server request, or buy an inventory
 * slot. Popup events, tween messages and coroutines come back into this component by method
 * reference or by method name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using JsonExSerializer;

/// <summary>
/// One MonoBehaviour holds the panel references, the rebuilt slot list and the selection state.
/// Some entry points are bound as strings: the egg-piece OK button gets "SelectEggPieceOK", the
/// tweens get "BtnEffectEnd", and coroutines start by name. Renaming any of these methods breaks
/// the binding without a compile error.
/// </summary>
public class InventoryScript_NGUI : MonoBehaviour {
	/// <summary>
	/// INVENTORY_STATUS
	/// </summary>
	#region INVENTORY_STATUS
	public enum INVENTORY_STATUS	// 인벤토리 상태
	{
		USE,		// 사용할 수 있는 상태
		SELL,		// 판매할수 있는 상태
		MAX
	}
	#endregion	
		
	/// <summary>
	/// Member
	/// </summary>
	#region Member
	public UIPanel inventoryPanel;					// Inventory Panel
	
	/// <summary>
	/// Init receives the slot count and a callback that fills the row for a given slot.
	/// UpdateListItem passes that callback, and each pass through it resets the widgets it draws.
	/// </summary>
	public UIDraggablePanel2 dragPanel;				// Drag Panel
	
	/// <summary>
	/// Repositioned only on the first build of the list. SelectListItem also walks its children to
	/// find a row whose action button is open.
	/// </summary>
	public UIGrid grid;								// Drag Panel의 grid
	/// <summary>
	/// Shows filled slots over InvenMax[0]. The lock row is not counted.
	/// </summary>
	public UILabel invenCount;						// 인벤토리 Count
	
	public TweenScale	lovelyBack;					// 친애지수 Back
	public UILabel			lovelyPoint;				// 친애지수
	
	public TweenScale	gamemoneyBack;				// 게임머니 Back
	public UILabel			gameMoney;					// 게임머니
	
	public TweenScale	cashmoneyBack;				// 캐쉬머니 Back
	public UILabel			cashMeony;					// 캐쉬머니
	
	public UIPanel boxOpenPanel;					// 상자 열기 Panel 
	public UIPanel eggPiecePanel;					// 알 조각 Panel
	public UIPanel eggPanel;						// 알 Panel
	
	/// <summary>
	/// Indexed by (int)INVENTORY_STATUS, so its two entries must stay in USE, SELL order.
	/// </summary>
	public UISlicedSprite[] inventoryTab = new UISlicedSprite[2];		// 인벤토리 Tab
	
	/// <summary>
	/// One entry per displayed row, rebuilt by ShowInventory: InvenMax[0] slots followed by one
	/// lock entry. When an unstackable item or a pet object occupies several slots, the same
	/// INVEN_INFO instance appears at each of them.
	/// </summary>
	private List<INVEN_INFO> itemlist = new List<INVEN_INFO>();		// 인벤토리 아이템 리스트
	/// <summary>
	/// Six active flags saved by HideLabel in a fixed order: description, happy point text, price,
	/// production time, price type sprite, happy point mark. ShowLabel reads them back by position,
	/// so the list holds the state of one row at a time.
	/// </summary>
	private List<bool> hideLabel = new List<bool>();				// 라벨 감추기 리스트
	
	/// <summary>
	/// Set when a gift box is chosen and read after the one-second wait in BoxOpenEffCor.
	/// </summary>
	private INVEN_INFO						boxInvenInfo;						// 선택된 상자 인벤토리 정보
	/// <summary>
	/// Key of the egg that SelectEggOK and SelectEggHatchByCash look up. It is written when an egg
	/// is clicked and again when pieces are mixed into an egg.
	/// </summary>
	private int								eggKey;								// 부화할 알의 key
	/// <summary>
	/// Read by row drawing, click handling and SetTabBG. Only the tab methods and SelectClose
	/// change it, and SelectClose sets it back to USE.
	/// </summary>
	private INVENTORY_STATUS 				curSatus = INVENTORY_STATUS.USE;	// 인벤토리 상태
	/// <summary>
	/// Currency type and amount of the pending hatch. Both are set to happy point when a hatch
	/// popup opens and switched to platina by SelectEggHatchByCash. SelectEggHatchOK and
	/// EggHatchPingReq read them afterwards.
	/// </summary>
	private int								nHatchPriceType;					// 부화비용Type
	private int								nHatchPrice;						// 부화비용
	
	private int nPriceType;					// platina, money Type
	
	/// <summary>
	/// Row of the last click. SelectOK, SelectEggPieceOK and BoxOpenEff read its data or icon
	/// later, so they rely on an earlier SelectListItem call.
	/// </summary>
	private UIDragPanelContents 			lastClickDpc = null;		// 마지막 선택된 UIDragPanelContents
	
	private UIListItem item;										// UIListItem
	
	/// <summary>
	/// Lets the first UpdateListItem call reposition the grid and reset the drag panel. Later calls
	/// only update the current position.
	/// </summary>
	private bool bInitCheck = false;								// 초기화 체크
	/// <summary>
	/// While true, row clicks are ignored. It is set when a gift box starts opening and cleared by
	/// SelectBoxOpen, the tab methods and SelectClose.
	/// </summary>
	private bool bSelectListItem = false;								// List Click Check
	
	#endregion
	
	// Use this for initialization
	void Awake(){
		// Turns off Unity's immediate-mode GUI layout pass for this component. The screen is made
		// of NGUI widgets instead.
		useGUILayout = false;
	}
	
	void Start () {
		// Resolution adjustment runs before Show, so the first build of the list happens on the
		// adjusted panel.
		GameManager.ConvertUIResolutionNGUI_ScrollList(inventoryPanel,Variable.GetVector3(0,0,2000));
		Show();
	}
	
	#region Initialize Method
	/// <summary>
	/// InitStandardText
	/// </summary>
	/// <description>
	/// 인벤토리 표준 문자 초기화
	/// </description>
	void InitStandardText(){
		// Every widget here is found by its child name in the prefab. If a name is changed,
		// FindChild returns null and the chained call throws.
		Transform contentsObj = inventoryPanel.transform.FindChild("Panel (UI)").FindChild("Panel (Main)").FindChild("Contents");
		UILabel labelNoItem = contentsObj.FindChild("RewardType3").FindChild("Label").GetComponent<UILabel>();
		UILabel labelUseTab = contentsObj.FindChild("Button (Tab 0)").FindChild("Label").GetComponent<UILabel>();
		UILabel labelSellTab = contentsObj.FindChild("Button (Tab 1)").FindChild("Label").GetComponent<UILabel>();
		
		// Texts come from StringManager by key, not from the prefab.
		labelNoItem.text = StringManager.instance.GetString("STR087");
		labelUseTab.text = StringManager.instance.GetString("STR020");
		labelSellTab.text = StringManager.instance.GetString("STR018");;

		// The box-open popup gets its title here. SetBoxOpenUI sets the title again each time it
		// fills the popup.
		UILabel labelTitle = boxOpenPanel.transform.FindChild("Label (Title)").GetComponent<UILabel>();
		UILabel labelOK = boxOpenPanel.transform.FindChild("Button (OK)").FindChild("Label").GetComponent<UILabel>();
		
		labelTitle.text = StringManager.instance.GetString("STR026");
		labelOK.text = StringManager.instance.GetString("POPUP_CONFIRM");;
		
		// The egg popup's labels are set once here. MixEggPiece later replaces the title and hides
		// the description and buttons while the mix effect plays.
		UILabel labelTitle1 = eggPanel.transform.FindChild("Label (Title)").GetComponent<UILabel>();
		UILabel labelDesc1 = eggPanel.transform.FindChild("Label (Desc)").GetComponent<UILabel>();
		UILabel labelOK1 = eggPanel.transform.FindChild("Button (OK)").FindChild("Label").GetComponent<UILabel>();
		UILabel labelCancel1 = eggPanel.transform.FindChild("Button (Cancel)").FindChild("Label").GetComponent<UILabel>();
		
		labelTitle1.text = StringManager.instance.GetString("STR026");
		labelDesc1.text = StringManager.instance.GetString("INVEN_EGG_STR1");
		labelOK1.text = StringManager.instance.GetString("POPUP_CONFIRM");
		labelCancel1.text = StringManager.instance.GetString("PopupDeleteButton1");
		
		// Egg-piece popup texts. The item icon and the held/required count are filled in per click
		// by SelectListItem.
		UILabel labelTitle2 = eggPiecePanel.transform.FindChild("Label (Title)").GetComponent<UILabel>();
		UILabel labelDesc2j = eggPiecePanel.transform.FindChild("Label (Desc1)").GetComponent<UILabel>();
		UILabel labelDesc2k = eggPiecePanel.transform.FindChild("Label (Desc2)").GetComponent<UILabel>();
		UILabel labelOK2 = eggPiecePanel.transform.FindChild("Button (OK)").FindChild("Label").GetComponent<UILabel>();
		UILabel labelCancel2 = eggPiecePanel.transform.FindChild("Button (Cancel)").FindChild("Label").GetComponent<UILabel>();
		
		labelTitle2.text = StringManager.instance.GetString("INVEN_EGG_STR2");
		labelDesc2j.text = StringManager.instance.GetString("INVEN_EGG_STR3");
		labelDesc2k.text = StringManager.instance.GetString("INVEN_EGG_STR4");
		labelOK2.text = StringManager.instance.GetString("POPUP_CONFIRM");
		labelCancel2.text = StringManager.instance.GetString("PopupDeleteButton1");
	}
	
	/// <summary>
	/// Show
	/// </summary>
	void Show(){
		// Texts are set and all three popups hidden before the list is built, so no popup shows
		// when the list first appears.
		InitStandardText();
		boxOpenPanel.gameObject.SetActive(false);
		eggPiecePanel.gameObject.SetActive(false);
		eggPanel.gameObject.SetActive(false);
		
		// 버튼 이펙트
		gamemoneyBack.eventReceiver     = this.gameObject;
		// When each currency background TweenScale finishes, NGUI sends the message named here to
		// this object, so the receiving method is found by name at run time.
		gamemoneyBack.callWhenFinished  = "BtnEffectEnd";
		
		lovelyBack.eventReceiver        = this.gameObject;
		lovelyBack.callWhenFinished     = "BtnEffectEnd";
		
		cashmoneyBack.eventReceiver     = this.gameObject;
		cashmoneyBack.callWhenFinished  = "BtnEffectEnd";
		
		
		ShowInventory();
	}
	
	#region Tab
	/// <summary>
	/// SelectUseTab
	/// </summary>
	/// <description>
	/// 사용 가능한 상태 탭 선택
	/// </description>
	void SelectUseTab(){
		// A click on the tab that is already active returns here without rebuilding the list.
		if(curSatus == INVENTORY_STATUS.USE)
			return;
		
		// Clearing the lock lets rows be selected again in the new tab.
		bSelectListItem = false;
		curSatus = INVENTORY_STATUS.USE;
		
		// SetTabBG has to run after curSatus changes, because it highlights the tab at the new
		// status index.
		SetTabBG();
		ShowInventory();
	}
	/// <summary>
	/// SelectSellTab
	/// </summary>
	/// <description>
	/// 판매 가능한 상태 탭 선택
	/// </description>
	void SelectSellTab(){
		if(curSatus == INVENTORY_STATUS.SELL)
			return;
		
		bSelectListItem = false;
		curSatus = INVENTORY_STATUS.SELL;

        SetTabBG();
		ShowInventory();
	}
	
	/// <summary>
	/// SetTabBG
	/// </summary>
	void SetTabBG(){
		// All tabs go back to the normal sprite first, so the one selected before loses its
		// highlight before the current one gets it.
		for(int i=0; i<(int)INVENTORY_STATUS.MAX; i++)
		{
			inventoryTab[i].spriteName = "BG_Tap";
		}
		
		inventoryTab[(int)curSatus].spriteName = "BG_Tap1";
	}
	#endregion
	
	/// <summary>
	/// ShowInventory
	/// </summary>
	void ShowInventory(){
		// The list is rebuilt from scratch on each call, and UpdateListItem then draws every row
		// from it again.
		itemlist.Clear();
		// Write position for the next filled slot. Its final value is the filled count shown
		// before the slash.
		int index=0;
		// 현재 재화 보여줌
		lovelyPoint.text = MyPlayerInfo.playerInfo.frindlyPoint.ToString();
		// "#,0" adds group separators and drops decimals, so 12345 shows as 12,345 under a culture
		// that groups with commas.
		gameMoney.text = MyPlayerInfo.playerInfo.coin.ToString("#,0");
		cashMeony.text = MyPlayerInfo.playerInfo.cash_money.ToString("#,0");
		
		// 현재 인벤토리 Max값으로 일단 리스트를 채운다.
		for(int i=0; i<MyPlayerInfo.playerInfo.InvenMax[0]; i++)
		{
			// Starts with InvenMax[0] default entries. Filled items overwrite them from the front,
			// and entries left untouched are drawn as empty slots.
			INVEN_INFO iteminfo = new INVEN_INFO();				
			itemlist.Add(iteminfo);			
		}
		
		// 펫 아이템은 개수 상관 없이 들어감(하나씩 한자리 다 차지함)			
		SortedDictionary <int, INVEN_INFO> petkeys = new SortedDictionary<int, INVEN_INFO>(MyPlayerInfo.inventory[(int)InvenCategory.CHAR_INFO.CD_PET_OBJECT]);						
		// Copying into a SortedDictionary orders pets by key, so the slot order stays the same
		// from one build to the next. The enumerator is advanced once per entry.
		SortedDictionary<int, INVEN_INFO>.Enumerator e = petkeys.GetEnumerator();
		for(int i=0; i < petkeys.Count; i++)
		{
			e.MoveNext();
			
			// Each unit takes its own slot. With index at 2 and a cnt of 3, slots 2, 3 and 4 get
			// the same reference and index ends at 5.
			for(int j=0; j< e.Current.Value.cnt; j++)
			{
				itemlist[index++]= e.Current.Value;				
			}
		}		
		
				
		
		// 아이템일때
		SortedDictionary <int, INVEN_INFO> itemkeys = new SortedDictionary<int, INVEN_INFO>(MyPlayerInfo.inventory[(int)InvenCategory.CHAR_INFO.CD_PET_ITEM]);		
		// Items are placed after all pet objects, also in key order.
		SortedDictionary<int, INVEN_INFO>.Enumerator er = itemkeys.GetEnumerator();
		for(int i=0; i < itemkeys.Count; i++)
		{
			er.MoveNext();
			
			// 겹치지 않는것일대.... 여러개 생성
			T_Item itemTable = DB.instance.GetT_Item(er.Current.Key.ToString());
			// Only items whose table InvenCategory is 0 are listed. Items of other categories, and
			// keys missing from the item table, take no slot.
			if(itemTable != null && itemTable.InvenCategory == 0)
			{		
				// A StackSize of 1 makes every unit a slot, so a cnt of 2 takes two slots. Any
				// other StackSize puts the whole stack in one slot, and its row shows the count as
				// cnt/StackSize.
				if(itemTable.StackSize == 1)
				{
					for(int j=0; j< er.Current.Value.cnt; j++)
					{
						itemlist[index++]= er.Current.Value;				
					}		
				}
				else
				{
					
					itemlist[index++]= er.Current.Value;		
				}
			}
		}		
		
		// 잠금 버튼 생성
		INVEN_INFO lockInfo = new INVEN_INFO();	
		// The lock entry is appended after the InvenMax[0] slots, so itemlist.Count is InvenMax[0]
		// + 1 and the last row is always the extend row.
		lockInfo.CD_type = (int)Item.CD_TYPE.CD_INVEN_LOCK;
		itemlist.Add(lockInfo);

		// 최대 인벤토리 수 처리
		invenCount.text = index.ToString() + "/" +  MyPlayerInfo.playerInfo.InvenMax[0].ToString();
		UpdateListItem();	
	}
		
	/// <summary>
	/// UpdateListItem
	/// </summary>
	void UpdateListItem(){

		// These locals are captured by the row callback and shared by every bind. Each branch sets
		// the values it uses before drawing them.
		string		strName			= string.Empty;
		string		strIcon			= string.Empty;
		int				nPrice					= 0;
		string 	strHappyPoint		= string.Empty;
		int				nMaxStack	= 99;
		int				nStack			= 0;

	    // The callback looks up its slot by item.Index, and the row GameObject is renamed to that
	    // index, for example "4".
	    dragPanel.Init(itemlist.Count,delegate(UIListItem item, int index){
                   item.Target.name = item.Index.ToString();
            // The icon is switched back on at every bind, because the empty-slot branch switches
            // it off.
            UISprite                 icon                    = item.Target.transform.FindChild("Sprite (Item Icon)").GetComponent<UISprite>();                           icon.gameObject.SetActive(true);
            // The row's UIButtonMessage and the action button's UIButtonMessage both target this
            // object, which is how clicks reach SelectListItem.
            UIButtonMessage         itemBtn                 = item.Target.GetComponent<UIButtonMessage>();                              itemBtn.target 				= this.gameObject;
            UILabel                 itemName                = item.Target.transform.FindChild("Label (Item Name)").GetComponent<UILabel>();
            UISprite                 happyPointSpr           = item.Target.transform.FindChild("Sprite (Item Happy Point Mark)").GetComponent<UISprite>();
            UILabel                 happyPointLabel         = item.Target.transform.FindChild("Label (Item Happy Point Text)").GetComponent<UILabel>();
            UILabel                 staticHappyPointLabel   = item.Target.transform.FindChild("Label (Static Happy Point Text)").GetComponent<UILabel>();
            UILabel                 priceLabel              = item.Target.transform.FindChild("Label (Item Price)").GetComponent<UILabel>();
            UIButtonMessage         boxBtn                  = item.Target.transform.FindChild("Button (Item Btn)").GetComponent<UIButtonMessage>();                         boxBtn.target               = this.gameObject;
            UILabel                 boxBtnLabel             = boxBtn.transform.FindChild("Label").GetComponent<UILabel>();
            UISprite                 priceIcon               = item.Target.transform.FindChild("Sprite (Item Price Type)").GetComponent<UISprite>();
            UILabel                 desc                    = item.Target.transform.FindChild("Label (Item Desc)").GetComponent<UILabel>();                                 desc.text 									= string.Empty;          desc.gameObject.SetActive(true);
            UILabel                 stackCount              = item.Target.transform.FindChild("Label (Item Count)").GetComponent<UILabel>();
            // Production icon and time start hidden. They are shown only when the scan below finds
            // a timed production for the object.
            UISprite                 proIcon                 = item.Target.transform.FindChild("Sprite (Item ProIcon)").GetComponent<UISprite>();                            proIcon.gameObject.SetActive(false);
            UILabel                 proTime                 = item.Target.transform.FindChild("Label (Item Pro Time)").GetComponent<UILabel>();                             proTime.gameObject.SetActive(false);
            
            // The action button starts hidden at every bind. Only SelectListItem shows it, for the
            // clicked row.
            boxBtn.gameObject.SetActive(false);
            stackCount.gameObject.SetActive(false);
            // Widgets used by only some slot kinds are hidden first. The description colour is
            // reset from the price label because unsellable rows turn it red.
            staticHappyPointLabel.gameObject.SetActive(false);
            
            // 비용관련은 초기화 
            desc.color 					= priceLabel.color;

              // Drawing branches on the slot's CD_type: pet object, pet item, empty placeholder or
              // lock entry. Each branch stores the INVEN_INFO in the row's Object_Data, where
              // SelectListItem, SelectOK and SelectEggPieceOK read it back.
              INVEN_INFO invenInfo = itemlist[item.Index];              if(invenInfo.CD_type == (int)InvenCategory.CHAR_INFO.CD_PET_OBJECT)
              {
                  T_Object objTable = DB.instance.GetT_Object(invenInfo.CD.ToString());

                  strName =  StringManager.instance.GetString(objTable.DisplayName);
                  strIcon     = objTable.Icon;
                  nPrice      = objTable.SellPrice;
                  // Objects never stack, so the maximum is 1. nStack is taken from the live
                  // inventory count for this key.
                  nMaxStack = 1;
                  nStack      = MyPlayerInfo.GetInventoryItem((int)InvenCategory.CHAR_INFO.CD_PET_OBJECT, objTable.KeyIndex).cnt;

                  // 설명
                  if (objTable.WorldObjectType == (int)Item.WORLD_OBJECTTYPE.FARM)
                  {
                      // Farm objects get a description, and so do the feed, heal, timed heal and
                      // material production types. Other types keep the empty text set at the
                      // start of the bind.
                      desc.text = StringManager.instance.GetString(objTable.Description);
                  }
                  else if (objTable.WorldObjectType == (int)Item.WORLD_OBJECTTYPE.FEED ||
                      objTable.WorldObjectType == (int)Item.WORLD_OBJECTTYPE.HEALITEM ||
                      objTable.WorldObjectType == (int)Item.WORLD_OBJECTTYPE.TIME_DURATION_HEAL_ITEM ||
                      objTable.WorldObjectType == (int)Item.WORLD_OBJECTTYPE.MATERIAL_PRODUCTION)
                  {
                      desc.text = StringManager.instance.GetString(objTable.Description);
                  }
              

                WorldUIScript.instance.SetIcon_NGUI(icon,strIcon);
                itemName.text = strName;
                priceLabel.text = nPrice.ToString("#,0");
                // Object sell prices are shown with the money currency icon, matching the money
                // that SellItem pays.
                WorldUIScript.instance.SetIcon_NGUI(priceIcon,MainUIScript_NGUI.instance.GetPriceTypeIcon((int)Item.SALE_PRICETYPE.MONEY));

                string strTemp = "HAPPY[E]POINT";
                // "[E]" is replaced with "\n\r", which splits the static label over two lines. The
                // label stays hidden unless the object has a positive HappyPoint.
                staticHappyPointLabel.text = strTemp.Replace("[E]", "\n\r");
				staticHappyPointLabel.gameObject.SetActive(false);

                // 생산물일때 아이템 아이콘과 남은시간
                bool bProFind = false;

                    // Scans every production entry for one whose Object_Ref0, Object_Ref1 or
                    // Object_Ref2 field links to this object. The scan runs on each bind of an
                    // object row and stops at the first timed match.
                    foreach(T_Production productionItem in DB.instance.T_ProductionDictionary.Values)                	
                    {
                        if(bProFind == true)
                            break;
                        
                        // 멀티플!!
                        for(int i=0; i<3; i++)
                        {
                            // Field names are built as Object_Ref0 to Object_Ref2. If T_Production
                            // stops declaring public fields with exactly these names, GetField
                            // returns null.
                            string objectRef = "Object_Ref" + i.ToString();
                            FieldInfo objectRefInfo = productionItem.GetType().GetField(objectRef);
                
                            T_ObjectLink tmpObject = (T_ObjectLink)objectRefInfo.GetValue(productionItem);            
                            // KeyIndex is a string and CD an int, so CD is converted to a string
                            // for the comparison.
                            if( tmpObject.linkT_Object != null && tmpObject.linkT_Object.KeyIndex == invenInfo.CD.ToString())
                            {
                                // Only the TIME_PRO and TIME_START production types show the
                                // product icon and its time. A link of another type lets the scan
                                // go on.
                                if(productionItem.Type == (int)Item.PRO_TYPE.TIME_PRO || productionItem.Type == (int)Item.PRO_TYPE.TIME_START)
                                {
                                    WorldUIScript.instance.SetIcon_NGUI(proIcon, productionItem.ProItem.linkT_Item.Icon);
                                    proIcon.gameObject.SetActive(true);
                                    
                                    proTime.gameObject.SetActive(true);
                                    proTime.text = MainUIScript_NGUI.instance.GetTimeString(productionItem.ProTime);
                                    bProFind = true;
                                    // This break leaves only the Object_Ref loop. The bProFind
                                    // check at the top of the outer loop then ends the scan.
                                    break;
                                }
                            }
                        }
                    }

                    // A production object hides the happy point display and the description.
                    // Otherwise a positive HappyPoint shows as "+N" (5 becomes "+5") in place of
                    // the description. With neither, the description stays.
                    if(bProFind == true)
                    {
                        happyPointLabel.gameObject.SetActive(false);
                        happyPointSpr.gameObject.SetActive(false);
                        staticHappyPointLabel.gameObject.SetActive(false);
                        desc.text = string.Empty;
                        happyPointLabel.text = string.Empty;
                    }
                    else if(objTable.HappyPoint > 0)
                    {
                        happyPointLabel.gameObject.SetActive(true);
                        happyPointSpr.gameObject.SetActive(true);
                        staticHappyPointLabel.gameObject.SetActive(true);
                        desc.text = string.Empty;
                        happyPointLabel.text = "+" + objTable.HappyPoint.ToString();
                    }
                    else
                    {
                         happyPointLabel.gameObject.SetActive(false);
                        happyPointSpr.gameObject.SetActive(false);
                        staticHappyPointLabel.gameObject.SetActive(false);

                        happyPointLabel.text = string.Empty;	
                    }
                
                // In the use tab, object rows hide their price and the button gets the STR017
                // text.
                if(curSatus == INVENTORY_STATUS.USE)
                {
                    // 설치
                    boxBtnLabel.text = DB.instance.GetString("STR017");
                    priceIcon.gameObject.SetActive(false);
                    priceLabel.gameObject.SetActive(false);
                }
                else if(curSatus == INVENTORY_STATUS.SELL)
                {
                    // 판매
                    boxBtnLabel.text = DB.instance.GetString("STR018");
                    // The sell tab clears description, happy point and production info, so only
                    // the price and button remain. Production widgets are hidden only if the scan
                    // turned them on.
                    desc.text = string.Empty;
                    happyPointLabel.text = string.Empty;

                    happyPointSpr.gameObject.SetActive(false);
                    staticHappyPointLabel.gameObject.SetActive(false);
                    
                    if(proTime.gameObject.activeSelf == true)
                    {
                         proIcon.gameObject.SetActive(false);	
                        proTime.gameObject.SetActive(false);
                    }
                    priceIcon.gameObject.SetActive(true);
                    priceLabel.gameObject.SetActive(true);
                    
                    // 판매할 수 없는 경우
                    if(objTable.SellPrice <= 0)
                    {
                        // A SellPrice of zero or less marks the row unsellable: red text replaces
                        // the price. SelectListItem also refuses to open the button for such a row
                        // in the sell tab.
                        desc.color = Color.red;
                        desc.text = DB.instance.GetString("STR019");
                        priceIcon.gameObject.SetActive(false);
                        priceLabel.gameObject.SetActive(false);
                    }
                }
                
                // Stored so that a later click can recover the slot's INVEN_INFO from the row.
                item.Target.GetComponent<Object_Data>().data = invenInfo;
            }
            else if(invenInfo.CD_type == (int)InvenCategory.CHAR_INFO.CD_PET_ITEM)
            {
                T_Item itemTable = DB.instance.GetT_Item(invenInfo.CD.ToString());
                                 
                strName =  StringManager.instance.GetString(itemTable.DisplayName);
                strIcon     = itemTable.Icon;
                nPrice      = itemTable.SellPrice;
                // nStack is the live count for the key and nMaxStack the table stack size, so 7
                // held with a StackSize of 20 shows "7/20".
                nMaxStack = itemTable.StackSize;
                nStack      = MyPlayerInfo.GetInventoryItem((int)InvenCategory.CHAR_INFO.CD_PET_ITEM, itemTable.KeyIndex).cnt;
                
                if(curSatus == INVENTORY_STATUS.USE)
                {
                    // 사용
                    boxBtnLabel.text = DB.instance.GetString("STR020");
                    priceIcon.gameObject.SetActive(false);
                    priceLabel.gameObject.SetActive(false);
                    desc.text = StringManager.instance.GetString(itemTable.Description);
                    
                    // Egg pieces and eggs replace the generic use text with their own button
                    // texts, STR021 and STR022.
                    if(itemTable.Type == (int)Item.ITEM_TYPE.EGG_PIECE)
                    {
                         boxBtnLabel.text = DB.instance.GetString("STR021");
                    }
                    else if(itemTable.Type == (int)Item.ITEM_TYPE.EGG)
                    {
                         boxBtnLabel.text = DB.instance.GetString("STR022");
                    }
                }
                else if(curSatus == INVENTORY_STATUS.SELL)
                {
                    // 판매
                    priceIcon.gameObject.SetActive(true);
                    priceLabel.gameObject.SetActive(true);
                    boxBtnLabel.text = DB.instance.GetString("STR018");
                    desc.text = string.Empty;
                    
                    // 판매할 수 없는 경우
                    if(itemTable.SellPrice <= 0)
                    {
                        // Same unsellable rule as for objects: a non-positive SellPrice shows red
                        // text and hides the price.
                        desc.color = Color.red;
                        desc.text = DB.instance.GetString("STR019");
                        priceIcon.gameObject.SetActive(false);
                        priceLabel.gameObject.SetActive(false);
                    }
                }
                
                // Item rows never show the happy point mark or its static label, and strHappyPoint
                // is cleared so the text label is empty.
                happyPointSpr.gameObject.SetActive(false);
                staticHappyPointLabel.gameObject.SetActive(false);
                strHappyPoint = string.Empty;
                
               
                WorldUIScript.instance.SetIcon_NGUI(icon,strIcon);
                itemName.text = strName;
                happyPointLabel.text = strHappyPoint;
                priceLabel.text = nPrice.ToString("#,0");
                WorldUIScript.instance.SetIcon_NGUI(priceIcon,MainUIScript_NGUI.instance.GetPriceTypeIcon((int)Item.SALE_PRICETYPE.MONEY));       
                
                // Only stackable items show a count. Unstackable units each have their own slot.
                if(itemTable.StackSize != 1)
                {
                    stackCount.gameObject.SetActive(true);
                    stackCount.text = nStack.ToString() + "/" + nMaxStack.ToString();
                }
                
                item.Target.GetComponent<Object_Data>().data = invenInfo;
            }
            else if(invenInfo.CD_type == (int)InvenCategory.CHAR_INFO.NONE)
            {
                // Empty placeholder: a name text, and no icon, price or happy point.
                itemName.text = DB.instance.GetString("STR025");
                priceIcon.gameObject.SetActive(false);
                priceLabel.gameObject.SetActive(false);
				icon.gameObject.SetActive(false);
                happyPointSpr.gameObject.SetActive(false);
                happyPointLabel.gameObject.SetActive(false);
                
                item.Target.GetComponent<Object_Data>().data = invenInfo;
            }
            else if(invenInfo.CD_type == (int)Item.CD_TYPE.CD_INVEN_LOCK)
            {
                happyPointSpr.gameObject.SetActive(false);
                happyPointLabel.gameObject.SetActive(false);
				
				itemName.text = DB.instance.GetString("STR024");
				WorldUIScript.instance.SetIcon_NGUI(icon,"lock");
                boxBtnLabel.text = DB.instance.GetString("STR023");

                // The extension price depends on InvenExtendCount = InvenMax[0] - 7.
                // SelectListItem charges with the same formula, so the two places must change
                // together.
                int InvenExtendCount = MyPlayerInfo.playerInfo.InvenMax[0] - 7;				
                
                // At 100 slots or more, the row shows "Max" and no price icon.
                if(MyPlayerInfo.playerInfo.InvenMax[0] >= 100)
                {
                    priceIcon.gameObject.SetActive(false);
                    priceLabel.gameObject.SetActive(true);
                    priceLabel.text = "Max";
                }
                else if(InvenExtendCount <= 2)
                {
                    // Extension counts up to 2 cost money: InvenMax 8 gives 1 × 500 = 500, and
                    // InvenMax 9 gives 2 × 500 = 1,000.
                    priceIcon.gameObject.SetActive(true);
                    priceLabel.gameObject.SetActive(true);
                    WorldUIScript.instance.SetIcon_NGUI(priceIcon, MainUIScript_NGUI.instance.GetPriceTypeIcon((int)Item.SALE_PRICETYPE.MONEY));
                    int price = InvenExtendCount * 500;
                    priceLabel.text = price.ToString("#,0");
                }
                else
                {
                    priceIcon.gameObject.SetActive(true);
                    priceLabel.gameObject.SetActive(true);
                    WorldUIScript.instance.SetIcon_NGUI(priceIcon, MainUIScript_NGUI.instance.GetPriceTypeIcon((int)Item.SALE_PRICETYPE.PLATINA));
                    // Higher counts cost platina at count × 10 − 20, capped at 100. InvenMax 10
                    // gives 3 × 10 − 20 = 10, and InvenMax 20 gives 13 × 10 − 20 = 110, shown as
                    // 100.
                    int price = InvenExtendCount * 10 - 20;
                    if(price > 100)
                    {
                        price = 100;
                    }
                    priceLabel.text = price.ToString("#,0");
                }
                
                item.Target.GetComponent<Object_Data>().data = invenInfo;
            }              });
           	
		// The first build repositions the grid and resets the drag panel. Every later build, after
		// a sale, extension or tab change, goes to UpdateCurrentPosition instead.
		if(bInitCheck == false)
		{
			// 초기화
			grid.Reposition();		
			dragPanel.ResetPosition();
			bInitCheck = true;
		}
		else
		{
			dragPanel.UpdateCurrentPosition();	
		}
	}
	
	/// <summary>
	/// Same currency refresh as at the top of ShowInventory, without rebuilding the list.
	/// </summary>
	void UpdateMoney(){
		// 현재 재화 보여줌
		lovelyPoint.text = MyPlayerInfo.playerInfo.frindlyPoint.ToString();
		gameMoney.text = MyPlayerInfo.playerInfo.coin.ToString("#,0");
		cashMeony.text = MyPlayerInfo.playerInfo.cash_money.ToString("#,0");
	}
	
	/// <summary>
	/// AddListItem
	/// </summary>
	void AddListItem(){
		return;
	}
	#endregion
	
	#region Event Method
	/// <summary>
	/// SelectListItem
	/// </summary>
	/// <param name='go'>
	/// Go.
	/// </param>
	/// <description>
	/// 리스트 항목 선택 
	/// </description>
	void SelectListItem(GameObject go){
		// Handles both clicks on a row and clicks on its action button. A row click opens the
		// button and hides the row's labels. A button click restores the labels and runs the
		// action for the slot kind and the current tab.
		UIDragPanelContents dpc;
		INVEN_INFO       invenInfo;
		
		// A row click takes the UIDragPanelContents from the row itself. A button click takes it
		// from the button's parent, so the button must stay a direct child of the row.
		if(go.name.Equals("Button (Item Btn)") == false)
		{
			// lastClickDpc is updated before the lock check, so it changes even for a click that
			// is then ignored.
			dpc = lastClickDpc = go.GetComponent<UIDragPanelContents>();
			invenInfo = (INVEN_INFO)dpc.GetComponent<Object_Data>().data;
		}
		else if(go.name.Equals("Button (Item Btn)") == true)
		{
			dpc = lastClickDpc = go.transform.parent.GetComponent<UIDragPanelContents>();
			invenInfo = (INVEN_INFO)dpc.GetComponent<Object_Data>().data;
		}
		else
		{
			return;
		}

		// While a gift box is opening, every click is ignored after its row has been recorded.
		if(bSelectListItem == true)
			return;

        if (invenInfo == null)
			return;
		
		// The selection is published before any branch runs, so a click that only closes another
		// row's button still updates it.
		MainUIScript_NGUI.instance.SelectInvenInfo = invenInfo;
		MainUIScript_NGUI.instance.SelectItem = invenInfo.CD.ToString();
		
		// 정상적인 박스가 한개일때 초기화
		for(int i=0; i<grid.transform.childCount; i++)
		{
			// If some row's button is open and this click is not on a button, that button closes,
			// its saved labels come back and the click ends. With one button open, a click on
			// another row therefore only closes it, and a second click opens the new one.
			UIDragPanelContents tmpDpc = grid.transform.GetChild(i).GetComponent<UIDragPanelContents>();
			if(tmpDpc != null)
			{				
				UIButton boxBtn = tmpDpc.transform.FindChild("Button (Item Btn)").GetComponent<UIButton>();
				if(boxBtn.gameObject.activeSelf == true && go.name != "Button (Item Btn)")
				{
					boxBtn.gameObject.SetActive(false);
					// hideLabel holds the flags saved when that button opened, which is why only
					// one row's button may be open at a time.
					ShowLabel(tmpDpc);
					return;
				}
			}
		}
		
		// 내용물 없을때는 아래일은 실행하지 않음
		if(invenInfo.CD_type == (int)InvenCategory.CHAR_INFO.NONE)
			return;
		
		// Empty placeholders already returned above for both kinds of click, so they never show a
		// button. Here the button is hidden and the labels restored before the action runs.
		if(go.name == "Button (Item Btn)" ){
			go.SetActive(false);
			ShowLabel(dpc);
			// In the use tab, objects are installed. In the sell tab, only objects with a positive
			// price are sold, one unit per click.
			if(invenInfo.CD_type == (int)InvenCategory.CHAR_INFO.CD_PET_OBJECT)
            {
                T_Object objTable = DB.instance.GetT_Object(invenInfo.CD.ToString());
				
                if (objTable != null)
                {
                    if (curSatus == INVENTORY_STATUS.USE)
                    {
                        ObjectInstall(objTable);
                    }
                    else if (curSatus == INVENTORY_STATUS.SELL && objTable.SellPrice > 0)
                    {
                        SellItem((int)InvenCategory.CHAR_INFO.CD_PET_OBJECT, objTable);
                    }
                }
            }
            else if(invenInfo.CD_type == (int)InvenCategory.CHAR_INFO.CD_PET_ITEM)
			{				
				T_Item itemTable = DB.instance.GetT_Item(invenInfo.CD.ToString());
				
                if (itemTable != null)
                {
                    if (curSatus == INVENTORY_STATUS.USE)
                    {
                        switch (itemTable.Type)
                        {
                        case (int)Item.ITEM_TYPE.EGG_PIECE:
                            // The egg-piece popup shows held over required. With 3 of 5 it turns
                            // red and OK gets an empty function name. With 5 or more it turns
                            // green and OK calls SelectEggPieceOK by name.
                            UISprite itemIcon = eggPiecePanel.transform.FindChild("Sprite (Item Icon)").GetComponent<UISprite>();
                            UILabel itemTitle = eggPiecePanel.transform.FindChild("Label (Item Count)").GetComponent<UILabel>();
                            UIButtonMessage ok = eggPiecePanel.transform.FindChild("Button (OK)").GetComponent<UIButtonMessage>();

                            WorldUIScript.instance.SetIcon_NGUI(itemIcon, itemTable.Icon);
                            itemTitle.text = invenInfo.cnt.ToString() + "/" + itemTable.EggPieceMixCount.ToString();
                            eggPiecePanel.gameObject.SetActive(true);

                            if (itemTable.EggPieceMixCount > invenInfo.cnt)
                            {
                                itemTitle.color = TSColor.red;
                                ok.functionName = string.Empty;
                            }
                            else
                            {
                                itemTitle.color = TSColor.green;
                                ok.functionName = "SelectEggPieceOK";
                            }
                            break;

                        case (int)Item.ITEM_TYPE.EGG:
                            // The egg key and a happy-point hatch price are stored before the
                            // confirm popup opens, because SelectEggHatchOK reads them when the
                            // popup's first button fires.
                            eggKey = int.Parse(itemTable.KeyIndex);
                            nHatchPriceType = (int)Item.SALE_PRICETYPE.HAPPYPOINT;
                            nHatchPrice = itemTable.HatchLovelyPrice;
                            PopupManager.instance.ShowPopup(
                                POPUP.TYPE2,
                                StringManager.instance.GetString("STR022"),
                                StringManager.instance.GetString("STR109"),
                                StringManager.instance.GetString("POPUP_OK"),
                                StringManager.instance.GetString("POPUP_NO"),
                                itemTable.Icon,				// 이미지 파일
                                StringManager.instance.GetString("STR022"),
                                MainUIScript_NGUI.instance.GetPriceTypeIcon((int)Item.SALE_PRICETYPE.HAPPYPOINT),
                                itemTable.HatchLovelyPrice.ToString() // 가격
                                );

                            PopupManager.instance.SelectPopupButton0Event += SelectEggHatchOK;
                            break;

                        case (int)Item.ITEM_TYPE.GIFTBOX:
                            // Selection stays locked until SelectBoxOpen closes the result popup.
                            // The slot is kept for BoxOpenEffCor, which runs after the one-second
                            // effect.
                            bSelectListItem = true;

                            boxInvenInfo = invenInfo;
                            BoxOpenEff();
                            break;

                        case (int)Item.ITEM_TYPE.BALLOON:
                            // Balloon, pet EXP and heart letter items set the pet list's mode and
                            // open that panel. The inventory count is not changed here.
                            MainUIScript_NGUI.instance.curPetListStatus_NGUI = PetListScript_NGUI.PETLIST_STATUS.LEVEL10;
                            UIManagerScript.instance.ShowPanel(UI_PANEL.PETLIST_PANEL, false);
                            break;

                        case (int)Item.ITEM_TYPE.SCARE_CROW_DEPLOY:
                            // Needs at least one deployed object of kind "12999". Without one, a
                            // warning popup shows.
                            if (MyPlayerInfo.GetSameKindDeployCount("12999") < 1)
                            {
                                PopupManager.instance.ShowPopup(
                                    POPUP.TYPE0,
                                    StringManager.instance.GetString("WARNING"),
                                    StringManager.instance.GetString("SCARECROW_NONE")
                                    );
                            }
                            else
                            {
                                // With at least one unit in stock, one is removed and an item-use
                                // quest step is counted. The scarecrow free count is then updated
                                // from the linked skill's Value, and ShinCoinCor offers the
                                // scarecrow panel a second later.
                                if (MyPlayerInfo.GetInventoryItemCnt((int)InvenCategory.CHAR_INFO.CD_PET_ITEM, itemTable.KeyIndex) >= 1)
                                {
                                    GameManager.instance.PlayEffectSound("SE_Item_Box2");

                                    MyPlayerInfo.UpdateInventoryItemCnt((int)InvenCategory.CHAR_INFO.CD_PET_ITEM, itemTable, -1);
                                    MainUIScript_NGUI.instance.CheckQuestProgress((int)Value.QUEST_TYPE.ITEM_USE, int.Parse(itemTable.KeyIndex), 1);

                                    T_Skill skillTable = DB.instance.GetT_Skill(itemTable.Skill.key);
                                    MyPlayerInfo.UpdateScarecrowFreeCnt(5, skillTable.Value);

                                    StartCoroutine("ShinCoinCor");
                                }
                            }
                            break;

                        case (int)Item.ITEM_TYPE.PET_EXP:
                            MainUIScript_NGUI.instance.curPetListStatus_NGUI = PetListScript_NGUI.PETLIST_STATUS.EXPUP;
                            UIManagerScript.instance.ShowPanel(UI_PANEL.PETLIST_PANEL, false);
                            break;

                        case (int)Item.ITEM_TYPE.HEART_LETTER:
                            MainUIScript_NGUI.instance.curPetListStatus_NGUI = PetListScript_NGUI.PETLIST_STATUS.HEART_LETTER;
                            UIManagerScript.instance.ShowPanel(UI_PANEL.PETLIST_PANEL, false);
                            break;

                        default:
                            UseItem(itemTable);
                            break;
                        }
                    }
                    else if (curSatus == INVENTORY_STATUS.SELL && itemTable.SellPrice > 0)
                    {
                        // Unstackable items sell one unit directly. Stackable ones open the
                        // buy/sell panel in sell mode, where a count can be chosen.
                        if (itemTable.StackSize == 1)
                            SellItem((int)InvenCategory.CHAR_INFO.CD_PET_ITEM, itemTable);
                        else
                        {
                            MainUIScript_NGUI.instance.curBuySellStatus_NGUI = ItemBuySellScript_NGUI.BUYSELL_STATUS.SELL;
                            UIManagerScript.instance.ShowPanel(UI_PANEL.ITEMBUYSELL_PANEL, false);
                        }
                    }
                }
			}
			else if(invenInfo.CD_type == (int)Item.CD_TYPE.CD_INVEN_LOCK)
			{
				// 인벤토리 확장
				int InvenExtendCount = MyPlayerInfo.playerInfo.InvenMax[0] - 7;				
                // Uses the same price formula as the lock row's label, and nothing is bought at
                // 100 slots or more.
                if(MyPlayerInfo.playerInfo.InvenMax[0] >= 100)
                {
                    return;
                }           
                else if(InvenExtendCount <= 2)
                {
                    // Money purchase: the cost is deducted, one slot is added locally and the list
                    // is rebuilt straight away.
                    int nPrice =  InvenExtendCount * 500;                    
                    if(MyPlayerInfo.BuyPossible((int)Item.SALE_PRICETYPE.MONEY ,nPrice) == true)
                    {   
                        MyPlayerInfo.UpdateMoneyUsed((int)Item.SALE_PRICETYPE.MONEY , -nPrice, (int)Value.MONEY_USE_LOG.INVEN_UPDATE);  
						
						BtnEffect(1);	
						
                        MyPlayerInfo.AddInventorySlot((int)MyPlayerInfo.INVENTYPE.INVEN, 1);
                        ShowInventory();    
                    }
                    else
                    {
                        PopupManager.instance.LackOfMoneyMsg((int)Item.SALE_PRICETYPE.MONEY);
                    }
                }
                else
                {
                    int nPrice =  InvenExtendCount * 10 - 20;
                    if(nPrice > 100)
                    {
                        nPrice = 100;
                    }
					
                    // The platina purchase goes through UpdateMoney with InvenSlotBuyCallBack, and
                    // the slot is added only when that callback runs.
                    if(MyPlayerInfo.BuyPossible((int)Item.SALE_PRICETYPE.PLATINA ,nPrice) == true)
                    {   	        
                        MyPlayerInfo.UpdateMoney((int)Item.SALE_PRICETYPE.PLATINA , -nPrice, (int)Value.MONEY_USE_LOG.INVEN_UPDATE,0,InvenSlotBuyCallBack);                            
                    }
                    else
                    {
                        PopupManager.instance.LackOfMoneyMsg((int)Item.SALE_PRICETYPE.PLATINA);
                    }
                }
			}
		}	
		else
		{
			// 판매에서 가격이 없는 경우는 보여주지 않음
			if(curSatus == INVENTORY_STATUS.SELL)
			{
				// Row click in the sell tab: rows whose table price is zero or less get no button,
				// which matches their red unsellable drawing. A key missing from the table does
				// not block the button.
				if(invenInfo.CD_type == (int)InvenCategory.CHAR_INFO.CD_PET_OBJECT)
				{
					T_Object objTable = DB.instance.GetT_Object(invenInfo.CD.ToString());
					if(objTable != null && objTable.SellPrice <= 0)
					{
						return;
					}
				}
				else if(invenInfo.CD_type == (int)InvenCategory.CHAR_INFO.CD_PET_ITEM)
				{
					T_Item itemTable = DB.instance.GetT_Item(invenInfo.CD.ToString());
					if(itemTable != null && itemTable.SellPrice <= 0)
					{
						return;	
					}
				}			
			}
			else if(curSatus == INVENTORY_STATUS.USE)
			{
				if(invenInfo.CD_type == (int)InvenCategory.CHAR_INFO.CD_PET_ITEM)
				{
					T_Item itemTable = DB.instance.GetT_Item(invenInfo.CD.ToString());
					
					// In the use tab, EGG_NURSERY items get no button.
					if(itemTable.Type == (int)Item.ITEM_TYPE.EGG_NURSERY)
					{
						return;	
					}
				}
			}
			
			// The row's action button is shown and punched by 0.3 on each axis over 0.5 seconds.
			// HideLabel then saves and hides the row's labels so the button stands alone.
			UIButton useBtn = go.transform.FindChild("Button (Item Btn)").GetComponent<UIButton>();
			useBtn.gameObject.SetActive(true);
			iTween.PunchScale(useBtn.gameObject, Vector3.one * 0.3f, 0.5F);
			
			HideLabel(dpc);
		}		
	}
	
	/// <summary>
	/// Finishes the platina slot purchase started in SelectListItem: it pulses the cash display,
	/// adds one slot and rebuilds the list.
	/// </summary>
	void InvenSlotBuyCallBack(int data)
	{
		BtnEffect(2);	
		
		MyPlayerInfo.AddInventorySlot((int)MyPlayerInfo.INVENTYPE.INVEN, 1);
		ShowInventory();
	}	
	
	/// <summary>
	/// BoxOpenEff
	/// </summary>
	void BoxOpenEff(){
		// The effect prefab is parented to the clicked row's icon, so it moves with that row.
		// BoxOpenEffCor grants the reward afterwards.
		UISprite icon = lastClickDpc.transform.FindChild("Sprite (Item Icon)").GetComponent<UISprite>();
		GameObject OrnObject = (GameObject)GameManager.instance.LoadPrefap("NGUI_Effect/Giftbox_NGUI_EFT_Prefab",icon.transform.position,Quaternion.identity);
		OrnObject.transform.parent = icon.transform;	
		
		GameManager.instance.PlayEffectSound("SE_Item_Box2");
		
		StartCoroutine("BoxOpenEffCor");
	}
	
	/// <summary>
	/// BoxOpenEffCor
	/// </summary>
	/// <returns>
	/// The open effect cor.
	/// </returns>
	IEnumerator BoxOpenEffCor(){
		// Waits one second so the box effect plays before the reward appears.
		yield return new WaitForSeconds(1.0f);
		// 아이템을 획득하고 창에 보여줌 
		T_Item item = DB.instance.GetT_Item(boxInvenInfo.CD.ToString());
		
		if(item != null)
		{
			// The box's skill is applied through AddSkill. A null result means nothing was
			// granted, the box stays in the inventory and no popup shows.
			ItemGroupExResult result = (ItemGroupExResult)MyPlayerInfo.AddSkill(new SKILL_INFO

                {
                    skillCD = item.Skill.key
                }
            );

			// 상자 아이템을 사용 했다면
			if(result != null)
			{
				// One box is removed, and an item-use quest step counted, only once a reward
				// result exists.
				MyPlayerInfo.UpdateInventoryItemCnt((int)InvenCategory.CHAR_INFO.CD_PET_ITEM, item, -1);
				MainUIScript_NGUI.instance.CheckQuestProgress((int)Value.QUEST_TYPE.ITEM_USE, int.Parse(item.KeyIndex), 1);
				
				if(BuildVersion.ISVERSION((int)BuildVersion.BUILDOPTION.DEV_INGAME_LOG))
                {
                    Debug.Log("BoxOpenEffCor() = result.code > " + result.code + " result.cnt > " + result.cnt);
                }
				
				
				// AddItemGroupEx reports whether the reward fits. If it does, the popup shows it
				// by reward type: money rewards pulse the money display (1) and lovely rewards the
				// happy point display (3). An item or object reward whose key is missing from its
				// table shows no popup.
				bool possible = MainUIScript_NGUI.instance.AddItemGroupEx(result);
				
				if(possible)
				{
					switch(result.type)
					{
					case (int)SkillInfo.REWARD_TYPE.EXP:
						SetBoxOpenUI(0,"exp",StringManager.instance.GetString("exp"), result.cnt);
						break;
					case (int)SkillInfo.REWARD_TYPE.GAMEMONEY:
						SetBoxOpenUI(0,MainUIScript_NGUI.instance.GetPriceTypeIcon((int)Item.SALE_PRICETYPE.MONEY),StringManager.instance.GetString("gamemoney"), result.cnt);
						BtnEffect(1);
						break;
					case (int)SkillInfo.REWARD_TYPE.LOVELY:	// 친애의 징표
						SetBoxOpenUI(0,MainUIScript_NGUI.instance.GetPriceTypeIcon((int)Item.SALE_PRICETYPE.HAPPYPOINT),StringManager.instance.GetString("lovely_point"), result.cnt);
						BtnEffect(3);
						break;
					case (int)SkillInfo.REWARD_TYPE.CASHMONEY:
						SetBoxOpenUI(0,MainUIScript_NGUI.instance.GetPriceTypeIcon((int)Item.SALE_PRICETYPE.PLATINA),StringManager.instance.GetString("cashmoney"), result.cnt);
						break;
					case (int)SkillInfo.REWARD_TYPE.STARPOINT:
						SetBoxOpenUI(0,"Star","Star Point", result.cnt);
						break;
					case (int)SkillInfo.REWARD_TYPE.ITEM:
						T_Item tItem = DB.instance.GetT_Item(result.code.ToString());
						if(tItem != null)
						{
							SetBoxOpenUI(1,tItem.Icon, StringManager.instance.GetString(tItem.DisplayName), result.cnt);
						}
						break;
					case (int)SkillInfo.REWARD_TYPE.OBJECT:
						T_Object tObject = DB.instance.GetT_Object(result.code.ToString());
						if(tObject != null)
						{
							SetBoxOpenUI(1,tObject.Icon, StringManager.instance.GetString(tObject.DisplayName), result.cnt);
						}
						break;
					}
				}
				else
				{
					// 인벤 오버플로우시 바로 현금으로 지급
					T_Skill skillTable = DB.instance.GetT_Skill(item.Skill.key);				
					// If the reward does not fit, the box's item group is read and its
					// RewardCount1 field, taken by reflection, is paid as game money instead. A
					// RewardCount1 of 300 adds 300 money and shows it in the popup.
					T_ItemGroupEx itemGroupEx = DB.instance.GetT_ItemGroupEx(skillTable.Value.ToString());

					string rewardCntStr = "RewardCount1";           
	                FieldInfo rewardCntInfo = itemGroupEx.GetType().GetField(rewardCntStr);	
	                int gameMoney = (int)rewardCntInfo.GetValue(itemGroupEx);  
					
					MyPlayerInfo.UpdateMoney((int)Item.SALE_PRICETYPE.MONEY, gameMoney);
					SetBoxOpenUI(0,MainUIScript_NGUI.instance.GetPriceTypeIcon((int)Item.SALE_PRICETYPE.MONEY),StringManager.instance.GetString("STR030"), gameMoney);
					BtnEffect(1);
				}
			}
		}		
		// Waits one more frame, then the coroutine ends.
		yield return null;
	}
	
	/// <summary>
	/// SetBoxOpenUI
	/// </summary>
	/// <param name='type'>
	/// Type.
	/// </param>
	/// <param name='toggleName'>
	/// Toggle name.
	/// </param>
	/// <param name='rewardName'>
	/// Reward name.
	/// </param>
	/// <param name='cnt'>
	/// Cnt.
	/// </param>
	void SetBoxOpenUI(int type, string toggleName, string rewardName, int cnt){
		// Does nothing while the inventory panel is disabled, so a reward that finishes after the
		// panel closes shows no popup. The caller has already granted the reward.
		if(inventoryPanel.enabled == false)
			return;
				
		UILabel titleLabel 					= boxOpenPanel.transform.FindChild("Label (Title)").GetComponent<UILabel>();
		UISprite itemIcon 					= boxOpenPanel.transform.FindChild("Sprite (Item Icon)").GetComponent<UISprite>();
		UISprite priceTypeIcon			= boxOpenPanel.transform.FindChild("Sprite (Item Price Icon)").GetComponent<UISprite>();
		UILabel priceLabel 					= boxOpenPanel.transform.FindChild("Label (Item Price)").GetComponent<UILabel>();
		UILabel itemCount 					= boxOpenPanel.transform.FindChild("Label (Item Count)").GetComponent<UILabel>();
			
		// Type 0 shows a currency icon and "name  + cnt", so rewardName X with cnt 50 reads "X  +
		// 50". Type 1 shows an item icon and "name  cnt" plus the count suffix. Type 2 only
		// retitles the popup and hides its icons, without activating it.
		switch(type)
		{
		case 0:
			boxOpenPanel.gameObject.SetActive(true);
			titleLabel.text = DB.instance.GetString("STR026");			
			itemIcon.gameObject.SetActive(false);		
			itemCount.gameObject.SetActive(false);
			
			priceTypeIcon.gameObject.SetActive(true);
			priceLabel.gameObject.SetActive(true);
			
			WorldUIScript.instance.SetIcon_NGUI(priceTypeIcon,toggleName);
			priceLabel.text = rewardName + "  + " + cnt;
			break;
		case 1:
			boxOpenPanel.gameObject.SetActive(true);
			titleLabel.text = DB.instance.GetString("STR026");
			itemIcon.gameObject.SetActive(true);
			itemCount.gameObject.SetActive(true);
			
			priceTypeIcon.gameObject.SetActive(false);			
			priceLabel.gameObject.SetActive(false);
			
			WorldUIScript.instance.SetIcon_NGUI(itemIcon, toggleName);
			
			itemCount.text = rewardName + "  " + cnt +  StringManager.instance.GetString("MAILBOX_COUNT");
			break;
		case 2:
			titleLabel.text = DB.instance.GetString("STR015");
			itemIcon.gameObject.SetActive(false);
			priceTypeIcon.gameObject.SetActive(false);			
			priceLabel.gameObject.SetActive(false);
			break;
		}
	}
	
	/// <summary>
	/// Closes the reward popup and re-enables row selection, ending the lock set when the gift box
	/// was chosen.
	/// </summary>
	void SelectBoxOpen(){
		bSelectListItem = false;
		boxOpenPanel.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// InvenExtend
	/// </summary>
	public void InvenExtend(){
		// A fixed one-platina slot purchase, separate from the priced lock row. Unlike the lock
		// row's platina path, it adds the slot right after UpdateMoney returns, with no callback.
		if(MyPlayerInfo.BuyPossible((int)Item.SALE_PRICETYPE.PLATINA ,1) == true)
		{ 
			MyPlayerInfo.UpdateMoney((int)Item.SALE_PRICETYPE.PLATINA , -1, (int)Value.MONEY_USE_LOG.INVEN_UPDATE); 	
			BtnEffect(2);	
			
			MyPlayerInfo.AddInventorySlot((int)MyPlayerInfo.INVENTYPE.INVEN, 1);
			ShowInventory();	
		}
		else
		{
			PopupManager.instance.LackOfMoneyMsg((int)Item.SALE_PRICETYPE.PLATINA);
		}
	}	
	
	/// <summary>
	/// UseItem
	/// </summary>
	/// <param name='item'>
	/// Item.
	/// </param>
	void UseItem(T_Item item){
	}
	
	/// <summary>
	/// ObjectInstall
	/// </summary>
	/// <param name='selectObject'>
	/// Selected object.
	/// </param>
	/// <description>
	/// 오브젝트 인테리어
	/// </description>
	void ObjectInstall(T_Object selectObject){
		// CreateObject
		SceneManager.instance.worldManager.CreateObject(selectObject.KeyIndex);
		
		// The inventory count is not changed here. This method only asks the world to create the
		// object by key and opens the install panel in USE mode.
		UIManagerScript.instance.ShowPanel(UI_PANEL.OBJECTINSTALL_PANEL);
		
		MainUIScript_NGUI.instance.objectInstallType = OBJECT_INSTALL_TYPE.USE;
	}
	
	/// <summary>
	/// SelectOK
	/// </summary>
	void SelectOK(){
		// Acts on the row clicked last, and a row whose data is null is ignored.
		if(lastClickDpc.GetComponent<Object_Data>().data == null)
			return;
		
		INVEN_INFO invenInfo = (INVEN_INFO)lastClickDpc.GetComponent<Object_Data>().data;		
		switch(curSatus)
		{
		// 아이템 사용
		case INVENTORY_STATUS.USE:
			T_Item item = DB.instance.GetT_Item(invenInfo.CD.ToString());
			
			if(curSatus == INVENTORY_STATUS.SELL)
			{
				SellItem((int)InvenCategory.CHAR_INFO.CD_PET_ITEM , item);
			}
			break;
		// 아이템 판매
		case INVENTORY_STATUS.SELL:
			// In the sell tab, objects are sold through the object table and every other slot
			// through the item table. If the table entry is missing, nothing is sold.
			if(invenInfo.CD_type == (int)InvenCategory.CHAR_INFO.CD_PET_OBJECT)
			{
				T_Object objTable = DB.instance.GetT_Object(invenInfo.CD.ToString());
				
				if(objTable != null)
				{
					SellItem((int)InvenCategory.CHAR_INFO.CD_PET_OBJECT, objTable);
				}
			}
			else
			{
				T_Item itemTable = DB.instance.GetT_Item(invenInfo.CD.ToString());
				
				if(itemTable != null)
				{
					SellItem((int)InvenCategory.CHAR_INFO.CD_PET_ITEM , itemTable);
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// SellItem
	/// </summary>
	/// <param name='type'>
	/// Type.
	/// </param>
	/// <param name='obj'>
	/// Object.
	/// </param>
	void SellItem(int type, object obj){
		// obj must be a T_Object when type is the pet-object category and a T_Item when it is the
		// pet-item category, or the cast throws. One unit is sold at the table SellPrice, so a
		// price of 150 adds 150 money and removes one unit.
		int nPrice					= 0;
		
		if(type == (int)InvenCategory.CHAR_INFO.CD_PET_OBJECT)
		{
			T_Object objInfo = (T_Object)obj;			
			nPrice = objInfo.SellPrice;
			
			MyPlayerInfo.UpdateMoney((int)Item.SALE_PRICETYPE.MONEY, nPrice);
			BtnEffect(1);			
			
			MyPlayerInfo.UpdateInventoryItemCnt(type, obj, -1);
		}
		else if(type == (int)InvenCategory.CHAR_INFO.CD_PET_ITEM)
		{
			T_Item itemInfo = (T_Item)obj;		
			nPrice = itemInfo.SellPrice;
			
			MyPlayerInfo.UpdateMoney((int)Item.SALE_PRICETYPE.MONEY, nPrice);
			BtnEffect(1);
			
			MyPlayerInfo.UpdateInventoryItemCnt(type, obj, -1);
			// Only item sales advance the item-sell quest; object sales do not.
			MainUIScript_NGUI.instance.CheckQuestProgress((int)Value.QUEST_TYPE.ITEM_SELL, int.Parse(itemInfo.KeyIndex), 1);
		}
		
		// Currency labels are refreshed first, then the list is rebuilt so the sold unit's slot
		// disappears or its stack count drops.
		lovelyPoint.text = MyPlayerInfo.playerInfo.frindlyPoint.ToString();
		gameMoney.text = MyPlayerInfo.playerInfo.coin.ToString("#,0");
		cashMeony.text = MyPlayerInfo.playerInfo.cash_money.ToString("#,0");
		ShowInventory();	
		
		GameManager.instance.PlayEffectSound("SE_UI_Sell");
	}
	
	/// <summary>
	/// Sells a chosen count of one item. A count of 4 at a SellPrice of 25 adds 100 money, removes
	/// 4 units and counts 4 quest steps; the buy/sell panel then closes and the list is rebuilt.
	/// </summary>
	void SellItem_(ITEM_BUY_INFO sellInfo)
	{			
		MyPlayerInfo.UpdateMoney((int)Item.SALE_PRICETYPE.MONEY, sellInfo.item.SellPrice * sellInfo.count);
		BtnEffect(1);
				
		MyPlayerInfo.UpdateInventoryItemCnt((int)InvenCategory.CHAR_INFO.CD_PET_ITEM, sellInfo.item, -sellInfo.count);
		MainUIScript_NGUI.instance.CheckQuestProgress((int)Value.QUEST_TYPE.ITEM_SELL, int.Parse(sellInfo.item.KeyIndex), sellInfo.count);
		
		lovelyPoint.text = MyPlayerInfo.playerInfo.frindlyPoint.ToString();
		gameMoney.text = MyPlayerInfo.playerInfo.coin.ToString("#,0");
		cashMeony.text = MyPlayerInfo.playerInfo.cash_money.ToString("#,0");
		
		UIManagerScript.instance.HidePanel(UI_PANEL.ITEMBUYSELL_PANEL);
		
		GameManager.instance.PlayEffectSound("SE_UI_Sell");
		
		ShowInventory();
	}
	
	/// <summary>
	/// Bound by name to the egg-piece popup's OK only when enough pieces are held. It mixes the
	/// pieces of the row clicked last.
	/// </summary>
	void SelectEggPieceOK(){
		if(lastClickDpc.GetComponent<Object_Data>().data == null)
			return;
		
		INVEN_INFO invenInfo = (INVEN_INFO)lastClickDpc.GetComponent<Object_Data>().data;
		
		MixEggPiece(invenInfo.CD);
		GameManager.instance.PlayEffectSound("SE_Item_Use");
	}
	
	void SelectEggPieceCancel(){
		eggPiecePanel.gameObject.SetActive(false);
	}
	
	void MixEggPiece(int key){
		T_Item item = DB.instance.GetT_Item(key.ToString());

		// AddInventoryItem only checks that the egg fits; EggMixEffCor adds it. When it does not
		// fit, nothing changes and a popup for the item's inventory category shows.
		if(MyPlayerInfo.AddInventoryItem((int)InvenCategory.CHAR_INFO.CD_PET_ITEM, item.Egg.linkT_Item, 1) == true)
		{
			// The piece popup closes and the egg popup opens in a waiting state, with its
			// description, buttons and close hidden. The piece item is stored on the icon's
			// Object_Data for EggMixEffCor to read.
			eggPiecePanel.gameObject.SetActive(false);
			
			UISprite icon = eggPanel.transform.FindChild("Sprite (Item Icon)").GetComponent<UISprite>();
			UILabel title = eggPanel.transform.FindChild("Label (Title)").GetComponent<UILabel>();
			UILabel desc = eggPanel.transform.FindChild("Label (Desc)").GetComponent<UILabel>();
			UIButton ok = eggPanel.transform.FindChild("Button (OK)").GetComponent<UIButton>();
			UIButton cancel = eggPanel.transform.FindChild("Button (Cancel)").GetComponent<UIButton>();
			UIImageButton close = eggPanel.transform.FindChild("Image Button (Close)").GetComponent<UIImageButton>();
				
			WorldUIScript.instance.SetIcon_NGUI(icon,item.Icon);
			eggPanel.gameObject.SetActive(true);
			icon.GetComponent<Object_Data>().data = item;			
			title.text = DB.instance.GetString("STR027");
			desc.gameObject.SetActive(false);
			ok.gameObject.SetActive(false);
			cancel.gameObject.SetActive(false);
			close.gameObject.SetActive(false);
			
			// 보관함에 알 추가
			eggKey = int.Parse(item.Egg.linkT_Item.KeyIndex);

			GameObject OrnObject = (GameObject)GameManager.instance.LoadPrefap("NGUI_Effect/Giftbox_NGUI_EFT_Prefab",icon.transform.position,Quaternion.identity);
			OrnObject.transform.parent = icon.transform;	
		
			// EggMixEffCor runs a second later and makes the inventory changes, so pieces and egg
			// are swapped only after the effect.
			StartCoroutine("EggMixEffCor");
		}
		else
		{		
			if(BuildVersion.ISVERSION((int)BuildVersion.BUILDOPTION.DEV_INGAME_LOG))
            {
                Debug.Log ("INVEN === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
            }
			
			if(item.InvenCategory == (int)Item.ITEM_INVEN_CATEGORY.INVEN)
            {
                PopupManager.instance.ShowPopup(1);
            }
            else if(item.InvenCategory == (int)Item.ITEM_INVEN_CATEGORY.WAREHOUSE)
            {
                PopupManager.instance.ShowPopup(2);
            }
		}				
	}
	
	/// <summary>
	/// Reads the piece item back from the icon, swaps in the egg icon and shows the popup's text
	/// and buttons. It then removes EggPieceMixCount pieces, so 10 held with 5 required leaves 5,
	/// and adds one egg.
	/// </summary>
	IEnumerator EggMixEffCor(){
		yield return new WaitForSeconds(1.0f);
			
		UISprite itemIcon = eggPanel.transform.FindChild("Sprite (Item Icon)").GetComponent<UISprite>();
		UILabel title = eggPanel.transform.FindChild("Label (Title)").GetComponent<UILabel>();
		UILabel desc = eggPanel.transform.FindChild("Label (Desc)").GetComponent<UILabel>();
		UIButton ok = eggPanel.transform.FindChild("Button (OK)").GetComponent<UIButton>();
		UIButton cancel = eggPanel.transform.FindChild("Button (Cancel)").GetComponent<UIButton>();
		UIImageButton close = eggPanel.transform.FindChild("Image Button (Close)").GetComponent<UIImageButton>();
			
		T_Item item = (T_Item)itemIcon.GetComponent<Object_Data>().data;		
		WorldUIScript.instance.SetIcon_NGUI(itemIcon,item.Egg.linkT_Item.Icon);
		desc.gameObject.SetActive(true);
		ok.gameObject.SetActive(true);
		cancel.gameObject.SetActive(true);
		close.gameObject.SetActive(true);
	
		MyPlayerInfo.UpdateInventoryItemCnt((int)InvenCategory.CHAR_INFO.CD_PET_ITEM, item, -item.EggPieceMixCount);
		MainUIScript_NGUI.instance.CheckQuestProgress((int)Value.QUEST_TYPE.ITEM_USE, int.Parse(item.KeyIndex),item.EggPieceMixCount);
			
		MyPlayerInfo.UpdateInventoryItemCnt((int)InvenCategory.CHAR_INFO.CD_PET_ITEM, item.Egg.linkT_Item, 1);
		
		// eggKey now points at the new egg, so SelectEggOK hatches it. SelectItem is set to the
		// egg's key as well.
		eggKey = int.Parse(item.Egg.linkT_Item.KeyIndex);
		MainUIScript_NGUI.instance.SelectItem = eggKey.ToString();
	}
	
	/// <summary>
	/// The hatch confirm popup opens only when the happy point price can be paid now.
	/// SelectEggHatchOK checks affordability again when the popup is confirmed.
	/// </summary>
	void SelectEggOK(){
		T_Item tItem = DB.instance.GetT_Item(eggKey.ToString());
		// 부화비 결정 (행복포인트) 
		if(MyPlayerInfo.BuyPossible((int)Item.SALE_PRICETYPE.HAPPYPOINT, tItem.HatchLovelyPrice) == true)
		{
			eggPanel.gameObject.SetActive(false);
			// 알 올라옴
			nHatchPriceType = (int)Item.SALE_PRICETYPE.HAPPYPOINT;
			nHatchPrice = tItem.HatchLovelyPrice;
			PopupManager.instance.ShowPopup(
				POPUP.TYPE2,
				StringManager.instance.GetString("STR022"),
				StringManager.instance.GetString("STR109"),
				StringManager.instance.GetString("POPUP_OK"),
				StringManager.instance.GetString("POPUP_NO"),
				tItem.Icon,				// 이미지 파일
				StringManager.instance.GetString("STR022"),
					MainUIScript_NGUI.instance.GetPriceTypeIcon((int)Item.SALE_PRICETYPE.HAPPYPOINT),
				tItem.HatchLovelyPrice.ToString() // 가격
				);
			
			PopupManager.instance.SelectPopupButton0Event += SelectEggHatchOK;
		}
		else
		{
			PopupManager.instance.LackOfMoneyMsg((int)Item.SALE_PRICETYPE.HAPPYPOINT);
		}		
	}
	
	void SelectEggCancel(){
		eggPanel.gameObject.SetActive(false);
	}
	
	void SelectEggHatchOK(){
		// When bOnline is false, popup 9 shows and nothing else runs. Otherwise, an affordable
		// hatch still needs a free pet slot. A happy-point shortfall offers a cash retry through
		// SelectEggHatchByCash, and a platina shortfall shows the lack-of-money message.
		if(NetworkManager.instance.bOnline == false)
		{
			PopupManager.instance.ShowPopup(9);
			return;
		}

		if(MyPlayerInfo.BuyPossible(nHatchPriceType, nHatchPrice)== true)
		{
			// 공간이 없다면!
			if(MyPlayerInfo.HavePetSlot() == true)
			{
				// Nothing is charged in this method. EggHatchPingReq sends the request, and on
				// result 0 it opens the effect panel in the mode for the stored price type.
				StartCoroutine("EggHatchPingReq");
				return;
			}
			else
			{
				PopupManager.instance.ShowPopup(3);
				return;
			}
		}
		else if(MyPlayerInfo.BuyPossible(nHatchPriceType, nHatchPrice) == false 
			&& nHatchPriceType == (int)Item.SALE_PRICETYPE.HAPPYPOINT)
		{
			PopupManager.instance.ShowPopup(
				POPUP.TYPE0,
				DB.instance.GetString("STR015"),
				DB.instance.GetString("STR076"),
				DB.instance.GetString("OK")
				);
			PopupManager.instance.SelectPopupButton0Event += SelectEggHatchByCash;
			return;
		}
		else if(MyPlayerInfo.BuyPossible(nHatchPriceType, nHatchPrice) == false 
			&& nHatchPriceType == (int)Item.SALE_PRICETYPE.PLATINA)
		{
			PopupManager.instance.LackOfMoneyMsg((int)Item.SALE_PRICETYPE.PLATINA);
			return;
		}
	}
	
	/// <summary>
	/// Posts the UTF-8 bytes of "{}" with MD5 checksum headers to URL_TABLE.version, then polls
	/// once per frame until the request is done, fails or runs out of time.
	/// </summary>
	IEnumerator EggHatchPingReq(){
		PopupManager.instance.ShowNetWork();
		
		// request
		string message = "{}";
		
		if(BuildVersion.ISVERSION((int)BuildVersion.BUILDOPTION.DEV_INGAME_LOG))
    	{
        	Debug.Log ("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType +" Send : " + message);
    	}
		
        System.Text.Encoding encoding = System.Text.Encoding.UTF8;
        byte[] postDataStream = encoding.GetBytes(message);
		
        WWWManager.instance.SetMD5ChecksumHeaders(postDataStream);
		
		// http header
		WWW www = new WWW(URL_TABLE.version, postDataStream);                      
		
		// fDelayTime adds up frame times while waiting, so the limit is 10 seconds of game time.
		// At 30 frames per second that is about 300 frames.
		float fDelayTime = 0.0f;
		while(!www.isDone && www.error == null && fDelayTime < 10.0f)
        {
            fDelayTime += Time.deltaTime;
            yield return null;
        }        
		
		// Three outcomes: a WWW error marks the network offline, a wait of 10 seconds or more
		// counts as a timeout, and otherwise the body is parsed as CASH_UPDATE_RES.
		if(www.error == null)
		{
			if(fDelayTime < 10.0f)
			{			
				if(BuildVersion.ISVERSION((int)BuildVersion.BUILDOPTION.DEV_INGAME_LOG))
	        	{
	            	Debug.Log ("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + www.text); 
				}
					
				JsonExSerializer.Serializer serializer = new JsonExSerializer.Serializer(typeof(CASH_UPDATE_RES));
				CASH_UPDATE_RES res = (CASH_UPDATE_RES)serializer.Deserialize(www.text);
				
				// The response is parsed before the checksum check. When the check fails, no popup
				// shows and only the network indicator is hidden below.
				if(WWWManager.instance.IsRightResponseMD5ChecksumHeader(www) == true )
				{
					
					// Result 0 opens the effect panel in the hatch mode for the stored price type.
					// Results 1 and 3 show popups 4 and 5, and any other code is only logged.
					if(res.result == 0)	/* OK */
		            {
		                if(nHatchPriceType == (int)Item.SALE_PRICETYPE.HAPPYPOINT)
		                    MainUIScript_NGUI.instance.curEffectPanelStatus_NGUI = EffectPanelScript_NGUI.EFFECTPANEL_STATUS.EGG_HATCH_BY_LOVELYPOINT;
		                else if(nHatchPriceType == (int)Item.SALE_PRICETYPE.PLATINA)
		                    MainUIScript_NGUI.instance.curEffectPanelStatus_NGUI = EffectPanelScript_NGUI.EFFECTPANEL_STATUS.EGG_HATCH_BY_CASHMONEY;
		                
						UIManagerScript.instance.ShowPanel(UI_PANEL.EFFECT_PANEL, false);
		            }
		            else if(res.result == 1)/* CashError */
		            {
		                PopupManager.instance.ShowPopup(4);
		            }
						
		            else if(res.result == 3)/* MaxPetError */
		            {
		                PopupManager.instance.ShowPopup(5);
		            }
		            else
		            {
						if(BuildVersion.ISVERSION((int)BuildVersion.BUILDOPTION.DEV_INGAME_LOG))
	                    {
	                        Debug.Log ("ALRARO === " + "[E]Error : GameServerError[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + res.result);
	                    }					        
		            }					
				}
			}
			else // Error : Time out
			{			
				PopupManager.instance.HideNetWork();
				PopupManager.instance.ShowPopup(6);
				NetworkManager.instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
				
				yield return www;
			}	
			
		}
		else	// WWW Error
		{
			NetworkManager.instance.setOnline(false);
			if(BuildVersion.ISVERSION((int)BuildVersion.BUILDOPTION.DEV_INGAME_LOG))
	        {
	            Debug.Log ("ALRARO === " + "[E]Error : www.error[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " : " + www.error);
			
	            Dictionary<string, string>.Enumerator enumer = www.responseHeaders.GetEnumerator();		
	            for(int i=0; i<www.responseHeaders.Count; i++)
	            {
	                enumer.MoveNext();            
	                Debug.Log("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
	            }
	        }
		}
		
		// Disposal, clearing the timeout flag and hiding the network indicator happen on each path
		// through the coroutine, timeout included.
		www.Dispose();
        www = null;

        NetworkManager.instance.bTimeoutCheck = false;
		PopupManager.instance.HideNetWork();
	}
	
	/// <summary>
	/// Switches the pending hatch to platina at HatchCashPrice and opens the confirm popup again.
	/// Its OK goes back to SelectEggHatchOK, which now checks platina.
	/// </summary>
	void SelectEggHatchByCash(){
		T_Item tItem = DB.instance.GetT_Item(eggKey.ToString());
		
		if(tItem != null)
		{
			nHatchPriceType = (int)Item.SALE_PRICETYPE.PLATINA;
			nHatchPrice = tItem.HatchCashPrice;
					
			PopupManager.instance.ShowPopup(
				POPUP.TYPE2,
				StringManager.instance.GetString("STR022"),
				StringManager.instance.GetString("STR109"),
				StringManager.instance.GetString("POPUP_OK"),
				StringManager.instance.GetString("POPUP_NO"),
				tItem.Icon,				// 이미지 파일
				StringManager.instance.GetString("STR022"),
					MainUIScript_NGUI.instance.GetPriceTypeIcon((int)Item.SALE_PRICETYPE.PLATINA),
				nHatchPrice.ToString() // 가격
				);
			
			PopupManager.instance.SelectPopupButton0Event += SelectEggHatchOK;
		}
	}
	
	/// <summary>
	/// BtnEffect
	/// </summary>
	/// <param name="type">
	/// A <see cref="System.Int32"/>
	/// </param>
	public void BtnEffect(int type){
		// Type 1 pulses the money display, 2 the cash display and 3 the happy point display, each
		// punched to 1.3 on x and y over 1.5 seconds. Any other value only sets nPriceType.
		nPriceType = type;
		
		switch(type)
		{
		case 1:
			iTween.PunchScale(gamemoneyBack.gameObject, new Vector3(1.3f,1.3f,1.0f), 1.5f);
			break;
		case 2:
			iTween.PunchScale(cashmoneyBack.gameObject, new Vector3(1.3f,1.3f,1.0f), 1.5f);
			break;
		case 3:
			iTween.PunchScale(lovelyBack.gameObject, new Vector3(1.3f,1.3f,1.0f), 1.5f);
			break;
		}
	}
	
	/// <summary>
	/// Waits a second after the scarecrow item is used, then asks whether to go to the scarecrow
	/// panel. SelectShinCoin handles the popup's first button.
	/// </summary>
	IEnumerator ShinCoinCor(){
		yield return new WaitForSeconds(1.0f);
		PopupManager.instance.ShowPopup(
				POPUP.TYPE1,
				StringManager.instance.GetString("SCARECROW_TITLE"),
				StringManager.instance.GetString("SHINECOIN_USE_DESC"),
				StringManager.instance.GetString("POPUP_OK"),
				StringManager.instance.GetString("POPUP_NO")
				);
			PopupManager.instance.SelectPopupButton0Event += SelectShinCoin;
	}
	#endregion
	
	#region Common
	/// <summary>
	/// HideLabel
	/// </summary>
	/// <param name='dpc'>
	/// Dpc.
	/// </param>
	void HideLabel(UIDragPanelContents dpc)
	{
		// Clearing first leaves exactly six flags, in the order ShowLabel reads them by index.
		hideLabel.Clear();
		
		UILabel		desc					= dpc.transform.FindChild("Label (Item Desc)").GetComponent<UILabel>();
		hideLabel.Add(desc.gameObject.activeSelf);			desc.gameObject.SetActive(false);
		
		UILabel		happyPointLabel			= dpc.transform.FindChild("Label (Item Happy Point Text)").GetComponent<UILabel>();
		hideLabel.Add(happyPointLabel.gameObject.activeSelf);			happyPointLabel.gameObject.SetActive(false);
		
		UILabel		priceLabel				= dpc.transform.FindChild("Label (Item Price)").GetComponent<UILabel>();
		hideLabel.Add(priceLabel.gameObject.activeSelf);			priceLabel.gameObject.SetActive(false);
		
		UILabel		proTime					= dpc.transform.FindChild("Label (Item Pro Time)").GetComponent<UILabel>();
		hideLabel.Add(proTime.gameObject.activeSelf);			proTime.gameObject.SetActive(false);

		UISprite	priceTypeLabel			= dpc.transform.FindChild("Sprite (Item Price Type)").GetComponent<UISprite>();
		hideLabel.Add(priceTypeLabel.gameObject.activeSelf);			priceTypeLabel.gameObject.SetActive(false);

		UISprite	happyPointSpr			= dpc.transform.FindChild("Sprite (Item Happy Point Mark)").GetComponent<UISprite>();
		hideLabel.Add(happyPointSpr.gameObject.activeSelf);			happyPointSpr.gameObject.SetActive(false);
	}	
	
	/// <summary>
	/// ShowLabel
	/// </summary>
	/// <param name='dpc'>
	/// Dpc.
	/// </param>
	void ShowLabel(UIDragPanelContents dpc)
	{
		// Each widget goes back to the flag saved by the last HideLabel call, so this must follow
		// a HideLabel on the same row. With an empty list, reading hideLabel[0] throws.
		UILabel		desc					= dpc.transform.FindChild("Label (Item Desc)").GetComponent<UILabel>();
		desc.gameObject.SetActive(hideLabel[0]);
		
		UILabel		happyPointLabel			= dpc.transform.FindChild("Label (Item Happy Point Text)").GetComponent<UILabel>();
		happyPointLabel.gameObject.SetActive(hideLabel[1]);
		
		UILabel		priceLabel				= dpc.transform.FindChild("Label (Item Price)").GetComponent<UILabel>();
		priceLabel.gameObject.SetActive(hideLabel[2]);
		
		UILabel		proTime					= dpc.transform.FindChild("Label (Item Pro Time)").GetComponent<UILabel>();
		proTime.gameObject.SetActive(hideLabel[3]);
		
		UISprite	priceTypeLabel			= dpc.transform.FindChild("Sprite (Item Price Type)").GetComponent<UISprite>();
		priceTypeLabel.gameObject.SetActive(hideLabel[4]);
		
		UISprite	happyPointSpr			= dpc.transform.FindChild("Sprite (Item Happy Point Mark)").GetComponent<UISprite>();
		happyPointSpr.gameObject.SetActive(hideLabel[5]);
	}
	
	/// <summary>
	/// SelectShinCoin
	/// </summary>
	void SelectShinCoin(){
		// Closes the inventory, which also resets its tab, before the scarecrow panel opens.
		SelectClose();
		UIManagerScript.instance.ShowPanel(UI_PANEL.SCARECROW_PANEL);
	}
	#endregion
	
	/// <summary>
	/// SelectClose
	/// </summary>
	void SelectClose()
	{
		// The selection lock is cleared and the tab put back to USE, highlight included, before
		// the panel is hidden.
		bSelectListItem = false;
		curSatus = INVENTORY_STATUS.USE;    	
        SetTabBG();
		UIManagerScript.instance.HidePanel(UI_PANEL.INVENTORY_PANEL);
	}
}
