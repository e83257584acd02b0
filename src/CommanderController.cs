/*
 * Runs a queue of commands for a commander object that flies to a target on the world and then
 * acts there. AddCommand appends a command whose flight begins where the previous one ends. Each
 * frame UpdateCommand handles only the head of the list: it moves along an arc until it arrives,
 * then most types switch to a wobbling effect phase that lasts as long as the matching progress
 * bar. RunCommand then applies the command's result (payment, production, harvest, sector purchase
 * and so on), removes the command and hides the commander when the list is empty. Some payments
 * finish in callbacks passed to MyPlayerInfo.UpdateMoney.
 */
using UnityEngine;
using System.Collections.Generic;

public class CommanderController : MonoBehaviour {
	
    public enum COMMMAND_MOVE
    {
        CM_MOVE,
        CM_EFFECT,
    }
	
    public enum COMMMAND_TYPE
    {
		CT_PRODUCTION,
        CT_HARVEST,
        CT_SCARECROW_HARVEST,
        CT_SPEEDUP,
        CT_WORLD_EXTEND,
        CT_WORLD_EXTEND_CASH,
        CT_PRO_RESTORE,
        CT_PRO_DISCARD,
        CT_ADVENTURE_END,
        CT_SCARECROW_ADVENTURE_END,
        CT_TILE,
    }
	/// <summary>
	/// One queued command. begin and dest are the flight's end points, and temp is the current
	/// point on the path; in the effect phase temp is reused as the wobble direction. time is when
	/// the current phase started.
	/// </summary>
	private class CommandInfo
	{
		public Vector3 begin;
		public Vector3 dest;
		public Vector3 temp;
        public object data;
        public CommanderController.COMMMAND_MOVE move;
		public CommanderController.COMMMAND_TYPE type;
        public float time;
	}

	static CommanderController s_instance;
	
	List<CommandInfo> command = new List<CommandInfo>();
	
	/// <summary>
	/// Defaults that Start overwrites with values from game data.
	/// </summary>
	float velocity = 3.0f;
	float height = 0.3f;
	float acceleration = 0.2f;

	
	public static CommanderController instance
	{
		get
		{
			// Found lazily with FindObjectOfType and cached; it stays null, and is logged in QA
			// builds, when no CommanderController exists in the scene.
			if(null == s_instance)
			{
				s_instance = FindObjectOfType(typeof(CommanderController)) as CommanderController;
				if(null == s_instance)
				{
					if(BuildVersion.ISVERSION(BUILD_KEY.QA))
						Debug.Log("Fail to get CommanderController Instance");
				}
			}
			return s_instance;
		}
	}

	// Use this for initialization
	void Start () {
		velocity = DataEnum.GetFloat(T_GAMEFLOATDATA.COMMANDER_VELOCITY);
		height = DataEnum.GetFloat(T_GAMEFLOATDATA.COMMANDER_HEIGHT);
		acceleration = DataEnum.GetFloat(T_GAMEFLOATDATA.COMMANDER_ACCELERATION);
	}
	
	// Update is called once per frame
	void Update () {
		UpdateCommand();
	}
	
