/*
 * Runs the panel for placing an object on the building tiles and confirms the placement as a
 * purchase or as use of an inventory item. Start attaches the range panel to the tile root, and
 * Update passes the panel's position to the world manager every frame so the pending object
 * follows it. SelectOK checks the per-kind deploy limit, then goes to BuyObject or UseObject
 * depending on the main UI's install type. Each path reads the object data, tile index and
 * rotation from the world manager's ObjectMovingMode. For cash purchases the tile is placed later
 * in BuyObjectCallBack, using whatever tile and rotation ObjectMovingMode holds when the callback
 * runs.
 */
using UnityEngine;

using DataMng;

public class ObjectInstallScript_NGUI : MonoBehaviour {
	
	public UIPanel objectRange;
	
	void Start () {
		objectRange.transform.parent = SceneManager.instance.worldManager.buildingTileRoot.transform;
		// Starts at the camera's x and y with a fixed z of -500.
		objectRange.transform.position = Variable.GetVector3(Camera.main.transform.position.x, Camera.main.transform.position.y, -500.0f);
	}
	
	void Update () {
		// Only x and y are sent, so the object being placed tracks the panel in the plane.
		SceneManager.instance.worldManager.UpdateMovingObject(new Vector2(objectRange.transform.position.x, objectRange.transform.position.y));
	}
	
