using UnityEngine;
using System.Collections;

/// <summary>
/// The market panel ("MarketPanel_NGUI Controller"). Its categories and the list item data that
/// GiftScript_NGUI also stores in Object_Data.
/// </summary>
public class MarketScript_NGUI : MonoBehaviour
{
	public enum MARKET_CATEGORY
	{
		HOT,
		SPECIAL,
		CHARACTER,
		BUILDING,
		DECORATION,
	}

	public class MarketItemInfo
	{
		public T_Item	selectItem;
		public int		type;
		public bool		bLevelLock;
		public bool		bQuestLock;
		public bool		noMoney;
	}
}
