using System.Collections.Generic;

/// <summary>
/// One roll of a T_ItemGroup reward bundle (MainUIScript_NGUI.GetItemGroupResult): experience,
/// money and the drawn item keys with their counts at the same index.
/// </summary>
public class ItemGroupResult
{
	public int exp;
	public int priceType;
	public int price;
	public List<string> item = new List<string>();
	public List<int> itemCount = new List<int>();
}