	public void SelectOK()
	{
		if( SceneManager.instance.worldManager.ObjectMovingMode.objectData != null )
		{
			int curCnt = MainUIScript_NGUI.instance.GetObjectMaxCount(SceneManager.instance.worldManager.ObjectMovingMode.objectData.KeyIndex);
			int curRest = MyPlayerInfo.GetSameKindDeployCount(SceneManager.instance.worldManager.ObjectMovingMode.objectData.KeyIndex);
			
			// curCnt is the limit and curRest is the number already deployed. With a limit of 3,
			// three deployed blocks the action (3 <= 3), and two deployed lets it continue.
			if( curCnt <= curRest )
			{
				SelectCancel();
				PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("STR015"), DB.instance.GetString("MAX_OBJECT_LIMIT"));
				return;
			}
			// Install types other than BUY and USE do nothing, and the panel stays open.
			switch( MainUIScript_NGUI.instance.objectInstallType )
			{
				case OBJECT_INSTALL_TYPE.BUY:
					BuyObject();
					break;
				
				case OBJECT_INSTALL_TYPE.USE:
					UseObject();
					break;
			}
		}
	}
	
	/// <summary>
	/// Returns false on a failed check. It returns true once the purchase is under way, whether or
	/// not BuyTile later succeeds.
	/// </summary>
	bool BuyObject()
	{
		// Not placeable: returns without closing the panel, so the object can still be moved.
		if( !SceneManager.instance.worldManager.ObjectMovingMode.IsPlaceableObject() ) return false;
		
		int price = MainUIScript_NGUI.instance.GetBuyPrice(SceneManager.instance.worldManager.ObjectMovingMode.objectData);
		
		if( !MyPlayerInfo.BuyPossible(SceneManager.instance.worldManager.ObjectMovingMode.objectData.PriceType, price) )
		{
			PopupManager.instance.LackOfMoneyMsg(SceneManager.instance.worldManager.ObjectMovingMode.objectData.PriceType);
			
			SelectCancel();
			return false;
		}
		
		if( !SceneManager.instance.worldManager.IsHaveExtraPlace() )
		{
			PopupManager.instance.ShowPopup(POPUP.TYPE0, StringManager.instance.GetString("NOTICE"), StringManager.instance.GetString("FULL_PLACE"));
			
			SelectCancel();
			return false;
		}
		
		// Cash is charged through UpdateMoney, and the tile is placed in BuyObjectCallBack. Other
		// currencies are placed here at once.
		if( SceneManager.instance.worldManager.ObjectMovingMode.objectData.PriceType == (int)GAME_MONEY_TYPE.IGAME_MONEY_TYPE_CASH )
		{
			T_Object t_Obj = SceneManager.instance.worldManager.ObjectMovingMode.objectData;
			// Passes a count of 1 and the key as an int. BuyObjectCallBack turns the int it
			// receives back into a string key.
			MyPlayerInfo.UpdateMoney(t_Obj.PriceType, -(price), (int)MONEY_USE.USE__CREATE_OBJECT, 1, int.Parse(t_Obj.KeyIndex), new Delegate.CashUpdateDelegate(BuyObjectCallBack));
		}
		else
		{
			DEPLOY_INFO curDeploy = new DEPLOY_INFO(SceneManager.instance.worldManager.ObjectMovingMode.objectData);
			curDeploy.posX = SceneManager.instance.worldManager.ObjectMovingMode.tileIndex.x;
			curDeploy.posY = SceneManager.instance.worldManager.ObjectMovingMode.tileIndex.y;
			// The direction is 1 when rotated and 2 otherwise.
			curDeploy.dir = SceneManager.instance.worldManager.ObjectMovingMode.isRotate ? 1 : 2; 

			Vector2 startPos = SceneManager.instance.worldManager.ObjectMovingMode.GetObjectMiddlePosition();
			
			// Money use and production are recorded only when BuyTile succeeds. Unlike UseObject,
			// a successful buy does not close the panel.
			if( SceneManager.instance.worldManager.BuyTile(curDeploy) )
			{
				MyPlayerInfo.AddDeploy(curDeploy);
				T_Object t_Obj = DB.instance.GetT_Object(curDeploy.objCD);
				MyPlayerInfo.UpdateMoneyUsed(t_Obj.PriceType, -(price), (int)MONEY_USE.USE__CREATE_OBJECT);
				
				WorldUIScript.instance.ShowNumber(startPos, -(price), t_Obj.PriceType);
				
				curDeploy.StatrProduction();
				
				MainUIScript_NGUI.instance.UpdateHappyPoint();
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Builds the deploy entry from the looked-up object. Unlike the non-cash path, it does not
	/// call UpdateMoneyUsed.
	/// </summary>
	void BuyObjectCallBack(int data)
	{
		T_Object t_Obj = DB.instance.GetT_Object(data.ToString());
		DEPLOY_INFO curDeploy = new DEPLOY_INFO(t_Obj);
		curDeploy.posX = SceneManager.instance.worldManager.ObjectMovingMode.tileIndex.x;
		curDeploy.posY = SceneManager.instance.worldManager.ObjectMovingMode.tileIndex.y;
		curDeploy.dir = SceneManager.instance.worldManager.ObjectMovingMode.isRotate ? 1 : 2; 
	
		Vector2 startPos = SceneManager.instance.worldManager.ObjectMovingMode.GetObjectMiddlePosition();
		
		if( SceneManager.instance.worldManager.BuyTile(curDeploy) )
		{
			MyPlayerInfo.AddDeploy(curDeploy);

			// The price is recomputed from the looked-up object for the floating number.
			int price = MainUIScript_NGUI.instance.GetBuyPrice(t_Obj);

			WorldUIScript.instance.ShowNumber(startPos, -(price), t_Obj.PriceType);
			
			curDeploy.StatrProduction(); 
			
			MainUIScript_NGUI.instance.UpdateHappyPoint();
		}
	}
	
	void UseObject()
	{
		if( !SceneManager.instance.worldManager.ObjectMovingMode.IsPlaceableObject() ) return;
		
		if( !SceneManager.instance.worldManager.IsHaveExtraPlace() )
		{
			PopupManager.instance.ShowPopup(POPUP.TYPE0, StringManager.instance.GetString("NOTICE"), StringManager.instance.GetString("FULL_PLACE"));	
			
			SelectCancel();
			return;
		}
		
		// The inventory count drops by one only when BuyTile succeeds, and quest progress is checked
		// either way.
		T_Object t_Obj = SceneManager.instance.worldManager.ObjectMovingMode.objectData;
		
		DEPLOY_INFO curDeploy = new DEPLOY_INFO(SceneManager.instance.worldManager.ObjectMovingMode.objectData);
		curDeploy.posX = SceneManager.instance.worldManager.ObjectMovingMode.tileIndex.x;
		curDeploy.posY = SceneManager.instance.worldManager.ObjectMovingMode.tileIndex.y;
		curDeploy.dir = SceneManager.instance.worldManager.ObjectMovingMode.isRotate ? 1 : 2; 
		
		if( SceneManager.instance.worldManager.BuyTile(curDeploy) )
		{
			MyPlayerInfo.AddDeploy(curDeploy);
			MyPlayerInfo.UpdateInventoryItemCnt(1, t_Obj, -1);
		}
		
		MainUIScript_NGUI.instance.UpdateHappyPoint();
		// The object code is parsed as an int for the quest check.
		MainUIScript_NGUI.instance.CheckQuestProgress((int)OBJECTIVE.OBJECTIVE_BULDING, int.Parse(curDeploy.objCD));
		
		// Closes the panel whether or not BuyTile succeeded.
		SelectCancel();
	}
	
	void SelectRotation()
	{
		// The rotation is read later through isRotate to set the deploy direction.
		SceneManager.instance.worldManager.RotateTile();
	}
	
	/// <summary>
	/// Called on every failure path, and after use.
	/// </summary>
	void SelectCancel()
	{
		UIManagerScript.instance.HidePanel(UI_PANEL.OBJECTINSTALL_PANEL);
	}
}
