/// <summary>
/// T_Adventure
/// </summary>
public class T_Adventure
{
	// Column
	public string KeyIndex;    // 주키
	public T_ObjectLink Object_Ref;    // 탐험 건물
	public int AdventureTime;    // 탐험시간(분)
	public int PetExp;    // 펫 경험치
	public int RewardType1;    // 보상종류(1:아이템, 2:아이템그룹, 3:게임머니, 4:경험치)
	public int RewardKey1;    // 보상키
	public int RewardCount1;    // 보상개수
	public int RewardType2;    // 보상종류
	public int RewardKey2;    // 보상키
	public int RewardCount2;    // 보상개수
	public int RewardType3;    // 보상종류
	public int RewardKey3;    // 보상키
	public int RewardCount3;    // 보상개수
	public int RewardType4;    // 보상종류
	public int RewardKey4;    // 보상키
	public int RewardCount4;    // 보상개수
	public int RewardChance4;    // 보상4 확률(1~100)

	public T_Adventure(string line)
	{
		line = line.Trim();
		string[] lines = line.Split(',');

		KeyIndex = lines[0];
		Object_Ref.key = lines[1];
		AdventureTime = DB.instance.ConvertToInt32(lines[2]);
		PetExp = DB.instance.ConvertToInt32(lines[3]);
		RewardType1 = DB.instance.ConvertToInt32(lines[4]);
		RewardKey1 = DB.instance.ConvertToInt32(lines[5]);
		RewardCount1 = DB.instance.ConvertToInt32(lines[6]);
		RewardType2 = DB.instance.ConvertToInt32(lines[7]);
		RewardKey2 = DB.instance.ConvertToInt32(lines[8]);
		RewardCount2 = DB.instance.ConvertToInt32(lines[9]);
		RewardType3 = DB.instance.ConvertToInt32(lines[10]);
		RewardKey3 = DB.instance.ConvertToInt32(lines[11]);
		RewardCount3 = DB.instance.ConvertToInt32(lines[12]);
		RewardType4 = DB.instance.ConvertToInt32(lines[13]);
		RewardKey4 = DB.instance.ConvertToInt32(lines[14]);
		RewardCount4 = DB.instance.ConvertToInt32(lines[15]);
		RewardChance4 = DB.instance.ConvertToInt32(lines[16]);
	}

	public void SetTableLink()
	{
		Object_Ref.linkT_Object = DB.instance.GetT_Object(Object_Ref.key);
	}
}

/// <summary>
/// T_BackGround
/// </summary>
public class T_BackGround
{
	// Column
	public string KeyIndex;    // 주키
	public int XIndex;    // X위치
	public int YIndex;    // Y위치
	public int XMaxIndex;    // X최대(0:한장)
	public int YMaxIndex;    // Y최대

	public T_BackGround(string line)
	{
		line = line.Trim();
		string[] lines = line.Split(',');

		KeyIndex = lines[0];
		XIndex = DB.instance.ConvertToInt32(lines[1]);
		YIndex = DB.instance.ConvertToInt32(lines[2]);
		XMaxIndex = DB.instance.ConvertToInt32(lines[3]);
		YMaxIndex = DB.instance.ConvertToInt32(lines[4]);
	}

	public void SetTableLink()
	{
	}
}

/// <summary>
/// T_CheerUp
/// </summary>
public class T_CheerUp
{
}

/// <summary>
/// T_Cooperation
/// </summary>
public class T_Cooperation
{
	// Column
	public string KeyIndex;    // 주키
	public string Period;    // 기간(스트링키)
	public int Point;    // 목표 포인트
	public int PriceType;    // 개설 가격타입
	public int Price;    // 개설 가격
	public int JoinPriceType;    // 참가 가격타입
	public int JoinPrice;    // 참가 가격
	public int ProTime;    // 진행시간(분)
	public int ProObjectKind;    // 생산물 종류(1:건물, 2:아이템)
	public int ProObjectKey;    // 생산물 키
	public int ProObjectCount;    // 생산물 개수
	public int JoinRewardType;    // 참가 보상종류
	public int JoinRewardKey;    // 참가 보상키
	public int JoinRewardCount;    // 참가 보상개수
	public int AddRewardType;    // 추가 보상종류
	public int AddRewardKey;    // 추가 보상키
	public int AddRewardPriceType;    // 추가 보상 가격타입
	public int AddRewardPrice;    // 추가 보상 가격
	public int FailedToSuccess;    // 실패시 성공 전환 가격

	public T_Cooperation(string line)
	{
		line = line.Trim();
		string[] lines = line.Split(',');

		KeyIndex = lines[0];
		Period = lines[1];
		Point = DB.instance.ConvertToInt32(lines[2]);
		PriceType = DB.instance.ConvertToInt32(lines[3]);
		Price = DB.instance.ConvertToInt32(lines[4]);
		JoinPriceType = DB.instance.ConvertToInt32(lines[5]);
		JoinPrice = DB.instance.ConvertToInt32(lines[6]);
		ProTime = DB.instance.ConvertToInt32(lines[7]);
		ProObjectKind = DB.instance.ConvertToInt32(lines[8]);
		ProObjectKey = DB.instance.ConvertToInt32(lines[9]);
		ProObjectCount = DB.instance.ConvertToInt32(lines[10]);
		JoinRewardType = DB.instance.ConvertToInt32(lines[11]);
		JoinRewardKey = DB.instance.ConvertToInt32(lines[12]);
		JoinRewardCount = DB.instance.ConvertToInt32(lines[13]);
		AddRewardType = DB.instance.ConvertToInt32(lines[14]);
		AddRewardKey = DB.instance.ConvertToInt32(lines[15]);
		AddRewardPriceType = DB.instance.ConvertToInt32(lines[16]);
		AddRewardPrice = DB.instance.ConvertToInt32(lines[17]);
		FailedToSuccess = DB.instance.ConvertToInt32(lines[18]);
	}

	public void SetTableLink()
	{
	}
}

/// <summary>
/// T_EggHatch
/// </summary>
public class T_EggHatch
{
	// Column
	public string KeyIndex;    // 주키
	public int EggGroup;    // 알 아이템 키
	public string Group;    // 그룹
	public int GroupChance;    // 그룹 확률
	public int Chance;    // 그룹내 확률
	public T_PetLink Pet;    // 부화 펫
	public int PetMinLevel;    // 최소 레벨
	public int PetMaxLevel;    // 최대 레벨

	public T_EggHatch(string line)
	{
		line = line.Trim();
		string[] lines = line.Split(',');

		KeyIndex = lines[0];
		EggGroup = DB.instance.ConvertToInt32(lines[1]);
		Group = lines[2];
		GroupChance = DB.instance.ConvertToInt32(lines[3]);
		Chance = DB.instance.ConvertToInt32(lines[4]);
		Pet.key = lines[5];
		PetMinLevel = DB.instance.ConvertToInt32(lines[6]);
		PetMaxLevel = DB.instance.ConvertToInt32(lines[7]);
	}

	public void SetTableLink()
	{
		Pet.linkT_Pet = DB.instance.GetT_Pet(Pet.key);
	}
}

/// <summary>
/// T_EventAnimation
/// </summary>
public class T_EventAnimation
{
	// Column
	public string KeyIndex;    // 주키
	public string NickAnimation;    // 애니메이션 별칭
	public string AnimationName;    // 애니메이션 클립 이름
	public string Next_NickAnimation;    // 다음 애니메이션 별칭
	public string SoundEventFileName;    // 사운드
	public float SoundEventStartTime;    // 사운드 시작시간
	public string EffectEventFileName1;    // 이펙트1
	public float EffectEventStartTime1;    // 이펙트1 시작시간
	public float EffectEvent_X1;    // 이펙트1 X
	public float EffectEvent_Y1;    // 이펙트1 Y
	public float EffectEvent_Z1;    // 이펙트1 Z
	public int EffectEvent1_Attach;    // 이펙트1 부착(1:부착)
	public string EffectEventFileName2;    // 이펙트2
	public float EffectEventStartTime2;    // 이펙트2 시작시간
	public float EffectEvent_X2;    // 이펙트2 X
	public float EffectEvent_Y2;    // 이펙트2 Y
	public float EffectEvent_Z2;    // 이펙트2 Z

	public T_EventAnimation(string line)
	{
		line = line.Trim();
		string[] lines = line.Split(',');

		KeyIndex = lines[0];
		NickAnimation = lines[1];
		AnimationName = lines[2];
		Next_NickAnimation = lines[3];
		SoundEventFileName = lines[4];
		SoundEventStartTime = DB.instance.ConvertToSingle(lines[5]);
		EffectEventFileName1 = lines[6];
		EffectEventStartTime1 = DB.instance.ConvertToSingle(lines[7]);
		EffectEvent_X1 = DB.instance.ConvertToSingle(lines[8]);
		EffectEvent_Y1 = DB.instance.ConvertToSingle(lines[9]);
		EffectEvent_Z1 = DB.instance.ConvertToSingle(lines[10]);
		EffectEvent1_Attach = DB.instance.ConvertToInt32(lines[11]);
		EffectEventFileName2 = lines[12];
		EffectEventStartTime2 = DB.instance.ConvertToSingle(lines[13]);
		EffectEvent_X2 = DB.instance.ConvertToSingle(lines[14]);
		EffectEvent_Y2 = DB.instance.ConvertToSingle(lines[15]);
		EffectEvent_Z2 = DB.instance.ConvertToSingle(lines[16]);
	}

