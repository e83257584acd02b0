/// <summary>
/// T_String
/// </summary>
public class T_String
{
	// Column
	public string KeyIndex;    // 주키
	public string Korean;    // 한국어
	public string English;    // 영어
	public string Taiwan;    // 대만어

	public T_String(string line)
	{
		line = line.Trim();
		// Every string table shares this key, Korean, English, Taiwan layout; a comma inside any
		// text shifts the later columns.
		string[] lines = line.Split(',');

		KeyIndex = lines[0];
		Korean = lines[1];
		English = lines[2];
		Taiwan = lines[3];
	}

	public void SetTableLink()
	{
	}
}

/// <summary>
/// T_StringItem
/// </summary>
public class T_StringItem
{
	// Column
	public string KeyIndex;    // 주키
	public string Korean;    // 한국어
	public string English;    // 영어
	public string Taiwan;    // 대만어

	public T_StringItem(string line)
	{
		line = line.Trim();
		string[] lines = line.Split(',');

		KeyIndex = lines[0];
		Korean = lines[1];
		English = lines[2];
		Taiwan = lines[3];
	}

	public void SetTableLink()
	{
	}
}

/// <summary>
/// T_StringObject
/// </summary>
public class T_StringObject
{
	// Column
	public string KeyIndex;    // 주키
	public string Korean;    // 한국어
	public string English;    // 영어
	public string Taiwan;    // 대만어

	public T_StringObject(string line)
	{
		line = line.Trim();
		string[] lines = line.Split(',');

		KeyIndex = lines[0];
		Korean = lines[1];
		English = lines[2];
		Taiwan = lines[3];
	}

	public void SetTableLink()
	{
	}
}

/// <summary>
/// T_StringPatch
/// </summary>
public class T_StringPatch
{
	// Column
	public string KeyIndex;    // 주키
	public string Korean;    // 한국어
	public string English;    // 영어
	public string Taiwan;    // 대만어

	public T_StringPatch(string line)
	{
		line = line.Trim();
		string[] lines = line.Split(',');

		KeyIndex = lines[0];
		Korean = lines[1];
		English = lines[2];
		Taiwan = lines[3];
	}

	public void SetTableLink()
	{
	}
}

/// <summary>
/// T_StringPet
/// </summary>
public class T_StringPet
{
	// Column
	public string KeyIndex;    // 주키
	public string Korean;    // 한국어
	public string English;    // 영어
	public string Taiwan;    // 대만어

	public T_StringPet(string line)
	{
		line = line.Trim();
		string[] lines = line.Split(',');

		KeyIndex = lines[0];
		Korean = lines[1];
		English = lines[2];
		Taiwan = lines[3];
	}

	public void SetTableLink()
	{
	}
}

/// <summary>
/// T_StringPush
/// </summary>
public class T_StringPush
{
	// Column
	public string KeyIndex;    // 주키
	public string Korean;    // 한국어
	public string English;    // 영어
	public string Taiwan;    // 대만어

	public T_StringPush(string line)
	{
		line = line.Trim();
		string[] lines = line.Split(',');

		KeyIndex = lines[0];
		Korean = lines[1];
		English = lines[2];
		Taiwan = lines[3];
	}

	public void SetTableLink()
	{
	}
}

/// <summary>
/// T_StringQuest
/// </summary>
public class T_StringQuest
{
	// Column
	public string KeyIndex;    // 주키
	public int Direction;    // 좌우
	public string PetName;    // 펫네임 리소스경로
	public string PetLook;    // 펫 눈 위치
	public string Korean;    // 한국어
	public string English;    // 영어
	public string Taiwan;    // 대만어

	public T_StringQuest(string line)
	{
		line = line.Trim();
		// Unlike the other string tables, text starts at index 4 after direction and the two pet
		// columns, so a line needs 7 fields.
		string[] lines = line.Split(',');

		KeyIndex = lines[0];
		Direction = DB.instance.ConvertToInt32(lines[1]);
		PetName = lines[2];
		PetLook = lines[3];
		Korean = lines[4];
		English = lines[5];
		Taiwan = lines[6];
	}

	public void SetTableLink()
	{
	}
}
