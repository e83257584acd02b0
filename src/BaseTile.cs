/*
 * Holds one base tile of the world grid and its fog overlay. SetBaseTile loads the tile prefab and
 * places it on a diamond layout. SetOpenTile and SetFogState swap a black or blue fog object over
 * the tile, and each fog object gets a TileCollider plus press and release messages so taps on
 * fogged tiles reach it. purifySector fades the fog out, marks the tile open and restarts
 * production on every tile object that sits on this base tile. Index2 is the small value type used
 * for grid coordinates.
 */
using UnityEngine;
using System;

public struct Index2
{
	public int x, y;
	
	public void SetIndex( int x, int y)
	{
		this.x = x;
		this.y = y;
	}
	
	/// <summary>
	/// Index2 is a struct, so a and b arrive as copies; the operator changes its own copy of a and
	/// returns it, and the caller's values stay as they were.
	/// </summary>
	public static Index2 operator- (Index2 a, Index2 b)
	{
		a.x -= b.x;
		a.y -= b.y;
		return a;
	}
	
	
	public static Index2 operator+ (Index2 a, Index2 b)
	{
		a.x += b.x;
		a.y += b.y;
		return a;
	}
}

public class BaseTile{
	
	/// <summary>
	/// Set by SetBaseTile. purifySector compares it with Equals, which for this struct compares x
	/// and y field by field.
	/// </summary>
	Index2	baseTileIndex;
	GameObject	gameObject;
	public T_Sector sectorData;


	GameObject fogObject;

	GameObject purifyEffect;

	/// <summary>
	/// Starts at the enum's default value, so a first SetFogState call with that same value returns
	/// early and builds no fog object.
	/// </summary>
	BASE_TILE_FOG_STATE fogState;

	bool isOpenTile = true;
	
	
		
	/// <summary>
	/// Gives the tile's left edge: the centre x minus half of BaseTileSizeX, with the centre y
	/// kept. Before SetBaseTile has run it returns (0,0).
	/// </summary>
	public Vector2 GetTileStartPosition()
	{
		Vector2 startPos = new Vector2(0,0);

		if(gameObject == null)
			return startPos;

		startPos.x = (gameObject.transform.position.x - (SceneManager.instance.worldManager.GetWorldData().BaseTileSizeX * 0.5f));
		startPos.y = gameObject.transform.position.y;

		return startPos;
	}

	public Vector3 GetPosition()
	{
		return gameObject.transform.position;
	}
	
	public void SetBaseTile( T_Sector sector, int baseTileX, int baseTileY)
	{
		// Destroying the earlier prefab first means calling SetBaseTile again rebuilds the tile
		// instead of leaving a second copy behind.
		if(gameObject != null)
		{
			UnityEngine.Object.DestroyObject(gameObject);
			gameObject = null;
		}
		
		sectorData = sector;
		T_World data = DataEnum.GetData(SceneManager.instance.worldManager.enumWorld);
		gameObject=GameManager.instance.LoadPrefap("World/"+ sectorData.TilePrepabName);
		

		baseTileIndex.SetIndex(baseTileX, baseTileY);
		// Diamond layout: x = (X+Y+1)*BaseTileSizeX and y = (Y-X)*BaseTileSizeY. For example, tile
		// (2,1) lands at x = 4*SizeX and y = -1*SizeY, and tile (0,0) at x = 1*SizeX and y = 0.
		gameObject.transform.position = Variable.GetVector3( ((baseTileX + baseTileY)+1) * data.BaseTileSizeX, (baseTileY-baseTileX) * data.BaseTileSizeY, DataEnum.GetFloat(T_GAMEFLOATDATA.WORLD_BASE_Z));
		gameObject.transform.parent = SceneManager.instance.worldManager.baseTileRoot.transform;
		gameObject.tag = "World Bottom";
	}

	public void SetOpenTile(bool isOpen)
	{
		if(isOpen)
		{
			// The fog is changed before isOpenTile is written, so during SetFogState the flag
			// still holds the old value.
			SetFogState(BASE_TILE_FOG_STATE.NONE);
		}
		else
		{
			SetFogState(BASE_TILE_FOG_STATE.BLACK);
		}

		isOpenTile = isOpen;


	}

	public void ResetOpenFog()
	{
		// Reapplies the fog that matches the stored flag. Because SetFogState returns early when
		// the state is unchanged, this only has an effect after something else, such as a BLUE
		// fog, has replaced it.
		SetOpenTile(isOpenTile);
	}