	public void SetTableLink()
	{
	}
}

/// <summary>
/// T_Exp
/// </summary>
public class T_Exp
{
	// Column
	public string KeyIndex;    // 주키

	public T_Exp(string line)
	{
		line = line.Trim();
		string[] lines = line.Split(',');

		KeyIndex = lines[0];
	}

	public void SetTableLink()
	{
	}
}

/// <summary>
/// T_GiftBox
/// </summary>
public class T_GiftBox
{
	// Column
	public string KeyIndex;    // 주키
	public int Group;    // 펫 그룹
	public int Grade;    // 펫 등급
	public T_ItemLink Item;    // 선물 아이템

	public T_GiftBox(string line)
	{
		line = line.Trim();
		string[] lines = line.Split(',');

		KeyIndex = lines[0];
		Group = DB.instance.ConvertToInt32(lines[1]);
		Grade = DB.instance.ConvertToInt32(lines[2]);
		Item.key = lines[3];
	}

	public void SetTableLink()
	{
		Item.linkT_Item = DB.instance.GetT_Item(Item.key);
	}
}

/// <summary>
/// T_Item
/// </summary>
public class T_Item
{
	// Column
	public string KeyIndex;    // 주키
	public string DisplayName;    // 이름(스트링키)
	public string Description;    // 설명(스트링키)
	public string Icon;    // 아이콘
	public int Type;    // 아이템 종류(ITEM_TYPE)
	public int InvenCategory;    // 인벤 종류(0:인벤, 1:주머니)
	public int StackSize;    // 최대 겹침
	public int PriceType;    // 가격타입
	public int BuyPrice;    // 구매가격
	public int Sale;    // 할인율(%)
	public int SellPrice;    // 판매가격
	public int ReqLevel;    // 요구레벨
	public T_QuestLink ReqQuest;    // 필요 퀘스트
	public int PetExp;    // 펫 경험치
	public int EggPieceMixCount;    // 알 조각 합성 개수
	public T_ItemLink Egg;    // 합성되는 알
	public int HatchCashPrice;    // 부화 캐시 가격
	public int HatchLovelyPrice;    // 부화 하트 가격
	public T_SkillLink Skill;    // 사용 스킬

	public T_Item(string line)
	{
		line = line.Trim();
		string[] lines = line.Split(',');

		KeyIndex = lines[0];
		DisplayName = lines[1];
		Description = lines[2];
		Icon = lines[3];
		Type = DB.instance.ConvertToInt32(lines[4]);
		InvenCategory = DB.instance.ConvertToInt32(lines[5]);
		StackSize = DB.instance.ConvertToInt32(lines[6]);
		PriceType = DB.instance.ConvertToInt32(lines[7]);
		BuyPrice = DB.instance.ConvertToInt32(lines[8]);
		Sale = DB.instance.ConvertToInt32(lines[9]);
		SellPrice = DB.instance.ConvertToInt32(lines[10]);
		ReqLevel = DB.instance.ConvertToInt32(lines[11]);
		ReqQuest.key = lines[12];
		PetExp = DB.instance.ConvertToInt32(lines[13]);
		EggPieceMixCount = DB.instance.ConvertToInt32(lines[14]);
		Egg.key = lines[15];
		HatchCashPrice = DB.instance.ConvertToInt32(lines[16]);
		HatchLovelyPrice = DB.instance.ConvertToInt32(lines[17]);
		Skill.key = lines[18];
	}

	public void SetTableLink()
	{
		ReqQuest.linkT_Quest = DB.instance.GetT_Quest(ReqQuest.key);
		Egg.linkT_Item = DB.instance.GetT_Item(Egg.key);
		Skill.linkT_Skill = DB.instance.GetT_Skill(Skill.key);
	}
}

/// <summary>
/// T_ItemGroup
/// </summary>
public class T_ItemGroup
{
	// Column
	public string KeyIndex;    // 주키
	public int Exp;    // 경험치
	public int PriceType;    // 보상 머니타입
	public int Price;    // 보상 머니
	public int MaxItemCount;    // 뽑는 아이템 수
	public int MaximumChance;    // 전체 확률
	public T_ItemLink Item1;    // 아이템1
	public int ItemChance1;    // 아이템1 확률
	public int ItemCount1;    // 아이템1 개수
	public T_ItemLink Item2;    // 아이템2
	public int ItemChance2;    // 아이템2 확률
	public int ItemCount2;    // 아이템2 개수
	public T_ItemLink Item3;    // 아이템3
	public int ItemChance3;    // 아이템3 확률
	public int ItemCount3;    // 아이템3 개수
	public T_ItemLink Item4;    // 아이템4
	public int ItemChance4;    // 아이템4 확률
	public int ItemCount4;    // 아이템4 개수
	public T_ItemLink Item5;    // 아이템5
	public int ItemChance5;    // 아이템5 확률
	public int ItemCount5;    // 아이템5 개수
	public T_ItemLink Item6;    // 아이템6
	public int ItemChance6;    // 아이템6 확률
	public int ItemCount6;    // 아이템6 개수
	public T_ItemLink Item7;    // 아이템7
	public int ItemChance7;    // 아이템7 확률
	public int ItemCount7;    // 아이템7 개수
	public T_ItemLink Item8;    // 아이템8
	public int ItemChance8;    // 아이템8 확률
	public int ItemCount8;    // 아이템8 개수
	public T_ItemLink Item9;    // 아이템9
	public int ItemChance9;    // 아이템9 확률
	public int ItemCount9;    // 아이템9 개수
	public T_ItemLink Item10;    // 아이템10
	public int ItemChance10;    // 아이템10 확률
	public int ItemCount10;    // 아이템10 개수

	public T_ItemGroup(string line)
	{
		line = line.Trim();
		string[] lines = line.Split(',');

		KeyIndex = lines[0];
		Exp = DB.instance.ConvertToInt32(lines[1]);
		PriceType = DB.instance.ConvertToInt32(lines[2]);
		Price = DB.instance.ConvertToInt32(lines[3]);
		MaxItemCount = DB.instance.ConvertToInt32(lines[4]);
		MaximumChance = DB.instance.ConvertToInt32(lines[5]);
		Item1.key = lines[6];
		ItemChance1 = DB.instance.ConvertToInt32(lines[7]);
		ItemCount1 = DB.instance.ConvertToInt32(lines[8]);
		Item2.key = lines[9];
		ItemChance2 = DB.instance.ConvertToInt32(lines[10]);
		ItemCount2 = DB.instance.ConvertToInt32(lines[11]);
		Item3.key = lines[12];
		ItemChance3 = DB.instance.ConvertToInt32(lines[13]);
		ItemCount3 = DB.instance.ConvertToInt32(lines[14]);
		Item4.key = lines[15];
		ItemChance4 = DB.instance.ConvertToInt32(lines[16]);
		ItemCount4 = DB.instance.ConvertToInt32(lines[17]);
		Item5.key = lines[18];
		ItemChance5 = DB.instance.ConvertToInt32(lines[19]);
		ItemCount5 = DB.instance.ConvertToInt32(lines[20]);
		Item6.key = lines[21];
		ItemChance6 = DB.instance.ConvertToInt32(lines[22]);
		ItemCount6 = DB.instance.ConvertToInt32(lines[23]);
		Item7.key = lines[24];
		ItemChance7 = DB.instance.ConvertToInt32(lines[25]);
		ItemCount7 = DB.instance.ConvertToInt32(lines[26]);
		Item8.key = lines[27];
		ItemChance8 = DB.instance.ConvertToInt32(lines[28]);
		ItemCount8 = DB.instance.ConvertToInt32(lines[29]);
		Item9.key = lines[30];
		ItemChance9 = DB.instance.ConvertToInt32(lines[31]);
		ItemCount9 = DB.instance.ConvertToInt32(lines[32]);
		Item10.key = lines[33];
		ItemChance10 = DB.instance.ConvertToInt32(lines[34]);
		ItemCount10 = DB.instance.ConvertToInt32(lines[35]);
	}

	public void SetTableLink()
	{
		Item1.linkT_Item = DB.instance.GetT_Item(Item1.key);
		Item2.linkT_Item = DB.instance.GetT_Item(Item2.key);
		Item3.linkT_Item = DB.instance.GetT_Item(Item3.key);
		Item4.linkT_Item = DB.instance.GetT_Item(Item4.key);
		Item5.linkT_Item = DB.instance.GetT_Item(Item5.key);
		Item6.linkT_Item = DB.instance.GetT_Item(Item6.key);
		Item7.linkT_Item = DB.instance.GetT_Item(Item7.key);
		Item8.linkT_Item = DB.instance.GetT_Item(Item8.key);
		Item9.linkT_Item = DB.instance.GetT_Item(Item9.key);
		Item10.linkT_Item = DB.instance.GetT_Item(Item10.key);
	}
}

