/*
 * Builds display text by fetching a string from DB and replacing bracketed tokens such as [PN],
 * [E] or [STR1] with player values, names of passed table objects, or fixed characters. The token
 * table is filled in the constructor. Each public lookup walks it in enumeration order and hands
 * every token found to the private GetReplaceString, which picks the substitute from the token
 * kind and the one data object passed. GetQuestString takes its text from the quest table in the
 * current language, and GetTipString works on text the caller supplies.
 */
using UnityEngine;
using System.Collections.Generic;

public class StringManager : MonoBehaviour {
	
	private static StringManager s_Instance = null;
	public static StringManager instance {
		
		get	{
			if (s_Instance == null) {
				
				s_Instance = FindObjectOfType (typeof(StringManager)) as StringManager;
				
				if (s_Instance == null && BuildVersion.ISVERSION(BuildVersion.VERSION.DevelopmentVersion)) {
					Debug.Log ("Fail to get StringManager Instance");
				}
			}
			
			return s_Instance;
		}
	}
	
	//StringHelper와 동시 변경되어야 한다!!
	public enum STRING_REPLACEMENT
	{
		/// <summary>
		/// Only members from SR_PLAYER_NAME on are keys in the table; SR_INVALID has no token, and
		/// passing it to either GetReplaceString would throw on the dictionary lookup.
		/// </summary>
		SR_INVALID = -1,
		SR_PLAYER_NAME,
		SR_PLAYER_LEVEL,
		SR_PLAYER_GAMEMONEY,
		SR_PLAYER_CASHMONEY,
		SR_PLAYER_FRENDLY_POINT,
		SR_OBJECT_NAME,
		SR_ITEM_NAME,
		SR_PET_NAME,
		SR_ENTER,
		SR_COMMA,
		SR_STR1,
		SR_STR2,
		SR_STR3,
		SR_TAB,
	};
	
	
	/// <summary>
	/// Each loop below fills a token once (Replace clears every copy), so a filled value that
	/// contains its own token is left as it is.
	/// </summary>
	Dictionary<STRING_REPLACEMENT,string> stringReplacementTable = new Dictionary<STRING_REPLACEMENT, string>();
	
	/// <summary>
	/// Initializes a new instance of the <see cref="StringManager"/> class.
	/// </summary>
	StringManager() {
		
		// stringReplacement에는 괄호 리플레이스 문장이 들어가고 있음
		
		stringReplacementTable.Add(STRING_REPLACEMENT.SR_PLAYER_NAME,"[PN]");
		// Dictionary.Add throws on a repeated key, so each enum member can be registered only
		// once.
		stringReplacementTable.Add(STRING_REPLACEMENT.SR_PLAYER_LEVEL,"[PLAYER_LEVEL]");
		stringReplacementTable.Add(STRING_REPLACEMENT.SR_PLAYER_GAMEMONEY,"[PLAYER_GAMEMONEY]");
		stringReplacementTable.Add(STRING_REPLACEMENT.SR_PLAYER_CASHMONEY,"[PLAYER_CASHMONEY]");
		stringReplacementTable.Add(STRING_REPLACEMENT.SR_PLAYER_FRENDLY_POINT,"[PLAYER_FRENDLY_POINT]");
		stringReplacementTable.Add(STRING_REPLACEMENT.SR_OBJECT_NAME,"[OBJECT_NAME]");
		stringReplacementTable.Add(STRING_REPLACEMENT.SR_ITEM_NAME,"[ITEM_NAME]");
		stringReplacementTable.Add(STRING_REPLACEMENT.SR_PET_NAME,"[PET_NAME]");
		stringReplacementTable.Add(STRING_REPLACEMENT.SR_ENTER,"[E]");
		stringReplacementTable.Add(STRING_REPLACEMENT.SR_COMMA,"[.]");
		stringReplacementTable.Add(STRING_REPLACEMENT.SR_STR1,"[STR1]");
		stringReplacementTable.Add(STRING_REPLACEMENT.SR_STR2,"[STR2]");
		stringReplacementTable.Add(STRING_REPLACEMENT.SR_STR3,"[STR3]");
		stringReplacementTable.Add(STRING_REPLACEMENT.SR_TAB,"[T]");
	}
	
