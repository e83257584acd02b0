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
		// Unlike the other tables, this one uses System.Convert.ToInt32, which throws
		// FormatException on a blank or non-numeric cell.
		LifeTime = System.Convert.ToInt32(lines[2]);
		LIimitTime = System.Convert.ToInt32(lines[3]);
		// ProductionItem is kept as a plain int, not an item link, so SetTableLink resolves
		// nothing for it.
		ProductionItem = System.Convert.ToInt32(lines[4]);
		ProductionItemCount = System.Convert.ToInt32(lines[5]);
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