/// <summary>
/// T_ItemGroupEx
/// </summary>
public class T_ItemGroupEx
{
	// Column
	public string KeyIndex;    // 주키
	public int RewardType1;    // 보상1 종류(ITEM_GROUPEX_TYPE)
	public int RewardCode1;    // 보상1 키
	public float RewardChance1;    // 보상1 확률
	public int RewardCount1;    // 보상1 개수
	public int RewardType2;    // 보상2 종류(ITEM_GROUPEX_TYPE)
	public int RewardCode2;    // 보상2 키
	public float RewardChance2;    // 보상2 확률
	public int RewardCount2;    // 보상2 개수
	public int RewardType3;    // 보상3 종류(ITEM_GROUPEX_TYPE)
	public int RewardCode3;    // 보상3 키
	public float RewardChance3;    // 보상3 확률
	public int RewardCount3;    // 보상3 개수
	public int RewardType4;    // 보상4 종류(ITEM_GROUPEX_TYPE)
	public int RewardCode4;    // 보상4 키
	public float RewardChance4;    // 보상4 확률
	public int RewardCount4;    // 보상4 개수
	public int RewardType5;    // 보상5 종류(ITEM_GROUPEX_TYPE)
	public int RewardCode5;    // 보상5 키
	public float RewardChance5;    // 보상5 확률
	public int RewardCount5;    // 보상5 개수
	public int RewardType6;    // 보상6 종류(ITEM_GROUPEX_TYPE)
	public int RewardCode6;    // 보상6 키
	public float RewardChance6;    // 보상6 확률
	public int RewardCount6;    // 보상6 개수
	public int RewardType7;    // 보상7 종류(ITEM_GROUPEX_TYPE)
	public int RewardCode7;    // 보상7 키
	public float RewardChance7;    // 보상7 확률
	public int RewardCount7;    // 보상7 개수
	public int RewardType8;    // 보상8 종류(ITEM_GROUPEX_TYPE)
	public int RewardCode8;    // 보상8 키
	public float RewardChance8;    // 보상8 확률
	public int RewardCount8;    // 보상8 개수
	public int RewardType9;    // 보상9 종류(ITEM_GROUPEX_TYPE)
	public int RewardCode9;    // 보상9 키
	public float RewardChance9;    // 보상9 확률
	public int RewardCount9;    // 보상9 개수
	public int RewardType10;    // 보상10 종류(ITEM_GROUPEX_TYPE)
	public int RewardCode10;    // 보상10 키
	public float RewardChance10;    // 보상10 확률
	public int RewardCount10;    // 보상10 개수

	public T_ItemGroupEx(string line)
	{
		line = line.Trim();
		string[] lines = line.Split(',');

		KeyIndex = lines[0];
		RewardType1 = DB.instance.ConvertToInt32(lines[1]);
		RewardCode1 = DB.instance.ConvertToInt32(lines[2]);
		RewardChance1 = DB.instance.ConvertToSingle(lines[3]);
		RewardCount1 = DB.instance.ConvertToInt32(lines[4]);
		RewardType2 = DB.instance.ConvertToInt32(lines[5]);
		RewardCode2 = DB.instance.ConvertToInt32(lines[6]);
		RewardChance2 = DB.instance.ConvertToSingle(lines[7]);
		RewardCount2 = DB.instance.ConvertToInt32(lines[8]);
		RewardType3 = DB.instance.ConvertToInt32(lines[9]);
		RewardCode3 = DB.instance.ConvertToInt32(lines[10]);
		RewardChance3 = DB.instance.ConvertToSingle(lines[11]);
		RewardCount3 = DB.instance.ConvertToInt32(lines[12]);
		RewardType4 = DB.instance.ConvertToInt32(lines[13]);
		RewardCode4 = DB.instance.ConvertToInt32(lines[14]);
		RewardChance4 = DB.instance.ConvertToSingle(lines[15]);
		RewardCount4 = DB.instance.ConvertToInt32(lines[16]);
		RewardType5 = DB.instance.ConvertToInt32(lines[17]);
		RewardCode5 = DB.instance.ConvertToInt32(lines[18]);
		RewardChance5 = DB.instance.ConvertToSingle(lines[19]);
		RewardCount5 = DB.instance.ConvertToInt32(lines[20]);
		RewardType6 = DB.instance.ConvertToInt32(lines[21]);
		RewardCode6 = DB.instance.ConvertToInt32(lines[22]);
		RewardChance6 = DB.instance.ConvertToSingle(lines[23]);
		RewardCount6 = DB.instance.ConvertToInt32(lines[24]);
		RewardType7 = DB.instance.ConvertToInt32(lines[25]);
		RewardCode7 = DB.instance.ConvertToInt32(lines[26]);
		RewardChance7 = DB.instance.ConvertToSingle(lines[27]);
		RewardCount7 = DB.instance.ConvertToInt32(lines[28]);
		RewardType8 = DB.instance.ConvertToInt32(lines[29]);
		RewardCode8 = DB.instance.ConvertToInt32(lines[30]);
		RewardChance8 = DB.instance.ConvertToSingle(lines[31]);
		RewardCount8 = DB.instance.ConvertToInt32(lines[32]);
		RewardType9 = DB.instance.ConvertToInt32(lines[33]);
		RewardCode9 = DB.instance.ConvertToInt32(lines[34]);
		RewardChance9 = DB.instance.ConvertToSingle(lines[35]);
		RewardCount9 = DB.instance.ConvertToInt32(lines[36]);
		RewardType10 = DB.instance.ConvertToInt32(lines[37]);
		RewardCode10 = DB.instance.ConvertToInt32(lines[38]);
		RewardChance10 = DB.instance.ConvertToSingle(lines[39]);
		RewardCount10 = DB.instance.ConvertToInt32(lines[40]);
	}

	public void SetTableLink()
	{
	}
}

/// <summary>
/// T_LandMarkLevelInfo
/// </summary>
public class T_LandMarkLevelInfo
{
	// Column
	public string KeyIndex;    // 주키(랜드마크 레벨)
	public int MaxHappyPoint;    // 최대 행복포인트
	public int FarmCount;    // 밭 최대 개수(COMMON.countingObj)

	public T_LandMarkLevelInfo(string line)
	{
		line = line.Trim();
		string[] lines = line.Split(',');

		KeyIndex = lines[0];
		MaxHappyPoint = DB.instance.ConvertToInt32(lines[1]);
		FarmCount = DB.instance.ConvertToInt32(lines[2]);
	}

	public void SetTableLink()
	{
	}
}

/// <summary>
/// T_Levelup
/// </summary>
public class T_Levelup
{
	// Column
	public string KeyIndex;    // 주키(플레이어 레벨)
	public int GameMoney;    // 보상 게임머니
	public int CashMoney;    // 보상 캐시
	public T_ItemLink Item;    // 보상 아이템

	public T_Levelup(string line)
	{
		line = line.Trim();
		string[] lines = line.Split(',');

		KeyIndex = lines[0];
		GameMoney = DB.instance.ConvertToInt32(lines[1]);
		CashMoney = DB.instance.ConvertToInt32(lines[2]);
		Item.key = lines[3];
	}

	public void SetTableLink()
	{
		Item.linkT_Item = DB.instance.GetT_Item(Item.key);
	}
}

/// <summary>
/// T_MagicBag
/// </summary>
public class T_MagicBag
{
	// Column
	public string KeyIndex;    // 주키
	public string DisplayName;    // 이름(스트링키)
	public string Desc;    // 설명(스트링키)
	public int Category;    // 메뉴 종류(MAGICBAG_CATEGORY)
	public int MinLevel;    // 요구레벨

	public T_MagicBag(string line)
	{
		line = line.Trim();
		string[] lines = line.Split(',');

		KeyIndex = lines[0];
		DisplayName = lines[1];
		Desc = lines[2];
		Category = DB.instance.ConvertToInt32(lines[3]);
		MinLevel = DB.instance.ConvertToInt32(lines[4]);
	}

	public void SetTableLink()
	{
	}
}

/// <summary>
/// T_Market
/// </summary>
public class T_Market
{
	// Column
	public string KeyIndex;    // 주키
	public int Category;    // 카테고리(6:선물)
	public int CashType;    // 마켓(0:전체)
	public int Type;    // 상품 종류
	public string Key;    // 상품 키
	public int Tag;    // 태그(0:없음, 1:New, 2:Event, 3:Limit, 4:Hot)

	public T_Market(string line)
	{
		line = line.Trim();
		string[] lines = line.Split(',');

		KeyIndex = lines[0];
		Category = DB.instance.ConvertToInt32(lines[1]);
		CashType = DB.instance.ConvertToInt32(lines[2]);
		Type = DB.instance.ConvertToInt32(lines[3]);
		Key = lines[4];
		Tag = DB.instance.ConvertToInt32(lines[5]);
	}

