/*
 * Keeps a registry from each UI_PANEL value to a resource path and opens and closes panels by
 * loading prefabs, reactivating cached clones or destroying instances, while activePanel records
 * what is open. ShowPanel adds the panel to activePanel, may lock input, gets or creates its
 * GameObject, then hides parts of the main HUD. HidePanel undoes these steps: it removes the panel
 * from the list, unlocks input, deactivates or destroys the object and restores the HUD. Input
 * locking is a counter, so every LockInput from ShowPanel needs a matching UnLockInput from
 * HidePanel. Start must fill the registry before panels can be shown, and Update closes open
 * panels when a click lands on empty ground.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class UIManagerScript : MonoBehaviour { 
	
	/// <summary>
	/// HaveActivePanel and HaveFullScreenPanel treat any count above this as another panel being
	/// open; with only MAINUI, WORLDUI and POPUP active the count is 3, so both return false.
	/// </summary>
	private const int STATIC_PANEL_COUNT = 3; //MAINUI,WORLDUI,POPUP 
	
	/// <summary>
	/// Cached by the instance getter after the first successful scene search.
	/// </summary>
	private static UIManagerScript s_instance; 
	
	/// <summary>
	/// Set by LockInput; cleared only when inputLockCount drops to zero or by ResetLockInput.
	/// </summary>
	private bool blockInput = false;			// 입력 차단 여부

	/// <summary>
	/// Number of LockInput calls not yet matched by UnLockInput; two locking panels open give 2,
	/// and closing one leaves 1 with input still blocked.
	/// </summary>
	private int inputLockCount = 0;
	
	/// <summary>
	/// Filled once by AddPanel; LoadPanel, ShowPanel and HidePanel do nothing with a panel whose
	/// key is absent here.
	/// </summary>
	private Dictionary<UI_PANEL,string> uiPanel = new Dictionary<UI_PANEL, string>();		// 로드할 UI 저장 배열
	/// <summary>
	/// Kept in opening order; ShowPanel checks for the panel first, so it holds no duplicates when
	/// changed only through this class.
	/// </summary>
	public List<UI_PANEL> activePanel = new List<UI_PANEL>(); 				// 현재 열려있는 UI
	
	/// <summary>
	/// Cache of reusable panel instances, matched by the last path segment plus "(Clone)"; e.g.
	/// "GUI/MarketPanel_NGUI" matches "MarketPanel_NGUI(Clone)".
	/// </summary>
	private List<GameObject> arrPanel = new List<GameObject>();	// 이전에 열었던 UI
	
	/// <summary>
	/// Time.time of the last UI open sound; PlayPanelSound needs a gap of at least one second.
	/// </summary>
	private float soundTouchTime = 0;							// UI오픈 사운드 딜레이 타임
		
	/// <summary>
	/// Deactivated by HidePanel when DESIGN_PANEL closes, if it is assigned.
	/// </summary>
	public GameObject DesignRangeObj;
	
	////////////////////////////////////////////////////////////////////////////////
	// Behavior
	////////////////////////////////////////////////////////////////////////////////
		
	//////////////////////////////////////////////////////////////////////
	// Function: instance
	// Description: static인스턴스 반환함수
	//		
	// Arguments:
	//		- 
	// Returns: 
	//		- 
 	//////////////////////////////////////////////////////////////////////		
	public static UIManagerScript instance {
		// Searches the scene only while no instance is cached, so it keeps searching on every
		// access until one exists; if none is found it returns null.
		get {		
			if(null == s_instance) {
				s_instance = FindObjectOfType(typeof(UIManagerScript)) as UIManagerScript;
				
				if(null == s_instance && BuildVersion.ISVERSION((int)BuildVersion.Type.SHOW_DEBUG_MSG)) {
					Debug.Log("Fail to get UIManagerScript Instance");
				}
			}
			
			return s_instance;
		}
	}
	
	//////////////////////////////////////////////////////////////////////
	// Function: Start
	// Description: 
	//		
	// Arguments:
	//		- 
	// Returns: 
	//		- 
 	//////////////////////////////////////////////////////////////////////
	void Start () 
	{
		// Until this runs uiPanel is empty, so ShowPanel only logs "Not Found" in debug builds.
		AddPanel();
	}
	
	//////////////////////////////////////////////////////////////////////
	// Function: Update
	// Description: 
	//		
	// Arguments:
	//		- 
	// Returns: 
	//		- 
 	//////////////////////////////////////////////////////////////////////
	void Update () 
	{	
		// Runs only on the frame a click starts, outside the friend scene, and only while none of
		// the design, object install, quest or world tutorial panels is open.
		if(InputManager.instance.IsClickDown()) {			
			if(SceneManager.instance.sceneStatus != SCENE_STATUS.FRIEND_SCENE)
			{				
				if(false == IsActivePanel(UI_PANEL.DESIGN_PANEL))
				{
					if(false == IsActivePanel(UI_PANEL.OBJECTINSTALL_PANEL) )
					{	
						if(false == IsActivePanel(UI_PANEL.QUEST_PANEL))
						{
							if(false == IsActivePanel(UI_PANEL.WORLD_TUTORIAL_PANEL))
							{
								GameObject obj = InputManager.instance.GetClickDownObject();
								// A click on nothing, on an object with neither a TileCollider nor
								// a CharacterCollider, or on a tile whose WorldObjectType is 0
								// closes all non-static panels and the menu; a click on a
								// character or on another tile leaves them open.
								if(obj == null) {
									HideAllPanel();
									MainUIScript_NGUI.instance.HideMenuUI();
								}
								else {
									// GetComponent by string returns null when the component is
									// absent, which the checks below rely on.
									TileCollider tile = (TileCollider)obj.GetComponent("TileCollider");
									CharacterCollider character = (CharacterCollider)obj.GetComponent("CharacterCollider");
									
									if(tile == null&&character == null) {
										HideAllPanel();
										MainUIScript_NGUI.instance.HideMenuUI();
									}
									else if(tile != null && tile.tileObject.objectData.WorldObjectType == 0)
									{
										HideAllPanel();
										MainUIScript_NGUI.instance.HideMenuUI();
									}
								}
							}
						}
					}
				}
			}
		}
	}
	
	//////////////////////////////////////////////////////////////////////
	// Function: Reset
	// Description: 
	//		
	// Arguments:
	//		- 
	// Returns: 
	//		- 
 	//////////////////////////////////////////////////////////////////////
	public void Reset() {		
		// Removes cached panels that Unity reports as null, such as destroyed ones; i advances
		// only past kept entries, so [A, null, B] becomes [A, B] with A and B each checked once.
		for(int i = 0; i < arrPanel.Count; ) {
			if(arrPanel[i] != null)
				i++;
			else
				arrPanel.RemoveAt(i);
		}
	}

	//////////////////////////////////////////////////////////////////////
	// Function: AddPanel
	// Description: 
	//		
	// Arguments:
	//		- 
	// Returns: 
	//		- 
 	//////////////////////////////////////////////////////////////////////
	public void AddPanel()
	{
		if(BuildVersion.ISVERSION((int)BuildVersion.Type.SHOW_DEBUG_MSG)){
			TSDebug.LogMemory("BEFORE,UIManagerScript.AddPanel:");
		}
		
		// Dictionary.Add throws on a duplicate key, so AddPanel can run only once per component.
		// The text after the last '/' of each path is the name later matched against clones.
		uiPanel.Add(UI_PANEL.MAINUI_PANEL,        "GUI/MainUIPanel_NGUI");           
		uiPanel.Add(UI_PANEL.WORLDUI_PANEL,       "GUI/WorldUIPanel");               
		uiPanel.Add(UI_PANEL.MARKET_PANEL,        "GUI/MarketPanel_NGUI");            
		uiPanel.Add(UI_PANEL.INVENTORY_PANEL,     "GUI/InventoryPanel_NGUI");         
		uiPanel.Add(UI_PANEL.DESIGN_PANEL,        "GUI/DesignPanel_NGUI");            
		uiPanel.Add(UI_PANEL.WORLDCAMERA_PANEL,   "GUI/WorldCameraPanel_NGUI");       
		uiPanel.Add(UI_PANEL.OPTION_PANEL,        "GUI/OptionPanel_NGUI");            
		uiPanel.Add(UI_PANEL.PETBOOK_PANEL,       "GUI/PetBookPanel_NGUI");           
		// Its clone name is "Object Range(Clone)", spaces included.
		uiPanel.Add(UI_PANEL.OBJECTINSTALL_PANEL, "GUI/Object Range");                
		uiPanel.Add(UI_PANEL.PRODUCTLIST_PANEL,   "GUI/ProductListPanel_NGUI");       
		uiPanel.Add(UI_PANEL.PRODUCTION_PANEL,    "GUI/ProductionPanel_NGUI");        
		uiPanel.Add(UI_PANEL.MIX_PANEL,           "GUI/MixPanelManager_NGUI");         
		uiPanel.Add(UI_PANEL.STORYBOOK_PANEL,     "GUI/StoryBookPanelManager");       
		uiPanel.Add(UI_PANEL.QUEST_PANEL,         "GUI/QuestPanelManager_NGUI");       
		uiPanel.Add(UI_PANEL.WORLDEXTEND_PANEL,   "GUI/WorldExtendPanel_NGUI");       
		uiPanel.Add(UI_PANEL.PATCH_PANEL,		  "Patch/Patch PanelManager");		 
		uiPanel.Add(UI_PANEL.ADVENTURE_PANEL,     "GUI/AdventurePanel_NGUI");         
		uiPanel.Add(UI_PANEL.LANDMARK_PANEL,      "GUI/LandMarkPanelManager_NGUI");    
		uiPanel.Add(UI_PANEL.RANK_PANEL,          "GUI/RankPanel");                  
		uiPanel.Add(UI_PANEL.PETINFO_PANEL,       "GUI/PetInfoPanel_NGUI");            
		uiPanel.Add(UI_PANEL.SCARECROW_PANEL,     "GUI/ScarecrowPanel_NGUI");          
		uiPanel.Add(UI_PANEL.TUTORIAL_PANEL,      "GUI/TutorialPanel_NGUI");          
		uiPanel.Add(UI_PANEL.WORLD_TUTORIAL_PANEL,"GUI/WorldTutorialPanel");           
		uiPanel.Add(UI_PANEL.POCKET_PANEL,        "GUI/PocketPanel_NGUI");			 
		uiPanel.Add(UI_PANEL.INTRO_PANEL,         "GUI/IntroPanel_NGUI");  
		uiPanel.Add(UI_PANEL.COUPON_PANEL,        "GUI/CouponPanelManager_NGUI");      
		uiPanel.Add(UI_PANEL.CREDIT_PANEL,        "GUI/CreditPanel_NGUI");          
		uiPanel.Add(UI_PANEL.ITEMINFO_PANEL,      "GUI/ItemInfoPanel_NGUI");         	
		uiPanel.Add(UI_PANEL.PETLIST_PANEL,       "GUI/PetListPanel_NGUI");           
		uiPanel.Add(UI_PANEL.ITEMBUYSELL_PANEL,   "GUI/ItemBuySellPanel_NGUI");        
		uiPanel.Add(UI_PANEL.EFFECT_PANEL,        "GUI/EffectPanel_NGUI");            
		uiPanel.Add(UI_PANEL.GIFT_PANEL,          "GUI/GiftPanel_NGUI");              
		uiPanel.Add(UI_PANEL.COOPERATION_PANEL,   "GUI/CooperationPanel_NGUI");
		uiPanel.Add(UI_PANEL.FRIENDLIST_COMMON_PANEL, "GUI/FriendListPanel_Common_NGUI");
		uiPanel.Add(UI_PANEL.RAIDLIST_PANEL,      "GUI/RaidListPanel_NGUI");
		uiPanel.Add(UI_PANEL.RAID_PANEL,          "GUI/RaidPanel_NGUI");
		uiPanel.Add(UI_PANEL.WORKINGBOARD_PANEL,  "GUI/WorkingBoardPanel_NGUI");
		uiPanel.Add(UI_PANEL.COMMUNITY_PANEL,     "GUI/CommunityPanel");
		uiPanel.Add(UI_PANEL.FRIENDLIST_PANEL,    "GUI/FriendListPanel_NGUI");
		uiPanel.Add(UI_PANEL.POPUP_PANEL,         "GUI/PopupPanel");         // 가장 위에 보여야되는 팝업이라..
		uiPanel.Add(UI_PANEL.MAILBOX_PANEL,       "GUI/MailBoxPanel_NGUI");
		uiPanel.Add(UI_PANEL.GUESTBOOK_PANEL,     "GUI/GuestBookPanel_NGUI");
		uiPanel.Add(UI_PANEL.UCC_PANEL,           "GUI/UccPanel_NGUI");
		uiPanel.Add(UI_PANEL.ATTENDANCE_PANEL,	  "GUI/AttendancePanel");
		uiPanel.Add(UI_PANEL.NOTICE_PANEL,        "GUI/EventNoticePanel");
		uiPanel.Add(UI_PANEL.UPDATE_NOTICE_PANEL, "GUI/EventUpdateNoticePanel");
		uiPanel.Add(UI_PANEL.FINDFRIENDS_PANEL,   "GUI/FindFriendsPanel_NGUI");
		uiPanel.Add(UI_PANEL.PROFILE_PANEL,       "GUI/ProfilePanel_NGUI");
		uiPanel.Add(UI_PANEL.MAGICBAG_PANEL,      "GUI/MagicBagPanel_NGUI");
		uiPanel.Add(UI_PANEL.MAGICBAG_PROMOTE_PANEL, "GUI/MagicBagPromotePanel_NGUI");
		uiPanel.Add(UI_PANEL.ITEMLIST_PANEL, 	  "GUI/ItemListPanel_NGUI");
		if(BuildVersion.ISVERSION((int)BuildVersion.Type.SHOW_DEBUG_MSG)){
			TSDebug.LogMemory("AFTER,UIManagerScript.AddPanel:");
		}
	}
	
	//////////////////////////////////////////////////////////////////////
	// Function:UnLockInput
	// Description: 
	//		
	// Arguments:
	//		- 
	// Returns: 
	//		- 
 	//////////////////////////////////////////////////////////////////////
	public void UnLockInput()
	{
		// Extra unlocks never leave the count below zero; going from 1 to 0, or from 0 to -1, both
		// clamp to 0 and clear blockInput.
		inputLockCount--;
		if(inputLockCount < 1) {
			inputLockCount = 0;
			blockInput = false;
		}
	}
	
	//////////////////////////////////////////////////////////////////////
	// Function:LockInput
	// Description: 
	//		
	// Arguments:
	//		- 
	// Returns: 
	//		- 
 	//////////////////////////////////////////////////////////////////////
	public void LockInput()
	{
		// Each call adds one lock, so nested panels stay blocked until every one of them is
		// closed.
		blockInput = true;
		inputLockCount++;
	}
	
	public bool IsLockInput()
	{
		return blockInput;
	}
	
	public void ResetLockInput() 
	{
		// Drops all outstanding locks at once; HideAllPanel calls this before closing panels.
		blockInput = false;
		inputLockCount = 0;
	}
	
	//////////////////////////////////////////////////////////////////////
	// Function: LoadPanel
	// Description: 
	//		
	// Arguments:
	//		- 
	// Returns: 
	//		- 
 	//////////////////////////////////////////////////////////////////////
	public void LoadPanel(UI_PANEL panel)
	{
		// Creates or reactivates one of eleven reusable panels without adding it to activePanel or
		// locking input; other registered panels fall past the switch untouched.
		if(BuildVersion.ISVERSION((int)BuildVersion.Type.SHOW_DEBUG_MSG)) {
			TSDebug.LogMemory("BEFORE,UIManagerScript.LoadPanel:" + panel.ToString());
		}

		if(uiPanel.ContainsKey(panel))
		{
			switch(panel)
			{
			case UI_PANEL.MARKET_PANEL:
			case UI_PANEL.INVENTORY_PANEL:
			case UI_PANEL.PETBOOK_PANEL:
			case UI_PANEL.PRODUCTLIST_PANEL:
			case UI_PANEL.PRODUCTION_PANEL:
			case UI_PANEL.MIX_PANEL:
			case UI_PANEL.QUEST_PANEL:
			case UI_PANEL.LANDMARK_PANEL:
			case UI_PANEL.PETINFO_PANEL:
			case UI_PANEL.POCKET_PANEL:
			case UI_PANEL.ITEMINFO_PANEL:
				
				// The last path segment forms the clone name the cache is searched for.
				string[] name = uiPanel[panel].Split('/');
				bool exist = false;
						
				for(int i=0;i<arrPanel.Count;i++)
				{
					GameObject obj = arrPanel[i];
					
					if(obj.name == name[name.Length-1]+"(Clone)")
					{
						// An already cached panel is made active here, so preloading a cached
						// panel also makes it visible.
						obj.SetActive(true);
						exist = true;
						break;
					}
				}
						
				if(exist == false)
				{
					// A new instance goes into arrPanel so later ShowPanel and HidePanel calls can
					// find it.
					GameObject tempPanel = GameManager.instance.LoadPrefap(uiPanel[panel]);
					arrPanel.Add(tempPanel);			
				}
				break;
			}
		}		
		else if(BuildVersion.ISVERSION((int)BuildVersion.Type.SHOW_DEBUG_MSG))
			Debug.Log("Not Found " + panel.ToString () + " Panel");

		if(BuildVersion.ISVERSION((int)BuildVersion.Type.SHOW_DEBUG_MSG)) {
			TSDebug.LogMemory("AFTER,UIManagerScript.LoadPanel:" + panel.ToString());
		}
	}
	
	//////////////////////////////////////////////////////////////////////
	// Function: ShowPanel
	// Description: 
	//		
	// Arguments:
	//		- 
	// Returns: 
	//		- 
 	//////////////////////////////////////////////////////////////////////
	public void ShowPanel(UI_PANEL panel)
	{
		if(BuildVersion.ISVERSION((int)BuildVersion.Type.SHOW_DEBUG_MSG)) {
			TSDebug.LogMemory("BEFORE,UIManagerScript.ShowPanel:" + panel.ToString());
		}

		// Always hides other panels first; use the two-argument form to stack a panel over open
		// ones.
		ShowPanel(panel,true);
		
		if(BuildVersion.ISVERSION((int)BuildVersion.Type.SHOW_DEBUG_MSG)) {
			TSDebug.LogMemory("AFTER,UIManagerScript.ShowPanel:" + panel.ToString());
		}
	}
	
	public void ShowPanel(UI_PANEL panel, bool bHideAllPanel) // 패널을 보이게 한다.
	{
		// HideAllPanel also resets the input lock count to zero before this panel locks again.
		if(bHideAllPanel)
			HideAllPanel();
		
		if(uiPanel.ContainsKey(panel))
		{		
			bool exist = false;
			// A panel already in activePanel makes the method return here, so no sound, loading or
			// HUD changes happen for a second ShowPanel call.
			for(int i=0; i<activePanel.Count; i++)
			{
				if(activePanel[i] == panel)
				{
					exist = true;
					break;
				}
			}
					
			if(exist == false)		
				activePanel.Add(panel);
			else
				return;	
			
			// Rate-limited to one sound per second; its result is ignored here.
			PlayPanelSound();
			
			if(BuildVersion.ISVERSION((int)BuildVersion.Type.WRITE_LOG))
				TSUtil.WriteLog("ShowPanel = " + panel.ToString() + Time.time.ToString());
			
			if(BuildVersion.ISVERSION((int)BuildVersion.Type.SHOW_DEBUG_MSG))
				Debug.Log("ShowPanel = " + panel.ToString() + Time.time.ToString());
				
			// Every panel outside these eleven adds an input lock; HidePanel's unlock switch lists
			// the same eleven, keeping the counter balanced.
			switch(panel)
			{
			case UI_PANEL.MAINUI_PANEL:
			case UI_PANEL.WORLDUI_PANEL:
			case UI_PANEL.DESIGN_PANEL:
			case UI_PANEL.WORLDCAMERA_PANEL:
			case UI_PANEL.OBJECTINSTALL_PANEL:
			case UI_PANEL.PRODUCTLIST_PANEL:
			case UI_PANEL.PRODUCTION_PANEL:
			case UI_PANEL.PETINFO_PANEL:
			case UI_PANEL.TUTORIAL_PANEL:
			case UI_PANEL.WORLD_TUTORIAL_PANEL:
			case UI_PANEL.POPUP_PANEL:
				break;
			default:
				LockInput();
				break;
			}
						
			GameObject tempPanel;

			// The patch panel is instantiated straight from ResourcesLoad and is never cached in
			// arrPanel.
			if(panel == UI_PANEL.PATCH_PANEL) {
				tempPanel = Instantiate(GameManager.instance.ResourcesLoad(uiPanel[panel])) as GameObject;
			}
			else
			{
				// Cached panels are reactivated and their "<name> Controller" object gets a "Show"
				// message; a first load only instantiates and caches, with no Show message sent.
				switch(panel)
				{
				case UI_PANEL.MARKET_PANEL:
				case UI_PANEL.INVENTORY_PANEL:
				case UI_PANEL.PETBOOK_PANEL:
				case UI_PANEL.PRODUCTLIST_PANEL:
				case UI_PANEL.PRODUCTION_PANEL:
				case UI_PANEL.QUEST_PANEL:
				case UI_PANEL.LANDMARK_PANEL:
				case UI_PANEL.PETINFO_PANEL:
				case UI_PANEL.POCKET_PANEL:
				case UI_PANEL.ITEMINFO_PANEL:
					string[] name = uiPanel[panel].Split('/');
					bool loaded = false;
					
					for(int i=0;i<arrPanel.Count;i++)
					{
						GameObject obj = arrPanel[i];
						
						if(obj.name == name[name.Length-1]+"(Clone)")
						{
							obj.SetActive(true);
							GameObject panelController = GameObject.Find(name[name.Length-1]+" Controller");
							if(panelController != null) {
								panelController.SendMessage("Show");
							}
							loaded = true;
							break;
						}
					}
					
					if(loaded == false)
					{
						tempPanel = GameManager.instance.LoadPrefap(uiPanel[panel]);
						arrPanel.Add(tempPanel);		
					}
					break;
				// Same reuse steps as the group above, for the mix panel.
				case UI_PANEL.MIX_PANEL:
					string[] name2 = uiPanel[panel].Split('/');
					bool exist2 = false;

					// As in the group above, only the matching cached panel is set active.
					for(int i=0;i<arrPanel.Count;i++)
					{
						GameObject obj = arrPanel[i];
						if(obj.name == name2[name2.Length-1]+"(Clone)")
						{
							obj.SetActive(true);
							GameObject temp = GameObject.Find(name2[name2.Length-1] + " Controller");
							if(temp != null) {
								temp.SendMessage("Show");
							}
							exist2 = true;
							break;
						}
					}
					
					if(exist2 == false)
					{
						tempPanel = GameManager.instance.LoadPrefap(uiPanel[panel]);
						arrPanel.Add(tempPanel);		
					}
					break;
				case UI_PANEL.MAINUI_PANEL:
				case UI_PANEL.WORLDUI_PANEL:
				// All other panels get a fresh instance on each show; HidePanel destroys these on
				// close.
				default:
					tempPanel = GameManager.instance.LoadPrefap(uiPanel[panel]);
					break;
				}
			}
				
			// Entering object install mode shows the grid and hides the menu buttons, world icons,
			// Android UI panel and characters; design mode hides the same HUD parts but leaves the
			// grid and characters alone.
			switch(panel)
			{
			case UI_PANEL.MAINUI_PANEL:
			case UI_PANEL.WORLDUI_PANEL:
				break;
			case UI_PANEL.MARKET_PANEL:
				break;
			case UI_PANEL.INVENTORY_PANEL:
				break;
			case UI_PANEL.OBJECTINSTALL_PANEL:
				SceneManager.instance.worldManager.grid.ShowGrid();
				MainUIScript_NGUI.instance.HideMenuButtonPanel();
				WorldUIScript.instance.HideIcon();
				AndroidManager.Instance.uipanel.gameObject.SetActive(false);
				SceneManager.instance.characterManager.CharacterHide(true);
				break;
			case UI_PANEL.DESIGN_PANEL:
				MainUIScript_NGUI.instance.HideMenuButtonPanel();
				WorldUIScript.instance.HideIcon();
				AndroidManager.Instance.uipanel.gameObject.SetActive(false);
				break;
			case UI_PANEL.OPTION_PANEL:
			case UI_PANEL.FRIENDLIST_PANEL:
			case UI_PANEL.MAILBOX_PANEL:
			case UI_PANEL.GUESTBOOK_PANEL:
			case UI_PANEL.UCC_PANEL:
			case UI_PANEL.NOTICE_PANEL:
			case UI_PANEL.UPDATE_NOTICE_PANEL:
			case UI_PANEL.FINDFRIENDS_PANEL:
			case UI_PANEL.PROFILE_PANEL:
			case UI_PANEL.ATTENDANCE_PANEL:
				MainUIScript_NGUI.instance.HideMenuButtonPanel();
				break;
			case UI_PANEL.POPUP_PANEL:
				break;
			}
			
		}
		else if(BuildVersion.ISVERSION((int)BuildVersion.Type.SHOW_DEBUG_MSG))
			Debug.Log("Not Found " + panel.ToString () + " Panel");

		// Runs for every call that gets past the duplicate check, including panels missing from
		// uiPanel.
		if(false == SceneManager.instance.worldManager.buildingTileRoot.activeSelf) {
			MainUIScript_NGUI.instance.SelectPetFind();
		}
		
		// The menu UI is closed whichever panel was asked for.
		MainUIScript_NGUI.instance.HideMenuUI();

		// Window-style panels hide the info and menu button panels; the two tutorial panels also
		// hide world icons.
		switch(panel)
		{
		case UI_PANEL.MARKET_PANEL:
		case UI_PANEL.INVENTORY_PANEL:
		case UI_PANEL.OPTION_PANEL:
		case UI_PANEL.PETBOOK_PANEL:
		case UI_PANEL.MIX_PANEL:
		case UI_PANEL.STORYBOOK_PANEL:
		case UI_PANEL.QUEST_PANEL:
		case UI_PANEL.WORLDEXTEND_PANEL:
		case UI_PANEL.ADVENTURE_PANEL:
		case UI_PANEL.LANDMARK_PANEL:
		case UI_PANEL.SCARECROW_PANEL:
		case UI_PANEL.POCKET_PANEL:
		case UI_PANEL.INTRO_PANEL:
		case UI_PANEL.RAID_PANEL:
		case UI_PANEL.FRIENDLIST_PANEL:
		case UI_PANEL.MAILBOX_PANEL:
		case UI_PANEL.GUESTBOOK_PANEL:
		case UI_PANEL.UCC_PANEL:
		case UI_PANEL.NOTICE_PANEL:
		case UI_PANEL.UPDATE_NOTICE_PANEL:
		case UI_PANEL.FINDFRIENDS_PANEL:
		case UI_PANEL.PROFILE_PANEL:
		case UI_PANEL.ATTENDANCE_PANEL:
			MainUIScript_NGUI.instance.HideInfoPanel();
			MainUIScript_NGUI.instance.HideMenuButtonPanel();
			break;
		case UI_PANEL.TUTORIAL_PANEL:
		case UI_PANEL.WORLD_TUTORIAL_PANEL:
			WorldUIScript.instance.HideIcon();
			MainUIScript_NGUI.instance.HideInfoPanel();
			MainUIScript_NGUI.instance.HideMenuButtonPanel();
			break;
		}
		
		// Characters are hidden for these five panels; HidePanel shows them again for the same
		// five.
		switch(panel)
		{
			case UI_PANEL.MARKET_PANEL:
			case UI_PANEL.INVENTORY_PANEL:
			case UI_PANEL.PETBOOK_PANEL:
			case UI_PANEL.POCKET_PANEL:
			case UI_PANEL.FRIENDLIST_PANEL:
			SceneManager.instance.characterManager.CharacterHide(true);
			break;
		}
	}
	
	//////////////////////////////////////////////////////////////////////
	// Function: HidePanel
	// Description: 
	//		
	// Arguments:
	//		- 	
	// Returns: 
	//		- 
 	//////////////////////////////////////////////////////////////////////
	public void HidePanel(UI_PANEL panel)// 패널을 숨긴다.
	{
		// Unlike ShowPanel, this does not return early for a panel that is not in activePanel.
		if(BuildVersion.ISVERSION((int)BuildVersion.Type.WRITE_LOG))
			TSUtil.WriteLog("HidePanel = " + panel.ToString() + Time.time.ToString());
		
		if(BuildVersion.ISVERSION((int)BuildVersion.Type.SHOW_DEBUG_MSG))
			Debug.Log("HidePanel = " + panel.ToString() + Time.time.ToString());
		
		if(uiPanel.ContainsKey(panel)) {
			// The panel stops being tracked even when no matching object is found below.
			activePanel.Remove(panel);
			
			string name    	  = uiPanel[panel];		
			string[] tempName = name.Split('/');
			// GameObject.Find returns only active objects, so for an already deactivated cached
			// panel obj is null and the unlock, deactivate and Hide steps are all skipped.
			GameObject obj    = GameObject.Find(tempName[tempName.Length-1] + "(Clone)");
	
			if(obj != null) {
				switch(panel)
				{
					case UI_PANEL.MAINUI_PANEL:
					case UI_PANEL.WORLDUI_PANEL:
					case UI_PANEL.DESIGN_PANEL:
					case UI_PANEL.WORLDCAMERA_PANEL:
					case UI_PANEL.OBJECTINSTALL_PANEL:
					case UI_PANEL.PRODUCTLIST_PANEL:
					case UI_PANEL.PRODUCTION_PANEL:
					case UI_PANEL.PETINFO_PANEL:
					case UI_PANEL.TUTORIAL_PANEL:
					case UI_PANEL.WORLD_TUTORIAL_PANEL:
					case UI_PANEL.POPUP_PANEL:
						break;
					// Releases the lock ShowPanel took for the same set of panels.
					default:
						UnLockInput();
						break;
				}	
				// These cached panels are only deactivated, so the next ShowPanel finds and
				// reactivates them.
				switch(panel)
				{
				case UI_PANEL.INVENTORY_PANEL:
				case UI_PANEL.PETBOOK_PANEL:
				case UI_PANEL.PRODUCTLIST_PANEL:
				case UI_PANEL.PRODUCTION_PANEL:
				case UI_PANEL.LANDMARK_PANEL:
				case UI_PANEL.POCKET_PANEL:
					obj.SetActive(false);
					break;
				case UI_PANEL.PETINFO_PANEL:
					obj.SetActive(false);
					break;
				case UI_PANEL.MARKET_PANEL:
					// The market additionally hides the Android progress bar before deactivating.
					AndroidManager.Instance.hideProgressBar();
					obj.SetActive(false);
					break;
				// The quest panel object is kept active and its controller receives "Hide"; the
				// object is neither deactivated nor destroyed.
				case UI_PANEL.QUEST_PANEL:
					for(int i=0;i<arrPanel.Count;i++)
					{
						GameObject tempObj = arrPanel[i];
						
						if(tempObj.name == tempName[tempName.Length-1] + "(Clone)")
						{
							tempObj.SetActive(true);
							GameObject panelController = GameObject.Find(tempName[tempName.Length-1]+" Controller");
							if(panelController != null) {
								panelController.SendMessage("Hide");
							}
							break;
						}
					}
					break;
				// These panels stay in arrPanel and active; only their controller receives "Hide".
				case UI_PANEL.MIX_PANEL:
				case UI_PANEL.ITEMINFO_PANEL:
					for(int i=0;i<arrPanel.Count;i++)
					{
						GameObject tempObj = arrPanel[i];
						
						if(tempObj.name == tempName[tempName.Length-1] + "(Clone)")
						{
							GameObject panelController = GameObject.Find(tempName[tempName.Length-1]+" Controller");
							if(panelController != null) {
								panelController.SendMessage("Hide");
							}
							break;
						}
					}
					break;
				// Non-cached panels are destroyed, so ShowPanel re-instantiates them next time.
				default:
					Destroy(obj);
					break;
				}	
			}
		}
		
		// PlayPanelSound runs first and returns true only if the sound played; the GC collect
		// follows only then and only for panels IsFullScreenPanel reports true, e.g. closing
		// OPTION_PANEL two seconds after the last sound collects, while closing DESIGN_PANEL does
		// not.
		if(PlayPanelSound() && IsFullScreenPanel(panel))
			SceneManager.instance.timerManager.SystemGCCollect();
		
		// Restores the HUD parts ShowPanel hid, per panel.
		switch(panel)
		{
		case UI_PANEL.MAINUI_PANEL:
		case UI_PANEL.WORLDUI_PANEL:
			break;
		case UI_PANEL.COMMUNITY_PANEL:
		case UI_PANEL.NOTICE_PANEL:
		case UI_PANEL.UPDATE_NOTICE_PANEL:
		case UI_PANEL.FINDFRIENDS_PANEL:
		case UI_PANEL.ATTENDANCE_PANEL:
			break;
		case UI_PANEL.OBJECTINSTALL_PANEL:
			// Leaving install mode cancels the pending tile and hides the grid before the menu,
			// icons, Android panel and characters come back.
			SceneManager.instance.worldManager.CancelTile();
			SceneManager.instance.worldManager.grid.HideGrid();
			MainUIScript_NGUI.instance.ShowMenuButtonPanel();
			WorldUIScript.instance.ShowIcon();
			AndroidManager.Instance.uipanel.gameObject.SetActive(true);
			SceneManager.instance.characterManager.CharacterHide(false);
			break;
		case UI_PANEL.DESIGN_PANEL:
			// Goes through the static instance; Unity's bool conversion is false for an unassigned
			// or destroyed object.
			if(instance.DesignRangeObj){ 
				instance.DesignRangeObj.SetActive(false); 
			}
			MainUIScript_NGUI.instance.ShowMenuButtonPanel();
			SceneManager.instance.worldManager.DesignModeCancel();
			SceneManager.instance.worldManager.grid.HideGrid();
			// World icons come back only while the building tile root is active.
			if(SceneManager.instance.worldManager.buildingTileRoot.activeSelf)
				WorldUIScript.instance.ShowIcon();
			AndroidManager.Instance.uipanel.gameObject.SetActive(true);
			break;
		case UI_PANEL.MARKET_PANEL:
		case UI_PANEL.INVENTORY_PANEL:
		case UI_PANEL.OPTION_PANEL:
		case UI_PANEL.PETBOOK_PANEL:
		case UI_PANEL.MIX_PANEL:
		case UI_PANEL.STORYBOOK_PANEL:
		case UI_PANEL.WORLDEXTEND_PANEL:
		case UI_PANEL.ADVENTURE_PANEL:
		case UI_PANEL.LANDMARK_PANEL:
		case UI_PANEL.SCARECROW_PANEL:
		case UI_PANEL.POCKET_PANEL:
		case UI_PANEL.RAID_PANEL:
		case UI_PANEL.FRIENDLIST_PANEL:
		case UI_PANEL.MAILBOX_PANEL:
		case UI_PANEL.GUESTBOOK_PANEL:
		case UI_PANEL.UCC_PANEL:
		case UI_PANEL.PROFILE_PANEL:
			// The info and menu buttons stay hidden while the friend list is still open; when the
			// friend list itself closes it was already removed above, so they are restored.
			if(!IsActivePanel(UI_PANEL.FRIENDLIST_PANEL)) {
				MainUIScript_NGUI.instance.ShowInfoPanel();
				MainUIScript_NGUI.instance.ShowMenuButtonPanel();
			}
			break;
		case UI_PANEL.QUEST_PANEL:
			// In tutorial mode the quest panel closes without bringing the HUD back.
			if(!TUTORIAL_TABLE.IsTutorialMode()) {
				
				MainUIScript_NGUI.instance.ShowInfoPanel();
				MainUIScript_NGUI.instance.ShowMenuButtonPanel();		
				MainUIScript_NGUI.instance.ShowQuestPanel();
			}
			break;
		case UI_PANEL.TUTORIAL_PANEL:
		case UI_PANEL.WORLD_TUTORIAL_PANEL:
			if(!TUTORIAL_TABLE.IsTutorialMode()) {
				WorldUIScript.instance.ShowIcon();
				MainUIScript_NGUI.instance.ShowInfoPanel();
				MainUIScript_NGUI.instance.ShowMenuButtonPanel();		
			}
			break;
		}
		
		// Shows characters again for the same five panels ShowPanel hid them for.
		switch(panel)
		{
			case UI_PANEL.MARKET_PANEL:
			case UI_PANEL.INVENTORY_PANEL:
			case UI_PANEL.PETBOOK_PANEL:
			case UI_PANEL.POCKET_PANEL:
			case UI_PANEL.FRIENDLIST_PANEL:
			SceneManager.instance.characterManager.CharacterHide(false);
			break;
		}
		
		if(BuildVersion.ISVERSION((int)BuildVersion.Type.SHOW_DEBUG_MSG)) {
			TSDebug.LogMemory("AFTER,UIManagerScript.HidePanel:" + panel.ToString());
		}

	}
		
	//////////////////////////////////////////////////////////////////////
	// Function: HideAllPanel
	// Description: 
	//		
	// Arguments:
	//		- 
	// Returns: 
	//		- 
 	//////////////////////////////////////////////////////////////////////	
	public void HideAllPanel()
	{
		// Clearing locks first means the UnLockInput calls made by HidePanel only clamp at zero.
		ResetLockInput();
		
		// MAIN, WORLD, POPUP and TUTORIAL panels are kept. HidePanel normally removes
		// activePanel[i], so i stays put; if the entry is still there, i advances to avoid looping
		// forever. E.g. [MAINUI, MARKET, OPTION]: skip 0, hide MARKET at 1, hide OPTION at 1,
		// leaving [MAINUI].
		for(int i=0; i<activePanel.Count; ) {			
			UI_PANEL panel = activePanel[i];
			
			if(panel == UI_PANEL.MAINUI_PANEL ||
				panel == UI_PANEL.WORLDUI_PANEL || 
				panel == UI_PANEL.POPUP_PANEL ||
				panel == UI_PANEL.TUTORIAL_PANEL) {				
				
				i++;
				continue;
			}
			
			HidePanel(panel);
			
			if(i < activePanel.Count && activePanel[i] == panel)
				i++;
		}
	}
	
	/// <summary>
	/// Linear scan of the open panels; false when the list is empty.
	/// </summary>
	public bool IsActivePanel(UI_PANEL panel)
	{	
		for(int i=0; i<activePanel.Count; i++)
			if(activePanel[i] == panel)
				return true;
		
		return false;
	}
	
	public bool HaveActivePanel()
	{
		// True when more than three panels are open, whichever they are.
		return activePanel.Count > STATIC_PANEL_COUNT ? true:false;
	}
	
	public bool HaveFullScreenPanel()
	{
		// Any of these six open panels forces false; otherwise the same count test as
		// HaveActivePanel.
		for(int i=0; i<activePanel.Count; i++)
			if(activePanel[i] == UI_PANEL.PRODUCTLIST_PANEL || activePanel[i] == UI_PANEL.DESIGN_PANEL || activePanel[i] == UI_PANEL.OBJECTINSTALL_PANEL || 
			   activePanel[i] == UI_PANEL.PRODUCTION_PANEL || activePanel[i] == UI_PANEL.PETINFO_PANEL || activePanel[i] == UI_PANEL.WORLD_TUTORIAL_PANEL) 
				return false;
				
		return activePanel.Count > STATIC_PANEL_COUNT ? true:false;
	}
	
	public bool IsFullScreenPanel(UI_PANEL panel)
	{
		// The same six panels give false; every other value, including unregistered ones, gives
		// true.
		if(panel == UI_PANEL.PRODUCTLIST_PANEL || panel == UI_PANEL.DESIGN_PANEL || panel == UI_PANEL.OBJECTINSTALL_PANEL || 
		   panel == UI_PANEL.PRODUCTION_PANEL || panel == UI_PANEL.PETINFO_PANEL  || panel == UI_PANEL.WORLD_TUTORIAL_PANEL)
			return false;
		
		return true;
	}
	
	//////////////////////////////////////////////////////////////////////
	// Function: PlayPanelSound
	// Description: 
	// Arguments:
	//		- 
	// Returns: 
	//		- 
 	//////////////////////////////////////////////////////////////////////	
	private bool PlayPanelSound()
	{
		// Skips playback within one second of the last sound; with the last sound at 10.0, a call
		// at 10.6 returns false and a call at 11.2 plays and records 11.2. Because soundTouchTime
		// starts at 0, calls in the first second of play time stay silent.
		if(soundTouchTime + 1 > Time.time)
			return false;

		// No sound while loading; soundTouchTime is left unchanged, so the next call can play at
		// once.
		if(LoadingManager.instance.isLoading())
			return false;
		
		// Only a sound that actually plays resets the one-second window.
		soundTouchTime = Time.time;
		GameManager.instance.PlayEffectSound("SE_UI_Open");
				
		return true;
	}
	
	public void LevelUp()
	{
		// Started by name, so it can be stopped with StopCoroutine("LevelUpCor").
		StartCoroutine("LevelUpCor");
	}
	
	IEnumerator LevelUpCor()
	{
		// Creates the level-up panel, then waits two frames before the quest checks run.
		GameObject levelUp = GameManager.instance.LoadPrefap("GUI/LevelupPanel_NGUI");
		
		yield return null;
		
		yield return null;

		// Quest checks run only after the two-frame wait, once the level-up panel has gone through
		// two frames.
		MainUIScript_NGUI.instance.CheckQuestStart(1);
		MainUIScript_NGUI.instance.AddQuestCharacter();
	}
}
