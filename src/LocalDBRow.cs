// Rows of the local save (SimpleSQL Query<T>): properties named after the table columns.
// Integer columns hold SecureInt values; the player's TEXT columns hold encrypted values.

public class DT_Info
{
	public int Version { get; set; }
	public string DeviceID { get; set; }
	public int LastPlayerID { get; set; }
}

/// <summary>
/// The player row. lvl, Exp, coin, frindlyPoint, starPoint and invenMax are strings here but ints
/// in PLAYER_INFO. There is no cash column.
/// </summary>
public class DT_Player
{
	public string lvl { get; set; }
	public string PlayerNM { get; set; }
	public int LandmarkLvl { get; set; }
	public string Exp { get; set; }
	public string coin { get; set; }
	public int energy_DT { get; set; }
	public string frindlyPoint { get; set; }
	public int happyPoint { get; set; }
	public string starPoint { get; set; }
	public string PicURL { get; set; }
	public int Lastupdate_DT { get; set; }
	public int LastSeq { get; set; }
	/// <summary>
	/// Every row class here except DT_Info and DT_PetVillain has a SyncStatus column.
	/// </summary>
	public int SyncStatus { get; set; }
	public string invenMax { get; set; }
	public int LoadStatus { get; set; }
	public int tutorial { get; set; }
}

/// <summary>
/// Like INVEN_INFO without PlayerID, plus SyncStatus.
/// </summary>
public class DT_Inven
{
	public int CD { get; set; }
	public int CD_type { get; set; }
	public int cnt { get; set; }
	public int SyncStatus { get; set; }
}

/// <summary>
/// The same columns as DEPLOY_INFO, except that objCD and productKey are int here and strings
/// there, and adventurePet has no column.
/// </summary>
public class DT_Deploy
{
	public int seqno { get; set; }
	public int posX { get; set; }
	public int posY { get; set; }
	public int dir { get; set; }
	public int objstatus { get; set; }
	public int objCD { get; set; }
	public int issue_DT { get; set; }
	public int petSeq { get; set; }
	public int productKey { get; set; }
	public int pet_DT { get; set; }
	public int cheerUpCnt { get; set; }
	public int SyncStatus { get; set; }
}

/// <summary>
/// petCD is an int here but a string in PET_INFO.
/// </summary>
public class DT_Pet
{
	public int seqno { get; set; }
	public int petCD { get; set; }
	public int petstatus { get; set; }
	public int objectno { get; set; }
	public int petlvl { get; set; }
	public int petexp { get; set; }
	public int petclass { get; set; }
	public int pethp { get; set; }
	public int SyncStatus { get; set; }
	public string petName { get; set; }
	public int giftTime_DT { get; set; }
}

/// <summary>
/// sectorCD is an int here but a string in WORLD_INFO.
/// </summary>
public class DT_World
{
	public int sectorCD { get; set; }
	public int SyncStatus { get; set; }
}

public class DT_Shopopen
{
	public int CD_type { get; set; }
	public int CD { get; set; }
	public int issue_DT { get; set; }
	public int SyncStatus { get; set; }
}

/// <summary>
/// Matches QUEST_INFO field for field, plus SyncStatus.
/// </summary>
public class DT_Quest
{
	public int questCD { get; set; }
	public int questStatus { get; set; }
	public int data1 { get; set; }
	public int data2 { get; set; }
	public int issue_DT { get; set; }
	public int SyncStatus { get; set; }
	public int petCD { get; set; }
}

/// <summary>
/// VillainCD is an int here but a string in VILLAIN_INFO.
/// </summary>
public class DT_PetVillain
{
	public int seqno { get; set; }
	public int PetSeq { get; set; }
	public int VillainCD { get; set; }
	public int VillainHP { get; set; }
	public int issue_DT { get; set; }
}

public class DT_UCC
{
	public int UCCType { get; set; }
	public int seqno { get; set; }
	public int dataType { get; set; }
	public string data { get; set; }
	public string URL { get; set; }
	public int SyncStatus { get; set; }
}

/// <summary>
/// skillCD is an int here but a string in SKILL_INFO.
/// </summary>
public class DT_Skill
{
	public int skillCD { get; set; }
	public int issue_DT { get; set; }
	public int SyncStatus { get; set; }
}