	public void SetTableLink()
	{
	}
}

/// <summary>
/// T_Mix
/// </summary>
public class T_Mix
{
	// Column
	public string KeyIndex;    // 주키

	public T_Mix(string line)
	{
		line = line.Trim();
		string[] lines = line.Split(',');

		KeyIndex = lines[0];
	}

	public void SetTableLink()
	{
	}
}

/// <summary>
/// T_Object
/// </summary>
public class T_Object
{
	// Column
	public string KeyIndex;    // 주키
	public string DisplayName;    // 이름(스트링키)
	public string Description;    // 설명(스트링키)
	public string Icon;    // 아이콘
	public string Prefab;    // 프리팹
	public int WorldObjectType;    // 건물 종류(WORLD_OBJECT_TYPE)
	public int Layer;    // 레이어(0:바닥, 1:위)
	public int TileSizeX;    // 타일 크기X
	public int TileSizeY;    // 타일 크기Y
	public int NoBuilding;    // 1:건설 불가
	public int NoMoving;    // 1:이동 불가
	public int PriceType;    // 가격타입
	public int BuyPrice;    // 구매가격
	public int Sale;    // 할인율(%)
	public int SellPrice;    // 판매가격
	public int HappyPoint;    // 행복포인트
	public int ReqLevel;    // 요구레벨
	public string TouchSound;    // 터치 사운드

	public T_Object(string line)
	{
		line = line.Trim();
		string[] lines = line.Split(',');

		KeyIndex = lines[0];
		DisplayName = lines[1];
		Description = lines[2];
		Icon = lines[3];
		Prefab = lines[4];
		WorldObjectType = DB.instance.ConvertToInt32(lines[5]);
		Layer = DB.instance.ConvertToInt32(lines[6]);
		TileSizeX = DB.instance.ConvertToInt32(lines[7]);
		TileSizeY = DB.instance.ConvertToInt32(lines[8]);
		NoBuilding = DB.instance.ConvertToInt32(lines[9]);
		NoMoving = DB.instance.ConvertToInt32(lines[10]);
		PriceType = DB.instance.ConvertToInt32(lines[11]);
		BuyPrice = DB.instance.ConvertToInt32(lines[12]);
		Sale = DB.instance.ConvertToInt32(lines[13]);
		SellPrice = DB.instance.ConvertToInt32(lines[14]);
		HappyPoint = DB.instance.ConvertToInt32(lines[15]);
		ReqLevel = DB.instance.ConvertToInt32(lines[16]);
		TouchSound = lines[17];
	}

	public void SetTableLink()
	{
	}
}

/// <summary>
/// T_Pet
/// </summary>
public class T_Pet
{
	// Column
	public string KeyIndex;    // 주키
	public string DisplayName;    // 이름(스트링키)
	public string Icon;    // 아이콘
	public string Prefab;    // 프리팹
	public int Type;    // 펫 종류(PET_TYPE)
	public int Grade;    // 등급(PET_GRADE)
	public int Group;    // 그룹
	public int Job;    // 직업(PET_JOB)
	public int Job_BonusChance;    // 직업 보너스 확률
	public int ProductionIncrease;    // 생산 증가
	public int ProductionIncrease_Job;    // 직업 생산 증가
	public float CheerUpIncreaseTime;    // 응원 단축시간(초)
	public float CheerUpIncreaseTime_Job;    // 직업 응원 단축시간(초)
	public int SpendHappyPoint;    // 소모 행복포인트
	public int GiftTime;    // 선물 시간(분)
	public string PetSound;    // 사운드
	public float RunSpeed;    // 달리는속도
	public int TiredCount;    // 피로 횟수
	public int SellPirce;    // 판매가격
	public T_PetLevelInfoLink LevelInfo;    // 레벨 정보
	public T_PetUpgradeInfoLink UpgradeInfo;    // 진화 정보
	public T_PetAnimationsLink Animations_Ref;    // 애니메이션 목록

	public T_Pet(string line)
	{
		line = line.Trim();
		string[] lines = line.Split(',');

		KeyIndex = lines[0];
		DisplayName = lines[1];
		Icon = lines[2];
		Prefab = lines[3];
		Type = DB.instance.ConvertToInt32(lines[4]);
		Grade = DB.instance.ConvertToInt32(lines[5]);
		Group = DB.instance.ConvertToInt32(lines[6]);
		Job = DB.instance.ConvertToInt32(lines[7]);
		Job_BonusChance = DB.instance.ConvertToInt32(lines[8]);
		ProductionIncrease = DB.instance.ConvertToInt32(lines[9]);
		ProductionIncrease_Job = DB.instance.ConvertToInt32(lines[10]);
		CheerUpIncreaseTime = DB.instance.ConvertToSingle(lines[11]);
		CheerUpIncreaseTime_Job = DB.instance.ConvertToSingle(lines[12]);
		SpendHappyPoint = DB.instance.ConvertToInt32(lines[13]);
		GiftTime = DB.instance.ConvertToInt32(lines[14]);
		PetSound = lines[15];
		RunSpeed = DB.instance.ConvertToSingle(lines[16]);
		TiredCount = DB.instance.ConvertToInt32(lines[17]);
		SellPirce = DB.instance.ConvertToInt32(lines[18]);
		LevelInfo.key = lines[19];
		UpgradeInfo.key = lines[20];
		Animations_Ref.key = lines[21];
	}

	public void SetTableLink()
	{
		LevelInfo.linkT_PetLevelInfo = DB.instance.GetT_PetLevelInfo(LevelInfo.key);
		UpgradeInfo.linkT_PetUpgradeInfo = DB.instance.GetT_PetUpgradeInfo(UpgradeInfo.key);
		Animations_Ref.linkT_PetAnimations = DB.instance.GetT_PetAnimations(Animations_Ref.key);
	}
}

/// <summary>
/// T_PetAnimations
/// </summary>
public class T_PetAnimations
{
	// Column
	public string KeyIndex;    // 주키
	public T_EventAnimationLink Animation_Ref0;    // 애니메이션0
	public T_EventAnimationLink Animation_Ref1;    // 애니메이션1
	public T_EventAnimationLink Animation_Ref2;    // 애니메이션2
	public T_EventAnimationLink Animation_Ref3;    // 애니메이션3
	public T_EventAnimationLink Animation_Ref4;    // 애니메이션4
	public T_EventAnimationLink Animation_Ref5;    // 애니메이션5
	public T_EventAnimationLink Animation_Ref6;    // 애니메이션6
	public T_EventAnimationLink Animation_Ref7;    // 애니메이션7
	public T_EventAnimationLink Animation_Ref8;    // 애니메이션8
	public T_EventAnimationLink Animation_Ref9;    // 애니메이션9
	public T_EventAnimationLink Animation_Ref10;    // 애니메이션10
	public T_EventAnimationLink Animation_Ref11;    // 애니메이션11
	public T_EventAnimationLink Animation_Ref12;    // 애니메이션12
	public T_EventAnimationLink Animation_Ref13;    // 애니메이션13
	public T_EventAnimationLink Animation_Ref14;    // 애니메이션14

	public T_PetAnimations(string line)
	{
		line = line.Trim();
		string[] lines = line.Split(',');

		KeyIndex = lines[0];
		Animation_Ref0.key = lines[1];
		Animation_Ref1.key = lines[2];
		Animation_Ref2.key = lines[3];
		Animation_Ref3.key = lines[4];
		Animation_Ref4.key = lines[5];
		Animation_Ref5.key = lines[6];
		Animation_Ref6.key = lines[7];
		Animation_Ref7.key = lines[8];
		Animation_Ref8.key = lines[9];
		Animation_Ref9.key = lines[10];
		Animation_Ref10.key = lines[11];
		Animation_Ref11.key = lines[12];
		Animation_Ref12.key = lines[13];
		Animation_Ref13.key = lines[14];
		Animation_Ref14.key = lines[15];
	}

	public void SetTableLink()
	{
		Animation_Ref0.linkT_EventAnimation = DB.instance.GetT_EventAnimation(Animation_Ref0.key);
		Animation_Ref1.linkT_EventAnimation = DB.instance.GetT_EventAnimation(Animation_Ref1.key);
		Animation_Ref2.linkT_EventAnimation = DB.instance.GetT_EventAnimation(Animation_Ref2.key);
		Animation_Ref3.linkT_EventAnimation = DB.instance.GetT_EventAnimation(Animation_Ref3.key);
		Animation_Ref4.linkT_EventAnimation = DB.instance.GetT_EventAnimation(Animation_Ref4.key);
		Animation_Ref5.linkT_EventAnimation = DB.instance.GetT_EventAnimation(Animation_Ref5.key);
		Animation_Ref6.linkT_EventAnimation = DB.instance.GetT_EventAnimation(Animation_Ref6.key);
		Animation_Ref7.linkT_EventAnimation = DB.instance.GetT_EventAnimation(Animation_Ref7.key);
		Animation_Ref8.linkT_EventAnimation = DB.instance.GetT_EventAnimation(Animation_Ref8.key);
		Animation_Ref9.linkT_EventAnimation = DB.instance.GetT_EventAnimation(Animation_Ref9.key);
		Animation_Ref10.linkT_EventAnimation = DB.instance.GetT_EventAnimation(Animation_Ref10.key);
		Animation_Ref11.linkT_EventAnimation = DB.instance.GetT_EventAnimation(Animation_Ref11.key);
		Animation_Ref12.linkT_EventAnimation = DB.instance.GetT_EventAnimation(Animation_Ref12.key);
		Animation_Ref13.linkT_EventAnimation = DB.instance.GetT_EventAnimation(Animation_Ref13.key);
		Animation_Ref14.linkT_EventAnimation = DB.instance.GetT_EventAnimation(Animation_Ref14.key);
	}
}

