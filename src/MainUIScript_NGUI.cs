/*
 * Drives the main game HUD and also holds most quest bookkeeping for the player. Start builds the
 * static parts: the default profile picture, localized menu labels and four reusable quest slots.
 * The HUD shows three groups of widgets (info panels, menu buttons, friend buttons), which fade
 * together through 0.5-second alpha tweens. The first element's panel alpha in each group is read
 * as that group's visibility flag. Quest state lives in MyPlayerInfo.quest: CheckQuestStart adds
 * quests from the quest table, and CheckQuestProgress advances their counters and then always
 * calls CheckQuestComplete. CheckQuestComplete changes statuses and calls ShowQuestPanel, which
 * either opens the quest panel or refreshes the slot list through ShowQuestList. Other callers
 * reach the component through the static instance property, which finds it once and caches it.
 */
using System.Collections;
using UnityEngine;
using System.Text;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using AssemblyCSharp;

/// <summary>
/// Used as a single scene object; other scripts reach it through the static instance property,
/// which finds it once with FindObjectOfType and caches it.
/// </summary>
public class MainUIScript_NGUI : MonoBehaviour 
{
	#region System Variable
	/// <summary>
	/// Number of quest slots that InitQuestList creates once and ShowQuestList reuses;
	/// ShowQuestList's own stop test (scrollCount &gt; 3) matches a value of 4, so both must change
	/// together.
	/// </summary>
	private const int MAX_QUEST_LIST_ITEM = 4;
	#endregion
	
	#region Members
	
	//Instance
	static MainUIScript_NGUI s_instance= null;
	
	//Other
	public UIPanel mainUIPanel;
	/// <summary>
	/// Faded together by MainInfoAlpha; element 0 must carry a UIPanel, because its alpha is read
	/// as the visibility flag by HideInfoPanel, ShowInfoPanel and ShowQuestList.
	/// </summary>
	public GameObject[] mainInfo;
	/// <summary>
	/// ShowFriendInfo reads children by index: 0 holds FriendInvite, 1 GuestBook, 2 Home and
	/// WorldMap, 4 Raid, so the inspector order of this array matters.
	/// </summary>
	public GameObject[] friendButton;
	/// <summary>
	/// Element 0 needs a UIPanel whose alpha is the menu group's visibility flag, and element 2
	/// must contain the "Game Menu Panel" child that InitGameMenuPanel searches.
	/// </summary>
	public GameObject[] menuButton;
	public GameObject gameMenuPanel;
	public UIButton gameMenuLeftBtn;
	public UIButton gameMenuRightBtn;
	public UIButton marketButton;
	
	/// <summary>
	/// Shown and hidden together with whichever point mark SetActivePointMark1 or
	/// SetActivePointMark2 turns on.
	/// </summary>
	public UIPanel tutorialPointPanel;
	/// <summary>
	/// Pulses its alpha every frame in Update while its component is enabled;
	/// SetPointMarkWorldToScreenPosition places it over a world position.
	/// </summary>
	public UISprite pointMark1;
	public UISprite pointMark2;
	
	public UILabel userName;
	public UILabel userLevel;
	public UISprite expMark;
	public UISlider expBar;
	public GameObject raidPoint;
	public UISprite raidMark;
	public UILabel raidText;
	public UILabel userExp;
	public UISprite petPointMark;
	public UILabel petPointText;
	public UISprite decoPointMark;
	public UILabel decoPointText;
	public UISprite landMarkPointMark;
	public UILabel landMarkPointText;
	public UISprite gamemoneyMark;
	public UILabel gamemoneyText;
	public UISprite cashmoneyMark;
	public UILabel cashmoneyText;
	public UISprite lovelyPointMark;
	public UILabel lovelyPoint;
	public GameObject lovelyTime;
	public UITexture profileImage;
	public UIButton specialMarket;
	/// <summary>
	/// Cached in Start from the profile texture and overwritten once DefaultImageDownloadCor
	/// finishes; ReSetProfileImage puts this texture back before scene reloads.
	/// </summary>
	private Texture defaultImage;
	
	public GameObject questScrollList;
	public GameObject UIGrid;
	/// <summary>
	/// InitQuestList writes indexes 0 to MAX_QUEST_LIST_ITEM - 1, so the array must hold at least
	/// that many entries when Start runs.
	/// </summary>
	public GameObject[] questListItem = new GameObject[MAX_QUEST_LIST_ITEM];
	public GameObject questIconContainer;
	/// <summary>
	/// Set by ShowQuestList to the number of slots filled; it is only assigned when at least one
	/// quest is listed, so after an empty pass it keeps the previous count.
	/// </summary>
	public int iScrollIndex;

	public GameObject offlineBtn;
	
	public UIViewport viewPort;
	
	public GameObject tipBtn;
	public GameObject btnEff;

	public UIInput cheatTextField;
	
	// Status
	bool bShowMenuPanel;

	public GameObject inventoryPanel;
	
	public Camera mCamera;

	/// <summary>
	/// The Select* properties hold selection context for other panels; SelectQuest, for example, is
	/// written just before QUEST_PANEL is shown, and SelectSeq is read in InfoBtnMoveCompletion to
	/// find a character.
	/// </summary>
	protected object selectData;
	public object SelectData {
		get { return selectData; }
		set { selectData = value; }
	}
	protected int selectSeq;
	public int SelectSeq {
		get { return selectSeq; }
		set { selectSeq = value; }
	}
	
	protected int selectQuest;
	public int SelectQuest {
		get { return selectQuest; }
		set { selectQuest = value; }
	}
	
	protected string selectSector;
	public string SelectSector {
		get { return selectSector; }
		set { selectSector = value; }
	}
	
	protected string selectItem;
	public string SelectItem {
		get { return selectItem; }
		set { selectItem = value; }
	}
	
	protected INVEN_INFO selectInvenInfo;
	public INVEN_INFO SelectInvenInfo {
		get { return selectInvenInfo; }
		set { selectInvenInfo = value; }
	}
	
	protected FRIEND_INFO selectFriendInfo;
	public FRIEND_INFO SelectFriendInfo {
		get { return selectFriendInfo; }
		set { selectFriendInfo = value; }
	}
	
	/// <summary>
	/// Start records time from Time.time and reads hideTime from game float data.
	/// </summary>
	public bool hideUI;
	public float time;
	public float hideTime;
	
	/// <summary>
	/// Chooses which HUD icon InfoBtnMove clones; GAMEMONEY, CASHMONEY, FRIEND, EXP and INVENTORY
	/// each have a clone case there.
	/// </summary>
	public enum INFO_BUTTON
	{
		GAMEMONEY,
		CASHMONEY,
		FRIEND,
		HAPPY,
		EXP,
		INVENTORY,
		RAID,
	}
	
	//Button State
	public OBJECT_INSTALL_TYPE objectInstallType = OBJECT_INSTALL_TYPE.INIT;
	
	/// <summary>
	/// Last known status of other NGUI panels, kept here so they can restore their state when
	/// reopened.
	/// </summary>
	public PetListScript_NGUI.PETLIST_STATUS curPetListStatus_NGUI = PetListScript_NGUI.PETLIST_STATUS.INIT;
	public ItemBuySellScript_NGUI.BUYSELL_STATUS curBuySellStatus_NGUI = ItemBuySellScript_NGUI.BUYSELL_STATUS.INIT;
	public ProductListScript_NGUI.PRODUCTLIST_STATUS curProductListStatus_NGUI = ProductListScript_NGUI.PRODUCTLIST_STATUS.INIT;
	public EffectPanelScript_NGUI.EFFECTPANEL_STATUS curEffectPanelStatus_NGUI = EffectPanelScript_NGUI.EFFECTPANEL_STATUS.INIT;
	public FriendList_CommonScript_NGUI.FRIENDLIST_COM_STATUS curFriendListComStatus = FriendList_CommonScript_NGUI.FRIENDLIST_COM_STATUS.INIT;
	public FriendListScript_NGUI.FRIENDLIST_SORT_TYPE curFriendListSortType_NGUI;
	
	//Scroll Position
	public float productScroolPos = 0.0f;
	/// <summary>
	/// Remembered scroll offsets so the product and mix lists reopen where they were left.
	/// </summary>
	public float mixScroolPos = 0.0f;
	/// <summary>
	/// Set to true by VisitFriend and to false by SelectFriHome, marking whether the next load is a
	/// friend map.
	/// </summary>
	public bool bChangeMapFriend = false;

	//Friend List Cache Data
	public int iFriendListCurrentPage;
	/// <summary>
	/// Cached friend list page and scroll offset, kept here so the friend list can reopen at the
	/// same place.
	/// </summary>
	public float fFriendListScorllPosition = 0.0f;
	
	// 친구에게 daily 1번만 보상준다.
	public int iRandomFriendRequestLimitCnt;
	
	//Market Category
	public MarketScript_NGUI.MARKET_CATEGORY curMarketCategory_NGUI = MarketScript_NGUI.MARKET_CATEGORY.HOT;
	
	//pet Book
	public PetBookScript_NGUI.PETBOOK_CATEGORY curPetBookCategory_NGUI = PetBookScript_NGUI.PETBOOK_CATEGORY.ALL;
	
	/// <summary>
	/// Scene objects for the cooperation and scarecrow entries; Start hides Scarecrow.
	/// </summary>
	public GameObject Cooperation;
	public GameObject Scarecrow;

	/// <summary>
	/// Queue of icon clones launched by InfoBtnMove; InfoBtnMoveCompletion always destroys element
	/// 0, which holds when tweens finish in launch order, as they all last one second.
	/// </summary>
	List<GameObject> moveBtn = new List<GameObject>();
	#endregion
	
	#region Properties
	
	/// <summary>
	/// Looks the component up only while the cache is null; Unity's overloaded null test also
	/// treats a destroyed component as null, so a new scene instance is found again.
	/// </summary>
	public static MainUIScript_NGUI instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance =  FindObjectOfType(typeof(MainUIScript_NGUI)) as MainUIScript_NGUI;
				
