/// <summary>
/// T_Quest
/// </summary>
public class T_Quest
{
	// Column
	public string KeyIndex;    // 주키
	public string DisplayName;    // 표시용
	public int Type;    // 퀘스트 종류(0:이벤트 없음, 1:포션, 2:상품, 3:스토리북, 4:동영상, 5:건물, 6:던전, 7:하우스)
	public int Group;    // 퀘스트 Type별로 그룹
	public string QuestIcon;    // 포션, 상품, 건물 icon
	public int Repeat;    // (그로우 이벤트 문구 참고) OX(0:1회성 퀘스트, 1:반복퀘스트로 일정시간 지난 후 다시 오픈)
	public int CompleteProcess;    // 퀘스트 완료 프로세스(0:바로완료, 1:상품바로구매, 2:그로우로 이동후 완료)
	public int Tutorial;    // 튜토리얼 해당 인덱스(0:이벤트퀘스트)
	public int StartType;    // 퀘스트 시작 조건(0:처음, 1:퀘스트선행, 2:시간(하루한번), 3:시간(다음날))
	public int StartKey;    // 선행퀘스트 1
	public int StartQuestKey2;    // 선행퀘스트 2
	public int StartMinLevel;    // 시작 레벨
	public int StartMaxLevel;    // 마감 레벨
	public int LimitTime;    // 퀘스트 제한시간(표시동영상,다음날체크용)
	public int CompleteType1;    // 퀘스트 목표 1(1:Building(max레벨,요구레벨이상), 2:동영상, 3:상품수)
	public int CompleteKey1;    // 목표 항목1
	public int CompleteHelp1;    // 예를 들어 5를 세게 하려면 4, 100개를 세게 하려면 99를 기입
	public int CompleteCount1;    // 목표 카운트1
	public int CompletePrice1;    // 목표 항목1 0 이면 무료완료 가능
	public int CompleteType2;    // 퀘스트 목표 2(0:target 없음, 1:Building(max레벨,요구레벨이상), 2:동영상, 3:상품수)
	public int CompleteKey2;    // 목표 항목2
	public int CompleteHelp2;    // 예를 들어 5를 세게 하려면 4, 100개를 세게 하려면 99를 기입
	public int CompleteCount2;    // 목표 카운트2
	public int CompletePrice2;    // 목표 항목1 0 이면 무료완료 가능
	public int RewardExp;    // 경험치
	public int RewardMoney;    // 돈
	public int RewardType1;    // 보상 종류
	public int RewardKey1;    // 보상 키
	public int RewardCount1;    // 보상 개수
	public int RewardType2;    // 보상 종류
	public int RewardKey2;    // 보상 키
	public int RewardCount2;    // 보상 개수
	public int RewardType3;    // 보상 종류
	public int RewardKey3;    // 보상 키
	public int RewardCount3;    // 보상 개수
	public int RewardType4;    // 보상 종류
	public int RewardKey4;    // 보상 키
	public int RewardCount4;    // 보상 개수
	public int RewardType5;    // 보상 종류
	public int RewardKey5;    // 보상 키
	public int RewardCount5;    // 보상 개수
	public T_StoryBookLink RewardStoryBook;    // 보상 스토리북

