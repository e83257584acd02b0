/*
 * Spawns villain pets and settles the rewards when one is hit. CreateVillainPet uses
 * GetVillainCreate to pick a creation row by quest-gated weight, then chooses between that row's
 * two villain pets. Each pick is registered as a VILLAIN_INFO in MyPlayerInfo, and the scene's
 * villain manager is asked to build the on-screen Villain. In the friend scene it also returns a
 * GENVILLAIN_REQ listing what was spawned. VillainPetHit reads the villain's current HP to choose
 * normal or unique rewards, applies coin, experience, item and friendly-point drops, and removes
 * the villain once HP is zero or below.
 */
using UnityEngine;
using System.Collections.Generic;

public class VillainManager {
	/// <summary>
	/// Created lazily by the getter, without any locking; the class keeps no other state of its
	/// own, using MyPlayerInfo and DB instead.
	/// </summary>
	private static VillainManager s_instance = null;

	public VillainManager()
	{}
	
	public static VillainManager instance
	{
		get
		{
			if( null == s_instance)
			{
				s_instance = new VillainManager();
			}
			
			return s_instance;
		}
	}

	/// <summary>
	/// Outside the friend scene this always returns null, whether or not a villain spawned, because
	/// that spawn is applied locally. Only the friend-scene branch returns a request object.
	/// </summary>
	public GENVILLAIN_REQ CreateVillainPet(SCENE_STATUS state)
	{
		if (state != SCENE_STATUS.FRIEND_SCENE) {			
			// 20018 : 케이크 만들기 카드 퀘스트 이후부터 발생
			if (!MyPlayerInfo.IsCompleteQuest(20018))
				return null;			
			// Random.Range with ints excludes the maximum, so the roll is 0..99. With a ratio of
			// 30, rolls 0..29 (30 of 100) spawn a villain.
			int chance = Random.Range(0, 100);
			if (chance < DataEnum.GetInt(T_GAMEINTDATA.VILLAIN_CREATE_RATIO)) {
				T_VillainCreate villainCreate = GetVillainCreate();
				
				int villainChance = Random.Range(0, 100);
				T_VillainPet villain = null;
				// VillainPetChance1 is a percentage for the first pet; rolls at or above it take
				// the second pet.
				if (villainChance < villainCreate.VillainPetChance1) {
					villain = DB.instance.GetT_VillainPet(villainCreate.VillainPet1.linkT_VillainPet.KeyIndex);
				} else {
					villain = DB.instance.GetT_VillainPet(villainCreate.VillainPet2.linkT_VillainPet.KeyIndex);
				}
				
				VILLAIN_INFO villainClass = new VILLAIN_INFO(villain);
				MyPlayerInfo.AddVillain(villainClass);
				
				Villain v = SceneManager.instance.villainManager.CreateVillain(villainClass.seqno, true);
				v.ChangeIcon(CharacterIconStatus.VILLAIN);
				
				// The caution sound plays only for spawns outside the friend scene.
				GameManager.instance.PlayEffectSound("SE_Battle_Caution");
			}
			
			return null;
		}
		else {
			T_VillainCreate villainCreate = GetVillainCreate();
			// Yields 1, 2 or 3 villains, since the upper bound is exclusive.
			int villainCount = Random.Range(1, 4);
			
			bool isSecond = false;
			GENVILLAIN_REQ genVillainReq = new GENVILLAIN_REQ();
			genVillainReq.GEN_VILLAIN_INFO = new GEN_VILLAIN_INFO[villainCount];
			for (int loop = 0; loop < villainCount; loop++) {
				genVillainReq.GEN_VILLAIN_INFO[loop] = new GEN_VILLAIN_INFO();
				
				int villainChance = Random.Range(0, 100);
				// Every slot is first filled with the first pet whatever the roll; a roll at or
				// above the chance only sets isSecond.
				if (villainChance < villainCreate.VillainPetChance1) {
					// seqno here is only the slot index; it is replaced by the real VILLAIN_INFO
					// sequence number in the second loop.
					genVillainReq.GEN_VILLAIN_INFO[loop].seqno = loop;
					genVillainReq.GEN_VILLAIN_INFO[loop].VillainCD = int.Parse(villainCreate.VillainPet1.linkT_VillainPet.KeyIndex);
				}
				else {
					isSecond = true;
					genVillainReq.GEN_VILLAIN_INFO[loop].seqno = loop;
					genVillainReq.GEN_VILLAIN_INFO[loop].VillainCD = int.Parse(villainCreate.VillainPet1.linkT_VillainPet.KeyIndex);
				}
			}
			
			// At most one slot, the last, becomes the second pet. With 3 villains and rolls below,
			// above, below the chance, the slots end as first, first, second.
			if (isSecond) {
				genVillainReq.GEN_VILLAIN_INFO[villainCount - 1].seqno = villainCount - 1;
				genVillainReq.GEN_VILLAIN_INFO[villainCount - 1].VillainCD = int.Parse(villainCreate.VillainPet2.linkT_VillainPet.KeyIndex);
			}
			
			for (int loop = 0; loop < villainCount; loop++) {
				// VillainCD goes back to a string key for the lookup, so KeyIndex values must
				// parse as ints or the int.Parse calls above throw FormatException.
				T_VillainPet villain = DB.instance.GetT_VillainPet(genVillainReq.GEN_VILLAIN_INFO[loop].VillainCD.ToString());
				VILLAIN_INFO villainClass = new VILLAIN_INFO(villain);
				genVillainReq.GEN_VILLAIN_INFO[loop].seqno = villainClass.seqno;
				
				// 친구농장에서 생성시 타이머 5초 추가
				MyPlayerInfo.AddVillain(villainClass, 5);
				
				// The spawn flag passed here is false, while the spawn outside the friend scene
				// passes true.
				Villain v = SceneManager.instance.villainManager.CreateVillain(villainClass.seqno, false);
				v.ChangeIcon(CharacterIconStatus.VILLAIN);
			}
			
			return genVillainReq;
		}
	}
	