	void UpdateCommand()
	{
		// Only command[0] advances; later commands wait until RunCommand removes the head.
		if(command.Count <= 0)
			return;
		
		
		CommandInfo info = command[0];
        if (info.move == CommanderController.COMMMAND_MOVE.CM_MOVE)
         {
			// The interpolation factor grows with the time since the phase began, so the flight
			// speeds up the longer it runs. Because Slerp starts from the last temp each frame,
			// temp keeps closing in on dest.
			info.temp = Vector3.Slerp(info.temp, info.dest, Time.deltaTime*velocity + (Time.time-info.time) * acceleration);
           float L = Vector3.Distance(info.dest,info.temp);
			float L0 = Vector3.Distance(info.dest, info.begin);
            Vector3 N = info.dest - info.begin;
            N.Normalize();
			// The arc height follows sin(pi*L/L0): 0 at both ends and the full height halfway. L0
			// is 0 when begin equals dest, and the flight is then flat; AddCommand nudges CT_TILE
			// destinations so a tile hop still arcs.
			float S = L0 > 0f ? Mathf.Sin(L/L0*Mathf.PI)*height : 0f;
			
			// N is turned 90 degrees about z, to the side that depends on direction. Moving right
			// (N.x > 0) it turns counterclockwise, and moving left or straight up or down it turns
			// clockwise, so for a flight with any horizontal component the arc bulges toward +y.
			if(N.x > 0) 
			{
				N = Quaternion.AngleAxis(90.0f, Vector3.forward) * N;
			} 
			else 
			{
				N = Quaternion.AngleAxis(-90.0f, Vector3.forward) * N;
			}
            
			transform.position = info.temp + N*S;
			
			// Arrival. CT_TILE commands act and leave the list right away; every other type enters
			// the effect phase, with a fresh start time and temp reset to up for the wobble.
			if(L < 0.001f)
			{
				if(info.type == CommanderController.COMMMAND_TYPE.CT_TILE)
				{
					RunCommand(info);
					return;
				}
				info.move = CommanderController.COMMMAND_MOVE.CM_EFFECT;
				info.time = Time.time;
				info.temp = Vector3.up;
				
				switch(info.type)
				{
					case CommanderController.COMMMAND_TYPE.CT_PRODUCTION:
					{
						TileObject to = (TileObject)info.data;
						// On arrival each task type swaps its world icon for a progress bar and
						// plays its sound. The scarecrow types use scarecrowGageBarTime, which
						// matches the wait in the effect phase.
						WorldUIScript.instance.RemoveWorldIcon(to);
						WorldUIScript.instance.AddProgressBar(to);
						GameManager.instance.PlayEffectSound("SE_Crop_Plant");
					}
						break;
					case CommanderController.COMMMAND_TYPE.CT_HARVEST:
					{
						TileObject to = (TileObject)info.data;
						WorldUIScript.instance.RemoveWorldIcon(to);
						WorldUIScript.instance.AddProgressBar(to);

						Transform target = SceneManager.instance.worldManager.GetTileObjectTransform(to.sequentialNo);
						GameManager.instance.PlayEffectSound("SE_Object_Collect");
					}
						break;
					case CommanderController.COMMMAND_TYPE.CT_SCARECROW_HARVEST:
					{
						TileObject to = (TileObject)info.data;
						WorldUIScript.instance.RemoveWorldIcon(to);
						WorldUIScript.instance.AddProgressBar(to, WorldUIScript.instance.scarecrowGageBarTime);

						Transform target = SceneManager.instance.worldManager.GetTileObjectTransform(to.sequentialNo);
						GameManager.instance.PlayEffectSound("SE_Object_Collect");

					}
						break;			
					case CommanderController.COMMMAND_TYPE.CT_SPEEDUP:
					{
						TileObject to = (TileObject)info.data;


						WorldUIScript.instance.RemoveWorldIcon(to);
						WorldUIScript.instance.AddProgressBar(to);
						Transform target = SceneManager.instance.worldManager.GetTileObjectTransform(to.sequentialNo);
						
						GameManager.instance.PlayEffectSound("SE_Effect_SpeedUp");

					}
					break;
					case CommanderController.COMMMAND_TYPE.CT_PRO_RESTORE:
					{
						TileObject to = (TileObject)info.data;
						WorldUIScript.instance.RemoveWorldIcon(to);
						WorldUIScript.instance.AddProgressBar(to);
						GameManager.instance.PlayEffectSound("SE_Crop_Plant");
					}
					break;
					case CommanderController.COMMMAND_TYPE.CT_PRO_DISCARD:
					{
						TileObject to = (TileObject)info.data;
						WorldUIScript.instance.RemoveWorldIcon(to);
						WorldUIScript.instance.AddProgressBar(to);
						GameManager.instance.PlayEffectSound("SE_Crop_Clean");
					}
					break;
					case CommanderController.COMMMAND_TYPE.CT_ADVENTURE_END:
					{
						TileObject to = (TileObject)info.data;
						WorldUIScript.instance.RemoveWorldIcon(to);
						WorldUIScript.instance.AddProgressBar(to);
					}
						break;
					case CommanderController.COMMMAND_TYPE.CT_SCARECROW_ADVENTURE_END:
					{
						TileObject to = (TileObject)info.data;
						WorldUIScript.instance.RemoveWorldIcon(to);
						WorldUIScript.instance.AddProgressBar(to, WorldUIScript.instance.scarecrowGageBarTime);
					}
						break;
				}
			}
			
		}
     
		else
		{
			// The angle wraps at 2π and grows with elapsed time. temp is rotated by it every
			// frame, and the step is scaled by sin(2*angle), so the commander wobbles around its
			// arrival point instead of drifting steadily.
			float sigmaDegree = (Time.time - info.time) * 2.0f * Mathf.PI;
			
			sigmaDegree %= (2.0f * Mathf.PI);
			info.temp = Quaternion.AngleAxis(sigmaDegree, Vector3.forward) * info.temp;
			float powX2 = Mathf.Sin(sigmaDegree*2);
			
			
			transform.position = transform.position + (Variable.GetVector3(info.temp.x, info.temp.y, 0f) * powX2 * Time.deltaTime);
			
			// The wait matches the progress bar added on arrival: gageBarTime, or
			// scarecrowGageBarTime for the two scarecrow types.
			float jammTime = WorldUIScript.instance.gageBarTime;
			switch(info.type)
			{
				case CommanderController.COMMMAND_TYPE.CT_SCARECROW_HARVEST:
				case CommanderController.COMMMAND_TYPE.CT_SCARECROW_ADVENTURE_END:
					jammTime = WorldUIScript.instance.scarecrowGageBarTime;
					break;
			}
			
			if(Time.time - info.time > jammTime)
			{
				RunCommand( info );
			}
		}
		
	}
	