/// <summary>
/// T_PetCollectionReward
/// </summary>
public class T_PetCollectionReward
{
	// Column
	public string KeyIndex;    // 주키(펫 키)
	public int RewardType;    // 보상종류
	public int RewardKey;    // 보상키
	public int RewardCount;    // 보상개수

	public T_PetCollectionReward(string line)
	{
		line = line.Trim();
		string[] lines = line.Split(',');

		KeyIndex = lines[0];
		RewardType = DB.instance.ConvertToInt32(lines[1]);
		RewardKey = DB.instance.ConvertToInt32(lines[2]);
		RewardCount = DB.instance.ConvertToInt32(lines[3]);
	}

	public void SetTableLink()
	{
	}
}

/// <summary>
/// T_PetLevelInfo
/// </summary>
public class T_PetLevelInfo
{
	// Column
	public string KeyIndex;    // 주키
	public int BaseHP;    // 기본 HP
	public int HPWeight;    // 레벨당 HP
	public int EXP1;    // 레벨1 필요 경험치
	public int EXP2;    // 레벨2 필요 경험치
	public int EXP3;    // 레벨3 필요 경험치
	public int EXP4;    // 레벨4 필요 경험치
	public int EXP5;    // 레벨5 필요 경험치
	public int EXP6;    // 레벨6 필요 경험치
	public int EXP7;    // 레벨7 필요 경험치
	public int EXP8;    // 레벨8 필요 경험치
	public int EXP9;    // 레벨9 필요 경험치
	public int EXP10;    // 레벨10 필요 경험치

	public T_PetLevelInfo(string line)
	{
		line = line.Trim();
		string[] lines = line.Split(',');

		KeyIndex = lines[0];
		BaseHP = DB.instance.ConvertToInt32(lines[1]);
		HPWeight = DB.instance.ConvertToInt32(lines[2]);
		EXP1 = DB.instance.ConvertToInt32(lines[3]);
		EXP2 = DB.instance.ConvertToInt32(lines[4]);
		EXP3 = DB.instance.ConvertToInt32(lines[5]);
		EXP4 = DB.instance.ConvertToInt32(lines[6]);
		EXP5 = DB.instance.ConvertToInt32(lines[7]);
		EXP6 = DB.instance.ConvertToInt32(lines[8]);
		EXP7 = DB.instance.ConvertToInt32(lines[9]);
		EXP8 = DB.instance.ConvertToInt32(lines[10]);
		EXP9 = DB.instance.ConvertToInt32(lines[11]);
		EXP10 = DB.instance.ConvertToInt32(lines[12]);
	}

	public void SetTableLink()
	{
	}
}

/// <summary>
/// T_PetUpgradeInfo
/// </summary>
public class T_PetUpgradeInfo
{
	// Column
	public string KeyIndex;    // 주키
	public int UpgradeItemType;    // 진화 재료종류(1:머니)
	public int UpgradeItemKey;    // 진화 재료키
	public int UpgradeItemCount;    // 진화 재료개수
	public T_PetLink Pet_Ref0;    // 결과 펫0
	public int Chance0;    // 확률0
	public T_PetLink Pet_Ref1;    // 결과 펫1
	public int Chance1;    // 확률1
	public T_PetLink Pet_Ref2;    // 결과 펫2
	public int Chance2;    // 확률2

	public T_PetUpgradeInfo(string line)
	{
		line = line.Trim();
		string[] lines = line.Split(',');

		KeyIndex = lines[0];
		UpgradeItemType = DB.instance.ConvertToInt32(lines[1]);
		UpgradeItemKey = DB.instance.ConvertToInt32(lines[2]);
		UpgradeItemCount = DB.instance.ConvertToInt32(lines[3]);
		Pet_Ref0.key = lines[4];
		Chance0 = DB.instance.ConvertToInt32(lines[5]);
		Pet_Ref1.key = lines[6];
		Chance1 = DB.instance.ConvertToInt32(lines[7]);
		Pet_Ref2.key = lines[8];
		Chance2 = DB.instance.ConvertToInt32(lines[9]);
	}

	public void SetTableLink()
	{
		Pet_Ref0.linkT_Pet = DB.instance.GetT_Pet(Pet_Ref0.key);
		Pet_Ref1.linkT_Pet = DB.instance.GetT_Pet(Pet_Ref1.key);
		Pet_Ref2.linkT_Pet = DB.instance.GetT_Pet(Pet_Ref2.key);
	}
}

/// <summary>
/// T_Player
/// </summary>
public class T_Player
{
}

/// <summary>
/// T_PlayerLevelInfo
/// </summary>
public class T_PlayerLevelInfo
{
	// Column
	public string KeyIndex;    // 주키(플레이어 레벨)
	public int LevelUpExp;    // 레벨업 필요 경험치

	public T_PlayerLevelInfo(string line)
	{
		line = line.Trim();
		string[] lines = line.Split(',');

		KeyIndex = lines[0];
		LevelUpExp = DB.instance.ConvertToInt32(lines[1]);
	}

	public void SetTableLink()
	{
	}
}

/// <summary>
/// T_Production
/// </summary>
public class T_Production
{
	// Column
	public string KeyIndex;    // 주키
	public string DisplayName;    // 구분명
	public int Type;    // 생산타입(0:일반, 1:팜)
	public int PriceType;    // 가격타입(0:코인, 1:별)
	public int Price;    // 가격
	public int SpeedUpPriceType;    // 가속가격타입(0:코인, 1:별)
	public int SpeedUpPrice;    // 가속비용(1분당)
	public int ProTime;    // 생산시간
	public int DIscardTime;    // 폐기에 걸리는 시간
	public T_ItemLink ProItem;    // 생산아이템
	public int ProCount;    // 생산개수
	public int ProGameMoney;    // 생산시 소비 게임머니
	public int Exp;    // 경험치(0:경험치 없음)
	public int PetExp;    // 친밀도(0:경험치 없음)
	public int ReqLevel;    // 요구레벨(0:레벨모름)
	public int ReqQuest;    // 필요 퀘스트 인덱스
	public T_ObjectLink Object_Ref0;    // 부분파손
	public T_ObjectLink Object_Ref1;    // 전체파손
	public T_ObjectLink Object_Ref2;    // 완전파손
	public string FarmPrefab;    // 팜머니 수집
	public T_ItemLink Mix1;    // 필요재료1
	public int MixCount1;    // 재료1 개수
	public T_ItemLink Mix2;    // 필요재료2
	public int MixCount2;    // 재료2 개수
	public T_ItemLink Mix3;    // 필요재료3
	public int MixCount3;    // 재료3 개수
	public int FriendCount;    // 친구효율성
	public T_ObjectLink UpgradeObject;    // 창고 건물 강화시 증가하는 건물
	public int UpgradeRewardType;    // 업그레이드 보상 종류(0, 99e안됨:없음, 1:코인, 2:크리스탈, 3:상품, 4:장식, 5: 졸리젬, 6: 퀘스트 아이템, 7 : 포션, 8 : 티켓)
	public int UpgradeRewardCount;    // 업그레이드 보상 개수