	/// <summary>
	/// Weighted pick over the creation table. The first enumerated row is always eligible; later
	/// rows are eligible only when their QuestIndex quest is complete. With eligible weights 50 and
	/// 30 the total is 80; rolls 0..49 pick the first and 50..79 the second. If no break happens
	/// (for example, all weights zero make the roll 0), the last eligible row is returned. The
	/// result is null only when the table is empty.
	/// </summary>
	private T_VillainCreate GetVillainCreate()
	{
		int totalWeight = 0;
		List<string> firstWeight = new List<string> ();
		// The enumerator is advanced by hand exactly Count times, so loop and enumerator stay in
		// step.
		Dictionary<string, T_VillainCreate>.Enumerator enumerator = DB.instance.T_VillainCreateDictionary.GetEnumerator();
		for (int loop = 0; loop < DB.instance.T_VillainCreateDictionary.Count; loop++) {
			enumerator.MoveNext();
			
			T_VillainCreate villainCreate = enumerator.Current.Value;
			if (loop == 0 || MyPlayerInfo.IsCompleteQuest(villainCreate.QuestIndex)) {
				totalWeight += villainCreate.CreateWeight;
				firstWeight.Add(villainCreate.KeyIndex);
			}
		}

		int chance = Random.Range(0, totalWeight);
		int weight = 0;
		T_VillainCreate villainCreate2 = null;
		for (int loop = 0; loop < firstWeight.Count; loop++) {
			villainCreate2 = DB.instance.GetT_VillainCreate(firstWeight[loop]);
			weight += villainCreate2.CreateWeight;

			if (chance < weight)
				break;
		}		

		// The null case is reported only in development builds; the caller still receives null.
		if (villainCreate2 == null && BuildVersion.ISVERSION(BUILD_LOG.DEVELOPMENT)) {
			Debug.Log ("ALRARO:DEV ==================== villainCreate is null");
		}
		
		return villainCreate2;
	}