				if (s_instance == null && BuildVersion.ISVERSION(256))
					Debug.Log("Fail to get MainUIScript_NGUI Instance");
			}
			
			return s_instance;
		}
	}
	
	#endregion

	/// <summary>
	/// Sets up the HUD once; InitQuestList must run here before anything calls ShowQuestList, which
	/// indexes questListItem.
	/// </summary>
	void Start()
	{
		// The raid counter stays hidden until the player reaches the level stored as
		// RAID_OPEN_LEVEL; ShowMyInfo and ShowFriendInfo re-evaluate this later.
		if( MyPlayerInfo.playerInfo.lvl < DataEnum.GetInt(T_GAMEINTDATA.RAID_OPEN_LEVEL) )
		{
			raidPoint.SetActive( false );
		}
		
		Scarecrow.SetActive(false);
		
		// Only when no texture is assigned in the scene is the bundled default picture loaded:
		// SetPicture downloads it into profileImage, and DefaultImageDownload separately fills the
		// defaultImage cache.
		if(profileImage.mainTexture == null)
		{
			string url = string.Empty;
			
			if(Application.platform == RuntimePlatform.Android)
			{
				// On Android the streaming assets sit inside the APK, so a jar:file URL with the
				// "!/assets" path is needed; iOS keeps them under Data/Raw, and other platforms
				// under StreamingAssets.
				url = "jar:file://" + Application.dataPath + "!/assets/picture_defaultImage.png";
			}
			else if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				url = "file://" + Application.dataPath + "/Raw/picture_defaultImage.png";
			}
			else
			{
				url = "file://" + Application.dataPath + "/StreamingAssets/picture_defaultImage.png";
			}
			
			SetPicture(url);
			DefaultImageDownload(url);
		}
		
		// Both downloads above are asynchronous, so at this point the cache may still be null;
		// DefaultImageDownloadCor replaces it once the file is read.
		defaultImage = profileImage.mainTexture;
		
		// The cheat input is kept only when BuildVersion.ISVERSION(16) is true; otherwise its
		// object is destroyed, and OnCheatSubmit cannot be reached from it.
		if(BuildVersion.ISVERSION(16))
			cheatTextField.enabled = true;
		else
		{
			cheatTextField.enabled = false;
			Destroy(cheatTextField.gameObject);
		}
		
		tipBtn.gameObject.SetActive(false);
		time = Time.time;
		// hideTime is read from game data; time is the start reference taken just above.
		hideTime = DataEnum.GetFloat(T_GAMEFLOATDATA.UI_HIDETIME);
		// Rescales the main panel for the current screen resolution, using z 2800.
		GameManager.ConvertUIResolutionNGUI(mainUIPanel, Variable.GetVector3(0, 0, 2800));
		
		// Label localization, quest slot creation, then the friend buttons faded out, since the
		// player's own map is the default.
		InitGameMenuPanel();
		InitQuestList();
		FriendButtonAlpha(0);
		
		viewPort = Camera.main.GetComponent<UIViewport> ();
	}
 
	
	/// <summary>
	/// Finds each menu label by its exact hierarchy name under menuButton[2]; renaming any of these
	/// objects in the scene makes FindChild return null and this method throw.
	/// </summary>
	public void InitGameMenuPanel()
	{
		Transform gameMenuPanel_NGUI = menuButton[2].transform.FindChild("Game Menu Panel");
		
		UILabel DesignMenuLabel 	= gameMenuPanel_NGUI.FindChild("Design").FindChild("Label").GetComponent<UILabel>();
		UILabel InventoryMenuLabel 	= gameMenuPanel_NGUI.FindChild("Inventory").FindChild("Label").GetComponent<UILabel>();
		UILabel MarketMenuLabel 	= gameMenuPanel_NGUI.FindChild("Market").FindChild("Label").GetComponent<UILabel>();
		UILabel OptionMenuLabel 	= gameMenuPanel_NGUI.FindChild("Option").FindChild("Label").GetComponent<UILabel>();
		UILabel PetBookMenuLabel 	= gameMenuPanel_NGUI.FindChild("Pet Book").FindChild("Label").GetComponent<UILabel>();
		UILabel PocketMenuLabel 	= gameMenuPanel_NGUI.FindChild("Pocket").FindChild("Label").GetComponent<UILabel>();

		DesignMenuLabel.text 		= StringManager.instance.GetString("MAINUI_STR2");
		InventoryMenuLabel.text 	= StringManager.instance.GetString("STR087");
		MarketMenuLabel.text 		= StringManager.instance.GetString("MAINUI_STR1");
		OptionMenuLabel.text 		= StringManager.instance.GetString("OptionTitle");
		PetBookMenuLabel.text 		= StringManager.instance.GetString("STR089");
		PocketMenuLabel.text 		= StringManager.instance.GetString("STR088");
	}
	
	/// <summary>
	/// Instantiates the quest slot prefab under the grid; each slot's UIButtonMessage targets this
	/// object, so clicks reach SelectQuestList, which reads the slot name that ShowQuestList sets
	/// to the quest key.
	/// </summary>
	void InitQuestList()
	{
		for(int i = 0; i < MAX_QUEST_LIST_ITEM; i++)
		{
			questListItem[i] = NGUITools.AddChild(this.UIGrid, questIconContainer);
			// z 5 keeps every slot at one depth; the grid's Reposition call later sets x and y.
			questListItem[i].transform.localPosition = Variable.GetVector3(0.0f, 0.0f, 5.0f);
			
			questListItem[i].GetComponent<UIButtonMessage>().target = gameObject;
			questListItem[i].SetActive(false);
		}
	}
	
	public void HideMainUI()
	{
		HideInfoPanel();
		HideMenuButtonPanel();
	}
	
	/// <summary>
	/// Acts only while the info group is at least partly visible, and also hides the tooltip.
	/// </summary>
	public void HideInfoPanel()
	{
		if(mainInfo[0].GetComponent<UIPanel>().alpha > 0)
		{
			HideTooltip ();

			tipBtn.SetActive(false);
			// Started by name so that ShowInfoPanel can cancel a pending hide with
			// StopCoroutine("CorHideInfoPanel").
			StartCoroutine("CorHideInfoPanel");
		}
	}
	
	public void HideMenuButtonPanel()
	{
		// Started by name so that ShowMenuButtonPanel can cancel it before it fades anything.
		StartCoroutine("CorHideMenuButtonPanel");
	}
	
	IEnumerator CorHideMenuButtonPanel()
	{
		// The zero wait defers the fade by a frame, which leaves a window in which a show request
		// can stop the coroutine.
		yield return new WaitForSeconds (0);

		MenuButtonAlpha(0);
	}

	IEnumerator CorHideInfoPanel() 
	{
		yield return new WaitForSeconds (0);	

		MainInfoAlpha(0);
		// The quest list fades with the info panels so both disappear together.
		TweenAlpha.Begin(questScrollList.gameObject, 0.5f, 0);
	}
	
	public void HideMenuUI()
	{
		HideTooltip();
		HideGameMenu();
	}
	
	public void HideTooltip()
	{
		tipBtn.gameObject.SetActive(false);
	}
	
	public void ShowGameMenu()
	{
		// Closes every other panel before opening the left-side game menu.
		UIManagerScript.instance.HideAllPanel();
		bShowMenuPanel = true;
		// Looks the button up by scene name each call; the object must exist and be active, since
		// GameObject.Find skips inactive objects.
		GameObject.Find("Game Menu Left Button").GetComponent<GameMenuLeft>().MenuLeftButton(bShowMenuPanel);
	}
	
	public void HideGameMenu()
	{
		bShowMenuPanel = false;
		GameObject.Find("Game Menu Left Button").GetComponent<GameMenuLeft>().MenuLeftButton(bShowMenuPanel);
	}
	
	/// <summary>
	/// Toggles the world's building layer and keeps the world icons in step with the new
	/// visibility.
	/// </summary>
	public void SelectPetFind()
	{
		SceneManager.instance.worldManager.ToggleShowWorldBuilding();
		
		if(SceneManager.instance.worldManager.buildingTileRoot.activeSelf)
			WorldUIScript.instance.ShowIcon ();
		else 
			WorldUIScript.instance.HideIcon ();
	}
	
	public void ShowMenuButtonPanel()
	{
		// Menu buttons are never shown on a friend's map or in the intro scene.
		if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE || SceneManager.instance.sceneStatus == SCENE_STATUS.INTRO_SCENE)
			return;

		// Any alpha below 1, including one partway through a fade-out, starts a fade-in; a fully
		// visible group instead cancels a pending hide.
		if(menuButton[0].GetComponent<UIPanel>().alpha < 1)
		{
			MenuButtonAlpha(1.0f);
		}
		else
		{
			StopCoroutine("CorHideMenuButtonPanel");
		}
	}
	
	/// <summary>
	/// Fades the info group and quest list in, or cancels a pending hide; does nothing in the intro
	/// scene.
	/// </summary>
	public void ShowInfoPanel()
	{
		if (BuildVersion.ISVERSION (256))
			Debug.Log ("ALRARO:QXR " + Time.frameCount + " " + StackTraceUtility.ExtractStackTrace ());

		if(SceneManager.instance.sceneStatus == SCENE_STATUS.INTRO_SCENE)
			return;
		
		if(mainInfo[0].GetComponent<UIPanel>().alpha < 1)
		{
			ShowInfoPanel_NGUI ();

			// Repositions the grid after the fade-in starts so that slots enabled while the list
			// was hidden are laid out again.
			UIGrid.GetComponent<UIGrid> ().Reposition ();
		}
		else
		{
			StopCoroutine("CorHideInfoPanel");
		}
	}
	
	/// <summary>
	/// Decides whether a quest should open its panel by itself or only appear in the slot list. It
	/// needs the "intro" PlayerPrefs key, is skipped on a friend's map, and is skipped while the
	/// quest panel is already open.
	/// </summary>
	public void ShowQuestPanel()
	{
		if(!PlayerPrefs.HasKey("intro"))
			return;

		if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE)
			return;
		
		if(UIManagerScript.instance.IsActivePanel(UI_PANEL.QUEST_PANEL))
			return;
		
		// The loop walks the quests in dictionary order and stops at the first one that opens the
		// panel, so which quest wins depends on insertion order.
		Dictionary<int, QUEST_INFO>.Enumerator quest = MyPlayerInfo.quest.GetEnumerator();
		for(int i = 0; i < MyPlayerInfo.quest.Count; i++)
		{
			quest.MoveNext();
			
			T_Quest questInfo = DB.instance.GetT_Quest(quest.Current.Value.questCD.ToString());
			if(quest.Current.Value.questStatus == (int)QUEST_STATUS.PROGRESS_READY)
			{
				// A ready quest opens the panel right away when it belongs to a tutorial or has
				// Type 3; any other ready quest only refreshes the slot list.
				if(questInfo.Tutorial != 0 || questInfo.Type == 3)
				{
					SelectQuest = quest.Current.Value.questCD;
					UIManagerScript.instance.ShowPanel(UI_PANEL.QUEST_PANEL);
					break;
				}
				else
				{
					ShowQuestList();
				}
			}
			else if(quest.Current.Value.questStatus == (int)QUEST_STATUS.PROGRESS)
			{
				// Quests in progress never open the panel here; only non-tutorial ones refresh the
				// list.
				if(questInfo.Tutorial == 0)
				{
					ShowQuestList();
				}
			}
			else if(quest.Current.Value.questStatus == (int)QUEST_STATUS.COMPLETE)
			{
				// A completed tutorial quest opens the panel to be finished; a completed
				// non-tutorial quest only refreshes the list, so ShowQuestList can run several
				// times in one pass.
				if(questInfo.Tutorial != 0)
				{
					SelectQuest = quest.Current.Value.questCD;
					UIManagerScript.instance.ShowPanel(UI_PANEL.QUEST_PANEL);
					break;
				}
				else
				{
					ShowQuestList();
				}
			}
		}
	}
	
	/// <summary>
	/// Waits one second and then opens the given quest; questCD must be a boxed int, since the
	/// unboxing cast throws for any other type.
	/// </summary>
	private IEnumerator ShowQuestCompletePanel(object questCD) 
	{
		yield return new WaitForSeconds (1);

		SelectQuest = (int)questCD;
		UIManagerScript.instance.ShowPanel(UI_PANEL.QUEST_PANEL);
	}

	public void CheckQuestStart(int type)
	{
		CheckQuestStart(type, 0);
	}

	/// <summary>
	/// Adds new quests from the quest table. The type argument selects which StartType rows may
	/// start, and data is matched against StartKey for types 3 to 5. Type 8 does nothing.
	/// </summary>
	public void CheckQuestStart(int type, int data)
	{
		switch(type)
		{
		case 1:
		{
			// AddQuest changes the player's quest dictionary, not T_QuestDictionary, so this
			// enumeration remains valid while quests are added.
			Dictionary<string, T_Quest>.Enumerator quest = DB.instance.T_QuestDictionary.GetEnumerator();
			
			for(int i=0; i<DB.instance.T_QuestDictionary.Count; i++) 
			{
				quest.MoveNext();
				
				T_Quest questInfo = quest.Current.Value;
				// KeyIndex must be a numeric string; int.Parse throws FormatException otherwise.
				if(!MyPlayerInfo.HaveQuest(int.Parse(questInfo.KeyIndex)))
				{
					if(!IsValidQuestLevel(questInfo))
						continue;

					// StartType 1 rows start as soon as they are absent and within the level
					// range: a quest character is spawned and the quest begins in START status.
					if(questInfo.StartType == 1) 
					{
						SceneManager.instance.characterManager.AddQuestCharacter(int.Parse(questInfo.KeyIndex));
						MyPlayerInfo.AddQuest(new QUEST_INFO(questInfo){questStatus = (int)QUEST_STATUS.START});
					}
					else if(questInfo.StartType == 2 && MyPlayerInfo.IsCompleteQuest(questInfo.StartKey)) 
					{
						if(questInfo.StartQuestKey2 != 0 && !MyPlayerInfo.IsCompleteQuest(questInfo.StartQuestKey2))
							continue;

						// Type 3 rows start in START status with a quest character; others keep
						// the status set by the QUEST_INFO constructor and get no character.
						if(questInfo.Type == 3)
						{
							SceneManager.instance.characterManager.AddQuestCharacter(int.Parse(questInfo.KeyIndex));
							MyPlayerInfo.AddQuest(new QUEST_INFO(questInfo){questStatus = (int)QUEST_STATUS.START});
						}
						else
						{
							QUEST_INFO info = new QUEST_INFO(questInfo);
							MyPlayerInfo.AddQuest(info);
						}
					}
				}
			}
			
			// Type 1 refreshes quest display after the scan; type 2 below does not.
			ShowQuestPanel();
			break;
		}
		// Handles StartType 2 (prerequisite complete) and StartType 7 (prerequisite in progress);
		// the StartQuestKey2 gate is checked before either is matched.
		case 2:
			{
				Dictionary<string, T_Quest>.Enumerator quest = DB.instance.T_QuestDictionary.GetEnumerator();
				
				for(int i=0; i<DB.instance.T_QuestDictionary.Count; i++) 
				{
					quest.MoveNext();
					
					T_Quest questInfo = quest.Current.Value;
					if(MyPlayerInfo.HaveQuest(int.Parse(questInfo.KeyIndex)))
						continue;

					if(!IsValidQuestLevel(questInfo))
						continue;
					
					if(questInfo.StartQuestKey2 != 0 && !MyPlayerInfo.IsCompleteQuest(questInfo.StartQuestKey2))
						continue;
					
					if(questInfo.StartType == 2 && MyPlayerInfo.IsCompleteQuest(questInfo.StartKey)) 
					{
						if(questInfo.Type == 3)
						{
							SceneManager.instance.characterManager.AddQuestCharacter(int.Parse(questInfo.KeyIndex));
							MyPlayerInfo.AddQuest(new QUEST_INFO(questInfo){questStatus = (int)QUEST_STATUS.START});
						}
						else
						{
							QUEST_INFO info = new QUEST_INFO(questInfo);
							MyPlayerInfo.AddQuest(info);
						}
					}
					else if(questInfo.StartType == 7 && MyPlayerInfo.IsProgressingQuest(questInfo.StartKey)) 
					{
						if(questInfo.Type == 3)
						{
							SceneManager.instance.characterManager.AddQuestCharacter(int.Parse(questInfo.KeyIndex));
							MyPlayerInfo.AddQuest(new QUEST_INFO(questInfo){questStatus = (int)QUEST_STATUS.START});
						}
						else
						{
							QUEST_INFO info = new QUEST_INFO(questInfo);
							MyPlayerInfo.AddQuest(info);
						}
					}
				}
				
				break;
			}
		// Types 3, 4 and 5 share one shape: rows with Type 1 are skipped, and a row starts when
		// its StartType equals the case and its StartKey equals data.
		case 3:
			{
				Dictionary<string, T_Quest>.Enumerator quest = DB.instance.T_QuestDictionary.GetEnumerator();
				
				for(int i=0; i<DB.instance.T_QuestDictionary.Count; i++) 
				{
					quest.MoveNext();
					
					T_Quest questInfo = quest.Current.Value;
					if(questInfo.Type == 1)
						continue;
					
					if(!IsValidQuestLevel(questInfo))
						continue;
					
					if(!MyPlayerInfo.HaveQuest(int.Parse(questInfo.KeyIndex)) && questInfo.StartType == 3 && data == questInfo.StartKey) 
					{
						SceneManager.instance.characterManager.AddQuestCharacter(int.Parse(questInfo.KeyIndex));
						MyPlayerInfo.AddQuest(new QUEST_INFO(questInfo){questStatus = (int)QUEST_STATUS.START});
					}
				}
				
				ShowQuestPanel();
				break;
			}
		case 4:
			{
				Dictionary<string, T_Quest>.Enumerator quest = DB.instance.T_QuestDictionary.GetEnumerator();
				
				for(int i=0; i<DB.instance.T_QuestDictionary.Count; i++) 
				{
					quest.MoveNext();
					
					T_Quest questInfo = quest.Current.Value;
					if(questInfo.Type == 1)
						continue;
					
					if(!IsValidQuestLevel(questInfo))
						continue;
					
					if(!MyPlayerInfo.HaveQuest(int.Parse(questInfo.KeyIndex)) && questInfo.StartType == 4 && data == questInfo.StartKey) 
					{
						SceneManager.instance.characterManager.AddQuestCharacter(int.Parse(questInfo.KeyIndex));
						MyPlayerInfo.AddQuest(new QUEST_INFO(questInfo){questStatus = (int)QUEST_STATUS.START});
					}
				}
				
				ShowQuestPanel();
				break;
			}
		case 5:
			{
				Dictionary<string, T_Quest>.Enumerator quest = DB.instance.T_QuestDictionary.GetEnumerator();
				
				for(int i=0; i<DB.instance.T_QuestDictionary.Count; i++) 
				{
					quest.MoveNext();
					
					T_Quest questInfo = quest.Current.Value;
					if(questInfo.Type == 1)
						continue;
					
					if(!IsValidQuestLevel(questInfo))
						continue;
					
					if(!MyPlayerInfo.HaveQuest(int.Parse(questInfo.KeyIndex)) && questInfo.StartType == 5 && data == questInfo.StartKey)
					{
						SceneManager.instance.characterManager.AddQuestCharacter(int.Parse(questInfo.KeyIndex));
						MyPlayerInfo.AddQuest(new QUEST_INFO(questInfo){questStatus = (int)QUEST_STATUS.START});
					}
				}
				
				ShowQuestPanel();
				break;
			}
		// StartType 6 rows start without any key comparison, as long as the quest is absent and
		// within the level range.
		case 6:
			{
				Dictionary<string, T_Quest>.Enumerator quest = DB.instance.T_QuestDictionary.GetEnumerator();
				
				for(int i=0; i<DB.instance.T_QuestDictionary.Count; i++) 
				{
					quest.MoveNext();
					
					T_Quest questInfo = quest.Current.Value;
					if(questInfo.Type == 1)
						continue;
					
					if(!IsValidQuestLevel(questInfo))
						continue;
					
					if(!MyPlayerInfo.HaveQuest(int.Parse(questInfo.KeyIndex)) && questInfo.StartType == 6) 
					{
						SceneManager.instance.characterManager.AddQuestCharacter(int.Parse(questInfo.KeyIndex));
						MyPlayerInfo.AddQuest(new QUEST_INFO(questInfo){questStatus = (int)QUEST_STATUS.START});
					}
				}
				
				ShowQuestPanel();
				break;
			}
		// StartType 7 only: the row is started while its StartKey quest is in progress; the level
		// and StartQuestKey2 checks come after that match.
		case 7:
			{
				Dictionary<string, T_Quest>.Enumerator quest = DB.instance.T_QuestDictionary.GetEnumerator();
				
				for(int i=0; i<DB.instance.T_QuestDictionary.Count; i++) 
				{
					quest.MoveNext();
					
					T_Quest questInfo = quest.Current.Value;
					if(!MyPlayerInfo.HaveQuest(int.Parse(questInfo.KeyIndex)) && questInfo.StartType == 7 && MyPlayerInfo.IsProgressingQuest(questInfo.StartKey)) 
					{
						if(!IsValidQuestLevel(questInfo))
							continue;

						if(questInfo.StartQuestKey2 != 0 && !MyPlayerInfo.IsCompleteQuest(questInfo.StartQuestKey2))
							continue;
						
						if(questInfo.Type == 3)
						{
							SceneManager.instance.characterManager.AddQuestCharacter(int.Parse(questInfo.KeyIndex));
							MyPlayerInfo.AddQuest(new QUEST_INFO(questInfo){questStatus = (int)QUEST_STATUS.START});
						}
						else
						{
							QUEST_INFO info = new QUEST_INFO(questInfo);
							MyPlayerInfo.AddQuest(info);
						}
					}
				}
				
				break;
			}
		case 8:
			break;
		}
	}
	
	/// <summary>
	/// Ends timed quests that have run past their limit. LimitTime is multiplied by 60 before it is
	/// compared with seconds elapsed since issue_DT; for example, LimitTime 30 issued at 1000 ends
	/// at any time after 2800.
	/// </summary>
	public void CheckQuestTimeOut() 
	{
		Dictionary<int, QUEST_INFO>.Enumerator quest = MyPlayerInfo.quest.GetEnumerator();
		for(int i = 0; i < MyPlayerInfo.quest.Count; i++)
		{
			quest.MoveNext();
			
			QUEST_INFO info = quest.Current.Value;
			T_Quest questInfo = DB.instance.GetT_Quest(info.questCD.ToString());
			
			if(info.IsQuestListShowStep() && questInfo.LimitTime != 0 &&
			TSUtil.NowUnixTime() - info.issue_DT > questInfo.LimitTime * 60)
			{
				// After ending a quest, the quest panel is closed, repeatable extra quests are
				// restarted if none remain active, and the slot list is rebuilt.
				info.questStatus = (int)QUEST_STATUS.END;
				MyPlayerInfo.AddQuest(info);
				
				UIManagerScript.instance.HidePanel(UI_PANEL.QUEST_PANEL);
				
				instance.CheckExtraQuestRepeat();
				ShowQuestList();
			}
		}
	}
	
	/// <summary>
	/// Click handler for the tooltip; it ignores which object was clicked.
	/// </summary>
	public void HideTip(GameObject pGO)
	{
		tipBtn.gameObject.SetActive(false);
	}
	
	
	/// <summary>
	/// Rebuilds the quest slots from MyPlayerInfo.quest. It hides the list on a friend's map or in
	/// the intro, and fades the info group in when it was fully hidden.
	/// </summary>
	public void ShowQuestList()
	{
		if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE || SceneManager.instance.sceneStatus == SCENE_STATUS.INTRO_SCENE)
		{
			questScrollList.SetActive(false);
			return;
		}
		
		// Read before any fade starts, so a panel caught mid-fade (alpha between 0 and 1) is not
		// forced visible.
		float alpha = mainInfo[0].GetComponent<UIPanel>().alpha;
		
		if(alpha == 0)
		{
			ShowInfoPanel_NGUI ();
		}
		
		questScrollList.SetActive(true);
		
		if (BuildVersion.ISVERSION(256))
		{
			Debug.Log ("ALRARO:QXR " + Time.frameCount + "ShowQuestList() " + StackTraceUtility.ExtractStackTrace());
		}
		
		// All slots are hidden first, so slots left over from a longer previous list disappear.
		HideQuestList();
		int count = 0;
		int scrollCount = 0;
		Dictionary<int, QUEST_INFO>.Enumerator quest = MyPlayerInfo.quest.GetEnumerator();
		for(int i=0; i<MyPlayerInfo.quest.Count; i++) 
		{
			quest.MoveNext();
			T_Quest questInfo = DB.instance.GetT_Quest(quest.Current.Value.questCD.ToString());
			
			// Takes statuses from PROGRESS_READY to COMPLETE inclusive, which relies on the
			// numeric order of QUEST_STATUS.
			if(quest.Current.Value.questStatus >= (int)QUEST_STATUS.PROGRESS_READY && quest.Current.Value.questStatus <= (int)QUEST_STATUS.COMPLETE) 
			{
				// A fifth matching quest would exceed the four slots, so the scan stops there.
				if(scrollCount > 3)
				{
					break;
				}
				
				count = 0;
				GameObject obj = questListItem[scrollCount];
				if(!obj.activeSelf)
				{
					obj.SetActive(true);
				}
				
				scrollCount++;
				iScrollIndex = scrollCount;
				UISprite questIcon = obj.transform.FindChild ("ngUIPanel").transform.FindChild ("Pet Icon").GetComponent<UISprite> () as UISprite;
			
				// Quests of type EXTRA show the icon of the pet named in the player's quest entry
				// rather than the quest table's icon.
				if(questInfo.Type == (int)QUEST_TYPE.EXTRA)
				{
					T_Pet pet = DB.instance.GetT_Pet(quest.Current.Value.petCD.ToString());
					WorldUIScript.instance.SetIcon_NGUI (questIcon, pet.Icon);
				}
				else 
				{
					WorldUIScript.instance.SetIcon_NGUI (questIcon, questInfo.QuestIcon);
				}
				
				UISprite questType = obj.transform.FindChild ("Quest Kind").GetComponent<UISprite> () as UISprite;
				
				// Type 1, 2 and 3 quests get different background sprites; any other type keeps
				// the prefab's sprite.
				if(questInfo.Type == 1)
				{
					questType.spriteName = "QuestBGP";
				}
				else if(questInfo.Type == 2)
				{
					questType.spriteName = "QuestBGB";
				}
				else if(questInfo.Type == 3)
				{
					questType.spriteName = "QuestBGY";
				}
				
				if (BuildVersion.ISVERSION (256))
					Debug.Log ("ALRARO:QXR " + Time.frameCount + "quest.Type =  " + questInfo.Type + StackTraceUtility.ExtractStackTrace ());
				
				Transform TagObject = obj.transform.FindChild("ngUIPanel").FindChild ("Tag Object");
				UILabel Tag = obj.transform.FindChild("ngUIPanel").FindChild("Tag Object").FindChild ("Label").GetComponent<UILabel>() as UILabel;
				UISprite QuestTimeIcon = obj.transform.FindChild ("ngUIPanel").transform.FindChild ("Time Icon").GetComponent<UISprite> () as UISprite;

				// A ready quest also gets a btnEff instance added under its slot.
				if(quest.Current.Value.questStatus == (int)QUEST_STATUS.PROGRESS_READY)
				{		
					NGUITools.AddChild(obj, btnEff);
					
					Tag.text = DB.instance.GetString("QuestIntroReady");
					TagObject.gameObject.SetActive (true);
				}
				else if(quest.Current.Value.questStatus == (int)QUEST_STATUS.PROGRESS)
				{
					Tag.text = DB.instance.GetString("QuestProgressReady");
					TagObject.gameObject.SetActive (true);
				}
				else if(quest.Current.Value.questStatus == (int)QUEST_STATUS.COMPLETE)
				{
					Tag.text = DB.instance.GetString("QuestCompleteReady");
					TagObject.gameObject.SetActive (true);
				}
				else
				{
					TagObject.gameObject.SetActive (false);
				}
				
				// The timer icon appears only for quests with a time limit, the same quests
				// CheckQuestTimeOut can end.
				if(questInfo.LimitTime == 0)
				{
					QuestTimeIcon.gameObject.SetActive(false);
				}
				else
				{
					QuestTimeIcon.gameObject.SetActive(true);
				}
				
				// The slot name becomes the quest key; SelectQuestList parses it back with
				// int.Parse.
				obj.name = quest.Current.Key.ToString();
			}
		}
		
		UIGrid.GetComponent<UIGrid>().Reposition();

		// count is reset to 0 for each slot and nothing else changes it, so this test reduces to
		// whether no extra quest characters exist.
		if(count == 0 && SceneManager.instance.characterManager.GetExtraQuestTotalCount() == 0)
		{
			MyPlayerInfo.ExtraQuestShowCheck();
		}
		
		if(alpha == 0)
		{
			MainInfoAlpha(1f);
			TweenAlpha.Begin(questScrollList.gameObject, 0.5f, 1);
		}
	}
	
	/// <summary>
	/// A row with both bounds 0 has no level limit; otherwise both bounds are inclusive, so min 5
	/// and max 10 accept levels 5 to 10 and reject 11.
	/// </summary>
	public static bool IsValidQuestLevel(T_Quest quest)
	{
		if(quest.StartMinLevel == 0 && quest.StartMaxLevel == 0)
			return true;
		
		if(MyPlayerInfo.playerInfo.lvl >= quest.StartMinLevel && MyPlayerInfo.playerInfo.lvl <= quest.StartMaxLevel)
			return true;
		
		return false;
	}

	void HideQuestList()
	{
		for(int i = 0; i < MAX_QUEST_LIST_ITEM; i++)
		{
			questListItem[i].SetActive(false);
		}
	}
	
	/// <summary>
	/// Splits the input on single spaces; the first token picks the command. Most commands go
	/// through "c" and need exactly three tokens, for example "c level 12" or "c item &lt;key&gt;".
	/// </summary>
	public void OnCheatSubmit()
	{
		string command = cheatTextField.value;
		
		string[] cmdInfo = command.Split(' ');
		
		// "test" and the "c" branches use int.Parse, which throws on non-numeric text; the field
		// is then left uncleared.
		if(cmdInfo[0] == "test")
		{
			MyPlayerInfo.playerInfo.COOP_Stat = int.Parse(cmdInfo[1]);
		}
		
		if(cmdInfo[0] == "intro")
		{
			UIManagerScript.instance.ShowPanel(UI_PANEL.INTRO_PANEL);
		}
		
		if(cmdInfo[0] == "saveinitdb")
		{
			LocalDB.instance.WritePlayerInfo(-1);
		}

		if(cmdInfo[0] == "c")
		{
			if(cmdInfo.Length == 3)
			{
				if(cmdInfo[1] == "level")
				{
					int level = int.Parse(cmdInfo[2]);

					// A value of 0 is ignored by level, money and happy point commands, so they
					// cannot zero a value.
					if(level != 0)
					{
						MyPlayerInfo.playerInfo.lvl = level;
						instance.UpdateLevel();
						LocalDB.instance.SavePlayerInfo();
					}
				}
				else if(cmdInfo[1] == "c")
				{
					int amount = int.Parse(cmdInfo[2]);
					
					if(amount != 0)
					{
						// The first UpdateMoney argument selects the currency: "c" uses 1, "e"
						// uses 2 with an extra argument of 1, and "f" uses 3.
						MyPlayerInfo.UpdateMoney(1, amount);
					}
				}
				else if(cmdInfo[1] == "e")
				{
					int amount = int.Parse(cmdInfo[2]);
					
					if(amount != 0)
					{
						MyPlayerInfo.UpdateMoney(2, amount, 1);
					}
				}
				else if(cmdInfo[1] == "f")
				{
					int amount = int.Parse(cmdInfo[2]);
					
					if(amount != 0)
					{
						MyPlayerInfo.UpdateMoney(3, amount);
					}
				}
				else if(cmdInfo[1] == "h")
				{
					int happyPoint = int.Parse(cmdInfo[2]);

					if(happyPoint != 0)
					{
						MyPlayerInfo.playerInfo.happyPoint = happyPoint;
						instance.UpdateHappyPoint();
					}
				}
				else if(cmdInfo[1] == "name")
				{
					string name = cmdInfo[2];

					MyPlayerInfo.playerInfo.PlayerNM = name;
					instance.UpdateUserName();
				}
				else if(cmdInfo[1] == "quest" && cmdInfo[2] == "clear")
				{
					MyPlayerInfo.RemoveAllQuest();
				}
				else if(cmdInfo[1] == "deletequest")
				{
					int questCD = Int32.Parse(cmdInfo[2]);
					MyPlayerInfo.RemoveQuest(questCD);
				}
				else if(cmdInfo[1] == "dataclear")
				{
					StartCoroutine ("DataClearCor");
				}
				else if(cmdInfo[1] == "item")
				{
					T_Item item = DB.instance.GetT_Item(cmdInfo[2]);

					if(item != null)
					{
						MyPlayerInfo.UpdateInventoryItemCnt((int)INVEN_TYPE.ITEM, item, 10);
					}
				}
				else if(cmdInfo[1] == "object")
				{
					T_Object obj = DB.instance.GetT_Object(cmdInfo[2]);
					
					if(obj != null)
					{
						MyPlayerInfo.UpdateInventoryItemCnt((int)INVEN_TYPE.OBJECT, obj, 5);
					}
				}
				else if(cmdInfo[1] == "quest")
				{
					T_Quest quest = DB.instance.GetT_Quest(cmdInfo[2]);

					if(quest != null)
					{
						// EXTRA quests start in START status with a quest character; other quests
						// keep the constructor's status.
						if(quest.Type == (int)QUEST_TYPE.EXTRA)
						{
							SceneManager.instance.characterManager.AddQuestCharacter(int.Parse(quest.KeyIndex));
							MyPlayerInfo.AddQuest(new QUEST_INFO(quest){questStatus = (int)QUEST_STATUS.START});
							SceneManager.instance.characterManager.AddQuestCharacter(int.Parse(quest.KeyIndex));
						}
						else
						{
							QUEST_INFO info = new QUEST_INFO(quest);
							MyPlayerInfo.AddQuest(info);
						}
					}
				}
				else if(cmdInfo[1] == "pet")
				{
					T_Pet pet = DB.instance.GetT_Pet(cmdInfo[2]);

					if(pet != null)
					{
						PET_INFO info = new PET_INFO(pet);
						MyPlayerInfo.AddPet(info);
					}
				}
				else if(cmdInfo[1] == "time")
				{
					// Sets Unity's global time scale, which changes the speed of every scaled
					// timer and tween in the game.
					float time = float.Parse(cmdInfo[2]);
					
					Time.timeScale = time;
				}
				else if(cmdInfo[1] == "addskill")
				{
					MyPlayerInfo.AddSkill(new SKILL_INFO() {skillCD = cmdInfo[2]});
				}
				else if(cmdInfo[1] == "removeskill")
				{
					MyPlayerInfo.RemoveSkill(cmdInfo[2]);
				}
				else if(cmdInfo[1] == "pl")
				{
					// Sets every pet to the given level; class becomes 1 below level 11 and 2
					// below 21, and is left unchanged above that, before the large experience
					// grant.
					Dictionary<int, PET_INFO>.Enumerator pet = MyPlayerInfo.pet.GetEnumerator();
					for(int i = 0; i < MyPlayerInfo.pet.Count; i++)
					{
						pet.MoveNext();
						pet.Current.Value.petlvl = Int32.Parse (cmdInfo[2]);
						
						if(pet.Current.Value.petlvl < 11)
							pet.Current.Value.petclass = 1;
						
						else if(pet.Current.Value.petlvl < 21)
							pet.Current.Value.petclass = 2;
						
						pet.Current.Value.AddExp(10000000);
					}
				}
				else if(cmdInfo[1] == "friend")
				{
					VisitFriend(Int32.Parse (cmdInfo[2]));
				}
				else if(cmdInfo[1] == "exp")
				{
					int exp  = int.Parse(cmdInfo[2]);
					MyPlayerInfo.AddEXP(exp);
				}
				//landmark 변경
				else if(cmdInfo[1] == "lm") 
				{
					// Replaces the landmark's object key when the new key exists in the object
					// table; GetLandMarkLevel derives the landmark level from that key.
					DEPLOY_INFO deploy = MyPlayerInfo.GetDeploy(MyPlayerInfo.landmarkSeq);

					if(DB.instance.GetT_Object(cmdInfo[2]) != null)
					{
						deploy.objCD = cmdInfo[2];
						
						MyPlayerInfo.AddDeploy(deploy);
				
					}
				}
				else if(cmdInfo[1] == "raid" && cmdInfo[2] == "delete")
				{
					RaidManager.instance.RaidDeleteReq (MyPlayerInfo.playerID);
				}
			}
			else if (cmdInfo.Length == 2)
			{
				// The only two-token command; it calls UpdateCollTime(0) on the network manager.
				if (cmdInfo[1] == "cool") 
				{
					NetworkManager.instance.UpdateCollTime(0);
				}
			}
		}
		
		// Cleared only when no exception was thrown above.
		cheatTextField.value = string.Empty;
	}
	
	/// <summary>
	/// Starts a visit to another player's map by reloading the level in FRIEND_SCENE.
	/// </summary>
	public void VisitFriend(int friendID)
	{
		// When leaving the player's own map, the friend pet table is refilled with the player's
		// own pet entries (the same PET_INFO objects), replacing anything left from an earlier
		// visit.
		if (SceneManager.instance.sceneStatus != SCENE_STATUS.FRIEND_SCENE) 
		{
			FriendPlayerInfo.pet.Clear();
			
			Dictionary<int, PET_INFO>.Enumerator pet = MyPlayerInfo.pet.GetEnumerator();
			for (int i = 0; i < MyPlayerInfo.pet.Count; i++) 
			{
				pet.MoveNext();
				FriendPlayerInfo.pet.Add (pet.Current.Key, pet.Current.Value);
			}
		}
		
		instance.ReSetProfileImage ();
		FriendPlayerInfo.playerID = friendID;
		
		// A listed friend's villain state comes from the friend list; for anyone else it is set to
		// HIT_END.
		if (FriendListScript_NGUI.IsMyFriend (friendID)) 
		{
			FRIEND_INFO info = FriendListScript_NGUI.GetMyFriendInfo (friendID);
			FriendPlayerInfo.villainCreateState = (VillainCreateState)info.VillainStatus;
		}
		else 
		{
			FriendPlayerInfo.villainCreateState = VillainCreateState.HIT_END;
		}
		//친구 정보 다시 받도록
		instance.bChangeMapFriend = true;
		
		// The reload happens after FriendPlayerInfo and bChangeMapFriend are set, so the new scene
		// can read them.
		SceneManager.instance.ReloadLevel(SCENE_STATUS.FRIEND_SCENE);
		
		WorldUIScript.instance.Reset();
		LoadingManager.instance.ShowLoading(LOADINGTYPE.VISIT);
		
		UIManagerScript.instance.HidePanel(UI_PANEL.FRIENDLIST_PANEL);
	}
	
	/// <summary>
	/// Spawns characters for quests in START status. A Type 3 quest whose level range no longer
	/// fits the player is ended instead; quests of any other type spawn even when out of range.
	/// </summary>
	public void AddQuestCharacter()
	{
		Dictionary<int, QUEST_INFO>.Enumerator quest = MyPlayerInfo.quest.GetEnumerator();
		for(int i = 0; i < MyPlayerInfo.quest.Count; i++)
		{
			quest.MoveNext();
			
			T_Quest questInfo = DB.instance.GetT_Quest(quest.Current.Value.questCD.ToString());
			
			if(questInfo != null)
			{
				if(quest.Current.Value.questStatus == (int)QUEST_STATUS.START)
				{
					if(!IsValidQuestLevel(questInfo) && questInfo.Type == 3)
					{
						quest.Current.Value.questStatus = (int)QUEST_STATUS.END;
						MyPlayerInfo.AddQuest(quest.Current.Value);
						
						if (BuildVersion.ISVERSION (256))
							Debug.Log ("ALRARO:ZMT questInfo.questStatus = QUEST_STATUS.END;");
					}
					else
					{
						SceneManager.instance.characterManager.AddQuestCharacter(int.Parse(questInfo.KeyIndex));
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Restarts repeatable extra quests, but only when no extra quest is still active.
	/// </summary>
	public void CheckExtraQuestRepeat()
	{
		Dictionary<int, QUEST_INFO> curQuest = MyPlayerInfo.quest;
		
		// The first pass works on a copy of the values and returns as soon as any EXTRA quest is
		// not END.
		var list = curQuest.Values.ToList();
		for(int i = 0; i < list.Count; i++)
		{
			QUEST_INFO questInfo = list[i];
			
			T_Quest info = DB.instance.GetT_Quest(questInfo.questCD.ToString());
			if(info != null)
			{
				if(info.Type == (int)QUEST_TYPE.EXTRA && questInfo.questStatus != (int)QUEST_STATUS.END)
				{
					return;
				}
			}
		}
		
		Dictionary<int, QUEST_INFO>.Enumerator quest = MyPlayerInfo.quest.GetEnumerator();
		for(int i = 0; i < MyPlayerInfo.quest.Count; i++)
		{
			quest.MoveNext();
			
			QUEST_INFO info = quest.Current.Value;
			
			T_Quest questInfo = DB.instance.GetT_Quest(info.questCD.ToString());
			
			if(questInfo != null)
			{
				if(IsValidQuestLevel(questInfo) && questInfo.Type == (int)QUEST_TYPE.EXTRA && info.questStatus == (int)QUEST_STATUS.END)
				{
					// Only rows with Repeat equal to 1 return to START; other ended extra quests
					// stay ended.
					if(questInfo.Repeat == 1)
					{
						info.questStatus = (int)QUEST_STATUS.START;
						MyPlayerInfo.AddQuest(info);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Fills the bar with Exp divided by the level's requirement; for example, 150 of 600 gives
	/// 0.25 and the label "150/600".
	/// </summary>
	public void UpdateLevel()
	{
		userLevel.text = MyPlayerInfo.playerInfo.lvl.ToString();
		expBar.value = (float)MyPlayerInfo.playerInfo.Exp / (float)GetLevelUpExp(MyPlayerInfo.playerInfo.lvl);
		userExp.text = MyPlayerInfo.playerInfo.Exp.ToString() + "/" + GetLevelUpExp(MyPlayerInfo.playerInfo.lvl).ToString();
	}
	
	public void UpdateUserName()
	{
		userName.text = MyPlayerInfo.playerInfo.PlayerNM;
		
		LocalDB.instance.SavePlayerInfo();
	}
	
	/// <summary>
	/// Shows the pets' happy point use, the capped maximum, and the landmark cap. GetMaxHappyPoint
	/// also reports quest progress, so refreshing this label can change quest status.
	/// </summary>
	public void UpdateHappyPoint()
	{
		petPointText.text = GetCurHappyPoint().ToString ();
		decoPointText.text = GetMaxHappyPoint().ToString ();
		landMarkPointText.text = DB.instance.GetT_LandMarkLevelInfo(GetLandMarkLevel().ToString ()).MaxHappyPoint.ToString ();
	}
	
	/// <summary>
	/// Returns 1 when the level has no row, so the experience bar never divides by zero.
	/// </summary>
	public int GetLevelUpExp(int level)
	{
		T_PlayerLevelInfo info = DB.instance.GetT_PlayerLevelInfo(level.ToString());
		
		if(info != null)
		{
			return info.LevelUpExp;
		}
		
		return 1;
	}
	
	public void ReSetProfileImage()
	{
		profileImage.mainTexture = GetDefaultImage();
	}
	
	/// <summary>
	/// Adds SpendHappyPoint for pets that are home, in hospital or asleep; pets in any other
	/// status, or with no table row, add nothing.
	/// </summary>
	public int GetCurHappyPoint()
	{
		int happyPoint = 0;
		
		Dictionary<int, PET_INFO>.Enumerator pet = MyPlayerInfo.pet.GetEnumerator();
		for(int i = 0; i < MyPlayerInfo.pet.Count; i++)
		{
			pet.MoveNext();
			
			if(pet.Current.Value.petstatus == (int)PET_STATUS.HOME || pet.Current.Value.petstatus == (int)PET_STATUS.HOSPITAL || 
			   pet.Current.Value.petstatus == (int)PET_STATUS.SLEEP)
			{
				T_Pet info = DB.instance.GetT_Pet(pet.Current.Value.petCD.ToString());
				
				if(info != null)
				{
					happyPoint += info.SpendHappyPoint;
				}
			}
		}

		return happyPoint;
	}
	
	/// <summary>
	/// Sums HappyPoint over all deployed objects and caps the sum at the landmark level's
	/// MaxHappyPoint; for example, objects worth 40, 30 and 50 under a cap of 100 return 100.
	/// </summary>
	public int GetMaxHappyPoint() 
	{
		int maxHappyPoint = 0;
		Dictionary<int, DEPLOY_INFO>.Enumerator deploy = MyPlayerInfo.deploy.GetEnumerator();
		for(int i = 0; i < MyPlayerInfo.deploy.Count; i++)
		{
			deploy.MoveNext();
			T_Object info = DB.instance.GetT_Object(deploy.Current.Value.objCD);
			
			if(info != null)
			{
				maxHappyPoint += info.HappyPoint;
			}

		}
		
		int maxLandMarkPoint = DB.instance.GetT_LandMarkLevelInfo(GetLandMarkLevel().ToString()).MaxHappyPoint;
		
		if(maxLandMarkPoint < maxHappyPoint)
		{
			maxHappyPoint = maxLandMarkPoint;
		}

		// On the player's own map the capped value is reported as quest type 26, which assigns
		// rather than adds, then runs CheckQuestComplete.
		if(!SceneManager.instance.IsFriendScene())
		{
			instance.CheckQuestProgress(26, maxHappyPoint);
		}
		
		return maxHappyPoint;
	}
	
	/// <summary>
	/// Level 1 when no landmark is placed or its deploy entry is missing; otherwise the last two
	/// characters of the object key plus 1, so a key ending in "03" gives level 4.
	/// </summary>
	public int GetLandMarkLevel()
	{
		if(MyPlayerInfo.landmarkSeq == 0)
		{
			return 1;
		}
		
		DEPLOY_INFO info = MyPlayerInfo.GetDeploy(MyPlayerInfo.landmarkSeq);
		
		if(info != null)
		{
			return int.Parse(info.objCD.Substring(info.objCD.Length - 2)) + 1;
		}
		return 1;
	}
	
	public Texture GetDefaultImage()
	{
		return defaultImage;
	}
	
	/// <summary>
	/// Restores the player's own HUD: menu buttons on, friend buttons off, the special market
	/// visible, and the raid counter shown by level.
	/// </summary>
	public void ShowMyInfo()
	{
		MenuButtonAlpha(1);
		FriendButtonAlpha(0);
		
		specialMarket.gameObject.SetActive(true);
		
		if(MyPlayerInfo.playerInfo.lvl < DataEnum.GetInt(T_GAMEINTDATA.RAID_OPEN_LEVEL))
		{
			raidPoint.SetActive( false );
		}
		else
		{
			raidPoint.SetActive( true );
		}
		
		UpdatePlayerInfo ();
		ShowQuestList();
	}
	
	/// <summary>
	/// Switches the HUD for a friend's map. Friend buttons appear only in FRIEND_SCENE, and stats
	/// are refreshed with the friend's name and level.
	/// </summary>
	public void ShowFriendInfo()
	{
		MenuButtonAlpha(0);
		//친구 홈일 때 버튼표시
		if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE)
			FriendButtonAlpha(1f);
		else
			FriendButtonAlpha(0);

		specialMarket.gameObject.SetActive(false);
		
		if(MyPlayerInfo.playerInfo.lvl < DataEnum.GetInt(T_GAMEINTDATA.RAID_OPEN_LEVEL))
		{
			raidPoint.SetActive( false );
		}
		else
		{
			raidPoint.SetActive( true );
		}
		
		UpdatePlayerInfo ();
		ShowQuestList();
		
		Transform friendInvite = friendButton[0].transform.FindChild("FriendInvite");
		Transform guestBook 	  = friendButton[1].transform.FindChild("GuestBook");
		Transform myHomeBtn 	  = friendButton[2].transform.FindChild("Home");
		Transform worldMapBtn  = friendButton[2].transform.FindChild("WorldMap");
		Transform raid		  = friendButton[4].transform.FindChild("Raid");
		
		UILabel friendInviteLabel = friendInvite.FindChild("Tag Object").FindChild("Label").GetComponent<UILabel>() as UILabel;
		friendInviteLabel.text = StringManager.instance.GetString("STR056");
		
		// A listed friend gets the guest book instead of the invite button; the raid button is
		// enabled only when the friend's raid state is REWARD_OK.
		if(FriendListScript_NGUI.IsMyFriend(FriendPlayerInfo.playerID))
		{
			guestBook.gameObject.SetActive(true);
			friendInvite.gameObject.SetActive(false);
			myHomeBtn.gameObject.SetActive(true);
			worldMapBtn.gameObject.SetActive(true);
			
			//타인 레이드 보상 ok 상태이면,(중복 방지위해서)
			if(FriendPlayerInfo.raidManageRes.data.stat == (int)RAID_COMPLETE.REWARD_OK) {
				raid.gameObject.SetActive(true);
			}
		}
		else
		{
			guestBook.gameObject.SetActive(false);
			friendInvite.gameObject.SetActive(true);
			myHomeBtn.gameObject.SetActive(true);
			worldMapBtn.gameObject.SetActive(true);
			raid.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Uses data source 3, which is handed to LocalDB.SyncLocalDB.
	/// </summary>
	public void UpdatePlayerInfo()
	{	
		UpdatePlayerInfo(3);
	}

	// 테이블 데이터로만 정보 갱신되면 부작용 많음. 따라서 스스로 설정할 수 있게...
	public void UpdatePlayerInfo(int dataSource)
	{
		// A level of 0 means player data is not loaded yet, so nothing is drawn.
		if(MyPlayerInfo.playerInfo.lvl == 0)
			return;
		
		// On the player's own map all stats are the player's own, and the character record is
		// synced to the local database with the given data source.
		if(SceneManager.instance.sceneStatus != SCENE_STATUS.FRIEND_SCENE && SceneManager.instance.sceneStatus != SCENE_STATUS.INTRO_SCENE)
		{
			userName.text = MyPlayerInfo.playerInfo.PlayerNM;
			
			raidText.text = MyPlayerInfo.playerInfo.starPoint.ToString();
			// "#,0" adds group separators, so 1234567 shows as 1,234,567 with the current
			// culture's separator.
			gamemoneyText.text = MyPlayerInfo.playerInfo.coin.ToString("#,0");
			cashmoneyText.text = MyPlayerInfo.playerInfo.cash_money.ToString("#,0");
			lovelyPoint.text = MyPlayerInfo.playerInfo.frindlyPoint.ToString();
			
			instance.UpdateHappyPoint();
			
			userLevel.text = MyPlayerInfo.playerInfo.lvl.ToString();
			expBar.value = (float)MyPlayerInfo.playerInfo.Exp / (float)GetLevelUpExp(MyPlayerInfo.playerInfo.lvl);
			userExp.text = MyPlayerInfo.playerInfo.Exp.ToString() + "/" + GetLevelUpExp(MyPlayerInfo.playerInfo.lvl).ToString();

			LocalDB.instance.SyncLocalDB((int)DB_TYPE.CHARACTER, (int)DB_SAVE_TYPE.UPDATE, null, dataSource);
		}
		else if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE)
		{
			userName.text = FriendPlayerInfo.playerInfo.PlayerNM;
			instance.UpdateHappyPoint();
			
			userLevel.text = FriendPlayerInfo.playerInfo.lvl.ToString();
			expBar.value = (float)FriendPlayerInfo.playerInfo.Exp / (float)GetLevelUpExp(FriendPlayerInfo.playerInfo.lvl);
			userExp.text = FriendPlayerInfo.playerInfo.Exp.ToString() + "/" + GetLevelUpExp(FriendPlayerInfo.playerInfo.lvl).ToString();

			raidText.text = MyPlayerInfo.playerInfo.starPoint.ToString();
			gamemoneyText.text = MyPlayerInfo.playerInfo.coin.ToString("#,0");
			cashmoneyText.text = MyPlayerInfo.playerInfo.cash_money.ToString("#,0");
			lovelyPoint.text = MyPlayerInfo.playerInfo.frindlyPoint.ToString();
		}
	}
	
	public void CheckQuestProgress(int type)
	{
		CheckQuestProgress(type, 0);
	}
	
	public void CheckQuestProgress(int type, int data)
	{
		CheckQuestProgress(type, data, 1);
	}
	
	/// <summary>
	/// Advances quest counters for one event. type is matched against each quest's CompleteType1
	/// and CompleteType2, and data is a key or an amount depending on the case. Each goal is raised
	/// to at most its CompleteCount and saved with AddQuest. Both goals are checked separately, so
	/// one event can advance both. CheckQuestComplete always runs at the end, even for unhandled
	/// types.
	/// </summary>
	public void CheckQuestProgress(int type, int data, int count)
	{	
		switch(type)
		{
		//아이템 획득
		case 1:
			{
				Dictionary<int, QUEST_INFO>.Enumerator quest = MyPlayerInfo.quest.GetEnumerator();
				for(int i = 0; i < MyPlayerInfo.quest.Count; i++)
				{
					quest.MoveNext();
					
					QUEST_INFO info = quest.Current.Value;
					T_Quest questInfo = DB.instance.GetT_Quest(info.questCD.ToString());
					
					// Item goals also update quests already COMPLETE, so losing items can pull
					// them back (see CheckQuestComplete).
					if(info.IsProgress() || info.questStatus == (int)QUEST_STATUS.COMPLETE)
					{
						if(questInfo.CompleteType1 == 1 && questInfo.CompleteKey1 == data)
						{
							// The counter is set to the current inventory count rather than
							// increased; for example, a goal of 5 with 7 items held stores 5.
							info.data1 = MyPlayerInfo.GetInventoryItemCnt((int)INVEN_TYPE.ITEM, data.ToString());
							if(questInfo.CompleteCount1 < info.data1)
							{
								info.data1 = questInfo.CompleteCount1;
							}
							MyPlayerInfo.AddQuest(info);
						}
					}
					
					if(info.IsProgress() || info.questStatus == (int)QUEST_STATUS.COMPLETE)
					{
						if(questInfo.CompleteType2 == 1 && questInfo.CompleteKey2 == data)
						{
							info.data2 = MyPlayerInfo.GetInventoryItemCnt((int)INVEN_TYPE.ITEM, data.ToString());
							if(questInfo.CompleteCount2 < info.data2)
							{
								info.data2 = questInfo.CompleteCount2;
							}
							MyPlayerInfo.AddQuest(info);
						}
					}
				}
				break;
			}
		//오브젝트 설치
		case 2:
		//알 찾기
		case 30:
			{
				Dictionary<int, QUEST_INFO>.Enumerator quest = MyPlayerInfo.quest.GetEnumerator();
				for(int i = 0; i < MyPlayerInfo.quest.Count; i++)
				{
					quest.MoveNext();
					
					QUEST_INFO info = quest.Current.Value;
					T_Quest questInfo = DB.instance.GetT_Quest(info.questCD.ToString());
					
					if(info.IsProgress())
					{
						if(questInfo.CompleteType1 == type && questInfo.CompleteKey1 == data)
						{
							// Object and egg goals are set from the number of matching objects now
							// in the world, not counted per event.
							info.data1 = SceneManager.instance.worldManager.GetObjectCount(data.ToString());
							if(questInfo.CompleteCount1 < info.data1)
							{
								info.data1 = questInfo.CompleteCount1;
							}
							MyPlayerInfo.AddQuest(info);
						}						
					}
					if(info.IsProgress())
					{
						if(questInfo.CompleteType2 == type && questInfo.CompleteKey2 == data)
						{
							info.data2 = SceneManager.instance.worldManager.GetObjectCount(data.ToString());
							if(questInfo.CompleteCount2 < info.data2)
							{
								info.data2 = questInfo.CompleteCount2;
							}
							MyPlayerInfo.AddQuest(info);
						}
					}
				}
				
				break;
			}
		//설치된 X가 N개 상태
		//X 인벤토리 보유
		//펫보드 정보 확인
		//펫 찾기
		//혼내주기
		case 3:
		case 4:
		case 6:
		case 31:
			{
				Dictionary<int, QUEST_INFO>.Enumerator quest = MyPlayerInfo.quest.GetEnumerator();
				for(int i = 0; i < MyPlayerInfo.quest.Count; i++)
				{
					quest.MoveNext();
					
					QUEST_INFO info = quest.Current.Value;
					T_Quest questInfo = DB.instance.GetT_Quest(info.questCD.ToString());

					if(info.IsProgress())
					{
						if(questInfo.CompleteType1 == type)
						{
							// A CompleteKey of 0 accepts any data, so those goals count every
							// event of this type.
							if(questInfo.CompleteKey1 == data || questInfo.CompleteKey1 == 0)
							{
								info.data1 += 1;
								if(questInfo.CompleteCount1 < info.data1)
								{
									info.data1 = questInfo.CompleteCount1;
								}
								MyPlayerInfo.AddQuest(info);
							}
						}
					}

					if(info.IsProgress())
					{
						if(questInfo.CompleteType2 == type)
						{
							if(questInfo.CompleteKey2 == data || questInfo.CompleteKey2 == 0)
							{
								info.data2 += 1;
								if(questInfo.CompleteCount2 < info.data2)
								{
									info.data2 = questInfo.CompleteCount2;
								}
								MyPlayerInfo.AddQuest(info);
							}
						}
					}
				}
				break;
			}
		case 18:
		case 27:
			{
				Dictionary<int, QUEST_INFO>.Enumerator quest = MyPlayerInfo.quest.GetEnumerator();
				for(int i = 0; i < MyPlayerInfo.quest.Count; i++)
				{
					quest.MoveNext();
					
					QUEST_INFO info = quest.Current.Value;
					T_Quest questInfo = DB.instance.GetT_Quest(info.questCD.ToString());
					
					if(info.IsProgress())
					{
						if(questInfo.CompleteType1 == type && questInfo.CompleteKey1 == data)
						{
							// These types add count, which defaults to 1 through the shorter
							// overloads.
							info.data1 += count;
							
							if(questInfo.CompleteCount1 < info.data1)
							{
								info.data1 = questInfo.CompleteCount1;
							}
							MyPlayerInfo.AddQuest(info);
						}
					}
					if(info.IsProgress())
					{
						if(questInfo.CompleteType2 == type && questInfo.CompleteKey2 == data)
						{
							info.data2 += count;
							
							if(questInfo.CompleteCount2 < info.data2)
							{
								info.data2 = questInfo.CompleteCount2;
							}
							MyPlayerInfo.AddQuest(info);
						}
					}
				}
				break;
			}
		// 1회용
		//쓰레기 버리기
		//요정 부르기
		//펫보드 등록
		//새 가출시키기
		//친구맵에서 펫을 꺼내오기
		//문 사용
		//펫 상태 변경
		//우편 보내기
		//퀘스트 펫 가출
		//퀘스트 펫 방랑 시작
		//펫 가출
		//펫 방랑
		//펫 건강
		//펫 발령
		//옵젝 라벨링 변경
		//뽑기 하기
		//(펫 찾기 도움받기 / 내가 친구 펫 찾아주기)
		//튜토리얼 진행
		//캐쉬 사용
		//우편 확인하기
		//타운홀 레벨 변경
		//월드 펫 이동
		//보유 펫 발령
		case 7:
		case 9:
		case 10:
		case 11:
		case 12:
		case 13:
		case 14:
		case 16:
		case 17:
		case 20:
		case 21:
		case 22:
		case 24:
		case 25:
		case 28:
		case 29:
		case 32:
			{
				Dictionary<int, QUEST_INFO>.Enumerator quest = MyPlayerInfo.quest.GetEnumerator();
				for(int i = 0; i < MyPlayerInfo.quest.Count; i++)
				{
					quest.MoveNext();
					
					QUEST_INFO info = quest.Current.Value;
					T_Quest questInfo = DB.instance.GetT_Quest(info.questCD.ToString());
					
					if(info.IsProgress())
					{
						// These types ignore data and key entirely; each call adds exactly 1 to
						// any matching goal.
						if(questInfo.CompleteType1 == type)
						{
							info.data1 += 1;
							if(questInfo.CompleteCount1 < info.data1)
							{
								info.data1 = questInfo.CompleteCount1;
							}
							MyPlayerInfo.AddQuest(info);
						}
					}
					if(info.IsProgress())
					{
						if(questInfo.CompleteType2 == type)
						{
							info.data2 += 1;
							if(questInfo.CompleteCount2 < info.data2)
							{
								info.data2 = questInfo.CompleteCount2;
							}
							MyPlayerInfo.AddQuest(info);
						}
					}
				}
				break;
			}
		case 19:
			{
				Dictionary<int, QUEST_INFO>.Enumerator quest = MyPlayerInfo.quest.GetEnumerator();
				for(int i = 0; i < MyPlayerInfo.quest.Count; i++)
				{
					quest.MoveNext();
					
					QUEST_INFO info = quest.Current.Value;
					T_Quest questInfo = DB.instance.GetT_Quest(info.questCD.ToString());
					
					if(info.IsProgress())
					{
						// Type 19 counts only while the landmark level is at least the goal's key.
						if(questInfo.CompleteType1 == type && MyPlayerInfo.GetLandMarkLevel() >= questInfo.CompleteKey1)
						{
							info.data1 += 1;
							if(questInfo.CompleteCount1 < info.data1)
							{
								info.data1 = questInfo.CompleteCount1;
							}
							MyPlayerInfo.AddQuest(info);
						}
					}
					if(info.IsProgress())
					{
						if(questInfo.CompleteType2 == type && MyPlayerInfo.GetLandMarkLevel() >= questInfo.CompleteKey2)
						{
							info.data2 += 1;
							if(questInfo.CompleteCount2 < info.data2)
							{
								info.data2 = questInfo.CompleteCount2;
							}
							MyPlayerInfo.AddQuest(info);
						}
					}
				}
				break;
			}
		//펫 이동 
		case 5:
			{
				Dictionary<int, QUEST_INFO>.Enumerator quest = MyPlayerInfo.quest.GetEnumerator();
				for(int i = 0; i < MyPlayerInfo.quest.Count; i++)
				{
					quest.MoveNext();
					
					QUEST_INFO info = quest.Current.Value;
					T_Quest questInfo = DB.instance.GetT_Quest(info.questCD.ToString());
					
					if(info.IsProgress())
					{
						if(questInfo.CompleteType1 == type && questInfo.CompleteKey1 == data)
						{
							// A move goal is filled in one step when the keyed world is open;
							// otherwise the stored value is saved unchanged.
							if (MyPlayerInfo.IsOpenedWorld(questInfo.CompleteKey1.ToString()))
							{
								info.data1 = questInfo.CompleteCount1;
							}
							if(questInfo.CompleteCount1 < info.data1)
							{
								info.data1 = questInfo.CompleteCount1;
							}
							MyPlayerInfo.AddQuest(info);
						}
					}
					if(info.IsProgress())
					{
						if(questInfo.CompleteType2 == type && questInfo.CompleteKey2 == data)
						{
							if (MyPlayerInfo.IsOpenedWorld(questInfo.CompleteKey2.ToString()))
							{
								info.data2 = questInfo.CompleteCount2;
							}
							if(questInfo.CompleteCount2 < info.data2)
							{
								info.data2 = questInfo.CompleteCount2;
							}
							MyPlayerInfo.AddQuest(info);
						}
					}
				}
				break;
			}
		//쓰레기 버리기
		//펫 보드 포기
		case 8:
			{
				Dictionary<int, QUEST_INFO>.Enumerator quest = MyPlayerInfo.quest.GetEnumerator();
				for(int i = 0; i < MyPlayerInfo.quest.Count; i++)
				{
					quest.MoveNext();
					
					QUEST_INFO info = quest.Current.Value;
					T_Quest questInfo = DB.instance.GetT_Quest(info.questCD.ToString());
					
					if(info.IsProgress())
					{
						if(questInfo.CompleteType1 == type)
						{
							// Type 8 subtracts data; the clamp only caps values above the goal, so
							// the counter can drop below zero.
							info.data1 -= data;
							
							if(questInfo.CompleteCount1 < info.data1)
							{
								info.data1 = questInfo.CompleteCount1;
							}
							MyPlayerInfo.AddQuest(info);
						}
					}
					if(info.IsProgress())
					{
						if(questInfo.CompleteType2 == type)
						{
							info.data2 -= data;
							
							if(questInfo.CompleteCount2 < info.data2)
							{
								info.data2 = questInfo.CompleteCount2;
							}
							MyPlayerInfo.AddQuest(info);
						}
					}
				}
				break;
			}
		// data는 count로
		case 15:
		case 26:
			{
				Dictionary<int, QUEST_INFO>.Enumerator quest = MyPlayerInfo.quest.GetEnumerator();
				for(int i = 0; i < MyPlayerInfo.quest.Count; i++)
				{
					quest.MoveNext();
					
					QUEST_INFO info = quest.Current.Value;
					T_Quest questInfo = DB.instance.GetT_Quest(info.questCD.ToString());
					
					if(info.IsProgress())
					{
						if(questInfo.CompleteType1 == type)
						{
							// Types 15 and 26 assign data directly, so it must be an absolute
							// total such as the capped value from GetMaxHappyPoint.
							info.data1 = data;
							if(questInfo.CompleteCount1 < info.data1)
							{
								info.data1 = questInfo.CompleteCount1;
							}
							MyPlayerInfo.AddQuest(info);
						}
					}
					if(info.IsProgress())
					{
						if(questInfo.CompleteType2 == type)
						{
							info.data2 = data;
							if(questInfo.CompleteCount2 < info.data2)
							{
								info.data2 = questInfo.CompleteCount2;
							}
							MyPlayerInfo.AddQuest(info);
						}
					}
				}
				break;
			}
		//골드/포인트 획득
		case 23:
			{
				Dictionary<int, QUEST_INFO>.Enumerator quest = MyPlayerInfo.quest.GetEnumerator();
				for(int i = 0; i < MyPlayerInfo.quest.Count; i++)
				{
					quest.MoveNext();
					
					QUEST_INFO info = quest.Current.Value;
					T_Quest questInfo = DB.instance.GetT_Quest(info.questCD.ToString());
					
					if(info.IsProgress())
					{
						if(questInfo.CompleteType1 == type)
						{
							// Type 23 adds data as an amount, for example the number of invited
							// players in FriendInviteReq.
							info.data1 += data;
							if(questInfo.CompleteCount1 < info.data1)
							{
								info.data1 = questInfo.CompleteCount1;
							}
							MyPlayerInfo.AddQuest(info);
						}
					}
					if(info.IsProgress())
					{
						if(questInfo.CompleteType2 == type)
						{
							info.data2 += data;
							if(questInfo.CompleteCount2 < info.data2)
							{
								info.data2 = questInfo.CompleteCount2;
							}
							MyPlayerInfo.AddQuest(info);
						}
					}
				}
				break;
			}
		}

		CheckQuestComplete ();
	}
	
	/// <summary>
	/// Updates quest status from the counters and then calls ShowQuestPanel. A quest with one goal
	/// (CompleteType2 0) completes when data1 reaches CompleteCount1; with two goals, both must be
	/// met.
	/// </summary>
	public void CheckQuestComplete()
	{
		Dictionary<int, QUEST_INFO>.Enumerator quest = MyPlayerInfo.quest.GetEnumerator();
		for(int i = 0; i < MyPlayerInfo.quest.Count; i++)
		{
			quest.MoveNext();
			
			QUEST_INFO info = quest.Current.Value;
			T_Quest questInfo = DB.instance.GetT_Quest(info.questCD.ToString());

			// Completed
			if(info.IsProgressing())
			{
				if(questInfo.CompleteType2 == 0)
				{
					if(questInfo.CompleteCount1 <= info.data1)
					{
						info.questStatus = (int)QUEST_STATUS.COMPLETE;
						MyPlayerInfo.AddQuest(info);
					}									
				}
				else
				{
					if(questInfo.CompleteCount1 <= info.data1 && questInfo.CompleteCount2 <= info.data2)
					{
						info.questStatus = (int)QUEST_STATUS.COMPLETE;
						MyPlayerInfo.AddQuest(info);
					}
					else if(questInfo.CompleteCount1 <= info.data1 || questInfo.CompleteCount2 <= info.data2)
					{
						if(info.questStatus != (int)QUEST_STATUS.PROGRESS_READY_NPC)
						{
							info.questStatus = (int)QUEST_STATUS.PROGRESS;
							MyPlayerInfo.AddQuest(info);
						}
					}
				}
			}
			else if(info.questStatus == (int)QUEST_STATUS.COMPLETE)
			{
				// A completed item goal whose stored count falls below the target reverts to
				// PROGRESS_IP, and issue_DT is reset, so any time limit in CheckQuestTimeOut
				// starts again.
				if(questInfo.CompleteType1 == 1 && questInfo.CompleteCount1 > info.data1)
				{
					info.questStatus = (int)QUEST_STATUS.PROGRESS_IP;
					info.issue_DT = TSUtil.NowUnixTime();
					MyPlayerInfo.AddQuest(info);
					
					ShowQuestList();
				}
				
				if(questInfo.CompleteType2 == 1 && questInfo.CompleteCount2 > info.data2)
				{
					info.questStatus = (int)QUEST_STATUS.PROGRESS_IP;
					info.issue_DT = TSUtil.NowUnixTime();
					MyPlayerInfo.AddQuest(info);
				
					ShowQuestList();
				}
			}
		}		

		ShowQuestPanel ();
	}	
	
	/// <summary>
	/// Maps a price type to an icon sprite name; 1, 5 and any unknown type all use the game money
	/// icon.
	/// </summary>
	public string GetPriceTypeIcon(int priceType)
	{
		switch(priceType)
		{
		case 1:
			return  "gamemoney";
		case 2:
			return "cashmoney";
		case 3:
			return "lovely_point";
		case 4:
			return "dollar_icon";
		case 5:
			return "gamemoney";
        case 6:
            return "villain_icon";
		default:
			return  "gamemoney";
		}
	}

	public bool ReqLevel(int level)
	{
		return MyPlayerInfo.playerInfo.lvl >= level ? true : false;	
	}
	
	void SelectDesign()
	{
		SceneManager.instance.worldManager.EnterDesignMode();
		
		UIManagerScript.instance.ShowPanel(UI_PANEL.DESIGN_PANEL);
	}

	/// <summary>
	/// Opens the market on its SPECIAL category; ignored in design mode and on a friend's map.
	/// </summary>
	void SelectSpecialMarket()
	{
		if(SceneManager.instance.worldManager.isDesignMode)
			return;
		
		if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE)
			return;
		
		curMarketCategory_NGUI = MarketScript_NGUI.MARKET_CATEGORY.SPECIAL;
		UIManagerScript.instance.ShowPanel(UI_PANEL.MARKET_PANEL);
	}
	
	/// <summary>
	/// Opens the market on its CHARACTER category under the same design mode and friend map guards.
	/// </summary>
	void SelectFriendMark()
	{
		if(SceneManager.instance.worldManager.isDesignMode)
			return;

		if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE)
			return;

		curMarketCategory_NGUI = MarketScript_NGUI.MARKET_CATEGORY.CHARACTER;
		UIManagerScript.instance.ShowPanel(UI_PANEL.MARKET_PANEL);
	}	

	/// <summary>
	/// Needs a server connection. An owned scarecrow opens its panel; otherwise object "12999"
	/// supplies the required level for either a purchase prompt or a level notice.
	/// </summary>
	void SelectScarecrow()
	{
		if(!NetworkManager.instance.bOnline)
		{
			PopupManager.instance.ShowPopup ((int)POPUP_SLOT.SERVER_NONE);
			return;
		}
		
		if(MyPlayerInfo.HaveWorldObjectType(WORLD_OBJECT_TYPE.SCARECROW) != -1)
		{
			
			UIManagerScript.instance.ShowPanel(UI_PANEL.SCARECROW_PANEL);
		}
		else
		{
			T_Object obj = DB.instance.GetT_Object("12999");

			if(MyPlayerInfo.playerInfo.lvl >= obj.ReqLevel)
			{
				PopupManager.instance.ShowPopup(POPUP.TYPE1, StringManager.instance.GetString("SCARECROW_TITLE"), StringManager.instance.GetString("SCARECROW_BUY_MSG"), StringManager.instance.GetString("POPUP_OK"), StringManager.instance.GetString("POPUP_NO"));
				// The OK handler is added each time the prompt opens; SelectScarecrowBuy then
				// opens the market on HOT.
				PopupManager.instance.SelectPopupButton0Event += SelectScarecrowBuy;
			}
			else
			{
				PopupManager.instance.ShowPopup(POPUP.TYPE0, StringManager.instance.GetString("SCARECROW_TITLE"), StringManager.instance.GetString("SCARECROW_LEVEL_REQ", obj.ReqLevel.ToString()));
			}

			
		}
	}
	void SelectStoryBook()
	{
		UIManagerScript.instance.ShowPanel(UI_PANEL.STORYBOOK_PANEL);
	}
	
	void SelectScarecrowBuy()
	{
		curMarketCategory_NGUI = MarketScript_NGUI.MARKET_CATEGORY.HOT;
		curMarketCategory_NGUI = MarketScript_NGUI.MARKET_CATEGORY.HOT;
		UIManagerScript.instance.ShowPanel(UI_PANEL.MARKET_PANEL);
	}
	
	void SelectMarket()
	{
		UIManagerScript.instance.ShowPanel(UI_PANEL.MARKET_PANEL);
	}
	
	void SelectInventory()
	{
		UIManagerScript.instance.ShowPanel(UI_PANEL.INVENTORY_PANEL);
	}
	
	void SelectPocket()
	{
		UIManagerScript.instance.ShowPanel(UI_PANEL.POCKET_PANEL);
	}
	
	/// <summary>
	/// The pet book stays closed until quest 20010 is complete.
	/// </summary>
	void SelectPetBook()
	{
		if(!MyPlayerInfo.IsCompleteQuest(20010))
		{
			PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString( "NOTICE" ), DB.instance.GetString( "TUTORIAL_BOOK_NO_OPEN" ) );
			return;
		}

		UIManagerScript.instance.ShowPanel(UI_PANEL.PETBOOK_PANEL);
	}
	
	/// <summary>
	/// Blocks input while the friend list opens and flags both the friend list and the mailbox for
	/// refresh; offline play shows the server popup instead.
	/// </summary>
	void SelectWorldMap()
	{
		if(NetworkManager.instance.bOnline)
		{
			GameManager.instance.SetBlockInput(true);	
			HideGameMenu();
			UIManagerScript.instance.ShowPanel(UI_PANEL.FRIENDLIST_PANEL);
			
			FriendListScript_NGUI.bFriendListUpdate = true;
			FriendListScript_NGUI.bMailBoxUpdate = true;
		}
		else
		{
			PopupManager.instance.ShowPopup((int)POPUP_SLOT.SERVER_NONE);
		}
	}
	
	void SelectOption()
	{
		UIManagerScript.instance.ShowPanel(UI_PANEL.OPTION_PANEL);
	}
	
	public void SelectFriFriend()
	{
		SelectFriend ();
	}
	
	/// <summary>
	/// Returns to the player's own map by reloading MY_SCENE, resetting the profile picture and
	/// clearing the friend map flag first.
	/// </summary>
	public void SelectFriHome()
	{
		instance.ReSetProfileImage();
		instance.bChangeMapFriend = false;
		SceneManager.instance.ReloadLevel(SCENE_STATUS.MY_SCENE);
		
		WorldUIScript.instance.Reset();
		LoadingManager.instance.ShowLoading(LOADINGTYPE.VISIT);
	}
	
	void SelectFriend()
	{
		// Ignored while input is blocked, for example while the friend list is already opening.
		if(GameManager.instance.IsBlockInput())
			return;
		
		if(NetworkManager.instance.bOnline)
		{
			FriendListScript_NGUI.bFriendListUpdate = true;
			GameManager.instance.SetBlockInput(true);	
			HideGameMenu();
			UIManagerScript.instance.ShowPanel(UI_PANEL.FRIENDLIST_PANEL);
		}
		else
		{
			PopupManager.instance.ShowPopup((int)POPUP_SLOT.SERVER_NONE);
		}
	}
	
	/// <summary>
	/// Returns the landmark-level limit for an object key, or int.MaxValue when the key is not
	/// counted.
	/// </summary>
	public int GetObjectMaxCount(string key)
	{
		int objMax = Int32.MaxValue;

		int objCD = Int32.Parse(key);
		
		string countObjKey = string.Empty;
		
		// Keys from 13000 to 13999 drop their last digit, so variants share one count; for example
		// "13052" is looked up as "1305".
		if(objCD >= 13000 && objCD < 14000)
		{
			countObjKey = key.Substring(0, key.Length - 1);
		}
		else
		{
			countObjKey = key;
		}
		
		// countingObj maps T_LandMarkLevelInfo field names to object keys; the first entry whose
		// value matches decides the field read.
		Dictionary<string, string>.Enumerator iter = COMMON.countingObj.GetEnumerator();
		for(int i = 0; i < COMMON.countingObj.Count; i++)
		{
			iter.MoveNext();
			
			if(iter.Current.Value == countObjKey)
			{
				int landMarkLevel = MyPlayerInfo.GetLandMarkLevel();
				T_LandMarkLevelInfo info = DB.instance.GetT_LandMarkLevelInfo(landMarkLevel.ToString());
				
				System.Type type = info.GetType();
				
				FieldInfo field = type.GetField(iter.Current.Key);
				
				if(field != null)
				{
					// The field is read by reflection for the current landmark level, so it must
					// be declared as int for the unboxing cast to work.
					objMax = (int)field.GetValue(info);
				}
				
				break;
			}
		}
		
		return objMax;
	}
	
	/// <summary>
	/// A null quest counts as met; otherwise the player must already hold it.
	/// </summary>
	public bool ReqQuest(T_Quest quest)
	{
		if(quest == null)
			return true;
		
		return MyPlayerInfo.HaveQuest(int.Parse(quest.KeyIndex));
	}
	
	/// <summary>
	/// Applies Sale as a percentage and truncates the discount, so BuyPrice 250 with Sale 15 gives
	/// 250 - 37 = 213. Objects other than T_Object and T_Item cost 0.
	/// </summary>
	public int GetBuyPrice(System.Object obj)
	{
		int price = 0;
		
		if(obj.GetType() == typeof(T_Object))
		{
			T_Object info = (T_Object)obj;
			if(info.Sale == 0)
				price = info.BuyPrice;
			else
				price = info.BuyPrice - (int)(info.BuyPrice * (info.Sale / 100.0f));
		}
		else if(obj.GetType() == typeof(T_Item))
		{
			T_Item info = (T_Item)obj;
			if(info.Sale == 0)
				price = info.BuyPrice;
			else
				price = info.BuyPrice - (int)(info.BuyPrice * (info.Sale / 100.0f));
		}
		
		return price;
	}
	
	/// <summary>
	/// Formats a duration with localized unit words. Days are folded into hours, so 90000 seconds
	/// gives 25 hours. The unit text becomes part of a custom numeric format string.
	/// </summary>
	public string GetTimeString(int second)
	{
		TimeSpan t = TimeSpan.FromSeconds(second);
		
		// 30 sec
		if( t.Days == 0 && t.Hours == 0 && t.Minutes == 0 && t.Seconds != 0 )
		{
			return	string.Format("{0:0"+StringManager.instance.GetString("SECOND")+"}", t.Seconds );
		}
		// 30 min
		else if( t.Days == 0 && t.Hours == 0 && t.Minutes != 0 && t.Seconds == 0 )
		{
			return	string.Format("{0:0"+StringManager.instance.GetString("MINUTE")+"}", t.Minutes );
		}
		// 30 hours
		else if( (t.Days != 0 || t.Hours != 0) && t.Minutes == 0 && t.Seconds == 0 )
		{
			return	string.Format("{0:0"+StringManager.instance.GetString("HOUR")+"}", (t.Days*24)+t.Hours );
		}
		// 30 min 30 sec
		else if( t.Days == 0 && t.Hours == 0 && t.Minutes != 0 && t.Seconds != 0 )
		{
			return	string.Format("{0:0"+StringManager.instance.GetString("MINUTE")+"} {1:0"+StringManager.instance.GetString("SECOND")+"}", t.Minutes, t.Seconds );
		}
		// 30 hours 30 min
		else if( (t.Days == 0 || t.Hours == 0) &&  t.Minutes != 0 )
		{
			return	string.Format("{0:0"+StringManager.instance.GetString("HOUR")+"} {1:0"+StringManager.instance.GetString("MINUTE")+"}", (t.Days*24)+t.Hours, t.Minutes );
		}
		// 0 min
		else 
		{
			// Left for 0, which shows zero seconds, and for cases like 3601 with hours and seconds
			// but no minutes, which show all three parts.
			if(second == 0)
				return	string.Format("{0:0"+StringManager.instance.GetString("SECOND")+"}", t.Seconds );
			else
				return	string.Format("{0:0"+StringManager.instance.GetString("HOUR")+"} {1:0"+StringManager.instance.GetString("MINUTE")+"}{2:0"+StringManager.instance.GetString("SECOND")+"}", (t.Days*24)+t.Hours, t.Minutes, t.Seconds );
		}
	}
	
	/// <summary>
	/// Reads the field "EXP" plus the pet's level (for example EXP7 at level 7) from the level
	/// table by reflection; with no pet or level table it returns int.MaxValue.
	/// </summary>
	public int GetPetLevelUpEXP(PET_INFO petInfo)
	{
		T_Pet pet = DB.instance.GetT_Pet(petInfo.petCD);
		
		if(pet != null)
		{
			if(pet.LevelInfo.linkT_PetLevelInfo != null)
			{
				string exp = "EXP" + petInfo.petlvl;
				System.Type type = pet.LevelInfo.linkT_PetLevelInfo.GetType();
				FieldInfo field = type.GetField(exp);

				return (int)field.GetValue(pet.LevelInfo.linkT_PetLevelInfo);
			}
		}
		
		return Int32.MaxValue;
	}
	
	/// <summary>
	/// Upgrade type 1 uses the heart icon, and type 2 uses the icon of the required item; any other
	/// type, or a missing item, returns null.
	/// </summary>
	public string GetPetUpgradeIcon(T_Pet pet)
	{
		T_PetUpgradeInfo info = pet.UpgradeInfo.linkT_PetUpgradeInfo;
		
		switch(info.UpgradeItemType)
		{
		case 1:
			return "lovely_point";
		case 2:
			T_Item item = DB.instance.GetT_Item(info.UpgradeItemKey.ToString());
			if(item != null)
				return item.Icon;
			break;
		}
		
		return null;
	}
	
	/// <summary>
	/// Opens the profile only on the player's own map and never in design mode.
	/// </summary>
	void SelectMyInfo()
	{
		if(SceneManager.instance.worldManager.isDesignMode)
			return;
		
		if(SceneManager.instance.sceneStatus != SCENE_STATUS.FRIEND_SCENE)
			UIManagerScript.instance.ShowPanel(UI_PANEL.PROFILE_PANEL);
	}
	
	/// <summary>
	/// Hands the URL and the profile texture to NetworkManager, which downloads the picture into
	/// that texture.
	/// </summary>
	public void SetPicture(string imageUrl)
	{
		IMAGE_DOWNLOAD imageData = new IMAGE_DOWNLOAD();
	
		imageData.tex = profileImage;
		imageData.url = imageUrl;
		
		NetworkManager.instance.ImageDownload(imageData);
	}
	
	public void InfoBtnEffect(INFO_BUTTON btn)
	{
		switch(btn)
		{
		case INFO_BUTTON.GAMEMONEY:
			break;
		case INFO_BUTTON.CASHMONEY:
			break;
		case INFO_BUTTON.FRIEND:
			break;
		case INFO_BUTTON.EXP:
			break;
		case INFO_BUTTON.INVENTORY:
			break;
		case INFO_BUTTON.RAID:
			break;
		}
	}
	
	void GameMoneyBtnEffEnd()
	{
		gamemoneyMark.gameObject.transform.localScale = new Vector3(32f, 42f, 1f);
	}

	void CashMoneyBtnEffEnd()
	{
		cashmoneyMark.gameObject.transform.localScale = new Vector3(40f,43f,1f);
	}


	void LovelyBtnEffEnd()
	{
		lovelyPointMark.gameObject.transform.localScale = new Vector3(42f, 43f, 1f);
	}
	
	void ExpBtnEffEnd()
	{
		expMark.gameObject.transform.localScale = new Vector3(28f, 30f, 1f);
	}
	
	void InventoryBtnEffEnd()
	{
		gameMenuLeftBtn.gameObject.transform.localScale = UnityEngine.Vector3.one;
	}
	
	void RaidBtnEffEnd()
	{
		raidMark.transform.localScale = UnityEngine.Vector3.one;
	}
	
	/// <summary>
	/// Launches a copy of a HUD icon to the screen spot over a world position. The main camera maps
	/// the world point to screen space, and the NGUI camera maps it back into UI space.
	/// </summary>
	public void InfoBtnMove(INFO_BUTTON btn, Vector3 pos)
	{
		Vector3 bPos = Camera.main.WorldToScreenPoint(pos);
		Vector3 target = AndroidManager.Instance.nguiCamera.ScreenToWorldPoint(bPos);
		
		// Forces the target depth to z -920.
		target.z = -920;
		
		GameObject btnEff = null;
		
		switch(btn)
		{
		case INFO_BUTTON.GAMEMONEY:
			btnEff = (GameObject)Instantiate(gamemoneyMark.gameObject);
			break;
		case INFO_BUTTON.CASHMONEY:
			btnEff = (GameObject)Instantiate(cashmoneyMark.gameObject);
			break;
		case INFO_BUTTON.FRIEND:
			btnEff = (GameObject)Instantiate(lovelyPointMark.gameObject);
			break;
		case INFO_BUTTON.EXP:
			btnEff = (GameObject)Instantiate(expMark.gameObject);
			break;
		case INFO_BUTTON.INVENTORY:
			btnEff = (GameObject)Instantiate(gameMenuLeftBtn.gameObject);
			break;
		}
		
		// Queued before the tween starts, so the completion callback can remove clones in order.
		moveBtn.Add(btnEff);
		
		btnEff.transform.parent = AndroidManager.Instance.uipanel.transform;
		// Depth 2000 draws the clone above the rest of the panel.
		btnEff.GetComponent<UISprite>().depth = 2000;

		btnEff.transform.localPosition = Variable.GetVector3 ( btnEff.transform.position.x, btnEff.transform.position.y, 2000.0f );
		btnEff.transform.localScale = Vector3.one;
		
		// The punch and the one-second spring move run together; when the move ends it calls
		// InfoBtnMoveCompletion on this object.
		iTween.PunchScale(btnEff.gameObject, new Vector3(3f, 3f, 1), 1);
		iTween.MoveTo(btnEff.gameObject, iTween.Hash(	"position", target,
														"time", 1f,
														"onCompleteTarget", gameObject,
														"onComplete", "InfoBtnMoveCompletion",
														"easetype", iTween.EaseType.spring));
	}
	
	/// <summary>
	/// Destroys the oldest clone and plays a heart effect on the selected character when SelectSeq
	/// still names one.
	/// </summary>
	void InfoBtnMoveCompletion()
	{
		GameObject obj = moveBtn[0];
		moveBtn.RemoveAt(0);
		Destroy(obj);
		
		if(SceneManager.instance.characterManager.characterDictionary.ContainsKey(instance.SelectSeq))
		{
			Character character = SceneManager.instance.characterManager.characterDictionary[instance.SelectSeq];
			character.ShowHeartEffect();
		}
	}
	
	/// <summary>
	/// Rolls the rewards of an item group. Fixed exp and price are copied first, then up to ten
	/// item slots become weighted bands.
	/// </summary>
	public ItemGroupResult GetItemGroupResult(string key)
	{
		T_ItemGroup info = DB.instance.GetT_ItemGroup(key);
		ItemGroupResult result = new ItemGroupResult();
		
		if(info != null)
		{
			result.exp = info.Exp;
			result.priceType = info.PriceType;
			result.price = info.Price;
			
			int preChance = 0;
			
			//item
			Dictionary<string, List<int>> randTable = new Dictionary<string, List<int>>();
			
			for(int i = 1; i < 11; i++)
			{
				string tName = "Item" + i.ToString();
				System.Type type = info.GetType();
				FieldInfo itemField = type.GetField(tName);
				T_ItemLink item = (T_ItemLink)itemField.GetValue(info);
				
				string cName = "ItemChance" + i.ToString();
				FieldInfo chanceField = type.GetField(cName);
				int chance = (int)chanceField.GetValue(info);
				
				string nName = "ItemCount" + i.ToString();
				FieldInfo numField = type.GetField(nName);
				int count = (int)numField.GetValue(info);

				// A slot becomes a band only with a linked item, a positive chance and a positive
				// count; bands are half-open ranges on the running total.
				if(item.linkT_Item != null && chance > 0 && count > 0)
				{
					List<int> randRange = new List<int>();
					randRange.Add(preChance);
					randRange.Add((preChance + chance));
					randRange.Add(count);
					randTable.Add(item.key, randRange);
					preChance += chance;
				}
			}
			// Empty Item Size
			List<int> etcRandRange = new List<int>();
			etcRandRange.Add(preChance);
			// Equals MaximumChance; the "draw" band fills the gap above the item bands. For
			// example, chances 30 and 20 under a maximum of 100 give [0,30), [30,50) and draw
			// [50,100).
			etcRandRange.Add(preChance + (info.MaximumChance - preChance));
			randTable.Add("draw", etcRandRange);
			preChance += (info.MaximumChance - preChance);
			
			// When fewer item bands exist than MaxItemCount, the result returns with no items at
			// all.
			if(randTable.Count - 1 < info.MaxItemCount)
			{
				return result;
			}
			
			// Each of the MaxItemCount rolls is independent, so the same item can be won more than
			// once, and a draw roll adds nothing.
			for(int i = 0; i < info.MaxItemCount; i++)
			{
				FindItem(randTable, result, ref preChance);
			}
		}
		return result;
	}
	
	/// <summary>
	/// Chooses one reward slot out of ten by float weight, returning an ItemGroupExResult or null.
	/// </summary>
	public System.Object GetItemGroupExResult(string key)
	{
		T_ItemGroupEx info = DB.instance.GetT_ItemGroupEx(key);
		
		if(info != null)
		{
			float chance = 0;
			
			List<ItemGroupExResult> randTable = new List<ItemGroupExResult>();
			
			for(int i = 1; i < 11; i++)
			{
				ItemGroupExResult returnResult = new ItemGroupExResult();
				
				string tName = "RewardType" + i.ToString();
				System.Type type = info.GetType();
				FieldInfo typeField = type.GetField(tName);
				returnResult.type = (int)typeField.GetValue(info);
				
				string cName = "RewardCode" + i.ToString();
				FieldInfo codeField = type.GetField(cName);
				returnResult.code = (int)codeField.GetValue(info);

				string rName = "RewardChance" + i.ToString();
				FieldInfo chanceField = type.GetField(rName);
				// The unboxing cast needs each RewardChance field to be declared float; the
				// running total makes chance cumulative.
				chance += (float)chanceField.GetValue(info);
				returnResult.chance = chance;
				
				string nName = "RewardCount" + i.ToString();
				FieldInfo numField = type.GetField(nName);
				returnResult.cnt = (int)numField.GetValue(info);
				
				randTable.Add(returnResult);
			}
			// With weights 10, 0 and 30 the totals are 10, 10 and 40; a roll of 25 picks slot 3,
			// and a zero-weight slot is never chosen.
			float randNum = UnityEngine.Random.Range(0.0f, chance);
			for(int i = 0; i < 10; i++)
			{
				if(randNum < randTable[i].chance)
				{
					return randTable[i];
				}
			}
		}
		
		// Also reached when every weight is 0, since the roll is then 0 and no total exceeds it.
		return null;
	}
	
	
	/// <summary>
	/// Grants a rolled item group: experience, money, then each item.
	/// </summary>
	public void AddItemGroup(ItemGroupResult result)
	{
		MyPlayerInfo.AddEXP(result.exp);
		MyPlayerInfo.UpdateMoney(result.priceType, result.price);
		
		for(int i = 0; i < result.item.Count; i++)
		{
			string key = (string)result.item[i];
			int count = (int)result.itemCount[i];
			
			T_Item item = DB.instance.GetT_Item(key);
			
			// 인벤토리에 전부 들어갈 수 있으면
			if(item != null && MyPlayerInfo.AddInventoryItem((int)INVEN_TYPE.ITEM, item, count))
			{
				MyPlayerInfo.UpdateInventoryItemCnt((int)INVEN_TYPE.ITEM, item, count);
			}
			else if(item != null)
			{
				MyPlayerInfo.UpdateMoney(1, item.SellPrice);
			}
		}
	}
	
	/// <summary>
	/// Applies one rolled reward; it returns false only when the inventory refuses an item or
	/// object. Cash rewards and unknown types add nothing but still return true.
	/// </summary>
	public bool AddItemGroupEx(ItemGroupExResult result)
	{
		switch(result.type)
		{
		case (int)GOLD_TYPE.EXP:
			MyPlayerInfo.AddEXP(result.cnt);
			break;
		case (int)GOLD_TYPE.COIN:
			MyPlayerInfo.UpdateMoney((int)REQ_ITEM_TYPE.COIN, result.cnt);
			break;
		case (int)GOLD_TYPE.FRIENDLYPOINT:
			MyPlayerInfo.UpdateMoney((int)REQ_ITEM_TYPE.FRIENDLYPOINT, result.cnt);
			break;
		case (int)GOLD_TYPE.CASH: // 캐쉬
			break;
		case (int)GOLD_TYPE.ITEM: // 아이템
			T_Item itemInfo = DB.instance.GetT_Item(result.code.ToString());
			if(MyPlayerInfo.AddInventoryItem((int)INVEN_TYPE.ITEM, itemInfo, result.cnt))
			{
				MyPlayerInfo.UpdateInventoryItemCnt((int)INVEN_TYPE.ITEM, itemInfo, result.cnt);
			}
			else
			{
				return false;
			}
			break;
		case (int)GOLD_TYPE.OBJECT:
			T_Object objInfo = DB.instance.GetT_Object(result.code.ToString());
			
			if(MyPlayerInfo.AddInventoryItem((int)INVEN_TYPE.OBJECT, objInfo, result.cnt))
			{
				MyPlayerInfo.UpdateInventoryItemCnt((int)INVEN_TYPE.OBJECT, objInfo, result.cnt);
			}
			else
			{
				return false;
			}	
			
			break;
		}
		
		return true;
	}
	
	/// <summary>
	/// Draws an integer in [0, preChance); with contiguous half-open bands exactly one band
	/// matches, and a "draw" match adds nothing.
	/// </summary>
	void FindItem(Dictionary<string, List<int>> randTable, ItemGroupResult result, ref int preChance)
	{
		int randNum = UnityEngine.Random.Range(0, preChance);
		
		Dictionary<string, List<int>>.Enumerator iter = randTable.GetEnumerator();
		for(int i = 0; i < randTable.Count; i++)
		{
			iter.MoveNext();
			
			if(iter.Current.Value[0] <= randNum)
			{
				if(iter.Current.Value[1] > randNum)
				{
					if(iter.Current.Key != "draw")
					{
						result.item.Add(iter.Current.Key);
						result.itemCount.Add(iter.Current.Value[2]);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Picks a hatched pet in two weighted steps. First a group within the egg group is chosen,
	/// then a row within that group.
	/// </summary>
	public T_EggHatch GetHatchPet(int keyIndex)
	{
		Dictionary<string, List<int>> groupTable = new Dictionary<string, List<int>>();
		int preGroupChance = 0;
		
		string curGroup = null;

		Dictionary<string, T_EggHatch>.Enumerator iter = DB.instance.T_EggHatchDictionary.GetEnumerator();
		for(int i = 0; i < DB.instance.T_EggHatchDictionary.Count; i++)
		{
			iter.MoveNext();
			
			T_EggHatch info = iter.Current.Value;
			
			if(keyIndex == info.EggGroup)
			{
				// A group's weight comes from the first row of that group met in the table; later
				// rows of the same group do not add to it.
				if(!groupTable.ContainsKey(info.Group))
				{
					List<int> preGroup = new List<int>();
					preGroup.Add(preGroupChance);
					preGroup.Add(preGroupChance + info.GroupChance);
					groupTable.Add(info.Group, preGroup);
					preGroupChance += info.GroupChance;
				}
			}
		}
		
		// For example, groups weighted 70 and 30 give rolls 0 to 69 for the first and 70 to 99 for
		// the second.
		int randGroupNum = UnityEngine.Random.Range(0, preGroupChance);
		
		Dictionary<string, List<int>>.Enumerator g_iter = groupTable.GetEnumerator();
		for(int i = 0; i < groupTable.Count; i++)
		{
			g_iter.MoveNext();
			
			if(g_iter.Current.Value[0] <= randGroupNum)
			{
				if(g_iter.Current.Value[1] > randGroupNum)
				{
					curGroup = g_iter.Current.Key;
				}
			}
		}
		
		int curChance = 0;
		Dictionary<string, List<int>> randTable = new Dictionary<string, List<int>>();
		iter = DB.instance.T_EggHatchDictionary.GetEnumerator();
		for(int i = 0; i < DB.instance.T_EggHatchDictionary.Count; i++)
		{
			iter.MoveNext();
			
			T_EggHatch info = iter.Current.Value;
			
			if(keyIndex == info.EggGroup && curGroup == info.Group)
			{
				List<int> preChance = new List<int>();
				preChance.Add(curChance);
				preChance.Add(curChance + info.Chance);
				randTable.Add(info.KeyIndex, preChance);
				curChance += info.Chance;
			}
		}
		
		// Rows of the chosen group are weighted by their own Chance; null is returned when no row
		// matches.
		int randNum = UnityEngine.Random.Range(0, curChance);
		
		g_iter = randTable.GetEnumerator();
		for(int i = 0; i < randTable.Count; i++)
		{
			g_iter.MoveNext();
			
			if(g_iter.Current.Value[0] <= randNum)
			{
				if(g_iter.Current.Value[1] > randNum)
				{
					return DB.instance.GetT_EggHatch(g_iter.Current.Key);
				}
			}
		}

		return null;
	}
	
	/// <summary>
	/// Coins and hearts use localized strings, cash the fixed text "POP", and any other type an
	/// empty string.
	/// </summary>
	public string GetPriceString(int priceType)
	{
		switch(priceType)
		{
		case (int)REQ_ITEM_TYPE.COIN:
			return StringManager.instance.GetString("STR030");
		case (int)REQ_ITEM_TYPE.CASH:
			return "POP";
		case (int)REQ_ITEM_TYPE.FRIENDLYPOINT:
			return StringManager.instance.GetString("COMMON_HEART");
		default:
			return string.Empty;
		}		
	}

	void ShowInfoPanel_NGUI()
	{
		MainInfoAlpha(1f);
		
		TweenAlpha.Begin(questScrollList.gameObject, 0.5f, 1);
	}

	/// <summary>
	/// Moves the design range panel to the given x and y, keeping its z, marks it active through
	/// Object_Data, and shows the placement grid.
	/// </summary>
	public void Design_SelectObject(UnityEngine.Vector2 position, UIPanel designRange)
	{
		designRange.transform.position = Variable.GetVector3 ( position.x, position.y, designRange.transform.position.z );
		designRange.GetComponent<Object_Data> ().data = true;
		SceneManager.instance.worldManager.grid.ShowGrid ();
	
		UIButton sell_btn 	= designRange.transform.FindChild("Button (Design Sell)")		.GetComponent<UIButton>();
		UIButton invetn_btn = designRange.transform.FindChild("Button (Design Inventory)")	.GetComponent<UIButton>();

		if( sell_btn != null && invetn_btn != null )
		{
			// Sell and inventory buttons are shown only for a moving object with a positive
			// SellPrice; without object data they keep their last state.
			if( SceneManager.instance.worldManager.ObjectMovingMode.objectData != null )
			{
				if( SceneManager.instance.worldManager.ObjectMovingMode.objectData.SellPrice > 0  )
				{
					sell_btn.gameObject  .SetActive( true );
					invetn_btn.gameObject.SetActive( true );
				}
				else 
				{
					sell_btn.gameObject  .SetActive( false );
					invetn_btn.gameObject.SetActive( false );
				}
			}
		}
	}
	
	// Empty
	public void Design_SelectEmpty()
	{
		// Clears the design selection: hides the range panel, resets its Object_Data flag and
		// hides the grid.
		UIManagerScript.instance.DesignRangeObj.SetActive(false);
		UIManagerScript.instance.DesignRangeObj.GetComponent<Object_Data> ().data = false;
		SceneManager.instance.worldManager.grid.HideGrid ();
	}
	
	public void ObjectInstall_MoveRange(UnityEngine.Vector2 position)
	{
		// Finds the placed range by its clone name "Object Range(Clone)", keeping its z.
		GameObject designRange = GameObject.Find ("Object Range(Clone)");
		designRange.transform.position = Variable.GetVector3 ( position.x, position.y, designRange.transform.position.z );
	}

	/// <summary>
	/// Returns the first gift box item whose group and grade match the pet, in table order, or
	/// null.
	/// </summary>
	public T_Item GetGiftBoxItem(T_Pet pet)
	{
		Dictionary<string, T_GiftBox>.Enumerator iter = DB.instance.T_GiftBoxDictionary.GetEnumerator();
		for(int i = 0; i < DB.instance.T_GiftBoxDictionary.Count; i++)
		{
			iter.MoveNext();
			
			if(pet.Group == iter.Current.Value.Group)
			{
				if(pet.Grade == iter.Current.Value.Grade)
				{
					return iter.Current.Value.Item.linkT_Item;
				}
			}
		}
		
		return null;
	}
	
	void Update()
	{
		// Advances the player data once per frame before the point mark effects.
		MyPlayerInfo.Update();
		
		if(pointMark1 != null && pointMark1.enabled)
		{
	        // |sin(4t)| repeats every π/4 seconds, about 0.79 s, fading the mark between 0 and 1.
	        float a = Mathf.Abs(Mathf.Sin(Time.time * 4));
			pointMark1.alpha = a;
	    }
		
		if(pointMark2 != null && !pointMark2.enabled)
		{
	        float a = Mathf.Abs(Mathf.Sin(Time.time * 4));
			pointMark2.alpha = a;
	    }
	}
	
	/// <summary>
	/// Opens the quest whose key is the clicked slot's name; ignored in design mode.
	/// </summary>
	void SelectQuestList(GameObject pGO)
	{
		if(SceneManager.instance.worldManager.isDesignMode)
			return;

		SelectQuest = int.Parse(pGO.name);
		
		UIManagerScript.instance.ShowPanel(UI_PANEL.QUEST_PANEL);
	}
	
	public void SelectGuestBook()
	{
        UIManagerScript.instance.ShowPanel(UI_PANEL.GUESTBOOK_PANEL);
	}
	
	/// <summary>
	/// Rolls an upgraded pet from the slots Pet_Ref0 to Pet_Ref2, weighted by Chance0 to Chance2.
	/// </summary>
	public T_Pet GetUpgradePetEx(T_Pet pet)
	{
		if(pet.UpgradeInfo.linkT_PetUpgradeInfo == null)
			return null;
		
		T_PetUpgradeInfo info = pet.UpgradeInfo.linkT_PetUpgradeInfo;
		
		int preChance = 0;
		Dictionary<string, List<int>> randTable = new Dictionary<string, List<int>>();
		
		for(int i = 0; i < 3; i++)
		{
			string tName = "Pet_Ref" + i.ToString();
			System.Type type = info.GetType();
			FieldInfo petRefField = type.GetField(tName);
			T_PetLink petRef = (T_PetLink)petRefField.GetValue(info);
			
			string cName = "Chance" + i.ToString();
			FieldInfo chanceField = type.GetField(cName);
			int chance = (int)chanceField.GetValue(info);
			
			if(petRef.linkT_Pet != null)
			{
				List<int> randRange = new List<int>();
				randRange.Add(preChance);
				randRange.Add(preChance + chance);
				randTable.Add(petRef.key, randRange);
				preChance += chance;

			}
		}

		// The roll is always in 0 to 99, so the slot chances are expected to total 100; a roll at
		// or above their total returns null.
		int randNum = UnityEngine.Random.Range(0, 100);
		
		Dictionary<string, List<int>>.Enumerator iter = randTable.GetEnumerator();
		for(int i = 0; i < randTable.Count; i++)
		{
			iter.MoveNext();
			
			if(iter.Current.Value[0] <= randNum)
			{
				if(iter.Current.Value[1] > randNum)
				{
					T_Pet petInfo = DB.instance.GetT_Pet(iter.Current.Key);
					
					// A fanfare sound is chosen by the result's grade; other grades play nothing.
					switch((PET_GRADE)petInfo.Grade)
					{
					case PET_GRADE.N:
						GameManager.instance.PlayEffectSound("SE_Effect_Acclaim0");
						break;
					case PET_GRADE.B:
						GameManager.instance.PlayEffectSound("SE_Effect_Acclaim1");
						break;
					case PET_GRADE.A:
						GameManager.instance.PlayEffectSound("SE_Effect_Acclaim2");
						break;
					case PET_GRADE.S:
						GameManager.instance.PlayEffectSound("SE_Effect_Acclaim3");
						break;
					default:
						break;
					}
					
					return petInfo;
				}
			}
		}
		
		return null;
	}

	public void SetNumber(UISprite[] toggle, int number)
	{
		SetNumber (toggle, number, true);
	}
	/// <summary>
	/// Shows a number as digit sprites named "0" to "9"; every sprite is hidden first, and the
	/// number must not have more digits than the array has sprites.
	/// </summary>
	public void SetNumber(UISprite[] toggle, int number, bool rightAnchor)
	{
		for(int i = 0; i < toggle.Length; i++)
		{
			if(toggle == null)
				return;
			
			toggle[i].gameObject.SetActive(false);
		}

		// Right anchored, element 0 gets the last digit, so 307 gives "7", "0", "3"; otherwise the
		// last element gets the first digit, filling from the end.
		if (rightAnchor) 
		{
			char[] temp = number.ToString ().ToCharArray ();
			for (int i = 0; i < temp.Length; i++) 
			{
				toggle [i].gameObject.SetActive (true);
				WorldUIScript.instance.SetIcon_NGUI (toggle [i], temp [temp.Length - 1 - i].ToString ());
			}
		} 
		else
		{
			char[] temp = number.ToString ().ToCharArray ();
			for (int i = 0; i < temp.Length; i++) 
			{
				toggle [toggle.Length - 1 - i].gameObject.SetActive (true);
				WorldUIScript.instance.SetIcon_NGUI (toggle [toggle.Length - 1 - i], temp [i].ToString ());
			}
		}
	}

	/// <summary>
	/// Only active when BuildVersion.ISVERSION(65536) is true; it needs a connection and requests
	/// the player's raid info on their own map once the raid level is reached.
	/// </summary>
	public void SelectRaid()
	{
		if(SceneManager.instance.worldManager.isDesignMode)
			return;
		
		if (BuildVersion.ISVERSION (65536))
		{
			if(!NetworkManager.instance.bOnline)
			{
				PopupManager.instance.ShowPopup ((int)POPUP_SLOT.SERVER_NONE);
				return;
			}
			
			// 레벨 체크
			if(SceneManager.instance.sceneStatus != SCENE_STATUS.FRIEND_SCENE &&
			   MyPlayerInfo.playerInfo.lvl >= DataEnum.GetInt(T_GAMEINTDATA.RAID_OPEN_LEVEL))
			{
				RaidManager.instance.RaidInfoReq( MyPlayerInfo.playerID );
			}
		}
	}

	public void SelectCooperation()
	{
		if (BuildVersion.ISVERSION (65536))
		{
            if (!NetworkManager.instance.bOnline)
            {
                PopupManager.instance.ShowPopup((int)POPUP_SLOT.SERVER_NONE);
                return;
            }
			
			// Picks the first placed object of RAID type; with none, a warning popup appears.
			foreach(KeyValuePair<int, TileObject> item in SceneManager.instance.worldManager.tileObjectDictionary)
			{
				if(item.Value.objectData.WorldObjectType == (int)WORLD_OBJECT_TYPE.RAID)
				{
					WorldUIScript.instance.PickObject(item.Value);
					return;
				}
			}
			
			PopupManager.instance.ShowPopup(POPUP.TYPE0, StringManager.instance.GetString("WARNING"), StringManager.instance.GetString( "COOP_NONE" ) );
		}
	}
	
	public void SelectWorkBoard()
	{
        if (!NetworkManager.instance.bOnline)
        {
            PopupManager.instance.ShowPopup((int)POPUP_SLOT.SERVER_NONE);
            return;
        }
		
		// The request sent depends on BuildVersion.ISVERSION(65536).
		if (BuildVersion.ISVERSION (65536)) {
			NetworkManager.instance.GetPetWorkBoardReq(MyPlayerInfo.playerID);
		} else {
			NetworkManager.instance.WorkingPetListNewReq(PetListScript_NGUI.PETLIST_STATUS.COOPERATION_STATUS);
		}
	}
	
	public void SelectFriendRaid()
	{
		if (BuildVersion.ISVERSION (65536))
		{
			if(!NetworkManager.instance.bOnline)
			{
				PopupManager.instance.ShowPopup ((int)POPUP_SLOT.SERVER_NONE);
				return;
			}
			
			RaidManager.instance.RaidInfoReq( FriendPlayerInfo.playerID );
		}
	}

	/// <summary>
	/// Adds value to the stored cash and asks open panels to redraw their money; GameObject.Find
	/// skips inactive objects, so closed panels are not messaged.
	/// </summary>
	public void UpdateCashUI( int value )
	{
		MyPlayerInfo.playerInfo.cash_money += value;
		
		GameObject invScript = GameObject.Find( "InventoryPanel Controller" );
		if( invScript != null )
			invScript.SendMessage("UpdateMoney");
		
		GameObject petBookScript = GameObject.Find( "PetBookPanel_NGUI Controller" );
		if( petBookScript != null )
			petBookScript.SendMessage("UpdateMoney");
		
		GameObject marketScript = GameObject.Find( "MarketPanel Controller" );
		if( marketScript != null )
			marketScript.SendMessage("UpdateMoney");
		
		GameObject pocketScript = GameObject.Find( "PocketPanel Controller" );
		if( pocketScript != null )
			pocketScript.SendMessage("UpdateMoney");
		
		instance.cashmoneyText.text = MyPlayerInfo.playerInfo.cash_money.ToString("#,0");
	}
	
	public void ShowTip(string contents)
	{
		// The tooltip is shown only when both the menu and info objects are active.
		if( menuButton[0].activeSelf && mainInfo[0].activeSelf )
		{
			tipBtn.gameObject.SetActive(true);
			tipBtn.transform.FindChild("Label").GetComponent<UILabel>().text = contents;
		}
	}
	
	// point mark1
	public void SetActivePointMark1( bool isActive )
	{
		// The two point marks are mutually exclusive: turning one on turns the other off, and the
		// shared panel follows the requested state.
		tutorialPointPanel.transform.gameObject.SetActive( isActive );
		pointMark1.gameObject.SetActive( isActive );
		pointMark2.gameObject.SetActive( !isActive );
	}
	
	// point mark2
	public void SetActivePointMark2( bool isActive )
	{
		tutorialPointPanel.transform.gameObject.SetActive( isActive );
		pointMark2.gameObject.SetActive( isActive );
		pointMark1.gameObject.SetActive( !isActive );
	}
	
	// NGUI pointMark1을 원하는 world 위치로 position 옮긴다.
	public void SetPointMarkWorldToScreenPosition( Vector3 pos )
	{
		// active pointMark1
		SetActivePointMark1( true );

		// Maps the world position to screen space with the main camera, then into NGUI world
		// space, so the mark appears over the object.
		Vector3 iPos = Camera.main.WorldToScreenPoint(pos);
		Vector3 Target = AndroidManager.Instance.nguiCamera.ScreenToWorldPoint(iPos);
		pointMark1.transform.position = Target;
	}
	
	// pointMark2를 NGUI position 좌표에 옮긴다.
	public void SetPointMarkUIPositionToScreenPosition( Vector3 pos )
	{
		// active pointMark2
		SetActivePointMark2( true );
		
		// Unlike the world version, this takes a position already in the mark's local UI space.
		pointMark2.transform.localPosition = pos; 
	}
	
	// ViewUI Panel의 ViewCamera 스크롤을 비/활성 시킨다.
	// isScale = true -> 활성화
	// isScale = false -> 비활성화
	public void IsViewUICameraDraggable( bool isScale )
	{
		// A scale of 0 on both axes stops the view camera from dragging; 1 restores normal
		// dragging.
		GameObject viewUI = GameObject.Find( "View UI (2D)" ).gameObject;
		UIDraggableCamera viewUiDragCamera = viewUI.transform.FindChild( "View Camera" ).GetComponent<UIDraggableCamera>();
		
		if( isScale )
		{
			viewUiDragCamera.scale.x = 1.0f;
			viewUiDragCamera.scale.y = 1.0f;
		}
		else 
		{
			viewUiDragCamera.scale.x = 0.0f;
			viewUiDragCamera.scale.y = 0.0f;
		}
	}
	
	// 이 함수에서 리턴하는 타일 오브젝트만 허용한다.
	public bool IsTutorialTileObject( GameObject obj )
	{
		// Returns false outside tutorial mode. In the tutorial, objects without a TileCollider are
		// rejected, the four listed keys are accepted only in steps 2_4, 2_5 and 2_7, and every
		// other key is accepted.
		if( TUTORIAL_TABLE.IsTutorialMode() )
		{
			TileCollider tileCollider = obj.GetComponent<TileCollider>();
			
			if( tileCollider != null )
			{
				string key = tileCollider.tileObject.objectData.KeyIndex;
				
				switch( key )
				{
				// cage
				case "11000": 
				case "20001":
				case "99001":
				case "20009":
					switch( TUTORIAL_TABLE.step )
					{
					case (int)TUTORIAL_STEP.STEP_2_4:
					case (int)TUTORIAL_STEP.STEP_2_5:
					case (int)TUTORIAL_STEP.STEP_2_7:
						return true;

					default:
						return false;
					}

				default:
					return true;
				}
			}
			else 
			{
				return false;
			}
		}
		else 
			return false;
	}
	
	/// <summary>
	/// Returns true only in tutorial mode and only in the listed steps; otherwise false.
	/// </summary>
	public bool IsTutorialCharacter( Character obj )
	{
		if( TUTORIAL_TABLE.IsTutorialMode() )
		{
			switch( TUTORIAL_TABLE.step )
			{
			case (int)TUTORIAL_STEP.STEP_2_8:
			case (int)TUTORIAL_STEP.STEP_3_1:
			case (int)TUTORIAL_STEP.STEP_3_4:
			case (int)TUTORIAL_STEP.STEP_3_6:
			case (int)TUTORIAL_STEP.STEP_2_1:
				return true;
				
			default:
				return false;
			}
		}
		else
			return false;
	}
	
	// 친구 초대 진행
	void SelectFriendInvite()
	{
		// 친구 초대 메시지 표시(확인, 취소)
		PopupManager.instance.ShowPopup(POPUP.TYPE1, StringManager.instance.GetString("STR056"), StringManager.instance.GetString("INVITE_FRIEND"), StringManager.instance.GetString("POPUP_OK"), StringManager.instance.GetString("POPUP_NO"));
		// 초대 메시지 발송 메소드(주입)
		PopupManager.instance.SelectPopupButton0Event += SelectFriendInviteOK;
	}
	
	/// <summary>
	/// Builds an invite for the friend being visited, with one ID and snsType 11, and sends it in a
	/// coroutine.
	/// </summary>
	void SelectFriendInviteOK()
	{
        // Invite Req
        Friend_Invite_Req friendInviteReq = new Friend_Invite_Req();
        friendInviteReq.snsType = 11;
        friendInviteReq.snsIDs = new string[1];
        friendInviteReq.snsIDs[0] = FriendPlayerInfo.playerID.ToString();
        StartCoroutine("FriendInviteReq", friendInviteReq);
	}
  
    /// <summary>
    /// Sends the invite and reports the result in popups.
    /// </summary>
    IEnumerator FriendInviteReq( Friend_Invite_Req friendInviteReq ) 
	{
		// Quest type 23 is credited with the number of invited IDs before the server responds, so
		// it counts even if the request fails.
		instance.CheckQuestProgress( 23, friendInviteReq.snsIDs.Length );

		string str = JsonConvert.SerializeObject(friendInviteReq);
		
		if (BuildVersion.ISVERSION (256))
		{
			Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Send : " + str);
		}
		Encoding encoding = Encoding.UTF8;
		byte[] result = encoding.GetBytes(str);
		// The MD5 checksum of the body goes into the shared request headers used below.
		WWWManager.instance.SetMD5ChecksumHeaders(result);
		
		WWW www = new WWW( URL_TABLE.friend_invite, result, WWWManager.instance.headers);
		float fDelayTime = 0.0f;
		// Polls each frame for up to 10 seconds of scaled time; it stops early on completion or on
		// an error.
		while(!www.isDone && www.error == null && fDelayTime <  10.0f)  
		{ 
			fDelayTime += Time.deltaTime;
			yield return 0;
		}
		
		
		if (www.error == null) 
		{
			if(fDelayTime <  10.0f)
			{
				if (BuildVersion.ISVERSION (256))
					Debug.Log("ALRARO === " + MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + www.text);
				
				JsonExSerializer.Serializer serializerRes = new JsonExSerializer.Serializer (typeof(INVITE_RES));
				INVITE_RES res = (INVITE_RES)serializerRes.Deserialize (www.text);

				// A response whose checksum header fails the check produces no popup at all.
				if( WWWManager.instance.IsRightResponseMD5ChecksumHeader( www ) )
				{
					if(res.result == 0)
					{
						UIButton friendInvite = friendButton[0].transform.FindChild("FriendInvite").GetComponent<UIButton>() as UIButton;
						friendInvite.gameObject.SetActive(false);
						// Only the first invite result is checked; codes 0 and 1202 show the same
						// notice, 1201 its own message, and any other code the error popup.
						switch(res.RESULT_INVITE[0].result)
						{
						case 1202:
						case 0:
							PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("NOTICE"), DB.instance.GetString("STR057"));
							break;
						case 1201:
							PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("STR015"), DB.instance.GetString("STR069"));
							break;
						default:
							PopupManager.instance.ShowErrorPopup(res.RESULT_INVITE[0].result);
							if (BuildVersion.ISVERSION (256))
								Debug.Log("[E]Error : GameServerError[E]" + MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + res.RESULT_INVITE[0].result);
							break;
						}
					}
					else if(res.result == 1)
					{
						PopupManager.instance.ShowPopup((int)POPUP_SLOT.SERVER_DB_ERROR_1);
					}
					else if(res.result == 3)
					{
						PopupManager.instance.ShowPopup((int)POPUP_SLOT.SERVER_ERROR_NO_USER_DATA);
					}
					else 
					{
						PopupManager.instance.ShowErrorPopup(res.result);
						if (BuildVersion.ISVERSION (256))
							Debug.Log("ALRARO === [E]Error : GameServerError[E]" + MethodBase.GetCurrentMethod().DeclaringType + "[E]CODE : " + res.result);
					}
				}
			}
			else
			{
				// On timeout the error is reported, then the coroutine still waits for the request
				// to finish before cleaning up.
				NetworkManager.instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + MethodBase.GetCurrentMethod().DeclaringType);
				yield return www;
			}
		} 
		else
		{
			// A transport error marks the game offline and shows the server error popup.
			NetworkManager.instance.setOnline(false);
			PopupManager.instance.ShowPopup((int)POPUP_SLOT.SERVER_DB_ERROR_2, www.error);
			if (BuildVersion.ISVERSION (256))
				Debug.Log("ALRARO === [E]Error : www.error[E]" + MethodBase.GetCurrentMethod().DeclaringType + " : " + www.error);
			if (BuildVersion.ISVERSION (256))
				foreach(KeyValuePair<string, string> item in www.responseHeaders)
				{
					Debug.Log("ALRARO === Key : " + item.Key + " : value : " + item.Value);
				}
		}

		www.Dispose ();
		www = null; 
		// Cleared on every exit path that reaches the end, after the request is disposed.
		NetworkManager.instance.bTimeoutCheck = false;
	}
	
	/// <summary>
	/// All three alpha helpers fade every element of their array over 0.5 seconds to the given
	/// alpha.
	/// </summary>
	public void FriendButtonAlpha(float alpha)
	{
		for(int i = 0; i < friendButton.Length; i++)
		{
			TweenAlpha.Begin(friendButton[i], 0.5f, alpha);
		}
	}
	private void MainInfoAlpha(float alpha)
	{
		for(int i = 0; i < mainInfo.Length; i++)
		{
			TweenAlpha.Begin(mainInfo[i].gameObject, 0.5f, alpha);
		}
	}
	private void MenuButtonAlpha(float alpha)
	{
		for(int i = 0; i < menuButton.Length; i++)
		{
			TweenAlpha.Begin(menuButton[i], 0.5f, alpha);
		}
	}

	public void DefaultImageDownload(string defaultImageUrl)
	{
		// Started by name with the URL as its single argument.
		StartCoroutine("DefaultImageDownloadCor", defaultImageUrl);
	}

	/// <summary>
	/// Reads the bundled default picture into a new texture; on error the cached default image is
	/// left unchanged.
	/// </summary>
	IEnumerator DefaultImageDownloadCor(string defaultImageUrl)
	{
		WWW www = new WWW (defaultImageUrl);

		yield return www;

		if (www.error == null)
		{
			// The 4x4 size is only a placeholder; LoadImageIntoTexture replaces it with the loaded
			// image.
			Texture2D texture = new Texture2D (4, 4, TextureFormat.DXT5, false);
			www.LoadImageIntoTexture(texture);

			defaultImage = texture;
		}

		www.Dispose ();
		www = null;
	}
}