	public T_Production(string line)
	{
		// Trim removes only outer whitespace, so a trailing carriage return from a Windows line
		// ending is dropped before splitting and cannot stick to the last column.
		line = line.Trim();
		// Split on ',' has no quoting, so no column may contain a comma, and column positions are
		// fixed by index order; inserting a column shifts every later index.
		string[] lines = line.Split(',');

		// A line with fewer than 30 fields throws IndexOutOfRangeException on the first missing
		// index; extra fields past index 29 are ignored.
		KeyIndex = lines[0];
		DisplayName = lines[1];
		// Numeric columns go through DB.instance.ConvertToInt32 rather than System.Convert, so
		// parsing of blank or odd cells follows that helper.
		Type = DB.instance.ConvertToInt32(lines[2]);
		PriceType = DB.instance.ConvertToInt32(lines[3]);
		Price = DB.instance.ConvertToInt32(lines[4]);
		SpeedUpPriceType = DB.instance.ConvertToInt32(lines[5]);
		SpeedUpPrice = DB.instance.ConvertToInt32(lines[6]);
		ProTime = DB.instance.ConvertToInt32(lines[7]);
		DIscardTime = DB.instance.ConvertToInt32(lines[8]);
		// ProItem is a link whose key is set here while its target stays unset until SetTableLink
		// runs.
		ProItem.key = lines[9];
		ProCount = DB.instance.ConvertToInt32(lines[10]);
		ProGameMoney = DB.instance.ConvertToInt32(lines[11]);
		Exp = DB.instance.ConvertToInt32(lines[12]);
		PetExp = DB.instance.ConvertToInt32(lines[13]);
		ReqLevel = DB.instance.ConvertToInt32(lines[14]);
		ReqQuest = DB.instance.ConvertToInt32(lines[15]);
		Object_Ref0.key = lines[16];
		Object_Ref1.key = lines[17];
		Object_Ref2.key = lines[18];
		FarmPrefab = lines[19];
		Mix1.key = lines[20];
		MixCount1 = DB.instance.ConvertToInt32(lines[21]);
		Mix2.key = lines[22];
		MixCount2 = DB.instance.ConvertToInt32(lines[23]);
		Mix3.key = lines[24];
		MixCount3 = DB.instance.ConvertToInt32(lines[25]);
		FriendCount = DB.instance.ConvertToInt32(lines[26]);
		UpgradeObject.key = lines[27];
		UpgradeRewardType = DB.instance.ConvertToInt32(lines[28]);
		UpgradeRewardCount = DB.instance.ConvertToInt32(lines[29]);
	}

	/// <summary>
	/// Must run only after every referenced table (items, objects) is fully loaded, because each
	/// key is resolved by lookup at this moment and later-added rows are not seen.
	/// </summary>
	public void SetTableLink()
	{
		// What a blank or unknown key yields is decided by GetT_Item; the result is stored as-is
		// without checking.
		ProItem.linkT_Item = DB.instance.GetT_Item(ProItem.key);
		Object_Ref0.linkT_Object = DB.instance.GetT_Object(Object_Ref0.key);
		Object_Ref1.linkT_Object = DB.instance.GetT_Object(Object_Ref1.key);
		// The three Object_Ref links are resolved independently, so each damage stage may point at
		// a different object or share one.
		Object_Ref2.linkT_Object = DB.instance.GetT_Object(Object_Ref2.key);
		Mix1.linkT_Item = DB.instance.GetT_Item(Mix1.key);
		Mix2.linkT_Item = DB.instance.GetT_Item(Mix2.key);
		// All three mix slots are always looked up, even when their count is zero.
		Mix3.linkT_Item = DB.instance.GetT_Item(Mix3.key);
		// UpgradeObject is resolved like the other object links, so it depends on the object table
		// being loaded first.
		UpgradeObject.linkT_Object = DB.instance.GetT_Object(UpgradeObject.key);
	}
}

/// <summary>
/// T_Raid
/// </summary>
public class T_Raid
{
	// Column
	public string KeyIndex;    // 주키
	public string DisplayName;    // 레이드타입 설명(표시용)
	public int Type;    // 레이드타입(0: 1:단독, 2:동시, 3:파티)
	public T_VillainPetLink RiadPet;    // 레이드펫(일반적으로 쓸 PetIndex)
	public int Time;    // 레이드 진행 시간(단위:초)
	public int HP;    // HP(일반 레이드펫의 체력에 곱해서 적용됨)
	public int OpenPoint;    // 레이드 개방 포인트(해당 포인트까지 리워드가 해금됨)
	public int OpenType1;    // 오픈타입 (1: PET(해당 펫을 구매시), 2: HOUSE(집 구매), 3:TICKET(티켓 구매), 4:SKIP(무조건 오픈))
	public int OpenKey1;    // 오픈키(1:SectorIndex 2:건물 레벨), 3 : TicketIndex
	public int OpenCount1;    // 오픈키(hp)
	public int OpenType2;    // 오픈타입 (1: PET(해당 펫을 구매시), 2: HOUSE(집 구매), 3:TICKET(티켓 구매), 4:SKIP(무조건 오픈))
	public int OpenKey2;    // 오픈키(1:SectorIndex 2:건물 레벨), 3 : TicketIndex
	public int OpenCount2;    // 오픈키(hp)
	public int JoinPriceType;    // 참가비 종류 (0:GameMoney, 1:Crystal)
	public int JoinPrice;    // 참가비
	public T_ItemLink NormalRewardItem;    // 보상아이템(결과상 있으면, 일단은 개수 상관 없이)
	public int NormalRewardItemCount;    // 보상개수
	public T_ItemLink RankRewardItem;    // 랭킹보상아이템(랭킹 IncludeSelf가 true 일때만 들어간다)
	public int RankRewardItemCount;    // 보상아이템 개수
	public int RankRewardPlayerCount;    // 보상을 줄 랭킹사람 수

	public T_Raid(string line)
	{
		line = line.Trim();
		// Same fixed-index, comma-only layout as the other tables; a raid line needs at least 20
		// fields.
		string[] lines = line.Split(',');

		KeyIndex = lines[0];
		DisplayName = lines[1];
		Type = DB.instance.ConvertToInt32(lines[2]);
		// RiadPet is keyed into the villain pet table, not the regular pet table.
		RiadPet.key = lines[3];
		Time = DB.instance.ConvertToInt32(lines[4]);
		HP = DB.instance.ConvertToInt32(lines[5]);
		OpenPoint = DB.instance.ConvertToInt32(lines[6]);
		OpenType1 = DB.instance.ConvertToInt32(lines[7]);
		OpenKey1 = DB.instance.ConvertToInt32(lines[8]);
		OpenCount1 = DB.instance.ConvertToInt32(lines[9]);
		OpenType2 = DB.instance.ConvertToInt32(lines[10]);
		OpenKey2 = DB.instance.ConvertToInt32(lines[11]);
		OpenCount2 = DB.instance.ConvertToInt32(lines[12]);
		JoinPriceType = DB.instance.ConvertToInt32(lines[13]);
		JoinPrice = DB.instance.ConvertToInt32(lines[14]);
		NormalRewardItem.key = lines[15];
		NormalRewardItemCount = DB.instance.ConvertToInt32(lines[16]);
		RankRewardItem.key = lines[17];
		RankRewardItemCount = DB.instance.ConvertToInt32(lines[18]);
		RankRewardPlayerCount = DB.instance.ConvertToInt32(lines[19]);
	}

	/// <summary>
	/// Call after the villain pet and item tables are loaded, since both are looked up here.
	/// </summary>
	public void SetTableLink()
	{
		RiadPet.linkT_VillainPet = DB.instance.GetT_VillainPet(RiadPet.key);
		NormalRewardItem.linkT_Item = DB.instance.GetT_Item(NormalRewardItem.key);
		RankRewardItem.linkT_Item = DB.instance.GetT_Item(RankRewardItem.key);
	}
}

/// <summary>
/// T_Sector
/// </summary>
public class T_Sector
{
	// Column
	public string KeyIndex;    // 주키
	public int Type;    // 섹터종류(0:메인, 1:일반 2 : 이벤트)
	public int Episode;    // 에피소드(없으면 0)
	public int IndexX;    // X위치(0~2)
	public int IndexY;    // 0(0~2)
	public int LandMarkLevelReq;    // 해당랜드마크 필요 레벨
	public int SpeedUpPrice;    // (그로우 2차 컨텐츠 update로 인하여)
	public int OpenType1;    // 오픈타입(1:펫, 2Building, 3:스토리북, 4: 비디오size, 6:아이템)
	public int OpenKey1;    // 오픈키(1:TPet.Index 2:T_Build.LinkIndex 3:StoryBookIndex, 4:VideoIndex, 5:ItemIndex)
	public int OpenCount1;    // 오픈스탯(filedCount:건물 레벨 or cookie 구입 개수)
	public int OpenType2;    // 오픈타입(1:펫, 2Building, 3:스토리북, 4: 비디오size, 6:아이템)
	public int OpenKey2;    // 오픈키(1:TPet.Index 2:T_Build.LinkIndex 3:StoryBookIndex, 4:VideoIndex, 5:ItemIndex)
	public int OpenCount2;    // 오픈스탯(filedCount:건물 레벨 or cookie 구입 개수)
	public int OpenType3;    // 오픈타입(1:펫, 2Building, 3:스토리북, 4: 비디오size, 6:아이템)
	public int OpenKey3;    // 오픈키(1:TPet.Index 2:T_Build.LinkIndex 3:StoryBookIndex, 4:VideoIndex, 5:ItemIndex)
	public int OpenCount3;    // 오픈스탯(filedCount:건물 레벨 or cookie 구입 개수)
	public string TilePrepabName;    // 섹터만들기 프리팹이름