	/// <summary>
	/// The HP is read as already set on villainInfo; this method does not change it. Friend-scene
	/// rewards use the fields ending in 2, and other scenes use those ending in 1.
	/// </summary>
	public void VillainPetHit(int villainPetSeqNo, Vector3 position)
	{
		VILLAIN_INFO villainInfo = MyPlayerInfo.GetVillain(villainPetSeqNo);
		T_VillainPet villainPet = DB.instance.GetT_VillainPet(villainInfo.VillainCD);
		
		int dropCoin, dropExp;
		T_Item dropItem = null;
		bool dropItemOn = false;
		if (SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE)
		{
			// HP above zero means the villain was only hit, giving the normal reward. Zero or
			// below means it was defeated, giving the unique reward and a possible item.
			if (villainInfo.VillainHP > 0) {
				dropCoin = villainPet.NormalRewardCoin2;
				dropExp = villainPet.NormalRewardExp2;
			}
			else {
                // 친구농장에서도 레이드 개방 시키기	 
                if (MyPlayerInfo.playerInfo.lvl >= DataEnum.GetInt(T_GAMEINTDATA.RAID_OPEN_LEVEL))
                {
                    // Defeating a villain in the friend scene grants one raid currency once the
                    // player reaches the raid level.
                    MyPlayerInfo.UpdateMoney((int)MONEY_TYPE.RAID, 1);
                    MainUIScript_NGUI.instance.InfoBtnEffect(MainUIScript_NGUI.INFO_BUTTON.RAID);
                }

				dropCoin = villainPet.UniqueRewardCoin2;
				dropExp = villainPet.UniqueRewardExp2;
				dropItem = villainPet.UniqueRewardItem2.linkT_Item;
				dropItemOn = Random.Range(0, 100) < villainPet.UniqueRewardItem2Probability;
                
                // 친구농장일 경우 보스펫 잡을경우 보물상자 드랍
                if (NetworkManager.instance.bOnline && villainPet.Type == 2 &&
                    MyPlayerInfo.EndCollTime(2))
                {
                    int chance = Random.Range(0, 100);
                    if (chance < 50)
                    {
                        T_Item itemInfo = GetBossDropItem();
                        if (itemInfo != null)
                        {
                            // Count update, drop display and cooldown reset happen only if the
                            // item fit into inventory 2.
                            if (MyPlayerInfo.AddInventoryItem(2, itemInfo, 1))
                            {
                                MyPlayerInfo.UpdateInventoryItemCnt(2, itemInfo, 1);
                                WorldUIScript.instance.AddDropQueue(WorldUIScript.WORLDUI_TYPE.WT_ITEM, itemInfo, position);

                                NetworkManager.instance.UpdateCollTime(2);        
                            }
                        }
                    }
                }
			}
		}
		else {
			if (villainInfo.VillainHP > 0) {
				dropCoin = villainPet.NormalRewardCoin1;
				dropExp = villainPet.NormalRewardExp1;
			}
			else {
				dropCoin = villainPet.UniqueRewardCoin1;
				dropExp = villainPet.UniqueRewardExp1;
				dropItem = villainPet.UniqueRewardItem1.linkT_Item;
				dropItemOn = Random.Range(0, 100) < villainPet.UniqueRewardItem1Probability;
			}
		}
		
		// Zero or negative amounts are skipped, so normal hits with no configured coin or
		// experience show nothing.
		if (dropCoin > 0) {
			WorldUIScript.instance.AddDropQueue(WorldUIScript.WORLDUI_TYPE.WT_GAMEMONEY, dropCoin, position);
			MyPlayerInfo.UpdateMoney((int)MONEY_TYPE.GAME_MONEY, dropCoin);
		}
		
		if (dropExp > 0) {
			WorldUIScript.instance.AddDropQueue(WorldUIScript.WORLDUI_TYPE.WT_EXP, dropExp, position);
			
			MyPlayerInfo.AddEXP(dropExp);
		}
		
		// dropItem is set only on the defeat path, so the friendly point below is granted only on
		// defeats. It is granted even when the item roll fails or the inventory is full.
		if (dropItem != null) {
			if (dropItemOn) {
				if (MyPlayerInfo.AddInventoryItem(2, dropItem, 1))
				{
					MyPlayerInfo.UpdateInventoryItemCnt(2, dropItem, 1);
					WorldUIScript.instance.AddDropQueue(WorldUIScript.WORLDUI_TYPE.WT_ITEM, dropItem, position);

                    if (SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE && dropItem.Type == 6)
                    {
                        MainUIScript_NGUI.instance.CheckQuestProgress(21);
                    }
				}
				else {
					// When inventory is full, the popup depends on the item's category; categories
					// other than 0 and 1 show nothing.
					if (dropItem.InvenCategory == 0) {
						PopupManager.instance.ShowPopup(POPUP.TYPE4);
					}
					else if (dropItem.InvenCategory == 1) {
						PopupManager.instance.ShowPopup(POPUP.TYPE5);
					}
				}
			}
			
			// Friendly points stop at MAX_LOVELY_POINT; at or above it, no point and no drop icon
			// are given.
			if (MyPlayerInfo.playerInfo.frindlyPoint < MyPlayerInfo.MAX_LOVELY_POINT)
			{
				if (SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE)
				{
					MainUIScript_NGUI.instance.CheckQuestProgress(24);
				}
				
				WorldUIScript.instance.AddDropQueue(WorldUIScript.WORLDUI_TYPE.WT_LOVELY, 1, position);
				MyPlayerInfo.UpdateMoney((int)MONEY_TYPE.FRIENDLY_POINT, 1);
			}
		}
		
		// Removal runs after all rewards, so the lookups above still find the villain. In the
		// friend scene the server is told about the hunt before the local removal.
		if (villainInfo.VillainHP <= 0)
		{
			// 친구농장에서 없어지면 메일 송신
			if (SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE) {
				NetworkManager.instance.GetVillainHunt(villainInfo.seqno);
			}

			DeleteVillain(villainInfo);
		}
	}
	