	public void SetFogState(BASE_TILE_FOG_STATE fog)
	{
		// Skipping an unchanged state keeps the fog object and its added components from being
		// torn down and rebuilt.
		if(fogState == fog)
			return;


		fogState = fog;

		if(fogObject != null)
		{
			UnityEngine.Object.DestroyObject(fogObject);
			fogObject = null;
		}

		if(fogState == BASE_TILE_FOG_STATE.BLACK)
		{
			fogObject = GameManager.instance.LoadPrefap("World/BaseTile_Blackfog_Prefab");
			fogObject.transform.position = Variable.GetVector3(gameObject.transform.position.x,gameObject.transform.position.y,DataEnum.GetFloat(T_GAMEFLOATDATA.BLACK_FOG_Z));
			fogObject.transform.parent = SceneManager.instance.worldManager.baseTileRoot.transform;
			fogObject.tag = "World Bottom";
		}

		else if(fogState == BASE_TILE_FOG_STATE.BLUE)
		{
			fogObject = GameManager.instance.LoadPrefap("World/BaseTile_Bluefog_Prefab");
			fogObject.transform.position = Variable.GetVector3(gameObject.transform.position.x,gameObject.transform.position.y,DataEnum.GetFloat(T_GAMEFLOATDATA.BLACK_FOG_Z));
			fogObject.transform.parent = SceneManager.instance.worldManager.baseTileRoot.transform;
			fogObject.tag = "World Bottom";
		}

		if(fogState == BASE_TILE_FOG_STATE.BLACK || fogState == BASE_TILE_FOG_STATE.BLUE)
		{
			// Both fog branches above have just loaded fogObject, so it is set here. Press and
			// release are routed to the TileCollider on the same object, and UIDragCamera lets a
			// drag that starts on fog still pan the view camera.
			fogObject.AddComponent("TileCollider");
			TileCollider bc = (fogObject.GetComponent("TileCollider")as TileCollider);
			UIButtonMessage releaseMessage = fogObject.AddComponent<UIButtonMessage>();
			releaseMessage.target = bc.gameObject;
			releaseMessage.functionName = "ReleaseTile";
			releaseMessage.trigger = UIButtonMessage.Trigger.OnRelease;

			UIButtonMessage pressMessage = fogObject.AddComponent<UIButtonMessage>();
			pressMessage.target = bc.gameObject;
			pressMessage.functionName = "PressTile";
			pressMessage.trigger = UIButtonMessage.Trigger.OnPress;

			UIDragCamera ddrag = fogObject.AddComponent<UIDragCamera>();
			ddrag.draggableCamera = GameObject.Find("View Camera").GetComponent<UIDraggableCamera>();

		}
	}
	
	public bool IsOpened()
	{
		return isOpenTile;
	}
	
	public bool IsAdjoinBaseTileOpened()
	{
	
		// Checks the four edge neighbours only, not the diagonals, using the sector's own IndexX
		// and IndexY. For example, sector (0,3) tests (-1,3), which IsValidIndex rejects, then
		// (1,3), (0,2) and (0,4).
		BaseTile[,] arrayBaseTile =SceneManager.instance.worldManager.arrayBaseTile;

		Index2 index = Variable.GetIndex2();
		
		index.SetIndex(sectorData.IndexX-1, sectorData.IndexY);
		if( IsValidIndex(index) && arrayBaseTile[index.x, index.y].IsOpened())
			return true;

		index.SetIndex(sectorData.IndexX+1, sectorData.IndexY);
		if( IsValidIndex(index) && arrayBaseTile[index.x, index.y].IsOpened())
			return true;

		index.SetIndex(sectorData.IndexX, sectorData.IndexY-1);
		if( IsValidIndex( index ) && arrayBaseTile[index.x, index.y].IsOpened())
			return true;

		index.SetIndex(sectorData.IndexX, sectorData.IndexY+1);
		if( IsValidIndex( index ) && arrayBaseTile[index.x, index.y].IsOpened())
			return true;
		
		return false;
	}
	

    Index2 GetBaseTileIndex()
	{
		return baseTileIndex;
	}
	

	/// <summary>
	/// Valid indices run from 0 to BaseTileCountX-1 and from 0 to BaseTileCountY-1 of the current
	/// world's data.
	/// </summary>
	public bool IsValidIndex( Index2 index )
	{
		T_World data = DataEnum.GetData(SceneManager.instance.worldManager.enumWorld);


		if(index.x < 0) return false;
		if(index.y < 0) return false;

		if(index.x >= data.BaseTileCountX) return false;
		if(index.y >= data.BaseTileCountY) return false;

		return true;
	}
	
	

	public void purifySector()
	{
		// The effect is placed 10 units lower on z than the fog layer, at the tile's x and y.
		purifyEffect = GameManager.instance.LoadPrefap("Effect/Purify_EFT_Prefab");
		GameManager.instance.PlayEffectSound("SE_Item_Use");
		purifyEffect.transform.position = Variable.GetVector3(gameObject.transform.position.x,gameObject.transform.position.y,DataEnum.GetFloat(T_GAMEFLOATDATA.BLACK_FOG_Z) - 10.0f);

		purifyEffect.transform.parent = SceneManager.instance.worldManager.baseTileRoot.transform;

		// The old fog object is handed to EffectScript to fade and destroy itself after 3, then
		// dropped from this tile; setting isOpenTile directly skips SetFogState, so fogState keeps
		// its old value.
		fogObject.AddComponent("EffectScript");
		(fogObject.GetComponent("EffectScript")as EffectScript).SetSelfDestroy(3);
		(fogObject.GetComponent("EffectScript")as EffectScript).SetFade(3);
		fogObject = null;
		isOpenTile = true;
		WorldManager worldManager = SceneManager.instance.worldManager;
		var wEnum = worldManager.tileObjectDictionary.GetEnumerator();
		// Steps the dictionary enumerator once per entry, Count times, taking each tile object in
		// turn.
		for(int i = 0; i< worldManager.tileObjectDictionary.Count; i++)
		{
			wEnum.MoveNext();
			TileObject to =  wEnum.Current.Value;

			// Maps the object's tile index to the base tile that holds it, so only objects on this
			// purified tile restart production.
			Index2 objectBaseTileIndex = worldManager.GetTileFromIndex(to.tileIndex.x,to.tileIndex.y).GetBaseTileIndex();

			if(this.baseTileIndex.Equals(objectBaseTileIndex))
			{
				to.GetDEPLOY_INFO().StatrProduction();
				to.ChangeProducingImage();
				WorldUIScript.instance.ChangeProduceStatus(to);
				if(BuildVersion.ISVERSION(BUILD_KEY.QA))
				{
					// QA builds log the frame, the base tile index and a stack trace for each
					// restarted object.
					Debug.Log("ALRARO:" + "QAT " + Time.frameCount.ToString() + " " + objectBaseTileIndex.x.ToString() + " " + objectBaseTileIndex.y.ToString() + " " + StackTraceUtility.ExtractStackTrace());
				}
			}
				
		}

	}

	
}