	/// <summary>
	/// Appends a command unless it duplicates one already queued. pos is the target, and dest is
	/// shifted 0.5 lower on z.
	/// </summary>
	public void AddCommand(CommanderController.COMMMAND_TYPE type, object data, Vector3 pos)
	{
		// A tile hop is accepted only when the queue is empty.
		if(command.Count > 0 && type == CommanderController.COMMMAND_TYPE.CT_TILE)
		{
			return;
		}


			
		for(int i=0;i<command.Count;i++)
		{
			CommandInfo info = command[i];
			
			// A queued command of the same type with equal data, by Equals, blocks the new one.
			// When the new data is null, the first command of the same type ends the scan and the
			// new command is still added.
			if(info.type == type)
			{
			if(data != null)
			{
				if(info.data != null)
					if(info.data.Equals(data))
						return;
			}
			else
				break;
			}

		}



		// For these task types the tile object's status icon is faded through
		// SetAlphaProStatusIcon while the commander is on its way.
		if(type == CommanderController.COMMMAND_TYPE.CT_PRODUCTION || type == CommanderController.COMMMAND_TYPE.CT_HARVEST ||	
			type == CommanderController.COMMMAND_TYPE.CT_SCARECROW_HARVEST || type == CommanderController.COMMMAND_TYPE.CT_ADVENTURE_END || type == CommanderController.COMMMAND_TYPE.CT_SCARECROW_ADVENTURE_END
			)
		{
			TileObject to = (TileObject)data;
			WorldUIScript.instance.SetAlphaProStatusIcon(to.sequentialNo);
		}

 
		
		CommandInfo newInfo = new CommandInfo();
		newInfo.move = CommanderController.COMMMAND_MOVE.CM_MOVE;
		newInfo.type = type;
		newInfo.data = data;
		newInfo.dest = Variable.GetVector3(pos.x, pos.y, pos.z - 0.5f);
		newInfo.time = Time.time;
		
		// Flights chain together: the first starts at the commander's current position, and each
		// later one starts at the previous command's destination.
		if(command.Count == 0)
		{
			newInfo.begin = transform.position;
			newInfo.temp = transform.position;
		}
		else
		{
			CommandInfo tempInfo = command[command.Count - 1];
			newInfo.begin = tempInfo.dest;
			newInfo.temp = tempInfo.dest;
		}
		
		// A tile hop shorter than 0.1 gets a random offset of up to ±0.5 in x and y, so the flight
		// has length and draws an arc.
		if(type == CommanderController.COMMMAND_TYPE.CT_TILE && Vector3.Distance(newInfo.begin,newInfo.dest) < 0.1)
		{
			newInfo.dest = Variable.GetVector3(newInfo.dest.x + UnityEngine.Random.Range(-0.5f, 0.5f),newInfo.dest.y + UnityEngine.Random.Range(-0.5f, 0.5f), newInfo.dest.z);
		}
		
		// The commander is shown whenever a command is queued.
		HIdeCommander(false);
		command.Add(newInfo);
	}
	
