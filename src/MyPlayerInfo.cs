/*
 * Holds the local player's game state in static fields and supplies the methods that change it:
 * currencies, level and experience, inventory, placed objects, pets, villains, shop unlocks,
 * quests, opened sectors, user content and skills. Mutators mostly follow one pattern: change the
 * dictionary, pass the change to LocalDB through SyncLocalDB (ADD when the stored instance was
 * edited, ADD_LOCAL for a new entry), run quest checks through MainUIScript_NGUI, and refresh open
 * NGUI panels by finding them by name and calling SendMessage. Update must be called every frame
 * from outside, and it runs per-second and per-minute work by comparing whole seconds of Time.time
 * with stored marks. Most methods expect the MainUIScript_NGUI, LocalDB and DB singletons to exist
 * already.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public static class MyPlayerInfo
{
	public static string deviceID = string.Empty;
	public static bool login = false;
	public static int playerID = 0;
	/// <summary>
	/// Counter that GetLastSeq pre-increments before returning, so the first value handed out is
	/// lastseq + 1.
	/// </summary>
	public static int lastseq = 0;
	//랜드마크 순번(최초에 0으로 초기화, 랜드마크 건설시 해당 seq로 업데이트)
	public static int landmarkSeq = 0;
	public static int accountStatus = 0;
	/// <summary>
	/// Gates friendly-point regeneration and its countdown label in UpdatePerSecond; while it is
	/// false neither runs.
	/// </summary>
	public static bool loadComplete = false;
	
	/// <summary>
	/// Multipliers written by AddBuff and reset to 1.0 by RemoveBuff; AddEXP multiplies incoming
	/// experience by bonusExp.
	/// </summary>
	public static BUFF_STATS buff = new BUFF_STATS();

	/// <summary>
	/// Whole-second value of Time.time at the last per-second tick; UpdatePerSecond runs its body
	/// only when the current whole second differs from it.
	/// </summary>
	static int updateTime = 0;
	/// <summary>
	/// Whole-second value of Time.time at the last per-minute tick, compared in UpdatePerMinute
	/// against Time.time minus 60.
	/// </summary>
	static int updateTimePerMin = 0;
	/// <summary>
	/// Time of the last quest-character respawn pass; ExtraQuestShowCheck moves it back by one
	/// interval so the next tick runs that pass at once.
	/// </summary>
	static int extraQuestTime = 0;
	
	/// <summary>
	/// These three limits are read once in the static constructor, so later changes to the game
	/// data are not seen until the next run.
	/// </summary>
	public static int MAX_LOVELY_POINT;
	public static int LOVELY_POINT_TIME;
	public static int MAX_PLAYER_LEVEL;
	
	public static PLAYER_INFO playerInfo = new PLAYER_INFO();
	/// <summary>
	/// Outer key is an OBJECT_KIND value and inner key is the item code CD. The OBJECT and ITEM
	/// inner dictionaries are created in the static constructor and indexed directly elsewhere, so
	/// Reset only clears them and never removes them.
	/// </summary>
	public static Dictionary<int, Dictionary<int, INVEN_INFO>> inventory = new Dictionary<int, Dictionary<int, INVEN_INFO>>();
	/// <summary>
	/// Placed world objects keyed by seqno; GetLandMarkLevel and CheckInvalidPet look entries up by
	/// seqno.
	/// </summary>
	public static Dictionary<int, DEPLOY_INFO> deploy = new Dictionary<int, DEPLOY_INFO>();
	/// <summary>
	/// Owned pets keyed by seqno; petCD holds the pet's table code as a string.
	/// </summary>
	public static Dictionary<int, PET_INFO> pet = new Dictionary<int, PET_INFO>();
	public static Dictionary<int, VILLAIN_INFO> villain = new Dictionary<int, VILLAIN_INFO>();
	public static Dictionary<int, SHOPOPEN_INFO> shopopen = new Dictionary<int, SHOPOPEN_INFO>();
	public static Dictionary<int, QUEST_INFO> quest = new Dictionary<int, QUEST_INFO>();
	/// <summary>
	/// Opened sectors keyed by the string sectorCD; AddWorld parses that key as an int for quest
	/// checks.
	/// </summary>
	public static Dictionary<string, WORLD_INFO> world = new Dictionary<string, WORLD_INFO>();
	public static Dictionary<int, UCC_INFO> ucc = new Dictionary<int, UCC_INFO>();
	public static Dictionary<string, SKILL_INFO> skill = new Dictionary<string, SKILL_INFO>();
    //FreePetWorld_238 => 3.COLL_TIME 정보 추가 
    public static int[] collTime = new int[3];
	/// <summary>
	/// Stays null until assigned from outside; IsWorkingPet, GetWorkingPlayerName and
	/// GetWorkingPetInfo read its list directly, so it must be set before any of them runs.
	/// </summary>
	public static WORKINGPETLIST_RES workingPetListRes = null;
	public static COOP_MANAGE_RES coopManageRes = new COOP_MANAGE_RES();
	public static RAID_MANAGE_RES raidManageRes = new RAID_MANAGE_RES();
	public static PET_WORK_BOARD_RES petWorkBoardRes = new PET_WORK_BOARD_RES();

	/// <summary>
	/// Cached panel controllers. A cached object is reused only while its parent is active;
	/// otherwise it is looked up again with GameObject.Find, which returns only active objects.
	/// </summary>
	static GameObject inventoryScript = null;
	static GameObject pocketScript = null;
	static GameObject petbookScript = null;

	/// <summary>
	/// Runs once, before the first use of any member of the class, so the inventory
	/// sub-dictionaries and limits exist before any other method runs.
	/// </summary>
	static MyPlayerInfo()
	{
		Dictionary<int, INVEN_INFO> tempEquip = new Dictionary<int, INVEN_INFO>();
		Dictionary<int, INVEN_INFO> tempInven = new Dictionary<int, INVEN_INFO>();
		// Only OBJECT and ITEM get inner dictionaries; AddInventoryItem ignores entries of any
		// other kind because the outer lookup fails.
		inventory.Add((int)OBJECT_KIND.OBJECT, tempEquip);
		inventory.Add((int)OBJECT_KIND.ITEM, tempInven);

		// Seeding all three marks with the current time makes the first per-minute and extra-quest
		// passes wait a full interval.
		updateTime = (int)Time.time;
		updateTimePerMin = (int)Time.time;
		extraQuestTime = (int)Time.time;
		
		MAX_LOVELY_POINT = DataEnum.GetInt(T_GAMEINTDATA.MAX_LOVELY_POINT);
		LOVELY_POINT_TIME = DataEnum.GetInt(T_GAMEINTDATA.LOVELY_POINT_TIME);
		MAX_PLAYER_LEVEL = DataEnum.GetInt(T_GAMEINTDATA.MAX_PLAYER_LEVEL);
	}

	// Update is called once per frame
	public static void Update()
	{
		// Order per frame: per-second work, then per-minute work, then the tutorial update.
		UpdatePerSecond();
		UpdatePerMinute();
		TUTORIAL_TABLE.TutorialUpdate();
	}
	
	public static void UpdatePerSecond()
	{
		// Runs once per change of the whole second: with updateTime 12, Time.time 12.9 skips and
		// 13.0 runs.
		if(updateTime != (int)Time.time)
		{
			if(loadComplete == true)
			{
				// Points regenerate only below the cap; at or above it the countdown is hidden.
				if(playerInfo.frindlyPoint < MAX_LOVELY_POINT)
				{
					// energy_DT is the Unix time from which the current regeneration period is
					// counted; the branch runs once more than one full period has passed.
					if(TSUtil.NowUnixTime() - playerInfo.energy_DT > LOVELY_POINT_TIME)
					{
						// Example with a period of 300 s and 700 s elapsed: addPoint = 2 and
						// saveTime = 100.
						int overTime = TSUtil.NowUnixTime() - playerInfo.energy_DT;
						int addPoint = overTime / LOVELY_POINT_TIME;
						int saveTime = overTime % LOVELY_POINT_TIME;

						MainUIScript_NGUI.instance.InfoBtnEffect(MainUIScript_NGUI.INFO_BUTTON.FRIEND);
						// Goes through UpdateMoney and AddLovelyPoint, so the grant is clamped to
						// MAX_LOVELY_POINT and the label changes only by the amount actually
						// added.
						UpdateMoney((int)MONEY_TYPE.MT_LOVELY_POINT, addPoint);
						
						// Moving energy_DT back by the remainder carries the partial period over:
						// in the example it becomes now - 100, so the next point comes 200 s
						// later.
						playerInfo.energy_DT = TSUtil.NowUnixTime() - saveTime;
						// Remaining seconds of the current period, shown as mm:ss from TimeSpan
						// Minutes and Seconds, so whole hours are not displayed.
						int overTime1 = LOVELY_POINT_TIME - (TSUtil.NowUnixTime() - playerInfo.energy_DT);
						TimeSpan timeSpan1 = TimeSpan.FromSeconds(overTime1);
						MainUIScript_NGUI.instance.lovelyTime.transform.FindChild("control_text").GetComponent<UILabel>().text = string.Format("{0:00}:{1:00}", timeSpan1.Minutes, timeSpan1.Seconds);
					}
					else
					{
						MainUIScript_NGUI.instance.lovelyTime.SetActive(true);
						// Same countdown as above while no full period has passed yet; e.g. a
						// period of 300 s and 120 s elapsed shows 03:00.
						int overTime = LOVELY_POINT_TIME - (TSUtil.NowUnixTime() - playerInfo.energy_DT);
						TimeSpan timeSpan = TimeSpan.FromSeconds(overTime);
						MainUIScript_NGUI.instance.lovelyTime.transform.FindChild("control_text").GetComponent<UILabel>().text = string.Format("{0:00}:{1:00}", timeSpan.Minutes, timeSpan.Seconds);
					}
				}
				else
				{
					MainUIScript_NGUI.instance.lovelyTime.SetActive(false);
				}
			}

			//MainUIScript_NGUI월드 퀘스트 시간 체크해서 퀘스트 ~
			if(System.DateTime.Now.Second == 0)
			{
				if(System.DateTime.Now.Minute == 0)
				{
					MainUIScript_NGUI.instance.CheckQuestStart((int)QUEST_TYPE.QGT_LEVEL);
				}
			}
			
			// Character and quest timeout updates run on every per-second tick, whether or not
			// loadComplete is set.
			SceneManager.instance.characterManager.UpdatePerSecond();	
			MainUIScript_NGUI.instance.CheckQuestTimeOut();

			// The mark is stored after the work above, and the extra-quest interval below is
			// measured against this new value.
			updateTime = (int)Time.time;

			// The interval is re-read from DataEnum on each tick; e.g. with an interval of 600 and
			// extraQuestTime 1000, the pass runs once updateTime exceeds 1600.
			if(extraQuestTime + DataEnum.GetInt(T_GAMEINTDATA.EXTRA_QUEST_TIME) < updateTime)
			{				
				// Manual enumeration bounded by Count; quest must not change in size inside this
				// loop, or MoveNext throws InvalidOperationException.
				Dictionary<int, QUEST_INFO>.Enumerator qiEnum = quest.GetEnumerator();
				for(int i = 0; i < quest.Count; ++i)
				{
					qiEnum.MoveNext();
					T_Quest tQuest = DB.instance.GetT_Quest(qiEnum.Current.Value.questCD.ToString());
					if(tQuest != null)
					{
						// Only quests in START status with a table row get their character
						// re-added.
						if(qiEnum.Current.Value.questStatus == (int)QUEST_STATUS.START)
						{
							// KeyIndex is parsed with int.Parse, so a non-numeric key throws
							// FormatException.
							SceneManager.instance.characterManager.AddQuestCharacter(int.Parse(tQuest.KeyIndex));
						}
					}
				}

				extraQuestTime = updateTime;
			}

			FriendListScript_NGUI.UpdateFriendRaidTime();
		}
	}
	
	public static void UpdatePerMinute()
	{
		// Fires when at least 60 s have passed: with updateTimePerMin 100 it runs once Time.time
		// reaches 160.
		if(updateTimePerMin <= (int)Time.time - 60)
		{
			updateTimePerMin = (int)Time.time;
			// Re-requests LocalDB initialization every minute until successInitialized turns true.
			if(LocalDB.instance.successInitialized == false)
			{
				LocalDB.instance.InitializedReq();
			}
		}
	}
	
	public static int GetLastSeq()
	{
		// Pre-increment: lastseq 41 returns 42. Each call also saves player info, so an issued
		// number is persisted before it is returned.
		++lastseq;
		if(BuildVersion.ISVERSION((int)BUILD_VERSION.WEEKLY_BUILD_SEQUENCE))
			Debug.Log("ALRARO:DEVA GetLastSeq() = " + lastseq);

		LocalDB.instance.SavePlayerInfo();
		return lastseq;
	}
	
	/// <summary>
	/// Clears player-owned data but keeps the two inventory sub-dictionaries; skill, buff, lastseq
	/// and landmarkSeq are left as they are.
	/// </summary>
	public static void Reset()
	{
		playerInfo.Reset();
		inventory[(int)OBJECT_KIND.OBJECT].Clear();
		inventory[(int)OBJECT_KIND.ITEM].Clear();
		deploy.Clear();
		pet.Clear();
		villain.Clear();
		shopopen.Clear();
		quest.Clear();
		world.Clear();
		ucc.Clear();
	}

	/// <summary>
	/// Stops character loading first, then clears only the world-bound collections; inventory,
	/// quests, shop unlocks and skills stay, and the UI and command queues are reset last.
	/// </summary>
	public static void ResetWorld()
	{
		SceneManager.instance.characterManager.StopCharacterLoad();
		deploy.Clear();
		pet.Clear();
		villain.Clear();
		world.Clear();
		ucc.Clear();
		UIManagerScript.instance.Reset();
		CommanderController.instance.RemoveAllCommand();
	}

	/// <summary>
	/// Capped variant: points above MAX_LOVELY_POINT are cut off.
	/// </summary>
	public static int AddLovelyPoint(int point)
	{
		return AddLovelyPoint(point, false);
	}
	
	/// <summary>
	/// Returns the amount actually applied, which callers use to update the label. With unlimited
	/// set, positive amounts may push the total above MAX_LOVELY_POINT.
	/// </summary>
	public static int AddLovelyPoint(int point, bool unlimited)
	{
		// A spend that would go below zero is rejected as a whole: 5 points minus 10 returns 0 and
		// changes nothing.
		if(playerInfo.frindlyPoint + point < 0)
		{
			return 0;
		}

		if(point < 0)
		{
			// Regeneration is paused at the cap, so dropping below it restarts the period from
			// now; 100 minus 10 with a cap of 100 sets energy_DT to the current time.
			if(playerInfo.frindlyPoint >= MAX_LOVELY_POINT && playerInfo.frindlyPoint + point < MAX_LOVELY_POINT)
			{
				playerInfo.energy_DT = TSUtil.NowUnixTime();
			}
			
			playerInfo.frindlyPoint += point;
			return point;
		}
		
		// Fits under the cap: 60 plus 30 with a cap of 100 adds all 30.
		if(playerInfo.frindlyPoint + point <= MAX_LOVELY_POINT)
		{
			playerInfo.frindlyPoint += point;
			return point;
		}
		
		if(unlimited == true)
		{
			playerInfo.frindlyPoint += point;
			return point;
		}
		
		// Already at or above the cap, so nothing is added and 0 is returned.
		if(playerInfo.frindlyPoint >= MAX_LOVELY_POINT)
		{
			return 0;
		}
		
		// 100으로 고정
		int temp = MAX_LOVELY_POINT - playerInfo.frindlyPoint;
		playerInfo.frindlyPoint += temp;
		return temp;
	}

	/// <summary>
	/// Variant that also updates the level, experience label and bar.
	/// </summary>
	public static void AddEXP(int exp)
	{
		AddEXP(exp, true);
	}
	
	/// <summary>
	/// Experience is scaled by the buff and truncated toward zero, then clamped so Exp never passes
	/// the current level's LevelUpExp; any surplus is dropped, not carried into the next level.
	/// </summary>
	public static void AddEXP(int exp, bool syncUI)
	{	
		// buff 에 적용 가능한 유저 스테이터스 관련 값들을 한꺼번에 묶음
		exp = (int)(exp*MyPlayerInfo.buff.bonusExp);
		
		// Level row looked up by the current level as a string.
		T_PlayerLevelInfo tPlayerLevel = DB.instance.GetT_PlayerLevelInfo(playerInfo.lvl.ToString());
		// Clamp example: Exp 90, LevelUpExp 100 and a scaled gain of 22 become a gain of 10.
		if(playerInfo.Exp + exp > tPlayerLevel.LevelUpExp)
		{
			exp = tPlayerLevel.LevelUpExp - playerInfo.Exp;
		}
		playerInfo.Exp += exp;
			
		if(syncUI == true)
		{
			// The label value is rebuilt from its own numerator plus the gain rather than from
			// playerInfo.Exp, so the label must keep the "current/needed" form with an integer
			// before the slash.
			string[] exps = MainUIScript_NGUI.instance.userExp.text.Split('/');
			int userExp = int.Parse(exps[0]) + exp;
			
			MainUIScript_NGUI.instance.userLevel.text = playerInfo.lvl.ToString();
			MainUIScript_NGUI.instance.userExp.text = userExp + "/" + MainUIScript_NGUI.instance.GetLevelUpExp(playerInfo.lvl);
			
			if(tPlayerLevel != null)
			{
				MainUIScript_NGUI.instance.expBar.value = (float)userExp/(float)tPlayerLevel.LevelUpExp;
			}
		}
		
		// Reaching LevelUpExp exactly triggers LevelUp with the next level, which resets Exp to 0;
		// at MAX_PLAYER_LEVEL LevelUp returns at once and Exp stays at LevelUpExp.
		if(tPlayerLevel != null && playerInfo.Exp >= tPlayerLevel.LevelUpExp)
		{
			LevelUp(playerInfo.lvl + 1);
		}
		
		// Saved after every gain, whether or not a level-up happened.
		LocalDB.instance.SavePlayerInfo();
	}

	/// <summary>
	/// Sets the new level, resets experience and its UI, opens the raid toggle at RAID_OPEN_LEVEL
	/// and refills friendly points to the cap.
	/// </summary>
	public static void LevelUp(int nextLevel)
	{
		// Beyond the maximum the call returns before any change, so level, Exp and the UI stay as
		// they are.
		if(nextLevel > MAX_PLAYER_LEVEL)
		{	//	최대레벨 넘음.
			return;
		}
		
		playerInfo.lvl = nextLevel;
		playerInfo.Exp = 0;
		
		MainUIScript_NGUI.instance.userLevel.text = playerInfo.lvl.ToString();
		MainUIScript_NGUI.instance.userExp.text = playerInfo.Exp + "/" +  MainUIScript_NGUI.instance.GetLevelUpExp(playerInfo.lvl);
		MainUIScript_NGUI.instance.expBar.value = 0;
		
		WorldUIScript.instance.SetDropIconData(WorldUIScript.WORLDUI_TYPE.WT_EXP, 0);
		
		if(playerInfo.lvl >= DataEnum.GetInt(T_GAMEINTDATA.RAID_OPEN_LEVEL))
		{	//	공격토글 오픈
			MainUIScript_NGUI.instance.raidPoint.SetActive(true);
		}
		
		// Refill to the cap: 40 points with a cap of 100 adds 60 and updates the label.
		if (MyPlayerInfo.playerInfo.frindlyPoint < MyPlayerInfo.MAX_LOVELY_POINT)
		{
			MyPlayerInfo.UpdateMoney((int)MONEY_TYPE.MT_LOVELY_POINT, (MyPlayerInfo.MAX_LOVELY_POINT - MyPlayerInfo.playerInfo.frindlyPoint), true);
			MainUIScript_NGUI.instance.InfoBtnEffect(MainUIScript_NGUI.INFO_BUTTON.FRIEND);
		}

		//레벨업시 출력될 연출씬
		if(BuildVersion.ISVERSION((int)BUILD_VERSION.WEEKLY_BUILD_SEQUENCE))
			Debug.Log("ALRARO:DEVB " + Time.frameCount + " " + StackTraceUtility.ExtractStackTrace());

		// Passes the level just left, so RemoveLevelQuest clears ended extra quests whose
		// StartMinLevel is at or below it.
		UIManagerScript.instance.LevelUp();

		// 예외처리. 혹시 모를 버그때문에 가정한 코드입니다.
		RemoveLevelQuest(nextLevel - 1);
	}

	/// <summary>
	/// Checks the balance against the price, inclusive: coin 500 and price 500 returns true.
	/// MT_ANYTHING is always affordable; types not listed return false.
	/// </summary>
	public static bool BuyPossible(int priceType, int number)
	{
		bool result = false;
		switch(priceType)
		{
			case (int)MONEY_TYPE.MT_GAMEMONEY:
				result = playerInfo.coin >= number ? true : false;
				break;
			case (int)MONEY_TYPE.MT_CASHMONEY:
				result = playerInfo.cash_money >= number ? true : false;
				break;
			case (int)MONEY_TYPE.MT_LOVELY_POINT:
				result = playerInfo.frindlyPoint >= number ? true : false;
				break;
			case (int)MONEY_TYPE.MT_STAR_POINT:
				result = playerInfo.starPoint >= number ? true : false;
				break;
			case (int)MONEY_TYPE.MT_ANYTHING:
				result = true;
				break;
		}
		return result;
	}

	/// <summary>
	/// Only game money, cash and friendly points are read here; any other type, star points
	/// included, yields 0.
	/// </summary>
	public static int GetMyPoint(int priceType)
	{
		switch(priceType)
		{
			case (int)MONEY_TYPE.MT_GAMEMONEY:
				return playerInfo.coin;
			case (int)MONEY_TYPE.MT_CASHMONEY:
				return playerInfo.cash_money;
			case (int)MONEY_TYPE.MT_LOVELY_POINT:
				return playerInfo.frindlyPoint;
		}
		return 0;
	}

	/// <summary>
	/// Shortcut that updates the matching label as well.
	/// </summary>
	public static void UpdateMoney(int priceType, int price)
	{
		UpdateMoney(priceType, price, true);
	}

	/// <summary>
	/// Applies the change with the label update, then, on the HONGKONG country type, logs a
	/// consumption event with usedType; game money goes into the third amount argument and cash
	/// into the fourth, with price passed on as given.
	/// </summary>
	public static void UpdateMoneyUsed(int priceType, int price, int usedType)
	{
		UpdateMoney(priceType, price, true);

		if(PatchVersion.countryType == CountryType.HONGKONG)
		{
			if(BuildVersion.ISVERSION((int)BUILD_VERSION.WEEKLY_BUILD_SEQUENCE))
				Debug.Log("-------UpdateMoneyUsed-------");

			if(priceType == (int)MONEY_TYPE.MT_GAMEMONEY)
			{
				if(BuildVersion.ISVERSION((int)BUILD_VERSION.WEEKLY_BUILD_SEQUENCE))
					Debug.Log("GAMEMONEY usedType : " + usedType + " price : " + price);

				AlraroMunerisHelper.Instance.logeventConsumeCurrency(usedType, TSUtil.NowUnixTime(), price, 0);
			}
			else if(priceType == (int)MONEY_TYPE.MT_CASHMONEY)
			{
				if(BuildVersion.ISVERSION((int)BUILD_VERSION.WEEKLY_BUILD_SEQUENCE))
					Debug.Log("CASHMONEY usedType : " + usedType + " price : " + price);

				AlraroMunerisHelper.Instance.logeventConsumeCurrency(usedType, TSUtil.NowUnixTime(), 0, price);
			}
		}
	}
	
	/// <summary>
	/// price is a signed delta. Coin, friendly points and star points change locally; cash only
	/// sends a request. Every branch ends with open panels refreshed and player info saved.
	/// </summary>
	public static void UpdateMoney(int priceType, int price, bool syncUI)
	{
		switch(priceType)
		{
			case (int)MONEY_TYPE.MT_GAMEMONEY:
			{
				playerInfo.coin += price;
				
				if(syncUI == true)
				{
					// The label is parsed with thousands separators and rewritten with "#,0":
					// "1,250" plus 300 becomes "1,550".
					int temp = int.Parse(MainUIScript_NGUI.instance.gamemoneyText.text, System.Globalization.NumberStyles.AllowThousands) + price;
					MainUIScript_NGUI.instance.gamemoneyText.text = temp.ToString("#,0");
				}
				break;
			}
			
			case (int)MONEY_TYPE.MT_CASHMONEY:
			{
				// Cash is not changed here; a request carries the direction and the magnitude
				// instead.
				CASH_UPDATE_REQ cashUpdateReq = new CASH_UPDATE_REQ();

				// price -30 gives isAdd 0 and value 30; price 0 also gives isAdd 0, with value 0.
				if(price <= 0)
					cashUpdateReq.isAdd = 0;
				else
					cashUpdateReq.isAdd = 1;

				cashUpdateReq.useType = 0;
				cashUpdateReq.value = Mathf.Abs(price);
				NetworkManager.instance.CashUseReq(cashUpdateReq);
				break;
			}
			
			case (int)MONEY_TYPE.MT_LOVELY_POINT:
			{
				// The label moves by the amount AddLovelyPoint actually applied, which may be less
				// than price after clamping, and stays as it is when 0 was applied.
				int tempAddPoint = AddLovelyPoint(price);
				if(tempAddPoint != 0)
				{
					if(syncUI == true)
					{
						int temp = int.Parse(MainUIScript_NGUI.instance.lovelyPoint.text) + tempAddPoint;
						MainUIScript_NGUI.instance.lovelyPoint.text = temp.ToString();
					}
				}
				break;
			}
			
			// No balance to change, but the panel refresh and save below still run.
			case (int)MONEY_TYPE.MT_CHAT_COUPON:	//	채팅권.
			{
				break;
			}
			
			case (int)MONEY_TYPE.MT_ANYTHING:  //	무료
			{
				break;
			}
			
			case (int)MONEY_TYPE.MT_STAR_POINT:
			{
				// Star points have no cap here, and negative deltas are applied as given.
				playerInfo.starPoint += price;
				
				if(syncUI == true)
				{
					int temp = int.Parse(MainUIScript_NGUI.instance.raidText.text) + price;
					MainUIScript_NGUI.instance.raidText.text = temp.ToString();
				}
				break;
			}
		}
		
		// Each panel controller found active receives UpdateMoney so it redraws its balances;
		// closed panels are not found and are skipped.
		GameObject inventoryObj = GameObject.Find("InventoryPanel_NGUI Controller");
		if(inventoryObj != null)
		{
			inventoryObj.SendMessage("UpdateMoney");
		}
		
		GameObject petBookObj = GameObject.Find("PetBookPanel_NGUI Controller");
		if(petBookObj != null)
		{
			petBookObj.SendMessage("UpdateMoney");
		}	
		
		GameObject marketObj = GameObject.Find("MarketPanel_NGUI Controller");
		if(marketObj != null)
		{
			marketObj.SendMessage("UpdateMoney");
		}
		
		GameObject pocketObj = GameObject.Find("PocketPanel_NGUI Controller");
		if(pocketObj != null)
		{
			pocketObj.SendMessage("UpdateMoney");
		}
		// Saved after every call, including the cash branch, which only sent a request.
		LocalDB.instance.SavePlayerInfo();
	}
	
	/// <summary>
	/// Cash-only variant that tags the request with cashType as both useType and checkNum; for any
	/// other price type the call does nothing, with no panel refresh or save.
	/// </summary>
	public static void UpdateMoney(int priceType, int price, int cashType)
	{
		switch(priceType)
		{
			case (int)MONEY_TYPE.MT_CASHMONEY:
			{
				CASH_UPDATE_REQ req = new CASH_UPDATE_REQ();

				if(price <= 0)
				{
					req.isAdd = 0;				
					
					// On the HONGKONG country type, spending is logged before the request is sent,
					// with the negative price passed on as given.
					if(PatchVersion.countryType == CountryType.HONGKONG)
					{
						if(BuildVersion.ISVERSION((int)BUILD_VERSION.WEEKLY_BUILD_SEQUENCE))
							Debug.Log("1.UpdateMoney cashType : " + cashType + " price : " + price);

						AlraroMunerisHelper.Instance.logeventConsumeCurrency(cashType, TSUtil.NowUnixTime(), 0, price);
					}
				}
				else
					req.isAdd = 1;

				req.useType = cashType;
				req.value = Mathf.Abs(price);
				req.checkNum = cashType;
				req.objectKind = 0;  //	unknown
				req.data = 0;  //	unknown
				NetworkManager.instance.CashUseReq(req);
				break;
			}
		}
	}
	
	/// <summary>
	/// Cash-only variant that hands data and a callback to NetworkManager together with the
	/// request; checkNum is not set here.
	/// </summary>
	public static void UpdateMoney(int priceType, int price, int cashType, int data, Delegate.CashUpdateDelegate callBack)
	{
		switch(priceType)
		{
			case (int)MONEY_TYPE.MT_CASHMONEY:
			{
				CASH_UPDATE_REQ req = new CASH_UPDATE_REQ();

				if(price <= 0)
				{
					req.isAdd = 0;
					
					if(PatchVersion.countryType == CountryType.HONGKONG)
					{
						if(BuildVersion.ISVERSION((int)BUILD_VERSION.WEEKLY_BUILD_SEQUENCE))
							Debug.Log("2.UpdateMoney cashType : " + cashType + " price : " + price);

						AlraroMunerisHelper.Instance.logeventConsumeCurrency(cashType , TSUtil.NowUnixTime(), 0, price);
					}
				}
				else
					req.isAdd = 1;

				req.useType = cashType;
				req.value = Mathf.Abs(price);
				req.objectKind = 0;  //	unknown
				req.data = data;
				req.callBack = callBack;
				NetworkManager.instance.CashUseReq(req);
				break;
			}
		}
	}

	/// <summary>
	/// Same as the previous variant, with objectKind also set on the request.
	/// </summary>
	public static void UpdateMoney(int priceType, int price, int cashType, int objectKind, int data, Delegate.CashUpdateDelegate callBack)
	{
		switch(priceType)
		{
			case (int)MONEY_TYPE.MT_CASHMONEY:
			{
				CASH_UPDATE_REQ req = new CASH_UPDATE_REQ();

				if(price <= 0)
				{
					req.isAdd = 0;
					
					if(PatchVersion.countryType == CountryType.HONGKONG)
					{
						if(BuildVersion.ISVERSION((int)BUILD_VERSION.WEEKLY_BUILD_SEQUENCE))
							Debug.Log("3.UpdateMoney cashType : " + cashType + " price : " + price);

						AlraroMunerisHelper.Instance.logeventConsumeCurrency(cashType , TSUtil.NowUnixTime(), 0, price);
					}
				}
				else
					req.isAdd = 1;

				req.useType = cashType;
				req.value = Mathf.Abs(price);
				req.objectKind = objectKind;
				req.data = data;
				req.callBack = callBack;
				NetworkManager.instance.CashUseReq(req);
				break;
			}
		}
	}
	
	/// <summary>
	/// Only the FREE_SCARECROW slot is changed, clamped to 0..10: 8 plus 5 gives 10 and 2 minus 5
	/// gives 0. For any other invenType the count is left alone, but the image refresh and save
	/// still run.
	/// </summary>
	public static void UpdateScarecrowFreeCnt(int invenType, int count)
	{
		const int FREE_SCARECROW_MAX = 10;
		const int FREE_SCARECROW_MIN = 0;
		
		if(invenType == (int)INVENTORY_TYPE.FREE_SCARECROW)
		{
			int temp = playerInfo.InvenMax[invenType];
			
			temp += count;
			
			if(temp > FREE_SCARECROW_MAX)
			{
				temp = FREE_SCARECROW_MAX;
			}
			else if(temp < FREE_SCARECROW_MIN)
			{
				temp = FREE_SCARECROW_MIN;
			}
			
			playerInfo.InvenMax[invenType] = temp;
		}
		
		CheckScarecrowFreeCnt();
		LocalDB.instance.SavePlayerInfo();
	}

	public static void SetNextTutorialStep()
	{
		// A continuing tutorial moves to the next step without saving it; otherwise the tutorial
		// ends with step 0 saved.
		if(TUTORIAL_TABLE.IsNextContinue())
		{
			SetTutorialStep(TUTORIAL_TABLE.step + 1, false);
		}
		else
		{
			SetTutorialStep(0, true);
		}
	}
	
	/// <summary>
	/// The current step is always ended before the new one starts; only a call with isSaveDB writes
	/// the step to playerInfo and saves, so intermediate steps exist only in memory.
	/// </summary>
	public static void SetTutorialStep(int step, bool isSaveDB)
	{
		TUTORIAL_TABLE.TutorialEnd();
		
		if(isSaveDB)
		{
			playerInfo.tutorial = step;
			LocalDB.instance.SavePlayerInfo();
		}
		
		TUTORIAL_TABLE.TutorialStart(step);
	}
	
	/// <summary>
	/// Adds the same count to categories 0 and 1 of InvenMax.
	/// </summary>
	// Slot categories of AddInventorySlot (INVENTORY_CATEGORY).
	public enum INVENTYPE
	{
		INVEN = INVENTORY_CATEGORY.INVENTORY,
	}

	public static void AddInventorySlot(int count)
	{
		// Each category gets the full count, so one call runs two rounds of panel refreshes and
		// two saves.
		AddInventorySlot(0, count);
		AddInventorySlot(1, count);
	}

	public static void AddInventorySlot(int category, int count)
	{
		// No bound is applied to count, and category must be a valid index of InvenMax.
		playerInfo.InvenMax[category] += count;

		// Reuses the cached controller while its parent is active; otherwise it looks the panel up
		// again, and a closed panel is skipped.
		if(inventoryScript != null && inventoryScript.transform.parent.gameObject.activeSelf == true)
		{
			inventoryScript.SendMessage("AddListItem");
		}
		else
		{
			inventoryScript = GameObject.Find("InventoryPanel_NGUI Controller");
			if(inventoryScript != null)
			{
				inventoryScript.SendMessage("AddListItem");
			}
		}
		
		if(pocketScript != null && pocketScript.transform.parent.gameObject.activeSelf == true)
		{
			pocketScript.SendMessage("AddListItem");
		}
		else
		{
			pocketScript = GameObject.Find("PocketPanel_NGUI Controller");
			if(pocketScript != null)
			{
				pocketScript.SendMessage("AddListItem");
			}
		}
		
		if(petbookScript != null && petbookScript.transform.parent.gameObject.activeSelf == true)
		{
			petbookScript.SendMessage("AddListItem");
		}
		else
		{
			petbookScript = GameObject.Find("PetBookPanel_NGUI Controller");
			if(petbookScript != null)
			{
				petbookScript.SendMessage("AddListItem");
			}
		}
		
		// Saved so the new capacity persists.
		LocalDB.instance.SavePlayerInfo();
	}

	public static void AddInventoryItem(INVEN_INFO invenInfo)
	{
		// NOT_REQ source, so quest checks run on both the update and the insert path.
		AddInventoryItem(invenInfo, (int)REQ_FROM.NOT_REQ);
	}
	
	/// <summary>
	/// Single entry point for inventory changes. Kinds other than those in inventory are ignored.
	/// An existing CD takes the update path, and a new CD goes through a capacity check before
	/// insertion.
	/// </summary>
	public static void AddInventoryItem(INVEN_INFO invenInfo, int dataSource)
	{
		if(inventory.ContainsKey(invenInfo.CD_type))
		{
			Dictionary<int, INVEN_INFO> tempDictionary = inventory[invenInfo.CD_type];
			if(tempDictionary.ContainsKey(invenInfo.CD))
			{
				// The update path expects the caller to have edited the stored instance itself; a
				// different object with the same CD only logs an error in weekly builds and
				// changes nothing.
				if(tempDictionary[invenInfo.CD] == invenInfo)
				{
					// A count at or below zero means the item is used up: item-quest progress is
					// checked, then the entry is removed and its DELETE sync sent.
					if(invenInfo.cnt <= 0)
					{
						MainUIScript_NGUI.instance.CheckQuestProgress((int)QUEST_TYPE.QGT_ITEM, invenInfo.CD);
						RemoveInventoryItem(invenInfo.CD_type, invenInfo.CD);
						return;
					}
					
					if(inventoryScript != null && inventoryScript.transform.parent.gameObject.activeSelf == true)
					{
						inventoryScript.SendMessage("ShowInventory");
					}
					else
					{
						inventoryScript = GameObject.Find("InventoryPanel_NGUI Controller");
						if(inventoryScript != null)
						{
							inventoryScript.SendMessage("ShowInventory");
						}
					}
					
					if(pocketScript != null && pocketScript.transform.parent.gameObject.activeSelf == true)
					{
						pocketScript.SendMessage("ShowPocket");
					}
					else
					{
						pocketScript = GameObject.Find("PocketPanel_NGUI Controller");
						if(pocketScript != null)
						{
							pocketScript.SendMessage("ShowPocket");
						}
					}

					if(BuildVersion.ISVERSION((int)BUILD_VERSION.WEEKLY_BUILD_SEQUENCE))
						Debug.Log("UpdateInventoryItem = CD_type(" + invenInfo.CD_type + ")   CD(" + invenInfo.CD + ")");

					// Server world reloads skip the quest checks, since they restore existing
					// state rather than new gains.
					if(dataSource != (int)REQ_FROM.GET_SERVER_WORLD)
					{
						MainUIScript_NGUI.instance.CheckQuestStart((int)QUEST_TYPE.QGT_ITEM_CNT, invenInfo.CD);
						MainUIScript_NGUI.instance.CheckQuestProgress((int)QUEST_TYPE.QGT_ITEM, invenInfo.CD);
					}
					// ADD marks a change to an entry LocalDB already knows.
					LocalDB.instance.SyncLocalDB((int)NETWORK_TYPE.INVENTORY, (int)DB_ACTION.ADD, invenInfo, dataSource);
				}
				else
				{
					if(BuildVersion.ISVERSION((int)BUILD_VERSION.WEEKLY_BUILD_SEQUENCE))
						Debug.LogError("AddInventoryItem ArgumentException!!!");
				}
			}
			else
			{
				// A new entry with no positive count is dropped without any sync.
				if(invenInfo.cnt <= 0)
				{
					return;
				}
				
				//가챠로 뽑은 경우(GET_SERVER_INVENTORY)를 제외하고 아이템이나 알을 뽑을 경우 개수를 확인
				if(dataSource != (int)REQ_FROM.GET_SERVER_INVENTORY)
				{
					switch(invenInfo.CD_type)
					{
					case (int)OBJECT_KIND.ITEM:
						T_Item tItem = DB.instance.GetT_Item(invenInfo.CD.ToString());
						if(tItem != null)
						{
							if(AddInventoryItem(invenInfo.CD_type, tItem, invenInfo.cnt) == false)
							{
								return;
							}
						}
						break;
					case (int)OBJECT_KIND.OBJECT:
						T_Object tObject = DB.instance.GetT_Object(invenInfo.CD.ToString());
						if(tObject != null)
						{
							if(AddInventoryItem(invenInfo.CD_type, tObject, invenInfo.cnt) == false)
							{
								return;
							}
						}
						break;
					}
				}
			
				// Stores the caller's instance itself, so later edits to it through
				// GetInventoryItem change this entry.
				tempDictionary.Add(invenInfo.CD, invenInfo);
				
				if(inventoryScript != null && inventoryScript.transform.parent.gameObject.activeSelf == true)
				{
					inventoryScript.SendMessage("ShowInventory");
				}
				else
				{
					inventoryScript = GameObject.Find("InventoryPanel_NGUI Controller");
					if(inventoryScript != null)
					{
						inventoryScript.SendMessage("ShowInventory");
					}
				}
				
				if(pocketScript != null && pocketScript.transform.parent.gameObject.activeSelf == true)
				{
					pocketScript.SendMessage("ShowPocket");
				}
				else
				{
					pocketScript = GameObject.Find("PocketPanel_NGUI Controller");
					if(pocketScript != null)
					{
						pocketScript.SendMessage("ShowPocket");
					}
				}

				if(BuildVersion.ISVERSION((int)BUILD_VERSION.WEEKLY_BUILD_SEQUENCE))
					Debug.Log("AddInventoryItem = CD_type(" + invenInfo.CD_type + ")   CD(" + invenInfo.CD + ")");

				// 서버에 요청 후 가지고 있던 아이템을 재세팅하는 것으로 보임, 의미없는 이벤트 발생
				if(dataSource != (int)REQ_FROM.GET_SERVER_WORLD)
				{
					// Quest checks are skipped for both server world loads and game-end restores.
					if(dataSource != (int)REQ_FROM.GAME_END_INVENTORY)
					{
						MainUIScript_NGUI.instance.CheckQuestStart((int)QUEST_TYPE.QGT_ITEM_CNT, invenInfo.CD);
						MainUIScript_NGUI.instance.CheckQuestProgress((int)QUEST_TYPE.QGT_ITEM, invenInfo.CD);
					}
				}

				// ADD_LOCAL marks an entry that is new to LocalDB.
				LocalDB.instance.SyncLocalDB((int)NETWORK_TYPE.INVENTORY, (int)DB_ACTION.ADD_LOCAL, invenInfo, dataSource);
			}
		}
	}

	/// <summary>
	/// Capacity check only; nothing is changed. obj must be a T_Object for OBJECT and a T_Item for
	/// ITEM, or the cast throws InvalidCastException. Other kinds return false.
	/// </summary>
	public static bool AddInventoryItem(int objectKind, object obj, int addCnt)
	{
		bool result = false;
		switch(objectKind)
		{
		case (int)OBJECT_KIND.OBJECT:
			T_Object tObject = (T_Object)obj;
			if(tObject == null)
			{
				result = false;
			}
			
			//인밴토리 오브젝트 타입은 창고로 저장함
			if(playerInfo.InvenMax[(int)INVENTORY_TYPE.EQUIP] > GetInventoryItemCount((int)INVENTORY_TYPE.EQUIP))
			{
				result = true;
			}
			break;
		case (int)OBJECT_KIND.ITEM:
			T_Item tItem = (T_Item)obj;
			if(tItem == null)
			{
				result = false;
			}
			
			// A stackable item already held is accepted even when its category is full.
			if(HaveInventoryItem(objectKind, tItem.KeyIndex) && tItem.StackSize != 1)
			{
				result = true;
			}

			// Otherwise the item needs a free slot in its own category, counted by
			// GetInventoryItemCount.
			if(playerInfo.InvenMax[tItem.InvenCategory] > GetInventoryItemCount(tItem.InvenCategory))
			{
				result = true;
			}
			break;
		}
		return result;
	}
	
	/// <summary>
	/// Presence check by item code in the given kind's dictionary.
	/// </summary>
	public static bool HaveInventoryItem(int objectKind, int key)
	{
		if(inventory.ContainsKey(objectKind))
		{
			Dictionary<int, INVEN_INFO> tempDictionary = inventory[objectKind];
			if(tempDictionary.ContainsKey(key))
			{
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// The string key goes through int.Parse, so a non-numeric key throws FormatException.
	/// </summary>
	public static bool HaveInventoryItem(int objectKind, string strKey)
	{
		int key = int.Parse(strKey);
		
		if(inventory.ContainsKey(objectKind))
		{
			Dictionary<int, INVEN_INFO> tempDictionary = inventory[objectKind];
			if(tempDictionary.ContainsKey(key))
			{
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Returns the stored instance itself or null, so changes made by the caller apply to the
	/// inventory directly.
	/// </summary>
	public static INVEN_INFO GetInventoryItem(int objectKind, int key)
	{
		if(inventory.ContainsKey(objectKind))
		{
			Dictionary<int, INVEN_INFO> tempDictionary = inventory[objectKind];
			if(tempDictionary.ContainsKey(key))
			{
				return tempDictionary[key];
			}
		}
		
		if(BuildVersion.ISVERSION((int)BUILD_VERSION.WEEKLY_BUILD_SEQUENCE))
			Debug.Log("ALRARO:DEVA Can not Found InventoryItem!   key(" + key + ")");
		return null;
	}
	
	public static INVEN_INFO GetInventoryItem(int objectKind, string strKey)
	{
		int key = int.Parse(strKey);
		
		if(inventory.ContainsKey(objectKind))
		{
			Dictionary<int, INVEN_INFO> tempDictionary = inventory[objectKind];
			if(tempDictionary.ContainsKey(key))
			{
				return tempDictionary[key];
			}
		}
		
		if(BuildVersion.ISVERSION((int)BUILD_VERSION.WEEKLY_BUILD_SEQUENCE))
			Debug.Log("ALRARO:DEVA Can not Found InventoryItem!   key(" + strKey + ")");
		return null;
	}
	
	/// <summary>
	/// Slots used in a category. EQUIP first adds the counts of all objects; then each item of the
	/// category adds its count when non-stackable (StackSize 1), or 1 per stack.
	/// </summary>
	public static int GetInventoryItemCount(int inventoryCategory)
	{
		int result = 0;
		if(inventoryCategory == (int)INVENTORY_TYPE.EQUIP)
		{
			Dictionary<int, INVEN_INFO>.Enumerator ivEnum = inventory[(int)OBJECT_KIND.OBJECT].GetEnumerator();
			for(int i = 0; i < inventory[(int)OBJECT_KIND.OBJECT].Count; ++i)
			{
				ivEnum.MoveNext();
				result += ivEnum.Current.Value.cnt;
			}
		}
		
		// Example for EQUIP: objects with counts 2 and 3 give 5, one stack of 40 adds 1 and a
		// non-stackable item with count 2 adds 2, for 8. Items without a table row are not
		// counted.
		Dictionary<int, INVEN_INFO>.Enumerator iEnum = inventory[(int)OBJECT_KIND.ITEM].GetEnumerator();
		for(int i = 0; i < inventory[(int)OBJECT_KIND.ITEM].Count; ++i)
		{
			iEnum.MoveNext();
			T_Item tItem = DB.instance.GetT_Item(iEnum.Current.Key.ToString());
			if(tItem != null)
			{
				if(tItem.InvenCategory == inventoryCategory)
				{
					if(tItem.StackSize == 1)
					{
						result += iEnum.Current.Value.cnt;
					}
					else
					{
						result++;
					}
				}
			}
		}
		return result;
	}
	
	/// <summary>
	/// Does nothing for an unknown kind or key. The stored instance is passed to the DELETE sync,
	/// always tagged INVENTORY_UI, before it is removed from the dictionary.
	/// </summary>
	public static void RemoveInventoryItem(int objectKind, int key)
	{
		if(inventory.ContainsKey(objectKind))
		{
			Dictionary<int, INVEN_INFO> tempDictionary = inventory[objectKind];
			if(tempDictionary.ContainsKey(key))
			{
				if(BuildVersion.ISVERSION((int)BUILD_VERSION.WEEKLY_BUILD_SEQUENCE))
					Debug.Log("ALRARO:DEVA RemoveInventoryItem = CD_type(" + objectKind + ")   CD(" + key + ")");
				
				LocalDB.instance.SyncLocalDB((int)NETWORK_TYPE.INVENTORY, (int)DB_ACTION.DELETE, tempDictionary[key], (int)REQ_FROM.INVENTORY_UI);
				tempDictionary.Remove(key);
				
				if(inventoryScript != null && inventoryScript.transform.parent.gameObject.activeSelf == true)
				{
					inventoryScript.SendMessage("ShowInventory");
				}
				else
				{
					inventoryScript = GameObject.Find("InventoryPanel_NGUI Controller");
					if(inventoryScript != null)
					{
						inventoryScript.SendMessage("ShowInventory");
					}
				}
				
				if(pocketScript != null && pocketScript.transform.parent.gameObject.activeSelf == true)
				{
					pocketScript.SendMessage("ShowPocket");
				}
				else
				{
					pocketScript = GameObject.Find("PocketPanel_NGUI Controller");
					if(pocketScript != null)
					{
						pocketScript.SendMessage("ShowPocket");
					}
				}
			}
		}
	}
	
	/// <summary>
	/// String-key form of the removal above; int.Parse throws FormatException on non-numeric input.
	/// </summary>
	public static void RemoveInventoryItem(int objectKind, string strKey)
	{
		int key = int.Parse(strKey);
		
		if(inventory.ContainsKey(objectKind))
		{
			Dictionary<int, INVEN_INFO> tempDictionary = inventory[objectKind];
			if(tempDictionary.ContainsKey(key))
			{
				if(BuildVersion.ISVERSION((int)BUILD_VERSION.WEEKLY_BUILD_SEQUENCE))
					Debug.Log("ALRARO:DEVA RemoveInventoryItem = CD_type(" + objectKind + ")   CD(" + key + ")");
				
				LocalDB.instance.SyncLocalDB((int)NETWORK_TYPE.INVENTORY, (int)DB_ACTION.DELETE, tempDictionary[key], (int)REQ_FROM.INVENTORY_UI);
				tempDictionary.Remove(key);
				
				if(inventoryScript != null && inventoryScript.transform.parent.gameObject.activeSelf == true)
				{
					inventoryScript.SendMessage("ShowInventory");
				}
				else
				{
					inventoryScript = GameObject.Find("InventoryPanel_NGUI Controller");
					if(inventoryScript != null)
					{
						inventoryScript.SendMessage("ShowInventory");
					}
				}
				
				if(pocketScript != null && pocketScript.transform.parent.gameObject.activeSelf == true)
				{
					pocketScript.SendMessage("ShowPocket");
				}
				else
				{
					pocketScript = GameObject.Find("PocketPanel_NGUI Controller");
					if(pocketScript != null)
					{
						pocketScript.SendMessage("ShowPocket");
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Adds addCnt to an item already held, or creates a new entry when there is room. obj must be
	/// a T_Object for OBJECT and a T_Item for any other kind.
	/// </summary>
	public static void UpdateInventoryItemCnt(int objectKind, object obj, int addCnt)
	{
		string strkey = string.Empty;
		if(objectKind == (int)OBJECT_KIND.OBJECT)
			strkey = ((T_Object)obj).KeyIndex;
		else
			strkey = ((T_Item)obj).KeyIndex;
		
		//소지하고 있는 인밴토리에서 꺼내서
		if(HaveInventoryItem(objectKind, strkey))
		{
			INVEN_INFO invInfo = GetInventoryItem(objectKind, strkey);
			// Edits the stored instance, so the later AddInventoryItem call takes the update path,
			// or removes the entry if the count falls to zero or below.
			invInfo.cnt += addCnt;
			
			if(objectKind == (int)OBJECT_KIND.ITEM)
			{
				T_Item titem = (T_Item)obj;
				// Stackable items are clamped to StackSize, and the excess is dropped with a
				// toast: 95 plus 10 with StackSize 99 stays at 99.
				if(titem.StackSize != 1 && invInfo.cnt >= titem.StackSize)
				{
					invInfo.cnt = titem.StackSize;
					
					if(titem.InvenCategory == (int)INVENTORY_TYPE.EQUIP)
					{
						AndroidManager.Instance.showShortToast(StringManager.instance.GetString("FULL_INVENTORY"));
					}
					else if(titem.InvenCategory == (int)INVENTORY_TYPE.POCKET)
					{
						AndroidManager.Instance.showShortToast(StringManager.instance.GetString("FULL_POCKET"));
					}
				}
			}
			
			AddInventoryItem(invInfo);
		}
		//소지하고 있지 않은 인밴토리로
		else if(AddInventoryItem(objectKind, obj, addCnt) == true)
		{
			//소유하고 있지 않은 인밴토리 아이템일 경우
			if(objectKind == (int)OBJECT_KIND.OBJECT)
			{
				// New objects take addCnt as given, with no stack cap.
				AddInventoryItem(new INVEN_INFO((T_Object)obj) { cnt = addCnt });
			}
			else
			{
				// New items get the same StackSize clamp and full-pocket or full-inventory toast
				// as held ones before insertion.
				INVEN_INFO invInfo = new INVEN_INFO((T_Item)obj);
				invInfo.cnt = addCnt;
				
				T_Item titem = (T_Item)obj;
				if(titem.StackSize != 1 && invInfo.cnt >= titem.StackSize)
				{
					invInfo.cnt = titem.StackSize;
					
					if(titem.InvenCategory == (int)INVENTORY_TYPE.EQUIP)
					{
						AndroidManager.Instance.showShortToast(StringManager.instance.GetString("FULL_INVENTORY"));
					}
					else if(titem.InvenCategory == (int)INVENTORY_TYPE.POCKET)
					{
						AndroidManager.Instance.showShortToast(StringManager.instance.GetString("FULL_POCKET"));
					}
				}
			
				AddInventoryItem(invInfo);
			}
		}
	}
	
	/// <summary>
	/// Count for a code, or 0 when the item is not held; a non-numeric key throws FormatException.
	/// </summary>
	public static int GetInventoryItemCnt(int objectKind, string strKey)
	{
		int key = int.Parse(strKey);
		
		if(inventory.ContainsKey(objectKind))
		{
			Dictionary<int, INVEN_INFO> tempDictionary = inventory[objectKind];
			if(tempDictionary.ContainsKey(key))
			{
				return tempDictionary[key].cnt;
			}
		}
		
		return 0;
	}
	
	public static void AddDeploy(DEPLOY_INFO deployInfo)
	{
		AddDeploy(deployInfo, (int)REQ_FROM.NOT_REQ);
	}

	/// <summary>
	/// Same update-or-insert pattern as inventory, keyed by seqno. Quest checks parse objCD as an
	/// int, and CheckLandMark runs after every branch.
	/// </summary>
	public static void AddDeploy(DEPLOY_INFO deployInfo, int dataSource)
	{
		if(deploy.ContainsKey(deployInfo.seqno))
		{
			if(deploy[deployInfo.seqno] == deployInfo)
			{
				if(BuildVersion.ISVERSION((int)BUILD_VERSION.WEEKLY_BUILD_SEQUENCE))
					Debug.Log("UpdateDeploy = seqno(" + deployInfo.seqno + ")   objCD(" + deployInfo.objCD + ")");
				
				LocalDB.instance.SyncLocalDB((int)NETWORK_TYPE.DEPLOY, (int)DB_ACTION.ADD, deployInfo, dataSource);
			}
			else
			{
				if(BuildVersion.ISVERSION((int)BUILD_VERSION.WEEKLY_BUILD_SEQUENCE))
					Debug.LogError("AddDeploy ArgumentException!!!");
			}
		}
		else
		{
			deploy.Add(deployInfo.seqno, deployInfo);
			
			if(BuildVersion.ISVERSION((int)BUILD_VERSION.WEEKLY_BUILD_SEQUENCE))
				Debug.Log("AddDeploy = seqno(" + deployInfo.seqno + ")   objCD(" + deployInfo.objCD + ")");
			
			// Server world loads and game-end restores add the object without counting it toward
			// quests.
			if(dataSource != (int)REQ_FROM.GET_SERVER_WORLD && dataSource != (int)REQ_FROM.GAME_END_INVENTORY)
			{
				MainUIScript_NGUI.instance.CheckQuestStart((int)QUEST_TYPE.QGT_TADIUM_CNT, int.Parse(deployInfo.objCD));
				MainUIScript_NGUI.instance.CheckQuestProgress((int)QUEST_TYPE.QGT_TADIUM, int.Parse(deployInfo.objCD));
			}
			
			LocalDB.instance.SyncLocalDB((int)NETWORK_TYPE.DEPLOY, (int)DB_ACTION.ADD_LOCAL, deployInfo, dataSource);
		}
		
		// Runs even when the instance mismatch was only logged.
		CheckLandMark(deployInfo);
	}
	
	/// <summary>
	/// Lookup by placement seqno; null when missing.
	/// </summary>
	public static DEPLOY_INFO GetDeploy(int seqno)
	{
		if(deploy.ContainsKey(seqno))
		{
			return deploy[seqno];
		}
		
		if(BuildVersion.ISVERSION((int)BUILD_VERSION.WEEKLY_BUILD_SEQUENCE))
			Debug.Log("ALRARO:DEVA Can not Found Deploy!   sdqno(" + seqno + ")");
		return null;
	}
	
	/// <summary>
	/// Sends the DELETE sync with the stored instance, then removes it; an unknown seqno does
	/// nothing.
	/// </summary>
	public static void RemoveDeploy(int seqno)
	{
		if(deploy.ContainsKey(seqno))
		{
			LocalDB.instance.SyncLocalDB((int)NETWORK_TYPE.DEPLOY, (int)DB_ACTION.DELETE, deploy[seqno], (int)REQ_FROM.INVENTORY_UI);
			deploy.Remove(seqno);
		}
	}
	
	/// <summary>
	/// Counts placements whose objCD string equals the decimal form of key.
	/// </summary>
	public static int GetDeployCount(int key)
	{
		int cnt = 0;
		Dictionary<int, DEPLOY_INFO>.Enumerator diEnum = deploy.GetEnumerator();
		for(int i = 0; i < deploy.Count; ++i)
		{	
			diEnum.MoveNext();
			
			if (diEnum.Current.Value.objCD == key.ToString())
			{
				cnt++;
			}
		}
		
		return cnt;
	}
	
	/// <summary>
	/// Codes of 13000 and above are grouped by dropping the last digit: 13052 counts 13050, 13051
	/// and 13052, so only last digits 0 to 2 are included. Codes below 13000 match exactly.
	/// </summary>
	public static int GetSameKindDeployCount(string strKey)
	{
		int key = int.Parse(strKey);
		int resultCount = 0;
		
		//이 함수는 빌딩종류에 상관없이 같은 종류의 전체 빌딩 수를 구함.
		//빌딩키는 1의 자리를 증가해서 다른 형식으로 저장되므로 1의 자리를 제외하고 카운팅함.
		if(key >= 13000)
		{
			key = key / (int)Mathf.Pow(10, 1);
			key = key * (int)Mathf.Pow(10, 1);
			
			for(int i = 0; i < 3; ++i)
			{
				resultCount += GetDeployCount(key + i);
			}
		}
		else
		{
			Dictionary<int, DEPLOY_INFO>.Enumerator diEnum = deploy.GetEnumerator();
			for(int i = 0; i < deploy.Count; ++i)
			{	
				diEnum.MoveNext();
				
				if (diEnum.Current.Value.objCD == key.ToString())
				{
					resultCount++;
				}
			}
		}
		return resultCount;
	}
	
	/// <summary>
	/// First placement whose objCD equals keyIndex, in dictionary enumeration order, or null.
	/// </summary>
	public static DEPLOY_INFO GetDeploy(string keyIndex)
	{
		Dictionary<int, DEPLOY_INFO>.Enumerator diEnum = deploy.GetEnumerator();
		for(int i = 0; i < deploy.Count; ++i)
		{	
			diEnum.MoveNext();
			
			if (diEnum.Current.Value.objCD == keyIndex.ToString())
			{
				return diEnum.Current.Value;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Returns the seqno of the first placement whose table type matches, or -1 when none does.
	/// </summary>
	public static int HaveWorldObjectType(WORLD_OBJECT_TYPE type)
	{
		Dictionary<int, DEPLOY_INFO>.Enumerator diEnum = deploy.GetEnumerator();
		for(int i = 0; i < deploy.Count; ++i)
		{	
			diEnum.MoveNext();	
			T_Object tObject = DB.instance.GetT_Object(diEnum.Current.Value.objCD);
			
			if (tObject!=null && tObject.WorldObjectType == (int)type)
			{
				return diEnum.Current.Value.seqno;
			}
		}
		
		return -1;
	}
	
	/// <summary>
	/// A landmark placement becomes the current landmark, and the world enum is set from its level
	/// minus one before input values are reset.
	/// </summary>
	public static void CheckLandMark(DEPLOY_INFO deployInfo)
	{
		T_Object tObject = DB.instance.GetT_Object(deployInfo.objCD);
		
		if(tObject.WorldObjectType == (int)WORLD_OBJECT_TYPE.LANDMARK)
		{
			landmarkSeq = deployInfo.seqno;
			SceneManager.instance.worldManager.enumWorld = (T_WORLD)(GetLandMarkLevel() - 1);
			InputManager.instance.WorldResetValue();
		}
	}

	/// <summary>
	/// No landmark gives level 1. Otherwise the level is the last two digits of objCD plus one:
	/// "13005" gives 5 + 1 = 6, and CheckLandMark then sets world enum 5. A missing placement also
	/// gives 1.
	/// </summary>
	public static int GetLandMarkLevel()
	{
		if(landmarkSeq == 0)
		{
			return 1;
		}
		else
		{
			DEPLOY_INFO deployInfo = GetDeploy(landmarkSeq);
			
			if(deployInfo != null)
			{
				// Requires objCD to be at least two characters long with numeric last two
				// characters, or Substring or int.Parse throws.
				int date = int.Parse(deployInfo.objCD.Substring(deployInfo.objCD.Length-2)) + 1;
				return date;
			}
		}
		return 1;
	}
	
	//예외이긴 하지만 작업중 펫또는 건물이 제거된경우가 생기면 일로 옮겨져야 한다.
	public static void CheckInvalidDeploy()
	{
		Dictionary<int, DEPLOY_INFO>.Enumerator diEnum = deploy.GetEnumerator();
		for(int i = 0; i < deploy.Count; i++)
		{
			diEnum.MoveNext();
			DEPLOY_INFO deployInfo = diEnum.Current.Value;
			T_Object tObject = DB.instance.GetT_Object(deployInfo.objCD);
			
			if(tObject != null)
			{
				if(deployInfo.productKey != "0")
				{
					switch(tObject.WorldObjectType)
					{
						case (int)WORLD_OBJECT_TYPE.PRODUCE_VISITABLEHOME_REAL:
						{						
							T_Production tProduction = DB.instance.GetT_Production(deployInfo.productKey);
							
							if(tProduction != null)
							{
								// A running production whose first referenced object is not this
								// building is cleared: tile set to EMPTY, fields zeroed, image and
								// UI refreshed. This happens only when a tile exists for the
								// seqno.
								if(tProduction.Object_Ref0.key != deployInfo.objCD)
								{
									TileObject tileObject = SceneManager.instance.worldManager.GetTileObject(deployInfo.seqno);
									if(tileObject != null)
									{
										tileObject.produceStatus = PRODUCE_STATUS.EMPTY;
										// Changing fields of the stored DEPLOY_INFO does not
										// resize deploy, so the surrounding enumeration stays
										// valid.
										deployInfo.productKey = "0";
										deployInfo.issue_DT = 0;
										deployInfo.objstatus = 0;
										
										tileObject.ChangeProducingImage();
										WorldUIScript.instance.ChangeProduceStatus(tileObject);
										
										tileObject.SetDEPLOY_INFO(tileObject.GetDEPLOY_INFO());
										// A petSeq of 0 means no pet is assigned; an assigned pet
										// goes back to cool time, is detached and is re-synced
										// through AddPet.
										if(deployInfo.petSeq != 0)
										{
											PET_INFO petInfo = GetPet(deployInfo.petSeq);
											petInfo.petstatus = (int)PET_STATUS.PS_COOL_TIME;
											petInfo.objectno = 0;
											AddPet(petInfo);
										}
									}
								}
							}
							break;
						}
						case (int)WORLD_OBJECT_TYPE.AVARTAR_FITTING_ROOM:
						{
							break;
						}
						case (int)WORLD_OBJECT_TYPE.AVATAR_GACHA:
						{
							break;
						}
						case (int)WORLD_OBJECT_TYPE.ADVICE_FARM:
						{
							break;
						}
						case (int)WORLD_OBJECT_TYPE.PRODUCE_AVATAR_SHOP:
						{
							
							break;
						}
						case (int)WORLD_OBJECT_TYPE.A_2:
						{
							
							break;	
						}
					}
				}
			}
		}
	}
	
	public static void AddPet(PET_INFO petInfo)
	{
		AddPet(petInfo, (int)REQ_FROM.NOT_REQ);
	}

	/// <summary>
	/// Same update-or-insert pattern keyed by seqno, with the pet book refreshed at the end on
	/// every call.
	/// </summary>
	public static void AddPet(PET_INFO petInfo, int dataSource)
	{
		// A cool-time pet returning from a raid gets its gift timer stamped with the current time
		// before it is stored.
		if (dataSource == (int)REQ_FROM.RAID_END && petInfo.petstatus == (int)PET_STATUS.PS_COOL_TIME)
		{	//	등정시점.
			petInfo.giftTime_DT = TSUtil.NowUnixTime();
		}
		
		if(pet.ContainsKey(petInfo.seqno))
		{
			if(pet[petInfo.seqno] == petInfo)
			{
				if(BuildVersion.ISVERSION((int)BUILD_VERSION.WEEKLY_BUILD_SEQUENCE))
					Debug.Log("UpdatePet = seqno(" + petInfo.seqno + ")   petCD(" + petInfo.petCD + ")");
				
				LocalDB.instance.SyncLocalDB((int)NETWORK_TYPE.PET, (int)DB_ACTION.ADD, petInfo, dataSource);
			}
			else
			{
				if(BuildVersion.ISVERSION((int)BUILD_VERSION.WEEKLY_BUILD_SEQUENCE))
					Debug.LogError("AddPet ArgumentException!!!");
			}
		}
		else
		{
			if(BuildVersion.ISVERSION((int)BUILD_VERSION.WEEKLY_BUILD_SEQUENCE))
				Debug.Log("AddPet = seqno(" + petInfo.seqno + ")   petCD(" + petInfo.petCD + ")");
			
			pet.Add(petInfo.seqno, petInfo);
			
			// Quest checks parse petCD as an int and are skipped for server world loads and
			// game-end restores.
			if(dataSource != (int)REQ_FROM.GET_SERVER_WORLD && dataSource != (int)REQ_FROM.GAME_END_INVENTORY)
			{
				MainUIScript_NGUI.instance.CheckQuestStart((int)QUEST_TYPE.QGT_PET_CNT, int.Parse(petInfo.petCD));
				MainUIScript_NGUI.instance.CheckQuestProgress((int)QUEST_TYPE.QGT_PET, int.Parse(petInfo.petCD));
			}
			
			LocalDB.instance.SyncLocalDB((int)NETWORK_TYPE.PET, (int)DB_ACTION.ADD_LOCAL, petInfo, dataSource);
		}
		
		GameObject petObj = GameObject.Find("PetBookPanel_NGUI Controller");
		if(petObj != null)
		{
			// Redraws the pet book with the category currently selected in the main UI.
			petObj.SendMessage("ShowPetBook", MainUIScript_NGUI.instance.curPetBookCategory_NGUI);
		}
	}
	
	public static PET_INFO GetPet(int seqno)
	{
		if(pet.ContainsKey(seqno))
		{
			return pet[seqno];
		}
		
		if(BuildVersion.ISVERSION((int)BUILD_VERSION.WEEKLY_BUILD_SEQUENCE))
			Debug.Log("ALRARO:DEVA Can not Found Pet!   sdqno(" + seqno + ")");
		return null;
	}
	
	/// <summary>
	/// Removal is synced with the PETBOOK_UI source; the pet book refreshes only when an entry was
	/// actually removed.
	/// </summary>
	public static void RemovePet(int seqno)
	{
		if(pet.ContainsKey(seqno))
		{
			LocalDB.instance.SyncLocalDB((int)NETWORK_TYPE.PET, (int)DB_ACTION.DELETE, pet[seqno], (int)REQ_FROM.PETBOOK_UI);
			pet.Remove(seqno);
			
			GameObject petObj = GameObject.Find("PetBookPanel_NGUI Controller");
			if(petObj != null)
			{
				petObj.SendMessage("UpdatePetBookPanel");
			}
		}
	}
	
	/// <summary>
	/// True when any owned pet has the given table code.
	/// </summary>
	public static bool IsHavePet(string keyIndex)
	{
		Dictionary<int, PET_INFO>.Enumerator piEnum = pet.GetEnumerator();
		for(int i = 0; i < pet.Count; ++i)
		{
			piEnum.MoveNext();
			PET_INFO temp = piEnum.Current.Value;
			if (temp.petCD == keyIndex)
			{
				return true;
			}
		}
		return false;
	}
	
	//현재 월드에 풀어놓은 펫 숫자를 센다
	//센트럴팍 대관에 있는 펫은 세지 않도록 수정
	//펫의 탤린더 이벤트 수정으로 펫 상태 : PS_COOL_TIME 로 변경
	public static int GetWorldPetCount()
	{
		int nBaseCount = 0;
		Dictionary<int,PET_INFO>.Enumerator di = pet.GetEnumerator();
		for(int i = 0 ;i < pet.Count;i++)
		{
			di.MoveNext();
			if(di.Current.Value.petstatus == (int)PET_STATUS.PS_COOL_TIME)
			{
				nBaseCount++;
			}
		}
		return nBaseCount;
	}
	
	/// <summary>
	/// Strictly greater: InvenMax[PET] 10 with 10 pets gives false.
	/// </summary>
	public static bool HavePetSlot()
	{
		if(playerInfo.InvenMax[(int)INVENTORY_TYPE.PET] > pet.Count)
		{
			return true;
		}
		
		return false;
	}
	
	//예외이긴 하지만 작업중 펫또는 건물이 제거된경우가 생기면 일로 옮겨져야 한다.
	public static void CheckInvalidPet()
	{
		Dictionary<int, PET_INFO>.Enumerator piEnum = pet.GetEnumerator();
		for(int i = 0; i < pet.Count; i++)
		{
			piEnum.MoveNext();
			PET_INFO petInfo = piEnum.Current.Value;
			if(petInfo.petstatus == (int)PET_STATUS.PS_ADVENTURE && petInfo.objectno != 0)
			{
				DEPLOY_INFO deployInfo = GetDeploy(petInfo.objectno);
				
				if(deployInfo == null)
				{
					// In this branch objectno is left as it was; only the status changes.
					petInfo.petstatus = (int)PET_STATUS.PS_COOL_TIME;
					
					SceneManager.instance.characterManager.CreateRandomPositionCharacter(petInfo.seqno, false);
					// AddPet receives the stored instance and takes its update path, so pet does
					// not change size during the enumeration.
					AddPet(petInfo);
				}
				else
				{
					T_Object tObject = DB.instance.GetT_Object(deployInfo.objCD);
					if(tObject != null && tObject.WorldObjectType != (int)WORLD_OBJECT_TYPE.ADVENTURE_CENTER)
					{
						petInfo.petstatus = (int)PET_STATUS.PS_COOL_TIME;
						petInfo.objectno = 0;
						
						SceneManager.instance.characterManager.CreateRandomPositionCharacter(petInfo.seqno, false);
						AddPet(petInfo);
					}
					else
					{
						// Fills only the first free of the three slots; when all three are taken
						// nothing changes. tileObjectDictionary must hold the seqno, or the
						// indexer throws.
						for(int j = 0; j < 3; ++j)
						{
							if(deployInfo.adventurePet[j] == 0)
							{
								deployInfo.adventurePet[j] = petInfo.seqno;
								WorldUIScript.instance.ChangeProduceStatus(SceneManager.instance.worldManager.tileObjectDictionary[deployInfo.seqno]);
								break;
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Counts owned pets whose petCD equals the decimal form of key.
	/// </summary>
	public static int GetPetCount(int key)
	{
		int cnt = 0;
		Dictionary<int, PET_INFO>.Enumerator piEnum = pet.GetEnumerator();
		for(int i = 0; i < pet.Count; ++i)
		{	
			piEnum.MoveNext();
			
			if (piEnum.Current.Value.petCD == key.ToString())
			{
				cnt++;
			}
		}
		
		return cnt;
	}
	
	public static void AddVillain(VILLAIN_INFO villainInfo)
	{
		AddVillain(villainInfo, (int)REQ_FROM.NOT_REQ);
	}
	
	/// <summary>
	/// Same update-or-insert pattern keyed by seqno, with no quest checks or UI refresh.
	/// </summary>
	public static void AddVillain(VILLAIN_INFO villainInfo, int dataSource)
	{
		if(villain.ContainsKey(villainInfo.seqno))
		{
			if(villain[villainInfo.seqno] == villainInfo)
			{
				LocalDB.instance.SyncLocalDB((int)NETWORK_TYPE.VILLAIN, (int)DB_ACTION.ADD, villainInfo, dataSource);
			}
			else
			{
				if(BuildVersion.ISVERSION((int)BUILD_VERSION.WEEKLY_BUILD_SEQUENCE))
					Debug.LogError("AddVillain ArgumentException!!!");
			}
		}
		else
		{
			villain.Add(villainInfo.seqno, villainInfo);
			
			LocalDB.instance.SyncLocalDB((int)NETWORK_TYPE.VILLAIN, (int)DB_ACTION.ADD_LOCAL, villainInfo, dataSource);
		}
	}
	
	public static VILLAIN_INFO GetVillain(int seqno)
	{
		if(villain.ContainsKey(seqno))
		{
			return villain[seqno];
		}
		
		if(BuildVersion.ISVERSION((int)BUILD_VERSION.WEEKLY_BUILD_SEQUENCE))
			Debug.Log("ALRARO:DEVA Can not Found villain!   sdqno(" + seqno + ")");
		return null;
	}
	
	public static void RemoveVillain(int seqno)
	{
		if(villain.ContainsKey(seqno))
		{
			// The DELETE sync source depends on the scene: GET_FRIEND_WORLD while visiting a
			// friend, INVENTORY_UI otherwise.
			if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE)
			{
				LocalDB.instance.SyncLocalDB((int)NETWORK_TYPE.VILLAIN, (int)DB_ACTION.DELETE, villain[seqno], (int)REQ_FROM.GET_FRIEND_WORLD);
			}
			else
			{
				LocalDB.instance.SyncLocalDB((int)NETWORK_TYPE.VILLAIN, (int)DB_ACTION.DELETE, villain[seqno], (int)REQ_FROM.INVENTORY_UI);
			}
			villain.Remove(seqno);
		}
	}
	

	/// <summary>
	/// True when a cool-time pet has the given code; other statuses are not counted.
	/// </summary>
	public static bool HaveWorldPet(int key)
	{
		Dictionary<int, PET_INFO>.Enumerator piEnum = pet.GetEnumerator();
		for(int i = 0; i < pet.Count; ++i)
		{
			piEnum.MoveNext();
			PET_INFO refPetInfo = piEnum.Current.Value;
			if (refPetInfo.petstatus == (int)PET_STATUS.PS_COOL_TIME && refPetInfo.petCD == key.ToString())
			{
				return true;
			}
		}
		
		return false;
	}
	
	public static void AddShopOpen(SHOPOPEN_INFO shopOpenInfo)
	{
		AddShopOpen(shopOpenInfo, (int)REQ_FROM.NOT_REQ);
	}
	
	/// <summary>
	/// Same update-or-insert pattern keyed by CD; the market panel is told to refresh after every
	/// call.
	/// </summary>
	public static void AddShopOpen(SHOPOPEN_INFO shopOpenInfo, int dataSource)
	{
		if(shopopen.ContainsKey(shopOpenInfo.CD))
		{
			if(shopopen[shopOpenInfo.CD] == shopOpenInfo)
			{
				LocalDB.instance.SyncLocalDB((int)NETWORK_TYPE.SHOPOPEN, (int)DB_ACTION.ADD, shopOpenInfo, dataSource);
			}
			else
			{
				if(BuildVersion.ISVERSION((int)BUILD_VERSION.WEEKLY_BUILD_SEQUENCE))
					Debug.LogError("AddShopOpen ArgumentException!!!");
			}
		}
		else
		{
			shopopen.Add(shopOpenInfo.CD, shopOpenInfo);
			
			LocalDB.instance.SyncLocalDB((int)NETWORK_TYPE.SHOPOPEN, (int)DB_ACTION.ADD_LOCAL, shopOpenInfo, dataSource);
		}
		
		GameObject shopObj = GameObject.Find("MarketPanel_NGUI Controller");
		if(shopObj != null)
		{
			shopObj.SendMessage("UpdateMarketPanel");
		}
	}
	
	/// <summary>
	/// Unlock check by shop code; int.Parse throws FormatException on non-numeric input.
	/// </summary>
	public static bool HaveShopOpen(string strKey)
	{
		int key = int.Parse(strKey);
		
		if(shopopen.ContainsKey(key))
		{
			return true;
		}
		return false;
	}
	
	public static void AddQuest(QUEST_INFO questInfo)
	{
		AddQuest(questInfo, (int)REQ_FROM.NOT_REQ);
	}
	
	/// <summary>
	/// Same update-or-insert pattern keyed by questCD. Only the update path reacts to an END
	/// status; a quest inserted already ended sends no events.
	/// </summary>
	public static void AddQuest(QUEST_INFO questInfo, int dataSource)
	{
		if(quest.ContainsKey(questInfo.questCD))
		{
			if(quest[questInfo.questCD] == questInfo)
			{
				if(BuildVersion.ISVERSION((int)BUILD_VERSION.WEEKLY_BUILD_SEQUENCE))
					Debug.Log("UpdateQuest = questCD(" + questInfo.questCD + ")   questStatus(" + questInfo.questStatus + ")");

				LocalDB.instance.SyncLocalDB((int)NETWORK_TYPE.QUEST, (int)DB_ACTION.ADD, questInfo, dataSource);
				
				// Installation-end updates skip the end handling below.
				if(dataSource != (int)REQ_FROM.INSTALL_END)
				{
					if(questInfo.questStatus == (int)QUEST_STATUS.END)
					{
						if(BuildVersion.ISVERSION((int)BUILD_VERSION.WEEKLY_BUILD_SEQUENCE))
							Debug.Log("QUEST_STATUS.END = questCD(" + questInfo.questCD + ")   questStatus(" + questInfo.questStatus + ")");

						if(PatchVersion.countryType == CountryType.HONGKONG)
						{
							// Codes 20001 to 20018 are logged as tutorial steps, and 20018 also
							// logs tutorial completion, only on the HONGKONG country type.
							if(questInfo.questCD >= 20001 && questInfo.questCD <= 20018)
							{
								AlraroMunerisHelper.Instance.logeventTutorialStep(questInfo.questCD);
							}

							if(questInfo.questCD == 20018)
							{
								AlraroMunerisHelper.Instance.tapjoyppa("FinishTutorial");
								AlraroMunerisHelper.Instance.logevent("PLAYER_FINISH_TUTORIAL");
							}
						}

						// An ended quest lets the level-quest start check offer what comes next.
						MainUIScript_NGUI.instance.CheckQuestStart((int)QUEST_TYPE.QGT_LEVEL);
					}
				}
			}
			else
			{
				if(BuildVersion.ISVERSION((int)BUILD_VERSION.WEEKLY_BUILD_SEQUENCE))
					Debug.LogError("AddQuest ArgumentException!!!");
			}
		}
		else
		{
			quest.Add(questInfo.questCD, questInfo);

			if(BuildVersion.ISVERSION((int)BUILD_VERSION.WEEKLY_BUILD_SEQUENCE))
				Debug.Log("AddQuest = questCD(" + questInfo.questCD + ")   questStatus(" + questInfo.questStatus + ")");

			if(PatchVersion.countryType == CountryType.HONGKONG)
			{
				// On the HONGKONG country type, inserting quest 20001 logs the tutorial start.
				if(questInfo.questCD == 20001)
				{
					AlraroMunerisHelper.Instance.logevent("PLAYER_START_TUTORIAL");
				}
			}

			LocalDB.instance.SyncLocalDB((int)NETWORK_TYPE.QUEST, (int)DB_ACTION.ADD_LOCAL, questInfo, dataSource);
		}
	}
	
	public static QUEST_INFO GetQuest(int questCD)
	{
		if(quest.ContainsKey(questCD))
		{
			return quest[questCD];
		}
		
		if(BuildVersion.ISVERSION((int)BUILD_VERSION.WEEKLY_BUILD_SEQUENCE))
			Debug.Log("ALRARO:DEVA Can not Found Quest!   questCD(" + questCD + ")");
		return null;
	}
	
	/// <summary>
	/// Only the DELETE sync is issued and the entry stays in quest, so RemoveLevelQuest can call
	/// this while it enumerates quest.
	/// </summary>
	public static void RemoveQuest(int questCD)
	{
		if(quest.ContainsKey(questCD))
		{
			LocalDB.instance.SyncLocalDB((int)NETWORK_TYPE.QUEST, (int)DB_ACTION.DELETE, quest[questCD], (int)REQ_FROM.INVENTORY_UI);
		}
	}
	
	// 레벨 확인을 통해 사라질 레벨퀘스트가 있나 체크한다.
	public static void RemoveLevelQuest(int checkLevel)
	{
		Dictionary<int, QUEST_INFO>.Enumerator qiEnum = quest.GetEnumerator();
		for(int i = 0; i < quest.Count; ++i)
		{
			qiEnum.MoveNext();
			QUEST_INFO tQuestInfo = qiEnum.Current.Value;
			if(tQuestInfo.questStatus == (int)QUEST_STATUS.END)
			{
				// Each quest needs a table row here, since Type is read without a null check.
				T_Quest tQuest = DB.instance.GetT_Quest(tQuestInfo.questCD.ToString());
				if(tQuest.Type == (int)QUEST_CATEGORY.QST_EXTRA)
				{
					if(tQuest.StartMinLevel <= checkLevel || tQuest.StartMinLevel == 999)
					{
						RemoveQuest(tQuestInfo.questCD);
					}
				}
			}
		}
	}

	// 모든 퀘스트를 제거한다.
	public static void RemoveAllQuest()
	{
		Dictionary<int, QUEST_INFO>.Enumerator qiEnum = quest.GetEnumerator();
		for(int i = 0; i < quest.Count; ++i)
		{
			qiEnum.MoveNext();
			QUEST_INFO questInfo = qiEnum.Current.Value;
			if(questInfo.questCD == 20001)
			{
				questInfo.data1 = 0;
				questInfo.data2 = 0;
				questInfo.questStatus = (int)QUEST_STATUS.READY;
				AddQuest(questInfo);
			}
			else
			{
				LocalDB.instance.SyncLocalDB((int)NETWORK_TYPE.QUEST, (int)DB_ACTION.DELETE, questInfo, (int)REQ_FROM.INVENTORY_UI);
			}
		}
		
		quest.Clear();
	}
	
	public static bool HaveQuest(int questCD)
	{
		if(quest.ContainsKey(questCD))
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Only END counts as complete.
	/// </summary>
	public static bool IsCompleteQuest(int questCD)
	{
		if(quest.ContainsKey(questCD))
		{
			return (quest[questCD].questStatus == (int)QUEST_STATUS.END); //현재 세이브 상태가 없음으로 END상태만 확인
		}
		
		return false;
	}
	
	/// <summary>
	/// Relies on the numeric order of QUEST_STATUS: any status at or after SAVE counts as in
	/// progress.
	/// </summary>
	public static bool IsProgressingQuest(int questCD)
	{
		if(quest.ContainsKey(questCD))
		{
			return (quest[questCD].questStatus >= (int)QUEST_STATUS.SAVE);
		}
		return false;
	}
	
	/// <summary>
	/// True only while quest 20001 exists and is READY.
	/// </summary>
	public static bool IsIntroReady()
	{
		if(quest.ContainsKey(20001))
		{
			return (quest[20001].questStatus == (int)QUEST_STATUS.READY);
		}
		return false;
	}

	/// <summary>
	/// Counts extra quests that are neither START nor END; each quest must have a table row.
	/// </summary>
	public static int GetHaveExtraQuestCount()
	{
		int count = 0;
		Dictionary<int, QUEST_INFO>.Enumerator qiEnum = quest.GetEnumerator();
		for(int i = 0; i < quest.Count; ++i)
		{
			qiEnum.MoveNext();
			QUEST_INFO questInfo = qiEnum.Current.Value;
			T_Quest tQuest = DB.instance.GetT_Quest(questInfo.questCD.ToString());
			if(tQuest.Type == (int)QUEST_CATEGORY.QST_EXTRA && questInfo.questStatus != (int)QUEST_STATUS.END && questInfo.questStatus != (int)QUEST_STATUS.START)
			{
				count++;
			}
		}
		
		return count;
	}
	
	public static void AddWorld(WORLD_INFO worldInfo)
	{
		AddWorld(worldInfo, (int)REQ_FROM.NOT_REQ);
	}
	
	/// <summary>
	/// Same update-or-insert pattern keyed by sectorCD; new sectors count toward sector quests
	/// unless they came from a server world load or game-end restore.
	/// </summary>
	public static void AddWorld(WORLD_INFO worldInfo, int dataSource)
	{
		if(world.ContainsKey(worldInfo.sectorCD))
		{
			if(world[worldInfo.sectorCD] == worldInfo)
			{
				LocalDB.instance.SyncLocalDB((int)NETWORK_TYPE.WORLD, (int)DB_ACTION.ADD, worldInfo, dataSource);
			}
			else
			{
				if(BuildVersion.ISVERSION((int)BUILD_VERSION.WEEKLY_BUILD_SEQUENCE))
					Debug.LogError("AddWorld ArgumentException!!!");
			}
		}
		else
		{
			world.Add(worldInfo.sectorCD, worldInfo);
			
			if(dataSource != (int)REQ_FROM.GET_SERVER_WORLD && dataSource != (int)REQ_FROM.GAME_END_INVENTORY)
			{
				MainUIScript_NGUI.instance.CheckQuestProgress((int)QUEST_TYPE.QGT_SECTOR, int.Parse(worldInfo.sectorCD));
			}
			LocalDB.instance.SyncLocalDB((int)NETWORK_TYPE.WORLD, (int)DB_ACTION.ADD_LOCAL, worldInfo, dataSource);
		}
	}
	
	public static WORLD_INFO GetWorld(string sectorCD)
	{
		if(world.ContainsKey(sectorCD))
		{
			return world[sectorCD];
		}
		
		if(BuildVersion.ISVERSION((int)BUILD_VERSION.WEEKLY_BUILD_SEQUENCE))
			Debug.Log("ALRARO:DEVA Can not Found World!   sectorCD(" + sectorCD + ")");
		return null;
	}
	
	public static bool IsOpenedWorld(string sectorCD)
	{
		return world.ContainsKey(sectorCD);
	}
	
	public static void AddUCC(UCC_INFO uccInfo)
	{
		AddUCC(uccInfo, (int)REQ_FROM.NOT_REQ);
	}
	
	/// <summary>
	/// Same update-or-insert pattern, but persisted through Save_UCC_INFO instead of SyncLocalDB.
	/// </summary>
	public static void AddUCC(UCC_INFO uccInfo, int dataSource)
	{
		if(ucc.ContainsKey(uccInfo.seqno))
		{
			if(ucc[uccInfo.seqno] == uccInfo)
			{
				LocalDB.instance.Save_UCC_INFO(uccInfo, (int)DB_ACTION.ADD, dataSource);
			}
			else
			{
				if(BuildVersion.ISVERSION((int)BUILD_VERSION.WEEKLY_BUILD_SEQUENCE))
					Debug.LogError("AddUCC ArgumentException!!!");
			}
		}
		else
		{
			ucc.Add(uccInfo.seqno, uccInfo);
			LocalDB.instance.Save_UCC_INFO(uccInfo, (int)DB_ACTION.ADD_LOCAL, dataSource);
		}
		
		// A save-image response starts the file upload for the seqno on either path, including the
		// logged mismatch.
		if(dataSource == (int)REQ_FROM.RESPONSE_SAVE_IMAGE)
		{
			if(BuildVersion.ISVERSION((int)BUILD_VERSION.WEEKLY_BUILD_SEQUENCE))
				Debug.Log("UpLoadFileCor");
			AssetBundleManager.instance.UpLoadFileCor(uccInfo.seqno);
		}
	}
	
	public static UCC_INFO GetUCC(int seqno)
	{
		if(ucc.ContainsKey(seqno))
			return ucc[seqno];
		
		if(BuildVersion.ISVERSION((int)BUILD_VERSION.WEEKLY_BUILD_SEQUENCE))
			Debug.Log("ALRARO:DEVA Can not Found UCC!   seqno(" + seqno + ")");
		return null;
	}
	
	public static bool IsHaveUCC(int seqno)
	{
		return ucc.ContainsKey(seqno);
	}
	
	public static void RemoveUCC(int seqno)
	{
		if(ucc.ContainsKey(seqno))
		{
			if(BuildVersion.ISVERSION((int)BUILD_VERSION.WEEKLY_BUILD_SEQUENCE))
				Debug.Log("ALRARO:DEVA RemoveUCC = seqno(" + seqno + ")");
			LocalDB.instance.Save_UCC_INFO(ucc[seqno], (int)DB_ACTION.DELETE, (int)REQ_FROM.INVENTORY_UI);
			
			ucc.Remove(seqno);
		}
	}
	
	// skill리턴형식에서 효과가 바로 나타나지 않는 경우에 한해 기존 SKILL_INFO 말고 해당 효과를 넘겨줄 수 있도록 boolen타입으로 추가.
	public static object AddSkill(SKILL_INFO skillInfo)
	{
		return AddSkill(skillInfo, (int)REQ_FROM.NOT_REQ);
	}

	/// <summary>
	/// Returns false when the skill row is missing. Direct-give types return the grant helper's
	/// result and store nothing; all other types store or update the skill and return null.
	/// </summary>
	public static object AddSkill(SKILL_INFO skillInfo, int dataSource)
	{
		T_Skill tSkill = DB.instance.GetT_Skill(skillInfo.skillCD);
		if(tSkill == null)
		{
			return false;
		}
		
		switch(tSkill.Type)
		{
		case (int)SKILL_TYPE.DIRCT_GIVE_ITEM_GROUP:
			return MainUIScript_NGUI.instance.GetItemGroupExResult(tSkill.Value.ToString());
		case (int)SKILL_TYPE.DIRCT_GIVE_HATCH_PET:
			return MainUIScript_NGUI.instance.GetHatchPet(tSkill.Value);
		default:
			//이미 가지고 있는 스킬인 경우 기간만 업데이트 한다.
			if(skill.ContainsKey(skillInfo.skillCD))
			{
				if(skill[skillInfo.skillCD] == skillInfo)
				{
					if(BuildVersion.ISVERSION((int)BUILD_VERSION.WEEKLY_BUILD_SEQUENCE))
						Debug.Log("ALRARO:DEVA UpdateSkill = skillCD(" + skillInfo.skillCD + ")");
					LocalDB.instance.SyncLocalDB((int)NETWORK_TYPE.SKILL, (int)DB_ACTION.ADD, skillInfo, dataSource);
				}
				else
				{
					if(BuildVersion.ISVERSION((int)BUILD_VERSION.WEEKLY_BUILD_SEQUENCE))
						Debug.LogError("AddSkill ArgumentException!!!");
				}
			}
			else
			{
				// Skills bought in the store start their period now.
				if(dataSource == (int)REQ_FROM.STORE)
				{
					skillInfo.issue_DT = TSUtil.NowUnixTime();
				}
				
				// The buff is applied before the skill is stored.
				AddBuff(skillInfo);
				skill.Add(skillInfo.skillCD, skillInfo);
				
				if(BuildVersion.ISVERSION((int)BUILD_VERSION.WEEKLY_BUILD_SEQUENCE))
					Debug.Log("ALRARO:DEVA AddSkill = skillCD(" + skillInfo.skillCD + ")");
				LocalDB.instance.SyncLocalDB((int)NETWORK_TYPE.SKILL, (int)DB_ACTION.ADD_LOCAL, skillInfo, dataSource);
			}
			break;
		}

		return null;
	}
	
	public static SKILL_INFO GetSkill(string skillCD)
	{
		if(skill.ContainsKey(skillCD))
		{
			return skill[skillCD];
		}
		
		if(BuildVersion.ISVERSION((int)BUILD_VERSION.WEEKLY_BUILD_SEQUENCE))
			Debug.Log("ALRARO:DEVA Can not Found Skill!   skilllCD(" + skillCD + ")");
		return null;
	}
	
	public static void RemoveSkill(string skillCD)
	{
		if(skill.ContainsKey(skillCD))
		{
			if(BuildVersion.ISVERSION((int)BUILD_VERSION.WEEKLY_BUILD_SEQUENCE))
				Debug.Log("ALRARO:DEVA RemoveSkill = skilllCD(" + skillCD + ")");
			// The stored instance is synced as deleted and its buff reset to 1.0 before it leaves
			// the dictionary.
			LocalDB.instance.SyncLocalDB((int)NETWORK_TYPE.SKILL, (int)DB_ACTION.DELETE, skill[skillCD], (int)REQ_FROM.INVENTORY_UI);
			
			RemoveBuff(skill[skillCD]);
			skill.Remove(skillCD);
		}
	}
	
	/// <summary>
	/// Sets one multiplier per buff type from the skill's Value. A second skill of the same type
	/// overwrites the first, and removing either resets the type to 1.0.
	/// </summary>
	private static void AddBuff(SKILL_INFO skillInfo)
	{
		T_Skill tSkill = DB.instance.GetT_Skill(skillInfo.skillCD);
		
		//스킬인데 -1인 스킬은 버프효과가 없는 스킬이다.
		if(tSkill.DurationTime < 0)
			return ;
		
		if(tSkill != null)
		{
			if(BuildVersion.ISVERSION((int)BUILD_VERSION.WEEKLY_BUILD_SEQUENCE))
				Debug.Log("AddBuff!!! BuffType = " + tSkill.Type);

			switch(tSkill.Type)
			{
				case (int)BUFF_TYPE.GAME_MONEY:
					// Value is a percentage: 150 gives a 1.5 multiplier.
					buff.bonusGameMoney = tSkill.Value / 100f;
					break;
				case (int)BUFF_TYPE.EXP:
					buff.bonusExp = tSkill.Value / 100f;
					break;
				case (int)BUFF_TYPE.PRODUCTION:
					// Inverse percentage: Value 200 gives productionTime 0.5.
					buff.productionTime = 100f / tSkill.Value;
					break;
			}
		}
	}
	
	/// <summary>
	/// Resets the buff type of this skill to the neutral 1.0.
	/// </summary>
	private static void RemoveBuff(SKILL_INFO skillInfo)
	{
		T_Skill tSkill = DB.instance.GetT_Skill(skillInfo.skillCD);
		if(tSkill != null)
		{
			if(BuildVersion.ISVERSION((int)BUILD_VERSION.WEEKLY_BUILD_SEQUENCE))
				Debug.Log("RemoveBuff!!! BuffType = " + tSkill.Type);

			switch(tSkill.Type)
			{
				case (int)BUFF_TYPE.GAME_MONEY:
					buff.bonusGameMoney = 1.0f;
					break;
				case (int)BUFF_TYPE.EXP:
					buff.bonusExp = 1.0f;
					break;
				case (int)BUFF_TYPE.PRODUCTION:
					buff.productionTime = 1.0f;
					break;
			}
		}
	}
	
	/// <summary>
	/// Icon name from the kind's table, or an empty string for an unknown kind or missing row.
	/// </summary>
	public static string GetItemIconName(int CDType, string CD)
	{
		switch(CDType)
		{
		case (int)OBJECT_KIND.OBJECT:
			T_Object tObject = DB.instance.GetT_Object(CD);
			if(tObject != null)
			{
				return tObject.Icon;
			}

			break;
		case (int)OBJECT_KIND.ITEM:
			T_Item tItem = DB.instance.GetT_Item(CD);
			if(tItem != null)
			{
				return tItem.Icon;
			}

			break;
		case (int)OBJECT_KIND.PET:
			T_Pet tPet = DB.instance.GetT_Pet(CD);
			if(tPet != null)
			{
				return tPet.Icon;
			}
			
			break;
		}
		
		return string.Empty;
	}

	// 보상 획득이 가능한지 보상하기전에 체크
	public static REWARD_RESULT isAddReward(int CDType, string CD, int cnt)
	{
		REWARD_RESULT reward = new REWARD_RESULT();
		reward.addCash = 0;
		reward.isAdd = true;

		switch(CDType)
		{
		case (int)OBJECT_KIND.OBJECT:
			T_Object tObject = DB.instance.GetT_Object(CD);
			if(AddInventoryItem(CDType, tObject, cnt) == false)
			{
				reward.isAdd = false;
				reward.error = StringManager.instance.GetString("PLAYERINFO_RESULT1");
			}
			break;
		case (int)OBJECT_KIND.ITEM:
			T_Item tItem = DB.instance.GetT_Item(CD);
			// Currency-like items are chosen by icon name and need no inventory room.
			switch(tItem.Icon)
			{
			case "gamemoney":
				break;
			case "exp":
				break;
			case "cashmoney":
				reward.addCash = cnt;
				break;
			case "lovely_point":
				break;
			default:
				if(AddInventoryItem(CDType, tItem, cnt) == false)
				{
					reward.isAdd = false;
					reward.error = StringManager.instance.GetString("PLAYERINFO_RESULT1");
				}
				break;
			}
			break;
		case (int)OBJECT_KIND.PET:
			T_Pet tPet = DB.instance.GetT_Pet(CD);
			if(tPet == null)
			{
				reward.isAdd = false;
				reward.error = StringManager.instance.GetString("PLAYERINFO_RESULT2");
			}
			else
			{
				if(HavePetSlot() == false)
				{
					reward.isAdd = false;
					reward.error = StringManager.instance.GetString("PLAYERINFO_RESULT3");
				}
			}
			break;
		}
		return reward;
	}

	/// <summary>
	/// Grants the reward. Objects are added only when there is room; items go by icon name to
	/// money, experience, cash, friendly points or the inventory; pets are added with no slot
	/// check.
	/// </summary>
	public static void AddReward(int CDType, string CD, int cnt)
	{
		switch(CDType)
		{
		case (int)OBJECT_KIND.OBJECT:
			T_Object tObject = DB.instance.GetT_Object(CD);
			// UpdateInventoryItemCnt runs its own capacity check again on the new-entry path.
			if(AddInventoryItem(CDType, tObject, cnt) == true)
			{
				UpdateInventoryItemCnt(CDType, tObject, cnt);
			}
			
			break;
		case (int)OBJECT_KIND.ITEM:
			T_Item tItem = DB.instance.GetT_Item(CD);
			switch(tItem.Icon)
			{
			case "gamemoney":
				UpdateMoney((int)MONEY_TYPE.MT_GAMEMONEY, cnt);
				break;
			case "exp":
				AddEXP(cnt);
				break;
			case "cashmoney":
				// Cash rewards change the local balance and its label directly, with no server
				// request, unlike UpdateMoney for cash.
				MyPlayerInfo.playerInfo.cash_money += cnt;
				int cash = int.Parse(MainUIScript_NGUI.instance.cashmoneyText.text, System.Globalization.NumberStyles.AllowThousands) + cnt;
				MainUIScript_NGUI.instance.cashmoneyText.text = cash.ToString("#,0");
				break;
			case "lovely_point":
				UpdateMoney((int)MONEY_TYPE.MT_LOVELY_POINT, cnt);
				break;
			default:
				UpdateInventoryItemCnt(CDType, tItem, cnt);
				break;
			}
			break;
		case (int)OBJECT_KIND.PET:
			T_Pet tPet = DB.instance.GetT_Pet(CD);
			PET_INFO petInfo = new PET_INFO(tPet);
			AddPet(petInfo);
			break;
		}
	}

	/// <summary>
	/// With a saved login id the dialogs are skipped and the info panel opens at once. Otherwise
	/// the terms dialog opens, and its OK handler opens the personal-info dialog, whose OK handler
	/// opens the panel.
	/// </summary>
	public static void TermsAndConditions()
	{
		//이미 로그인 했으면 미리 이용약관에 동의 하도록.
		if(PlayerPrefs.HasKey(SAVEKEY.LOGIN_ID))
		{
			ShowAlertDialogOK2();
		}
		else
		{
			TextAsset textAsset = (TextAsset)Resources.Load("Terms/TermsAndConditions");
			AndroidManager.Instance.showAlertDialog(StringManager.instance.GetString("PLAYERINFO_TEMS_CONDITIONS"), textAsset.text,
				StringManager.instance.GetString("COMMON_CONSENT"), StringManager.instance.GetString("COMMON_CANCEL"));
			// Handlers are added with += and are not removed in this class.
			AndroidManager.Instance.ShowAlertDialogOKEvent += ShowAlertDialogOK1;
		}
	}

	/// <summary>
	/// Second dialog of the consent chain, reached from the terms dialog's OK.
	/// </summary>
	public static void ShowAlertDialogOK1()
	{
		TextAsset textAsset = (TextAsset)Resources.Load("Terms/PersonalInfomation");
		AndroidManager.Instance.showAlertDialog(StringManager.instance.GetString("PLAYERINFO_PERSONAL_INFO"), textAsset.text,
			StringManager.instance.GetString("COMMON_CONSENT"), StringManager.instance.GetString("COMMON_CANCEL"));
		AndroidManager.Instance.ShowAlertDialogOKEvent += ShowAlertDialogOK2;
	}

	/// <summary>
	/// Last step of the consent chain: loads the info-change panel prefab.
	/// </summary>
	public static void ShowAlertDialogOK2()
	{
		GameManager.instance.LoadPrefap("GUI/InfoChangePanel_NGUI");
	}

	/// <summary>
	/// Moving the mark back by one interval makes the next per-second tick run the extra-quest
	/// pass.
	/// </summary>
	public static void ExtraQuestShowCheck()
	{
		// 로그아웃 하지 않고 로그인시
		// 엑스트라 퀘스트 창띄워야 하는데 체크 못하는 부분
		// 강제로 시간을 체크 시간을 줄여줌 
		extraQuestTime -= DataEnum.GetInt(T_GAMEINTDATA.EXTRA_QUEST_TIME);
	}

	// 접속날짜기준으로 하루가 변경되면 true 반환
	public static bool EndCollTime(int type)
	{
		System.DateTime oldTime = TSUtil.ConvertFromUnixTimestamp(collTime[type]);
		System.DateTime currentTime = TSUtil.ConvertFromUnixTimestamp(TSUtil.NowUnixTime());

		if ((currentTime - oldTime).Days > 0) 
		{
			return true;
		}
		else 
		{
			if(oldTime.Year == currentTime.Year && oldTime.Month == currentTime.Month && oldTime.Day != currentTime.Day)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Type 1 sets the free-entry flag from the FREE_SCARECROW slot and refreshes the image; other
	/// types do nothing.
	/// </summary>
	public static void CheckCollTime(int type)
	{
		switch(type)
		{
			// 무료허수아비와 허수아비 응모권 갯수에 따른 허수아비 응모 이미지 변경
		case 1:
			if(MyPlayerInfo.playerInfo.InvenMax[(int)INVENTORY_TYPE.FREE_SCARECROW] > 0)
			{
				ScarecrowScript_NGUI.free = true;
			}
			else
			{
				ScarecrowScript_NGUI.free = false;
			}
			
			SceneManager.instance.worldManager.ChangeScarecrowImage();
			break;
		case 2:
			break;
		}
	}

	/// <summary>
	/// The free flag is true while any FREE_SCARECROW count remains, and the scarecrow image is
	/// redrawn either way.
	/// </summary>
	public static void CheckScarecrowFreeCnt()
	{
		// 무료허수아비와 허수아비 응모권 갯수에 따른 허수아비 응모 이미지 변경
		if(MyPlayerInfo.playerInfo.InvenMax[(int)INVENTORY_TYPE.FREE_SCARECROW] > 0)
		{
			ScarecrowScript_NGUI.free = true;
		}	
		else
		{
			ScarecrowScript_NGUI.free = false;
		}

		SceneManager.instance.worldManager.ChangeScarecrowImage();
	}

	/// <summary>
	/// Linear search of the working-pet list by petseq.
	/// </summary>
	public static bool IsWorkingPet(int seq)
	{
		for(int i = 0; i < workingPetListRes.workingpetlist.Length; i++)
		{
			if(workingPetListRes.workingpetlist[i].petseq == seq)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Owner name of the working pet, or a localized fallback string when the pet is not in the
	/// list.
	/// </summary>
	public static string GetWorkingPlayerName(int seq)
	{
		string sName = null;
		for(int i = 0; i < workingPetListRes.workingpetlist.Length; i++)
		{
			if(workingPetListRes.workingpetlist[i].petseq == seq)
			{
				return workingPetListRes.workingpetlist[i].ownerNM;
			}
		}
		sName = StringManager.instance.GetString("PLAYERINFO_WHO"); // 마을에 있는 펫인 경우의 전용모드 메세지
		return sName;
	}

	/// <summary>
	/// Matching list entry, or null when the pet is not working.
	/// </summary>
	public static WORKINGPETLIST_INFO GetWorkingPetInfo(int seq)
	{
		for(int i = 0; i < workingPetListRes.workingpetlist.Length; i++)
		{
			if(workingPetListRes.workingpetlist[i].petseq == seq)
			{
				return workingPetListRes.workingpetlist[i];
			}
		}
		return null;
	}
}
