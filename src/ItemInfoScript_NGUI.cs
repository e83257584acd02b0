/*
 * Shows how the selected item is produced by finding its entry in
 * DB.instance.T_ProductionDictionary and drawing either the product panel or the mix panel.
 * Clicking an ingredient icon in the mix panel looks up that ingredient's own entry and pushes its
 * key, so the player can drill down through a chain of recipes. The back button pops keys and
 * redraws the previous one, and closes the panel once none remain. Show must run before any
 * drill-down because it empties the history.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows how the selected item is made. It uses the product panel for PRODUCT entries and the
/// ingredient panel for MIX entries. mixInfoList is a back-stack of production keys viewed.
/// </summary>
public class ItemInfoScript_NGUI : MonoBehaviour {
	public GameObject itemInfoPanel;
	public UIPanel mixInfoPanel;
	public UIPanel productPanel;
	
	private List<string> mixInfoList = new List<string>();
	
	void Start()
	{
		GameManager.ConvertUIResolutionNGUI(itemInfoPanel.GetComponent<UIPanel>(), Variable.GetVector3(0, 0, 1800));
		
		for(int i = 0; i < 4; i++){
			UIButton iconBtn = mixInfoPanel.transform.GetChild(0).FindChild("Info Icon"+(i+1).ToString()).GetComponent<UIButton>();		
		}
		
		Show();
	}
	
	void Show()
	{
		// Each opening starts a fresh history, so back navigation never reaches an earlier
		// session.
		mixInfoList.Clear();
		
		itemInfoPanel.SetActive(true);
		SelectItemIcon();
	}
	
	void Hide()
	{
		itemInfoPanel.SetActive(false);
	}
	
	void SelectItemIcon()
	{
		string curItem = MainUIScript_NGUI.instance.SelectItem;
		// Scans entries in the dictionary's enumeration order and takes the first PRODUCT or MIX
		// entry whose product is the selected item; the enumerator is advanced Count times, once
		// per entry.
		Dictionary<string, T_Production>.Enumerator enu = DB.instance.T_ProductionDictionary.GetEnumerator();
		
		for(int i = 0; i < DB.instance.T_ProductionDictionary.Count; ++i)
		{
			enu.MoveNext();
			
			T_Production production = enu.Current.Value;
			
			if(production != null && production.Type == PRODUCTION_TYPE.PRODUCT && production.ProItem.key == curItem)
			{
				mixInfoList.Add(production.KeyIndex);
				// The key is pushed before drawing so SelectPreBtn can later pop it.
				ShowProductInfo(production.KeyIndex);
				return;
			}
			else if(production != null && production.Type == PRODUCTION_TYPE.MIX && production.ProItem.key == curItem)
			{
				mixInfoList.Add(production.KeyIndex);
				ShowMixInfo(production.KeyIndex);
				return;
			}
		}
		
		// An item that no entry produces closes the panel, as there is nothing to show.
		SelectClose();
	}
	
	public void SelectMixInfoIcon(GameObject go)
	{
		// The ingredient key comes from Object_Data.data, which ShowMixInfo sets on the sprite of
		// each filled slot.
		string curItem = (string)go.transform.FindChild("Sprite").GetComponent<Object_Data>().data;
		// Same scan as SelectItemIcon, but an ingredient with no entry leaves the current view and
		// history unchanged.
		Dictionary<string, T_Production>.Enumerator enu = DB.instance.T_ProductionDictionary.GetEnumerator();
				
		for(int i = 0; i < DB.instance.T_ProductionDictionary.Count; ++i)
		{
			enu.MoveNext();
			
			T_Production production = enu.Current.Value;
			
			if(production != null && production.Type == PRODUCTION_TYPE.PRODUCT && production.ProItem.key == curItem)
			{
				// Pushing here is what lets SelectPreBtn return from the ingredient to the recipe
				// that listed it.
				mixInfoList.Add(production.KeyIndex);
				ShowProductInfo(production.KeyIndex);
				return;
			}
			else if(production != null && production.Type == PRODUCTION_TYPE.MIX && production.ProItem.key == curItem)
			{
				mixInfoList.Add(production.KeyIndex);
				ShowMixInfo(production.KeyIndex);
				return;
			}
		}
	}
	
	void ShowMixInfo(string key)
	{
		T_Production production = DB.instance.GetT_Production(key);
		
		if(production != null)
		{
			// Showing the mix panel hides the product panel; ShowProductInfo does the reverse, so
			// only one is visible.
			mixInfoPanel.gameObject.SetActive(true);
			productPanel.gameObject.SetActive(false);
			
			UILabel title = mixInfoPanel.transform.FindChild("Title").FindChild("Label").GetComponent<UILabel>();
			title.text = StringManager.instance.GetString("ITEMINFO_STR1");
			
			UISprite mixIcon = mixInfoPanel.transform.GetChild(0).FindChild("Info Mix Icon").GetComponent<UISprite>();
			// ProItem.linkT_Item and Object_Ref0.linkT_Object are used without null checks, so the
			// entry must link both.
			WorldUIScript.instance.SetIcon_NGUI(mixIcon, production.ProItem.linkT_Item.Icon);
			
			UILabel itemName = mixInfoPanel.transform.GetChild(0).FindChild("Item Name").GetComponent<UILabel>();
			itemName.text = StringManager.instance.GetString(production.ProItem.linkT_Item.DisplayName);
			
			UILabel objName = mixInfoPanel.transform.GetChild(0).FindChild("Obj Name").GetComponent<UILabel>();
			objName.text = StringManager.instance.GetString(production.Object_Ref0.linkT_Object.DisplayName);
	
			// Resets all four slots to hidden with the default object text, so slots left unfilled
			// below show nothing from an earlier recipe.
			for(int idx = 0; idx < 4; idx++){
				UISprite infoIcon = mixInfoPanel.transform.GetChild(0).FindChild("Info Icon"+(idx+1).ToString()).FindChild("Sprite").GetComponent<UISprite>();
				UILabel infoCount = mixInfoPanel.transform.GetChild(0).FindChild("Info Icon"+(idx+1).ToString()).FindChild("Count").GetComponent<UILabel>();
				UILabel infoName = mixInfoPanel.transform.GetChild(0).FindChild("Info Icon"+(idx+1).ToString()).FindChild("Info Name").GetComponent<UILabel>();
				UILabel infoObjName = mixInfoPanel.transform.GetChild(0).FindChild("Info Icon"+(idx+1).ToString()).FindChild("Info Obj Name").GetComponent<UILabel>();
				UIToggle defaultValue =  mixInfoPanel.transform.GetChild(0).FindChild("Info Icon"+(idx+1).ToString()).GetComponent<UIToggle>();
				UISprite widthBar =  mixInfoPanel.transform.GetChild(0).FindChild("Info HeightBar"+(idx+1).ToString()).GetComponent<UISprite>();
				UISprite heightBar =  mixInfoPanel.transform.GetChild(0).FindChild("Info WidthBar"+(idx+1).ToString()).GetComponent<UISprite>();
				
				infoObjName.text = StringManager.instance.GetString("ITEMINFO_OBJNAME");
				infoIcon.transform.parent.gameObject.SetActive(false);
				heightBar.gameObject.SetActive(false);
				widthBar.gameObject.SetActive(false);
			}
			
			// Only three slots are filled, from fields Mix1..Mix3 and MixCount1..MixCount3 read by
			// name through reflection; renaming those T_Production fields makes GetField return
			// null and the following GetValue call throw.
			for(int idx = 0; idx < 3; idx++){
				UISprite infoIcon = mixInfoPanel.transform.GetChild(0).FindChild("Info Icon"+(idx+1).ToString()).FindChild("Sprite").GetComponent<UISprite>();
				UILabel infoCount = mixInfoPanel.transform.GetChild(0).FindChild("Info Icon"+(idx+1).ToString()).FindChild("Count").GetComponent<UILabel>();
				UILabel infoName = mixInfoPanel.transform.GetChild(0).FindChild("Info Icon"+(idx+1).ToString()).FindChild("Info Name").GetComponent<UILabel>();
				UILabel infoObjName = mixInfoPanel.transform.GetChild(0).FindChild("Info Icon"+(idx+1).ToString()).FindChild("Info Obj Name").GetComponent<UILabel>();
				UIToggle defaultValue =  mixInfoPanel.transform.GetChild(0).FindChild("Info Icon"+(idx+1).ToString()).GetComponent<UIToggle>();
				UISprite widthBar =  mixInfoPanel.transform.GetChild(0).FindChild("Info HeightBar"+(idx+1).ToString()).GetComponent<UISprite>();
				UISprite heightBar =  mixInfoPanel.transform.GetChild(0).FindChild("Info WidthBar"+(idx+1).ToString()).GetComponent<UISprite>();
				
				string fieldName = "Mix"+(idx+1).ToString();
				System.Reflection.FieldInfo fieldInfo = production.GetType().GetField(fieldName);
				T_ItemLink itemLink = (T_ItemLink)fieldInfo.GetValue(production);
				
				string countFieldName = "MixCount"+(idx+1).ToString();
				System.Reflection.FieldInfo countFieldInfo = production.GetType().GetField(countFieldName);
				int mixCount = (int)countFieldInfo.GetValue(production);
												
				// A slot stays hidden when its ingredient link has no item.
				if(itemLink.linkT_Item != null)
				{
					infoIcon.transform.parent.gameObject.SetActive(true);
					heightBar.gameObject.SetActive(true);
					widthBar.gameObject.SetActive(true);
					infoName.text = StringManager.instance.GetString(itemLink.linkT_Item.DisplayName);
					WorldUIScript.instance.SetIcon_NGUI(infoIcon, itemLink.linkT_Item.Icon);
					int hasCount = MyPlayerInfo.GetInventoryItemCnt((int)INVENTORY_TYPE.ITEM, itemLink.linkT_Item.KeyIndex);
					// Shows held over needed, e.g. holding 2 of a needed 3 gives 2/3, which is
					// drawn red with the toggle off below.
					infoCount.text = hasCount.ToString() +"/"+ mixCount;
					
					infoIcon.GetComponent<Object_Data>().data = itemLink.linkT_Item.KeyIndex;
					
					Dictionary<string, T_Production>.Enumerator enu = DB.instance.T_ProductionDictionary.GetEnumerator();
					
					// Finds the first entry that produces this ingredient to name where it is
					// made; if no entry does, the default text from the reset loop stays.
					for(int i = 0; i < DB.instance.T_ProductionDictionary.Count; ++i)
					{
						enu.MoveNext();
						
						T_Production sourceProduction = enu.Current.Value;
						
						if(sourceProduction.ProItem.key == itemLink.linkT_Item.KeyIndex)
						{
							infoObjName.text = StringManager.instance.GetString(sourceProduction.Object_Ref0.linkT_Object.DisplayName);
							break;
						}
					}

					// Holding at least the needed count turns the count green and sets the slot's
					// toggle on.
					if(hasCount >= mixCount)
					{
						infoCount.color = TSColor.green;
						defaultValue.value = true;
					}
					else
					{
						infoCount.color = TSColor.red;
						defaultValue.value = false;
					}
				}
			}
		}
	}
	
	void SelectPreBtn()
	{
		// Pops the view now on screen and redraws the one beneath it without pushing it again:
		// with history [A, B], B is dropped and A is shown; with [A], the history empties and the
		// panel closes.
		if(mixInfoList.Count > 0)
		{
			mixInfoList.RemoveAt(mixInfoList.Count-1);
			
			if(mixInfoList.Count == 0)
			{
				SelectClose();
				return;
			}
			
			string key = mixInfoList[mixInfoList.Count-1];
			
			T_Production production = DB.instance.GetT_Production(key);
			
			if(production != null && production.Type == PRODUCTION_TYPE.PRODUCT)
				ShowProductInfo(key);
			if(production != null && production.Type == PRODUCTION_TYPE.MIX)
				ShowMixInfo(key);
		}
	}
	
	void ShowProductInfo(string key)
	{
		T_Production production = DB.instance.GetT_Production(key);
		
		if(production != null)
		{
			productPanel.gameObject.SetActive(true);
			mixInfoPanel.gameObject.SetActive(false);
			
			UILabel title = productPanel.transform.FindChild("Title").FindChild("Label").GetComponent<UILabel>();
			title.text = StringManager.instance.GetString("ITEMINFO_STR2");
			
			UISprite itemIcon = productPanel.transform.GetChild(0).FindChild("Info Mix Icon").GetComponent<UISprite>();
			UILabel itemName = productPanel.transform.GetChild(0).FindChild("Item Name").GetComponent<UILabel>();
			WorldUIScript.instance.SetIcon_NGUI(itemIcon, production.ProItem.linkT_Item.Icon);
			itemName.text = StringManager.instance.GetString(production.ProItem.linkT_Item.DisplayName);
			
			UISprite objIcon = productPanel.transform.GetChild(0).FindChild("Obj Icon").GetComponent<UISprite>();
			UILabel objName = productPanel.transform.GetChild(0).FindChild("Obj Name").GetComponent<UILabel>();
			UILabel infoExp = productPanel.transform.GetChild(0).FindChild("Info Exp").GetComponent<UILabel>();
			UILabel infoTime = productPanel.transform.GetChild(0).FindChild("Info Time").GetComponent<UILabel>();
			UISprite priceType = productPanel.transform.GetChild(0).FindChild("Item Price Type").GetComponent<UISprite>();
			UILabel infoPrice = productPanel.transform.GetChild(0).FindChild("Info Price").GetComponent<UILabel>();

			WorldUIScript.instance.SetIcon_NGUI(objIcon, production.Object_Ref0.linkT_Object.Icon);
			objName.text = StringManager.instance.GetString(production.Object_Ref0.linkT_Object.DisplayName);
			// Experience is shown with an xp suffix, e.g. Exp 25 reads 25xp.
			infoExp.text = production.Exp.ToString()+"xp";
			infoTime.text = MainUIScript_NGUI.instance.GetTimeString(production.ProTime);
			
			infoPrice.text = production.Price.ToString();
		}
	}
	
	#region Selection
	void SelectClose()
	{
		// Closing goes through UIManagerScript, which hides this panel by its UI_PANEL id.
		UIManagerScript.instance.HidePanel(UI_PANEL.ITEMINFO_PANEL);
	}
	#endregion
}
