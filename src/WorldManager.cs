/*
 * Builds and runs an isometric tile world. LoadWorld reads the world tables into a grid of
 * base-tile sectors, a finer tile grid and a background mask. StartGameScene then parents the
 * scene roots, starts login or a local load, and places the cameras. Deployed objects live in
 * tileObjectDictionary keyed by sequence number. The one object being placed or moved is held in
 * ObjectMovingMode, and movingAvailableTileIndex/Rotate keep its last valid spot. LoadWorld must
 * run before StartGameScene or any tile lookup, because it sets tileSize, tileCount and every grid
 * array.
 */
using UnityEngine;
using System.Text;
using System.Collections;
using System.Collections.Generic;
public class WorldManager : MonoBehaviour
{
    /// <summary>
    /// Sentinel meaning "no position"; only the x component is compared against it, in
    /// movingAvailableTileIndex and oldBuyTileIndex. It lies far below any real index, which starts
    /// at 0.
    /// </summary>
    public const int                                   invalidPosition = -10000;
	/// <summary>
	/// Keyed by deploy sequence number. A newly created purchase held in ObjectMovingMode is not in
	/// here until BuyTile adds it, so code that walks this dictionary never sees it.
	/// </summary>
	public Dictionary<int, TileObject>				   tileObjectDictionary = new Dictionary<int, TileObject>();
	/// <summary>
	/// One entry per sector, sized BaseTileCountX by BaseTileCountY. Each entry carries the
	/// sector's open state, which IsOpenedIndex reads for every fine tile in that sector.
	/// </summary>
	public BaseTile[,]								   arrayBaseTile;
	/// <summary>
	/// Fine grid, BaseTileCount times TileCount on each axis. Each Tile holds one linked object per
	/// OBJECT_LAYER in arrayLinkObject.
	/// </summary>
	public Tile[,]									   arrayTile;
    /// <summary>
    /// True marks a background-covered tile. IsPlaceableObject and IsPlaceableCharacter both reject
    /// such tiles.
    /// </summary>
    public bool[,]                                     arrayBackGround;
    public T_WORLD                                     enumWorld;
    public Vector2								       tileSize;             // 한 개의 타일의 사이즈
    public Index2                                      tileCount;            // mission.TilecountX, mission.TilecountY
	public TileObject								   ObjectMovingMode;     // 현재 이동시키는 오브젝트
	public Index2									   ObjectMovingModeStartIndex;   // 오브젝트 인스톨 시작했을때의 원래 인덱스 (인스톨시. 제자리로 돌아가는 취소시. )
	public bool										   ObjectMovingModeStartRotate;	// 오브젝트 인스톨 시작했을때의 원래 회전 (인스톨시. 제자리로 돌아가는 취소시. )
	public bool										   isDesignMode;		 // 현재 배치모드인지
	/// <summary>
	/// CreateObject resets it to the sentinel, and UpdateMovingObject overwrites it only after a
	/// successful move. DragEndMoveObject and SaveObjectMovingBuffer use it to snap the held object
	/// back.
	/// </summary>
	public Index2									   movingAvailableTileIndex;   // 이동가능할때 원래 위치. // -10000 이동불가. (양숫자인 상황이 옳은 상황이다. )
	public bool										   movingAvailableRotate;       // 위와 같음
	/// <summary>
	/// Index of the previous purchase. FindAroundPlaceableTileIndex uses it to repeat the same step
	/// for the next copy. Start and CancelTile reset it to the sentinel.
	/// </summary>
	Index2											   oldBuyTileIndex;
	/// <summary>
	/// SaveObjectMovingBuffer inserts at index 0, so the newest entry comes first and one object
	/// may appear several times. DesignModeCancel replays newest to oldest, so the last one applied
	/// is the earliest start position.
	/// </summary>
	public List<MoveTempObject>						   moveTempList = new List<MoveTempObject>();    // 이동한 오브젝트의 최초 위치를 저장하는것
    public BaseTile                                   selectBaseTile;		 // 프리미엄시 해당 베이스타일 선택
	public GameObject								  baseTileRoot;
	public GameObject								  bottomTileRoot;
	public GameObject								  buildingTileRoot;
	public GameObject								  buildingTileHideRoot;
	public GameObject								  worldPanel;	
	/// <summary>
	/// Scratch value; only DepthSortManager writes or reads it.
	/// </summary>
	private int idepth;
	
	public Grid										  grid = new Grid();
	/// <summary>
	/// Starts with no previous purchase, so the first BuyTile skips the repeat-offset step and goes
	/// straight to the ring search.
	/// </summary>
	private void Start()
	{
		oldBuyTileIndex.SetIndex(invalidPosition, invalidPosition);
	}
	