	/// <summary>
	/// Applies the command's effect. It then always removes the command, whether the effect
	/// succeeded, was refused for lack of money, or found no table data, and hides the commander
	/// when the queue is empty.
	/// </summary>
	void RunCommand(CommandInfo info)
	{
		
		
		switch(info.type)
		{
			case CommanderController.COMMMAND_TYPE.CT_PRODUCTION:
			{
				TileObject to = (TileObject)info.data;
				
				T_Production tableData = DB.instance.GetT_Production(to.lastProductKey);

				// Type 1 costs money: the deploy info is stamped with the product key and the
				// current time, the price is shown as a negative number, and the amount is
				// deducted. Type 2 only updates the producing image and status.
				if(tableData != null && tableData.Type == 1) //GoldBased
				{
					if(MyPlayerInfo.BuyPossible(tableData.PriceType, tableData.Price))
					{
						to.SetProduction();

						DEPLOY_INFO deployInfo = to.GetDEPLOY_INFO();
			
						deployInfo.productKey = to.lastProductKey;
	
						deployInfo.issue_DT = TSUtil.NowUnixTime();

						deployInfo.petSeq = 0;
						MainUIScript_NGUI.instance.CheckQuestProgress(4,int.Parse(to.lastProductKey));
						to.SetDEPLOY_INFO(deployInfo);
						WorldUIScript.instance.ShowNumber(to.GetObjectMiddlePosition(), -tableData.Price,tableData.PriceType);
						MyPlayerInfo.UpdateMoneyUsed(tableData.PriceType, -tableData.Price,4);
					}
					else
					{
						PopupManager.instance.LackOfMoneyMsg(tableData.PriceType);
					}
				}
				else if(tableData != null && tableData.Type == 2) //AdventurBased
				{
					to.ChangeProducingImage();
					WorldUIScript.instance.ChangeProduceStatus(to);
				}

			}
			break;
			case CommanderController.COMMMAND_TYPE.CT_HARVEST:
				case CommanderController.COMMMAND_TYPE.CT_SCARECROW_HARVEST:
			{
				TileObject to = (TileObject)info.data;
				WorldUIScript.instance.ProductComplete(to);
				// Each harvest also calls CreateVillainPet for the player's own scene.
				VillainManager.instance.CreateVillainPet(SCENE_STATUS.MY_SCENE);
			}
			break;
			case CommanderController.COMMMAND_TYPE.CT_SPEEDUP:
			{	
				TileObject to = (TileObject)info.data;

				DEPLOY_INFO deployInfo = to.GetDEPLOY_INFO();
				
				T_Production tableData = DB.instance.GetT_Production(deployInfo.productKey);
				
				// The price is read before the tutorial check but is only charged on the paid
				// path.
				int price = to.GetSpeedUpPrice();
				
				// During tutorial step 3_5 the speed-up is free and finishes production at once; it
				// counts for speed-up quests as the paid one does (SpeedUpCallBack).
				if(TUTORIAL_TABLE.IsTutorialStep(TUTORIAL_STEP.STEP_3_5))
				{
					MainUIScript_NGUI.instance.CheckQuestProgress(25);
					// Moving issue_DT back by ProTime makes the production look as if it started
					// one full production time earlier, so it counts as finished. For example,
					// with ProTime 600 an item issued at 1000 now reads as issued at 400.
					deployInfo.issue_DT -= tableData.ProTime;
					SceneManager.instance.worldManager.tileObjectDictionary[to.sequentialNo].SetDEPLOY_INFO( deployInfo );
					SceneManager.instance.worldManager.tileObjectDictionary[to.sequentialNo].SetCompleteProduce();

					TUTORIAL_TABLE.TutorialFinishCheck(TUTORIAL_STEP.STEP_3_5);
				}
				else if(MyPlayerInfo.BuyPossible((int)CURRENCY_TYPE.DIAMOND, price))
				{
					// Diamonds are charged with the deploy seqno as data, and SpeedUpCallBack
					// receives that number to shorten the production.
					MyPlayerInfo.UpdateMoney((int)CURRENCY_TYPE.DIAMOND,  -price, (int)MONEY_USE.USEWORLDPROSPEED,  deployInfo.seqno, SpeedUpCallBack );
				}	
				

			}
			break;
			
			case CommanderController.COMMMAND_TYPE.CT_WORLD_EXTEND:
			{
				string sectorKey = (string)info.data;
				
				T_Sector sectorData = DB.instance.GetT_Sector(sectorKey);
				
				// Costs are taken only when ExtendPossible has checked all three requirement
				// slots.
				if(sectorData != null && ExtendPossible(sectorData))
				{
					MyPlayerInfo.AddWorld( new WORLD_INFO(){sectorCD = sectorKey });
					SceneManager.instance.worldManager.arrayBaseTile[sectorData.IndexX,sectorData.IndexY].purifySector();

					for( int i =0 ; i< 3; i++)
					{
						// Each slot i = 1..3 reads the fields OpenTypei, OpenKeyi and OpenCounti
						// by name through reflection, so T_Sector has to declare all nine as int
						// fields. Type 1 deducts currency 1 by OpenCount, and type 2 deducts
						// OpenCount of the crop item OpenKey; type 3 is only checked, never
						// deducted.
						string openTypeField = "OpenType" + (1 + i).ToString();
						System.Reflection.FieldInfo openTypeFieldInfo = sectorData.GetType().GetField(openTypeField);
						int rewardType = (int)openTypeFieldInfo.GetValue(sectorData);
			
						string openKeyField = "OpenKey" + (1 + i).ToString();;
						System.Reflection.FieldInfo openKeyFieldInfo = sectorData.GetType().GetField(openKeyField);
						int rewardKey = (int)openKeyFieldInfo.GetValue(sectorData);
			
						string openCountField = "OpenCount" + (1 + i).ToString();;
						System.Reflection.FieldInfo openCountFieldInfo = sectorData.GetType().GetField(openCountField);
						int openCount = (int)openCountFieldInfo.GetValue(sectorData);
				
			
						if(rewardType != 0)
						{
							switch(rewardType)
							{
							case 1:
								MyPlayerInfo.UpdateMoneyUsed(1,  -openCount, (int)MONEY_USE.USEWORLDBUY);
								break;
							case 2:
								T_Item item = DB.instance.GetT_Item(rewardKey.ToString());
								if(item != null)
								{
									MyPlayerInfo.UpdateInventoryItemCnt((int)ITEM_CLASSIFICATION.CROP, item, -openCount);
								}
								break;
							case 3:
							
								break;
							}
						}
					}

				}

			}
			break;
			case CommanderController.COMMMAND_TYPE.CT_WORLD_EXTEND_CASH:
			{
				string sectorKey = (string)info.data;
				T_Sector sectorData = DB.instance.GetT_Sector(sectorKey);

				if(sectorData != null)
				{
					if(MyPlayerInfo.BuyPossible((int)CURRENCY_TYPE.DIAMOND,  sectorData.SpeedUpPrice))
					{
						// The sector's KeyIndex is parsed to an int and passed as the payment
						// data, and WorldExtendCallBack turns it back into the sector key.
						MyPlayerInfo.UpdateMoney((int)CURRENCY_TYPE.DIAMOND,  -sectorData.SpeedUpPrice, (int)MONEY_USE.USEWORLDBUY, int.Parse(sectorData.KeyIndex), WorldExtendCallBack );
					}
					else
					{
						PopupManager.instance.LackOfMoneyMsg((int)CURRENCY_TYPE.DIAMOND);
					}
				}

			}
			break;
			case CommanderController.COMMMAND_TYPE.CT_PRO_RESTORE:
			{
				if(MyPlayerInfo.BuyPossible((int)CURRENCY_TYPE.DIAMOND,  1))
				{
					TileObject to = (TileObject)info.data;

					// Restoring costs a fixed 1 diamond; the tile object's sequentialNo travels as
					// data to ReStoreCallBack.
					MyPlayerInfo.UpdateMoney((int)CURRENCY_TYPE.DIAMOND,  -1, (int)MONEY_USE.USEPRORESTORE, to.sequentialNo , ReStoreCallBack );
				}
				else
				{
					PopupManager.instance.LackOfMoneyMsg((int)CURRENCY_TYPE.DIAMOND);
				}
			}
			break;
			case CommanderController.COMMMAND_TYPE.CT_PRO_DISCARD:
			{
				TileObject to = (TileObject)info.data;
				to.Harvest();
			}
			break;
			case CommanderController.COMMMAND_TYPE.CT_ADVENTURE_END:
			case CommanderController.COMMMAND_TYPE.CT_SCARECROW_ADVENTURE_END:
				{
					TileObject to = (TileObject)info.data;
					WorldUIScript.instance.AdventureComplete(to);
				}
				break;		
		}
		
		
		
		command.Remove(info);
		
		if(command.Count == 0)
		{
			HIdeCommander(true);
		}
	}
	
