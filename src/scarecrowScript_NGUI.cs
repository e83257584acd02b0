/*
 * Drives a popup panel with three bulk actions over the player's deployed objects: harvest, sowing
 * empty farms, and clearing rotten crops. Start sizes the panel, refreshes the free-use count,
 * then fills the labels. The static free flag decides whether the free labels stay visible and
 * whether the price is zero. Harvest and rot clear each count their targets, show a confirm popup
 * with the price, and attach an OK handler to the popup's button 0. That handler checks the
 * network and funds, closes the panel, and either uses up a free use or deducts currency before
 * running the world action. Sowing only counts empty farms, then hands off to the product list
 * panel.
 */
using U3DXT.Utils;
using System.Collections.Generic;
using JsonExSerializer; 
using UnityEngine;

public class ScarecrowScript_NGUI : MonoBehaviour {

	/// <summary>
	/// Indexes the three menu rows; MAX equals three and sizes both label arrays and the loop that
	/// hides the free labels.
	/// </summary>
	private enum SCARECROW_MENU
	{
		ALL_HARVEST,
		ALL_FARM_SEED,
		ALL_ROT_CLEAR,
		MAX
	}
	
	public UIPanel scarecrowPanel;
	public UILabel title;
	public UILabel btnText;
	
	public UILabel content1;
	public UILabel content2;
	
	public UILabel[] freeText = new UILabel[(int)SCARECROW_MENU.MAX];
	public UILabel[] menuText = new UILabel[(int)SCARECROW_MENU.MAX];
	
	/// <summary>
	/// Static, so one value is shared by every instance and kept between openings of the panel;
	/// true makes both actions cost 0 and keeps the free labels shown.
	/// </summary>
	public static bool free = false;
	
	/// <summary>
	/// The panel is resized first, then the free count is checked, and only then are the labels
	/// filled.
	/// </summary>
	void Start () {
		GameManager.ConvertUIResolutionNGUI(scarecrowPanel, Variable.GetVector3(0f,0f,2200f));
		InitScarecrow();
		ShowScarecrowPanel();
	}
	
	void InitScarecrow()
	{
		MyPlayerInfo.CheckScarecrowFreeCnt();
	}
	