	public string GetString(string key)
	{
		// A null data object works unless the text holds an object, item, pet or [STR] token,
		// because those substitutes need it.
		return GetString(key, null);
	}
	
	/// <summary>
	/// Gets the string.
	/// </summary>
	/// <returns>
	/// The string.
	/// </returns>
	/// <param name='key'>
	/// Key.
	/// </param>
	/// <param name='data'>
	/// Data.
	/// </param>
	public string GetString(string key,object data)
	{
		string str = DB.instance.GetString(key);
			
		Dictionary<STRING_REPLACEMENT,string>.Enumerator enumer = stringReplacementTable.GetEnumerator();
		for( int i = 0 ; i < stringReplacementTable.Count ; i++ )
		{
			enumer.MoveNext();

			// Replace clears every copy at once, so this runs once per token present.
			if( str.IndexOf( enumer.Current.Value ) != -1)
				str = GetReplaceString( str, enumer.Current.Key, data);
		}
		
		return str;
	}
	
	public string GetString(string key,object data1,object data2)
	{
		bool isStep = false;
		string str = DB.instance.GetString(key);
		
		// Two passes split the data: the first fills tokens with data1 up to and including the
		// first [STR1], [STR2] or [STR3] it meets, then stops; the second fills everything left
		// with data2. Example: for "[STR1] got [STR2]" with data1 5 and data2 7, reaching [STR1]
		// first gives "5 got 7", while reaching [STR2] first would give "7 got 5".
		Dictionary<STRING_REPLACEMENT,string>.Enumerator stringEnumer = stringReplacementTable.GetEnumerator();
		for( int i = 0 ; i < stringReplacementTable.Count ; i++ )
		{
			stringEnumer.MoveNext();
				
			if( str.IndexOf( stringEnumer.Current.Value ) != -1)
			{
				// Any non-[STR] token met before the break also gets data1, so an object, item or
				// pet token found early is cast from data1.
				str = GetReplaceString(str, stringEnumer.Current.Key, data1);
				if( stringEnumer.Current.Key == STRING_REPLACEMENT.SR_STR1 ||
					stringEnumer.Current.Key == STRING_REPLACEMENT.SR_STR2 ||
					stringEnumer.Current.Key == STRING_REPLACEMENT.SR_STR3 )
				{
					isStep = true;
					break;
				}
			}
			if( isStep == true )
				break;
		}
		
		// A fresh enumerator restarts from the first entry; tokens already replaced no longer
		// match and are skipped.
		stringEnumer = stringReplacementTable.GetEnumerator();
		for( int i = 0 ; i < stringReplacementTable.Count ; i++ )
		{
			stringEnumer.MoveNext();
				
			if( str.IndexOf( stringEnumer.Current.Value ) != -1)
				str = GetReplaceString(str, stringEnumer.Current.Key, data2);
		}
		
		return str;
	}

	public string GetQuestString(string key)
	{
		return GetQuestString(key, null);
	}
	
	public string GetQuestString(string key,object data)
	{
		string str = string.Empty;
		
		T_StringQuest stringQuest = DB.instance.GetT_StringQuest(key);
		// A missing quest key gives an empty string instead of an exception.
		if (stringQuest == null) 
		{
			return string.Empty;
		}
		
		switch( GameManager.currentLanguage )
		{
		case LANGUAGE.KOREAN:
			str = stringQuest.Korean;
			break;
		case LANGUAGE.ENGLISH:
		// Any language other than Korean or Taiwan uses the English column.
		default:
			str = stringQuest.English;
			break;
		case LANGUAGE.TAIWAN:
			str = stringQuest.Taiwan;
			break;
		}
		
		Dictionary<STRING_REPLACEMENT,string>.Enumerator enumer = stringReplacementTable.GetEnumerator();
		for( int i = 0 ; i < stringReplacementTable.Count ; i++ )
		{
			enumer.MoveNext();

			if( str.IndexOf( enumer.Current.Value ) != -1)
				str = GetReplaceString(str, enumer.Current.Key, data);
		}
		
		return str;
	}
	