	private void DeleteVillain(VILLAIN_INFO villainInfo)
	{
		MyPlayerInfo.RemoveVillain(villainInfo.seqno);
	}


    /// <summary>
    /// Builds half-open [start, end) ranges in config order. Chances of 70 and 30 give [0,70) and
    /// [70,100); a roll of 75 selects the second key. If both chances are zero the roll is 0 and
    /// neither range holds it, so null is returned.
    /// </summary>
    T_Item GetBossDropItem()
    {
        T_Item itemInfo = DB.instance.GetT_Item("85000");
        T_Item itemInfo2 = DB.instance.GetT_Item("85001");

        int totalWeight = 0;
        Dictionary<string, List<int>> chanceInfo = new Dictionary<string, List<int>>();

        List<int> chance1 = new List<int>();
        chance1.Add(totalWeight);
        chance1.Add(totalWeight + DataEnum.GetInt(T_GAMEINTDATA.ITEM_DROP_CHANCE_85000));
        chanceInfo.Add(itemInfo.KeyIndex, chance1);
        totalWeight += DataEnum.GetInt(T_GAMEINTDATA.ITEM_DROP_CHANCE_85000);

        List<int> chance2 = new List<int>();
        chance2.Add(totalWeight);
        chance2.Add(totalWeight + DataEnum.GetInt(T_GAMEINTDATA.ITEM_DROP_CHANCE_85001));
        chanceInfo.Add(itemInfo2.KeyIndex, chance2);
        totalWeight += DataEnum.GetInt(T_GAMEINTDATA.ITEM_DROP_CHANCE_85001);

        int chance = Random.Range(0, totalWeight);

        Dictionary<string, List<int>>.Enumerator enumerator = chanceInfo.GetEnumerator();

        for (int i = 0; i < chanceInfo.Count; ++i)
        {            
            enumerator.MoveNext();

            List<int> curChance = enumerator.Current.Value;                                
            if (curChance[0] <= chance && curChance[1] > chance)
            {
                return DB.instance.GetT_Item(enumerator.Current.Key);                
            }            
        }

        return null;        
    }
}