	public T_Quest(string line)
	{
		line = line.Trim();
		// A quest line needs at least 42 fields; RewardStoryBook at index 41 is the last.
		string[] lines = line.Split(',');

		KeyIndex = lines[0];
		DisplayName = lines[1];
		Type = DB.instance.ConvertToInt32(lines[2]);
		Group = DB.instance.ConvertToInt32(lines[3]);
		QuestIcon = lines[4];
		Repeat = DB.instance.ConvertToInt32(lines[5]);
		CompleteProcess = DB.instance.ConvertToInt32(lines[6]);
		Tutorial = DB.instance.ConvertToInt32(lines[7]);
		StartType = DB.instance.ConvertToInt32(lines[8]);
		StartKey = DB.instance.ConvertToInt32(lines[9]);
		StartQuestKey2 = DB.instance.ConvertToInt32(lines[10]);
		StartMinLevel = DB.instance.ConvertToInt32(lines[11]);
		StartMaxLevel = DB.instance.ConvertToInt32(lines[12]);
		LimitTime = DB.instance.ConvertToInt32(lines[13]);
		CompleteType1 = DB.instance.ConvertToInt32(lines[14]);
		CompleteKey1 = DB.instance.ConvertToInt32(lines[15]);
		CompleteHelp1 = DB.instance.ConvertToInt32(lines[16]);
		CompleteCount1 = DB.instance.ConvertToInt32(lines[17]);
		CompletePrice1 = DB.instance.ConvertToInt32(lines[18]);
		CompleteType2 = DB.instance.ConvertToInt32(lines[19]);
		CompleteKey2 = DB.instance.ConvertToInt32(lines[20]);
		CompleteHelp2 = DB.instance.ConvertToInt32(lines[21]);
		CompleteCount2 = DB.instance.ConvertToInt32(lines[22]);
		CompletePrice2 = DB.instance.ConvertToInt32(lines[23]);
		RewardExp = DB.instance.ConvertToInt32(lines[24]);
		RewardMoney = DB.instance.ConvertToInt32(lines[25]);
		// Five reward groups of type, key and count follow at indices 26 to 40; group n starts at
		// 26+3*(n-1), e.g. group 4 at 35.
		RewardType1 = DB.instance.ConvertToInt32(lines[26]);
		RewardKey1 = DB.instance.ConvertToInt32(lines[27]);
		RewardCount1 = DB.instance.ConvertToInt32(lines[28]);
		RewardType2 = DB.instance.ConvertToInt32(lines[29]);
		RewardKey2 = DB.instance.ConvertToInt32(lines[30]);
		RewardCount2 = DB.instance.ConvertToInt32(lines[31]);
		RewardType3 = DB.instance.ConvertToInt32(lines[32]);
		RewardKey3 = DB.instance.ConvertToInt32(lines[33]);
		RewardCount3 = DB.instance.ConvertToInt32(lines[34]);
		RewardType4 = DB.instance.ConvertToInt32(lines[35]);
		RewardKey4 = DB.instance.ConvertToInt32(lines[36]);
		RewardCount4 = DB.instance.ConvertToInt32(lines[37]);
		RewardType5 = DB.instance.ConvertToInt32(lines[38]);
		RewardKey5 = DB.instance.ConvertToInt32(lines[39]);
		RewardCount5 = DB.instance.ConvertToInt32(lines[40]);
		RewardStoryBook.key = lines[41];
	}

	/// <summary>
	/// Call after the story book table is loaded.
	/// </summary>
	public void SetTableLink()
	{
		RewardStoryBook.linkT_StoryBook = DB.instance.GetT_StoryBook(RewardStoryBook.key);
	}
}

/// <summary>
/// T_QuestString
/// </summary>
public class T_QuestString
{
	// Column
	public string KeyIndex;    // 주키
	public string Korean;    // 한국어
	public string English;    // 영어
	public string Japanese;    // 일본어

	public T_QuestString(string line)
	{
		line = line.Trim();
		// Localized text is split on commas, so no language cell can contain a comma.
		string[] lines = line.Split(',');

		KeyIndex = lines[0];
		Korean = lines[1];
		English = lines[2];
		Japanese = lines[3];
	}

	public void SetTableLink()
	{
	}
}

/// <summary>
/// T_Tip
/// </summary>
public class T_Tip
{
	// Column
	public string KeyIndex;    // 주키
	public int ExposureTime;    // 노출횟수
	public int IntervalTime;    // 노출 간격
	public string Korean;    // 한국어
	public string English;    // 영어
	public string Taiwan;    // 대만어

	public T_Tip(string line)
	{
		line = line.Trim();
		// ExposureTime and IntervalTime are parsed before the text columns, which start at index
		// 3.
		string[] lines = line.Split(',');

		KeyIndex = lines[0];
		ExposureTime = DB.instance.ConvertToInt32(lines[1]);
		IntervalTime = DB.instance.ConvertToInt32(lines[2]);
		Korean = lines[3];
		English = lines[4];
		Taiwan = lines[5];
	}

	public void SetTableLink()
	{
	}
}