	public T_Sector(string line)
	{
		line = line.Trim();
		// A sector line needs at least 17 fields; TilePrepabName at index 16 is the last one read.
		string[] lines = line.Split(',');

		KeyIndex = lines[0];
		Type = DB.instance.ConvertToInt32(lines[1]);
		Episode = DB.instance.ConvertToInt32(lines[2]);
		// IndexX and IndexY are stored as read with no range check against the 0 to 2 grid.
		IndexX = DB.instance.ConvertToInt32(lines[3]);
		IndexY = DB.instance.ConvertToInt32(lines[4]);
		LandMarkLevelReq = DB.instance.ConvertToInt32(lines[5]);
		SpeedUpPrice = DB.instance.ConvertToInt32(lines[6]);
		OpenType1 = DB.instance.ConvertToInt32(lines[7]);
		OpenKey1 = DB.instance.ConvertToInt32(lines[8]);
		OpenCount1 = DB.instance.ConvertToInt32(lines[9]);
		OpenType2 = DB.instance.ConvertToInt32(lines[10]);
		OpenKey2 = DB.instance.ConvertToInt32(lines[11]);
		OpenCount2 = DB.instance.ConvertToInt32(lines[12]);
		OpenType3 = DB.instance.ConvertToInt32(lines[13]);
		OpenKey3 = DB.instance.ConvertToInt32(lines[14]);
		OpenCount3 = DB.instance.ConvertToInt32(lines[15]);
		TilePrepabName = lines[16];
	}

	/// <summary>
	/// Has no links to resolve, but keeps the same SetTableLink shape as the other tables so all
	/// can be processed alike.
	/// </summary>
	public void SetTableLink()
	{
	}
}

/// <summary>
/// T_Seed
/// </summary>
public class T_Seed
{
	// Column
	public string KeyIndex;    // 주키
	public string DisplayName;    // 화면에 표시될 이름
	public int LifeTime;    // (Seed일때만 사용) 시드의 수명
	public int LIimitTime;    // (Seed일때만 사용) 수환된 이후로 생산가능 시간
	public int ProductionItem;    // (Tree일때만 사용) ProductionItem
	public int ProductionItemCount;    // (tree일때만 사용) ProductionItemCount

	public T_Seed(string line)
	{
		line = line.Trim();
		string[] lines = line.Split(',');

		KeyIndex = lines[0];
		DisplayName = lines[1];
		// Like the other tables, this one uses DB.instance.ConvertToInt32, so a blank cell (the
		// other kind's columns) reads as 0.
		LifeTime = DB.instance.ConvertToInt32(lines[2]);
		LIimitTime = DB.instance.ConvertToInt32(lines[3]);
		// ProductionItem is kept as a plain int, not an item link, so SetTableLink resolves
		// nothing for it.
		ProductionItem = DB.instance.ConvertToInt32(lines[4]);
		ProductionItemCount = DB.instance.ConvertToInt32(lines[5]);
	}

	public void SetTableLink()
	{
	}
}

/// <summary>
/// T_Skill
/// </summary>
public class T_Skill
{
	// Column
	public string KeyIndex;    // 스킬 인덱스
	public string DisplayName;    // 스킬 이름
	public int ReqLevel;    // 요구 레벨
	public int CoolTime;    // 스킬 쿨타임(초)
	public int DurationTime;    // 스킬 지속 시간(초)
	public string Icon;    // 스킬의 Icon 인덱스 : IconSprite atlas(CSprite_Lobby_Main_Atlas.prefab) 에서 찾아볼 경로
	public int Type;    // 스킬 타입(0:생산시간단축, 1:생산비용 감소, 2: 타겟 강력 곤충퇴치, 3: 탐사, 4:잠옷 드롭률 상승, 5:수확량 증가 ‘스페셜 과일 프로덕션’)
	public int Value;    // 효과(스킬마다 약간씩 다르게 동작, 기입해주세요)

	public T_Skill(string line)
	{
		line = line.Trim();
		// A skill line needs at least 8 fields; Icon is kept as raw text.
		string[] lines = line.Split(',');

		KeyIndex = lines[0];
		DisplayName = lines[1];
		ReqLevel = DB.instance.ConvertToInt32(lines[2]);
		CoolTime = DB.instance.ConvertToInt32(lines[3]);
		DurationTime = DB.instance.ConvertToInt32(lines[4]);
		Icon = lines[5];
		Type = DB.instance.ConvertToInt32(lines[6]);
		Value = DB.instance.ConvertToInt32(lines[7]);
	}

	public void SetTableLink()
	{
	}
}

/// <summary>
/// T_SoloRaid
/// </summary>
public class T_SoloRaid
{
	// Column
	public string KeyIndex;    // 주키
	public int ResultScoreMin1;    // 1등급 최소범위
	public int RewardType1;    // 보상종류
	public int RewardKey1;    // 보상키
	public int RewardCount1;    // 보상개수
	public int RewardExp1;    // 보상 애완동물 경험치
	public int ResultScoreMin2;    // 2등급
	public int RewardType2;    // 보상종류
	public int RewardKey2;    // 보상키
	public int RewardCount2;    // 보상개수
	public int RewardExp2;    // 보상 애완동물 경험치
	public int ResultScoreMin3;    // 3등급
	public int RewardType3;    // 보상종류
	public int RewardKey3;    // 보상키
	public int RewardCount3;    // 보상개수
	public int RewardExp3;    // 보상 애완동물 경험치
	public int ResultScoreMin4;    // 4등급
	public int RewardType4;    // 보상종류
	public int RewardKey4;    // 보상키
	public int RewardCount4;    // 보상개수
	public int RewardExp4;    // 보상 애완동물 경험치
	public int ResultScoreMin5;    // 5등급
	public int RewardType5;    // 보상종류
	public int RewardKey5;    // 보상키
	public int RewardCount5;    // 보상개수
	public int RewardExp5;    // 보상 애완동물 경험치
	public int ResultScoreMin6;    // 6등급
	public int RewardType6;    // 6보상종류
	public int RewardKey6;    // 6보상키
	public int RewardCount6;    // 6보상개수
	public int RewardExp6;    // 6보상 애완동물 경험치
	public int ResultScoreMin7;    // 7등급
	public int RewardType7;    // 7보상종류
	public int RewardKey7;    // 7보상키
	public int RewardCount7;    // 7보상개수
	public int RewardExp7;    // 7보상 애완동물 경험치

	public T_SoloRaid(string line)
	{
		line = line.Trim();
		// Seven grade groups of five columns each follow the key, so a line needs 36 fields: group
		// n starts at index 5*(n-1)+1, e.g. group 3 at 11.
		string[] lines = line.Split(',');

		KeyIndex = lines[0];
		ResultScoreMin1 = DB.instance.ConvertToInt32(lines[1]);
		RewardType1 = DB.instance.ConvertToInt32(lines[2]);
		RewardKey1 = DB.instance.ConvertToInt32(lines[3]);
		RewardCount1 = DB.instance.ConvertToInt32(lines[4]);
		RewardExp1 = DB.instance.ConvertToInt32(lines[5]);
		ResultScoreMin2 = DB.instance.ConvertToInt32(lines[6]);
		RewardType2 = DB.instance.ConvertToInt32(lines[7]);
		RewardKey2 = DB.instance.ConvertToInt32(lines[8]);
		RewardCount2 = DB.instance.ConvertToInt32(lines[9]);
		RewardExp2 = DB.instance.ConvertToInt32(lines[10]);
		ResultScoreMin3 = DB.instance.ConvertToInt32(lines[11]);
		RewardType3 = DB.instance.ConvertToInt32(lines[12]);
		RewardKey3 = DB.instance.ConvertToInt32(lines[13]);
		RewardCount3 = DB.instance.ConvertToInt32(lines[14]);
		RewardExp3 = DB.instance.ConvertToInt32(lines[15]);
		ResultScoreMin4 = DB.instance.ConvertToInt32(lines[16]);
		RewardType4 = DB.instance.ConvertToInt32(lines[17]);
		RewardKey4 = DB.instance.ConvertToInt32(lines[18]);
		RewardCount4 = DB.instance.ConvertToInt32(lines[19]);
		RewardExp4 = DB.instance.ConvertToInt32(lines[20]);
		ResultScoreMin5 = DB.instance.ConvertToInt32(lines[21]);
		RewardType5 = DB.instance.ConvertToInt32(lines[22]);
		RewardKey5 = DB.instance.ConvertToInt32(lines[23]);
		RewardCount5 = DB.instance.ConvertToInt32(lines[24]);
		RewardExp5 = DB.instance.ConvertToInt32(lines[25]);
		ResultScoreMin6 = DB.instance.ConvertToInt32(lines[26]);
		RewardType6 = DB.instance.ConvertToInt32(lines[27]);
		RewardKey6 = DB.instance.ConvertToInt32(lines[28]);
		RewardCount6 = DB.instance.ConvertToInt32(lines[29]);
		RewardExp6 = DB.instance.ConvertToInt32(lines[30]);
		ResultScoreMin7 = DB.instance.ConvertToInt32(lines[31]);
		RewardType7 = DB.instance.ConvertToInt32(lines[32]);
		RewardKey7 = DB.instance.ConvertToInt32(lines[33]);
		RewardCount7 = DB.instance.ConvertToInt32(lines[34]);
		RewardExp7 = DB.instance.ConvertToInt32(lines[35]);
	}

