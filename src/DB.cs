/*
 * Holds the game's data tables in memory as string-keyed dictionaries of row objects, one
 * dictionary per row type, and answers lookups by key. Awake first fills the string table from the
 * T_StringPatch resource, so some text can be resolved early. LoadData later reads each Documents
 * text asset line by line, builds one row per line keyed by its KeyIndex, and only after every
 * table is filled calls SetTableLink on each row. Each GetT_ method returns a row or null. A
 * missing key is answered by a placeholder row "99999" in friend and intro scenes, or by an alert
 * dialog elsewhere, and GetString picks the text column for the active language.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// A MonoBehaviour reached through the static instance property. Because Awake marks it
/// DontDestroyOnLoad, the tables filled once stay available to every scene loaded afterwards.
/// </summary>
public class DB : MonoBehaviour
{	
	/// <summary>
	/// Cache behind the instance property. It stays null until a scene search finds a DB component,
	/// and OnApplicationQuit sets it back to null.
	/// </summary>
	static private DB s_instance = null;
	static public DB instance
	{
		// The scene is searched only while the cache is null. A failed search is therefore
		// repeated on every access until some DB object exists, and each such caller gets null
		// plus a log line.
		get
		{	
			if(null == s_instance)
			{
				// FindObjectOfType returns an active DB component in the loaded scenes, or null
				// when there is none; the as cast keeps a null result null.
				s_instance = FindObjectOfType(typeof(DB)) as DB;
				if(null == s_instance)
				{
					// Only a plain log line is written here. The property still returns null, so
					// code that dereferences instance right away fails with
					// NullReferenceException.
					Debug.Log("Fail to get Manager Instance");
				}
			}
			return s_instance;
		}
	}
	
	/// <summary>
	/// After quit, the next access to instance searches the scene again instead of handing back the
	/// cached component.
	/// </summary>
	void OnApplicationQuit()
    {
        s_instance = null;
    }
	
	/// <summary>
	/// Unity calls Awake once when this component is created, before its Start. The string patch is
	/// therefore in place before other code in the scene can reach instance in its own Start.
	/// </summary>
	void Awake()
	{
		// Patch strings go in before LoadData runs, so GetString can resolve those keys before the
		// Documents tables are read. LoadData later adds its string rows to the same dictionary,
		// so the patch keys and the table keys share one key space.
		PreLoadData();
		// Keeps this object, and so every loaded table, alive across scene changes.
		DontDestroyOnLoad(this);
	}
	
	/// <summary>
	/// An empty field gives 0. Otherwise Convert.ToSingle parses with the invariant culture and
	/// throws FormatException on non-numeric text. For example, "2.5" gives 2.5f on every device.
	/// </summary>
	public float ConvertToSingle(string data)
	{
		// A null string fails here with NullReferenceException before any parsing takes place.
		if(data.Length == 0)
			return 0.0f;
		return Convert.ToSingle(data, CultureInfo.InvariantCulture);
	}
	
	/// <summary>
	/// Parses an integer field, and an empty field gives 0. Convert.ToInt32(string) throws
	/// FormatException for non-numeric text such as "1.5". It throws OverflowException outside the
	/// int range, for example "2147483648", which is one more than int.MaxValue.
	/// </summary>
	public int ConvertToInt32(string data)
	{
		if(data.Length == 0)
			return 0;
		// No culture is passed here, unlike ConvertToSingle, so parsing follows the device
		// culture. Plain digit strings such as "120" give 120 under any culture.
		return Convert.ToInt32(data);
	}
	
	/// <summary>
	/// Each table is keyed by its rows' KeyIndex string and filled by LoadData. The string table is
	/// also filled by PreLoadData. These fields are public, so other code can read or change them
	/// directly; the GetT_ methods are the lookups that add the empty-key and missing-key handling.
	/// </summary>
	public Dictionary<string, T_Object> T_ObjectDictionary = new Dictionary<string, T_Object>();
	public Dictionary<string, T_Item> T_ItemDictionary = new Dictionary<string, T_Item>();
	public Dictionary<string, T_Mix> T_MixDictionary = new Dictionary<string, T_Mix>();
	public Dictionary<string, T_Production> T_ProductionDictionary = new Dictionary<string, T_Production>();
	public Dictionary<string, T_Quest> T_QuestDictionary = new Dictionary<string, T_Quest>();
	public Dictionary<string, T_Exp> T_ExpDictionary = new Dictionary<string, T_Exp>();
	public Dictionary<string, T_Market> T_MarketDictionary = new Dictionary<string, T_Market>();
	public Dictionary<string, T_Pet> T_PetDictionary = new Dictionary<string, T_Pet>();
	public Dictionary<string, T_PetLevelInfo> T_PetLevelInfoDictionary = new Dictionary<string, T_PetLevelInfo>();
	/// <summary>
	/// The string table receives rows from four Documents assets and from the patch resource, all
	/// merged under one key space.
	/// </summary>
	public Dictionary<string, T_String> T_StringDictionary = new Dictionary<string, T_String>();
	public Dictionary<string, T_PlayerLevelInfo> T_PlayerLevelInfoDictionary = new Dictionary<string, T_PlayerLevelInfo>();
	public Dictionary<string, T_EventAnimation> T_EventAnimationDictionary = new Dictionary<string, T_EventAnimation>();
	public Dictionary<string, T_PetAnimations> T_PetAnimationsDictionary = new Dictionary<string, T_PetAnimations>();
	public Dictionary<string, T_StoryBook> T_StoryBookDictionary = new Dictionary<string, T_StoryBook>();
	public Dictionary<string, T_BackGround> T_BackGroundDictionary = new Dictionary<string, T_BackGround>();
	public Dictionary<string, T_Sector> T_SectorDictionary = new Dictionary<string, T_Sector>();
	public Dictionary<string, T_ItemGroup> T_ItemGroupDictionary = new Dictionary<string, T_ItemGroup>();
	public Dictionary<string, T_ItemGroupEx> T_ItemGroupExDictionary = new Dictionary<string, T_ItemGroupEx>();
	public Dictionary<string, T_GiftBox> T_GiftBoxDictionary = new Dictionary<string, T_GiftBox>();
	public Dictionary<string, T_Adventure> T_AdventureDictionary = new Dictionary<string, T_Adventure>();
	public Dictionary<string, T_VillainCreate> T_VillainCreateDictionary = new Dictionary<string, T_VillainCreate>();
	public Dictionary<string, T_VillainPet> T_VillainPetDictionary = new Dictionary<string, T_VillainPet>();
	public Dictionary<string, T_Skill> T_SkillDictionary = new Dictionary<string, T_Skill>();
	public Dictionary<string, T_StringQuest> T_StringQuestDictionary = new Dictionary<string, T_StringQuest>();
	public Dictionary<string, T_LandMarkLevelInfo> T_LandMarkLevelInfoDictionary = new Dictionary<string, T_LandMarkLevelInfo>();
	public Dictionary<string, T_Levelup> T_LevelupDictionary = new Dictionary<string, T_Levelup>();
	public Dictionary<string, T_PetCollectionReward> T_PetCollectionRewardDictionary = new Dictionary<string, T_PetCollectionReward>();
	public Dictionary<string, T_Tip> T_TipDictionary = new Dictionary<string, T_Tip>();
	public Dictionary<string, T_EggHatch> T_EggHatchDictionary = new Dictionary<string, T_EggHatch>();
	public Dictionary<string, T_PetUpgradeInfo> T_PetUpgradeInfoDictionary = new Dictionary<string, T_PetUpgradeInfo>();
	public Dictionary<string, T_Cooperation> T_CooperationDictionary = new Dictionary<string, T_Cooperation>();
	public Dictionary<string, T_Raid> T_RaidDictionary = new Dictionary<string, T_Raid>();
	public Dictionary<string, T_SoloRaid> T_SoloRaidDictionary = new Dictionary<string, T_SoloRaid>();
	public Dictionary<string, T_MagicBag> T_MagicBagDictionary = new Dictionary<string, T_MagicBag>();
	
	/// <summary>
	/// Row lookup by key. The thirty-three other GetT_ methods below have the same shape, each over
	/// its own dictionary, and differ only in the log text and log level.
	/// </summary>
	public T_Object GetT_Object(string key)
	{
		// An empty key returns null at once, with no dialog and no log. A null key instead throws
		// NullReferenceException on Length, which happens outside the try and so reaches the
		// caller.
		if(key.Length == 0)
			return null;
		
		// The indexer throws KeyNotFoundException for a missing key. The bare catch takes it, and
		// any other exception as well, and turns it into the fallback below.
		try
		{
			return T_ObjectDictionary[key];
		}
		catch
		{
            // In the friend and intro scenes a missing row is replaced without any dialog. The row
            // stored under key "99999" is returned in its place when the table has one; otherwise
            // an error is logged and null is returned.
            if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE || SceneManager.instance.sceneStatus == SCENE_STATUS.INTRO_SCENE)
			{
				// For example, GetT_Object("123") with no row "123" but with a row "99999" returns
				// the "99999" row, and nothing is logged.
				if(T_ObjectDictionary.ContainsKey("99999"))
					return T_ObjectDictionary["99999"];
				Debug.LogError("KeyIndex Not Found : T_Object : " + key);
				return null;
			}
			else
			{
				// In every other scene, the text for DB_UPDATE_ERROR is fetched through GetString
				// and shown in an AndroidManager dialog, and the caller still receives null.
				// Callers of any getter therefore have to cope with null both for empty keys and
				// for unknown keys.
				string message = GetString("DB_UPDATE_ERROR");
				AndroidManager.Instance.showAlertDialog(message);
				Debug.LogError("KeyIndex Not Found : T_Object : " + key);
				return null;
			}
		}
	}
	
	/// <summary>
	/// Same lookup against T_ItemDictionary, which LoadData fills from Documents/T_Item.
	/// </summary>
	public T_Item GetT_Item(string key)
	{
		if(key.Length == 0)
			return null;
		try
		{
			return T_ItemDictionary[key];
		}
		catch
		{
            // The placeholder key "99999" is looked up with ContainsKey instead of the indexer, so
            // a table without that row cannot throw a second time inside the catch.
            if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE || SceneManager.instance.sceneStatus == SCENE_STATUS.INTRO_SCENE)
			{
				if(T_ItemDictionary.ContainsKey("99999"))
					return T_ItemDictionary["99999"];
				Debug.LogError("KeyIndex Not Found : T_Item : " + key);
				return null;
			}
			else
			{
				string message = GetString("DB_UPDATE_ERROR");
				AndroidManager.Instance.showAlertDialog(message);
				Debug.LogError("KeyIndex Not Found : T_Item : " + key);
				return null;
			}
		}
	}
	
	/// <summary>
	/// T_MixDictionary comes from Documents/T_Mix. A miss outside the friend and intro scenes
	/// raises the DB_UPDATE_ERROR dialog and logs an error that names T_Mix and the key.
	/// </summary>
	public T_Mix GetT_Mix(string key)
	{
		if(key.Length == 0)
			return null;
		
		try
		{
			return T_MixDictionary[key];
		}
		catch
		{
            if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE || SceneManager.instance.sceneStatus == SCENE_STATUS.INTRO_SCENE)
			{
				if(T_MixDictionary.ContainsKey("99999"))
					return T_MixDictionary["99999"];
				Debug.LogError("KeyIndex Not Found : T_Mix : " + key);
				return null;
			}
			else
			{
				string message = GetString("DB_UPDATE_ERROR");
				AndroidManager.Instance.showAlertDialog(message);
				Debug.LogError("KeyIndex Not Found : T_Mix : " + key);
				return null;
			}
		}
	}

	/// <summary>
	/// Lookup in T_ProductionDictionary, filled from Documents/T_Production. The table name in the
	/// log text points a console reader straight at the asset that lacks the key.
	/// </summary>
	public T_Production GetT_Production(string key)
	{
		if(key.Length == 0)
			return null;
		
		try
		{
			return T_ProductionDictionary[key];
		}
		catch
		{
            if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE || SceneManager.instance.sceneStatus == SCENE_STATUS.INTRO_SCENE)
			{
				if(T_ProductionDictionary.ContainsKey("99999"))
					return T_ProductionDictionary["99999"];
				Debug.LogError("KeyIndex Not Found : T_Production : " + key);
				return null;
			}
			else
			{
				string message = GetString("DB_UPDATE_ERROR");
				AndroidManager.Instance.showAlertDialog(message);
				Debug.LogError("KeyIndex Not Found : T_Production : " + key);
				return null;
			}
		}
	}
	
	/// <summary>
	/// Quest rows from Documents/T_Quest. T_StringQuestDictionary is a separate table with its own
	/// asset and its own getter.
	/// </summary>
	public T_Quest GetT_Quest(string key)
	{
		if(key.Length == 0)
			return null;
		
		try
		{
			return T_QuestDictionary[key];
		}
		catch
		{
            if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE || SceneManager.instance.sceneStatus == SCENE_STATUS.INTRO_SCENE)
			{
				if(T_QuestDictionary.ContainsKey("99999"))
					return T_QuestDictionary["99999"];
				Debug.LogError("KeyIndex Not Found : T_Quest : " + key);
				return null;
			}
			else
			{
				string message = GetString("DB_UPDATE_ERROR");
				AndroidManager.Instance.showAlertDialog(message);
				Debug.LogError("KeyIndex Not Found : T_Quest : " + key);
				return null;
			}
		}
	}
	
	/// <summary>
	/// Rows from Documents/T_Exp. The key is the raw KeyIndex string, so a caller with a number
	/// must pass its exact text form, for example "5" rather than "05", unless the table stores it
	/// that way.
	/// </summary>
	public T_Exp GetT_Exp(string key)
	{
		if(key.Length == 0)
			return null;
		
		try
		{
			return T_ExpDictionary[key];
		}
		catch
		{
            if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE || SceneManager.instance.sceneStatus == SCENE_STATUS.INTRO_SCENE)
			{
				if(T_ExpDictionary.ContainsKey("99999"))
					return T_ExpDictionary["99999"];
				Debug.LogError("KeyIndex Not Found : T_Exp : " + key);
				return null;
			}
			else
			{
				string message = GetString("DB_UPDATE_ERROR");
				AndroidManager.Instance.showAlertDialog(message);
				Debug.LogError("KeyIndex Not Found : T_Exp : " + key);
				return null;
			}
		}
	}
	
	/// <summary>
	/// Rows from Documents/T_Market, looked up exactly like the other tables.
	/// </summary>
	public T_Market GetT_Market(string key)
	{
		if(key.Length == 0)
			return null;
		
		try
		{
			return T_MarketDictionary[key];
		}
		catch
		{
            if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE || SceneManager.instance.sceneStatus == SCENE_STATUS.INTRO_SCENE)
			{
				if(T_MarketDictionary.ContainsKey("99999"))
					return T_MarketDictionary["99999"];
				Debug.LogError("KeyIndex Not Found : T_Market : " + key);
				return null;
			}
			else
			{
				string message = GetString("DB_UPDATE_ERROR");
				AndroidManager.Instance.showAlertDialog(message);
				Debug.LogError("KeyIndex Not Found : T_Market : " + key);
				return null;
			}
		}
	}

	/// <summary>
	/// Rows from Documents/T_Pet. For example, GetT_Pet("") returns null silently, while an absent
	/// key in any scene other than friend or intro shows the dialog and returns null.
	/// </summary>
	public T_Pet GetT_Pet(string key)
	{
		if(key.Length == 0)
			return null;
		
		try
		{
			return T_PetDictionary[key];
		}
		catch
		{
            if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE || SceneManager.instance.sceneStatus == SCENE_STATUS.INTRO_SCENE)
			{
				if(T_PetDictionary.ContainsKey("99999"))
					return T_PetDictionary["99999"];
				Debug.LogError("KeyIndex Not Found : T_Pet : " + key);
				return null;
			}
			else
			{
				string message = GetString("DB_UPDATE_ERROR");
				AndroidManager.Instance.showAlertDialog(message);
				Debug.LogError("KeyIndex Not Found : T_Pet : " + key);
				return null;
			}
		}
	}

	/// <summary>
	/// Rows from Documents/T_PetLevelInfo.
	/// </summary>
	public T_PetLevelInfo GetT_PetLevelInfo(string key)
	{
		if(key.Length == 0)
			return null;
		
		try
		{
			return T_PetLevelInfoDictionary[key];
		}
		catch
		{
            if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE || SceneManager.instance.sceneStatus == SCENE_STATUS.INTRO_SCENE)
			{
				if(T_PetLevelInfoDictionary.ContainsKey("99999"))
					return T_PetLevelInfoDictionary["99999"];
				Debug.LogError("KeyIndex Not Found : T_PetLevelInfo : " + key);
				return null;
			}
			else
			{
				string message = GetString("DB_UPDATE_ERROR");
				AndroidManager.Instance.showAlertDialog(message);
				Debug.LogError("KeyIndex Not Found : T_PetLevelInfo : " + key);
				return null;
			}
		}
	}

	/// <summary>
	/// GetString calls this for every text lookup, so its fallback runs for missing text keys too.
	/// In friend and intro scenes GetString may receive the "99999" row; elsewhere a miss here
	/// opens the DB_UPDATE_ERROR dialog before GetString returns the key.
	/// </summary>
	public T_String GetT_String(string key)
	{
		if(key.Length == 0)
			return null;
		
		try
		{
			// Rows here may come from T_StringPatch, T_String, T_StringPet, T_StringObject or
			// T_StringItem, and the lookup does not tell which source a row came from.
			return T_StringDictionary[key];
		}
		catch
		{
            if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE || SceneManager.instance.sceneStatus == SCENE_STATUS.INTRO_SCENE)
			{
				if(T_StringDictionary.ContainsKey("99999"))
					return T_StringDictionary["99999"];
				Debug.LogError("KeyIndex Not Found : T_String : " + key);
				return null;
			}
			else
			{
				// Outside friend and intro scenes, this branch reaches GetString, which calls back
				// into this same method for the DB_UPDATE_ERROR key.
				string message = GetString("DB_UPDATE_ERROR");
				AndroidManager.Instance.showAlertDialog(message);
				Debug.LogError("KeyIndex Not Found : T_String : " + key);
				return null;
			}
		}
	}

	/// <summary>
	/// Rows from Documents/T_PlayerLevelInfo.
	/// </summary>
	public T_PlayerLevelInfo GetT_PlayerLevelInfo(string key)
	{
		if(key.Length == 0)
			return null;
		
		try
		{
			return T_PlayerLevelInfoDictionary[key];
		}
		catch
		{
            if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE || SceneManager.instance.sceneStatus == SCENE_STATUS.INTRO_SCENE)
			{
				if(T_PlayerLevelInfoDictionary.ContainsKey("99999"))
					return T_PlayerLevelInfoDictionary["99999"];
				Debug.LogError("KeyIndex Not Found : T_PlayerLevelInfo : " + key);
				return null;
			}
			else
			{
				string message = GetString("DB_UPDATE_ERROR");
				AndroidManager.Instance.showAlertDialog(message);
				Debug.LogError("KeyIndex Not Found : T_PlayerLevelInfo : " + key);
				return null;
			}
		}
	}

	/// <summary>
	/// Rows from Documents/T_EventAnimation.
	/// </summary>
	public T_EventAnimation GetT_EventAnimation(string key)
	{
		if(key.Length == 0)
			return null;
		
		try
		{
			return T_EventAnimationDictionary[key];
		}
		catch
		{
            if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE || SceneManager.instance.sceneStatus == SCENE_STATUS.INTRO_SCENE)
			{
				if(T_EventAnimationDictionary.ContainsKey("99999"))
					return T_EventAnimationDictionary["99999"];
				Debug.LogError("KeyIndex Not Found : T_EventAnimation : " + key);
				return null;
			}
			else
			{
				string message = GetString("DB_UPDATE_ERROR");
				AndroidManager.Instance.showAlertDialog(message);
				Debug.LogError("KeyIndex Not Found : T_EventAnimation : " + key);
				return null;
			}
		}
	}

	/// <summary>
	/// Rows from Documents/T_PetAnimations.
	/// </summary>
	public T_PetAnimations GetT_PetAnimations(string key)
	{
		if(key.Length == 0)
			return null;
		
		try
		{
			return T_PetAnimationsDictionary[key];
		}
		catch
		{
            if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE || SceneManager.instance.sceneStatus == SCENE_STATUS.INTRO_SCENE)
			{
				if(T_PetAnimationsDictionary.ContainsKey("99999"))
					return T_PetAnimationsDictionary["99999"];
				Debug.LogError("KeyIndex Not Found : T_PetAnimations : " + key);
				return null;
			}
			else
			{
				string message = GetString("DB_UPDATE_ERROR");
				AndroidManager.Instance.showAlertDialog(message);
				Debug.LogError("KeyIndex Not Found : T_PetAnimations : " + key);
				return null;
			}
		}
	}

	/// <summary>
	/// Rows from Documents/T_StoryBook.
	/// </summary>
	public T_StoryBook GetT_StoryBook(string key)
	{
		if(key.Length == 0)
			return null;
		
		try
		{
			return T_StoryBookDictionary[key];
		}
		catch
		{
            if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE || SceneManager.instance.sceneStatus == SCENE_STATUS.INTRO_SCENE)
			{
				if(T_StoryBookDictionary.ContainsKey("99999"))
					return T_StoryBookDictionary["99999"];
				Debug.LogError("KeyIndex Not Found : T_StoryBook : " + key);
				return null;
			}
			else
			{
				string message = GetString("DB_UPDATE_ERROR");
				AndroidManager.Instance.showAlertDialog(message);
				Debug.LogError("KeyIndex Not Found : T_StoryBook : " + key);
				return null;
			}
		}
	}

	/// <summary>
	/// Rows from Documents/T_BackGround.
	/// </summary>
	public T_BackGround GetT_BackGround(string key)
	{
		if(key.Length == 0)
			return null;
		
		try
		{
			return T_BackGroundDictionary[key];
		}
		catch
		{
            if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE || SceneManager.instance.sceneStatus == SCENE_STATUS.INTRO_SCENE)
			{
				if(T_BackGroundDictionary.ContainsKey("99999"))
					return T_BackGroundDictionary["99999"];
				Debug.LogError("KeyIndex Not Found : T_BackGround : " + key);
				return null;
			}
			else
			{
				string message = GetString("DB_UPDATE_ERROR");
				AndroidManager.Instance.showAlertDialog(message);
				Debug.LogError("KeyIndex Not Found : T_BackGround : " + key);
				return null;
			}
		}
	}

	/// <summary>
	/// Rows from Documents/T_Sector.
	/// </summary>
	public T_Sector GetT_Sector(string key)
	{
		if(key.Length == 0)
			return null;
		
		try
		{
			return T_SectorDictionary[key];
		}
		catch
		{
            if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE || SceneManager.instance.sceneStatus == SCENE_STATUS.INTRO_SCENE)
			{
				if(T_SectorDictionary.ContainsKey("99999"))
					return T_SectorDictionary["99999"];
				Debug.LogError("KeyIndex Not Found : T_Sector : " + key);
				return null;
			}
			else
			{
				string message = GetString("DB_UPDATE_ERROR");
				AndroidManager.Instance.showAlertDialog(message);
				Debug.LogError("KeyIndex Not Found : T_Sector : " + key);
				return null;
			}
		}
	}

	/// <summary>
	/// Rows from Documents/T_ItemGroup. T_ItemGroupEx below is a separate table with its own asset
	/// and dictionary.
	/// </summary>
	public T_ItemGroup GetT_ItemGroup(string key)
	{
		if(key.Length == 0)
			return null;
		
		try
		{
			return T_ItemGroupDictionary[key];
		}
		catch
		{
            if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE || SceneManager.instance.sceneStatus == SCENE_STATUS.INTRO_SCENE)
			{
				if(T_ItemGroupDictionary.ContainsKey("99999"))
					return T_ItemGroupDictionary["99999"];
				Debug.LogError("KeyIndex Not Found : T_ItemGroup : " + key);
				return null;
			}
			else
			{
				string message = GetString("DB_UPDATE_ERROR");
				AndroidManager.Instance.showAlertDialog(message);
				Debug.LogError("KeyIndex Not Found : T_ItemGroup : " + key);
				return null;
			}
		}
	}

	/// <summary>
	/// Rows from Documents/T_ItemGroupEx.
	/// </summary>
	public T_ItemGroupEx GetT_ItemGroupEx(string key)
	{
		if(key.Length == 0)
			return null;
		
		try
		{
			return T_ItemGroupExDictionary[key];
		}
		catch
		{
            if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE || SceneManager.instance.sceneStatus == SCENE_STATUS.INTRO_SCENE)
			{
				if(T_ItemGroupExDictionary.ContainsKey("99999"))
					return T_ItemGroupExDictionary["99999"];
				Debug.LogError("KeyIndex Not Found : T_ItemGroupEx : " + key);
				return null;
			}
			else
			{
				string message = GetString("DB_UPDATE_ERROR");
				AndroidManager.Instance.showAlertDialog(message);
				Debug.LogError("KeyIndex Not Found : T_ItemGroupEx : " + key);
				return null;
			}
		}
	}

	/// <summary>
	/// Rows from Documents/T_GiftBox.
	/// </summary>
	public T_GiftBox GetT_GiftBox(string key)
	{
		if(key.Length == 0)
			return null;
		
		try
		{
			return T_GiftBoxDictionary[key];
		}
		catch
		{
            if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE || SceneManager.instance.sceneStatus == SCENE_STATUS.INTRO_SCENE)
			{
				if(T_GiftBoxDictionary.ContainsKey("99999"))
					return T_GiftBoxDictionary["99999"];
				Debug.LogError("KeyIndex Not Found : T_GiftBox : " + key);
				return null;
			}
			else
			{
				string message = GetString("DB_UPDATE_ERROR");
				AndroidManager.Instance.showAlertDialog(message);
				Debug.LogError("KeyIndex Not Found : T_GiftBox : " + key);
				return null;
			}
		}
	}

	/// <summary>
	/// Rows from Documents/T_Adventure.
	/// </summary>
	public T_Adventure GetT_Adventure(string key)
	{
		if(key.Length == 0)
			return null;
		
		try
		{
			return T_AdventureDictionary[key];
		}
		catch
		{
            if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE || SceneManager.instance.sceneStatus == SCENE_STATUS.INTRO_SCENE)
			{
				if(T_AdventureDictionary.ContainsKey("99999"))
					return T_AdventureDictionary["99999"];
				Debug.LogError("KeyIndex Not Found : T_Adventure : " + key);
				return null;
			}
			else
			{
				// In this getter the branch for other scenes writes no log line, so only the
				// dialog marks a missing T_Adventure key.
				string message = GetString("DB_UPDATE_ERROR");
				AndroidManager.Instance.showAlertDialog(message);
				return null;
			}
		}
	}
	
	/// <summary>
	/// Rows from Documents/T_VillainCreate.
	/// </summary>
	public T_VillainCreate GetT_VillainCreate(string key)
	{
		if(key.Length == 0)
			return null;
		
		try
		{
			return T_VillainCreateDictionary[key];
		}
		catch
		{
            if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE || SceneManager.instance.sceneStatus == SCENE_STATUS.INTRO_SCENE)
			{
				if(T_VillainCreateDictionary.ContainsKey("99999"))
					return T_VillainCreateDictionary["99999"];
				Debug.LogError("KeyIndex Not Found : T_VillainCreate : " + key);
				return null;
			}
			else
			{
				string message = GetString("DB_UPDATE_ERROR");
				AndroidManager.Instance.showAlertDialog(message);
				Debug.LogError("KeyIndex Not Found : T_VillainCreate : " + key);
				return null;
			}
		}
	}

	/// <summary>
	/// Rows from Documents/T_VillainPet. A miss here is written with Debug.Log rather than
	/// Debug.LogError, so it appears as an info line. The Skill, StringQuest, Levelup,
	/// PetCollectionReward and Tip getters log the same way.
	/// </summary>
	public T_VillainPet GetT_VillainPet(string key)
	{
		if(key.Length == 0)
			return null;
		
		try
		{
			return T_VillainPetDictionary[key];
		}
		catch
		{
            if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE || SceneManager.instance.sceneStatus == SCENE_STATUS.INTRO_SCENE)
			{
				if(T_VillainPetDictionary.ContainsKey("99999"))
					return T_VillainPetDictionary["99999"];
				Debug.Log("KeyIndex Not Found : T_VillainPet : " + key);
				return null;
			}
			else
			{
				string message = GetString("DB_UPDATE_ERROR");
				AndroidManager.Instance.showAlertDialog(message);
				Debug.Log("KeyIndex Not Found : T_VillainPet : " + key);
				return null;
			}
		}
	}

	/// <summary>
	/// Rows from Documents/T_Skill; misses are logged at info level.
	/// </summary>
	public T_Skill GetT_Skill(string key)
	{
		if(key.Length == 0)
			return null;
		
		try
		{
			return T_SkillDictionary[key];
		}
		catch
		{
            if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE || SceneManager.instance.sceneStatus == SCENE_STATUS.INTRO_SCENE)
			{
				if(T_SkillDictionary.ContainsKey("99999"))
					return T_SkillDictionary["99999"];
				Debug.Log("KeyIndex Not Found : T_Skill : " + key);
				return null;
			}
			else
			{
				string message = GetString("DB_UPDATE_ERROR");
				AndroidManager.Instance.showAlertDialog(message);
				Debug.Log("KeyIndex Not Found : T_Skill : " + key);
				return null;
			}
		}
	}

	/// <summary>
	/// Rows from Documents/T_StringQuest. These rows are kept apart from T_StringDictionary, so
	/// GetString does not see them.
	/// </summary>
	public T_StringQuest GetT_StringQuest(string key)
	{
		if(key.Length == 0)
			return null;
		
		try
		{
			return T_StringQuestDictionary[key];
		}
		catch
		{
            if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE || SceneManager.instance.sceneStatus == SCENE_STATUS.INTRO_SCENE)
			{
				if(T_StringQuestDictionary.ContainsKey("99999"))
					return T_StringQuestDictionary["99999"];
				Debug.Log("KeyIndex Not Found : T_StringQuest : " + key);
				return null;
			}
			else
			{
				string message = GetString("DB_UPDATE_ERROR");
				AndroidManager.Instance.showAlertDialog(message);
				Debug.Log("KeyIndex Not Found : T_StringQuest : " + key);
				return null;
			}
		}
	}

	/// <summary>
	/// Rows from Documents/T_LandMarkLevelInfo; misses are logged as errors again.
	/// </summary>
	public T_LandMarkLevelInfo GetT_LandMarkLevelInfo(string key)
	{
		if(key.Length == 0)
			return null;
		
		try
		{
			return T_LandMarkLevelInfoDictionary[key];
		}
		catch
		{
            if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE || SceneManager.instance.sceneStatus == SCENE_STATUS.INTRO_SCENE)
			{
				if(T_LandMarkLevelInfoDictionary.ContainsKey("99999"))
					return T_LandMarkLevelInfoDictionary["99999"];
				Debug.LogError("KeyIndex Not Found : T_LandMarkLevelInfo : " + key);
				return null;
			}
			else
			{
				string message = GetString("DB_UPDATE_ERROR");
				AndroidManager.Instance.showAlertDialog(message);
				Debug.LogError("KeyIndex Not Found : T_LandMarkLevelInfo : " + key);
				return null;
			}
		}
	}

	/// <summary>
	/// Rows from Documents/T_Levelup; misses are logged at info level.
	/// </summary>
	public T_Levelup GetT_Levelup(string key)
	{
		if(key.Length == 0)
			return null;
		
		try
		{
			return T_LevelupDictionary[key];
		}
		catch
		{
            if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE || SceneManager.instance.sceneStatus == SCENE_STATUS.INTRO_SCENE)
			{
				if(T_LevelupDictionary.ContainsKey("99999"))
					return T_LevelupDictionary["99999"];
				Debug.Log("KeyIndex Not Found : T_Levelup : " + key);
				return null;
			}
			else
			{
				string message = GetString("DB_UPDATE_ERROR");
				AndroidManager.Instance.showAlertDialog(message);
				Debug.Log("KeyIndex Not Found : T_Levelup : " + key);
				return null;
			}
		}
	}

	/// <summary>
	/// Rows from Documents/T_PetCollectionReward; misses are logged at info level.
	/// </summary>
	public T_PetCollectionReward GetT_PetCollectionReward(string key)
	{
		if(key.Length == 0)
			return null;
		
		try
		{
			return T_PetCollectionRewardDictionary[key];
		}
		catch
		{
            if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE || SceneManager.instance.sceneStatus == SCENE_STATUS.INTRO_SCENE)
			{
				if(T_PetCollectionRewardDictionary.ContainsKey("99999"))
					return T_PetCollectionRewardDictionary["99999"];
				Debug.Log("KeyIndex Not Found : T_PetCollectionReward : " + key);
				return null;
			}
			else
			{
				string message = GetString("DB_UPDATE_ERROR");
				AndroidManager.Instance.showAlertDialog(message);
				Debug.Log("KeyIndex Not Found : T_PetCollectionReward : " + key);
				return null;
			}
		}
	}
	
	/// <summary>
	/// Rows from Documents/T_Tip; misses are logged at info level.
	/// </summary>
	public T_Tip GetT_Tip(string key)
	{
		if(key.Length == 0)
			return null;
		
		try
		{
			return T_TipDictionary[key];
		}
		catch
		{
            if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE || SceneManager.instance.sceneStatus == SCENE_STATUS.INTRO_SCENE)
			{
				if(T_TipDictionary.ContainsKey("99999"))
					return T_TipDictionary["99999"];
				Debug.Log("KeyIndex Not Found : T_Tip : " + key);
				return null;
			}
			else
			{
				string message = GetString("DB_UPDATE_ERROR");
				AndroidManager.Instance.showAlertDialog(message);
				Debug.Log("KeyIndex Not Found : T_Tip : " + key);
				return null;
			}
		}
	}

	/// <summary>
	/// Rows from Documents/T_EggHatch.
	/// </summary>
	public T_EggHatch GetT_EggHatch(string key)
	{
		if(key.Length == 0)
			return null;
		
		try
		{
			return T_EggHatchDictionary[key];
		}
		catch
		{
            if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE || SceneManager.instance.sceneStatus == SCENE_STATUS.INTRO_SCENE)
			{
				if(T_EggHatchDictionary.ContainsKey("99999"))
					return T_EggHatchDictionary["99999"];
				Debug.LogError("KeyIndex Not Found : T_EggHatch : " + key);
				return null;
			}
			else
			{
				string message = GetString("DB_UPDATE_ERROR");
				AndroidManager.Instance.showAlertDialog(message);
				Debug.LogError("KeyIndex Not Found : T_EggHatch : " + key);
				return null;
			}
		}
	}

	/// <summary>
	/// Rows from Documents/T_PetUpgradeInfo.
	/// </summary>
	public T_PetUpgradeInfo GetT_PetUpgradeInfo(string key)
	{
		if(key.Length == 0)
			return null;
		
		try
		{
			return T_PetUpgradeInfoDictionary[key];
		}
		catch
		{
            if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE || SceneManager.instance.sceneStatus == SCENE_STATUS.INTRO_SCENE)
			{
				if(T_PetUpgradeInfoDictionary.ContainsKey("99999"))
					return T_PetUpgradeInfoDictionary["99999"];
				Debug.LogError("KeyIndex Not Found : T_PetUpgradeInfo : " + key);
				return null;
			}
			else
			{
				string message = GetString("DB_UPDATE_ERROR");
				AndroidManager.Instance.showAlertDialog(message);
				Debug.LogError("KeyIndex Not Found : T_PetUpgradeInfo : " + key);
				return null;
			}
		}
	}

	/// <summary>
	/// Rows from Documents/T_Cooperation.
	/// </summary>
	public T_Cooperation GetT_Cooperation(string key)
	{
		if(key.Length == 0)
			return null;
		
		try
		{
			return T_CooperationDictionary[key];
		}
		catch
		{
			if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE || SceneManager.instance.sceneStatus == SCENE_STATUS.INTRO_SCENE)
			{
				if(T_CooperationDictionary.ContainsKey("99999"))
					return T_CooperationDictionary["99999"];
				Debug.LogError("KeyIndex Not Found : T_Cooperation : " + key);
				return null;
			}
			else
			{
				string message = GetString("DB_UPDATE_ERROR");
				AndroidManager.Instance.showAlertDialog(message);
				Debug.LogError("KeyIndex Not Found : T_Cooperation : " + key);
				return null;
			}
		}
	}

	/// <summary>
	/// Rows from Documents/T_Raid. T_SoloRaid below is a separate table.
	/// </summary>
	public T_Raid GetT_Raid(string key)
	{
		if(key.Length == 0)
			return null;
		
		try
		{
			return T_RaidDictionary[key];
		}
		catch
		{
            if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE || SceneManager.instance.sceneStatus == SCENE_STATUS.INTRO_SCENE)
			{
				if(T_RaidDictionary.ContainsKey("99999"))
					return T_RaidDictionary["99999"];
				Debug.LogError("KeyIndex Not Found : T_Raid : " + key);
				return null;
			}
			else
			{
				string message = GetString("DB_UPDATE_ERROR");
				AndroidManager.Instance.showAlertDialog(message);
				Debug.LogError("KeyIndex Not Found : T_Raid : " + key);
				return null;
			}
		}
	}

	/// <summary>
	/// Rows from Documents/T_SoloRaid.
	/// </summary>
	public T_SoloRaid GetT_SoloRaid(string key)
	{
		if(key.Length == 0)
			return null;
		
		try
		{
			return T_SoloRaidDictionary[key];
		}
		catch
		{
            if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE || SceneManager.instance.sceneStatus == SCENE_STATUS.INTRO_SCENE)
			{
				if(T_SoloRaidDictionary.ContainsKey("99999"))
					return T_SoloRaidDictionary["99999"];
				Debug.LogError("KeyIndex Not Found : T_SoloRaid : " + key);
				return null;
			}
			else
			{
				string message = GetString("DB_UPDATE_ERROR");
				AndroidManager.Instance.showAlertDialog(message);
				Debug.LogError("KeyIndex Not Found : T_SoloRaid : " + key);
				return null;
			}
		}
	}

	/// <summary>
	/// Rows from Documents/T_MagicBag, the last table both read and linked by LoadData.
	/// </summary>
	public T_MagicBag GetT_MagicBag(string key)
	{
		if(key.Length == 0)
			return null;
		
		try
		{
			return T_MagicBagDictionary[key];
		}
		catch
		{
            if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE || SceneManager.instance.sceneStatus == SCENE_STATUS.INTRO_SCENE)
			{
				if(T_MagicBagDictionary.ContainsKey("99999"))
					return T_MagicBagDictionary["99999"];
				Debug.LogError("KeyIndex Not Found : T_MagicBag : " + key);
				return null;
			}
			else
			{
				string message = GetString("DB_UPDATE_ERROR");
				AndroidManager.Instance.showAlertDialog(message);
				Debug.LogError("KeyIndex Not Found : T_MagicBag : " + key);
				return null;
			}
		}
	}
	
	/// <summary>
	/// Reads every Documents table through GameManager.instance.LoadAsset, one row per text line,
	/// and then links the rows. GameManager.instance must be available when this runs, and any
	/// GetT_ call made before it finds only the patch strings. The T_StringPatch rows from
	/// PreLoadData are already in T_StringDictionary by then.
	/// </summary>
	public void LoadData()
	{
		// The whole load is skipped once T_ObjectDictionary holds two or more rows. With zero or
		// one row it reloads, and re-adding a key that is already present makes Dictionary.Add
		// throw ArgumentException.
		if(T_ObjectDictionary.Count > 1)
			return;
		
		string temp;
		
		string assetString = "Documents/T_Object";

		// The as cast yields null when the asset is missing or is not a TextAsset. ToString on
		// null then throws NullReferenceException, which stops the load: tables read earlier stay
		// filled, later ones stay empty, and no links are set.
		TextAsset asset = GameManager.instance.LoadAsset(assetString) as TextAsset;
		// TextAsset.ToString returns the asset's text. StringReader then hands out one line per
		// ReadLine call, without its line break.
		StringReader sr = new StringReader(asset.ToString());
		// ReadLine returns null only at the end of the text. Every line, including a last line
		// with no trailing newline, becomes a row, and a final newline does not add an extra empty
		// line.
		while ((temp = sr.ReadLine()) != null)
		{
			// Each row type parses its own line in its constructor and exposes its key as
			// KeyIndex.
			T_Object newData = new T_Object(temp);
		    // Add throws ArgumentException on a repeated KeyIndex, so every key within a table
		    // must be unique. One duplicate ends LoadData, leaving later tables unfilled and no
		    // links set.
		    T_ObjectDictionary.Add(newData.KeyIndex, newData);
		}

		
		assetString = "Documents/T_Item";

		asset = GameManager.instance.LoadAsset(assetString) as TextAsset;
		sr = new StringReader(asset.ToString());
		while ((temp = sr.ReadLine()) != null)
		{
			T_Item newData = new T_Item(temp);
		    T_ItemDictionary.Add(newData.KeyIndex, newData);
		}

		
		assetString = "Documents/T_Mix";

		asset = GameManager.instance.LoadAsset(assetString) as TextAsset;
		sr = new StringReader(asset.ToString());
		while ((temp = sr.ReadLine()) != null)
		{
			T_Mix newData = new T_Mix(temp);
		    T_MixDictionary.Add(newData.KeyIndex, newData);
		}

		
		assetString = "Documents/T_Production";

		asset = GameManager.instance.LoadAsset(assetString) as TextAsset;
		sr = new StringReader(asset.ToString());
		while ((temp = sr.ReadLine()) != null)
		{
			T_Production newData = new T_Production(temp);
		    T_ProductionDictionary.Add(newData.KeyIndex, newData);
		}

		
		assetString = "Documents/T_Quest";

		asset = GameManager.instance.LoadAsset(assetString) as TextAsset;
		sr = new StringReader(asset.ToString());
		while ((temp = sr.ReadLine()) != null)
		{
			T_Quest newData = new T_Quest(temp);
		    T_QuestDictionary.Add(newData.KeyIndex, newData);
		}

		
		assetString = "Documents/T_Exp";

		asset = GameManager.instance.LoadAsset(assetString) as TextAsset;
		sr = new StringReader(asset.ToString());
		while ((temp = sr.ReadLine()) != null)
		{
			T_Exp newData = new T_Exp(temp);
		    T_ExpDictionary.Add(newData.KeyIndex, newData);
		}

		
		assetString = "Documents/T_Market";

		asset = GameManager.instance.LoadAsset(assetString) as TextAsset;
		sr = new StringReader(asset.ToString());
		while ((temp = sr.ReadLine()) != null)
		{
			T_Market newData = new T_Market(temp);
		    T_MarketDictionary.Add(newData.KeyIndex, newData);
		}

		
		assetString = "Documents/T_Pet";

		asset = GameManager.instance.LoadAsset(assetString) as TextAsset;
		sr = new StringReader(asset.ToString());
		while ((temp = sr.ReadLine()) != null)
		{
			T_Pet newData = new T_Pet(temp);
		    T_PetDictionary.Add(newData.KeyIndex, newData);
		}

		
		assetString = "Documents/T_PetLevelInfo";

		asset = GameManager.instance.LoadAsset(assetString) as TextAsset;
		sr = new StringReader(asset.ToString());
		while ((temp = sr.ReadLine()) != null)
		{
			T_PetLevelInfo newData = new T_PetLevelInfo(temp);
		    T_PetLevelInfoDictionary.Add(newData.KeyIndex, newData);
		}

		
		// These rows go into the same dictionary that PreLoadData already filled. A key present in
		// both the patch and this table makes Add throw.
		assetString = "Documents/T_String";

		asset = GameManager.instance.LoadAsset(assetString) as TextAsset;
		sr = new StringReader(asset.ToString());
		while ((temp = sr.ReadLine()) != null)
		{
			T_String newData = new T_String(temp);
		    T_StringDictionary.Add(newData.KeyIndex, newData);
		}

		
		assetString = "Documents/T_PlayerLevelInfo";

		asset = GameManager.instance.LoadAsset(assetString) as TextAsset;
		sr = new StringReader(asset.ToString());
		while ((temp = sr.ReadLine()) != null)
		{
			T_PlayerLevelInfo newData = new T_PlayerLevelInfo(temp);
		    T_PlayerLevelInfoDictionary.Add(newData.KeyIndex, newData);
		}

		
		assetString = "Documents/T_EventAnimation";

		asset = GameManager.instance.LoadAsset(assetString) as TextAsset;
		sr = new StringReader(asset.ToString());
		while ((temp = sr.ReadLine()) != null)
		{
			T_EventAnimation newData = new T_EventAnimation(temp);
		    T_EventAnimationDictionary.Add(newData.KeyIndex, newData);
		}

		
		assetString = "Documents/T_PetAnimations";

		asset = GameManager.instance.LoadAsset(assetString) as TextAsset;
		sr = new StringReader(asset.ToString());
		while ((temp = sr.ReadLine()) != null)
		{
			T_PetAnimations newData = new T_PetAnimations(temp);
		    T_PetAnimationsDictionary.Add(newData.KeyIndex, newData);
		}

		
		assetString = "Documents/T_StoryBook";

		asset = GameManager.instance.LoadAsset(assetString) as TextAsset;
		sr = new StringReader(asset.ToString());
		while ((temp = sr.ReadLine()) != null)
		{
			T_StoryBook newData = new T_StoryBook(temp);
		    T_StoryBookDictionary.Add(newData.KeyIndex, newData);
		}

		
		assetString = "Documents/T_BackGround";

		asset = GameManager.instance.LoadAsset(assetString) as TextAsset;
		sr = new StringReader(asset.ToString());
		while ((temp = sr.ReadLine()) != null)
		{
			T_BackGround newData = new T_BackGround(temp);
		    T_BackGroundDictionary.Add(newData.KeyIndex, newData);
		}

		
		assetString = "Documents/T_Sector";

		asset = GameManager.instance.LoadAsset(assetString) as TextAsset;
		sr = new StringReader(asset.ToString());
		while ((temp = sr.ReadLine()) != null)
		{
			T_Sector newData = new T_Sector(temp);
		    T_SectorDictionary.Add(newData.KeyIndex, newData);
		}

		
		assetString = "Documents/T_ItemGroup";

		asset = GameManager.instance.LoadAsset(assetString) as TextAsset;
		sr = new StringReader(asset.ToString());
		while ((temp = sr.ReadLine()) != null)
		{
			T_ItemGroup newData = new T_ItemGroup(temp);
		    T_ItemGroupDictionary.Add(newData.KeyIndex, newData);
		}

		
		assetString = "Documents/T_ItemGroupEx";

		asset = GameManager.instance.LoadAsset(assetString) as TextAsset;
		sr = new StringReader(asset.ToString());
		while ((temp = sr.ReadLine()) != null)
		{
			T_ItemGroupEx newData = new T_ItemGroupEx(temp);
		    T_ItemGroupExDictionary.Add(newData.KeyIndex, newData);
		}

		
		assetString = "Documents/T_GiftBox";

		asset = GameManager.instance.LoadAsset(assetString) as TextAsset;
		sr = new StringReader(asset.ToString());
		while ((temp = sr.ReadLine()) != null)
		{
			T_GiftBox newData = new T_GiftBox(temp);
		    T_GiftBoxDictionary.Add(newData.KeyIndex, newData);
		}

		
		// Each block reuses the temp, asset and sr locals. A block only reads the asset named just
		// above it, so the order of blocks sets the load order but no data passes between them.
		assetString = "Documents/T_Adventure";

		asset = GameManager.instance.LoadAsset(assetString) as TextAsset;
		sr = new StringReader(asset.ToString());
		while ((temp = sr.ReadLine()) != null)
		{
			T_Adventure newData = new T_Adventure(temp);
		    T_AdventureDictionary.Add(newData.KeyIndex, newData);
		}

		
		assetString = "Documents/T_VillainCreate";

		asset = GameManager.instance.LoadAsset(assetString) as TextAsset;
		sr = new StringReader(asset.ToString());
		while ((temp = sr.ReadLine()) != null)
		{
			T_VillainCreate newData = new T_VillainCreate(temp);
		    T_VillainCreateDictionary.Add(newData.KeyIndex, newData);
		}

		
		assetString = "Documents/T_VillainPet";

		asset = GameManager.instance.LoadAsset(assetString) as TextAsset;
		sr = new StringReader(asset.ToString());
		while ((temp = sr.ReadLine()) != null)
		{
			T_VillainPet newData = new T_VillainPet(temp);
		    T_VillainPetDictionary.Add(newData.KeyIndex, newData);
		}

		
		assetString = "Documents/T_Skill";

		asset = GameManager.instance.LoadAsset(assetString) as TextAsset;
		sr = new StringReader(asset.ToString());
		while ((temp = sr.ReadLine()) != null)
		{
			T_Skill newData = new T_Skill(temp);
		    T_SkillDictionary.Add(newData.KeyIndex, newData);
		}

		
		assetString = "Documents/T_StringQuest";

		asset = GameManager.instance.LoadAsset(assetString) as TextAsset;
		sr = new StringReader(asset.ToString());
		while ((temp = sr.ReadLine()) != null)
		{
			T_StringQuest newData = new T_StringQuest(temp);
		    T_StringQuestDictionary.Add(newData.KeyIndex, newData);
		}

		
		assetString = "Documents/T_LandMarkLevelInfo";

		asset = GameManager.instance.LoadAsset(assetString) as TextAsset;
		sr = new StringReader(asset.ToString());
		while ((temp = sr.ReadLine()) != null)
		{
			T_LandMarkLevelInfo newData = new T_LandMarkLevelInfo(temp);
		    T_LandMarkLevelInfoDictionary.Add(newData.KeyIndex, newData);
		}

		
		assetString = "Documents/T_Levelup";

		asset = GameManager.instance.LoadAsset(assetString) as TextAsset;
		sr = new StringReader(asset.ToString());
		while ((temp = sr.ReadLine()) != null)
		{
			T_Levelup newData = new T_Levelup(temp);
		    T_LevelupDictionary.Add(newData.KeyIndex, newData);
		}

		
		assetString = "Documents/T_PetCollectionReward";

		asset = GameManager.instance.LoadAsset(assetString) as TextAsset;
		sr = new StringReader(asset.ToString());
		while ((temp = sr.ReadLine()) != null)
		{
			T_PetCollectionReward newData = new T_PetCollectionReward(temp);
		    T_PetCollectionRewardDictionary.Add(newData.KeyIndex, newData);
		}

		
		assetString = "Documents/T_Tip";

		asset = GameManager.instance.LoadAsset(assetString) as TextAsset;
		sr = new StringReader(asset.ToString());
		while ((temp = sr.ReadLine()) != null)
		{
			T_Tip newData = new T_Tip(temp);
		    T_TipDictionary.Add(newData.KeyIndex, newData);
		}

		
		assetString = "Documents/T_EggHatch";

		asset = GameManager.instance.LoadAsset(assetString) as TextAsset;
		sr = new StringReader(asset.ToString());
		while ((temp = sr.ReadLine()) != null)
		{
			T_EggHatch newData = new T_EggHatch(temp);
		    T_EggHatchDictionary.Add(newData.KeyIndex, newData);
		}

		
		assetString = "Documents/T_PetUpgradeInfo";

		asset = GameManager.instance.LoadAsset(assetString) as TextAsset;
		sr = new StringReader(asset.ToString());
		while ((temp = sr.ReadLine()) != null)
		{
			T_PetUpgradeInfo newData = new T_PetUpgradeInfo(temp);
		    T_PetUpgradeInfoDictionary.Add(newData.KeyIndex, newData);
		}

		
		assetString = "Documents/T_Cooperation";

		asset = GameManager.instance.LoadAsset(assetString) as TextAsset;
		sr = new StringReader(asset.ToString());
		while ((temp = sr.ReadLine()) != null)
		{
			T_Cooperation newData = new T_Cooperation(temp);
		    T_CooperationDictionary.Add(newData.KeyIndex, newData);
		}

		
		assetString = "Documents/T_Raid";

		asset = GameManager.instance.LoadAsset(assetString) as TextAsset;
		sr = new StringReader(asset.ToString());
		while ((temp = sr.ReadLine()) != null)
		{
			T_Raid newData = new T_Raid(temp);
		    T_RaidDictionary.Add(newData.KeyIndex, newData);
		}

		
		assetString = "Documents/T_SoloRaid";

		asset = GameManager.instance.LoadAsset(assetString) as TextAsset;
		sr = new StringReader(asset.ToString());
		while ((temp = sr.ReadLine()) != null)
		{
			T_SoloRaid newData = new T_SoloRaid(temp);
		    T_SoloRaidDictionary.Add(newData.KeyIndex, newData);
		}

		
		assetString = "Documents/T_MagicBag";

		asset = GameManager.instance.LoadAsset(assetString) as TextAsset;
		sr = new StringReader(asset.ToString());
		while ((temp = sr.ReadLine()) != null)
		{
			T_MagicBag newData = new T_MagicBag(temp);
		    T_MagicBagDictionary.Add(newData.KeyIndex, newData);
		}

		// Three more string assets, T_StringPet, T_StringObject and T_StringItem, are parsed as
		// T_String rows and merged into T_StringDictionary. Keys must not repeat across any of
		// them, the T_String table or the patch.
		assetString = "Documents/T_StringPet";

		asset = GameManager.instance.LoadAsset(assetString) as TextAsset;
		sr = new StringReader(asset.ToString());
		while ((temp = sr.ReadLine()) != null)
		{
			T_String newData = new T_String(temp);
		    T_StringDictionary.Add(newData.KeyIndex, newData);
		}

		// Object names and texts share the string key space with every other string asset.
		assetString = "Documents/T_StringObject";

		asset = GameManager.instance.LoadAsset(assetString) as TextAsset;
		sr = new StringReader(asset.ToString());
		while ((temp = sr.ReadLine()) != null)
		{
			T_String newData = new T_String(temp);
		    T_StringDictionary.Add(newData.KeyIndex, newData);
		}

		// This is the last asset read before linking begins.
		assetString = "Documents/T_StringItem";

		asset = GameManager.instance.LoadAsset(assetString) as TextAsset;
		sr = new StringReader(asset.ToString());
		while ((temp = sr.ReadLine()) != null)
		{
			T_String newData = new T_String(temp);
		    T_StringDictionary.Add(newData.KeyIndex, newData);
		}

		
		// Links are set only after all tables have been read. Whenever a row's SetTableLink runs,
		// every dictionary above is already complete, whatever the load order.
		foreach(KeyValuePair<string, T_Object> kv in T_ObjectDictionary)
			kv.Value.SetTableLink();
		
		foreach(KeyValuePair<string, T_Item> kv in T_ItemDictionary)
			kv.Value.SetTableLink();
		
		foreach(KeyValuePair<string, T_Mix> kv in T_MixDictionary)
			kv.Value.SetTableLink();
		
		foreach(KeyValuePair<string, T_Production> kv in T_ProductionDictionary)
			kv.Value.SetTableLink();
		
		foreach(KeyValuePair<string, T_Quest> kv in T_QuestDictionary)
			kv.Value.SetTableLink();
		
		foreach(KeyValuePair<string, T_Exp> kv in T_ExpDictionary)
			kv.Value.SetTableLink();
		
		foreach(KeyValuePair<string, T_Market> kv in T_MarketDictionary)
			kv.Value.SetTableLink();
		
		foreach(KeyValuePair<string, T_Pet> kv in T_PetDictionary)
			kv.Value.SetTableLink();
		
		foreach(KeyValuePair<string, T_PetLevelInfo> kv in T_PetLevelInfoDictionary)
			kv.Value.SetTableLink();
		
		// This pass also covers the patch rows and the Pet, Object and Item string rows, since
		// they all share T_StringDictionary.
		foreach(KeyValuePair<string, T_String> kv in T_StringDictionary)
			kv.Value.SetTableLink();
		
		foreach(KeyValuePair<string, T_PlayerLevelInfo> kv in T_PlayerLevelInfoDictionary)
			kv.Value.SetTableLink();
		
		foreach(KeyValuePair<string, T_EventAnimation> kv in T_EventAnimationDictionary)
			kv.Value.SetTableLink();
		
		foreach(KeyValuePair<string, T_PetAnimations> kv in T_PetAnimationsDictionary)
			kv.Value.SetTableLink();
		
		foreach(KeyValuePair<string, T_StoryBook> kv in T_StoryBookDictionary)
			kv.Value.SetTableLink();
		
		foreach(KeyValuePair<string, T_BackGround> kv in T_BackGroundDictionary)
			kv.Value.SetTableLink();
		
		foreach(KeyValuePair<string, T_Sector> kv in T_SectorDictionary)
			kv.Value.SetTableLink();
		
		foreach(KeyValuePair<string, T_ItemGroup> kv in T_ItemGroupDictionary)
			kv.Value.SetTableLink();
		
		foreach(KeyValuePair<string, T_ItemGroupEx> kv in T_ItemGroupExDictionary)
			kv.Value.SetTableLink();
		
		foreach(KeyValuePair<string, T_GiftBox> kv in T_GiftBoxDictionary)
			kv.Value.SetTableLink();
		
		foreach(KeyValuePair<string, T_Adventure> kv in T_AdventureDictionary)
			kv.Value.SetTableLink();
		
		foreach(KeyValuePair<string, T_VillainCreate> kv in T_VillainCreateDictionary)
			kv.Value.SetTableLink();
		
		foreach(KeyValuePair<string, T_VillainPet> kv in T_VillainPetDictionary)
			kv.Value.SetTableLink();
		
		foreach(KeyValuePair<string, T_Skill> kv in T_SkillDictionary)
			kv.Value.SetTableLink();
		
		foreach(KeyValuePair<string, T_StringQuest> kv in T_StringQuestDictionary)
			kv.Value.SetTableLink();
		
		foreach(KeyValuePair<string, T_LandMarkLevelInfo> kv in T_LandMarkLevelInfoDictionary)
			kv.Value.SetTableLink();
		
		foreach(KeyValuePair<string, T_Levelup> kv in T_LevelupDictionary)
			kv.Value.SetTableLink();
		
		foreach(KeyValuePair<string, T_PetCollectionReward> kv in T_PetCollectionRewardDictionary)
			kv.Value.SetTableLink();
		
		foreach(KeyValuePair<string, T_Tip> kv in T_TipDictionary)
			kv.Value.SetTableLink();
		
		foreach(KeyValuePair<string, T_EggHatch> kv in T_EggHatchDictionary)
			kv.Value.SetTableLink();
		
		foreach(KeyValuePair<string, T_PetUpgradeInfo> kv in T_PetUpgradeInfoDictionary)
			kv.Value.SetTableLink();
		
		foreach(KeyValuePair<string, T_Cooperation> kv in T_CooperationDictionary)
			kv.Value.SetTableLink();
		
		foreach(KeyValuePair<string, T_Raid> kv in T_RaidDictionary)
			kv.Value.SetTableLink();
		
		foreach(KeyValuePair<string, T_SoloRaid> kv in T_SoloRaidDictionary)
			kv.Value.SetTableLink();
		
		// SetTableLink is the last step of LoadData, so a row's links are only in place once
		// LoadData returns.
		foreach(KeyValuePair<string, T_MagicBag> kv in T_MagicBagDictionary)
			kv.Value.SetTableLink();
	}
	
	/// <summary>
	/// Returns the text for key in the player's language. When currentLanguage is NONE,
	/// tempLanguage decides instead. Any language without its own case falls back to the Taiwan
	/// column. A key GetT_String cannot resolve gives back the key itself.
	/// </summary>
	public string GetString(string key)
	{
		// This first call may already run the getter's fallback. In friend and intro scenes it can
		// return the "99999" row, and GetString then returns that row's text rather than the key.
		if(null == GetT_String(key))
			return key;
        // Each case calls GetT_String again. The first call returned non-null, so this repeated
        // lookup goes the same way and returns the same row.
        switch(GameManager.currentLanguage)
		{
        case LANGUAGE.NONE:
			// For example, with currentLanguage NONE and tempLanguage ENGLISH, the English column
			// is returned. With tempLanguage set to any value other than the three named here, the
			// Taiwan column is returned.
			switch(GameManager.tempLanguage)
			{
				case LANGUAGE.KOREAN:
					return GetT_String(key).Korean;
				case LANGUAGE.ENGLISH:
					return GetT_String(key).English;
				case LANGUAGE.TAIWAN:
					return GetT_String(key).Taiwan;
				default:
					return GetT_String(key).Taiwan;
			}
        case LANGUAGE.KOREAN:
            return GetT_String(key).Korean;
		case LANGUAGE.ENGLISH:
			return GetT_String(key).English;
		case LANGUAGE.TAIWAN:
			return GetT_String(key).Taiwan;
		default:
			return GetT_String(key).Taiwan;
		}
	}
	
	/// <summary>
	/// Loads only the string patch, using Resources.Load instead of GameManager.LoadAsset, and is
	/// called from Awake.
	/// </summary>
	public void PreLoadData()
	{
		string temp;
		
		// Resources.Load returns null when no asset exists at PatchData/T_StringPatch in a
		// Resources folder. The as cast also gives null for a non-text asset, and ToString then
		// throws NullReferenceException.
		TextAsset asset = Resources.Load("PatchData/T_StringPatch") as TextAsset;
		StringReader sr = new StringReader(asset.ToString());
		while ((temp = sr.ReadLine()) != null)
		{
			T_String newData = new T_String(temp);
		    // There is no Count guard here, so a second call adds the same keys again and throws
		    // ArgumentException on the first duplicate.
		    T_StringDictionary.Add(newData.KeyIndex, newData);
		}
	}
}