	/// <summary>
	/// data is the deploy seqno passed to UpdateMoney. It is also used as the tileObjectDictionary
	/// key, so the two numbers must match.
	/// </summary>
	void SpeedUpCallBack(int data)
	{
		MainUIScript_NGUI.instance.CheckQuestProgress(25);
	    DEPLOY_INFO deployInfo = MyPlayerInfo.GetDeploy(data);
		T_Production tableData = DB.instance.GetT_Production(deployInfo.productKey);
		deployInfo.issue_DT -= tableData.ProTime;
		SceneManager.instance.worldManager.tileObjectDictionary[data].SetDEPLOY_INFO(deployInfo) ;

	}
	
	void WorldExtendCallBack(int data)
	{
        T_Sector tableSector = DB.instance.GetT_Sector(data.ToString());
        MyPlayerInfo.AddWorld(new WORLD_INFO() { sectorCD = tableSector.KeyIndex });
		SceneManager.instance.worldManager.arrayBaseTile[tableSector.IndexX,tableSector.IndexY].purifySector();

	}
	
	void ReStoreCallBack(int data)
	{
		TileObject to = SceneManager.instance.worldManager.tileObjectDictionary[data];
		to.RestoreProduce();
	}
	
	/// <summary>
	/// Uses reference equality on data, unlike the Equals check in AddCommand, so an equal but
	/// distinct object is not found.
	/// </summary>
	public bool IsHasCommanderData( object data )
	{
		for(int i = 0; i < command.Count; ++i)
		{
			CommandInfo cInfo = command[i];
			if(cInfo.data == data)
				return true;
		}
		return false;
	}
	
