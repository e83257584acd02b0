/*
 * Drives a two-tab board of raids and cooperations that lists the player's own entry first, then
 * friends' running or start-ready entries read from MyPlayerInfo.petWorkBoardRes. Start and the
 * two tab selectors run the ShowWorkingBoardPanel coroutine, which rebuilds itemList, hides the
 * current rows over two frames while bGridHiding is set, and then calls UpdateListItem.
 * UpdateListItem dispatches on curTab to a raid or cooperation builder, which swaps the row
 * template on the draggable panel and fills each row in a callback from itemList and the DB
 * tables. Each filled row stores its WORKING_PET_INFO in Object_Data, which SelectListItem reads
 * on click and SelectFriendHomeOK reads again after a popup is confirmed.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class WorkingBoardScript_NGUI : MonoBehaviour {

	/// <summary>
	/// Tab indices; MAX is only a count that sizes workingBoardTab and bounds the loop that resets
	/// tab sprites, so any new tab has to be declared before it.
	/// </summary>
	enum WORKINGBOARD_TAB
	{
		RAID,
		COOPERATION,
		MAX
	};

	public UIPanel			workingBoardPanel;
	/// <summary>
	/// One background sprite per tab, indexed by the enum value; ShowWorkingBoardPanel writes every
	/// entry's spriteName, so each slot needs an assigned sprite or that loop throws.
	/// </summary>
	public UISlicedSprite[]	workingBoardTab = new UISlicedSprite[(int)WORKINGBOARD_TAB.MAX];

	public UILabel			title;
	public UIDraggablePanel2	dragPanel;
	public UIGrid			grid;
	/// <summary>
	/// Row templates; each builder assigns its own to the panel's TemplatePrefab before Init, and
	/// SelectListItem recognises rows by their clone names, so renaming these prefabs changes what
	/// it compares against.
	/// </summary>
	public GameObject		raidItemContainerPref;
	public GameObject		coopItemContainerPref;

	/// <summary>
	/// Shown from Start until the first list build finishes; ShowWorkingBoardPanel hides it at its
	/// end and nothing in this class shows it again.
	/// </summary>
	public UISlicedSprite	cover;
	public UILabel			coopBtnText;
	public UILabel			raidBtnText;

	/// <summary>
	/// Tab the list was last built for; set at the start of ShowWorkingBoardPanel and read by
	/// UpdateListItem and SelectListItem to choose per-tab behaviour.
	/// </summary>
	WORKINGBOARD_TAB		curTab;
	/// <summary>
	/// Row last clicked, kept so SelectFriendHomeOK, which runs later from a popup event, reads the
	/// same entry that opened the popup.
	/// </summary>
	private UIDragPanelContents	LastClickedControl = null;

	/// <summary>
	/// True from HideAll until the frame after it, so that UpdateListItem returns without building
	/// while rows are being hidden.
	/// </summary>
	bool					bGridHiding = false;

	/// <summary>
	/// Entries for the current tab, stored as object and cast back to WORKING_PET_INFO; row
	/// callbacks index it with item.Index, so its order is the on-screen order, with the player's
	/// own entry at index 0.
	/// </summary>
	List<object>			itemList = new List<object>();
	UIListItem				item = null;

	void Start()
	{
		GameManager.ConvertUIResolutionNGUI_ScrollList( workingBoardPanel, Variable.GetVector3( 0.0f, 0.0f, 2000.0f) );
		// Resets the draggable panel's scroll position after the panel has been rescaled by the
		// resolution conversion above.
		dragPanel.ResetPosition();

		// The cover stays up until the first coroutine run has filled the list and switched it
		// off.
		cover.gameObject.SetActive( true );

		coopBtnText.text = StringManager.instance.GetString("CooperationMainTitle");
		raidBtnText.text = StringManager.instance.GetString("RAID");

		// Opens on the raid tab; a Unity coroutine runs synchronously up to its first yield, so
		// the tab sprites are already set when the tab row's parent is activated on the next line.
		StartCoroutine( ShowWorkingBoardPanel( WORKINGBOARD_TAB.RAID ) );
		workingBoardTab[0].transform.parent.gameObject.SetActive( true );
	}

	/// <summary>
	/// Deactivates every child of each grid row that carries UIDragPanelContents, leaving the rows
	/// themselves active and skipping children without that component. It sets bGridHiding but does
	/// not clear it; ShowWorkingBoardPanel clears it one frame later.
	/// </summary>
	void HideAll()
	{
		bGridHiding = true;
		for( int i=0; i<grid.transform.childCount; i++ )
		{
			UIDragPanelContents pItem = grid.transform.GetChild(i).GetComponent<UIDragPanelContents>();
			if( pItem == null ) continue;

			for( int j=0; j<pItem.transform.childCount; j++ )
			{
				pItem.transform.GetChild(j).gameObject.SetActive( false );
			}
		}
	}

	/// <summary>
	/// Rebuilds the list for eTab across several frames: tab sprites first, then a frame, then
	/// HideAll, then another frame with bGridHiding held, then the entries are gathered, after
	/// which UpdateListItem builds the rows and the cover is hidden.
	/// </summary>
	IEnumerator ShowWorkingBoardPanel( WORKINGBOARD_TAB eTab )
	{
		// Cleared before the first yield so the later UpdateListItem call sees only entries added
		// for this tab.
		itemList.Clear();
		curTab = eTab;

		// Every tab gets the unselected sprite first, then the chosen tab is overwritten with the
		// selected one, so exactly one tab shows as selected.
		for( int i=0; i<(int)WORKINGBOARD_TAB.MAX; i++ )
		{
			workingBoardTab[i].spriteName = "BG_3";
		}
		workingBoardTab[(int)eTab].spriteName = "BG_BT";
		
		yield return null;

		// Rows are hidden and bGridHiding stays true across the following frame; it is cleared
		// before UpdateListItem runs at the end, because that call returns without building while
		// the flag is set.
		HideAll();
		yield return null;
		bGridHiding = false;

		switch( eTab )
		{
		case WORKINGBOARD_TAB.RAID:
			// Both the title and the raid tab's button text are refreshed from the string table.
			title.text = StringManager.instance.GetString("RAID");			
			raidBtnText.text = StringManager.instance.GetString("RAID");
			yield return null;
			//RAID의 경우 Boss Status와 참가 HeroList를 보여줌
			{
				// The player's own raid entry is always built and added first, whether or not the
				// player appears in the raid's join list.
				WORKING_PET_INFO workPetInfo = new WORKING_PET_INFO();
				RAID_JOIN_INFO raidJoinInfo = null;

				// Searches the join list for the player by friendID; the first match wins, and no
				// match leaves raidJoinInfo null.
				for(int i=0; i<MyPlayerInfo.petWorkBoardRes.myraidinfo.joinlist.Length; i++)
				{
					if( MyPlayerInfo.petWorkBoardRes.myraidinfo.joinlist[i].friendID == MyPlayerInfo.playerID)
					{
						raidJoinInfo = MyPlayerInfo.petWorkBoardRes.myraidinfo.joinlist[i];
						break;
					}
				}
	
				// When joined, the entry carries the joined pet (petCD, petseq) and takes issue_DT
				// from the join record's energy_DT, which the row builder uses to compute the
				// pet's HP; the raid fields come from myraidinfo.
				if(raidJoinInfo != null)
				{
					workPetInfo.ownerID				= raidJoinInfo.friendID;
					workPetInfo.ownerNM				= MyPlayerInfo.playerInfo.PlayerNM;
					workPetInfo.ownerlvl			= MyPlayerInfo.playerInfo.lvl;
	
					workPetInfo.WORK_type			= (int)WORKING_PET_INFO.WORK_TYPE.MY_CREATE;
					workPetInfo.WORK_CD				= MyPlayerInfo.petWorkBoardRes.myraidinfo.raid_CD;
					workPetInfo.WORK_stat			= MyPlayerInfo.petWorkBoardRes.myraidinfo.stat;
	
					workPetInfo.issue_DT            = raidJoinInfo.energy_DT;
					workPetInfo.start_DT			= MyPlayerInfo.petWorkBoardRes.myraidinfo.start_DT;
					workPetInfo.current_DT          = MyPlayerInfo.petWorkBoardRes.myraidinfo.current_DT;
					workPetInfo.end_DT				= MyPlayerInfo.petWorkBoardRes.myraidinfo.end_DT;
	
					workPetInfo.petCD				= raidJoinInfo.petCD;
					workPetInfo.petseq				= raidJoinInfo.petseq;
	
					workPetInfo.score               = MyPlayerInfo.petWorkBoardRes.myraidinfo.current_score;
				}
				else
				{
					// Not joined: the owner and raid fields are the same, but issue_DT, petCD and
					// petseq are not assigned and keep whatever the new object holds, which
					// matters because the row builder branches on petseq being non-zero.
					workPetInfo.ownerID				= MyPlayerInfo.playerID;
					workPetInfo.ownerNM				= MyPlayerInfo.playerInfo.PlayerNM;
					workPetInfo.ownerlvl			= MyPlayerInfo.playerInfo.lvl;
	
					workPetInfo.WORK_type			= (int)WORKING_PET_INFO.WORK_TYPE.MY_CREATE;
					workPetInfo.WORK_CD				= MyPlayerInfo.petWorkBoardRes.myraidinfo.raid_CD;
					workPetInfo.WORK_stat			= MyPlayerInfo.petWorkBoardRes.myraidinfo.stat;
	
					workPetInfo.start_DT			= MyPlayerInfo.petWorkBoardRes.myraidinfo.start_DT;
					workPetInfo.current_DT			= MyPlayerInfo.petWorkBoardRes.myraidinfo.current_DT;
					workPetInfo.end_DT				= MyPlayerInfo.petWorkBoardRes.myraidinfo.end_DT;
	
					workPetInfo.score				= MyPlayerInfo.petWorkBoardRes.myraidinfo.current_score;
				}
				
				itemList.Add(workPetInfo);
			}
			
			// Adds friends' entries in server order, keeping only those owned by someone else
			// whose type is RAID_FRIEND or RAID_FRIEND_START_READY. For example, with one pet
			// owned by the player, one friend's RAID_FRIEND and one friend's COOPERATION_FRIEND,
			// only the second is added.
			for(int i=0; i<MyPlayerInfo.petWorkBoardRes.workingpetlist.Length; i++)
			{
				if( MyPlayerInfo.playerID != MyPlayerInfo.petWorkBoardRes.workingpetlist[i].ownerID )
				{
					if( MyPlayerInfo.petWorkBoardRes.workingpetlist[i].WORK_type == (int)WORKING_PET_INFO.WORK_TYPE.RAID_FRIEND
						|| MyPlayerInfo.petWorkBoardRes.workingpetlist[i].WORK_type == (int)WORKING_PET_INFO.WORK_TYPE.RAID_FRIEND_START_READY)
					{
						itemList.Add(MyPlayerInfo.petWorkBoardRes.workingpetlist[i]);
					}					
				}
				
			}
			

			break;
			
		case WORKINGBOARD_TAB.COOPERATION:
			title.text = StringManager.instance.GetString("COOPERATION");
			coopBtnText.text = StringManager.instance.GetString("CooperationMainTitle");
			yield return null;			
			//협동의 경우 Cooperation Contents내용과 참가 Pet목록을 보여줌. [자신의 Cooperation Status, PetList를 List 제일 위로]			
			{
				// Built the same way as the raid entry but from mycoopinfo and typed
				// MY_COOPERATION, and likewise always placed at index 0.
				WORKING_PET_INFO workPetInfo = new WORKING_PET_INFO();
				COOPERATION_JOIN_INFO coopJoinInfo = null;

				for(int i=0; i<MyPlayerInfo.petWorkBoardRes.mycoopinfo.joinlist.Length; i++)
				{
					if(MyPlayerInfo.petWorkBoardRes.mycoopinfo.joinlist[i].friendID == MyPlayerInfo.playerID)
					{
						coopJoinInfo = MyPlayerInfo.petWorkBoardRes.mycoopinfo.joinlist[i];
						break;
					}
				}
				
				// When joined, issue_DT is set to 0 explicitly; the cooperation row builder does
				// not read it.
				if(coopJoinInfo != null)
				{
					workPetInfo.ownerID				= coopJoinInfo.friendID;
					workPetInfo.ownerNM				= MyPlayerInfo.playerInfo.PlayerNM;
					workPetInfo.ownerlvl			= MyPlayerInfo.playerInfo.lvl;

					workPetInfo.WORK_type			= (int)WORKING_PET_INFO.WORK_TYPE.MY_COOPERATION;
					workPetInfo.WORK_CD				= MyPlayerInfo.petWorkBoardRes.mycoopinfo.COOP_CD;
					workPetInfo.WORK_stat			= MyPlayerInfo.petWorkBoardRes.mycoopinfo.stat;

					workPetInfo.issue_DT            = 0;
					workPetInfo.start_DT			= MyPlayerInfo.petWorkBoardRes.mycoopinfo.start_DT;
					workPetInfo.current_DT			= MyPlayerInfo.petWorkBoardRes.mycoopinfo.current_DT;
					workPetInfo.end_DT				= MyPlayerInfo.petWorkBoardRes.mycoopinfo.end_DT;

					workPetInfo.petCD				= coopJoinInfo.petCD;
					workPetInfo.petseq				= coopJoinInfo.petseq;

					workPetInfo.score				= MyPlayerInfo.petWorkBoardRes.mycoopinfo.current_score;

				}
				else
				{	
					
					// Not joined: petCD, petseq and issue_DT are left unassigned, which feeds
					// UpdateCoopListItem's petseq != 0 check.
					workPetInfo.ownerID				= MyPlayerInfo.playerID;
					workPetInfo.ownerNM				= MyPlayerInfo.playerInfo.PlayerNM;
					workPetInfo.ownerlvl			= MyPlayerInfo.playerInfo.lvl;

					workPetInfo.WORK_type			= (int)WORKING_PET_INFO.WORK_TYPE.MY_COOPERATION;
					workPetInfo.WORK_CD				= MyPlayerInfo.petWorkBoardRes.mycoopinfo.COOP_CD;
					workPetInfo.WORK_stat			= MyPlayerInfo.petWorkBoardRes.mycoopinfo.stat;

					workPetInfo.start_DT			= MyPlayerInfo.petWorkBoardRes.mycoopinfo.start_DT;
					workPetInfo.current_DT			= MyPlayerInfo.petWorkBoardRes.mycoopinfo.current_DT;
					workPetInfo.end_DT				= MyPlayerInfo.petWorkBoardRes.mycoopinfo.end_DT;

					workPetInfo.score				= MyPlayerInfo.petWorkBoardRes.mycoopinfo.current_score;
				}

				itemList.Add(workPetInfo);
			}
			
			// The same filter as on the raid tab, but it keeps COOPERATION_FRIEND and
			// COOPERATION_FRIEND_START_READY entries.
			for(int i=0; i<MyPlayerInfo.petWorkBoardRes.workingpetlist.Length; i++)
			{
				if( MyPlayerInfo.playerID != MyPlayerInfo.petWorkBoardRes.workingpetlist[i].ownerID )
				{
					if( MyPlayerInfo.petWorkBoardRes.workingpetlist[i].WORK_type == (int)WORKING_PET_INFO.WORK_TYPE.COOPERATION_FRIEND
						|| MyPlayerInfo.petWorkBoardRes.workingpetlist[i].WORK_type == (int)WORKING_PET_INFO.WORK_TYPE.COOPERATION_FRIEND_START_READY)
					{
						itemList.Add(MyPlayerInfo.petWorkBoardRes.workingpetlist[i]);
					}					
				}
				
			}
			break;
		}

		// bGridHiding was cleared above, so this call builds rows; hiding the cover only has a
		// visible effect after the first run from Start.
		UpdateListItem();		
		cover.gameObject.SetActive( false );
	}

	/// <summary>
	/// Each tab selector starts a fresh ShowWorkingBoardPanel run for its own tab.
	/// </summary>
	void SelectRaidTab()
	{
		StartCoroutine( ShowWorkingBoardPanel( WORKINGBOARD_TAB.RAID ) );
	}

	void SelectCoopTab()
	{
		StartCoroutine( ShowWorkingBoardPanel( WORKINGBOARD_TAB.COOPERATION ) );
	}

	/// <summary>
	/// Routes to the builder for curTab; while bGridHiding is set it returns without touching the
	/// grid.
	/// </summary>
	void UpdateListItem()
	{
		//Update가 비동기이기때문에 Hide시에 Update가 실행됨을 방지
		if( bGridHiding ) return;

		switch( curTab )
		{
		case WORKINGBOARD_TAB.RAID:
			UpdateRaidListItem();
			break;
		case WORKINGBOARD_TAB.COOPERATION:
			UpdateCoopListItem();
			break;
		}
	}

	/// <summary>
	/// Rebuilds the raid rows: swaps in the raid template, has the draggable panel create
	/// itemList.Count rows and fill each one in the callback, then repositions the grid and allows
	/// dragging only when there are more than two rows.
	/// </summary>
	void UpdateRaidListItem()
	{
		dragPanel.GetComponent<UIDraggablePanel2>().TemplatePrefab = raidItemContainerPref;
		
		// Init calls the delegate once per row; item.Index selects the entry from itemList, and
		// index 0 is always the player's MY_CREATE entry built by ShowWorkingBoardPanel.
		dragPanel.Init(itemList.Count, delegate(UIListItem item, int index)
		{ 	
			UIButtonMessage pButton = item.Target.transform.GetComponent<UIButtonMessage>();				
			// Points the row's button message at this component's object, where SelectListItem
			// takes the clicked GameObject.
			pButton.target = gameObject;

			if (item.Target)
			{
				WORKING_PET_INFO pWorkingPetInfo = (WORKING_PET_INFO)itemList[item.Index];

				// Every row widget is found by child name, so these names must match the raid
				// template's hierarchy; a missing child makes the following GetComponent call
				// throw.
				UILabel wantedLabel		= item.Target.transform.FindChild("Wanted Text").GetComponent<UILabel>();

				UISprite petIconSprite	= item.Target.transform.FindChild("Pet Icon").GetComponent<UISprite>();
				UILabel petNameLabel	= item.Target.transform.FindChild("Pet Name").GetComponent<UILabel>();

				GameObject Join_Info		= item.Target.transform.FindChild("Join Info").gameObject;
				GameObject Pet_Info			= item.Target.transform.FindChild("Pet Info").gameObject;
				GameObject Owner_Join_Info	= item.Target.transform.FindChild("Owner Join Info").gameObject;

				UILabel ownerLabel          = item.Target.transform.FindChild("Owner Info Text").GetComponent<UILabel>();
				UILabel ownerStaticLabel    = item.Target.transform.FindChild("Owner Info StaticText").GetComponent<UILabel>();

				UISprite timeSprite         = item.Target.transform.FindChild("Time Icon").GetComponent<UISprite>();
				UILabel timeLabel           = item.Target.transform.FindChild("Time Text").GetComponent<UILabel>();

				UISprite hpSprite = item.Target.transform.FindChild("HP Icon").GetComponent<UISprite>();
				UILabel hpLabel   = item.Target.transform.FindChild("HP Text").GetComponent<UILabel>();

				UILabel descLabel = item.Target.transform.FindChild("Desc Text").GetComponent<UILabel>();

				UILabel normalStaticLabel       = item.Target.transform.FindChild("Normal Reward Static Text").GetComponent<UILabel>();
				UISprite normalRewardIcon       = item.Target.transform.FindChild("Normal Reward Icon").GetComponent<UISprite>();
				UILabel normalRewardCountLabel  = item.Target.transform.FindChild("Normal Reward Count").GetComponent<UILabel>();

				UILabel rankStaticLabel         = item.Target.transform.FindChild("Rank Reward Static Text").GetComponent<UILabel>();
				UISprite rankRewardIcon         = item.Target.transform.FindChild("Rank Reward Icon").GetComponent<UISprite>();
				UILabel rankRewardCountLabel    = item.Target.transform.FindChild("Rank Reward Count").GetComponent<UILabel>();

				// These static captions are set for every row type before the type-specific
				// branches.
				ownerStaticLabel.text			= StringManager.instance.GetString("COOP_CHIEF");
				normalStaticLabel.text			= StringManager.instance.GetString("COOPERATION_STR3");

				// The player's own raid entry has four looks, tested in order: level too low, raid
				// closed or awaiting start, running with a joined pet, and running without the
				// player's pet.
				if( pWorkingPetInfo.WORK_type == (int)WORKING_PET_INFO.WORK_TYPE.MY_CREATE )
				{
					// Below the raid open level the row reads 'Close' with the level requirement,
					// and all pet, time, HP and reward widgets are hidden.
					if( MyPlayerInfo.playerInfo.lvl < DataEnum.GetInt(T_GAMEINTDATA.RAID_OPEN_LEVEL) )
					{
						//Raid를 진행하지 못하는 Level일경우
						Dictionary<string, T_Raid>.Enumerator e = DB.instance.T_RaidDictionary.GetEnumerator();
						// The icon comes from whichever raid the table's enumerator yields first,
						// not from this entry's WORK_CD.
						e.MoveNext();
						T_Raid raid = e.Current.Value;
						
						wantedLabel.text				= "Close";
						
						WorldUIScript.instance.SetIcon_NGUI(petIconSprite, raid.RiadPet.linkT_VillainPet.Icon);

						ownerLabel.text					= "Lv."+ pWorkingPetInfo.ownerlvl.ToString() + pWorkingPetInfo.ownerNM.ToString() + "(" + StringManager.instance.GetString("WORKINGBOARD_MYRAID") + ")";
						descLabel.text					= StringManager.instance.GetString("RAID_LEVEL_MSG", DataEnum.GetInt(T_GAMEINTDATA.RAID_OPEN_LEVEL).ToString());
						petNameLabel.gameObject.SetActive( false );
						Join_Info.gameObject.SetActive( false );
						Pet_Info.gameObject.SetActive( false );
						Owner_Join_Info.gameObject.SetActive( false );
						timeSprite.gameObject.SetActive( false );
						timeLabel.gameObject.SetActive( false );
						hpSprite.gameObject.SetActive( false );
						hpLabel.gameObject.SetActive( false );
						normalStaticLabel.gameObject.SetActive( false );
						normalRewardIcon.gameObject.SetActive( false );
						normalRewardCountLabel.gameObject.SetActive( false );
						rankStaticLabel.gameObject.SetActive( false );
						rankRewardIcon.gameObject.SetActive( false );
						rankRewardCountLabel.gameObject.SetActive( false );
					}
					else if(pWorkingPetInfo.WORK_stat == (int)WORKING_PET_INFO.WORKING_STATE.CLOSE
							|| pWorkingPetInfo.WORK_stat == (int)WORKING_PET_INFO.WORKING_STATE.START_READY)
					{
						// CLOSE or START_READY: the row reads 'Open' with the open-board message,
						// takes its icon from the same first-enumerated raid and hides the same
						// widgets as the low-level case.
						Dictionary<string, T_Raid>.Enumerator e = DB.instance.T_RaidDictionary.GetEnumerator();
						e.MoveNext();
						T_Raid raid = e.Current.Value;
						
						wantedLabel.text				= "Open";
						
						WorldUIScript.instance.SetIcon_NGUI(petIconSprite, raid.RiadPet.linkT_VillainPet.Icon);
						
						ownerLabel.text					= "Lv."+ pWorkingPetInfo.ownerlvl.ToString() + pWorkingPetInfo.ownerNM.ToString() + "(" + StringManager.instance.GetString("WORKINGBOARD_MYRAID") + ")";
						descLabel.text					= StringManager.instance.GetString("RAID_BOARD_OPEN_MSG");

						petNameLabel.gameObject.SetActive( false );
						Join_Info.gameObject.SetActive( false );
						Pet_Info.gameObject.SetActive( false );
						Owner_Join_Info.gameObject.SetActive( false );
						timeSprite.gameObject.SetActive( false );
						timeLabel.gameObject.SetActive( false );
						hpSprite.gameObject.SetActive( false );
						hpLabel.gameObject.SetActive( false );
						normalStaticLabel.gameObject.SetActive( false );
						normalRewardIcon.gameObject.SetActive( false );
						normalRewardCountLabel.gameObject.SetActive( false );
						rankStaticLabel.gameObject.SetActive( false );
						rankRewardIcon.gameObject.SetActive( false );
						rankRewardCountLabel.gameObject.SetActive( false );
					}
					else if(pWorkingPetInfo.petseq != 0)
					{
						// Running and joined with a pet: the raid is looked up by WORK_CD
						// converted to a string key, and Pet_Info shows the joined pet.
						T_Raid curRaid = DB.instance.GetT_Raid(pWorkingPetInfo.WORK_CD.ToString());

						WorldUIScript.instance.SetIcon_NGUI( petIconSprite, curRaid.RiadPet.linkT_VillainPet.Icon);
						petNameLabel.text        = StringManager.instance.GetString( curRaid.RiadPet.linkT_VillainPet.DisplayName);

						WorldUIScript.instance.SetIcon_NGUI( timeSprite, "time_icon");
						WorldUIScript.instance.SetIcon_NGUI( hpSprite, "cooppoint_icon");		

						Join_Info.gameObject.SetActive( false );
						Pet_Info.gameObject.SetActive( true );
						Owner_Join_Info.gameObject.SetActive( false );

						// The pet is resolved from the player's own pet list by petseq, and its
						// table row is then found by petCD.
						PET_INFO petInfo = MyPlayerInfo.GetPet( pWorkingPetInfo.petseq );
						T_Pet pet = DB.instance.GetT_Pet( petInfo.petCD );

						UISprite petGrade		= Pet_Info.transform.FindChild("Pet Grade").GetComponent<UISprite>();
						UISprite petPointIcon	= Pet_Info.transform.FindChild("Pet Point Icon").GetComponent<UISprite>();
						UILabel petPointLabel	= Pet_Info.transform.FindChild("Pet Point Text").GetComponent<UILabel>();
						UISprite petHPIcon		= Pet_Info.transform.FindChild("HP Icon").GetComponent<UISprite>();
						UILabel petHPLabel		= Pet_Info.transform.FindChild("HP Text").GetComponent<UILabel>();
						UISprite petIcon		= Pet_Info.transform.FindChild("Pet Icon").GetComponent<UISprite>();
						UILabel petNameLabel2	= Pet_Info.transform.FindChild("Pet Name").GetComponent<UILabel>();

						// Grade badge: N hides it, while B, A and S show rank icons 3, 2 and 1;
						// any other grade leaves the badge as it was.
						switch((PET_GRADE)pet.Grade) {
						case PET_GRADE.N :
							petGrade.gameObject.SetActive(false);
							break;
						case PET_GRADE.B : 
							petGrade.gameObject.SetActive(true);
							WorldUIScript.instance.SetIcon_NGUI(petGrade, "Icon_Rank3");
							break;
						case PET_GRADE.A : 
							petGrade.gameObject.SetActive(true);
							WorldUIScript.instance.SetIcon_NGUI(petGrade, "Icon_Rank2");
							break;
						case PET_GRADE.S : 
							petGrade.gameObject.SetActive(true); 
							WorldUIScript.instance.SetIcon_NGUI(petGrade, "Icon_Rank1");
							break;
						}
						
						WorldUIScript.instance.SetIcon_NGUI(petPointIcon, "cooppoint_icon");
						petPointLabel.text = petInfo.GetPetPoint().ToString();

						WorldUIScript.instance.SetIcon_NGUI( petHPIcon, "lovely_point");		
						
						// The pet's HP is the number of whole recovery periods since issue_DT,
						// capped at the pet's max HP; for example, 1500 seconds elapsed with a
						// 600-second recovery time gives 2, shown as '2/max'.
						int passTime = TSUtil.NowServerUnixTime() - pWorkingPetInfo.issue_DT;
						int passHP = passTime / RaidScript_NGUI.HP_RECOVERY_TIME;
						if(passHP > CharacterManager.GetPetMaxHp(petInfo)) passHP = CharacterManager.GetPetMaxHp(petInfo);
		
						petHPLabel.text =  passHP.ToString()+"/"+CharacterManager.GetPetMaxHp(petInfo).ToString();
						
						WorldUIScript.instance.SetIcon_NGUI( petIcon, pet.Icon);		
						petNameLabel2.text = "Lv."+petInfo.petlvl.ToString() + " " + petInfo.petName.ToString();
		

						ownerLabel.text       = "Lv."+ pWorkingPetInfo.ownerlvl.ToString() +" "+ pWorkingPetInfo.ownerNM.ToString() + "(" + StringManager.instance.GetString("WORKINGBOARD_MYRAID") + ")";
						WorldUIScript.instance.SetIcon_NGUI( normalRewardIcon, curRaid.NormalRewardItem.linkT_Item.Icon);

						// Remaining time is the end time minus the current server time, floored at
						// zero; end 1000 with current 1200 gives -200, which is shown as 0.
						int leftTime = pWorkingPetInfo.end_DT - pWorkingPetInfo.current_DT;
						if( leftTime < 0 ) leftTime = 0;
						timeLabel.text          = MainUIScript_NGUI.instance.GetTimeString( leftTime );

						// Remaining boss HP is the raid's HP minus the accumulated score, floored
						// at zero; HP 5000 with a score of 1200 shows '3800HP'.
						int leftPoint	= curRaid.HP - pWorkingPetInfo.score;
						if( leftPoint < 0 ) leftPoint = 0;
						hpLabel.text = leftPoint.ToString()+"HP";
						descLabel.gameObject.SetActive( false );

						normalRewardCountLabel.text		= "x" + curRaid.NormalRewardItemCount.ToString();

						rankStaticLabel.text			= StringManager.instance.GetString("RAID_LIST_RANK_REWARD_MSG", curRaid.RankRewardPlayerCount.ToString());
						WorldUIScript.instance.SetIcon_NGUI(rankRewardIcon, curRaid.RankRewardItem.linkT_Item.Icon);

						rankRewardCountLabel.text		= "x" + curRaid.RankRewardItemCount.ToString();
					}
					else
					{
						// Running without a pet (petseq zero): Owner_Join_Info is shown with the
						// friend texts; Join_Info's price icon and count are filled even though
						// Join_Info stays hidden.
						T_Raid curRaid = DB.instance.GetT_Raid(pWorkingPetInfo.WORK_CD.ToString());
						
						WorldUIScript.instance.SetIcon_NGUI( petIconSprite, curRaid.RiadPet.linkT_VillainPet.Icon);
						petNameLabel.text        = StringManager.instance.GetString( curRaid.RiadPet.linkT_VillainPet.DisplayName);

						WorldUIScript.instance.SetIcon_NGUI( timeSprite, "time_icon");
						WorldUIScript.instance.SetIcon_NGUI( hpSprite, "cooppoint_icon");		

						Join_Info.gameObject.SetActive( false );
						Pet_Info.gameObject.SetActive( false );
						Owner_Join_Info.gameObject.SetActive( true );

						UILabel friendTitleText = Owner_Join_Info.transform.FindChild("Text1").GetComponent<UILabel>();
						UILabel friendContextText1 = Owner_Join_Info.transform.FindChild("Text2").GetComponent<UILabel>();
						UILabel friendContextText2 = Owner_Join_Info.transform.FindChild("Text3").GetComponent<UILabel>();
						
						friendTitleText.text		= StringManager.instance.GetString("RAID_FRIEND_TITLE");
						friendContextText1.text		= StringManager.instance.GetString("RAID_STR15");
						friendContextText2.text 	= StringManager.instance.GetString("RAID_STR16");

						UISprite joinPriceIcon = Join_Info.transform.FindChild("Join Price Icon").GetComponent<UISprite>();
						UILabel joinPriceCount = Join_Info.transform.FindChild("Join Price Text").GetComponent<UILabel>();

						WorldUIScript.instance.SetIcon_NGUI( joinPriceIcon, MainUIScript_NGUI.instance.GetPriceTypeIcon(curRaid.JoinPriceType));
						joinPriceCount.text = "x"+curRaid.JoinPrice.ToString();

						ownerLabel.text       = "Lv."+ pWorkingPetInfo.ownerlvl.ToString() +" "+ pWorkingPetInfo.ownerNM.ToString() + "(" + StringManager.instance.GetString("WORKINGBOARD_MYRAID") + ")";
						WorldUIScript.instance.SetIcon_NGUI( normalRewardIcon, curRaid.NormalRewardItem.linkT_Item.Icon);
						int leftTime = pWorkingPetInfo.end_DT - pWorkingPetInfo.current_DT;
						if( leftTime < 0 ) leftTime = 0;
						timeLabel.text          = MainUIScript_NGUI.instance.GetTimeString(leftTime);

						int leftPoint	= curRaid.HP - pWorkingPetInfo.score;
						if( leftPoint < 0 ) leftPoint = 0;
						hpLabel.text = leftPoint.ToString()+"HP";
						descLabel.gameObject.SetActive( false );

						normalRewardCountLabel.text		= "x" + curRaid.NormalRewardItemCount.ToString();

						rankStaticLabel.text			= StringManager.instance.GetString("RAID_LIST_RANK_REWARD_MSG", curRaid.RankRewardPlayerCount.ToString());
						WorldUIScript.instance.SetIcon_NGUI(rankRewardIcon, curRaid.RankRewardItem.linkT_Item.Icon);

						rankRewardCountLabel.text		= "x" + curRaid.RankRewardItemCount.ToString();
					}
				}
				else if( pWorkingPetInfo.WORK_type == (int)WORKING_PET_INFO.WORK_TYPE.RAID_FRIEND )
				{
					// A friend's running raid uses the same layout as the player's joined entry,
					// but the owner label has no bracketed suffix.
					T_Raid curRaid = DB.instance.GetT_Raid( pWorkingPetInfo.WORK_CD.ToString() );

					WorldUIScript.instance.SetIcon_NGUI( petIconSprite, curRaid.RiadPet.linkT_VillainPet.Icon);
					petNameLabel.text        = StringManager.instance.GetString( curRaid.RiadPet.linkT_VillainPet.DisplayName);

					WorldUIScript.instance.SetIcon_NGUI( timeSprite, "time_icon");
					WorldUIScript.instance.SetIcon_NGUI( hpSprite, "cooppoint_icon");		

					Join_Info.gameObject.SetActive( false );
					Pet_Info.gameObject.SetActive( true );
					Owner_Join_Info.gameObject.SetActive( false );
					
					PET_INFO petInfo = MyPlayerInfo.GetPet( pWorkingPetInfo.petseq );
					T_Pet pet = DB.instance.GetT_Pet( petInfo.petCD );
					
					UISprite petGrade		= Pet_Info.transform.FindChild("Pet Grade").GetComponent<UISprite>();
					UISprite petPointIcon	= Pet_Info.transform.FindChild("Pet Point Icon").GetComponent<UISprite>();
					UILabel petPointLabel	= Pet_Info.transform.FindChild("Pet Point Text").GetComponent<UILabel>();
					UISprite petHPIcon		= Pet_Info.transform.FindChild("HP Icon").GetComponent<UISprite>();
					UILabel petHPLabel		= Pet_Info.transform.FindChild("HP Text").GetComponent<UILabel>();
					UISprite petIcon		= Pet_Info.transform.FindChild("Pet Icon").GetComponent<UISprite>();
					UILabel petNameLabel2	= Pet_Info.transform.FindChild("Pet Name").GetComponent<UILabel>();
					
					switch((PET_GRADE)pet.Grade) {
						case PET_GRADE.N :
							petGrade.gameObject.SetActive(false);
							break;
						case PET_GRADE.B : 
							petGrade.gameObject.SetActive(true);
							WorldUIScript.instance.SetIcon_NGUI(petGrade, "Icon_Rank3");
							break;
						case PET_GRADE.A : 
							petGrade.gameObject.SetActive(true);
							WorldUIScript.instance.SetIcon_NGUI(petGrade, "Icon_Rank2");
							break;
						case PET_GRADE.S : 
							petGrade.gameObject.SetActive(true); 
							WorldUIScript.instance.SetIcon_NGUI(petGrade, "Icon_Rank1");
							break;
					}
					
					WorldUIScript.instance.SetIcon_NGUI(petPointIcon, "cooppoint_icon");
					petPointLabel.text = petInfo.GetPetPoint().ToString();
					
					WorldUIScript.instance.SetIcon_NGUI( petHPIcon, "lovely_point");		
					
					// Same HP formula as for the player's entry, using this entry's issue_DT.
					int passTime = TSUtil.NowServerUnixTime() - pWorkingPetInfo.issue_DT;
					int passHP = passTime / RaidScript_NGUI.HP_RECOVERY_TIME;
					if(passHP > CharacterManager.GetPetMaxHp(petInfo)) passHP = CharacterManager.GetPetMaxHp(petInfo);
					
					petHPLabel.text =  passHP.ToString()+"/"+CharacterManager.GetPetMaxHp(petInfo).ToString();
					
					WorldUIScript.instance.SetIcon_NGUI( petIcon, pet.Icon);		
					petNameLabel2.text = "Lv."+petInfo.petlvl.ToString() + " " + petInfo.petName.ToString();


					ownerLabel.text       = "Lv."+ pWorkingPetInfo.ownerlvl.ToString() +" "+ pWorkingPetInfo.ownerNM.ToString();
					WorldUIScript.instance.SetIcon_NGUI( normalRewardIcon, curRaid.NormalRewardItem.linkT_Item.Icon);
					timeLabel.text          = MainUIScript_NGUI.instance.GetTimeString(pWorkingPetInfo.end_DT - pWorkingPetInfo.current_DT);

					// A negative score is clamped to zero on the entry object itself; friend
					// entries are the objects from workingpetlist, so the clamp remains there.
					if(pWorkingPetInfo.score < 0)
						pWorkingPetInfo.score = 0;
					int leftPoint = curRaid.HP - pWorkingPetInfo.score;
					if( leftPoint < 0 ) leftPoint = 0;
					hpLabel.text = leftPoint.ToString()+"HP";

					descLabel.gameObject.SetActive( false );


					normalRewardCountLabel.text		= "x" + curRaid.NormalRewardItemCount.ToString();

					rankStaticLabel.text			= StringManager.instance.GetString("RAID_LIST_RANK_REWARD_MSG", curRaid.RankRewardPlayerCount.ToString());
					WorldUIScript.instance.SetIcon_NGUI(rankRewardIcon, curRaid.RankRewardItem.linkT_Item.Icon);

					rankRewardCountLabel.text		= "x" + curRaid.RankRewardItemCount.ToString();
				}
				else if( pWorkingPetInfo.WORK_type == (int)WORKING_PET_INFO.WORK_TYPE.RAID_FRIEND_START_READY )
				{
					// A friend's raid that is awaiting start: Join_Info shows the join price in
					// place of a pet.
					T_Raid curRaid = DB.instance.GetT_Raid( pWorkingPetInfo.WORK_CD.ToString() );
					
					WorldUIScript.instance.SetIcon_NGUI( petIconSprite, curRaid.RiadPet.linkT_VillainPet.Icon);
					petNameLabel.text        = StringManager.instance.GetString( curRaid.RiadPet.linkT_VillainPet.DisplayName);
					
					WorldUIScript.instance.SetIcon_NGUI( timeSprite, "time_icon");
					WorldUIScript.instance.SetIcon_NGUI( hpSprite, "cooppoint_icon");		
					
					Join_Info.gameObject.SetActive( true );
					Pet_Info.gameObject.SetActive( false );
					Owner_Join_Info.gameObject.SetActive( false );
					
					UISprite joinPriceIcon = Join_Info.transform.FindChild("Join Price Icon").GetComponent<UISprite>();
					UILabel joinPriceCount = Join_Info.transform.FindChild("Join Price Text").GetComponent<UILabel>();
				
					WorldUIScript.instance.SetIcon_NGUI( joinPriceIcon, MainUIScript_NGUI.instance.GetPriceTypeIcon(curRaid.JoinPriceType));
					joinPriceCount.text = "x"+curRaid.JoinPrice.ToString();
					
					ownerLabel.text       = "Lv."+ pWorkingPetInfo.ownerlvl.ToString() +" "+ pWorkingPetInfo.ownerNM.ToString();
					WorldUIScript.instance.SetIcon_NGUI( normalRewardIcon, curRaid.NormalRewardItem.linkT_Item.Icon);
					timeLabel.text          = MainUIScript_NGUI.instance.GetTimeString(pWorkingPetInfo.end_DT - pWorkingPetInfo.current_DT);
					
					if(pWorkingPetInfo.score < 0)
						pWorkingPetInfo.score = 0;
					int leftPoint	= curRaid.HP - pWorkingPetInfo.score;
					if( leftPoint < 0 ) leftPoint = 0;
					hpLabel.text = leftPoint.ToString()+"HP";
					descLabel.gameObject.SetActive( false );
					
					
					normalRewardCountLabel.text		= "x" + curRaid.NormalRewardItemCount.ToString();
					
					rankStaticLabel.text			= StringManager.instance.GetString("RAID_LIST_RANK_REWARD_MSG", curRaid.RankRewardPlayerCount.ToString());
					WorldUIScript.instance.SetIcon_NGUI(rankRewardIcon, curRaid.RankRewardItem.linkT_Item.Icon);
					
					rankRewardCountLabel.text		= "x" + curRaid.RankRewardItemCount.ToString();
				}

				// Stores the entry on the row so SelectListItem can recover it from the clicked
				// object.
				item.Target.GetComponent<Object_Data>().data = pWorkingPetInfo;
			}
		});
       
        // Once Init has run, the rows are laid out and the scroll is reset; dragging is enabled
        // only for more than two rows, so 2 rows stay fixed while 3 become scrollable.
        grid.Reposition();
        dragPanel.ResetPosition();
        if(itemList.Count>2)
		{
        	dragPanel.enabled = true;
		}
        else
		{
        	dragPanel.enabled = false;
		}
    }

	/// <summary>
	/// Rebuilds the cooperation rows the same way as the raid builder, using the cooperation
	/// template and widgets for the produced object, join price or pet, reward, time and remaining
	/// points.
	/// </summary>
	void UpdateCoopListItem()
	{
		dragPanel.GetComponent<UIDraggablePanel2>().TemplatePrefab = coopItemContainerPref;
		
		dragPanel.Init(itemList.Count, delegate(UIListItem item, int index)
		{ 	
			UIButtonMessage pButton = item.Target.transform.GetComponent<UIButtonMessage>();				
			pButton.target = gameObject;

			if (item.Target)
			{
				WORKING_PET_INFO pWorkingPetInfo            = (WORKING_PET_INFO)itemList[item.Index];
				UISprite proIconSprite		= item.Target.transform.FindChild("Pro Icon").GetComponent<UISprite>();				
				UILabel proNameLabel		= item.Target.transform.FindChild("Pro Name").GetComponent<UILabel>();
                UILabel proCountLabel		= item.Target.transform.FindChild("Pro Count").GetComponent<UILabel>();

				GameObject Join_Info		= item.Target.transform.FindChild("Join Info").gameObject;
				GameObject Pet_Info			= item.Target.transform.FindChild("Pet Info").gameObject;
				
				UILabel ownerLabel			= item.Target.transform.FindChild("Owner Info Text").GetComponent<UILabel>();	
				UILabel ownerStaticLabel    = item.Target.transform.FindChild("Owner Info StaticText").GetComponent<UILabel>();
                UILabel descLabel		    = item.Target.transform.FindChild("Desc Text").GetComponent<UILabel>();

                UISprite timeIconSprite		= item.Target.transform.FindChild("Time Icon").GetComponent<UISprite>();
                UILabel timeText			= item.Target.transform.FindChild("Time Text").GetComponent<UILabel>();

                UISprite pointeIconSprite   = item.Target.transform.FindChild("Point Icon").GetComponent<UISprite>();
                UILabel pointText		    = item.Target.transform.FindChild("Point Text").GetComponent<UILabel>();

                UILabel rewardStaticLabel   = item.Target.transform.FindChild("Reward Static Text").GetComponent<UILabel>();
                UISprite rewardIcon         = item.Target.transform.FindChild("Reward Icon").GetComponent<UISprite>();
                UILabel rewardCountLabel    = item.Target.transform.FindChild("Reward Count").GetComponent<UILabel>();
                
				// Only the owner caption is set for every row; every other widget depends on the
				// branch taken.
				ownerStaticLabel.text       = StringManager.instance.GetString("COOP_CHIEF");
				
				// Own entry: closed or awaiting start shows the open message; waiting, running or
				// unable to proceed shows the full card; any other state sets nothing further on
				// the row.
				if( pWorkingPetInfo.WORK_type == (int)WORKING_PET_INFO.WORK_TYPE.MY_COOPERATION )
				{
                    if(  pWorkingPetInfo.WORK_stat == (int)WORKING_PET_INFO.WORKING_STATE.CLOSE
                        || pWorkingPetInfo.WORK_stat == (int)WORKING_PET_INFO.WORKING_STATE.START_READY )
                    {
                        // The icon comes from a fixed object key rather than from WORK_CD.
                        T_Object obj = DB.instance.GetT_Object("16001");
                        WorldUIScript.instance.SetIcon_NGUI( proIconSprite, obj.Icon);
                        // The owner label carries the first cooperation suffix here, and the full
                        // card below uses the second one.
                        ownerLabel.text		= "Lv." + pWorkingPetInfo.ownerlvl.ToString() + " " + pWorkingPetInfo.ownerNM.ToString() + "(" + StringManager.instance.GetString("WORKINGBOARD_COOPERATION1") + ")";
                        descLabel.text      = StringManager.instance.GetString("COOP_BOARD_OPEN_MSG");
                        proNameLabel.gameObject.SetActive( false );
                        proCountLabel.gameObject.SetActive( false );

						Join_Info.gameObject.SetActive( false );
						Pet_Info.gameObject.SetActive( false );

                        timeIconSprite.gameObject.SetActive( false );
                        timeText.gameObject.SetActive( false );

                        pointeIconSprite.gameObject.SetActive( false );
                        pointText.gameObject.SetActive( false );

                        rewardStaticLabel.gameObject.SetActive( false );
                        rewardIcon.gameObject.SetActive( false );
                        rewardCountLabel.gameObject.SetActive( false );
                    }
                    else if(pWorkingPetInfo.WORK_stat == (int)WORKING_PET_INFO.WORKING_STATE.RAID_WAITING
						|| pWorkingPetInfo.WORK_stat == (int)WORKING_PET_INFO.WORKING_STATE.RUN
						|| pWorkingPetInfo.WORK_stat == (int)WORKING_PET_INFO.WORKING_STATE.CANT_COOP_PROCEED )
                    {
                        // The cooperation is looked up by WORK_CD as a string key, as the raid
                        // rows do.
                        T_Cooperation curCooperation = DB.instance.GetT_Cooperation(pWorkingPetInfo.WORK_CD.ToString());

                        #region Pro Icon and Name
                        // ProObjectKind picks the table for ProObjectKey: 1 for objects, 2 for
                        // items, 3 for pets; any other value leaves the icon and name unset.
                        switch( curCooperation.ProObjectKind )
                        {
                            case 1: //T-Object
                                T_Object obj = DB.instance.GetT_Object( curCooperation.ProObjectKey.ToString() );
                                
                                WorldUIScript.instance.SetIcon_NGUI( proIconSprite, obj.Icon);
                                proNameLabel.text        = StringManager.instance.GetString( obj.DisplayName);
                                break;
                                
                            case 2: //T_Item
                                T_Item proItem = DB.instance.GetT_Item( curCooperation.ProObjectKey.ToString() );
                                WorldUIScript.instance.SetIcon_NGUI( proIconSprite, proItem.Icon);
                                proNameLabel.text        = StringManager.instance.GetString( proItem.DisplayName);
                                break;
                                
                            case 3: //T_Pet
                                T_Pet pet = DB.instance.GetT_Pet( curCooperation.ProObjectKey.ToString() );
                                WorldUIScript.instance.SetIcon_NGUI( proIconSprite, pet.Icon);
                                proNameLabel.text        = StringManager.instance.GetString( pet.DisplayName);
                                break;                            
                        }
                        
                        #endregion
                        proCountLabel.text = "x"+curCooperation.ProObjectCount.ToString();

                        // With a joined pet the row shows that pet without its point widgets;
                        // otherwise Join_Info shows the join price and caption.
                        if(pWorkingPetInfo.petseq != 0)
                        {
                            Join_Info.gameObject.SetActive( false );
                            Pet_Info.gameObject.SetActive( true );

                            PET_INFO petInfo = MyPlayerInfo.GetPet( pWorkingPetInfo.petseq );
                            T_Pet pet = DB.instance.GetT_Pet( petInfo.petCD );

                            UISprite petIconSprite     = Pet_Info.transform.FindChild("Pet Icon").GetComponent<UISprite>();
                            UILabel petNameLabel	   = Pet_Info.transform.FindChild("Pet Name").GetComponent<UILabel>();

                            UISprite petPointIcon	= Pet_Info.transform.FindChild("Pet Point Icon").GetComponent<UISprite>();
                            UILabel petPointLabel   = Pet_Info.transform.FindChild("Pet Point Text").GetComponent<UILabel>();

                            petPointIcon.gameObject.SetActive(false);
                            petPointLabel.gameObject.SetActive(false);

                            WorldUIScript.instance.SetIcon_NGUI( petIconSprite, pet.Icon);		
                            petNameLabel.text = "Lv."+petInfo.petlvl.ToString() + " " + petInfo.petName.ToString();
                        }
                        else
                        {
                            Join_Info.gameObject.SetActive( true );
                            Pet_Info.gameObject.SetActive( false );

                            UISprite joinPriceIcon = Join_Info.transform.FindChild("Join Price Icon").GetComponent<UISprite>();
                            UILabel joinPriceLabel = Join_Info.transform.FindChild("Join Price Text").GetComponent<UILabel>();

                            UILabel joinStaticLabel     = Join_Info.transform.FindChild("Join Static Text").GetComponent<UILabel>();

                            WorldUIScript.instance.SetIcon_NGUI( joinPriceIcon, MainUIScript_NGUI.instance.GetPriceTypeIcon(curCooperation.JoinPriceType));
                            joinPriceLabel.text    = "x"+curCooperation.JoinPrice.ToString();
                            joinStaticLabel.text   = StringManager.instance.GetString("COOPERATION_STR1");
                        }

                        
                        // Charger Name.Lv
				        ownerLabel.text       = "Lv."+ pWorkingPetInfo.ownerlvl.ToString() +" "+ pWorkingPetInfo.ownerNM.ToString() + "(" + StringManager.instance.GetString("WORKINGBOARD_COOPERATION2") + ")";

                        #region Reward Image
                        // JoinRewardType 1 to 3 look up the reward icon by JoinRewardKey in the
                        // object, item or pet table, and 4 to 6 use price-type icons 1 to 3; any
                        // other value leaves the icon unset.
                        switch(curCooperation.JoinRewardType)
                        {
                            case 1:
                                T_Object rewardObj = DB.instance.GetT_Object( curCooperation.JoinRewardKey.ToString() );
                                WorldUIScript.instance.SetIcon_NGUI( rewardIcon, rewardObj.Icon);
                                break;
                                
                            case 2: 
                                T_Item rewardItem = DB.instance.GetT_Item( curCooperation.JoinRewardKey.ToString() );
                                WorldUIScript.instance.SetIcon_NGUI( rewardIcon, rewardItem.Icon);
                                break;
                                
                            case 3: 
                                T_Pet pet = DB.instance.GetT_Pet( curCooperation.JoinRewardKey.ToString() );
                                WorldUIScript.instance.SetIcon_NGUI( rewardIcon, pet.Icon);
                                break;

							case 4:
								WorldUIScript.instance.SetIcon_NGUI( rewardIcon, MainUIScript_NGUI.instance.GetPriceTypeIcon(1));
								break;

							case 5:
								WorldUIScript.instance.SetIcon_NGUI( rewardIcon, MainUIScript_NGUI.instance.GetPriceTypeIcon(2));
								break;

							case 6:
								WorldUIScript.instance.SetIcon_NGUI( rewardIcon, MainUIScript_NGUI.instance.GetPriceTypeIcon(3));
								break;
                        }
                        #endregion
                        
                        descLabel.gameObject.SetActive( false );

                        rewardStaticLabel.text   = StringManager.instance.GetString("COOPERATION_STR3");
                        rewardCountLabel.text    = "x"+curCooperation.JoinRewardCount.ToString();

                        WorldUIScript.instance.SetIcon_NGUI( timeIconSprite, "time_icon");
                        WorldUIScript.instance.SetIcon_NGUI( pointeIconSprite, "cooppoint_icon");		

						// Remaining time is floored at zero, as in the raid rows.
						int leftTime = pWorkingPetInfo.end_DT - pWorkingPetInfo.current_DT;
						if( leftTime < 0 ) leftTime = 0;
                        timeText.text         = MainUIScript_NGUI.instance.GetTimeString( leftTime );

						// Remaining points are the cooperation's Point minus the score, floored at
						// zero; Point 300 with a score of 120 shows '180HP'.
						int leftPoint	= curCooperation.Point - pWorkingPetInfo.score;
						if( leftPoint < 0 ) leftPoint = 0;
                        pointText.text = leftPoint.ToString()+"HP";
                    }
				}
				else
				{
					// Any entry that is not MY_COOPERATION is shown as a friend's; only the two
					// friend types set Join_Info and Pet_Info.
					T_Cooperation curCooperation = DB.instance.GetT_Cooperation(pWorkingPetInfo.WORK_CD.ToString());

                    #region Pro Icon and Name
                    switch( curCooperation.ProObjectKind )
                    {
                        case 1: //T-Object
                            T_Object obj = DB.instance.GetT_Object( curCooperation.ProObjectKey.ToString() );
                            
                            WorldUIScript.instance.SetIcon_NGUI( proIconSprite, obj.Icon);
                            proNameLabel.text        = StringManager.instance.GetString( obj.DisplayName);
                            break;
                            
                        case 2: //T_Item
                            T_Item proItem = DB.instance.GetT_Item( curCooperation.ProObjectKey.ToString() );
							WorldUIScript.instance.SetIcon_NGUI( proIconSprite, proItem.Icon);
							proNameLabel.text        = StringManager.instance.GetString( proItem.DisplayName);
                            break;
                            
                        case 3: //T_Pet
                            T_Pet pet = DB.instance.GetT_Pet( curCooperation.ProObjectKey.ToString() );
                            WorldUIScript.instance.SetIcon_NGUI( proIconSprite, pet.Icon);
                            proNameLabel.text        = StringManager.instance.GetString( pet.DisplayName);
                            break;                            
                    }
                    
                    #endregion
                    proCountLabel.text = "x"+curCooperation.ProObjectCount.ToString();
					
					if( pWorkingPetInfo.WORK_type == (int)WORKING_PET_INFO.WORK_TYPE.COOPERATION_FRIEND )
					{
						Join_Info.gameObject.SetActive( false );
						Pet_Info.gameObject.SetActive( true );
						
						// The pet is resolved through the player's pet list by petseq, as in the
						// raid rows, and its point widgets are hidden.
						PET_INFO petInfo = MyPlayerInfo.GetPet( pWorkingPetInfo.petseq );
						T_Pet pet = DB.instance.GetT_Pet( petInfo.petCD );
						
						UISprite petIconSprite     = Pet_Info.transform.FindChild("Pet Icon").GetComponent<UISprite>();
						UILabel petNameLabel	   = Pet_Info.transform.FindChild("Pet Name").GetComponent<UILabel>();
						
						UISprite petPointIcon	= Pet_Info.transform.FindChild("Pet Point Icon").GetComponent<UISprite>();
						UILabel petPointLabel   = Pet_Info.transform.FindChild("Pet Point Text").GetComponent<UILabel>();
						
						petPointIcon.gameObject.SetActive(false);
						petPointLabel.gameObject.SetActive(false);
						
						WorldUIScript.instance.SetIcon_NGUI( petIconSprite, pet.Icon);		
						petNameLabel.text = "Lv."+petInfo.petlvl.ToString() + " " + petInfo.petName.ToString();
						
					}
					else if( pWorkingPetInfo.WORK_type == (int)WORKING_PET_INFO.WORK_TYPE.COOPERATION_FRIEND_START_READY )
					{
						Join_Info.gameObject.SetActive( true );
						Pet_Info.gameObject.SetActive( false );
						
						UISprite joinPriceIcon = Join_Info.transform.FindChild("Join Price Icon").GetComponent<UISprite>();
						UILabel joinPriceLabel = Join_Info.transform.FindChild("Join Price Text").GetComponent<UILabel>();
						
						UILabel joinStaticLabel     = Join_Info.transform.FindChild("Join Static Text").GetComponent<UILabel>();
						
						WorldUIScript.instance.SetIcon_NGUI( joinPriceIcon, MainUIScript_NGUI.instance.GetPriceTypeIcon(curCooperation.JoinPriceType));
						joinPriceLabel.text    = "x"+curCooperation.JoinPrice.ToString();
						joinStaticLabel.text   = StringManager.instance.GetString("COOPERATION_STR1");
					}
					// Charger Name.Lv
					ownerLabel.text       = "Lv."+ pWorkingPetInfo.ownerlvl.ToString() +" "+ pWorkingPetInfo.ownerNM.ToString();
					
					#region Reward Image
					switch(curCooperation.JoinRewardType)
					{
					case 1:
						T_Object rewardObj = DB.instance.GetT_Object( curCooperation.JoinRewardKey.ToString() );
						WorldUIScript.instance.SetIcon_NGUI( rewardIcon, rewardObj.Icon);
						break;
						
					case 2: 
						T_Item rewardItem = DB.instance.GetT_Item( curCooperation.JoinRewardKey.ToString() );
						WorldUIScript.instance.SetIcon_NGUI( rewardIcon, rewardItem.Icon);
						break;
						
					case 3: 
						T_Pet pet = DB.instance.GetT_Pet( curCooperation.JoinRewardKey.ToString() );
						WorldUIScript.instance.SetIcon_NGUI( rewardIcon, pet.Icon);
						break;

					case 4:
						WorldUIScript.instance.SetIcon_NGUI( rewardIcon, MainUIScript_NGUI.instance.GetPriceTypeIcon(1));
						break;

					case 5:
						WorldUIScript.instance.SetIcon_NGUI( rewardIcon, MainUIScript_NGUI.instance.GetPriceTypeIcon(2));
						break;

					case 6:
						WorldUIScript.instance.SetIcon_NGUI( rewardIcon, MainUIScript_NGUI.instance.GetPriceTypeIcon(3));
						break;
					}
					#endregion
					
					descLabel.gameObject.SetActive( false );
					
					rewardStaticLabel.text   = StringManager.instance.GetString("COOPERATION_STR3");
					rewardCountLabel.text    = "x"+curCooperation.JoinRewardCount.ToString();
					
					WorldUIScript.instance.SetIcon_NGUI( timeIconSprite, "time_icon");
					timeText.text         = MainUIScript_NGUI.instance.GetTimeString(pWorkingPetInfo.end_DT - pWorkingPetInfo.current_DT);
					
					WorldUIScript.instance.SetIcon_NGUI( pointeIconSprite, "cooppoint_icon");		
					
					// Remaining points floored at zero, with the same formula as the player's own
					// entry.
					int leftPoint	= curCooperation.Point - pWorkingPetInfo.score;

					if( leftPoint < 0 ) leftPoint = 0;
					pointText.text = leftPoint.ToString()+"HP";
				}

                // Stores the entry on the row for SelectListItem, as in the raid builder.
                item.Target.GetComponent<Object_Data>().data = pWorkingPetInfo;
			}
		});
		
		// Same layout, scroll reset and more-than-two-rows drag rule as the raid builder.
		grid.Reposition();
        dragPanel.ResetPosition();
        if(itemList.Count>2)
		{
        	dragPanel.enabled = true;
		}
        else
		{
        	dragPanel.enabled = false;
		}
    }

	/// <summary>
	/// Handles row clicks: only clones of the two row templates are accepted, the stored entry is
	/// read, and then the action depends on the tab. Own entries open the raid or cooperation
	/// screen, and other players' entries open a popup that offers a visit.
	/// </summary>
	void SelectListItem( GameObject go )
	{
		UIDragPanelContents pDragPanelContents;
		WORKING_PET_INFO pWorkingInfo;
		// Unity adds '(Clone)' to instantiated objects, so these names depend on the template
		// prefab names; any other object returns at the else below.
		if( go.name.Equals("WorkingBoardRaidListItemContainer_NGUI(Clone)") )
		{
			LastClickedControl = pDragPanelContents = go.GetComponent<UIDragPanelContents>();
			pWorkingInfo = (WORKING_PET_INFO)pDragPanelContents.GetComponent<Object_Data>().data;
		}
		else if( go.name.Equals("WorkingBoardCoopListItemContainer_NGUI(Clone)") )
		{
			LastClickedControl = pDragPanelContents = go.GetComponent<UIDragPanelContents>();
			pWorkingInfo = (WORKING_PET_INFO)pDragPanelContents.GetComponent<Object_Data>().data;
		}
		else return;

		// Rows whose Object_Data holds no entry yet are ignored.
		if( LastClickedControl == null || LastClickedControl.GetComponent<Object_Data>().data == null ) return;
		if( pWorkingInfo == null ) return;
		
		switch( curTab )
		{
		case WORKINGBOARD_TAB.RAID:
			// The player's own raid opens the raid screen only at or above the open level; below
			// it the click does nothing.
			if( pWorkingInfo.WORK_type == (int)WORKING_PET_INFO.WORK_TYPE.MY_CREATE )
			{
				if(MyPlayerInfo.playerInfo.lvl >= DataEnum.GetInt(T_GAMEINTDATA.RAID_OPEN_LEVEL) ){
					MainUIScript_NGUI.instance.SelectRaid();
				}
			}
			else if( pWorkingInfo.ownerID != MyPlayerInfo.playerID )
			{
				// Friend entry: asks whether to visit the owner, and the popup's first button is
				// wired to SelectFriendHomeOK, which rereads LastClickedControl.
				PopupManager.instance.ShowPopup( POPUP.TYPE1, 
												 StringManager.instance.GetString("RAID_FRIEND_TITLE"), 
												 StringManager.instance.GetString("RAID_FRIEND_HOME", "Lv."+pWorkingInfo.ownerlvl.ToString(), pWorkingInfo.ownerNM.ToString()),
												 StringManager.instance.GetString("POPUP_OK"),
												 StringManager.instance.GetString("POPUP_NO") );

				PopupManager.instance.SelectPopupButton0Event += SelectFriendHomeOK;
			}
			break;

		case WORKINGBOARD_TAB.COOPERATION:
			if( pWorkingInfo.WORK_type == (int)WORKING_PET_INFO.WORK_TYPE.MY_COOPERATION )
			{
				MainUIScript_NGUI.instance.SelectCooperation();
			}
			else if( pWorkingInfo.ownerID != MyPlayerInfo.playerID )
			{
				PopupManager.instance.ShowPopup( POPUP.TYPE1, 
				                               StringManager.instance.GetString("COOP_FRIEND_TITLE"), 
				                               StringManager.instance.GetString("COOP_FRIEND_HOME", "Lv."+pWorkingInfo.ownerlvl.ToString(), pWorkingInfo.ownerNM.ToString()),
				                               StringManager.instance.GetString("POPUP_OK"),
				                               StringManager.instance.GetString("POPUP_NO") );
				
				// Same confirmation path as on the raid tab, using the cooperation texts.
				PopupManager.instance.SelectPopupButton0Event += SelectFriendHomeOK;
                
			}
			break;
		}
	}

	/// <summary>
	/// Runs when the popup's first button is pressed: visits the owner of the last clicked entry,
	/// then closes the board.
	/// </summary>
	void SelectFriendHomeOK()
	{
		if( LastClickedControl == null || LastClickedControl.GetComponent<Object_Data>().data == null )
			return;

		WORKING_PET_INFO pWorkingInfo = (WORKING_PET_INFO)LastClickedControl.GetComponent<Object_Data>().data;
		MainUIScript_NGUI.instance.VisitFriend( pWorkingInfo.ownerID );
		SelectClose();
	}
			

	/// <summary>
	/// Closes the board through the UI manager's panel id.
	/// </summary>
	void SelectClose()
	{
		UIManagerScript.instance.HidePanel( UI_PANEL.WORKINGBOARD_PANEL );
	}
}
