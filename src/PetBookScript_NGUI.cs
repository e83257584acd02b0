/*
 * Drives the pet book panel: a tabbed, scrolling list of the player's pets in all, love, upgrade
 * and sell views, plus a collection view that shows which variants of each pet kind the server has
 * recorded and whether their reward can be claimed. Start builds the collection key list once,
 * then Show reopens whichever category MainUIScript_NGUI last recorded. ShowPetBook stores the new
 * category, highlights its tab, swaps the two drag panels and calls UpdatePetBookPanel, which
 * rebuilds either the pet rows or the collection rows. Rows are filled lazily by delegates given
 * to UIDraggablePanel2.Init, which read itemlist or petCollectionKey by row index and store each
 * row's payload in its Object_Data. Clicks reach SelectPetBookListItem, which opens a per-row
 * button group, buys slots, moves pets between book and world, or starts coroutines that post
 * checksummed JSON, wait up to about ten seconds and apply the result to MyPlayerInfo.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Newtonsoft.Json;

/// <summary>
/// The current category lives in MainUIScript_NGUI.instance.curPetBookCategory_NGUI rather than in
/// this component, so reopening the panel shows the tab that was last chosen. Most methods read
/// that shared value instead of taking the category as a parameter.
/// </summary>
public class PetBookScript_NGUI : MonoBehaviour
{
	public const int MAX_PET = 99;
	public const int MAX_WORLD_PET = 30;
	/// <summary>
	/// Values start at 1 so that category minus one indexes petbookTab: ALL (1) selects tab 0 and
	/// COLLECTION (5) selects tab 4.
	/// </summary>
	public enum PETBOOK_CATEGORY { ALL = 1, LOVE, UPGRADE, SELL, COLLECTION }

	/// <summary>
	/// One background sprite per category, in enum order. The selected tab gets "BG_Tap1" and every
	/// other tab gets "BG_Tap".
	/// </summary>
	public UISlicedSprite[] petbookTab = new UISlicedSprite[5];

	public UIPanel petbookPanel;
	public UILabel gameMoney;
	public UILabel cashMoney;
	public UILabel lovelyPoint;
	public UILabel petPoint;
	public UILabel decoPoint;
	public UILabel landmarkPoint;

	public UILabel petCount;

	public UIDraggablePanel2 petDragPanel;
	public UIGrid petGrid;
	public UIDraggablePanel2 collectionDragPanel;
	public UIGrid collectionGrid;

	
	public GameObject petBookItemPref;
	public GameObject collectionItemPref;

	/// <summary>
	/// Row of the most recent click, or null when a click was ignored. The sell confirmation and
	/// the love effect read their target row from here, so it must be set before those popups or
	/// effects run.
	/// </summary>
	private UIDragPanelContents lastClickDpc;

	public GameObject loveEff;
	
	public TweenScale lovelyBack;
	public TweenScale gamemoneyBack;
	public TweenScale cashmoneyBack;

	private UIListItem item;

	/// <summary>
	/// Backing data for the pet list, rebuilt by UpdatePetTab: matching pets first, then filler
	/// entries up to the inventory capacity, then one trailing "plus" entry for buying a slot.
	/// </summary>
	private List<PET_INFO> itemlist = new List<PET_INFO>();

	/// <summary>
	/// Collection records from the last successful GetPetCollectionInfoReq, matched by petCD
	/// against table keys. The list is cleared and refilled on each successful fetch; until then it
	/// is empty, so no slot counts as collected.
	/// </summary>
	List<PET_COLLECTION_INFO> petCollection = new List<PET_COLLECTION_INFO>();
	/// <summary>
	/// Table keys of every grade 1, non-campground pet, in dictionary enumeration order. Filled
	/// once in Start; its count is the number of collection rows and each key names one row.
	/// </summary>
	ArrayList petCollectionKey = new ArrayList();

	string[] strJob = { string.Empty, "1_FARM", "2_PRODUCTION", "3_COMPOUND", "4_ADVENTURE"};

	/// <summary>
	/// False means the next list Init should reposition the grid and scroll back to the top. Once
	/// that happens it is set true, and later redraws keep the current scroll position. The flag is
	/// shared by the pet and collection panels.
	/// </summary>
	bool bInitCheck;

	// Use this for initialization
	void Start ()
	{
		// Rescales the panel's scroll lists for the screen resolution before any rows are built.
		GameManager.ConvertUIResolutionNGUI_ScrollLists(petbookPanel, Variable.GetVector3(0f, 0f, 2000f));

		// Must run before Show, because the collection tab sizes its list from petCollectionKey.
		InitScrollList();

		Show();
	}

	void InitScrollList()
	{
		// Walks the pet table with an explicit enumerator for exactly Count steps, which visits
		// each entry once.
		Dictionary<string,T_Pet>.Enumerator enumer = DB.instance.T_PetDictionary.GetEnumerator();

		for (int i=0;i<DB.instance.T_PetDictionary.Count;i++)
		{
			enumer.MoveNext();
			// Only grade 1 entries become row keys; UpdateCollectionListItem later derives the
			// sibling variant keys from each one.
			if( enumer.Current.Value.Grade == 1 && enumer.Current.Value.Type != (int)PET_TYPE.CAMPGROUND) petCollectionKey.Add(enumer.Current.Key);
		}
	}

	void ShowMainText()
	{
		// The child paths are fixed; if the prefab hierarchy is renamed, FindChild returns null
		// and the GetComponent calls below throw.
		Transform contents = petbookPanel.transform.FindChild("Panel (UI)").FindChild("Contents");

		UILabel reward3 = contents.FindChild("RewardType3").FindChild("Label").GetComponent<UILabel>();
		UILabel all = contents.FindChild("Label (1All)").GetComponent<UILabel>();
		UILabel love = contents.FindChild("Label (2Love)").GetComponent<UILabel>();
		UILabel upgrade = contents.FindChild("Label (3UpGrade)").GetComponent<UILabel>();
		UILabel sell = contents.FindChild("Label (4Sell)").GetComponent<UILabel>();
		UILabel collection = contents.FindChild("Label (5Collection)").GetComponent<UILabel>();

		reward3.text = StringManager.instance.GetString("STR089");
		
		all.text = StringManager.instance.GetString("PETBOOK_STR2");
		
		love.text = StringManager.instance.GetString("STR039");
		
		upgrade.text = StringManager.instance.GetString("STR040");
		
		sell.text = StringManager.instance.GetString("STR018");
		
		collection.text = StringManager.instance.GetString("PETBOOK_STR3");
	}
	
	/// <summary>
	/// Entry point when the panel opens. The collection tab cannot be drawn without server data, so
	/// it either falls back to ALL when offline or fetches first and draws from the coroutine.
	/// </summary>
	void Show()
	{
		ShowMainText();

		if(MainUIScript_NGUI.instance.curPetBookCategory_NGUI == PETBOOK_CATEGORY.COLLECTION)
		{
			// Offline the collection cannot be fetched, so ALL is shown instead; ShowPetBook then
			// overwrites the stored category with ALL.
			if(!NetworkManager.instance.bOnline)
			{
				ShowPetBook(PETBOOK_CATEGORY.ALL);
			}
			else
			{
				// The pet list is hidden while the request runs; ShowPetBook(COLLECTION) turns on
				// the collection panel once the response arrives.
				petDragPanel.gameObject.SetActive(false);
				StartCoroutine("GetPetCollectionInfoReq");
			}
		}
		else
		{
			ShowPetBook(MainUIScript_NGUI.instance.curPetBookCategory_NGUI);
		}
	}
	
	/// <summary>
	/// Single path for switching the visible category: it stores eCategory in the shared field,
	/// updates the tab sprites and panels, then redraws. Callers that want a reset scroll position
	/// must clear bInitCheck first.
	/// </summary>
	void ShowPetBook(PETBOOK_CATEGORY eCategory)
	{
		if(eCategory == PETBOOK_CATEGORY.COLLECTION)
		{
			// Opening the collection view counts toward the PETLIST quest action.
			MainUIScript_NGUI.instance.CheckQuestProgress((int)QUEST_ACTION_TYPE.PETLIST);
		}

		MainUIScript_NGUI.instance.curPetBookCategory_NGUI = eCategory;

		for (int i=0;i<5;i++)
		{
			petbookTab[i].spriteName = "BG_Tap";
		}

		// Relies on the stored category being between 1 and 5; for example, UPGRADE (3) highlights
		// petbookTab[2].
		petbookTab[(int)MainUIScript_NGUI.instance.curPetBookCategory_NGUI - 1].spriteName = "BG_Tap1";
		
		if(eCategory == PETBOOK_CATEGORY.COLLECTION)
		{
			petDragPanel.gameObject.SetActive(false);
			collectionDragPanel.gameObject.SetActive(true);
		}
		else
		{
			petDragPanel.gameObject.SetActive(true);
			collectionDragPanel.gameObject.SetActive(false);
		}
		
		UpdatePetBookPanel();
	}
	
	/// <summary>
	/// Refreshes the currency and happy point labels, then rebuilds only the list that belongs to
	/// the stored category.
	/// </summary>
	void UpdatePetBookPanel()
	{		
		// The "#,0" format adds group separators, so 1234567 coins shows as "1,234,567".
		gameMoney.text = MyPlayerInfo.playerInfo.coin.ToString("#,0");
		cashMoney.text = MyPlayerInfo.playerInfo.cash_money.ToString("#,0");
		lovelyPoint.text = MyPlayerInfo.playerInfo.frindlyPoint.ToString();
		petPoint.text = MainUIScript_NGUI.instance.GetCurHappyPoint().ToString();
		decoPoint.text = MainUIScript_NGUI.instance.GetMaxHappyPoint().ToString();
		// The landmark label shows the MaxHappyPoint of the table row keyed by the player's
		// landmark level as a string. A missing row makes this line throw.
		landmarkPoint.text = DB.instance.GetT_LandMarkLevelInfo(MyPlayerInfo.GetLandMarkLevel().ToString()).MaxHappyPoint.ToString();

		switch(MainUIScript_NGUI.instance.curPetBookCategory_NGUI)
		{
		case PETBOOK_CATEGORY.ALL:
		case PETBOOK_CATEGORY.LOVE:
		case PETBOOK_CATEGORY.UPGRADE:
		case PETBOOK_CATEGORY.SELL:
			UpdatePetTab();
			break;
		case PETBOOK_CATEGORY.COLLECTION:
			UpdateCollectionTab();
			break;
		}
	}

	
	/// <summary>
	/// Rebuilds itemlist for the current pet category and updates the count label, then rebinds the
	/// list. Every category uses the same capacity, InvenMax[2].
	/// </summary>
	void UpdatePetTab()
	{
		itemlist.Clear();
		// Fills every slot with a new PET_INFO first, so slots not taken by a pet below keep these
		// filler entries; the row binder shows "Empty" for entries whose seqno is
		// STATIC_INDEX.EMPTY.
		for(int i = 0; i < MyPlayerInfo.playerInfo.InvenMax[2]; i++)
		{
			PET_INFO emptyInfo = new PET_INFO();
			itemlist.Add(emptyInfo);
		}

		// The plus entry always sits after the capacity slots, so the list has InvenMax[2] + 1
		// rows. With a capacity of 10 that is 11 rows, and the plus row is at index 10.
		PET_INFO plusInfo = new PET_INFO();
		plusInfo.seqno = (int)STATIC_INDEX.PET_PLUS;
		itemlist.Add(plusInfo);
		

		// Copies the player's pets into a SortedDictionary so rows appear in ascending key order
		// instead of the source dictionary's order.
		SortedDictionary<int,PET_INFO>.Enumerator enumer =  new SortedDictionary<int, PET_INFO>(MyPlayerInfo.pet).GetEnumerator();

		int i2 = 0;
		switch(MainUIScript_NGUI.instance.curPetBookCategory_NGUI)
		{
		case PETBOOK_CATEGORY.ALL:
			for (int i=0;i<MyPlayerInfo.pet.Count;i++)
			{		
				enumer.MoveNext();
				// Stops at capacity so matches never overwrite the plus entry. If a player owns
				// more matching pets than InvenMax[2], the extra ones are not listed.
				if(i2 >= MyPlayerInfo.playerInfo.InvenMax[2]) break;

				itemlist[i2] = enumer.Current.Value;
				i2++;
			}
			break;
			
		case PETBOOK_CATEGORY.LOVE:
			for (int i=0;i<MyPlayerInfo.pet.Count;i++)
			{
				enumer.MoveNext();
				if(i2 >= MyPlayerInfo.playerInfo.InvenMax[2])break;
				
				// The love view skips pets that are neither in the book nor riding, and then keeps
				// only those whose HP is below their max.
				if( enumer.Current.Value.petstatus != (int)PET_STATUS.BOOK && enumer.Current.Value.petstatus != (int)PET_STATUS.RIDING )continue;
				
				if(SceneManager.instance.characterManager.GetPetHP(enumer.Current.Value) < CharacterManager.GetPetMaxHp(enumer.Current.Value) ) 
				{
					itemlist[i2] = enumer.Current.Value;
					i2++;
				}
			}
			break;
			
		case PETBOOK_CATEGORY.UPGRADE:
			for (int i=0;i<MyPlayerInfo.pet.Count;i++)
			{
				enumer.MoveNext();
				if(i2 >= MyPlayerInfo.playerInfo.InvenMax[2])break;
				
				// IsPossibleUpgrade on each pet decides membership in the upgrade view.
				if(enumer.Current.Value.IsPossibleUpgrade())
				{
					itemlist[i2] = enumer.Current.Value;
					i2++;
				}
			}
			break;
			
		case PETBOOK_CATEGORY.SELL:
			for (int i=0;i<MyPlayerInfo.pet.Count;i++)
			{
				enumer.MoveNext();
				if(i2 >= MyPlayerInfo.playerInfo.InvenMax[2])break;
				
				// The sell view offers only book and riding pets, the same status filter the love
				// view uses.
				if( enumer.Current.Value.petstatus != (int)PET_STATUS.BOOK && enumer.Current.Value.petstatus != (int)PET_STATUS.RIDING )continue;

				itemlist[i2] = enumer.Current.Value;
				i2++;
			}
			break;
		}
		
		// Shows matched pets against capacity. With 3 matching pets and InvenMax[2] of 10, the
		// label reads "3/10", even though 11 rows exist.
		petCount.text = i2.ToString()+"/"+MyPlayerInfo.playerInfo.InvenMax[2];

		// Binding must follow the rebuild, because the row delegate reads itemlist by index.
		UpdatePetListItem ();
	}

	void UpdatePetListItem()
	{
		// Init receives the row count and a delegate that UIDraggablePanel2 calls for each visible
		// row; recycled row objects are rebound to new indexes through this delegate. Each pass
		// first hides every widget and then shows only what the entry needs, so no state carries
		// over from an earlier binding of the same row object.
		petDragPanel.Init (itemlist.Count, new UIDraggablePanel2.ChangeIndexDelegate(
		                                                                            (UIListItem item, int index)=>
		                                                                            {
			((GameObject)item.Target).name = item.Index.ToString ();
			
			// item.Index comes from the panel and must be below itemlist.Count, which is the count
			// passed to Init.
			PET_INFO pet_info = itemlist[item.Index];
			
			UIButtonMessage msg;
			
			msg = item.Target.GetComponent<UIButtonMessage>();
			// Clicks on the row and on its OK button are sent to this component, where
			// SelectPetBookListItem tells them apart by the clicked object's name.
			msg.target = gameObject;
			
			UILabel labelPetName = item.Target.transform.FindChild("Label (Pet Name)").GetComponent<UILabel>();
			UISprite spritePetGrade = item.Target.transform.FindChild("Sprite (Pet Grade)").GetComponent<UISprite>();
			UISprite spritePetJob = item.Target.transform.FindChild("Sprite (Pet Job)").GetComponent<UISprite>();
			UISprite spritePetIcon = item.Target.transform.FindChild("Sprite (Pet Icon)").GetComponent<UISprite>();
			UILabel labelPetStatus = item.Target.transform.FindChild("Label (Pet Status)").GetComponent<UILabel>();
			UILabel labelPetHP = item.Target.transform.FindChild("Label (Pet Lovely Point)").GetComponent<UILabel>();
			
			Transform infoTransform = item.Target.transform.FindChild("Info Transform");
			UILabel labelPetLevel = infoTransform.transform.FindChild("Label (Pet Level)").GetComponent<UILabel>();
			UISlider progressBarPetEXP = infoTransform.transform.FindChild("Progress Bar (EXP)").GetComponent<UISlider>();
			UILabel labelPetEXPPer = infoTransform.transform.FindChild("Label (Pet Exp Percent)").GetComponent<UILabel>();
			UILabel labelPetBHPStatic = infoTransform.transform.FindChild("Label (Pet Happy Point Static)").GetComponent<UILabel>();
			UILabel labelPetBHP = infoTransform.transform.FindChild("Label (Pet Happy Point)").GetComponent<UILabel>();
			UILabel labelPetProTimeStatic = infoTransform.transform.FindChild("Label (Pro Time Static)").GetComponent<UILabel>();
			UILabel labelPetProTime = infoTransform.transform.FindChild("Label (Pro Time)").GetComponent<UILabel>();
			UILabel labelPetFullStatic = infoTransform.transform.FindChild("Label (CheerUp Static)").GetComponent<UILabel>();
			UILabel labelPetFull = infoTransform.transform.FindChild("Label (CheerUp)").GetComponent<UILabel>();
			UISprite iconPrice = infoTransform.transform.FindChild("Sprite (Price Icon)").GetComponent<UISprite>();
			UILabel labelPrice = infoTransform.transform.FindChild("Label (Price)").GetComponent<UILabel>();

			
			Transform btnTransform = item.Target.transform.FindChild("Btn Transform");
			UIButton okBtn = btnTransform.transform.FindChild("Button (OK)").GetComponent<UIButton>();
			UILabel okBtnText = okBtn.transform.FindChild("Label").GetComponent<UILabel>();
			
			msg = okBtn.GetComponent<UIButtonMessage>();
			msg.target = gameObject;
			
			// Every binding resets the row to its closed state: info shown and the OK button group
			// hidden. A row whose buttons were open before it scrolled out comes back closed.
			infoTransform.gameObject.SetActive(true);
			btnTransform.gameObject.SetActive(false);
			
			labelPetName.gameObject.SetActive(false);
			spritePetGrade.gameObject.SetActive(false);
			spritePetJob.gameObject.SetActive(false);
			spritePetIcon.gameObject.SetActive(false);
			labelPetStatus.gameObject.SetActive(false);
			labelPetHP.gameObject.SetActive(false);
			
			labelPetLevel.gameObject.SetActive(false);
			progressBarPetEXP.gameObject.SetActive(false);
			labelPetEXPPer.gameObject.SetActive(false);
			labelPetBHPStatic.gameObject.SetActive(false);
			labelPetBHP.gameObject.SetActive(false);
			labelPetProTimeStatic.gameObject.SetActive(false);
			labelPetProTime.gameObject.SetActive(false);
			labelPetFullStatic.gameObject.SetActive(false);
			labelPetFull.gameObject.SetActive(false);
			iconPrice.gameObject.SetActive(false);
			labelPrice.gameObject.SetActive(false);


			// The static captions are set every time, but they only show in categories that
			// activate them below.
			labelPetBHPStatic.text = StringManager.instance.GetString("STR034");
			labelPetProTimeStatic.text = StringManager.instance.GetString("STR054");
			labelPetFullStatic.text = StringManager.instance.GetString("PRODUCTION_STR5");


			// Filler rows show only the "Empty" name. Their pet icon stays hidden, which is how
			// SelectPetBookListItem knows to ignore clicks on them.
			if(pet_info.seqno == (int)STATIC_INDEX.EMPTY)
			{
				labelPetName.gameObject.SetActive(true);
				labelPetName.text = "Empty";
			}
			else if(pet_info.seqno == (int)STATIC_INDEX.PET_PLUS)
			{
				labelPetName.gameObject.SetActive(true);
				spritePetIcon.gameObject.SetActive(true);
				iconPrice.gameObject.SetActive(true);
				labelPrice.gameObject.SetActive(true);
				
				labelPetName.text = "Plus";
				
				WorldUIScript.instance.SetIcon_NGUI(spritePetIcon, "none");

				okBtnText.text = StringManager.instance.GetString("STR023");

				// Slot prices depend on how far capacity exceeds 4. For example, InvenMax[2] of 6
				// gives restInvenCnt 2, so the cost is 2 × 500 = 1,000 game money.
				int restInvenCnt = MyPlayerInfo.playerInfo.InvenMax[2] - 4;

				// At 100 or more, no further slot is sold: the price icon is hidden and the label
				// reads "Max".
				if(MyPlayerInfo.playerInfo.InvenMax[2] >= 100)
				{
					iconPrice.gameObject.SetActive(false);
					labelPrice.text = "Max";
				}
				else if(restInvenCnt <= 2)
				{
					WorldUIScript.instance.SetIcon_NGUI(iconPrice, MainUIScript_NGUI.instance.GetPriceTypeIcon((int)MONEY_TYPE.GAMEMONEY));

					// The game money price grows with each slot: a capacity of 5 costs 500 and a
					// capacity of 6 costs 1,000.
					int amount = restInvenCnt * 500;
					labelPrice.text = amount.ToString("#,0");
				}
				else if(restInvenCnt <= 20)
				{
					// Capacities from 7 through 24 cost a flat 50 cash; from 25 up to 99 the price
					// is 100 cash. SelectPetBookListItem charges using the same thresholds.
					WorldUIScript.instance.SetIcon_NGUI(iconPrice, MainUIScript_NGUI.instance.GetPriceTypeIcon((int)MONEY_TYPE.CASHMONEY));

					int amount = 50;
					labelPrice.text = amount.ToString("#,0");
				}
				else
				{
					WorldUIScript.instance.SetIcon_NGUI(iconPrice, MainUIScript_NGUI.instance.GetPriceTypeIcon((int)MONEY_TYPE.CASHMONEY));
					
					int amount = 100;
					labelPrice.text = amount.ToString("#,0");
				}

				// The plus row stores its entry so the OK handler can recognise it by seqno
				// PET_PLUS.
				item.Target.GetComponent<Object_Data>().data = pet_info;
			}

			else
			{
				
				T_Pet t_pet_info = DB.instance.GetT_Pet(pet_info.petCD);
				
				// When the pet code has no table row, the binder returns with every widget still
				// hidden and Object_Data not updated for this binding.
				if(t_pet_info == null) return;

				labelPetName.gameObject.SetActive(true);
				spritePetGrade.gameObject.SetActive(true);
				spritePetJob.gameObject.SetActive(true);
				spritePetIcon.gameObject.SetActive(true);
				labelPetStatus.gameObject.SetActive(true);
				labelPetHP.gameObject.SetActive(true);
				
				labelPetName.text = pet_info.petName;

				
				// Grade N shows no badge; B, A and S map to "Icon_Rank3", "Icon_Rank2" and
				// "Icon_Rank1" respectively.
				switch((PET_GRADE)t_pet_info.Grade)
				{

				case PET_GRADE.N:
					spritePetGrade.gameObject.SetActive(false);
					break;
				case PET_GRADE.B:
					spritePetGrade.gameObject.SetActive(true);
					WorldUIScript.instance.SetIcon_NGUI(spritePetGrade, "Icon_Rank3");
					
					break;
				case PET_GRADE.A:
					spritePetGrade.gameObject.SetActive(true);
					WorldUIScript.instance.SetIcon_NGUI(spritePetGrade, "Icon_Rank2");
					
					break;
				case PET_GRADE.S:
					spritePetGrade.gameObject.SetActive(true);
					WorldUIScript.instance.SetIcon_NGUI(spritePetGrade, "Icon_Rank1");
					
					break;
				}
				
				// NONE hides the job sprite. The four working jobs use the sprite name "PetJob"
				// followed by the job number, so job 2 becomes "PetJob2".
				switch(t_pet_info.Job)
				{
				case (int)PET_JOB.NONE:
					spritePetJob.gameObject.SetActive(false);
					break;
				case (int)PET_JOB.FARM:
				case (int)PET_JOB.PRODUCTION:
				case (int)PET_JOB.COMPOUND:
				case (int)PET_JOB.ADVENTURE:
					spritePetJob.gameObject.SetActive(true);
					WorldUIScript.instance.SetIcon_NGUI(spritePetJob, "PetJob" + t_pet_info.Job);
					break;
				}
				
				WorldUIScript.instance.SetIcon_NGUI(spritePetIcon, t_pet_info.Icon);

				
				UISlicedSprite background = okBtn.transform.FindChild("Background").GetComponent<UISlicedSprite>();
				
				// The status sets the OK button background, its caption and the colour and text of
				// the status label. The category switch below may replace the caption again.
				switch(pet_info.petstatus)
				{
				case (int)PET_STATUS.BOOK:
					WorldUIScript.instance.SetIcon_NGUI(background, "petbook");
					okBtnText.text = DB.instance.GetString("STR001");
					
					labelPetStatus.color = Color.magenta;
					labelPetStatus.text = DB.instance.GetString("STR002");
					break;
				case (int)PET_STATUS.RIDING:
					WorldUIScript.instance.SetIcon_NGUI(background, "world");
					okBtnText.text = DB.instance.GetString("STR003");
					
					labelPetStatus.color = TSColor.green;
					labelPetStatus.text = DB.instance.GetString("STR004");
					break;
				case (int)PET_STATUS.WORK:
					WorldUIScript.instance.SetIcon_NGUI(background, "world");
					okBtnText.text =  DB.instance.GetString("STR005");
					
					labelPetStatus.color = TSColor.blue;
					labelPetStatus.text = DB.instance.GetString("STR006");
					break;
				case (int)PET_STATUS.ENCHANT:
					WorldUIScript.instance.SetIcon_NGUI(background, "world");
					okBtnText.text = DB.instance.GetString("STR007");
					
					labelPetStatus.color = TSColor.blue;
					labelPetStatus.text = DB.instance.GetString("STR008");
					break;
				}
				
				// Shows current and maximum HP in brackets after the localised love caption, for
				// example "(<caption>3/10)".
				labelPetHP.text = "(" + StringManager.instance.GetString("PETLIST_LOVE") + SceneManager.instance.characterManager.GetPetHP(pet_info) + "/" + CharacterManager.GetPetMaxHp(pet_info) + ")";
				
				switch(MainUIScript_NGUI.instance.curPetBookCategory_NGUI)
				{
				case PETBOOK_CATEGORY.ALL:
					labelPetLevel.gameObject.SetActive(true);
					progressBarPetEXP.gameObject.SetActive(true);
					labelPetEXPPer.gameObject.SetActive(true);
					labelPetBHPStatic.gameObject.SetActive(true);
					labelPetBHP.gameObject.SetActive(true);
					labelPetProTimeStatic.gameObject.SetActive(true);
					labelPetProTime.gameObject.SetActive(true);
					labelPetFullStatic.gameObject.SetActive(true);
					labelPetFull.gameObject.SetActive(true);
					labelPetLevel.text = "Lv." + pet_info.petlvl;
					
					// The EXP bar is petexp divided by the level-up requirement. For example, 30
					// of 120 gives 0.25, shown as "25%". An expmax of 0 would yield a non-finite
					// value.
					int expmax = MainUIScript_NGUI.instance.GetPetLevelUpEXP(pet_info);
					
					progressBarPetEXP.value = (float) pet_info.petexp / (float) expmax;
					labelPetEXPPer.text = Mathf.RoundToInt(progressBarPetEXP.value*100) + "%";
					labelPetBHP.text = t_pet_info.SpendHappyPoint.ToString();
					labelPetProTime.text = t_pet_info.ProductionIncrease.ToString() + "%";
					// CheerUpIncreaseTime is divided by 60 to show minutes, so 90 becomes "1.5"
					// followed by the localised minute suffix.
					labelPetFull.text = (t_pet_info.CheerUpIncreaseTime / 60.0f).ToString() + StringManager.instance.GetString("MINUTE");
					break;
				case PETBOOK_CATEGORY.LOVE:
					labelPetLevel.gameObject.SetActive(true);
					progressBarPetEXP.gameObject.SetActive(true);
					labelPetEXPPer.gameObject.SetActive(true);
					
					iconPrice.gameObject.SetActive(true);
					labelPrice.gameObject.SetActive(true);
					
					labelPetLevel.text = "Lv." + pet_info.petlvl;
					
					int expmax2 = MainUIScript_NGUI.instance.GetPetLevelUpEXP(pet_info);
					
					progressBarPetEXP.value = (float) pet_info.petexp / (float) expmax2;
					labelPetEXPPer.text = Mathf.RoundToInt(progressBarPetEXP.value*100) + "%";
					
					// Feeding costs a fixed "1" shown with the LOVELY currency icon; the OK
					// caption is replaced with the love label.
					WorldUIScript.instance.SetIcon_NGUI(iconPrice, MainUIScript_NGUI.instance.GetPriceTypeIcon((int)MONEY_TYPE.LOVELY));
					labelPrice.text = "1";
					
					okBtnText.text = DB.instance.GetString("STR039");
					break;
				case PETBOOK_CATEGORY.UPGRADE:
					
					labelPetLevel.gameObject.SetActive(true);
					progressBarPetEXP.gameObject.SetActive(true);
					labelPetEXPPer.gameObject.SetActive(true);
					
					iconPrice.gameObject.SetActive(true);
					labelPrice.gameObject.SetActive(true);
					
					
					labelPetLevel.text = "Lv." + pet_info.petlvl;
					
					int expmax3 = MainUIScript_NGUI.instance.GetPetLevelUpEXP(pet_info);
					
					progressBarPetEXP.value = (float) pet_info.petexp / (float) expmax3;
					labelPetEXPPer.text = Mathf.RoundToInt(progressBarPetEXP.value*100) + "%";
					
					WorldUIScript.instance.SetIcon_NGUI(iconPrice, MainUIScript_NGUI.instance.GetPetUpgradeIcon(t_pet_info));
					// The upgrade price is the item count from the pet's linked upgrade info,
					// shown with the icon from GetPetUpgradeIcon.
					labelPrice.text = t_pet_info.UpgradeInfo.linkT_PetUpgradeInfo.UpgradeItemCount.ToString();
					
					okBtnText.text = DB.instance.GetString("STR040");
					break;
				case PETBOOK_CATEGORY.SELL:
					labelPetLevel.gameObject.SetActive(true);
					progressBarPetEXP.gameObject.SetActive(true);
					labelPetEXPPer.gameObject.SetActive(true);
					
					iconPrice.gameObject.SetActive(true);
					labelPrice.gameObject.SetActive(true);

					labelPetLevel.text = "Lv." + pet_info.petlvl;

					int expmax4 = MainUIScript_NGUI.instance.GetPetLevelUpEXP(pet_info);
					
					progressBarPetEXP.value = (float) pet_info.petexp / (float) expmax4;
					labelPetEXPPer.text = Mathf.RoundToInt(progressBarPetEXP.value*100) + "%";
					
					WorldUIScript.instance.SetIcon_NGUI(iconPrice, MainUIScript_NGUI.instance.GetPriceTypeIcon((int)MONEY_TYPE.GAMEMONEY));
					// The sell price comes from PetInfoScript_NGUI.GetSellPirce for the pet's
					// table row and level; SelectPetBookListItem and SellPet use the same call, so
					// the label matches the amount paid.
					labelPrice.text = PetInfoScript_NGUI.GetSellPirce(t_pet_info, pet_info.petlvl).ToString("#,0");
					
					okBtnText.text = DB.instance.GetString("STR018");
					break;
				}

				// The row keeps its PET_INFO so click handlers can read the pet without looking it
				// up again.
				item.Target.GetComponent<Object_Data>().data = pet_info;

			}
		}
		));

		// The first bind after a reset repositions the grid and scrolls to the start. Later binds
		// only refresh the visible rows in place, so buying a slot or changing a pet keeps the
		// scroll position.
		if(!bInitCheck)
		{
			petGrid.Reposition();
			petDragPanel.ResetPosition();
			bInitCheck = true;
		}
		else
		{
			petDragPanel.UpdateCurrentPosition();
		}
	}

	void UpdateCollectionTab()
	{
		// In the collection view, the count label shows the number of collection rows, not owned
		// pets.
		petCount.text = petCollectionKey.Count.ToString();

		UpdateCollectionListItem();
	}

	void UpdateCollectionListItem()
	{
		// Same lazy binding as the pet list, with one row per grade 1 key. Each row shows up to
		// four variant slots, a reward icon and a button whose Object_Data holds the key only when
		// the reward can be claimed.
		collectionDragPanel.Init (petCollectionKey.Count, new UIDraggablePanel2.ChangeIndexDelegate(
		(UIListItem item, int index)=>
		{
			((GameObject)item.Target).name = item.Index.ToString ();

			UIButtonMessage msg;
			
			msg = item.Target.GetComponent<UIButtonMessage>();
			msg.target = gameObject;


			// The key is the grade 1 table key that InitScrollList stored for this row.
			string key = (string)petCollectionKey[item.Index];

			// Dropping the last character gives the stem shared by the variants. For example,
			// "5001" becomes "500", and the slots then look up "5000" through "5003".
			string normalKey = key.Remove(key.Length - 1,1);

			int count = 0;
			// count records how many of the four variants appear in petCollection; the reward is
			// claimable only when all four do.
			for(int i = 0; i < 4; i++)
			{
				T_Pet t_pet = DB.instance.GetT_Pet(normalKey + i.ToString());

				Transform slot = item.Target.transform.FindChild("Slot" + (i + 1).ToString());
				UISprite icon = slot.transform.FindChild("Pet Icon").GetComponent<UISprite>();
				UILabel text = slot.transform.FindChild("Pet Name").GetComponent<UILabel>();

				if(t_pet != null)
				{
					icon.gameObject.SetActive(true);
					bool bHaveSame = false;
					for(int k = 0;  k < petCollection.Count; k++)
					{
						PET_COLLECTION_INFO petCol = petCollection[k];
						// A variant counts as collected when some server record has a petCD equal
						// to the integer value of its KeyIndex.
						if(petCol.petCD == int.Parse(t_pet.KeyIndex))
						{
							count ++;
							bHaveSame = true;
							break;
						}
					}

					if(!bHaveSame)
					{
						// A variant not yet collected shows the "look_collect" icon and no name.
						WorldUIScript.instance.SetIcon_NGUI(icon, "look_collect");
						text.text = string.Empty;
					}
					else
					{
						WorldUIScript.instance.SetIcon_NGUI(icon, t_pet.Icon);
						text.text = StringManager.instance.GetString(t_pet.DisplayName);
					}
				}
				else
				{
					// The other branch re-enables the icon, so a recycled row shows it again.
					icon.gameObject.SetActive(false);
					// A suffix with no table row leaves that slot with its icon hidden and its
					// name blank.
					text.text = string.Empty;
				}
			}

			UISprite btn = item.Target.transform.FindChild("Reward").GetComponent<UISprite>();
			UISprite rewardIcon = item.Target.transform.FindChild("Item Icon").GetComponent<UISprite>();
			UILabel countText = item.Target.transform.FindChild("Count Text").GetComponent<UILabel>();	
			UILabel rewardText = item.Target.transform.FindChild("Reward Text").GetComponent<UILabel>();	

			// The reward is looked up by the grade 1 key, so each row has at most one reward
			// definition.
			T_PetCollectionReward colReward = DB.instance.GetT_PetCollectionReward(key);

			if(colReward != null)
			{
				switch(colReward.RewardType)
				{
				case (int)REWARD_TYPE.GAMEMONEY:
					WorldUIScript.instance.SetIcon_NGUI(rewardIcon, MainUIScript_NGUI.instance.GetPriceTypeIcon((int)MONEY_TYPE.GAMEMONEY));
					break;
				case (int)REWARD_TYPE.CASHMONEY:
					WorldUIScript.instance.SetIcon_NGUI(rewardIcon, MainUIScript_NGUI.instance.GetPriceTypeIcon((int)MONEY_TYPE.CASHMONEY));
					break;
				case (int)REWARD_TYPE.OBJECT:
					T_Object t_object = DB.instance.GetT_Object(colReward.RewardKey.ToString());
					if(t_object != null) WorldUIScript.instance.SetIcon_NGUI(rewardIcon, t_object.Icon);
					break;
				case (int)REWARD_TYPE.ITEM:
					T_Item t_item = DB.instance.GetT_Item(colReward.RewardKey.ToString());
					if(t_item != null) WorldUIScript.instance.SetIcon_NGUI(rewardIcon, t_item.Icon);
					break;
				case (int)REWARD_TYPE.COMINGSOON:
					WorldUIScript.instance.SetIcon_NGUI(rewardIcon, "icon_comingsoon");
					break;
					
				}
			}

			// The count text is cleared and the reward text hidden on every bind, so neither is
			// shown in this view.
			countText.text = string.Empty;

			rewardText.transform.gameObject.SetActive(false);


			// Reads the reward state from the server record whose petCD equals the row key. If no
			// record matches, rewardEnd stays 0.
			int rewardEnd = 0;
			for(int i = 0; i < petCollection.Count; i++)
			{
				PET_COLLECTION_INFO petCollection = this.petCollection[i];
				
				if(petCollection.petCD == int.Parse(key))
				{
					rewardEnd = petCollection.reward;
					break;
				}
			}


			// Claimable only when a reward is defined, its state is REWARD_NOT, all four variants
			// are collected and the reward is not COMINGSOON. Only then does the row carry its
			// key, which SelectPetBookListItem needs to start a claim.
			if(colReward != null && rewardEnd == (int)PET_COLLECTION_REWARD_STATUS.REWARD_NOT && count == 4 && colReward.RewardType != (int)REWARD_TYPE.COMINGSOON)
			{
				item.Target.GetComponent<Object_Data>().data = key;
				WorldUIScript.instance.SetIcon_NGUI(btn, "Bt_squareB_Click");

			}
			else if(colReward != null && rewardEnd == (int)PET_COLLECTION_REWARD_STATUS.REWARD_OK && count == 4 && colReward.RewardType != (int)REWARD_TYPE.COMINGSOON)
			{
				// An already claimed reward keeps its real icon but gets the inactive button and
				// null data, so clicks do nothing.
				item.Target.GetComponent<Object_Data>().data = null;
				WorldUIScript.instance.SetIcon_NGUI(btn, "Bt_squareB_B");

			}
			else
			{
				// In every other case (incomplete set, no reward row, or coming soon) the button
				// is inactive. The reward icon becomes a question mark unless the reward is coming
				// soon.
				item.Target.GetComponent<Object_Data>().data = null;
				WorldUIScript.instance.SetIcon_NGUI(btn, "Bt_squareB_B");

				if(colReward == null || colReward.RewardType != (int)REWARD_TYPE.COMINGSOON)
					WorldUIScript.instance.SetIcon_NGUI(rewardIcon, "question_mark");
			}
		}
		));

		// Uses the same shared first-bind flag as the pet list, so SelectCollectionTab clears it
		// to scroll the collection back to the top.
		if(!bInitCheck)
		{
			collectionGrid.Reposition();
			collectionDragPanel.ResetPosition();
			bInitCheck = true;
		}
		else
		{
			collectionDragPanel.UpdateCurrentPosition();
		}
	}

	

	/// <summary>
	/// Refreshes the same point and currency labels that UpdatePetBookPanel sets, without
	/// rebuilding any list.
	/// </summary>
	void UpdateMoney()
	{
		petPoint.text = MainUIScript_NGUI.instance.GetCurHappyPoint().ToString();
		decoPoint.text = MainUIScript_NGUI.instance.GetMaxHappyPoint().ToString();
		landmarkPoint.text = DB.instance.GetT_LandMarkLevelInfo(MyPlayerInfo.GetLandMarkLevel().ToString()).MaxHappyPoint.ToString();
		
		lovelyPoint.text = MyPlayerInfo.playerInfo.frindlyPoint.ToString();
		gameMoney.text = MyPlayerInfo.playerInfo.coin.ToString("#,0");
		cashMoney.text = MyPlayerInfo.playerInfo.cash_money.ToString("#,0");
	}

	void AddListItem()
	{
	}


	/// <summary>
	/// Each Select*Tab handler ignores a click on the tab that is already active, so no redraw or
	/// scroll reset happens.
	/// </summary>
	void SelectAllTab()
	{
		if(MainUIScript_NGUI.instance.curPetBookCategory_NGUI == PETBOOK_CATEGORY.ALL) return;
		

		// Switching between SELL and ALL keeps bInitCheck, so the list keeps its scroll position;
		// coming from any other tab resets it.
		if(MainUIScript_NGUI.instance.curPetBookCategory_NGUI != PETBOOK_CATEGORY.SELL)
		bInitCheck = false;

		ShowPetBook(PETBOOK_CATEGORY.ALL);
	}
	
	void SelectLoveTab()
	{
		if(MainUIScript_NGUI.instance.curPetBookCategory_NGUI == PETBOOK_CATEGORY.LOVE) return;

		// The love view always scrolls back to the top when selected.
		bInitCheck = false;
		ShowPetBook(PETBOOK_CATEGORY.LOVE);
	}
	
	void SelectUpGradeTab()
	{
		if(MainUIScript_NGUI.instance.curPetBookCategory_NGUI == PETBOOK_CATEGORY.UPGRADE) return;

		bInitCheck = false;
		ShowPetBook(PETBOOK_CATEGORY.UPGRADE);
	}
	
	void SelectSellTab()
	{
		if(MainUIScript_NGUI.instance.curPetBookCategory_NGUI == PETBOOK_CATEGORY.SELL) return;

		// Mirrors SelectAllTab: coming from ALL keeps the scroll position.
		if(MainUIScript_NGUI.instance.curPetBookCategory_NGUI != PETBOOK_CATEGORY.ALL)
		bInitCheck = false;
		
		ShowPetBook(PETBOOK_CATEGORY.SELL);
	}

	void SelectCollectionTab()
	{
		// Offline, an error popup is shown and the tab highlight is redrawn from the stored
		// category, so the collection tab does not appear selected.
		if(!NetworkManager.instance.bOnline)
		{
			PopupManager.instance.ShowPopup((int)POPUP.ERROR);

			for (int i=0;i<5;i++)
			{
				petbookTab[i].spriteName = "BG_Tap";
			}

			petbookTab[(int)MainUIScript_NGUI.instance.curPetBookCategory_NGUI - 1].spriteName = "BG_Tap1";
			return;
		}


		// The flag is cleared before the early return, so tapping the collection tab again while
		// it is active still makes the next bind scroll to the top.
		bInitCheck = false;

		if(MainUIScript_NGUI.instance.curPetBookCategory_NGUI == PETBOOK_CATEGORY.COLLECTION) return;
		// The category is stored before the request finishes, so another tap while waiting hits
		// the early return above instead of starting a second request.
		MainUIScript_NGUI.instance.curPetBookCategory_NGUI = PETBOOK_CATEGORY.COLLECTION;

		petDragPanel.gameObject.SetActive(false);
		StartCoroutine("GetPetCollectionInfoReq");
	}

	/// <summary>
	/// Fetches the player's collection records. On success it replaces petCollection and shows the
	/// collection view; result codes for kick, forced update and other errors each get their own
	/// popup.
	/// </summary>
	IEnumerator GetPetCollectionInfoReq()
	{
		GETPETCOLLECTIONINFO_REQ petColReq = new GETPETCOLLECTIONINFO_REQ();
		
		// The request object is serialized with Json.NET, encoded as UTF-8, and checksum headers
		// are set from those exact bytes before posting.
		string szJSON  = JsonConvert.SerializeObject(petColReq);

		if(BuildVersion.ISVERSION((int)BuildVersion.DEBUG_ENUM.LOG))
			Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Send : " + szJSON);

		System.Text.Encoding euckr = System.Text.Encoding.UTF8;
		byte[] exefileserver = euckr.GetBytes(szJSON);
		WWWManager.instance.SetMD5ChecksumHeaders(exefileserver);

		WWW www = new WWW(URL_TABLE.getpetcollectioninfo, exefileserver, WWWManager.instance.headers);
		
		float fDelayTime = 0f;
		// Polls once per frame and adds up Time.deltaTime. The loop ends when the download
		// finishes, an error appears, or about 10 seconds of frame time pass.
		while (!www.isDone && www.error == null && fDelayTime < 10f)
		{
			fDelayTime += Time.deltaTime;
			yield return 0;
		}

		// Three outcomes: a response within the time limit, a timeout without error, or a
		// transport error.
		if(www.error == null)
		{
			if(fDelayTime < 10f)
			{
				if(BuildVersion.ISVERSION((int)BuildVersion.DEBUG_ENUM.LOG))
					Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + www.text);

			
				JsonExSerializer.Serializer deserial = new JsonExSerializer.Serializer(typeof(GETPETCOLLECTIONINFO_RES));
				GETPETCOLLECTIONINFO_RES res = (GETPETCOLLECTIONINFO_RES)deserial.Deserialize(www.text);

				// The body is deserialized first, but it is only acted on when the response
				// checksum header checks out; otherwise nothing further happens and no popup is
				// shown.
				if(WWWManager.instance.IsRightResponseMD5ChecksumHeader(www))
				{
					if(res.result == (int)COMMON_RESULT.SUCCESS)
					{	
						// Records are replaced wholesale, so data from a previous fetch never
						// mixes with the new data.
						petCollection.Clear();

						for(int i = 0; i < res.PET_COLLECTION_INFO.Length; i++)
						{
							petCollection.Add(res.PET_COLLECTION_INFO[i]);
						}

						ShowPetBook(PETBOOK_CATEGORY.COLLECTION);
					}
					else if(res.result == (int)COMMON_RESULT.G_KICK_USER)
					{
						PopupManager.instance.ShowPopup((int)POPUP.WARNIG_KICK);
					}
					else if(res.result == (int)COMMON_RESULT.M_FORCE_UPDATE)
					{
						PopupManager.instance.ShowPopup((int)POPUP.WARNIG_FORCEUPDATE);
					}
					else
					{
						PopupManager.instance.ShowErrorPopup(res.result);
						
						if(BuildVersion.ISVERSION((int)BuildVersion.DEBUG_ENUM.LOG))
							Debug.Log ("ALRARO === [E]Error : GameServerError[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType +  "[E]CODE : " + res.result);
					}
				}
				
			}
			else
			{
				// On timeout the error is reported to NetworkManager, and yielding the WWW waits
				// until it finishes so it can be disposed below.
				NetworkManager.instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
				yield return www;
			}
		}
		else
		{
			// A transport error marks the game offline, so later collection and sell requests show
			// the offline error instead of posting.
			NetworkManager.instance.setOnline(false);
			PopupManager.instance.ShowPopup((int)POPUP.WARNIG_URL, www.error);
			
			if(BuildVersion.ISVERSION((int)BuildVersion.DEBUG_ENUM.LOG))
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " : " + www.error);
				
				Dictionary<string,string>.Enumerator repsonseEnum = www.responseHeaders.GetEnumerator();
				
				for(int i = 0; i < www.responseHeaders.Count; i++)
				{
					repsonseEnum.MoveNext();
					
					Debug.Log("ALRARO === Key : " + repsonseEnum.Current.Key +  " : value : " + repsonseEnum.Current.Value);
				}
			}
		}

		// Every path reaches this cleanup, which releases the request and clears NetworkManager's
		// timeout flag.
		www.Dispose();
		www = null;
		NetworkManager.instance.bTimeoutCheck = false;
	}
	

	
	/// <summary>
	/// Click handler for both lists. In collection mode, it claims a reward for a row that holds a
	/// key. In pet modes, a first click on a row opens its button group, and a click on the OK
	/// button runs the action for the current category.
	/// </summary>
	void SelectPetBookListItem(GameObject go)
	{
		if(MainUIScript_NGUI.instance.curPetBookCategory_NGUI == PETBOOK_CATEGORY.COLLECTION)
		{
			// Only a row object carries UIDragPanelContents; a click on anything else in
			// collection mode clears lastClickDpc and does nothing.
			if(go.GetComponent<UIDragPanelContents>() != null)
			{
				lastClickDpc = go.GetComponent<UIDragPanelContents>();
				
				UIDragPanelContents dpc = go.GetComponent<UIDragPanelContents>();
				
				string key;
				
				// Data is non-null only on rows that UpdateCollectionListItem marked claimable, so
				// all other rows return here.
				if(dpc.GetComponent<Object_Data>().data != null)
					key = (string)dpc.GetComponent<Object_Data>().data;
				else
					key = null;
				
				if(key == null) return;
				
				// The key has already been checked to be numeric at bind time, where it was passed
				// to int.Parse; the integer form is what the reward request sends.
				int key2 = int.Parse(key);
				
				T_PetCollectionReward petRewardInfo = DB.instance.GetT_PetCollectionReward(key2.ToString());

				if(petRewardInfo != null)
				{
					switch(petRewardInfo.RewardType)
					{
					case (int)REWARD_TYPE.OBJECT:
						T_Object obj = DB.instance.GetT_Object(petRewardInfo.RewardKey.ToString());
						
						if(obj != null)
						{
							// Object and item rewards are checked against inventory space before
							// contacting the server. If AddInventoryItem reports failure, an
							// inventory-full popup is shown and no claim is sent.
							if (!MyPlayerInfo.AddInventoryItem((int)EQUIP_CATEGORY.OBJECT, obj, petRewardInfo.RewardCount))
							{
								PopupManager.instance.ShowPopup((int)POPUP.TYPE0_INVENFULL);
								return;
							}
						}
						break;
					case (int)REWARD_TYPE.ITEM:
						T_Item item = DB.instance.GetT_Item(petRewardInfo.RewardKey.ToString());
						
						if(item != null)
						{
							if (!MyPlayerInfo.AddInventoryItem((int)EQUIP_CATEGORY.ITEM, item, petRewardInfo.RewardCount))
							{
								// Tool items and other items use different inventory-full popups.
								if(item.InvenCategory == (int)ITEM_CATEGORY.TOOL)
									PopupManager.instance.ShowPopup((int)POPUP.TYPE0_INVENFULL);
								else
									PopupManager.instance.ShowPopup((int)POPUP.TYPE0_INVENFULL_MAT);
								return;
							}
						}
						break;
					}
				}
				
				// Game money and cash rewards skip the inventory check and go straight to the
				// server request.
				StartCoroutine("PecCollectionRewardReq",key2);
			}
			else
			{
				lastClickDpc = null;
			}
		}
		else
		{
			UIDragPanelContents dpc;
			PET_INFO pet_info;

			// The row itself and its OK button both send clicks here. The OK button sits under
			// "Btn Transform", which sits under the row, so its row is two parents up.
			if(!go.name.Equals("Button (OK)"))
			{
				UISprite petIconSprite = go.transform.FindChild("Sprite (Pet Icon)").GetComponent<UISprite>();

				// Rows whose pet icon is hidden (filler rows, or pets without a table row) ignore
				// clicks and clear the last clicked row.
				if(petIconSprite.gameObject.activeSelf)
				{
					lastClickDpc = go.GetComponent<UIDragPanelContents>();										
					
					dpc = go.GetComponent<UIDragPanelContents>();
					
					pet_info = (PET_INFO)dpc.GetComponent<Object_Data>().data;
				}
				else
				{
					lastClickDpc = null;

					return;
				}
			}
			else if(go.name.Equals("Button (OK)"))
			{
				lastClickDpc = go.transform.parent.parent.GetComponent<UIDragPanelContents>();	
				
				dpc = go.transform.parent.parent.GetComponent<UIDragPanelContents>();
			
				pet_info = (PET_INFO)dpc.GetComponent<Object_Data>().data;
			}
			else{
				lastClickDpc = null;
				return;
			}
			
			// If any row already has its button group open, a plain row click only closes that
			// group, restores its labels and returns. Opening a second row therefore takes two
			// clicks.
			for(int i=0;i<petGrid.transform.childCount;i++)
			{
				UIDragPanelContents childDpc = petGrid.transform.GetChild(i).GetComponent<UIDragPanelContents>();
				
				Transform infoTransform;
				Transform btnTransform;
				
				if(childDpc != null)
				{
					infoTransform = childDpc.transform.FindChild("Info Transform");
					btnTransform = childDpc.transform.FindChild("Btn Transform");
					
					if(btnTransform.gameObject.activeSelf && !go.name.Equals("Button (OK)"))
					{
						btnTransform.gameObject.SetActive(false);
						ShowLabel(childDpc);

						return;
					}
				}
			}

			// Filler entries never open buttons or run actions.
			if(pet_info.seqno == (int)STATIC_INDEX.EMPTY) return;

			if(go.name.Equals("Button (OK)"))
			{
				// The upgrade confirmation later reads this seqno through SelectUpgrade, because a
				// redraw may rebind lastClickDpc's row to another entry.
				MainUIScript_NGUI.instance.SelectSeq = pet_info.seqno;
		
				// Pressing OK closes the button group and restores the labels saved by HideLabel
				// before the action runs.
				go.transform.parent.gameObject.SetActive(false);
				ShowLabel(dpc);


				if(pet_info.seqno == (int)STATIC_INDEX.PET_PLUS) // PET PLUS
				{
					// Uses the same thresholds as the plus row's price label, so the player pays
					// what the row shows.
					int restInvenCnt = MyPlayerInfo.playerInfo.InvenMax[2] - 4;
					
					if(MyPlayerInfo.playerInfo.InvenMax[2] >= 100) return;
					
					if(restInvenCnt <= 2)
					{
						int amount = restInvenCnt * 500;
						
						if(MyPlayerInfo.BuyPossible((int)MONEY_TYPE.GAMEMONEY, amount))
						{							
							// Game money is deducted locally, and the slot is added right away
							// before the list is redrawn.
							MyPlayerInfo.UpdateMoneyUsed((int)MONEY_TYPE.GAMEMONEY, -amount, (int)MONEY_USE_CATEGORY.INVEN);

							BtnEffect((int)MONEY_TYPE.GAMEMONEY);

							MyPlayerInfo.AddInventorySlot((int)VIEW_MENU.MENU_INV_ELEMENT, 1);

							ShowPetBook(MainUIScript_NGUI.instance.curPetBookCategory_NGUI);
						}
						else
						{
							PopupManager.instance.LackOfMoneyMsg((int)MONEY_TYPE.GAMEMONEY);
						}
					}
					else
					{
						int amount = 0;
						
						if(restInvenCnt <= 20)
						{
							amount = 50;
						}
						else
						{
							amount = 100;
						}
						
						if(MyPlayerInfo.BuyPossible((int)MONEY_TYPE.CASHMONEY, amount))
						{
							// Cash purchases pass PetBookSlotBuyCallBack to UpdateMoney; the slot
							// is added and the list redrawn only in that callback.
							MyPlayerInfo.UpdateMoney((int)MONEY_TYPE.CASHMONEY, -amount,(int)MONEY_LOG.BUY_INVEN, 0, PetBookSlotBuyCallBack);
						}
						else
						{
							PopupManager.instance.LackOfMoneyMsg((int)MONEY_TYPE.CASHMONEY);
						}
					}
				}
				else
				{
					switch(MainUIScript_NGUI.instance.curPetBookCategory_NGUI)
					{
					case PETBOOK_CATEGORY.ALL:

						T_Pet dic_pet = DB.instance.GetT_Pet(pet_info.petCD);

						if(dic_pet == null) return;

						if(pet_info.petstatus == (int)PET_STATUS.BOOK)
						{
							// No pet returns to the world once MAX_WORLD_PET (30) are already
							// there.
							if( MyPlayerInfo.GetWorldPetCount() >= MAX_WORLD_PET)
							{
								PopupManager.instance.ShowPopup(POPUP.TYPE0, StringManager.instance.GetString("STR015"), StringManager.instance.GetString("WORLD_PET_COUNT",MAX_WORLD_PET.ToString()));
							}
							else if(MainUIScript_NGUI.instance.GetCurHappyPoint() + dic_pet.SpendHappyPoint <= MainUIScript_NGUI.instance.GetMaxHappyPoint() && MyPlayerInfo.GetWorldPetCount() < MAX_WORLD_PET)
							{
								// A book pet goes to the world only if its SpendHappyPoint fits
								// within max minus current happy points. For example, current 40,
								// max 50 and cost 8 gives 48 ≤ 50, so it is allowed.
								SceneManager.instance.characterManager.CreateCameraPositionCharacter(pet_info.seqno);
								
								// Status and gift time are changed on the row's PET_INFO and then
								// written back with AddPet. The happy point totals are recomputed
								// afterwards.
								pet_info.petstatus = (int)PET_STATUS.RIDING;
								pet_info.giftTime_DT = TSUtil.NowUnixTime();
								MyPlayerInfo.AddPet(pet_info);
								MainUIScript_NGUI.instance.UpdateHappyPoint();
								
								// After sending a pet to the world, the panel closes and the quest
								// check for returning to the world runs with the pet code.
								SelectClose();

								MainUIScript_NGUI.instance.CheckQuestProgress((int)QUEST_ACTION_TYPE.RETURN_TO_WORLD, int.Parse(pet_info.petCD));

							}
							else
							{
								PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("STR015"), StringManager.instance.GetString("PETBOOK_HAPPYPOINT_SHORTAGE"));
							}
						}
						else if(pet_info.petstatus == (int)PET_STATUS.RIDING)
						{
							// A riding pet is taken out of the world and stored as a book pet
							// again, which frees its happy point cost.
							SceneManager.instance.characterManager.DeleteCharacter(pet_info.seqno);
							
							pet_info.petstatus = (int)PET_STATUS.BOOK;
							MyPlayerInfo.AddPet(pet_info);
							MainUIScript_NGUI.instance.UpdateHappyPoint();
						}
						
					
						break;
					case PETBOOK_CATEGORY.LOVE:
						{
							T_Pet dic_pet2 = DB.instance.GetT_Pet(pet_info.petCD);
							
							if(dic_pet2 == null) return;

							// Feeding only happens while HP is below its maximum.
							int max = CharacterManager.GetPetMaxHp(pet_info);
							
							if(SceneManager.instance.characterManager.GetPetHP(pet_info) < max )
							{
								if(SceneManager.instance.characterManager.GetPetHP(pet_info) < CharacterManager.GetPetMaxHp(pet_info))
								{
									UISprite sprite = lastClickDpc.transform.FindChild("Sprite (Pet Icon)").GetComponent<UISprite>();
									
									// The love effect prefab is placed under the last clicked
									// row's pet icon; the local position (0, -0.5, -3) sets its
									// final offset from that icon.
									GameObject effectPrefab = GameManager.instance.LoadPrefap(loveEff.gameObject);
									
									effectPrefab.transform.parent = sprite.transform;	
									effectPrefab.transform.position = Vector3.zero;
									effectPrefab.transform.localPosition = Variable.GetVector3(0f, -0.5f, -3f); 
								}
								else
								{
									UISprite sprite = lastClickDpc.transform.FindChild("Sprite (Pet Icon)").GetComponent<UISprite>();
									
									while(sprite.transform.childCount > 0)
									{
										DestroyImmediate(sprite.transform.GetChild(0).gameObject);
									}
								}
								
								// After the effect, AddTiredLovelyCount is called on the pet, and
								// the heart icon of its world character is cleared if that
								// character exists.
								SceneManager.instance.characterManager.AddTiredLovelyCount(pet_info);
								
								if(SceneManager.instance.characterManager.characterDictionary.ContainsKey(pet_info.seqno))
								{
									SceneManager.instance.characterManager.characterDictionary[pet_info.seqno].ClearHeartIcon();
								}
							}
							
						}
						
						break;
					case PETBOOK_CATEGORY.UPGRADE:
						
						
						T_Pet dic_pet3 = DB.instance.GetT_Pet(pet_info.petCD);

						// Upgrading asks for confirmation first, showing the pet icon and the item
						// cost; the actual work waits for the popup's first button.
						PopupManager.instance.ShowPopup(POPUP.TYPE2, 
						                                StringManager.instance.GetString("STR040"),
						                                StringManager.instance.GetString ("PET_UPGRADE_MSG2",
						                                                                  StringManager.instance.GetString(dic_pet3.DisplayName)),
						                                StringManager.instance.GetString("POPUP_OK"),
						                                StringManager.instance.GetString("POPUP_NO"),
						                                dic_pet3.Icon,
						                                StringManager.instance.GetString("UPGRADE_PRICE"), 
						                                MainUIScript_NGUI.instance.GetPetUpgradeIcon(dic_pet3),
						                                dic_pet3.UpgradeInfo.linkT_PetUpgradeInfo.UpgradeItemCount.ToString()
						                                );
						
						// SelectUpgrade runs when the first popup button is pressed.
						PopupManager.instance.SelectPopupButton0Event += SelectUpgrade; 
						break;
					case PETBOOK_CATEGORY.SELL:

						T_Pet dic_pet4 = DB.instance.GetT_Pet(pet_info.petCD);
						
						if(dic_pet4 == null) return;

						PopupManager.instance.ShowPopup(POPUP.TYPE2, 
						                                StringManager.instance.GetString("STR018"), 
						                                StringManager.instance.GetString ("SELL_MSG", pet_info.petName), 
						                                StringManager.instance.GetString("POPUP_OK"), 
						                                StringManager.instance.GetString("POPUP_NO"),
						                                dic_pet4.Icon,
						                                StringManager.instance.GetString("SELL_PRICE"), 
						                                MainUIScript_NGUI.instance.GetPriceTypeIcon((int)MONEY_TYPE.GAMEMONEY), 
						                                PetInfoScript_NGUI.GetSellPirce(dic_pet4,pet_info.petlvl).ToString()
						                                );
						
						// Selling also waits for confirmation; SelectSell reads the pet from
						// lastClickDpc when the first button is pressed.
						PopupManager.instance.SelectPopupButton0Event += SelectSell; 
						break;

					case PETBOOK_CATEGORY.COLLECTION:
						T_Pet dic_pet5 = DB.instance.GetT_Pet((string)lastClickDpc.GetComponent<Object_Data>().data);
						
						if(dic_pet5 == null) return;

						break;
					}

				}
					
			}
			else
			{
				// A first click on a closed row shows its button group with a punch-scale
				// animation and hides the info widgets, saving their active states first.
				Transform infoTransform = lastClickDpc.transform.FindChild("Info Transform");
				Transform btnTransform = lastClickDpc.transform.FindChild("Btn Transform");
				
				btnTransform.gameObject.SetActive(true);

				iTween.PunchScale(btnTransform.gameObject,Vector3.one * 0.3f, 0.5f);

				HideLabel(dpc);
			}
		}
	}

	/// <summary>
	/// Completes a cash slot purchase after the money update; it plays the cash effect, adds one
	/// slot and redraws the current category.
	/// </summary>
	void PetBookSlotBuyCallBack(int data)
	{
		BtnEffect((int)MONEY_TYPE.CASHMONEY);

		MyPlayerInfo.AddInventorySlot((int)VIEW_MENU.MENU_INV_ELEMENT, 1);
		ShowPetBook(MainUIScript_NGUI.instance.curPetBookCategory_NGUI);
	}

	/// <summary>
	/// Claims a collection reward. The reward definition is read before posting so it can be
	/// granted locally once the server reports success.
	/// </summary>
	IEnumerator PecCollectionRewardReq(int petCD)
	{
		T_PetCollectionReward colReward = DB.instance.GetT_PetCollectionReward(petCD.ToString());
		
		PETCOLLECTION_REWARD_REQ PetColReq = new PETCOLLECTION_REWARD_REQ();
		
		PetColReq.petCD = petCD;
		
		string szJSON  = JsonConvert.SerializeObject(PetColReq);
		if(BuildVersion.ISVERSION((int)BuildVersion.DEBUG_ENUM.LOG))
			Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Send : " + szJSON);
		
		System.Text.Encoding euckr = System.Text.Encoding.UTF8;
		byte[] exefileserver = euckr.GetBytes(szJSON);
		WWWManager.instance.SetMD5ChecksumHeaders(exefileserver);

		WWW www = new WWW(URL_TABLE.game_petcollectionreward, exefileserver, WWWManager.instance.headers);
		
		float fDelayTime = 0f;
		while (!www.isDone && www.error == null && fDelayTime < 10f)
		{
			fDelayTime += Time.deltaTime;
			yield return 0;
		}
		
		if(www.error == null)
		{
			if(fDelayTime < 10f)
			{
				if(BuildVersion.ISVERSION((int)BuildVersion.DEBUG_ENUM.LOG))
					Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + www.text);
				
				
				JsonExSerializer.Serializer deserial = new JsonExSerializer.Serializer(typeof(PETCOLLECTION_REWARD_RES));
				PETCOLLECTION_REWARD_RES res = (PETCOLLECTION_REWARD_RES)deserial.Deserialize(www.text);
				
				if(WWWManager.instance.IsRightResponseMD5ChecksumHeader(www))
				{
					if(res.result == (int)COMMON_RESULT.SUCCESS)
					{
						// Each reward type is applied to MyPlayerInfo: game money and cash go
						// through UpdateMoney with a currency punch effect; objects and items
						// raise inventory counts, and only objects show a completion popup.
						if(colReward != null)
						{
							switch(colReward.RewardType)
							{
							case (int)REWARD_TYPE.GAMEMONEY:
								MyPlayerInfo.UpdateMoney((int)MONEY_TYPE.GAMEMONEY, colReward.RewardCount);
								BtnEffect((int)MONEY_TYPE.GAMEMONEY);
								break;
							case (int)REWARD_TYPE.CASHMONEY:
								MyPlayerInfo.UpdateMoney((int)MONEY_TYPE.CASHMONEY, colReward.RewardCount, (int)MONEY_LOG.GET_REWARD);
								BtnEffect((int)MONEY_TYPE.CASHMONEY);
								break;
							case (int)REWARD_TYPE.OBJECT:
								T_Object t_object = DB.instance.GetT_Object(colReward.RewardKey.ToString());

								if(t_object != null) 
								{
									MyPlayerInfo.UpdateInventoryItemCnt((int)EQUIP_CATEGORY.OBJECT, t_object, colReward.RewardCount);
									PopupManager.instance.ShowPopup(POPUP.TYPE3, StringManager.instance.GetString(t_object.DisplayName), StringManager.instance.GetString("PETCOLLECTION_COMPLETE",StringManager.instance.GetString(t_object.DisplayName)), t_object.Icon, StringManager.instance.GetString("OK"),true);
								}
								break;
							case (int)REWARD_TYPE.ITEM:
								T_Item item = DB.instance.GetT_Item(colReward.RewardKey.ToString());
								
								if(item != null) MyPlayerInfo.UpdateInventoryItemCnt((int)EQUIP_CATEGORY.ITEM, item, colReward.RewardCount);
								
								break;

							}

						}

						// The claimed key's record gets reward 1, and the panel is redrawn so the
						// row's button state is rebuilt from petCollection.
						for(int i = 0; i < petCollection.Count; i++)
						{
							PET_COLLECTION_INFO petColInfo = petCollection[i];
							
							if(petColInfo.petCD == petCD)
							{
								petColInfo.reward = 1;

								UpdatePetBookPanel();
								break;
							}
						}
					}
					else if(res.result == (int)COMMON_RESULT.G_KICK_USER)
					{
						PopupManager.instance.ShowPopup((int)POPUP.WARNIG_KICK);
					}
					else if(res.result == (int)COMMON_RESULT.M_FORCE_UPDATE)
					{
						PopupManager.instance.ShowPopup((int)POPUP.WARNIG_FORCEUPDATE);
					}
					else
					{
						PopupManager.instance.ShowErrorPopup(res.result);
						
						if(BuildVersion.ISVERSION((int)BuildVersion.DEBUG_ENUM.LOG))
							Debug.Log ("ALRARO === [E]Error : GameServerError[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType +  "[E]CODE : " + res.result);
					}
				}
				
			}
			else
			{
				NetworkManager.instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
				yield return www;
			}
		}
		else
		{
			NetworkManager.instance.setOnline(false);
			PopupManager.instance.ShowPopup((int)POPUP.WARNIG_URL, www.error);
			
			if(BuildVersion.ISVERSION((int)BuildVersion.DEBUG_ENUM.LOG))
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " : " + www.error);
				
				Dictionary<string,string>.Enumerator repsonseEnum = www.responseHeaders.GetEnumerator();
				
				for(int i = 0; i < www.responseHeaders.Count; i++)
				{
					repsonseEnum.MoveNext();
					
					Debug.Log("ALRARO === Key : " + repsonseEnum.Current.Key +  " : value : " + repsonseEnum.Current.Value);
				}
			}
		}
		www.Dispose();
		www = null;
		NetworkManager.instance.bTimeoutCheck = false;
	}

	/// <summary>
	/// Returns true as soon as any owned pet's code, with its last character replaced by "0",
	/// equals the given key. For example, "5003" becomes "5000".
	/// </summary>
	bool HaveSameKindPet(string normalKeyIndex)
	{
		Dictionary<int,PET_INFO>.Enumerator enumer =  MyPlayerInfo.pet.GetEnumerator();

		for (int i=0;i<MyPlayerInfo.pet.Count;i++)
		{		
			enumer.MoveNext();

			string key = enumer.Current.Value.petCD.Remove(enumer.Current.Value.petCD.Length - 1 , 1);
			key += "0";
			if( key == normalKeyIndex) return true;
		}

		return false;
	}

	/// <summary>
	/// Counts owned pets whose code, with the last character replaced by "1", equals the given key.
	/// For example, "5002" and "5003" both become "5001".
	/// </summary>
	int GetSameKindPetCount(string normalKeyIndex)
	{
		int count = 0;

		Dictionary<int,PET_INFO>.Enumerator enumer =  MyPlayerInfo.pet.GetEnumerator();
		
		for (int i=0;i<MyPlayerInfo.pet.Count;i++)
		{		
			enumer.MoveNext();
			
			string key = enumer.Current.Value.petCD.Remove(enumer.Current.Value.petCD.Length - 1 , 1);
			key += "1";
			if( key == normalKeyIndex) count++;
		}

		return count;
	}

	/// <summary>
	/// Runs from the sell confirmation. It refuses offline, and refuses when the player owns only
	/// one pet, so the last pet can never be sold.
	/// </summary>
	void SelectSell()
	{
		if(!NetworkManager.instance.bOnline)
		{
			PopupManager.instance.ShowPopup((int)POPUP.ERROR);
			return;
		}

		if(MyPlayerInfo.pet.Count > 1)
		{
			// The pet comes from the last clicked row's Object_Data, which the binder set to that
			// row's PET_INFO.
			PET_INFO pet = (PET_INFO)lastClickDpc.GetComponent<Object_Data>().data;
			if(pet == null) return;
			
			StartCoroutine("PetSellReq", pet);
		}
		else
		{
			PopupManager.instance.ShowPopup(POPUP.TYPE0, StringManager.instance.GetString("SELL_CHARACTER_TITLE"), StringManager.instance.GetString("MINIMUM_PET_COUNT"));
		}
	}

	/// <summary>
	/// Asks the server for the pet's work status before selling. Only a WORK_type of 0 lets the
	/// sale go ahead. The network indicator stays up for the whole request and is hidden at the
	/// end.
	/// </summary>
	IEnumerator PetSellReq(PET_INFO petInfo)
	{
		PopupManager.instance.ShowNetWork();
		
		string szJSON  = JsonConvert.SerializeObject(new GET_PET_STATUS_REQ() { petseq = petInfo.seqno });
		
		if(BuildVersion.ISVERSION((int)BuildVersion.DEBUG_ENUM.LOG))
			Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Send : " + szJSON);
		
		System.Text.Encoding euckr = System.Text.Encoding.UTF8;
		byte[] exefileserver = euckr.GetBytes(szJSON);
		WWWManager.instance.SetMD5ChecksumHeaders(exefileserver);

		WWW www = new WWW(URL_TABLE.game_getpetstatus, exefileserver, WWWManager.instance.headers);
		
		float fDelayTime = 0f;
		while (!www.isDone && www.error == null && fDelayTime < 10f)
		{
			fDelayTime += Time.deltaTime;
			yield return 0;
		}
		
		if(www.error == null)
		{
			if(fDelayTime < 10f)
			{
				if(BuildVersion.ISVERSION((int)BuildVersion.DEBUG_ENUM.LOG))
					Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + www.text);
				
				JsonExSerializer.Serializer deserial = new JsonExSerializer.Serializer(typeof(GET_PET_STATUS_RES));
				GET_PET_STATUS_RES res = (GET_PET_STATUS_RES)deserial.Deserialize(www.text);
				
				if(WWWManager.instance.IsRightResponseMD5ChecksumHeader(www))
				{
					if(res.result == (int)COMMON_RESULT.SUCCESS)
					{
						// A nonzero work type blocks the sale with a status message instead of
						// selling.
						if(res.WORK_type == 0)
						{
							SellPet(petInfo);

							GameManager.instance.PlayEffectSound("SE_UI_Sell");
						}
						else
						{
							PopupManager.instance.ShowPopup(POPUP.TYPE0, StringManager.instance.GetString("SELL_CHARACTER_TITLE"), StringManager.instance.GetString("PET_STATUS_SELL_MSG"));
						}
					}
					else if(res.result == (int)COMMON_RESULT.G_KICK_USER)
					{
						PopupManager.instance.ShowPopup((int)POPUP.WARNIG_KICK);
					}
					else if(res.result == (int)COMMON_RESULT.M_FORCE_UPDATE)
					{
						PopupManager.instance.ShowPopup((int)POPUP.WARNIG_FORCEUPDATE);
					}
					else
					{
						// Other server errors are only logged here; unlike the collection
						// requests, no error popup is shown.
						if(BuildVersion.ISVERSION((int)BuildVersion.DEBUG_ENUM.LOG))
							Debug.Log ("ALRARO === [E]Error : GameServerError[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType +  "[E]CODE : " + res.result);
					}
				}
			}
			else
			{
				// On timeout, the indicator is hidden and a response error popup shown before
				// waiting for the request to finish.
				PopupManager.instance.HideNetWork();
				PopupManager.instance.ShowPopup((int)POPUP.ERROR_RES);
				NetworkManager.instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
				yield return www;
			}
		}
		else
		{
			// A transport error only marks the game offline here; no popup is shown.
			NetworkManager.instance.setOnline(false);
			
			if(BuildVersion.ISVERSION((int)BuildVersion.DEBUG_ENUM.LOG))
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " : " + www.error);
				
				Dictionary<string,string>.Enumerator repsonseEnum = www.responseHeaders.GetEnumerator();
				
				for(int i = 0; i < www.responseHeaders.Count; i++)
				{
					repsonseEnum.MoveNext();
					
					Debug.Log("ALRARO === Key : " + repsonseEnum.Current.Key +  " : value : " + repsonseEnum.Current.Value);
				}
			}
		}
		
		www.Dispose();
		www = null;
		NetworkManager.instance.bTimeoutCheck = false;
		
		// Hides the network indicator on every path; the timeout path hides it a second time.
		PopupManager.instance.HideNetWork();
	}

	/// <summary>
	/// Applies a sale locally: the pet is removed, its sell price is paid out in game money, its
	/// world character is deleted, and the currency labels are refreshed. The pet list itself is
	/// not rebuilt here.
	/// </summary>
	void SellPet(PET_INFO petInfo)
	{
		// The table row is read before removal because GetSellPirce needs it with the pet's level.
		T_Pet tpet = DB.instance.GetT_Pet(petInfo.petCD);

		MyPlayerInfo.RemovePet(petInfo.seqno);
		MyPlayerInfo.UpdateMoney((int)MONEY_TYPE.GAMEMONEY, PetInfoScript_NGUI.GetSellPirce(tpet,petInfo.petlvl));
		BtnEffect((int)MONEY_TYPE.GAMEMONEY);
		SceneManager.instance.characterManager.DeleteCharacter(petInfo.seqno);

		lovelyPoint.text = MyPlayerInfo.playerInfo.frindlyPoint.ToString();
		gameMoney.text = MyPlayerInfo.playerInfo.coin.ToString("#,0");
		cashMoney.text = MyPlayerInfo.playerInfo.cash_money.ToString("#,0");
	}

	/// <summary>
	/// Runs from the upgrade confirmation. It finds the pet by the SelectSeq stored when OK was
	/// pressed and does nothing if that pet no longer exists.
	/// </summary>
	void SelectUpgrade()
	{
		if(!NetworkManager.instance.bOnline)
		{
			PopupManager.instance.ShowPopup((int)POPUP.ERROR);
			return;
		}

		PET_INFO pet = MyPlayerInfo.GetPet(MainUIScript_NGUI.instance.SelectSeq);
		if(pet == null) return;

		StartCoroutine("PetUpgradeReq",pet);
	}

	/// <summary>
	/// Same work status check as selling. A free pet (WORK_type 0) opens the effect panel in
	/// PET_UPGRADE mode, which performs the upgrade; a busy pet gets a status popup.
	/// </summary>
	IEnumerator PetUpgradeReq(PET_INFO petInfo)
	{
		PopupManager.instance.ShowNetWork();
		
		string szJSON  = JsonConvert.SerializeObject(new GET_PET_STATUS_REQ() { petseq = petInfo.seqno });
		
		if(BuildVersion.ISVERSION((int)BuildVersion.DEBUG_ENUM.LOG))
			Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Send : " + szJSON);
		
		System.Text.Encoding euckr = System.Text.Encoding.UTF8;
		byte[] exefileserver = euckr.GetBytes(szJSON);
		WWWManager.instance.SetMD5ChecksumHeaders(exefileserver);

		WWW www = new WWW(URL_TABLE.game_getpetstatus, exefileserver, WWWManager.instance.headers);
		
		float fDelayTime = 0f;
		while (!www.isDone && www.error == null && fDelayTime < 10f)
		{
			fDelayTime += Time.deltaTime;
			yield return 0;
		}
		
		if(www.error == null)
		{
			if(fDelayTime < 10f)
			{
				if(BuildVersion.ISVERSION((int)BuildVersion.DEBUG_ENUM.LOG))
					Debug.Log("ALRARO === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Receive : " + www.text);
				
				JsonExSerializer.Serializer deserial = new JsonExSerializer.Serializer(typeof(GET_PET_STATUS_RES));
				GET_PET_STATUS_RES res = (GET_PET_STATUS_RES)deserial.Deserialize(www.text);
				
				if(WWWManager.instance.IsRightResponseMD5ChecksumHeader(www))
				{
					if(res.result == (int)COMMON_RESULT.SUCCESS)
					{
						if(res.WORK_type == 0)
						{
							// The effect panel status has to be set before ShowPanel so the effect
							// panel opens in upgrade mode.
							MainUIScript_NGUI.instance.curEffectPanelStatus_NGUI = EffectPanelScript_NGUI.EFFECTPANEL_STATUS.PET_UPGRADE;
							UIManagerScript.instance.ShowPanel(UI_PANEL.EFFECT_PANEL, false);
						}
						else
						{
							PopupManager.instance.ShowPopup(POPUP.TYPE0, StringManager.instance.GetString("STR040"), StringManager.instance.GetString("PET_STATUS_UPGRADE_MSG"));
						}
					}
					else if(res.result == (int)COMMON_RESULT.G_KICK_USER)
					{
						PopupManager.instance.ShowPopup((int)POPUP.WARNIG_KICK);
					}
					else if(res.result == (int)COMMON_RESULT.M_FORCE_UPDATE)
					{
						PopupManager.instance.ShowPopup((int)POPUP.WARNIG_FORCEUPDATE);
					}
					else
					{
						if(BuildVersion.ISVERSION((int)BuildVersion.DEBUG_ENUM.LOG))
							Debug.Log ("ALRARO === [E]Error : GameServerError[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType +  "[E]CODE : " + res.result);
					}
				}
				
			}
			else
			{
				PopupManager.instance.HideNetWork();
				PopupManager.instance.ShowPopup((int)POPUP.ERROR_RES);
				NetworkManager.instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
				yield return www;
			}
		}
		else
		{
			NetworkManager.instance.setOnline(false);
			
			if(BuildVersion.ISVERSION((int)BuildVersion.DEBUG_ENUM.LOG))
			{
				Debug.Log("ALRARO === [E]Error : www.error[E]" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " : " + www.error);
				
				Dictionary<string,string>.Enumerator repsonseEnum = www.responseHeaders.GetEnumerator();
				
				for(int i = 0; i < www.responseHeaders.Count; i++)
				{
					repsonseEnum.MoveNext();
					
					Debug.Log("ALRARO === Key : " + repsonseEnum.Current.Key +  " : value : " + repsonseEnum.Current.Value);
				}
			}
		}
		
		www.Dispose();
		www = null;
		NetworkManager.instance.bTimeoutCheck = false;
		
		PopupManager.instance.HideNetWork();
	}

	#region Effect
	/// <summary>
	/// Punch-scales the background of the matching currency label by 1.3 on x and y for 1.5
	/// seconds; other money types do nothing.
	/// </summary>
	public void BtnEffect(int type)
	{
		switch(type)
		{
		case (int)MONEY_TYPE.GAMEMONEY:
			iTween.PunchScale(gamemoneyBack.gameObject, new Vector3(1.3f,1.3f,1f),1.5f);
			break;
		case (int)MONEY_TYPE.CASHMONEY:
			iTween.PunchScale(cashmoneyBack.gameObject, new Vector3(1.3f,1.3f,1f),1.5f);
			break;
		case (int)MONEY_TYPE.LOVELY:
			iTween.PunchScale(lovelyBack.gameObject, new Vector3(1.3f,1.3f,1f),1.5f);
			break;
		}
	}
	#endregion

	/// <summary>
	/// Closes the whole pet book through UIManagerScript.
	/// </summary>
	void SelectClose()
	{
		UIManagerScript.instance.HidePanel(UI_PANEL.PETBOOK_PANEL);
	}

	/// <summary>
	/// Saved active states of a row's eleven info widgets, in the fixed order HideLabel writes and
	/// ShowLabel reads. Only one row's state is kept at a time.
	/// </summary>
	List<bool> hideLabel = new List<bool>();

	/// <summary>
	/// Clears the saved list, then records each widget's active state before hiding it. The order
	/// of Add calls defines the indexes that ShowLabel uses.
	/// </summary>
	void HideLabel(UIDragPanelContents dpc)
	{
		hideLabel.Clear();

		Transform infoTransform = dpc.transform.FindChild("Info Transform");
	

		UILabel labelPetFullStatic = infoTransform.transform.FindChild("Label (CheerUp Static)").GetComponent<UILabel>();
		hideLabel.Add(labelPetFullStatic.gameObject.activeSelf);
		labelPetFullStatic.gameObject.SetActive(false);
		
		UILabel labelPetFull = infoTransform.transform.FindChild("Label (CheerUp)").GetComponent<UILabel>();
		hideLabel.Add(labelPetFull.gameObject.activeSelf);
		labelPetFull.gameObject.SetActive(false);
		
		UILabel labelPetEXPPer = infoTransform.transform.FindChild("Label (Pet Exp Percent)").GetComponent<UILabel>();
		hideLabel.Add(labelPetEXPPer.gameObject.activeSelf);
		labelPetEXPPer.gameObject.SetActive(false);
		
		UILabel labelPetBHPStatic = infoTransform.transform.FindChild("Label (Pet Happy Point Static)").GetComponent<UILabel>();
		hideLabel.Add(labelPetBHPStatic.gameObject.activeSelf);
		labelPetBHPStatic.gameObject.SetActive(false);
		
		UILabel labelPetBHP = infoTransform.transform.FindChild("Label (Pet Happy Point)").GetComponent<UILabel>();
		hideLabel.Add(labelPetBHP.gameObject.activeSelf);
		labelPetBHP.gameObject.SetActive(false);
		
		UILabel labelPetLevel = infoTransform.transform.FindChild("Label (Pet Level)").GetComponent<UILabel>();
		hideLabel.Add(labelPetLevel.gameObject.activeSelf);
		labelPetLevel.gameObject.SetActive(false);
		
		UILabel labelPrice = infoTransform.transform.FindChild("Label (Price)").GetComponent<UILabel>();
		hideLabel.Add(labelPrice.gameObject.activeSelf);
		labelPrice.gameObject.SetActive(false);
		
		UILabel labelPetProTimeStatic = infoTransform.transform.FindChild("Label (Pro Time Static)").GetComponent<UILabel>();
		hideLabel.Add(labelPetProTimeStatic.gameObject.activeSelf);
		labelPetProTimeStatic.gameObject.SetActive(false);
		
		UILabel labelPetProTime = infoTransform.transform.FindChild("Label (Pro Time)").GetComponent<UILabel>();
		hideLabel.Add(labelPetProTime.gameObject.activeSelf);
		labelPetProTime.gameObject.SetActive(false);
		
		UISlider progressBarPetEXP = infoTransform.transform.FindChild("Progress Bar (EXP)").GetComponent<UISlider>();
		hideLabel.Add(progressBarPetEXP.gameObject.activeSelf);
		progressBarPetEXP.gameObject.SetActive(false);
		
		UISprite iconPrice = infoTransform.transform.FindChild("Sprite (Price Icon)").GetComponent<UISprite>();
		hideLabel.Add(iconPrice.gameObject.activeSelf);
		iconPrice.gameObject.SetActive(false);

	}

	/// <summary>
	/// Restores the states saved by HideLabel, index by index. It must follow a HideLabel call,
	/// because an empty list makes the first index throw. Restoring onto a different row applies
	/// that row's saved states.
	/// </summary>
	void ShowLabel(UIDragPanelContents dpc)
	{
		Transform infoTransform = dpc.transform.FindChild("Info Transform");
		
		
		UILabel labelPetFullStatic = infoTransform.transform.FindChild("Label (CheerUp Static)").GetComponent<UILabel>();
		labelPetFullStatic.gameObject.SetActive(hideLabel[0]);
		
		UILabel labelPetFull = infoTransform.transform.FindChild("Label (CheerUp)").GetComponent<UILabel>();
		labelPetFull.gameObject.SetActive(hideLabel[1]);
		
		UILabel labelPetEXPPer = infoTransform.transform.FindChild("Label (Pet Exp Percent)").GetComponent<UILabel>();
		labelPetEXPPer.gameObject.SetActive(hideLabel[2]);
		
		UILabel labelPetBHPStatic = infoTransform.transform.FindChild("Label (Pet Happy Point Static)").GetComponent<UILabel>();
		labelPetBHPStatic.gameObject.SetActive(hideLabel[3]);
		
		UILabel labelPetBHP = infoTransform.transform.FindChild("Label (Pet Happy Point)").GetComponent<UILabel>();
		labelPetBHP.gameObject.SetActive(hideLabel[4]);
		
		UILabel labelPetLevel = infoTransform.transform.FindChild("Label (Pet Level)").GetComponent<UILabel>();
		labelPetLevel.gameObject.SetActive(hideLabel[5]);
		
		UILabel labelPrice = infoTransform.transform.FindChild("Label (Price)").GetComponent<UILabel>();
		labelPrice.gameObject.SetActive(hideLabel[6]);
		
		UILabel labelPetProTimeStatic = infoTransform.transform.FindChild("Label (Pro Time Static)").GetComponent<UILabel>();
		labelPetProTimeStatic.gameObject.SetActive(hideLabel[7]);
		
		UILabel labelPetProTime = infoTransform.transform.FindChild("Label (Pro Time)").GetComponent<UILabel>();
		labelPetProTime.gameObject.SetActive(hideLabel[8]);
		
		UISlider progressBarPetEXP = infoTransform.transform.FindChild("Progress Bar (EXP)").GetComponent<UISlider>();
		progressBarPetEXP.gameObject.SetActive(hideLabel[9]);
		
		UISprite iconPrice = infoTransform.transform.FindChild("Sprite (Price Icon)").GetComponent<UISprite>();
		iconPrice.gameObject.SetActive(hideLabel[10]);
	}
}
