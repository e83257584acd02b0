// The save file's template for the SimpleSQL replacement: the tables LocalDB reads and writes, and the one info row.
namespace SimpleSQL
{
	static class SaveTemplate
	{
		public const string Schema = @"
CREATE TABLE info (Version INTEGER, DeviceID TEXT, LastPlayerID INTEGER);
INSERT INTO info (Version, DeviceID) VALUES (20, '0');
CREATE TABLE T_Player (PlayerID INTEGER PRIMARY KEY, lvl TEXT, PlayerNM TEXT, LandmarkLvl INTEGER, Exp TEXT, coin TEXT,
	energy_DT INTEGER, frindlyPoint TEXT, happyPoint INTEGER, starPoint TEXT, PicURL TEXT, Lastupdate_DT INTEGER,
	LastSeq INTEGER, SyncStatus INTEGER, invenMax TEXT, LoadStatus INTEGER, tutorial INTEGER);
CREATE TABLE T_Inven (PlayerID INTEGER, CD INTEGER, CD_type INTEGER, cnt INTEGER, SyncStatus INTEGER,
	PRIMARY KEY (PlayerID, CD, CD_type));
CREATE TABLE T_Deploy (PlayerID INTEGER, seqno INTEGER, posX INTEGER, posY INTEGER, dir INTEGER, objstatus INTEGER,
	objCD INTEGER, issue_DT INTEGER, petSeq INTEGER, productKey INTEGER, pet_DT INTEGER, cheerUpCnt INTEGER,
	SyncStatus INTEGER, PRIMARY KEY (PlayerID, seqno));
CREATE TABLE T_Pet (PlayerID INTEGER, seqno INTEGER, petCD INTEGER, petstatus INTEGER, objectno INTEGER,
	petlvl INTEGER, petexp INTEGER, petclass INTEGER, pethp INTEGER, SyncStatus INTEGER, petName TEXT,
	giftTime_DT INTEGER, PRIMARY KEY (PlayerID, seqno));
CREATE TABLE T_World (PlayerID INTEGER, sectorCD INTEGER, SyncStatus INTEGER, PRIMARY KEY (PlayerID, sectorCD));
CREATE TABLE T_Shopopen (PlayerID INTEGER, CD_type INTEGER, CD INTEGER, issue_DT INTEGER, SyncStatus INTEGER,
	PRIMARY KEY (PlayerID, CD_type, CD));
CREATE TABLE T_Quest (PlayerID INTEGER, questCD INTEGER, questStatus INTEGER, data1 INTEGER, data2 INTEGER,
	issue_DT INTEGER, SyncStatus INTEGER, petCD INTEGER, PRIMARY KEY (PlayerID, questCD));
CREATE TABLE T_PetVillain (PlayerID INTEGER, seqno INTEGER, PetSeq INTEGER, VillainCD INTEGER, VillainHP INTEGER,
	issue_DT INTEGER, SyncStatus INTEGER, PRIMARY KEY (PlayerID, seqno));
CREATE TABLE T_UCC (PlayerID INTEGER, UCCType INTEGER, seqno INTEGER, dataType INTEGER, data TEXT, URL TEXT,
	SyncStatus INTEGER, PRIMARY KEY (PlayerID, seqno));
CREATE TABLE T_Skill (PlayerID INTEGER, skillCD INTEGER, issue_DT INTEGER, SyncStatus INTEGER,
	PRIMARY KEY (PlayerID, skillCD));
";
	}
}