	public void SetTableLink()
	{
	}
}

/// <summary>
/// T_StoryBook
/// </summary>
public class T_StoryBook
{
	// Column
	public string KeyIndex;    // 주키
	public string DisplayName;    // 설명용 구분명(초기 참고용)
	public int Type;    // 스토리북 종류(1: 이야기(해당 위치에 강아지를 놓음), 2: 강아지 이야기(강아지 위치를 지정), 3: 출퇴근 이벤트 이야기, 4: 퍼즐, 5: 곤충 퇴치)
	public int Group;    // 그룹
	public int SubGroup;    // 서브그룹
	public string Title;    // 상단의 제목문구
	public string ArtWork;    // 하단 아트웍
	public string Content;    // 스토리 내용

	public T_StoryBook(string line)
	{
		line = line.Trim();
		// Content is the last field and is split on commas too, so story text cannot contain a
		// comma.
		string[] lines = line.Split(',');

		KeyIndex = lines[0];
		DisplayName = lines[1];
		Type = DB.instance.ConvertToInt32(lines[2]);
		Group = DB.instance.ConvertToInt32(lines[3]);
		SubGroup = DB.instance.ConvertToInt32(lines[4]);
		Title = lines[5];
		ArtWork = lines[6];
		Content = lines[7];
	}

	public void SetTableLink()
	{
	}
}

/// <summary>
/// T_UnitType
/// </summary>
public class T_UnitType
{
	public T_UNITTYPE Key;
	public T_UNITTYPE BaseType1;
	public T_UNITTYPE BaseType2;

	public T_UnitType(T_UNITTYPE Key, T_UNITTYPE BaseType1, T_UNITTYPE BaseType2)
	{
		this.Key = Key;
		this.BaseType1 = BaseType1;
		this.BaseType2 = BaseType2;
	}

	/// <summary>
	/// Each entry lists a unit type with up to two base types, with NULL meaning none; tile,
	/// building and unit all derive from UT_PLACEABLE.
	/// </summary>
	public static readonly T_UnitType[] arrayT_UnitType = new T_UnitType[]
	{
		new T_UnitType(T_UNITTYPE.NULL, T_UNITTYPE.NULL, T_UNITTYPE.NULL),
		new T_UnitType(T_UNITTYPE.UT_PLACEABLE, T_UNITTYPE.NULL, T_UNITTYPE.NULL),
		new T_UnitType(T_UNITTYPE.UT_TILE, T_UNITTYPE.UT_PLACEABLE, T_UNITTYPE.NULL),
		new T_UnitType(T_UNITTYPE.UT_BUILDING, T_UNITTYPE.UT_PLACEABLE, T_UNITTYPE.NULL),
		new T_UnitType(T_UNITTYPE.UT_UNIT, T_UNITTYPE.UT_PLACEABLE, T_UNITTYPE.NULL),
	};
}

/// <summary>
/// T_VillainCreate
/// </summary>
public class T_VillainCreate
{
	// Column
	public string KeyIndex;    // 주키
	public string DisplayName;    // 구분명
	public int QuestIndex;    // 연결된 퀘스트 index(1:조사, 2:posion)
	public T_VillainPetLink VillainPet1;    // 가능한 펫1
	public int VillainPetChance1;    // 펫1의 가능성 1~100
	public T_VillainPetLink VillainPet2;    // 가능한 펫2
	public int VillainPetChance2;    // 펫2의 가능성 1~100
	public int CreateWeight;    // 펫3가 나올 확률 가중치

	public T_VillainCreate(string line)
	{
		line = line.Trim();
		// A villain create line needs at least 8 fields.
		string[] lines = line.Split(',');

		KeyIndex = lines[0];
		DisplayName = lines[1];
		QuestIndex = DB.instance.ConvertToInt32(lines[2]);
		VillainPet1.key = lines[3];
		VillainPetChance1 = DB.instance.ConvertToInt32(lines[4]);
		VillainPet2.key = lines[5];
		VillainPetChance2 = DB.instance.ConvertToInt32(lines[6]);
		CreateWeight = DB.instance.ConvertToInt32(lines[7]);
	}

	public void SetTableLink()
	{
		// Both candidate pets are looked up in the villain pet table and resolve to whatever
		// GetT_VillainPet returns for their keys.
		VillainPet1.linkT_VillainPet = DB.instance.GetT_VillainPet(VillainPet1.key);
		VillainPet2.linkT_VillainPet = DB.instance.GetT_VillainPet(VillainPet2.key);
	}
}

/// <summary>
/// T_VillainPet
/// </summary>
public class T_VillainPet
{
	// Column
	public string KeyIndex;    // 주키
	public string DisplayName;    // 구분명
	public int Type;    // 빌런펫 종류(0:조사모드, 1: 애완동물 레이드(무조건 이 펫)
	public string Prefab;    // 하우스 상주프리팹
	public string RaidPrefab;    // RARE레이드 프리팹
	public string Icon;    // 아이콘
	public T_PetAnimationsLink Animations_Ref;    // 적용될 애니메이션 목록
	public float RunSpeed;    // 달리는속도
	public float RunChangePercent;    // 달릴 확률
	public float IdleChangePercent;    // IDLE 확류
	public int Hp;    // 생명력
	public int NormalRewardCoin1;    // 일반 보상(코인코드까지 뒷 자리를 테스트 후 끊어 냅니다)
	public int NormalRewardExp1;    // 일반 보상 펫 경험치
	public int UniqueRewardCoin1;    // 독특 보상(코인코드까지 뒷 자리를 테스트 후 끊어 냅니다)
	public int UniqueRewardExp1;    // 독특 보상 펫 경험치
	public T_ItemLink UniqueRewardItem1;    // 독특 보상 상품1
	public int NormalRewardCoin2;    // 일반 보상(코인코드까지 뒷 자리를 테스트 후 끊어 냅니다)
	public int NormalRewardExp2;    // 일반 보상 펫 경험치
	public int UniqueRewardCoin2;    // 독특 보상(코인코드까지 뒷 자리를 테스트 후 끊어 냅니다)
	public int UniqueRewardExp2;    // 독특 보상 펫 경험치
	public T_ItemLink UniqueRewardItem2;    // 독특 보상 상품2
	public int HomeRewardCoin;    // 집 방문 보상 코인
	public int UniqueRewardItem1Probability;    // 독특 보상 repeat 확률 수익형 스테이터스룰 사용
	public int UniqueRewardItem2Probability;    // 독특 보상 repeat 확률 수익형 스테이터스룰 사용
	public string VillainSound;    // 사운드

	public T_VillainPet(string line)
	{
		line = line.Trim();
		string[] lines = line.Split(',');

		KeyIndex = lines[0];
		DisplayName = lines[1];
		Type = DB.instance.ConvertToInt32(lines[2]);
		Prefab = lines[3];
		RaidPrefab = lines[4];
		Icon = lines[5];
		Animations_Ref.key = lines[6];
		// Float columns use DB.instance.ConvertToSingle, so decimal parsing follows that helper.
		RunSpeed = DB.instance.ConvertToSingle(lines[7]);
		RunChangePercent = DB.instance.ConvertToSingle(lines[8]);
		IdleChangePercent = DB.instance.ConvertToSingle(lines[9]);
		Hp = DB.instance.ConvertToInt32(lines[10]);
		NormalRewardCoin1 = DB.instance.ConvertToInt32(lines[11]);
		NormalRewardExp1 = DB.instance.ConvertToInt32(lines[12]);
		UniqueRewardCoin1 = DB.instance.ConvertToInt32(lines[13]);
		UniqueRewardExp1 = DB.instance.ConvertToInt32(lines[14]);
		UniqueRewardItem1.key = lines[15];
		NormalRewardCoin2 = DB.instance.ConvertToInt32(lines[16]);
		NormalRewardExp2 = DB.instance.ConvertToInt32(lines[17]);
		UniqueRewardCoin2 = DB.instance.ConvertToInt32(lines[18]);
		UniqueRewardExp2 = DB.instance.ConvertToInt32(lines[19]);
		UniqueRewardItem2.key = lines[20];
		HomeRewardCoin = DB.instance.ConvertToInt32(lines[21]);
		UniqueRewardItem1Probability = DB.instance.ConvertToInt32(lines[22]);
		UniqueRewardItem2Probability = DB.instance.ConvertToInt32(lines[23]);
		VillainSound = lines[24];
	}

	/// <summary>
	/// Requires the pet animation and item tables to be loaded before this runs.
	/// </summary>
	public void SetTableLink()
	{
		Animations_Ref.linkT_PetAnimations = DB.instance.GetT_PetAnimations(Animations_Ref.key);
		UniqueRewardItem1.linkT_Item = DB.instance.GetT_Item(UniqueRewardItem1.key);
		UniqueRewardItem2.linkT_Item = DB.instance.GetT_Item(UniqueRewardItem2.key);
	}
}
