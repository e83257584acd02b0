/*
 * Lists the player's pocket-category items in a draggable scroll list and lets one be chosen for
 * promotion. Start builds itemlist from the item inventory, then UpdateScrollList hands its length
 * and a per-row fill callback to dragPanel. A first tap on a row reveals its choice button.
 * Tapping that button stores the entry in MainUIScript_NGUI.instance and opens the buy/sell popup
 * in PROMOTE mode.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemListScript : MonoBehaviour {
	
	public UIPanel itemListPanel;
	public UIDraggablePanel2 dragPanel;
	public UIGrid grid;
	public GameObject mainUIPanel;

	#region Control for DraggablePanel
	/// <summary>
	/// Row whose control was last tapped; SelectListItem sets it before reading that row's entry.
	/// </summary>
	private UIDragPanelContents LastClickedControl = null;
	#endregion	
	UIListItem item;
	
	private List<INVEN_INFO> itemlist = new List<INVEN_INFO>();

	// Use this for initialization
	void Start () {
		GameManager.ConvertUIResolutionNGUI(itemListPanel, Variable.GetVector3(0, 0, 1500));
		
		InitScrollList();
		ShowItemListPanel();
	}
	
	#region Scroll List
	void InitScrollList()
	{
		itemlist.Clear();
		
		int index = 0;
		
		int invenSize = MyPlayerInfo.GetInventoryItemCount((int)INVENTORY_CATEGORY.POCKET);

		// Pre-fills one blank INVEN_INFO for each count returned for the pocket category; the loop
		// below overwrites entries from index 0 up and leaves the rest blank.
		for(int i=0; i<invenSize; i++)
		{
			INVEN_INFO info = new INVEN_INFO();
			itemlist.Add(info);
		}
		// Copying into a SortedDictionary walks the item inventory in ascending key order, so rows
		// appear sorted by key.
		SortedDictionary<int, INVEN_INFO> invenInfo = new SortedDictionary<int, INVEN_INFO>(MyPlayerInfo.inventory[(int)INVENTORY_TYPE.ITEM]);
		
		SortedDictionary<int, INVEN_INFO>.Enumerator enu = invenInfo.GetEnumerator();
		
		for(int j=0; j<invenInfo.Count; j++)
		{
			enu.MoveNext();
			
			T_Item itemData = DB.instance.GetT_Item(enu.Current.Key.ToString());
			
			if(itemData != null && itemData.InvenCategory == (int)INVENTORY_CATEGORY.POCKET)
			{
				// Non-stacking items take one row per unit held, and stacking items take one row
				// in all: holding 3 of a non-stacking item fills three rows with the same entry.
				if(itemData.StackSize == 1)
				{
					for(int counter = 0; counter < enu.Current.Value.cnt; ++counter)
						itemlist[index++] = enu.Current.Value;
				}
				else
					itemlist[index++] = enu.Current.Value;
			}
		}
	}
	
	void ShowStandardText()
	{
		UILabel curIcon = mainUIPanel.transform.FindChild("Title").FindChild("Title Text").GetComponent<UILabel>();
		curIcon.text = StringManager.instance.GetString("ITEMLIST_TITLE");
	}
	
	void ShowItemListPanel()
	{
		ShowStandardText();
		ShowScrollList();
	}

	void ShowScrollList()
	{
		UpdateScrollList();
	}
	void UpdateScrollList()
	{
		dragPanel.Init(itemlist.Count, 
		delegate(UIListItem item, int index)
		{
			item.Target.name = item.Index.ToString();

			#region Serve some function with control in DragablePanel
			// Points both the row and its button at this object so their messages reach this
			// script.
			item.Target.transform.GetComponent<UIButtonMessage>().target = this.gameObject;
			item.Target.transform.FindChild("Button (Item Btn)").transform.GetComponent<UIButtonMessage>().target = this.gameObject;
			#endregion
			
			UILabel itemBtn = item.Target.transform.FindChild("Button (Item Btn)").FindChild("Label").GetComponent<UILabel>();
			
			UISprite itemIcon = item.Target.transform.FindChild("Sprite (Item Icon)").GetComponent<UISprite>();
			UISprite itemHappyPointMark = item.Target.transform.FindChild("Sprite (Item Happy Point Mark)").GetComponent<UISprite>();
			UISprite itemPriceType = item.Target.transform.FindChild("Sprite (Item Price Type)").GetComponent<UISprite>();
			UISprite itemProIcon = item.Target.transform.FindChild("Sprite (Item ProIcon)").GetComponent<UISprite>();
			
			UILabel itemCount = item.Target.transform.FindChild("Label (Item Count)").GetComponent<UILabel>();
			UILabel itemDesc = item.Target.transform.FindChild("Label (Item Desc)").GetComponent<UILabel>();
			UILabel itemHappyPoint = item.Target.transform.FindChild("Label (Item Happy Point Text)").GetComponent<UILabel>();
			UILabel itemName = item.Target.transform.FindChild("Label (Item Name)").GetComponent<UILabel>();
			UILabel itemPrice = item.Target.transform.FindChild("Label (Item Price)").GetComponent<UILabel>();
			UILabel itemProTime = item.Target.transform.FindChild("Label (Item Pro Time)").GetComponent<UILabel>();
			UILabel staticHappyPoint = item.Target.transform.FindChild("Label (Static Happy Point Text)").GetComponent<UILabel>();
			
			// Every element is hidden and the row's data cleared before filling, so only rows
			// holding an item show content and carry data.
			item.Target.transform.FindChild("Button (Item Btn)").gameObject.SetActive(false);
			itemIcon.gameObject.SetActive(false);
			itemCount.gameObject.SetActive(false);
			itemName.gameObject.SetActive(false);
			itemHappyPointMark.gameObject.SetActive(false);
			itemPriceType.gameObject.SetActive(false);
			itemProIcon.gameObject.SetActive(false);
			itemDesc.gameObject.SetActive(false);
			itemHappyPoint.gameObject.SetActive(false);
			itemPrice.gameObject.SetActive(false);
			itemProTime.gameObject.SetActive(false);
			staticHappyPoint.gameObject.SetActive(false);
			
			INVEN_INFO info = itemlist[item.Index];
			// A null data marks the row as not selectable, and SelectListItem returns early on it.
			item.Target.GetComponent<Object_Data>().data = null;
			
			if(info.CD_type == (int)INVEN_TYPE.ITEM)
			{
				itemIcon.gameObject.SetActive(true);
				itemCount.gameObject.SetActive(true);
				itemName.gameObject.SetActive(true);
				itemHappyPointMark.gameObject.SetActive(true);
				itemHappyPoint.gameObject.SetActive(true);
				
				T_Item itemData = DB.instance.GetT_Item(info.CD.ToString());
				WorldUIScript.instance.SetIcon_NGUI(itemIcon, itemData.Icon);
								
				// Stacking items show held over stack size, e.g. 7/20; for non-stacking rows the
				// count label is shown but its text is not set here.
				if(itemData.StackSize != 1){
					itemCount.text = MyPlayerInfo.GetInventoryItemCnt((int)INVENTORY_TYPE.ITEM, itemData.KeyIndex).ToString()+"/"+itemData.StackSize.ToString();
				}
				
				itemName.text = StringManager.instance.GetString(itemData.DisplayName);
				
				WorldUIScript.instance.SetIcon_NGUI(itemHappyPointMark, "exp");
				
				itemHappyPoint.text = itemData.PetExp.ToString();
				
				itemBtn.text = StringManager.instance.GetString("CHOICE_ITEM");
				item.Target.GetComponent<Object_Data>().data = info;
			}
			
			
		}
		);
		grid.Reposition();
		dragPanel.ResetPosition();
	}
	
	void SelectListItem(GameObject go)
	{
		// A tap can come from the row itself or from its button, whose parent is the row.
		if(!go.name.Equals("Button (Item Btn)"))
		{
			LastClickedControl = go.GetComponent<UIDragPanelContents>();
		}
		else
		{
			LastClickedControl = go.transform.parent.GetComponent<UIDragPanelContents>();
		}
		
		INVEN_INFO info = (INVEN_INFO)LastClickedControl.transform.GetComponent<Object_Data>().data; 
		
		if(info == null)
			return;
		
		MainUIScript_NGUI.instance.SelectInvenInfo = info;
		MainUIScript_NGUI.instance.SelectItem = info.CD.ToString();
				
		// If any row's button is showing and the tap was on a row, that button is hidden and
		// nothing else happens, so the first tap only dismisses the open button.
		for(int i = 0; i < grid.transform.childCount; ++i)
		{
			UIDragPanelContents tmp = grid.transform.GetChild(i).GetComponent<UIDragPanelContents>();
			
			if(tmp != null)
			{
				UIButton btn = tmp.transform.FindChild("Button (Item Btn)").GetComponent<UIButton>();
				
				if(btn.gameObject.activeSelf && go.name != "Button (Item Btn)") 
				{
					btn.gameObject.SetActive(false);
					return;
				}
			}
		}
						
		if(go.name == "Button (Item Btn)")
		{
			// Tapping the choice button hides it and switches the popup into PROMOTE mode before
			// showing it.
			go.SetActive(false);
			
			if(info.CD_type == (int)INVEN_TYPE.ITEM)
			{
				MainUIScript_NGUI.instance.curBuySellStatus_NGUI = ItemBuySellScript_NGUI.BUYSELL_STATUS.PROMOTE;
				UIManagerScript.instance.ShowPanel(UI_PANEL.ITEMBUYSELL_PANEL, false);
			}
		}
		else
		{	
			GameObject btn = LastClickedControl.transform.FindChild("Button (Item Btn)").gameObject;
			btn.gameObject.SetActive(true);
			
			// Reveals this row's button with a brief punch-scale animation.
			iTween.PunchScale(btn.gameObject, Vector3.one *0.3f, 0.5f);
		}
	}
	
	#endregion
	
	#region Selection
	void SelectClose()
	{
		UIManagerScript.instance.HidePanel(UI_PANEL.ITEMLIST_PANEL);
	}
	#endregion
}