	/// <summary>
	/// Every slot with a nonzero type must be met, and one failing slot makes the result false.
	/// Type 1 needs OpenCount gold, type 2 needs at least OpenCount of item OpenKey in inventory
	/// class 2, and type 3 needs at least OpenCount deployed objects with key OpenKey. A slot whose
	/// item or object is missing from the tables passes.
	/// </summary>
	private bool ExtendPossible( T_Sector sector )
	{

		bool result = true;
		for( int i =0 ; i< 3; i++)
		{
			string openTypeField = "OpenType" + (1 + i).ToString();
			System.Reflection.FieldInfo openTypeFieldInfo = sector.GetType().GetField(openTypeField);
			int rewardType = (int)openTypeFieldInfo.GetValue(sector);

			string openKeyField = "OpenKey" + (1 + i).ToString();;
			System.Reflection.FieldInfo openKeyFieldInfo = sector.GetType().GetField(openKeyField);
			int rewardKey = (int)openKeyFieldInfo.GetValue(sector);

			string openCountField = "OpenCount" + (1 + i).ToString();;
			System.Reflection.FieldInfo openCountFieldInfo = sector.GetType().GetField(openCountField);
			int openCount = (int)openCountFieldInfo.GetValue(sector);
	
			if(rewardType != 0)
			{
				switch(rewardType)
				{
				case 1:
					if(!MyPlayerInfo.BuyPossible((int)CURRENCY_TYPE.GOLD, openCount))
						result = false;
					break;
				case 2:
					T_Item item = DB.instance.GetT_Item(rewardKey.ToString());
					if(item != null)
					{
						int itemCnt = MyPlayerInfo.GetInventoryItemCnt(2,item.KeyIndex);
						if(itemCnt < openCount)
							result = false;
					}
					break;
				case 3:
					T_Object to = DB.instance.GetT_Object(rewardKey.ToString());
					if(to != null)
					{
						int objectCnt = MyPlayerInfo.GetDeployCount(rewardKey);
						if(objectCnt < openCount)
							result = false;
					}
					break;
				}


			}
		}


		return result;
	}
	
	public void HIdeCommander( bool hide)
	{
		if(hide)
		{
			gameObject.SetActive(false);
		}
		else
		{
			gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Drops every queued command without running it and hides the commander.
	/// </summary>
	public void RemoveAllCommand()
	{
		command.Clear();
		HIdeCommander(true);
	}
	
	
}