	/// <summary>
	/// Coroutine started by name from StartGameScene, so renaming it breaks that call. It calls
	/// ShowPanel with false for the main UI and popup panels, and sets the progress bar to 0.6. It
	/// shows a toast when no login id is saved, yields one frame, then handles the world UI panel,
	/// sets 0.7 and unloads unused assets.
	/// </summary>
	IEnumerator stMenuLoad()
	{
		UIManagerScript.instance.ShowPanel(UI_PANEL.MAINUI_PANEL, false);
		UIManagerScript.instance.ShowPanel(UI_PANEL.POPUP_PANEL, false);
		LoadingManager.instance.SetProgressBarValue(0.6f);

		if(!PlayerPrefs.HasKey(SAVEKEY.LOGIN_ID))
		{
			AndroidManager.Instance.showShortToast(StringManager.instance.GetString("WORLD_ID_REGISTER"));
		}
		yield return null;

		UIManagerScript.instance.ShowPanel(UI_PANEL.WORLDUI_PANEL, false);
		LoadingManager.instance.SetProgressBarValue(0.7f);
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Started by name after the login or local-load branch, and only when stMenuLoad was started.
	/// It loads the mix panel, waits one frame, sets 0.9 and caches villains.
	/// </summary>
	IEnumerator stMenuLoadAfter()
	{
		UIManagerScript.instance.LoadPanel(UI_PANEL.MIX_PANEL);
		yield return null;
		LoadingManager.instance.SetProgressBarValue(0.9f);
		
		SceneManager.instance.villainManager.VillainCaching();
	}

	/// <summary>
	/// The string form of StartCoroutine finds the coroutine by name, so ObjectLoad must keep that
	/// exact name.
	/// </summary>
	public void StartObjectLoad()
	{
		StartCoroutine("ObjectLoad");
	}

	/// <summary>
	/// Loads one object per frame so the work is spread across frames, then starts character
	/// loading. Characters therefore load only after every object has loaded. With an empty
	/// dictionary, character loading starts on the first frame.
	/// </summary>
	IEnumerator ObjectLoad()
	{
		Dictionary<int, TileObject>.Enumerator enumer = tileObjectDictionary.GetEnumerator();
		// The counter is bumped after the yield, so each pass of the loop handles exactly one
		// object per frame.
		for (int i = 0; i < tileObjectDictionary.Count;)
		{
			enumer.MoveNext();
			TileObject tile = enumer.Current.Value;
			tile.loadObject ();
			yield return null;

			i++;
		}
		
		SceneManager.instance.characterManager.StartCharacterLoad();
	}
	
	
	/// <summary>
	/// Must run before StartGameScene, which parents baseTileRoot and reads enumWorld. baseTileRoot
	/// survives scene loads through DontDestroyOnLoad. The order is sectors, then tile size and
	/// count, then the fine grid, then the background mask, then the music.
	/// </summary>
	public void LoadWorld(T_WORLD world)
	{
		GameObject WorldPanelObj = GameObject.Find("WorldPanel");
		baseTileRoot = new GameObject("baseTileRoot");
		DontDestroyOnLoad(baseTileRoot);
		enumWorld = world;
		T_World worldData = DataEnum.GetData(enumWorld);
		GameManager.instance.LoadPrefap("Background/" + worldData.BackgroundPrefab);
		arrayBaseTile = new BaseTile[worldData.BaseTileCountX, worldData.BaseTileCountY];
		foreach (KeyValuePair<string, T_Sector> pair in DB.instance.T_SectorDictionary)
		{
			// Each sector row is placed at its own IndexX/IndexY, which must lie inside
			// BaseTileCountX/Y. Cells with no matching row stay null, yet CheckOpenSector and
			// IsHaveExtraPlace touch every cell.
			arrayBaseTile[pair.Value.IndexX, pair.Value.IndexY] = new BaseTile();
			arrayBaseTile[pair.Value.IndexX, pair.Value.IndexY].SetBaseTile(pair.Value, pair.Value.IndexX, pair.Value.IndexY);
		}
		
		
		
		
		// Fine tile size equals base tile size divided by tiles per base tile. For example,
		// BaseTileSizeX 200 with TileCountX 10 gives tileSize.x = 20.
		tileSize.x = (float)DataEnum.GetData(enumWorld).BaseTileSizeX / (float)DataEnum.GetData(enumWorld).TileCountX;
		tileSize.y = (float)DataEnum.GetData(enumWorld).BaseTileSizeY / (float)DataEnum.GetData(enumWorld).TileCountY;
		InputManager.instance.WorldResetValue();
		// Total fine tiles per axis; for example, 3 base tiles of 10 each gives 30.
		tileCount.x = worldData.BaseTileCountX * worldData.TileCountX;
		tileCount.y = worldData.BaseTileCountY * worldData.TileCountY;

		arrayTile = new Tile[worldData.BaseTileCountX * worldData.TileCountX, worldData.BaseTileCountY * worldData.TileCountY];
		for (int y = 0; y < tileCount.y; y++)
		{
			for (int x = 0; x < tileCount.x; x++)
			{
				arrayTile[x, y] = new Tile();
				arrayTile[x, y].SetTileIndex (x, y);
			}
		}
		
		// A new bool array already holds false everywhere; the loop below clears it explicitly
		// anyway.
		arrayBackGround = new bool[tileCount.x, tileCount.y];
		for (int i = 0; i < tileCount.y; i++)
		{
			for(int j = 0; j < tileCount.x; j++)
			{
				arrayBackGround[j, i] = false;
			}
		}
		
		foreach(KeyValuePair<string, T_BackGround> pair in DB.instance.T_BackGroundDictionary)
		{
			// An entry with XMaxIndex 0 marks the single tile at XIndex, YIndex, and YMaxIndex is
			// ignored. Any other entry marks the inclusive rectangle; for example, X 2..4 and Y
			// 1..2 marks 6 tiles.
			if(pair.Value.XMaxIndex == 0)
			{
				arrayBackGround[pair.Value.XIndex, pair.Value.YIndex] = true;
			}
			else 
			{
				for(int i = pair.Value.YIndex; i <= pair.Value.YMaxIndex; i++)
				{
					for(int j = pair.Value.XIndex; j <= pair.Value.XMaxIndex; j++)
					{
						arrayBackGround[j, i] = true;
					}
				}
			}
		}
		
		GameManager.instance.PlayBGM(worldData.BGM_Sound);
	}

    /// <summary>
    /// Needs LoadWorld first. It creates the building, hidden-building and bottom roots and puts
    /// them and baseTileRoot under WorldPanel. It also moves two named clones there.
    /// GameObject.Find returns null for a missing name, so those objects must already exist.
    /// </summary>
    public void StartGameScene()
    {
		bool bStartMenuLoad = false;
		GameObject WorldPanelObj = GameObject.Find("WorldPanel");
		buildingTileRoot = new GameObject("buildingTileRoot");
		buildingTileHideRoot = new GameObject("buildingTileHideRoot");
		bottomTileRoot = new GameObject("bottomTileRoot");
		buildingTileRoot.transform.parent = WorldPanelObj.transform;
		buildingTileHideRoot.transform.parent = WorldPanelObj.transform;
		bottomTileRoot.transform.parent = WorldPanelObj.transform;
		baseTileRoot.transform.parent = WorldPanelObj.transform;
		
		
		GameObject BgGameObj = GameObject.Find("Bg_Episod1(Clone)");
		BgGameObj.transform.parent = WorldPanelObj.transform;
		
		BgGameObj = GameObject.Find("Commander_EFT_Prefab(Clone)");
		BgGameObj.transform.parent = WorldPanelObj.transform;
		
		worldPanel = WorldPanelObj;
		
		// The menu-load coroutines run only when none of the three main panels is active.
		// bStartMenuLoad records that, so the matching after-step runs too.
		if(UIManagerScript.instance.IsActivePanel(UI_PANEL.MAINUI_PANEL) == false && 
			UIManagerScript.instance.IsActivePanel(UI_PANEL.WORLDUI_PANEL) == false && 
			UIManagerScript.instance.IsActivePanel(UI_PANEL.POPUP_PANEL) == false) {
			bStartMenuLoad = true;
			StartCoroutine("stMenuLoad");
		}

        // The start scene logs in when the network is reachable and otherwise loads player info
        // from the local store. The friend scene does nothing here, and the player's own scene
        // always loads locally.
        if (SceneManager.instance.sceneStatus == SCENE_STATUS.START_SCENE )				// 최초로딩
        {
			if(Application.internetReachability != NetworkReachability.NotReachable) {
			if(BuildVersion.ISVERSION(256)) Debug.Log(" NetworkManager.instance.Login();");
				NetworkManager.instance.Login ();
			}
			else {
				LocalDB.instance.Load_PlayerInfo();
			}
        }
        else if (SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE)		// 친구월드
        {

        }
		else if (SceneManager.instance.sceneStatus == SCENE_STATUS.MY_SCENE )			// 마이월드
		{
			LocalDB.instance.Load_PlayerInfo();
		}

		if(bStartMenuLoad) {
			StartCoroutine("stMenuLoadAfter");
		}
			
		
		T_World worldData = DataEnum.GetData(enumWorld);

		// The view root gets the world's starting x and a configured z. The main camera size comes
		// from InputManager, and then the two helpers below place the camera and its corner
		// markers.
		GameObject.Find("View UI (2D)").transform.position = Variable.GetVector3(worldData.CameraStartXPos, 0, DataEnum.GetFloat(T_GAMEFLOATDATA.CAMERA_Z));
		Camera.main.orthographicSize = InputManager.instance.currentCameraScale;
		
		SetViewCameraPosition();
		SetViewCameraPoint();
    }
	
	/// <summary>
	/// Sets the main camera's local y to 790 divided by the "2D Camera" orthographic size. A size
	/// of 5 gives y = 158; a size of 0 makes the float division produce infinity.
	/// </summary>
	public void SetViewCameraPosition()
	{
		// =790/x   x = 게임100
		float _CameraScale = 0f;
		float _CameraHeight = 0f;
			
		_CameraHeight = GameObject.Find("2D Camera").camera.orthographicSize;
		_CameraScale = 790/_CameraHeight;
		
		Camera.main.gameObject.transform.localPosition = Variable.GetVector3(0, _CameraScale, 0); 		
	}
	
	/// <summary>
	/// Places the TL and BR siblings of the main camera symmetrically around the origin, scaled by
	/// the same 2D camera size. A size of 5 gives TL (-290, 186) and BR (290, -186).
	/// </summary>
	public void SetViewCameraPoint()
	{
		//=-1450/N100		N100 = 게임 100
		//=930/N100		N100 = 게임 100
		float _CameraHeight = 0f;
		float _TL_X = 0f;
		float _TL_Y = 0f;
		float _BR_X = 0f;
		float _BR_Y = 0f;
			
		_CameraHeight = GameObject.Find("2D Camera").camera.orthographicSize;  		
		_TL_X = -1450/_CameraHeight;
		_TL_Y = 930/_CameraHeight;
		Camera.main.gameObject.transform.parent.transform.FindChild("TL").gameObject.transform.localPosition = new Vector3(_TL_X, _TL_Y, 0);
		
		_BR_X = 1450/_CameraHeight;
		_BR_Y = -930/_CameraHeight;
		Camera.main.gameObject.transform.parent.transform.FindChild("BR").gameObject.transform.localPosition = new Vector3(_BR_X, _BR_Y, 0);
	}

	#region (TileObject related)
	/// <summary>
	/// Resets modulation and frees the model of each registered object, empties the dictionary,
	/// then clears every layer link on every tile. ObjectMovingMode and moveTempList are left as
	/// they are. The grids must already exist.
	/// </summary>
	public void ClearManager()
	{
		Dictionary<int, TileObject>.Enumerator enumer = tileObjectDictionary.GetEnumerator();
		for (int i = 0; i < tileObjectDictionary.Count; i++)
		{
			enumer.MoveNext ();
			TileObject tile = enumer.Current.Value;
			tile.SetMaterialModulation(ModulationColor.NONE);
			tile.FreeConstructModel();
		}
		tileObjectDictionary.Clear();
		
		for (int y = 0; y < tileCount.y; y++)
		{
			for (int x = 0; x < tileCount.x; x++)
			{
				for (OBJECT_LAYER layer = OBJECT_LAYER.BOTTOM; layer < OBJECT_LAYER.MAX; layer++)
				{
					arrayTile[x, y].arrayLinkObject[(int)layer] = null;
				}
			}
		}
	}

	public T_World GetWorldData()
    {
        return DataEnum.GetData(enumWorld);
    }


    #region (Vector Conversion function)
    /// <summary>
    /// Isometric mapping: x grows with x+y+1 and y with y-x. With tileSize (20,10), index (2,3)
    /// maps to (120, 10).
    /// </summary>
    public Vector2 GetTilePosition( int x, int y)
    {
        Vector2 pos;
		pos.x = ((x + y + 1) * tileSize.x);
        pos.y = ((y - x) * tileSize.y);
		return pos;
    }

    /// <summary>
    /// 실제 입력된 포지션으로 계산된 Index Value
    /// if Position == invalid return (0, 0)
    /// </summary>
    public Index2 GetTileIndexFromPosition(Vector2	pos)
	{
		// Inverts GetTilePosition, then clamps instead of rejecting. A position off the grid gives
		// the nearest edge index, not an error.
		Index2 index = new Index2();
		// Since pos.x/w + pos.y/h = 2y+1, y = (sum-1)/2 rounded by +0.5, and then x = y - pos.y/h.
		// For (120,10) with size (20,10): y = (6+1-1)*0.5+0.5 = 3.5, which gives 3, and x =
		// -1+3+0.5 = 2.5, which gives 2. The int cast truncates toward zero, so negative values
		// round up rather than down.
		index.y = (int)((pos.x / tileSize.x + pos.y / tileSize.y - 1) * 0.5f + 0.5f);
		index.x = (int)(-pos.y / tileSize.y + index.y + 0.5f);
        Vector2 deltaPos = GetTilePosition(index.x, index.y) - pos;

		// If the chosen tile's centre is more than one tile width away horizontally, x is stepped
		// one tile toward the point.
		if (deltaPos.x > tileSize.x)
		{
			index.x -= 1;
		}
		if (deltaPos.x < -tileSize.x)
		{
			index.x += 1;
		}
		// The size 1,1 clamp keeps both components in 0..tileCount-1.
		return CheckIndexValid(ref index, 1, 1);
	}

    /// <summary>
    /// 실제 입력된 포지션이 타일에 속하는 포지션인지 linecheck
    /// Position == invalid return true;
    /// if not currect invalid wrong position in return (0, 0);
    /// </summary>
    public bool IsValidPosition(Vector2 pos)
    {
        // Same inversion as GetTileIndexFromPosition, but it tests the bounds with IsValidIndex
        // instead of clamping, so it returns false for points off the grid.
        Index2 index = new Index2();
        index.y = (int)((pos.x / tileSize.x + pos.y / tileSize.y - 1) * 0.5f + 0.5f);
        index.x = (int)(-pos.y / tileSize.y + index.y + 0.5f);
        Vector2 deltaPos = GetTilePosition(index.x, index.y) - pos;

        if (deltaPos.x > tileSize.x)
        {
            index.x -= 1;
        }
        if (deltaPos.x < -tileSize.x)
        {
            index.x += 1;
        }
        return IsValidIndex(index);
    }

    /// <summary>
    /// Clamps a footprint's start corner so a sizeX by sizeY object fits. With tileCount.x 30 and
    /// sizeX 2, x 29 becomes 28. It changes the caller's value through ref and also returns it.
    /// </summary>
    public Index2 CheckIndexValid(ref Index2 index, int sizeX, int sizeY)
    {
        if (index.x < 0)
        {
            index.x = 0;
        }
        if (index.y < 0)
        {
            index.y = 0;
        }
        
        if (index.x >= tileCount.x - sizeX)
        {
            index.x = tileCount.x - sizeX;
        }
        if (index.y >= tileCount.y - sizeY)
        {
            index.y = tileCount.y - sizeY;
        }
        
        return index;
    }

    /// <summary>
    /// Square-footprint version; it uses &gt; where the other uses &gt;=, and both end at the same
    /// value when equal.
    /// </summary>
    public Index2 CheckIndexValid(ref Index2 index, int size)
    {
        if (index.x < 0)
        {
            index.x = 0;
        }
        if (index.y < 0)
        {
            index.y = 0;
        }
        
        if (index.x > tileCount.x - size)
        {
            index.x = tileCount.x - size;
        }
        if (index.y > tileCount.y - size)
        {
            index.y = tileCount.y - size;
        }

        return index;
    }

    /// <summary>
    /// True only when 0 &lt;= x &lt; tileCount.x and 0 &lt;= y &lt; tileCount.y.
    /// </summary>
    public bool IsValidIndex(Index2 index)
    {
        if (index.x < 0 )
        {
            return false;
        }
        if (index.y < 0 )
        {
            return false;
        }
        
        if (index.x >= tileCount.x )
        {
            return false;
        }
        if (index.y >= tileCount.y )
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// The index is already clamped to fit the footprint, so the array access stays in range.
    /// </summary>
    public Tile GetTileFromPosition(Vector2 pos, int size)
    {
        Index2 index = GetTileIndexFromPosition(pos, size);
        return arrayTile[index.x, index.y];
    }
	
	/// <summary>
	/// Returns null instead of throwing for indices outside the grid. The tile searches rely on
	/// this to skip those cells.
	/// </summary>
	public Tile GetTileFromIndex(int xIndex, int yIndex)
	{
		if(xIndex < 0 ) {
			return null;
		}
		if(yIndex < 0) {
			return null;
		}
		if(xIndex > tileCount.x - 1 ) {
			return null;
		}
		if(yIndex > tileCount.y - 1) {
			return null;
		}
		return arrayTile[xIndex, yIndex];
	}

    /// <summary>
    /// Returns the minimum-index corner of a size by size footprint centred on pos. For odd sizes
    /// the tile under pos is the middle; size 3 shifts both axes by 1. Even sizes have no middle
    /// tile, so the quadrant of pos within the hit tile picks the anchor, and then the shift is
    /// size/2 - 1, which is 0 for size 2.
    /// </summary>
    public Index2 GetTileIndexFromPosition(Vector2 pos, int size)
    {
        Index2 index = GetTileIndexFromPosition(pos);
        int diff = 0;
        if (size % 2 == 1)
        {
            diff = size / 2;
        }
        else
        {
            Vector2 deltaPos = pos - GetTilePosition(index.x, index.y);
            // Lowering x by 1 moves a tile by (-w, +h), and lowering y moves it by (-w, -h). So a
            // point left of centre lowers both, a point above lowers x and a point below lowers y,
            // leaning the footprint toward the point.
            if (Mathf.Abs(deltaPos.x * 0.5f) > Mathf.Abs(deltaPos.y))
            {
                if (deltaPos.x < 0)
                {
                    index.x -= 1;
                    index.y -= 1;
                }
            }
            else
            {
                if (deltaPos.y > 0)
                {
                    index.x -= 1;
                }
                else
                {
                    index.y -= 1;
                }
            }
            diff = size / 2 - 1;
        }
        
        index.x -= diff;
        index.y -= diff;
        // Clamps so the whole footprint stays inside the grid.
        return CheckIndexValid(ref index, size);
    }
    #endregion
    
    #region (behavior) 

    /// <summary>
    /// 단순 생성
    /// 설치의 경우는 MovingObject()를 통해 이루어 짐. 
    /// </summary>
    public void CreateObject(string objectKey)
	{
		if (ObjectMovingMode != null) // 0821. 기존에 설치중인 오브젝트가 있으면 제거
		{
            if (BuildVersion.ISVERSION(256)) Debug.LogError(ObjectMovingMode.objectData.Description);
			ObjectMovingMode.Free();
			ObjectMovingMode = null;
		}
		
		// Clearing the last valid spot keeps a drag-end before any valid move from snapping the
		// object to stale coordinates.
		movingAvailableTileIndex.x = invalidPosition;
		// The new object is only held here; BuyTile registers it in the dictionary once it is paid
		// for.
		ObjectMovingMode = CreateObjectByType(objectKey);
		ObjectMovingMode.SetObjectData(DB.instance.GetT_Object(objectKey));
		
		ObjectMovingMode.ViewPlaceableMark();
		// Starts the object at the main camera's x,y. UpdateMovingObject subtracts the
		// place-circle offset from that point.
		Vector3 cameraPos = Camera.mainCamera.transform.position;
		Vector2 newPos;
		newPos.x = cameraPos.x;
		newPos.y = cameraPos.y;
		UpdateMovingObject(newPos);
	}
	
	/// <summary>
	/// Rebuilds a deployed object from its deploy record and registers it by seqno. Dictionary.Add
	/// throws on a duplicate seqno. A held ObjectMovingMode is only logged, not freed.
	/// </summary>
	public void CreateObject(DEPLOY_INFO deployInfo)
	{
		if (ObjectMovingMode != null)
		{
            if (BuildVersion.ISVERSION(256)) Debug.LogError(ObjectMovingMode);
		}
		movingAvailableTileIndex.x = invalidPosition;
		TileObject tileObject = CreateObjectByType(deployInfo.objCD);
		tileObjectDictionary.Add( deployInfo.seqno, tileObject);
		tileObject.ApplyDEPLOY_INFO(deployInfo);
	}
	
	/// <summary>
	/// Friend-world version; it registers the object and applies the friend deploy data without
	/// touching the moving state.
	/// </summary>
	public void CreateObjectFriend(DEPLOY_INFO deployInfo)
	{
		TileObject tileObject = CreateObjectByType(deployInfo.objCD);
		tileObjectDictionary.Add( deployInfo.seqno, tileObject);
		tileObject.ApplyDEPLOY_INFO_Friend(deployInfo);
	}
	
	/// <summary>
	/// 생성과 타입 체크. 
	/// </summary>
	public TileObject CreateObjectByType( string objectKey )
	{
		// Fence and water become VariableTileObject, whose image ArroundVariableTileChange
		// refreshes. Farm becomes FarmTileObject, and every other listed or unknown type is a
		// plain TileObject. The result carries no data until the caller applies SetObjectData or
		// ApplyDEPLOY_INFO.
		T_Object tile = DB.instance.GetT_Object(objectKey);
		switch(tile.WorldObjectType)
		{
			case (byte)WORLD_OBJECT_TYPE.NORMAL:
			case (byte)WORLD_OBJECT_TYPE.PSEUDO:
			case (byte)WORLD_OBJECT_TYPE.ADVENTURE:
			case (byte)WORLD_OBJECT_TYPE.PRODUCTION:
			case (byte)WORLD_OBJECT_TYPE.PRODUCTION3:
			case (byte)WORLD_OBJECT_TYPE.COMPOUND:
			case (byte)WORLD_OBJECT_TYPE.RESTAURANT:
			case (byte)WORLD_OBJECT_TYPE.LANDMARK:
			case (byte)WORLD_OBJECT_TYPE.MAGIC_BAG:
			case (byte)WORLD_OBJECT_TYPE.PERSONAL:
			case (byte)WORLD_OBJECT_TYPE.UCC:
			case (byte)WORLD_OBJECT_TYPE.COOPERATION:
			case (byte)WORLD_OBJECT_TYPE.STOP:
			case (byte)WORLD_OBJECT_TYPE.BARRICADE:
			case (byte)WORLD_OBJECT_TYPE.SCARECROW:
                return new TileObject();
			
			case (byte)WORLD_OBJECT_TYPE.FENCE:
			case (byte)WORLD_OBJECT_TYPE.WATER:
				return new VariableTileObject();
			
			case (byte)WORLD_OBJECT_TYPE.FARM:
				return new FarmTileObject();
			
			default:
				return new TileObject();
		}
	}

    /// <summary>
    /// moving시, -pos.y 값으로 조정해서 넘길것!!!
    /// </summary>
    public void UpdateMovingObject(Vector2 position)
    {
		// Does nothing when no object is held.
		if (ObjectMovingMode == null)
        {
            if (BuildVersion.ISVERSION(256)) Debug.LogError("UpdateMovingObject() ObjectMovingMode == null");
			return;
		}
		
		// Lowers y by the place-circle offset. DragEndMoveObject and BuyTile add the same value
		// back when turning a tile position into a UI position.
		position.y -= DataEnum.GetFloat(T_GAMEFLOATDATA.PLACE_CIRCLE_DOWN_VALUE);

        Index2 newIndex;
        // The last valid index and rotation are updated only when MovingObject returns true;
        // otherwise the previous valid spot is kept.
        if (ObjectMovingMode.MovingObject(position, out newIndex))
		{
			movingAvailableTileIndex = newIndex;
			movingAvailableRotate = ObjectMovingMode.isRotate; // currectRotate
		}
	}

    public void DragEndMoveObject(Vector2 position)
    {
        // ObjectMovingMode must be non-null here. If the object is not placeable where it lies, or
        // the release point is off the grid, and a valid spot is known, the object is rotated and
        // moved back to that spot. The install animation plays in every case.
        if (!ObjectMovingMode.IsPlaceableObject() || !IsValidPosition(position))
        {
            if (movingAvailableTileIndex.x != invalidPosition)
            {
                ObjectMovingMode.Rotate( movingAvailableRotate );
                ObjectMovingMode.MovingObject( movingAvailableTileIndex.x, movingAvailableTileIndex.y );
                // Converts the restored tile back to screen space and re-adds the offset, so the
                // range marker lines up with the object.
                Vector2 newPos = arrayTile[movingAvailableTileIndex.x, movingAvailableTileIndex.y].GetTilePosition(ObjectMovingMode.tileSize.x, ObjectMovingMode.tileSize.y);
				newPos.y += DataEnum.GetFloat(T_GAMEFLOATDATA.PLACE_CIRCLE_DOWN_VALUE);
                if (isDesignMode == true)
                {
                    MainUIScript_NGUI.instance.Design_SelectObject(newPos, UIManagerScript.instance.DesignRangeObj.GetComponent<UIPanel>());
                }
                else
                {
                    MainUIScript_NGUI.instance.ObjectInstall_MoveRange(newPos);
                }
            }
        }
		ObjectMovingMode.PlayInstallAnimation();
    }
    
	/// <summary>
	/// Buys the tile.
	/// </summary>
	/// <returns>
	/// 최종 구입하여 DeployAdd 해당 인덱스를 넘김.
	/// DEPLOY_INFO에 persistant값들 넘김.
	/// </returns>
	/// <param name='deployInfo'>
	/// </param>
	public bool BuyTile( DEPLOY_INFO deployInfo )
	{
		// Returns false with nothing held or an unplaceable spot. Otherwise it registers the
		// object under seqno, applies the deploy data, then puts a fresh copy of the same key in
		// hand near the spot just bought.
		if(ObjectMovingMode == null) {
            if (BuildVersion.ISVERSION(256)) Debug.LogError(ObjectMovingMode);
			return false;
		}
		
		if(!ObjectMovingMode.IsPlaceableObject()) {
			return false;
		}
		
		tileObjectDictionary.Add( deployInfo.seqno, ObjectMovingMode );
		ObjectMovingMode.ApplyDEPLOY_INFO(deployInfo);
        
        string duplicateKey = ObjectMovingMode.objectData.KeyIndex;
		// This local hides the field of the same name; FindAroundPlaceableTileIndex updates the
		// field itself.
		Index2 oldBuyTileIndex = ObjectMovingMode.tileIndex;
        // Must be cleared before CreateObject, which frees whatever ObjectMovingMode holds and
        // would otherwise free the object just bought.
        ObjectMovingMode = null;
		
        CreateObject(duplicateKey);
		FindAroundPlaceableTileIndex (oldBuyTileIndex);

		Vector2 targetableRange = ObjectMovingMode.GetObjectMiddlePosition();
		targetableRange.y += DataEnum.GetFloat(T_GAMEFLOATDATA.PLACE_CIRCLE_DOWN_VALUE);
		
		MainUIScript_NGUI.instance.ObjectInstall_MoveRange(targetableRange);
		
		ObjectMovingMode.PlayInstallAnimation();
		
		return true;
	}
	
	
	/// <summary>
	/// 배치하지 않은 다른 설치 가능한 타일 검색 (구입 타일 기준)
	/// </summary>
	private void FindAroundPlaceableTileIndex( Index2 index )
	{
		// Places the new copy next to the purchase at index. First it repeats the offset from the
		// previous purchase, and then it searches outward in rings. If nothing fits, it returns
		// the copy to where CreateObject put it. Every exit records index as the new previous
		// purchase.
		if(ObjectMovingMode == null) {
            if (BuildVersion.ISVERSION(256)) Debug.LogError(ObjectMovingMode);
			return;
		}
		
		// Position chosen by CreateObject from the camera; this is the fallback when no nearby
		// spot fits.
		Index2 oldIndex = ObjectMovingMode.tileIndex;
		Index2 size;
		size.x = ObjectMovingMode.objectData.TileSizeX;
		size.y = ObjectMovingMode.objectData.TileSizeY;
		
		if(oldBuyTileIndex.x != invalidPosition) { // inverse index
			// Example: previous purchase (4,4), current (6,4), so diff is (2,0). For a 2 by 2
			// object that is within size, so it tries (8,4). Larger jumps skip this step.
			Index2 diffValue = index - oldBuyTileIndex;
			if(Mathf.Abs(diffValue.x) <= size.x && Mathf.Abs(diffValue.y) <= size.y) {
				Index2 newLocation = index + diffValue;
				newLocation = CheckIndexValid(ref newLocation, ObjectMovingMode.tileSize.x, ObjectMovingMode.tileSize.y);
				if(ObjectMovingMode.MovingObject(newLocation)) {
					oldBuyTileIndex = index;
					return;
				}
			}
		}
		
		for( int y = 0; y < 5; y++ ) { //max Map 기준.
			// Rings use steps of the object's size, up to 4 sizes away, trying right, down, left
			// and up in that order, each clamped to fit. Step 0 tries the bought index itself,
			// which the bought object now occupies.
			Index2 newIndex = Variable.GetIndex2();
			//우측
			newIndex.SetIndex(index.x + (size.x * y), index.y);
			if(ObjectMovingMode.MovingObject(CheckIndexValid(ref newIndex, ObjectMovingMode.tileSize.x, ObjectMovingMode.tileSize.y))) {
				oldBuyTileIndex = index;
				return;
			}
			
			//하단
			newIndex.SetIndex(index.x, index.y + (size.y * y));
			if(ObjectMovingMode.MovingObject(CheckIndexValid(ref newIndex, ObjectMovingMode.tileSize.x, ObjectMovingMode.tileSize.y))) {
				oldBuyTileIndex = index;
				return;
			}
			
			//좌측
			newIndex.SetIndex(index.x - (size.x * y), index.y);
			if(ObjectMovingMode.MovingObject(CheckIndexValid(ref newIndex, ObjectMovingMode.tileSize.x, ObjectMovingMode.tileSize.y))) {
				oldBuyTileIndex = index;
				return;
			}
			
			//상단
			newIndex.SetIndex(index.x, index.y - (size.y * y));
			if(ObjectMovingMode.MovingObject(CheckIndexValid(ref newIndex, ObjectMovingMode.tileSize.x, ObjectMovingMode.tileSize.y))) {
				oldBuyTileIndex = index;
				return;
			}
		}
		
		// 이동가능한 타일이 없을경우
		ObjectMovingMode.MovingObject( oldIndex );
        
        // Remembered so the next purchase can repeat this offset.
        oldBuyTileIndex = index;
	}
	
	/// <summary>
	/// Finds the placeable character tile.
	/// </summary>
	/// <param name='index'>
	/// 기준 위치.
	/// </param>
	/// <param name='size'>
	/// 캐릭타 사이즈.
	/// </param>
	/// <returns>True 배치가능한 타일이있을경우</returns>
	public bool FindPlaceableCharacterTile(Index2 index, int size, int diff, out Index2 findValue )
	{		
		// Walks only the border of the box from index-diff to index+diff+size-1 on both axes; each
		// side has 2*diff+size tiles. The first loop alternates the xMax column (y rising) and the
		// yMin row (x falling). The second alternates the xMin column and the yMax row. Example:
		// index (10,10), size 1, diff 2 gives box 8..12, starting at (12,8). On failure, findValue
		// is index.
		Index2 startIndex = Variable.GetIndex2();
		Tile tileData;
		
		int xMin = index.x - diff;
		int xMax = index.x + diff + size - 1;
		int yMin = index.y - diff;
		int yMax = index.y + diff + size - 1;
		
		startIndex.SetIndex(xMax, yMin);
		int count = diff * 2 + size;
		for(int i = 0; i < count; i++) {
			// IsPlaceableCharacter checks only the upper bounds, so the null from GetTileFromIndex
			// is what keeps negative indices out of it.
			tileData = GetTileFromIndex(startIndex.x, startIndex.y + i);
			if(tileData != null) {
				if(IsPlaceableCharacter(startIndex.x, startIndex.y + i) == true) {
					findValue = tileData.tileIndex;
					return true;
				}
			}
			
			tileData = GetTileFromIndex(startIndex.x - i, startIndex.y);
			if(tileData != null) {
				if(IsPlaceableCharacter(startIndex.x - i, startIndex.y) == true) {
					findValue = tileData.tileIndex;
					return true;
				}
			}
		}
		
		startIndex.SetIndex(xMin, yMax);
		for(int i = 0; i < count; i++) {
			tileData = GetTileFromIndex(startIndex.x, startIndex.y - i);
			if(tileData != null) {
				if(IsPlaceableCharacter(startIndex.x, startIndex.y - i) == true) {
					findValue = tileData.tileIndex;
					return true;
				}
			}
			
			tileData = GetTileFromIndex(startIndex.x + i, startIndex.y);
			if(tileData != null) {
				if(IsPlaceableCharacter(startIndex.x + i, startIndex.y) == true) {
					findValue = tileData.tileIndex;
					return true;
				}
			}
		}
		
		findValue = index;
		return false;
	}
	
	/// <summary>
	/// Finds the placeable character tile, searching from the upper side first.
	/// </summary>
	/// <param name='index'>
	/// 기준 위치.
	/// </param>
	/// <param name='size'>
	/// 캐릭타 사이즈.
	/// </param>
	/// <returns>True 배치가능한 타일이있을경우</returns>
	public bool FindPlaceableCharacterTileUp(Index2 index, int size, int diff, out Index2 findValue )
	{		
		// Same border and count as FindPlaceableCharacterTile, but the sides are visited in the
		// reverse order, starting from the (xMin, yMax) corner.
		Index2 startIndex = Variable.GetIndex2();
		Tile tileData;
		
		int xMin = index.x - diff;
		int xMax = index.x + diff + size - 1;
		int yMin = index.y - diff;
		int yMax = index.y + diff + size - 1;
		int count = diff * 2 + size;
		
		startIndex.SetIndex(xMin, yMax);
		for(int i = 0; i < count; i++) {
			tileData = GetTileFromIndex(startIndex.x, startIndex.y - i);
			if(tileData != null) {
				if(IsPlaceableCharacter(startIndex.x, startIndex.y - i) == true) {
					findValue = tileData.tileIndex;
					return true;
				}
			}
			
			tileData = GetTileFromIndex(startIndex.x + i, startIndex.y);
			if(tileData != null) {
				if(IsPlaceableCharacter(startIndex.x + i, startIndex.y) == true) {
					findValue = tileData.tileIndex;
					return true;
				}
			}
		}
		
		startIndex.SetIndex(xMax, yMin);
		for(int i = 0; i < count; i++) {
			tileData = GetTileFromIndex(startIndex.x, startIndex.y + i);
			if(tileData != null) {
				if(IsPlaceableCharacter(startIndex.x, startIndex.y + i) == true) {
					findValue = tileData.tileIndex;
					return true;
				}
			}
			
			tileData = GetTileFromIndex(startIndex.x - i, startIndex.y);
			if(tileData != null) {
				if(IsPlaceableCharacter(startIndex.x - i, startIndex.y) == true) {
					findValue = tileData.tileIndex;
					return true;
				}
			}
		}
		
		findValue = index;
		return false;
	}
	
	
	/// <summary>
	/// 물건 구입 후 물건 이동 직전에 물건 이동 UI자체를 취소했을 때(오른쪽 버튼 클릭. Escape키)
	/// </summary>
	public void CancelTile()
	{
		// Frees the held object, which for a fresh purchase was never registered. It resets the
		// previous-purchase index so the next purchase starts with the ring search.
		if(ObjectMovingMode == null) {
            if (BuildVersion.ISVERSION(256)) Debug.LogError(ObjectMovingMode);
			return;
		}
		ObjectMovingMode.Free();
		ObjectMovingMode = null;
		
		oldBuyTileIndex.SetIndex(invalidPosition, invalidPosition);
	}

    /// <summary>
    /// 타일의 회전!
    /// </summary>
    public void RotateTile()
	{
		// Rotates without re-checking placement or updating movingAvailableRotate; the next
		// successful UpdateMovingObject records the new rotation.
		if(ObjectMovingMode == null) {
            if (BuildVersion.ISVERSION(256)) Debug.LogError(ObjectMovingMode);
			return;
		}
		//Rotate는 현재 회전 상태의 반대로..
		ObjectMovingMode.Rotate();
        ObjectMovingMode.PlayInstallAnimation();
	}
    #endregion
    /// <summary>
	/// 배치모드에서 확인 눌렀을때 호출
	/// 배치모드에서 돈을 사용하는 오브젝트 구입시 배치모드가 꺼져도 현재 배치모드의 오브젝트는 제거되지 않도록 
	/// </summary>
	public void DesignModeOk()
	{
		// Commits the current move first. If an object is still held because it could not be
		// placed, it is fixed in place and released while design mode stays on. Only when nothing
		// is held does this leave design mode, show characters and forget the move history.
		SaveObjectMovingBuffer();
		
		if(ObjectMovingMode != null) {
			ObjectMovingMode.MoveEndLinkFix();
			ObjectMovingMode = null;
		}
		else {
			isDesignMode = false;
			SceneManager.instance.characterManager.CharacterHide(false);
			moveTempList.Clear();
		}
	}
	
	/// <summary>
	/// 배치모드 종료시 이전상태로 돌려놓기
	/// </summary>
	public void DesignModeCancel()
	{
		// Saves the current move so it is part of the history, then replays the history newest
		// first. Each object thus ends at its earliest recorded position and rotation, with links
		// cut before and re-fixed after each move.
		SaveObjectMovingBuffer();
		// Works from a copy of the list, which is cleared below.
		MoveTempObject[] moveTempArray = moveTempList.ToArray();
		for(int i = 0; i < moveTempArray.Length; i++) {
			moveTempArray[i].tileObject.MoveStartLinkCut();
			moveTempArray[i].tileObject.Rotate(moveTempArray[i].isRotate);
			moveTempArray[i].tileObject.MovingObject(moveTempArray[i].oldIndex);
			moveTempArray[i].tileObject.MoveEndLinkFix();
		}
		moveTempList.Clear();
		isDesignMode = false;
		SceneManager.instance.characterManager.CharacterHide(false);
	}

    /// <summary>
    /// 배치모드의 물건판매
    /// </summary>
    public void DesignModeSellObject()
    {
        // Detaches the pet and deletes the object's move history, so a later DesignModeCancel will
        // not move a freed object. It then unregisters the object, drops its UCC record for UCC
        // types and its deploy record, and frees it.
        if (ObjectMovingMode == null)
        {
			if(BuildVersion.ISVERSION(256)) Debug.LogError(ObjectMovingMode);
			return;
        }

        ObjectMovingMode.DetachPet(); // 펫 내려두기...
        ObjectSellDeleteMoveTempListAll();
        
		if(tileObjectDictionary.ContainsKey(ObjectMovingMode.sequentialNo)) {
			tileObjectDictionary[ObjectMovingMode.sequentialNo] = null;
			tileObjectDictionary.Remove(ObjectMovingMode.sequentialNo);
		}
		if(ObjectMovingMode.objectData.WorldObjectType == (byte)WORLD_OBJECT_TYPE.UCC) {
			MyPlayerInfo.RemoveUCC(ObjectMovingMode.sequentialNo);
		}
		
		MyPlayerInfo.RemoveDeploy(ObjectMovingMode.sequentialNo);
        
        ObjectMovingMode.Free();
        ObjectMovingMode = null;
    }

    /// <summary>
    /// 오브젝트의 이동을 저장해둔 리스트에서 편집중인 오브젝트의 이동을 모두 제거 / 처음으로 옮긴 이전까지로 돌려놓음
    /// </summary>
    public void ObjectSellDeleteMoveTempListAll()
    {
        // Removes every history entry for the held object, one per pass, because a list cannot
        // change during foreach. Each pass keeps the last match and removes an entry equal to it.
        // The start values only give the struct a full assignment and are removed only if a match
        // replaced them.
        while (true)
        {
            bool bIsIn = false;
            MoveTempObject moveTempObject;
			moveTempObject.tileObject = ObjectMovingMode;
			moveTempObject.sequentialNo = ObjectMovingMode.sequentialNo;
            moveTempObject.oldIndex = ObjectMovingModeStartIndex;
            moveTempObject.isRotate = ObjectMovingModeStartRotate;
            
            foreach(MoveTempObject objMoveTemp in moveTempList)
            {
                if (ObjectMovingMode == objMoveTemp.tileObject)
                {
                    moveTempObject = objMoveTemp;
                    bIsIn = true;
                }
            }
            if (bIsIn)
            {
                moveTempList.Remove(moveTempObject);
            }
            else
            {
                break;
            }
        }
    }
	
	/// <summary>
	/// 배치모드에서 특정물건 이동시킨 것을 이전 상태로 이동시키기
	/// </summary>
	public void CancelObjectMoving()
	{
		// Returns the held object to the rotation and index it had when this move began, fixes its
		// links and releases it. Nothing is added to the move history.
		if(ObjectMovingMode == null) {
            if (BuildVersion.ISVERSION(256)) Debug.LogError(ObjectMovingMode);
			return;
		}
		ObjectMovingMode.Rotate(ObjectMovingModeStartRotate);
		ObjectMovingMode.MovingObject(ObjectMovingModeStartIndex);
		ObjectMovingMode.MoveEndLinkFix(); // 배치모드 이동을 바꾸고 WorldTouch없이 바로 ESC로 배치를 취소했을때 그대로 방치. 배치후 누를 필요 없음
		ObjectMovingMode = null;
	}
	
	/// <summary>
	/// Snaps the held object to its last valid spot if it has one. If it is then placeable, its
	/// links are fixed and a history entry with its start index and rotation goes to the front of
	/// moveTempList before release. Otherwise the object stays held.
	/// </summary>
	public void SaveObjectMovingBuffer()
	{
        if (ObjectMovingMode != null)
        {
			if(movingAvailableTileIndex.x != invalidPosition) {
				ObjectMovingMode.Rotate(movingAvailableRotate);
				ObjectMovingMode.MovingObject(movingAvailableTileIndex.x, movingAvailableTileIndex.y);
			}
			
			if (ObjectMovingMode.IsPlaceableObject())
			{
				ObjectMovingMode.MoveEndLinkFix();
				MoveTempObject moveTemp;
                moveTemp.tileObject = ObjectMovingMode;
				moveTemp.sequentialNo = ObjectMovingMode.sequentialNo;
				moveTemp.oldIndex = ObjectMovingModeStartIndex;
				moveTemp.isRotate = ObjectMovingModeStartRotate;

				moveTempList.Insert(0, moveTemp);
				ObjectMovingMode = null;
			}
			else
			{
                if (BuildVersion.ISVERSION(256)) Debug.LogError("saveObjectMovingBuffer()");
			}
		}
	}
	
	/// <summary>
	/// DesignModeOk and DesignModeCancel undo both of these settings.
	/// </summary>
	public void EnterDesignMode()
	{
		isDesignMode = true;
		SceneManager.instance.characterManager.CharacterHide(true);
	}
    #endregion
    #region (Bulk search)
    /// <summary>
    /// True when an in-grid tile has an object on objectData's layer with the same KeyIndex.
    /// Off-grid or empty tiles give false, so edges count as different.
    /// </summary>
    public bool IsEqulTypeTile( int xIndex, int yIndex, T_Object objectData )
    {
        if(xIndex < 0)
        {
            return false;
        }
        if(yIndex < 0)
        {
            return false;
        }
        if(xIndex > tileCount.x - 1)
        {
            return false;
        }
        if(yIndex > tileCount.y - 1)
        {
            return false;
        }

		TileObject tileObj = arrayTile[xIndex, yIndex].arrayLinkObject[objectData.Layer];
        if (tileObj == null)
        {
            return false;
        }

        
        if( tileObj.objectData.KeyIndex.Equals( objectData.KeyIndex ) )
        {
            return true;
        }

        return false;
    }
    
    /// <summary>
    /// 주변 M X M 구역의 Fence 이미지 Update;
    /// </summary>
    public void ArroundVariableTileChange(int xIndex, int yIndex, int size, int layer)
    {
        Tile tileData;
        VariableTileObject obj;
        
        tileData = GetTileFromIndex(xIndex - size, yIndex - size);
        if (tileData != null)
        {
            obj = tileData.arrayLinkObject[layer] as VariableTileObject;
            if (obj != null)
            {
                obj.ResetVariableImage();
            }
        }
        tileData = GetTileFromIndex(xIndex, yIndex - size);
        if (tileData != null)
        {
            obj = tileData.arrayLinkObject[layer] as VariableTileObject;
            if (obj != null)
            {
                obj.ResetVariableImage();
            }
        }
        tileData = GetTileFromIndex(xIndex + size, yIndex - size);
        if (tileData != null)
        {
            obj = tileData.arrayLinkObject[layer] as VariableTileObject;
            if (obj != null)
            {
                obj.ResetVariableImage();
            }
        }

        tileData = GetTileFromIndex(xIndex - size, yIndex);
        if (tileData != null)
        {
            obj = tileData.arrayLinkObject[layer] as VariableTileObject;
            if (obj != null)
            {
                obj.ResetVariableImage();
            }
        }

        tileData = GetTileFromIndex(xIndex + size, yIndex);
        if (tileData != null)
        {
            obj = tileData.arrayLinkObject[layer] as VariableTileObject;
            if (obj != null)
            {
                obj.ResetVariableImage();
            }
        }

        tileData = GetTileFromIndex(xIndex - size, yIndex + size);
        if (tileData != null)
        {
            obj = tileData.arrayLinkObject[layer] as VariableTileObject;
            if (obj != null)
            {
                obj.ResetVariableImage();
            }
        }
        tileData = GetTileFromIndex(xIndex, yIndex + size);
        if (tileData != null)
        {
            obj = tileData.arrayLinkObject[layer] as VariableTileObject;
            if (obj != null)
            {
                obj.ResetVariableImage();
            }
        }
        tileData = GetTileFromIndex(xIndex + size, yIndex + size);
        if (tileData != null)
        {
            obj = tileData.arrayLinkObject[layer] as VariableTileObject;
            if (obj != null)
            {
                obj.ResetVariableImage();
            }
        }
    }
    #endregion



	public void ShowWorldBuilding( bool visible )
	{
		// Returns early when the state already matches; otherwise it keeps the held object's model
		// active whatever the root's state.
		if(buildingTileRoot.activeSelf == visible) return;
		
		buildingTileRoot.SetActive(visible);
		
		if(ObjectMovingMode != null) {
			ObjectMovingMode.objectModel.obj.SetActive(true);
		}
	}
	
	public void ToggleShowWorldBuilding()
	{
		// When switching on, it also activates every child of the root. The held object's model is
		// kept active; with nothing held, the design range marker is hidden.
		buildingTileRoot.SetActive(!buildingTileRoot.activeSelf);
		if(buildingTileRoot.activeSelf == true) {
			NGUITools.SetActiveChildren(buildingTileRoot, true);
		}
		
		if(ObjectMovingMode != null) {
			ObjectMovingMode.objectModel.obj.SetActive(true);
		}		
		else if(UIManagerScript.instance.DesignRangeObj != null) {
			UIManagerScript.instance.DesignRangeObj.SetActive(false);
		}
	}
    
    public Transform GetTileObjectTransform(int seqno)
    {
        if (tileObjectDictionary.ContainsKey(seqno))
        {
			TileObject tileObj = tileObjectDictionary[seqno];
            // This is an exact type test, so only FarmTileObject itself uses its first farm model;
            // every other type uses objectModel. An unknown seqno returns null.
            if ( tileObj.GetType() == typeof(FarmTileObject) ) {
				return ((FarmTileObject)tileObj).objectFarm[0].obj.transform;
            }
            else {
				return tileObj.objectModel.obj.transform;
			}
        }
        else
        {
            return null;
        }
    }

    public TileObject GetTileObject(int seqno)
	{
        // An unknown seqno returns null with a debug log, so callers that dereference the result
        // need a registered seqno.
        if (tileObjectDictionary.ContainsKey(seqno))
        {
            return tileObjectDictionary[seqno];
        }
        else
        {
            if (BuildVersion.ISVERSION(256)) Debug.Log("DBG:DEV GetTileObject() petSequentialNo " + seqno +" Invalid");
            return null;
        }
	}

    public bool IsPlaceableObject( int layer, int x, int y )
    {
        // No bounds check, so x and y must be inside the grid. It rejects background tiles, tiles
        // in closed sectors, tiles already taken on this layer, and tiles whose layer-0 object has
        // NoBuilding set to 1.
        if (arrayBackGround[x, y])
        {
            return false;
        }
        if (!IsOpenedIndex(x, y))
        {
            return false;
        }

		if(arrayTile[x, y].arrayLinkObject[layer] != null)
		{
			return false;
		}

        if (arrayTile[x, y].arrayLinkObject[0] != null)
        {
            if(arrayTile[x, y].arrayLinkObject[0].objectData.NoBuilding == 1)
            {
                return false;
            }
        }

        return true;
    }
	
	/// <summary>
	/// index빼서 해줘야함 체크 0,0 부터 시작하므로
	/// </summary>
	public bool IsPlaceableCharacter(int x, int y)
	{
		// Only the upper bounds are checked, so callers must keep x and y non-negative. Only the
		// BUILDING layer blocks characters.
		if(x >= tileCount.x) return false;
		if(y >= tileCount.y) return false;
        if (arrayBackGround[x, y])
        {
            return false;
        }
        if (!IsOpenedIndex(x, y))
        {
            return false;
        }

		if( arrayTile[x, y].arrayLinkObject[(int) OBJECT_LAYER.BUILDING] != null ) {
			return false;
		}
		
		return true;
	}

	public void CheckOpenSector()
	{
		// Refreshes each sector's open flag from the player's opened-world keys; every cell of
		// arrayBaseTile must be non-null.
		T_World world = DataEnum.GetData(enumWorld);
		
		for( int i = 0; i < world.BaseTileCountY; i++ ) {
			for( int j = 0; j < world.BaseTileCountX; j++ ) {
				arrayBaseTile[j, i].SetOpenTile(MyPlayerInfo.IsOpenedWorld(arrayBaseTile[j, i].sectorData.KeyIndex));
			}
		}
	}

    public bool IsOpenedIndex(int x, int y)
    {
		// Maps a fine tile to its sector. GetTileFromIndex returns null off the grid, so x and y
		// must be in range.
		Index2 baseTileIndex = GetTileFromIndex(x, y).GetBaseTileIndex();
        return arrayBaseTile[baseTileIndex.x, baseTileIndex.y].IsOpened();
    }
    #region uccCheck
	public void PickUccPicture(string url, int sequentialNo)
	{
        // The tile object must be registered and have a "UCC_img" child, or the method returns
        // after logging. An unchanged file hash leaves everything as it is. A changed hash updates
        // the stored record and clears its URL, while a new object gets a fresh record. The
        // texture change then runs as a coroutine on that child's material.
        if (BuildVersion.ISVERSION(256)) Debug.Log("DBG:DEV " + Time.frameCount + " PickUccPicture Start " + StackTraceUtility.ExtractStackTrace());
		
		TileObject obj = GetTileObject(sequentialNo);
		Transform ImageShiftTransform = obj.objectModel.obj.transform.FindChild("UCC_img");
		if (ImageShiftTransform == null)
		{
            if (BuildVersion.ISVERSION(256)) Debug.Log("DBG:DEV " + Time.frameCount + " Error " + StackTraceUtility.ExtractStackTrace());
			return;
		}
		
		string newMD5 = AssetBundleManager.GetMD5OfFile(url);
		UCC_INFO uccInfo;
		if (MyPlayerInfo.IsHaveUCC(sequentialNo))
		{
			uccInfo = MyPlayerInfo.GetUCC(sequentialNo);
			if (uccInfo.data == newMD5)
			{
                if (BuildVersion.ISVERSION(256)) Debug.Log("DBG:DEV " + Time.frameCount + " PickUccPicture Have and Same MD5 return " + StackTraceUtility.ExtractStackTrace());
				return;
			}
			uccInfo.data = newMD5;
            uccInfo.URL = string.Empty;
		}
		else
		{
			uccInfo = new UCC_INFO();
			uccInfo.data = newMD5;
			uccInfo.seqno = sequentialNo;
			uccInfo.UCCType = 0;
            uccInfo.dataType = 0;
		}
		MyPlayerInfo.AddUCC(uccInfo);
		StartCoroutine(AssetBundleManager.instance.ChangeTexture(ImageShiftTransform.gameObject.renderer.material, obj.sequentialNo));
	}
	
	public void DeleteUccPicture(int sequentialNo)
	{
		// Drops the stored record first, so the refreshed producing image no longer finds it.
		MyPlayerInfo.RemoveUCC(sequentialNo);

		TileObject obj = GetTileObject(sequentialNo);
		obj.ChangeProducingImage();
	}
	#endregion
	
	public TileObject GetEmptyObject(string objectKey)
	{
		// Returns the first object, in dictionary order, with this key and no production running.
		// If none exists, it shows a popup and returns null.
		Dictionary<int, TileObject>.Enumerator enumer = tileObjectDictionary.GetEnumerator();
		for (int i = 0; i < tileObjectDictionary.Count; i++)
		{
			enumer.MoveNext ();
			TileObject tileObj = enumer.Current.Value;
			
			if(tileObj.objectData.KeyIndex == objectKey && ( PRODUCE_STATUS)tileObj.produceStatus == PRODUCE_STATUS.NONE_STATUS )
			{
				return tileObj;
			}
		}
		
		PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("STR015"), StringManager.instance.GetString(DB.instance.GetString("EmptyObjectNotFound"), DB.instance.GetT_Object(objectKey)));
		return null;
	}
	
	/// <summary>
	/// number counts from 0 among objects with this key in dictionary order, so 1 returns the
	/// second match. Fewer matches return null.
	/// </summary>
	public TileObject GetObject(string objectKey, int number)
	{
		int findIndex = 0;
		
		Dictionary<int, TileObject>.Enumerator enumer = tileObjectDictionary.GetEnumerator();
		for (int i = 0; i < tileObjectDictionary.Count; i++)
		{
			enumer.MoveNext();
			TileObject tileObj = enumer.Current.Value;
			if(tileObj.objectData.KeyIndex == objectKey)
			{
				if(findIndex == number)
				{
					return tileObj;
				}
				
				findIndex++;
			}
		}
		
		return null;
	}
	
	public int GetObjectCount(string objectKey)
	{
		int findCount = 0;
		Dictionary<int, TileObject>.Enumerator enumer = tileObjectDictionary.GetEnumerator();
		for (int i = 0; i < tileObjectDictionary.Count; i++)
		{
			enumer.MoveNext();
			TileObject tileObj = enumer.Current.Value;
			if(tileObj.objectData.KeyIndex == objectKey)
			{
				findCount++;
			}
		}
		
		return findCount;
	}
	
	public bool IsHaveExtraPlace()
	{
		// Allows up to 10 percent of the tiles in open sectors, truncated. For example, 4 open
		// sectors of 10 by 10 give 400 tiles and a limit of 40, so it returns true at the 41st
		// free tile. With no open sector the limit is 0 and nothing is counted, so it returns
		// false.
		T_World worldData = GetWorldData();
		
		int openCount = 0;
		for(int i = 0; i < worldData.BaseTileCountX; i++) {
			for(int j = 0; j < worldData.BaseTileCountY; j++) {
				if(arrayBaseTile[i,j].IsOpened()) {
					openCount++;
				}
			}
		}
		
		int remainCount = (int)(openCount * worldData.TileCountX * worldData.TileCountY * 0.1f);
		
		int checkCount = 0;
		for(int i = 0; i < worldData.BaseTileCountX; i++) {
			for(int j = 0; j < worldData.BaseTileCountY; j++) {
				if(arrayBaseTile[i,j].IsOpened()) {
					for(int k = 0; k < worldData.TileCountX; k++) {
						for(int l = 0; l < worldData.TileCountY; l++) {
							if(IsPlaceableCharacter((i * worldData.TileCountX) + k, (j * worldData.TileCountY) + l)) {
								checkCount++;
								if(checkCount > remainCount) {
									return true;
								}
							}
						}
					}
				}
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// 남은 시간
	/// </summary>
	public int GetProductionRemainingTime_UI(int seqno)
	{    
		// Returns remaining wall-clock seconds, using unix-time integer maths; nothing clamps it,
		// so a finished job gives a negative value. Types not handled, or a missing deploy record,
		// return 0.
		DEPLOY_INFO deployInfo = MyPlayerInfo.GetDeploy(seqno);
		int remainTime = 0;
		if(deployInfo != null) {
			TileObject obj = tileObjectDictionary[seqno];
			int currentTime = TSUtil.NowUnixTime();
	        switch( (WORLD_OBJECT_TYPE) obj.objectData.WorldObjectType)
	        {
				case WORLD_OBJECT_TYPE.ADVENTURE:
					T_Adventure tAdventure = DB.instance.GetT_Adventure(deployInfo.productKey);
					int maxTime = 0;
					int oldProTime = 0;
					int adventurePetBonus = 0;
					int adventurePetCount = 0;
					// Empty pet slots, and pets whose info or data is missing, add nothing to the
					// count or the bonus.
					for( int i = 0; i < 3; i++ ) { // 확장가능한 펫숫자인 3으로 고정.
						if(deployInfo.adventurePet[i] != 0) {
							PET_INFO petInfo = MyPlayerInfo.GetPet(deployInfo.adventurePet[i]);
							T_Pet petData = petInfo != null ? DB.instance.GetT_Pet(petInfo.petCD) : null;
							if(petInfo != null && petData != null) {
								adventurePetCount++;
								adventurePetBonus += SceneManager.instance.characterManager.GetPetProductionIncrease(obj.objectData, petData);
							}
						}
					}
				
					// The bonus is averaged, not summed; bonuses 20 and 40 give 30.
					if(adventurePetCount > 0) {
						adventurePetBonus = adventurePetBonus/adventurePetCount;
					}
						
					
					// Time before the pet counts at normal speed, and time since at
					// (100+bonus)/100. The remainder is turned back into wall time. Example: 600 s
					// total, 100 s before the pet, 200 s since at bonus 50, which counts as 300.
					// That gives (600-400)*100/150 = 133.
					maxTime = deployInfo.pet_DT - deployInfo.issue_DT;
					oldProTime = (currentTime - deployInfo.pet_DT) * (100 + adventurePetBonus) / 100;
					remainTime = (tAdventure.AdventureTime*60 - (maxTime + oldProTime)) * 100 / (100 + adventurePetBonus);
				break;
				
	            case WORLD_OBJECT_TYPE.FARM:
	            case WORLD_OBJECT_TYPE.PRODUCTION:
	            case WORLD_OBJECT_TYPE.PRODUCTION3:
				case WORLD_OBJECT_TYPE.COMPOUND:
				case WORLD_OBJECT_TYPE.MAGIC_BAG:
					T_Production tProduction = DB.instance.GetT_Production(deployInfo.productKey);
					int prevProTime = 0;
					int currentProTime = 0;
					int cheerUpTime = 0;
					if(deployInfo.petSeq != 0) {
						T_Pet petData = DB.instance.GetT_Pet(MyPlayerInfo.GetPet(deployInfo.petSeq).petCD);
						int petBonus = SceneManager.instance.characterManager.GetPetProductionIncrease(obj.objectData, petData);
						float nCheerUpIncreaseTime = SceneManager.instance.characterManager.GetPetCheerUpIncreaseTime(obj.objectData, petData);
						 
						prevProTime = deployInfo.pet_DT - deployInfo.issue_DT;
						currentProTime = (currentTime - deployInfo.pet_DT)*(100 + petBonus) / 100;
						// Each cheer-up adds its increase time, scaled by the same pet bonus, to
						// the elapsed work.
						cheerUpTime = (int)((obj.GetCheerUpCount()*nCheerUpIncreaseTime) * (100 + petBonus) / 100);
						remainTime = (tProduction.ProTime - (prevProTime + currentProTime + cheerUpTime))*100 / (100 + petBonus);
					}
					else {
						remainTime = tProduction.ProTime - (currentTime - deployInfo.issue_DT);
					}
	            break;
				
				case WORLD_OBJECT_TYPE.LANDMARK:		
					T_Production landmarkProduction = DB.instance.GetT_Production(deployInfo.productKey);
					if(deployInfo.objstatus == (byte)PRODUCE_STATUS.PRODUCING)
					{
						// A landmark reports time only while producing; otherwise it gives 0.
						remainTime = landmarkProduction.ProTime - (TSUtil.NowUnixTime() - deployInfo.issue_DT);
					}
				break;
			}
		}
		else {
			if(BuildVersion.ISVERSION(256)) Debug.Log("GetProductionRemainingTime_UI() : not found deployInfo. seqno = "+seqno);
		}
		
		return remainTime;
	}
	
	public int GetProductionPercent_UI(int seqno)
	{    
		// Uses the same elapsed-work sums as GetProductionRemainingTime_UI, divided by the total
		// and truncated to an int percent. Landmark and other types give 0.
		DEPLOY_INFO deployInfo = MyPlayerInfo.GetDeploy(seqno);
		int percent = 0;
		if(deployInfo != null) {
			TileObject obj = tileObjectDictionary[seqno];
			int currentTime = TSUtil.NowUnixTime();
	        switch( (WORLD_OBJECT_TYPE) obj.objectData.WorldObjectType)
	        {
			case WORLD_OBJECT_TYPE.ADVENTURE:
				T_Adventure tAdventure = DB.instance.GetT_Adventure(deployInfo.productKey);
				int maxTime = 0;
				int oldProTime = 0;
				int adventurePetBonus = 0;
				int adventurePetCount = 0;
				for( int i = 0; i < 3; i++ ) { // 확장가능한 펫숫자인 3으로 고정.
					if(deployInfo.adventurePet[i] != 0) {
						PET_INFO petInfo = MyPlayerInfo.GetPet(deployInfo.adventurePet[i]);
						T_Pet petData = petInfo != null ? DB.instance.GetT_Pet(petInfo.petCD) : null;
						if(petInfo != null && petData != null) {
							adventurePetCount++;
							adventurePetBonus += SceneManager.instance.characterManager.GetPetProductionIncrease(obj.objectData, petData);		
						}
					}
				}
			
				if(adventurePetCount > 0) {
					adventurePetBonus = adventurePetBonus/adventurePetCount;
				}
					
				
				maxTime = deployInfo.pet_DT - deployInfo.issue_DT;
				oldProTime = (currentTime - deployInfo.pet_DT) * (100 + adventurePetBonus) / 100;
				// With the numbers above, 400*100/600 gives 66.
				percent = (maxTime + oldProTime)*100/ (tAdventure.AdventureTime*60); // to second
				break;
				
	        case WORLD_OBJECT_TYPE.FARM:
	        case WORLD_OBJECT_TYPE.PRODUCTION:
	        case WORLD_OBJECT_TYPE.PRODUCTION3:
			case WORLD_OBJECT_TYPE.COMPOUND:
			case WORLD_OBJECT_TYPE.MAGIC_BAG:
				T_Production tProduction = DB.instance.GetT_Production(deployInfo.productKey);
				int prevProTime = 0;
				int currentProTime = 0;
				int cheerUpTime = 0;
				if(deployInfo.petSeq != 0) {
					T_Pet petData = DB.instance.GetT_Pet(MyPlayerInfo.GetPet(deployInfo.petSeq).petCD);
					int petBonus = SceneManager.instance.characterManager.GetPetProductionIncrease(obj.objectData, petData);
					float nCheerUpIncreaseTime = SceneManager.instance.characterManager.GetPetCheerUpIncreaseTime(obj.objectData, petData);
					
					prevProTime = deployInfo.pet_DT - deployInfo.issue_DT;
					currentProTime = (currentTime - deployInfo.pet_DT)*(100 + petBonus) / 100;
					cheerUpTime = (int)((obj.GetCheerUpCount()*nCheerUpIncreaseTime) * (100 + petBonus) / 100);
						
					percent = (prevProTime + currentProTime + cheerUpTime) * 100 / tProduction.ProTime;
				}
				else {
					// Float division, then truncation toward zero.
					percent = (int)((currentTime - deployInfo.issue_DT) * 100.0f / tProduction.ProTime);
				}
				break;
			}
		}
		else {
			if(BuildVersion.ISVERSION(256)) Debug.Log("GetProductionPercent_UI() : not found deployInfo. seqno = "+seqno);
		}
		
		return percent;
	}
	
	
	public int GetProductionReducingTime(int seqno)
	{
		// Time saved by the pet: remaining time without the bonus minus remaining time with it.
		// Cheer-ups are not counted here. For production types, deployInfo.petSeq must name a
		// known pet, since its info is read without a check. Example: 600 s total, 100 s before
		// the pet, 200 s since at bonus 50 gives 300 minus 133, which is 167.
		DEPLOY_INFO deployInfo = MyPlayerInfo.GetDeploy(seqno);
		int reducingTime = 0;
		if(deployInfo != null) {
			TileObject obj = SceneManager.instance.worldManager.tileObjectDictionary[seqno];
			int currentTime = TSUtil.NowUnixTime();
	        switch( (WORLD_OBJECT_TYPE) obj.objectData.WorldObjectType)
	        {
				case WORLD_OBJECT_TYPE.FARM:
				case WORLD_OBJECT_TYPE.PRODUCTION:
				case WORLD_OBJECT_TYPE.PRODUCTION3:
				case WORLD_OBJECT_TYPE.COMPOUND:
				case WORLD_OBJECT_TYPE.MAGIC_BAG:
					PET_INFO petInfo = MyPlayerInfo.GetPet(deployInfo.petSeq);
					T_Pet petData = DB.instance.GetT_Pet(petInfo.petCD);
					T_Production tProduction = DB.instance.GetT_Production(deployInfo.productKey);
				
					int petBonus = SceneManager.instance.characterManager.GetPetProductionIncrease(obj.objectData, petData);
					int prevProTime = deployInfo.pet_DT - deployInfo.issue_DT;
					int currentProTime = (currentTime - deployInfo.pet_DT)*(100 + petBonus) / 100;
					int oldRemainTime = (tProduction.ProTime - (prevProTime + currentProTime)) * 100/(100+petBonus);
					int currentRemainTime = tProduction.ProTime - (currentTime - deployInfo.issue_DT);
					reducingTime = currentRemainTime - oldRemainTime;
				break;
				
				case WORLD_OBJECT_TYPE.ADVENTURE:
					T_Adventure tAdventure = DB.instance.GetT_Adventure(deployInfo.productKey);
					int maxTime = 0;
					int oldProTime = 0;
					int adventurePetBonus = 0;
					int adventurePetCount = 0;
					for( int i = 0; i < 3; i++ ) { // 확장가능한 펫숫자인 3으로 고정.
						if(deployInfo.adventurePet[i] != 0) {
							petInfo = MyPlayerInfo.GetPet(deployInfo.adventurePet[i]);
							petData = petInfo != null ? DB.instance.GetT_Pet(petInfo.petCD) : null;
							if(petInfo != null && petData != null) {
								adventurePetCount++;
								adventurePetBonus += SceneManager.instance.characterManager.GetPetProductionIncrease(obj.objectData, petData);
							}
						}
					}
					if(adventurePetCount > 0) {
						adventurePetBonus = adventurePetBonus/adventurePetCount;
					}
					
					// These locals were declared in the production case; C# switch sections share
					// one scope, so they are reused here.
					maxTime = deployInfo.pet_DT - deployInfo.issue_DT;
					oldProTime = (currentTime - deployInfo.pet_DT) * (100 + adventurePetBonus) / 100;
					oldRemainTime = (tAdventure.AdventureTime*60 - (maxTime + oldProTime)) * 100/(100+adventurePetBonus);
					currentRemainTime = tAdventure.AdventureTime*60 - (currentTime - deployInfo.issue_DT);
					reducingTime = currentRemainTime - oldRemainTime;
				break;
			}
		}
		
		return reducingTime;
	}
	
	
	public float GetProductionPercent(int seqno) // 레이드날짜 비교에서 참조
	{    
		// Float version that also covers landmarks. The production branch takes the pet data from
		// the live character and returns 0 if that character is missing.
		DEPLOY_INFO deployInfo = MyPlayerInfo.GetDeploy(seqno);
		float percent = 0;
		if(deployInfo != null) {
			TileObject tileObj = tileObjectDictionary[seqno];
			int currentTime = TSUtil.NowUnixTime();
	        switch( (WORLD_OBJECT_TYPE) tileObj.objectData.WorldObjectType)
	        {
	            case WORLD_OBJECT_TYPE.FARM:
	            case WORLD_OBJECT_TYPE.PRODUCTION:
				case WORLD_OBJECT_TYPE.PRODUCTION3:
				case WORLD_OBJECT_TYPE.COMPOUND:
				case WORLD_OBJECT_TYPE.MAGIC_BAG:
					T_Production tProduction = DB.instance.GetT_Production(deployInfo.productKey);
					
					if(deployInfo.petSeq != 0) {
						Character charObj = SceneManager.instance.characterManager.GetCharacter(deployInfo.petSeq);
						if(charObj == null) {
							if(BuildVersion.ISVERSION(256)) Debug.Log("DBG:DEV CheckProducing() petSequentialNo " + deployInfo.petSeq + " Invalid");
                            return 0;
						}
						int petBonus = SceneManager.instance.characterManager.GetPetProductionIncrease(tileObj.objectData, charObj.petData);
						float nCheerUpIncreaseTime = SceneManager.instance.characterManager.GetPetCheerUpIncreaseTime(tileObj.objectData, charObj.petData);
                                       
						int prevProTime = deployInfo.pet_DT - deployInfo.issue_DT;
						int currentProTime = (currentTime - deployInfo.pet_DT) * (100 + petBonus) / 100;
						int cheerUpTime = (int)(tileObj.GetCheerUpCount() * nCheerUpIncreaseTime);
					
						int totalTime = prevProTime + currentProTime + (cheerUpTime * (100 + petBonus) / 100);
						percent = (totalTime * 100.0f / tProduction.ProTime);
					}
					else {
						percent = ((currentTime - deployInfo.issue_DT) * 100.0f / tProduction.ProTime);
					}
					
	                break;
	
	            case WORLD_OBJECT_TYPE.ADVENTURE:
					T_Adventure tAdventure = DB.instance.GetT_Adventure(deployInfo.productKey);
					int maxTime = 0;
					int oldProTime = 0;
					int adventurePetBonus = 0;
					int adventurePetCount = 0;
					for( int i = 0; i < 3; i++ ) { // 확장가능한 펫숫자인 3으로 고정.
						if(deployInfo.adventurePet[i] != 0) {
							PET_INFO petInfo = MyPlayerInfo.GetPet(deployInfo.adventurePet[i]);
							T_Pet petData = petInfo != null ? DB.instance.GetT_Pet(petInfo.petCD) : null;
							if(petInfo != null && petData != null) {
								adventurePetCount++;
								adventurePetBonus +=  SceneManager.instance.characterManager.GetPetProductionIncrease(tileObj.objectData, petData);
							}
						}
					}
					
					if(adventurePetCount > 0) {
						adventurePetBonus = adventurePetBonus/adventurePetCount;
					}
					
					maxTime = deployInfo.pet_DT - deployInfo.issue_DT;
					oldProTime = (currentTime - deployInfo.pet_DT) * (100 + adventurePetBonus) / 100;
					// The right side is integer maths, so it is truncated before it becomes a
					// float.
					percent = (maxTime + oldProTime)*100/ (tAdventure.AdventureTime*60); // to second
				 break;
	
	            case WORLD_OBJECT_TYPE.LANDMARK:
					T_Production landmarkProduction = DB.instance.GetT_Production(deployInfo.productKey);
					percent = ((currentTime - deployInfo.issue_DT) * 100.0f / landmarkProduction.ProTime);
	                break;
	        }
		}
		else {
			if(BuildVersion.ISVERSION(256)) Debug.Log("GetProductionPercent() : not found deployInfo. seqno = "+seqno);
		}
		
		return percent;
	}
	
	public bool IsPowerUp(T_Object _object, T_Pet pet)
	{
		// A pet's Job must match the object type: 1 for farm, 2 for the production types, 3 for
		// compound and magic bag, and 4 for adventure. Other types never count.
		bool isPowerUp = false;
		switch( (WORLD_OBJECT_TYPE) _object.WorldObjectType)
		{
			case WORLD_OBJECT_TYPE.FARM:
				if(pet.Job == 1) {
					isPowerUp = true;
				}
			break;
			
			case WORLD_OBJECT_TYPE.PRODUCTION:
			case WORLD_OBJECT_TYPE.PRODUCTION3:
				if(pet.Job == 2) {
					isPowerUp = true;
				}
			break;
			
			case WORLD_OBJECT_TYPE.COMPOUND:
			case WORLD_OBJECT_TYPE.MAGIC_BAG:
				if(pet.Job == 3) {
					isPowerUp = true;
				}
			break;
			
			case WORLD_OBJECT_TYPE.ADVENTURE:
				if(pet.Job == 4) {
					isPowerUp = true;
				}
			break;
		}
		
		return isPowerUp;
	}
	
	public void ChangeScarecrowImage()
	{
        // Refreshes the producing image of every scarecrow object.
        Dictionary<int, TileObject>.Enumerator enumer = tileObjectDictionary.GetEnumerator();
        for (int i = 0; i < tileObjectDictionary.Count; i++)
        {
            enumer.MoveNext();
            TileObject obj = enumer.Current.Value;
            
			if(obj.objectData.WorldObjectType == (byte)WORLD_OBJECT_TYPE.SCARECROW) {
				obj.ChangeProducingImage();
			}
		}
	}
	
	public void ChangeCooperatoinImage()
	{
        // As for scarecrows, but the world UI is also told each cooperation object's status.
        Dictionary<int, TileObject>.Enumerator enumer = tileObjectDictionary.GetEnumerator();
        for (int i = 0; i < tileObjectDictionary.Count; i++)
        {
            enumer.MoveNext();
            TileObject obj = enumer.Current.Value;
			
			if(obj.objectData.WorldObjectType == (byte)WORLD_OBJECT_TYPE.COOPERATION) {
				obj.ChangeProducingImage();
				WorldUIScript.instance.ChangeProduceStatus(obj);
			}
		}
	}
	public void DepthSortManager(GameObject go)
	{
		// Every widget under go takes depth minus the rounded local y of go. Widgets named
		// "Background" or "Picture" go one lower. With y = 120.4, widgets get -120 and a
		// Background gets -121. Under NGUI's higher-depth-on-top rule, objects lower on screen
		// draw over higher ones.
		UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>();
		for(int i = 0; i < widgets.Length; i++)
		{
			idepth = Mathf.RoundToInt(go.transform.localPosition.y);
			if(widgets[i].name == "Background" || widgets[i].name == "Picture" )
			{
				idepth += 1;
			}
			widgets[i].depth = -idepth;
		}
	}
}