	void ShowScarecrowPanel()
	{
		title.text = StringManager.instance.GetString("SCARECROW_TITLE");
		btnText.text = StringManager.instance.GetString("POPUP_CONFIRM");
		menuText[0].text = StringManager.instance.GetString("ALL_HARVEST");
		menuText[1].text = StringManager.instance.GetString("ALL_FARM_SEED");
		menuText[2].text = StringManager.instance.GetString("ALL_ROT_CLEAR");
		
		content1.text = StringManager.instance.GetString("SCARECROW_CONTENT2");
		// The scarecrow inventory maximum is passed as the format argument of this string.
		content2.text = StringManager.instance.GetString("SCARECROW_CONTENT1", MyPlayerInfo.playerInfo.InvenMax[(int)INVENTORY_TYPE.SCARECROW]);
		
		// Nothing in this class shows these labels again once hidden, so free must already be true
		// when the panel starts for them to appear.
		if (free == false){
			content1.gameObject.SetActive(false);
			for(int i = 0; i < (int)SCARECROW_MENU.MAX; i++){
				freeText[i].gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Crop-type objects (farm, flower bed, fruit, bush) count when COMPLETE and add one unit of
	/// their production's item. Riding objects count when their mount status is COMPLETE and add
	/// each item reward of their adventure. A confirm popup with the price follows only if there
	/// are targets and every add succeeded.
	/// </summary>
	void SelectAllHarvest()
	{
		int targetObjectCount = 0;
		bool bInventoryAdd = true;
		
			foreach (KeyValuePair<int, DEPLOY_INFO> obj in MyPlayerInfo.deploy)
			{
				// Deploy entries whose object code has no table row are skipped by both type
				// checks.
				T_Object t_object = DB.instance.GetT_Object(obj.Value.objCD.ToString());
		
				if (t_object != null)
				{
					if (t_object.WorldObjectType == (int)WORLD_OBJECT_TYPE.FARM || t_object.WorldObjectType == (int)WORLD_OBJECT_TYPE.FLOWER_BED
					    || t_object.WorldObjectType == (int)WORLD_OBJECT_TYPE.FRUIT || t_object.WorldObjectType == (int)WORLD_OBJECT_TYPE.BUSH)
					{
						//수확
						if (obj.Value.objstatus == (int)FARM_STATUS.COMPLETE)
						{
							targetObjectCount++;
		
							T_Production pro = DB.instance.GetT_Production(obj.Value.productKey);
							// One false return from any add, here or for a riding reward, shows
							// the inventory popup instead of the confirm popup.
							if (MyPlayerInfo.AddInventoryItem(INVENTORY_TYPE.INVENTORY, pro.ProItem.linkT_Item, 1) == false)
								bInventoryAdd = false;
						}
					}
				}
		
				if (t_object != null && t_object.WorldObjectType == (int)WORLD_OBJECT_TYPE.RIDING)
				{
					if (obj.Value.objstatus == (int)MOUNT_STATUS.COMPLETE)
					{
						targetObjectCount++;
		
						T_Adventure adv = DB.instance.GetT_Adventure(obj.Value.productKey);
						if (adv != null)
						{
							// Rewards are read by reflection from four numbered field sets: rp 0
							// reads RewardType1, RewardKey1 and RewardCount1, and rp 3 reads the
							// fourth set. Each must be a public int field, or the FieldInfo comes
							// back null or the unboxing cast throws.
							for (int rp = 0; rp < 4; rp++)
							{
								string rewardTypeField = "RewardType" + (1 + rp).ToString();
								string rewardKeyField = "RewardKey" + (1 + rp).ToString();
								string rewardCountField = "RewardCount" + (1 + rp).ToString();

								System.Reflection.FieldInfo typeInfo = adv.GetType().GetField(rewardTypeField);
								int nRewardType = (int)typeInfo.GetValue(adv);
		
								System.Reflection.FieldInfo keyInfo = adv.GetType().GetField(rewardKeyField);
								int nRewardKey = (int)keyInfo.GetValue(adv);
		
								System.Reflection.FieldInfo countInfo = adv.GetType().GetField(rewardCountField);
								int nRewardCount = (int)countInfo.GetValue(adv);

								// Only item rewards are checked against the inventory; other
								// reward types are passed over here.
								if (nRewardType == (int)REWARD_TYPES.ITEM)
								{
									T_Item rewardItem = DB.instance.GetT_Item(nRewardKey.ToString());
									if(rewardItem != null)
									{
										if(MyPlayerInfo.AddInventoryItem(INVENTORY_TYPE.INVENTORY, rewardItem, nRewardCount) == false)
											bInventoryAdd = false;
									}
								}
							}
						}
					}
				}
			}
		// Having no target is reported before a full inventory.
		if (targetObjectCount == 0)
		{
			PopupManager.instance.ShowPopup(POPUP.TYPE0, StringManager.instance.GetString("ALL_HARVEST"), StringManager.instance.GetString("NOT_TARGET"));
			return;
		}
		else if (bInventoryAdd == false)
		{
			PopupManager.instance.ShowPopup( (int)global::POPUP_MSG.INVENTORY_POPUP_MSG);
			return;
		}
		
		int targetObjectPrice = 0;
		if (free)	//무료 이용
		{
			targetObjectPrice = 0;
		}
		else		//유료 이용
		{
			targetObjectPrice = DataEnum.GetInt(T_GAMEINTDATA.SCARECROW_HARVEST_PRICE);
		}
		
		PopupManager.instance.ShowPopup(POPUP.TYPE2
		, StringManager.instance.GetString("ALL_HARVEST")
		,StringManager.instance.GetString("ALL_HARVEST_MSG", targetObjectCount)
		,StringManager.instance.GetString("POPUP_OK")
		,StringManager.instance.GetString("POPUP_NO")
		,"harvest_icon"
		,StringManager.instance.GetString("ALL_HARVEST")
		,MainUIScript_NGUI.instance.GetPriceTypeIcon(1)
		,targetObjectPrice.ToString());
		// The harvest itself runs only when button 0 of this popup is pressed.
		PopupManager.instance.SelectPopupButton0Event += SelectAllHarvestOK; 
	}
	
	/// <summary>
	/// The price is computed again from free at confirm time rather than taken from the popup.
	/// </summary>
	void SelectAllHarvestOK()
	{
		// An offline player is stopped before any price check or charge.
		if( !NetworkManager.instance.bOnline )
		{
			PopupManager.instance.ShowPopup( (int)global::POPUP_MSG.NETWOKR_OFFLINE_POPUP_MSG );
			return;
		}
		int targetObjectPrice = 0;
		if (free)	//무료 이용
		{
			targetObjectPrice = 0;
		}
		else		//유료 이용
		{
			targetObjectPrice = DataEnum.GetInt(T_GAMEINTDATA.SCARECROW_HARVEST_PRICE);
		}
		
		// Funds of price type 1, the same type whose icon the popup shows, must cover the price; a
		// free use has price 0 and passes this check.
		if (MyPlayerInfo.BuyPossible(1, targetObjectPrice))
		{
			// The panel closes before the world action runs.
			SelectClose();
			if (free)	//무료 이용
			{
				WorldUIScript.instance.AllHarvest();
				// A free use is spent, lowering the free count by one, after the harvest.
				MyPlayerInfo.UpdateScarecrowFreeCnt((int)INVENTORY_TYPE.SCARECROW, -1);
			}
			else		//유료 이용
			{
				// The price is deducted as a negative amount before the harvest runs.
				MyPlayerInfo.UpdateMoneyUsed(POINT.CROW, -targetObjectPrice, (int)POINTHISTORY.EGG);
				AllHarvestCallBack();
			}
		}
		else
		{
			PopupManager.instance.LackOfMoneyMsg(((int)POINT.CROW));
		}
	}
	
	void AllHarvestCallBack()
	{
		WorldUIScript.instance.AllHarvest();
	}
	
	/// <summary>
	/// Sowing counts only EMPTY farms and charges nothing here. It puts the product list into
	/// scarecrow mode and opens it, which leaves the seed choice to that panel.
	/// </summary>
	void SelectAllFarmSeed()
	{
		int targetObjectCount = 0;
		
		foreach (KeyValuePair<int, DEPLOY_INFO> obj in MyPlayerInfo.deploy)
		{
			T_Object t_object = DB.instance.GetT_Object(obj.Value.objCD.ToString());
			
			if (t_object != null)
			{
				if (t_object.WorldObjectType == (int)WORLD_OBJECT_TYPE.FARM)
				{
					//파종
					if (obj.Value.objstatus == (int)FARM_STATUS.EMPTY)
					{
						targetObjectCount++;
					}
				}
			}
		}
		
		if (targetObjectCount == 0)
		{
			PopupManager.instance.ShowPopup(POPUP.TYPE0, StringManager.instance.GetString("ALL_FARM_SEED"), StringManager.instance.GetString("NOT_TARGET"));
			return;
		}
		
		MainUIScript_NGUI.instance.curProductListStatus_NGUI = ProductListScript_NGUI.PRODUCTLIST_STATUS.SCARECROW;
		UIManagerScript.instance.ShowPanel(UI_PANEL.PRODUCTLIST_PANEL);
	}
	
	/// <summary>
	/// Uses the same four crop types as harvest but counts those in ROT status, and makes no
	/// inventory check.
	/// </summary>
	void SelectAllRotClear()
	{
		int targetObjectCount = 0;
		
		foreach (KeyValuePair<int, DEPLOY_INFO> obj in MyPlayerInfo.deploy)
		{
			T_Object t_object = DB.instance.GetT_Object(obj.Value.objCD.ToString());
			
			if (t_object != null)
			{
				if (t_object.WorldObjectType == (int)WORLD_OBJECT_TYPE.FARM || t_object.WorldObjectType == (int)WORLD_OBJECT_TYPE.FLOWER_BED
				    || t_object.WorldObjectType == (int)WORLD_OBJECT_TYPE.FRUIT || t_object.WorldObjectType == (int)WORLD_OBJECT_TYPE.BUSH)
				{
					//썩음 제거
					if(obj.Value.objstatus == (int)FARM_STATUS.ROT)
					{
						targetObjectCount++;
					}
				}
			}
		}
		
		if (targetObjectCount == 0)
		{
			PopupManager.instance.ShowPopup(POPUP.TYPE0, StringManager.instance.GetString("ALL_ROT_CLEAR"), StringManager.instance.GetString("NOT_TARGET"));
			return;
		}
		
		int targetObjectPrice = 0;
		if (free)	//무료 이용
		{
			targetObjectPrice = 0;
		}
		else		//유료 이용
		{
			targetObjectPrice = DataEnum.GetInt(T_GAMEINTDATA.SCARECROW_ROTCLEAR_PRICE);
		}
		
		PopupManager.instance.ShowPopup(POPUP.TYPE2
		, StringManager.instance.GetString("ALL_ROT_CLEAR")
		,StringManager.instance.GetString("ALL_ROT_CLEAR_MSG", targetObjectCount)
		,StringManager.instance.GetString("POPUP_OK")
		,StringManager.instance.GetString("POPUP_NO")
		,"rotclear_icon"
		,StringManager.instance.GetString("ALL_ROT_CLEAR")
		,MainUIScript_NGUI.instance.GetPriceTypeIcon(1)
		,targetObjectPrice.ToString());
		PopupManager.instance.SelectPopupButton0Event += SelectAllRotClearOK; 
	}
	
	/// <summary>
	/// Same steps as SelectAllHarvestOK, using the rot-clear price and world action.
	/// </summary>
	void SelectAllRotClearOK()
	{
		if( !NetworkManager.instance.bOnline )
		{
			PopupManager.instance.ShowPopup( (int)global::POPUP_MSG.NETWOKR_OFFLINE_POPUP_MSG );
			return;
		}
		int targetObjectPrice = 0;
		if (free)	//무료 이용
		{
			targetObjectPrice = 0;
		}
		else		//유료 이용
		{
			targetObjectPrice = DataEnum.GetInt(T_GAMEINTDATA.SCARECROW_ROTCLEAR_PRICE);
		}
		
		if (MyPlayerInfo.BuyPossible(1, targetObjectPrice))
		{
			SelectClose();
			if (free)	//무료 이용
			{
				WorldUIScript.instance.AllRotClear();
				MyPlayerInfo.UpdateScarecrowFreeCnt((int)INVENTORY_TYPE.SCARECROW, -1);
			}
			else		//유료 이용
			{
				MyPlayerInfo.UpdateMoneyUsed(POINT.CROW, -targetObjectPrice, (int)POINTHISTORY.EGG);
				AllRotClearCallBack();
			}
		}
		else
		{
			PopupManager.instance.LackOfMoneyMsg(((int)POINT.CROW));
		}
	}
	
	void AllRotClearCallBack()
	{
		WorldUIScript.instance.AllRotClear();
	}
	
	/// <summary>
	/// Both confirm handlers call this before their world action.
	/// </summary>
	void SelectClose()
	{
		UIManagerScript.instance.HidePanel(UI_PANEL.SCARECROW_PANEL);
	}
}