	public string GetTipString(string tipString, object data)
	{
		Dictionary<STRING_REPLACEMENT,string>.Enumerator enumer = stringReplacementTable.GetEnumerator();
		for( int i = 0 ; i < stringReplacementTable.Count ; i++ )
		{
			enumer.MoveNext();

			// Same loop as GetString, but on text the caller supplies; TipManager passes null
			// data, so tips can only hold tokens that need no data object.
			if( tipString.IndexOf( enumer.Current.Value ) != -1)
				tipString = GetReplaceString(tipString, enumer.Current.Key, data);
		}
		
		return (tipString);
	}

	private string GetReplaceString( string str, STRING_REPLACEMENT replacement, object data )
	{
		string replaceStr = string.Empty;
		
		switch( replacement )
		{
			case STRING_REPLACEMENT.SR_PLAYER_NAME :
				// Player tokens read MyPlayerInfo.playerInfo at the time of the call and ignore
				// data.
				replaceStr = MyPlayerInfo.playerInfo.PlayerNM;
				break;
			case STRING_REPLACEMENT.SR_PLAYER_LEVEL:
				replaceStr = MyPlayerInfo.playerInfo.lvl.ToString();
				break;
			case STRING_REPLACEMENT.SR_PLAYER_GAMEMONEY:
				replaceStr = MyPlayerInfo.playerInfo.coin.ToString();
				break;
			case STRING_REPLACEMENT.SR_PLAYER_CASHMONEY:
				replaceStr = MyPlayerInfo.playerInfo.cash_money.ToString();
				break;
			case STRING_REPLACEMENT.SR_PLAYER_FRENDLY_POINT:
				replaceStr = MyPlayerInfo.playerInfo.frindlyPoint.ToString();
				break;
			case STRING_REPLACEMENT.SR_OBJECT_NAME:
				if(data != null)
				{
					// The cast throws if data is not a T_Object, and each name token expects its
					// own table type; with null data the token is replaced by an empty string.
					T_Object T_ObjectInfo = (T_Object)data;	
					replaceStr = DB.instance.GetString(T_ObjectInfo.DisplayName);
				}
				break;
			case STRING_REPLACEMENT.SR_ITEM_NAME:
				if(data != null)
				{
					T_Item T_ItemInfo = (T_Item)data;	
					replaceStr = DB.instance.GetString(T_ItemInfo.DisplayName);
				}
				break;
			case STRING_REPLACEMENT.SR_PET_NAME:
				if(data != null)
				{
					T_Pet T_PetInfo = (T_Pet)data;
					replaceStr = DB.instance.GetString(T_PetInfo.DisplayName);
				}
				break;
			case STRING_REPLACEMENT.SR_ENTER:
				replaceStr = "\n\r";
				break;
			case STRING_REPLACEMENT.SR_COMMA:
				replaceStr = ",";
				break;
			case STRING_REPLACEMENT.SR_STR1:
			case STRING_REPLACEMENT.SR_STR2:
			case STRING_REPLACEMENT.SR_STR3:	
				// All three [STR] tokens take the same data, and ToString is called with no null
				// check, so data must be non-null when one of them is present.
				replaceStr = data.ToString();	
				break;
			case STRING_REPLACEMENT.SR_TAB:
				replaceStr = "\t\r";
				break;
		}
		
		return str.Replace(stringReplacementTable[replacement],replaceStr);
	}
	
	public string GetReplaceString(string str, STRING_REPLACEMENT replacement, string strReplace)
	{
		// Substitutes a caller-chosen string directly, without the per-kind rules above.
		return str.Replace(stringReplacementTable[replacement], strReplace);
	}
}
