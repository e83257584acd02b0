/*
 * Represents one object placed on the tile grid: its footprint, its model, its production state
 * and the pet working on it. Each object is tied to a deploy record in MyPlayerInfo through
 * sequentialNo, and GetDEPLOY_INFO writes the live position, direction and status back into that
 * record before returning it. Most state changes follow the same path: ChangeProducingImage frees
 * the old model, builds a prefab path from the object type and status, then calls MovingObject,
 * which places the model, the pet, the scaffolding and the placement markers. Moving an object
 * runs in this order: MoveStartLinkCut, then repeated MovingObject calls, then MoveEndLinkFix.
 * Periodic CheckProducing calls advance growth, upgrades, adventures and the pet cheer-up timer.
 */
using jsonObject;
using System;
using UnityEngine;

/// <summary>
/// Plain class, not a component; it holds references to the scene objects it creates and must
/// release them through Free.
/// </summary>
public class TileObject
{
	/// <summary>
	/// Table row that drives footprint, layer, world object type and prefab name; replaced
	/// wholesale by ApplyDEPLOY_INFO and UpgradeEnd.
	/// </summary>
	public T_Object objectData;
	/// <summary>
	/// Origin tile of the footprint; the covered tiles are tileIndex.x + j, tileIndex.y + i for j
	/// &lt; tileSize.x and i &lt; tileSize.y.
	/// </summary>
	public Index2 tileIndex;
	/// <summary>
	/// Footprint after rotation; for a non-square object with isRotate set, x and y are the data
	/// sizes swapped.
	/// </summary>
	public Index2 tileSize;
	public bool isRotate;
	/// <summary>
	/// Pooled model obtained from GameManager.GetGameObject; it is returned with objectModelPath,
	/// so the two must stay paired.
	/// </summary>
	public GameObjectBuf objectModel;
	/// <summary>
	/// Per-tile marker grids indexed [x, y] and sized by tileSize; both grids are created and
	/// cleared together, so null on one means null on the other.
	/// </summary>
	public GameObject[,] placeableMarkOk;
	public GameObject[,] placeableMarkNo;
	/// <summary>
	/// Upgrade scaffolding stored in pairs: even slots hold the front piece, odd slots the "_"
	/// piece.
	/// </summary>
	public GameObject[] constructModel;
	public PRODUCE_STATUS produceStatus;
	/// <summary>
	/// Seconds left before the cheer-up state is re-evaluated; CheckProduct subtracts elapsed wall
	/// time and CheckCheerUpWait acts once it reaches zero or below.
	/// </summary>
	public int cheerUpTime;
	/// <summary>
	/// Unix time of the previous CheckProduct pass; it starts at zero, so the first pass drives
	/// cheerUpTime far below zero and the next CheckCheerUpWait treats it as expired.
	/// </summary>
	private int lastUnixTime;
	public GameObject cheerUpEffect;
	/// <summary>
	/// Pet data of the pet removed by the last DetachPet, or null when that call found no pet.
	/// </summary>
	public T_Pet lastPetData;
	/// <summary>
	/// Last modulation applied, so SetMaterialModulation can skip repeating the same change.
	/// </summary>
	protected ModulationColor modulationColor;
	/// <summary>
	/// When set, Get3DPosition moves the model a further 400 lower in z.
	/// </summary>
	protected bool isPull;
	/// <summary>
	/// Time.time of the last touch sound, used to allow at most one sound per second.
	/// </summary>
	private float soundTouchTime;
	/// <summary>
	/// Set once the object has been placed from deploy data; loadObject does nothing afterwards.
	/// </summary>
	public bool isLoading;
	/// <summary>
	/// -10000 marks an object with no deploy record yet; the pet and cheer-up methods return early
	/// on it.
	/// </summary>
	public int sequentialNo = -10000;
	public string objectModelPath = string.Empty;
	public string lastProductKey = string.Empty;
	/// <summary>
	/// -1 means no transparency is applied; any other value is the alpha to restore.
	/// </summary>
	protected float originalTransparent = -1f;
	public TileObject()
	{
	}
	public void SetObjectData(T_Object data)
	{
		this.SetObjectData(data, false);
	}
	/// <summary>
	/// Sets the footprint from the data and reloads the model. Example: data 2x3 with rotate true
	/// gives tileSize 3x2. The reload also repositions the model at the current tileIndex.
	/// </summary>
	public virtual void SetObjectData(T_Object data, bool rotate)
	{
		this.objectData = data;
		this.isRotate = rotate;
		this.tileSize.x = this.objectData.TileSizeX;
		this.tileSize.y = this.objectData.TileSizeY;
		if (this.isRotate && this.tileSize.x != this.tileSize.y)
		{
			this.tileSize.x = this.tileSize.y;
			this.tileSize.y = this.objectData.TileSizeX;
		}
		this.ChangeProducingImage();
	}
	/// <summary>
	/// Layers other than BOTTOM and BUILDING leave the parent unchanged.
	/// </summary>
	public void SetObjectParent(Transform trans, OBJECT_LAYER layer)
	{
		switch (layer)
		{
		case OBJECT_LAYER.BOTTOM:
			trans.parent = SceneManager.instance.worldManager.bottomTileRoot.transform;
			break;
		case OBJECT_LAYER.BUILDING:
			trans.parent = SceneManager.instance.worldManager.buildingTileRoot.transform;
			break;
		}
	}
	/// <summary>
	/// Releases every scene object this instance owns and its world icon; objectData, tileIndex and
	/// the deploy record are kept, so the object can be rebuilt with ChangeProducingImage.
	/// </summary>
	public virtual void Free()
	{
		this.DestroyPlaceableMark();
		this.FreeObject();
		this.FreeCheerUpEffect();
		WorldUIScript.instance.RemoveWorldIcon(this);
	}
	protected virtual void FreeObject()
	{
		// The model is returned to GameManager under the path it was loaded with, not destroyed
		// directly.
		if (this.objectModel != null)
		{
			GameManager.instance.DestroyGameObject(this.objectModelPath, this.objectModel);
			this.objectModel = null;
		}
		this.FreeConstructModel();
	}
	public void FreeConstructModel()
	{
		if (this.constructModel != null)
		{
			for (int i = 0; i < this.constructModel.Length; i++)
			{
				UnityEngine.Object.DestroyObject(this.constructModel[i]);
				this.constructModel[i] = null;
			}
			this.constructModel = null;
		}
	}
	/// <summary>
	/// The loops use the current tileSize, so this must run before tileSize changes, as Rotate
	/// does, or cells of a larger old grid would be missed.
	/// </summary>
	public void DestroyPlaceableMark()
	{
		if (this.placeableMarkOk == null)
		{
			return;
		}
		for (int i = 0; i < this.tileSize.y; i++)
		{
			for (int j = 0; j < this.tileSize.x; j++)
			{
				if (this.placeableMarkOk[j, i] != null)
				{
					UnityEngine.Object.DestroyObject(this.placeableMarkOk[j, i]);
					this.placeableMarkOk[j, i] = null;
				}
				if (this.placeableMarkNo[j, i] != null)
				{
					UnityEngine.Object.DestroyObject(this.placeableMarkNo[j, i]);
					this.placeableMarkNo[j, i] = null;
				}
			}
		}
		this.placeableMarkOk = null;
		this.placeableMarkNo = null;
	}
	public void FreeCheerUpEffect()
	{
		if (this.cheerUpEffect != null)
		{
			UnityEngine.Object.DestroyObject(this.cheerUpEffect);
			this.cheerUpEffect = null;
		}
	}
	/// <summary>
	/// Converts a world point into an origin tile for dragging. The tile lookup uses the unrotated
	/// width, so a rotated non-square object is shifted left by the size difference. Example: data
	/// 2x3 rotated, picked tile x 5, gives 5 - (3 - 2) = 4. The shift is skipped at x 0, and
	/// CheckIndexValid then adjusts the index for the rotated footprint.
	/// </summary>
	public virtual bool MovingObject(Vector2 position, out Index2 index)
	{
		Tile tileFromPosition = SceneManager.instance.worldManager.GetTileFromPosition(position, this.objectData.TileSizeX);
		index = tileFromPosition.tileIndex;
		if (this.isRotate && this.objectData.TileSizeX != this.objectData.TileSizeY && index.x > 0)
		{
			index.x -= this.objectData.TileSizeY - this.objectData.TileSizeX;
		}
		SceneManager.instance.worldManager.CheckIndexValid(ref index, this.tileSize.x, this.tileSize.y);
		return this.MovingObject(index);
	}
	public bool MovingObject(int indexX, int indexY)
	{
		Index2 index;
		index.x = indexX;
		index.y = indexY;
		return this.MovingObject(index);
	}
	/// <summary>
	/// Stores the index even when there is no model, but then returns false without moving
	/// anything. Otherwise it moves the model, the attached pet, the scaffolding and the cheer-up
	/// effect, and returns whether every covered tile is placeable.
	/// </summary>
	public virtual bool MovingObject(Index2 index)
	{
		this.tileIndex = index;
		Vector3 position = this.Get3DPosition(this.GetObjectMiddlePosition(), index);
		if (this.objectModel == null)
		{
			return false;
		}
		this.objectModel.obj.transform.position = position;
		this.MovingConnectPet();
		this.MovingConstructImage();
		if (this.cheerUpEffect != null)
		{
			// The effect sits 0.6 lower in z than the model.
			position.z -= 0.6f;
			this.cheerUpEffect.transform.position = position;
		}
		position.z = -800f;
		return this.ResetPlaceableMark(index);
	}
	/// <summary>
	/// Only the model is moved; the pet, the scaffolding and the effects keep their z. A model must
	/// exist.
	/// </summary>
	public virtual void PositoinZPull(bool isPullObject)
	{
		this.isPull = isPullObject;
		Vector3 position = this.Get3DPosition(this.GetObjectMiddlePosition(), this.tileIndex);
		this.objectModel.obj.transform.position = position;
	}
	public void MovingConnectPet()
	{
		if (this.sequentialNo == -10000)
		{
			return;
		}
		// GetDEPLOY_INFO also writes the current tile index into the record, so the pet is placed
		// against the up-to-date position.
		DEPLOY_INFO deploy = this.GetDEPLOY_INFO();
		if (deploy == null || deploy.petSeq == 0)
		{
			return;
		}
		Character character = SceneManager.instance.characterManager.GetCharacter(deploy.petSeq);
		if (character == null)
		{
			if (BuildVersion.ISVERSION(256))
			{
				UnityEngine.Debug.Log("ALRARO:KDG MovingConnectPet() petSequentialNo " + deploy.petSeq + " Invalid");
			}
			return;
		}
		character.ObjectConnectPosition(this.sequentialNo);
	}
	/// <summary>
	/// Stacks scaffolding pieces on the model position. Example with four pieces: pieces 0 and 1
	/// sit at the base, pieces 2 and 3 one storey up; even pieces get z -0.5 and odd pieces z +0.5.
	/// A footprint 6 tiles wide uses double storey height.
	/// </summary>
	public void MovingConstructImage()
	{
		if (this.constructModel == null)
		{
			return;
		}
		float storeyHeight = DataEnum.GetFloat(T_GAMEFLOATDATA.BUILD33_HEIGHT);
		if (this.tileSize.x == 6)
		{
			storeyHeight *= 2f;
		}
		for (int i = 0; i < this.constructModel.Length; i++)
		{
			Vector3 position = this.objectModel.obj.transform.position;
			position.y += (float)(i / 2) * storeyHeight;
			if (i % 2 == 0)
			{
				position.z -= 0.5f;
			}
			else
			{
				position.z += 0.5f;
			}
			this.constructModel[i].transform.position = position;
		}
	}
	/// <summary>
	/// Placeability is judged from tileIndex, not from the index argument; MovingObject sets
	/// tileIndex to the same value first. Without markers the result is still returned.
	/// </summary>
	public bool ResetPlaceableMark(Index2 index)
	{
		bool placeable = this.IsPlaceableObject();
		for (int i = 0; i < this.tileSize.y; i++)
		{
			for (int j = 0; j < this.tileSize.x; j++)
			{
				if (placeable)
				{
					if (this.placeableMarkOk != null)
					{
						// Each marker goes to its own covered tile at z -800, and the opposite
						// colour is hidden.
						Vector3 tilePosition = SceneManager.instance.worldManager.GetTilePosition(index.x + j, index.y + i);
						tilePosition.z = -800f;
						this.placeableMarkOk[j, i].transform.position = tilePosition;
						this.placeableMarkOk[j, i].SetActive(true);
						this.placeableMarkNo[j, i].SetActive(false);
					}
				}
				else if (this.placeableMarkOk != null)
				{
					Vector3 tilePosition = SceneManager.instance.worldManager.GetTilePosition(index.x + j, index.y + i);
					tilePosition.z = -800f;
					this.placeableMarkNo[j, i].transform.position = tilePosition;
					this.placeableMarkNo[j, i].SetActive(true);
					this.placeableMarkOk[j, i].SetActive(false);
				}
			}
		}
		return placeable;
	}
	/// <summary>
	/// Depth is ordered by layer first, then by tile position. Example: layer 1 at index (3, 5)
	/// gives (1 + 4) * -100 + 5 - 3 = -498, or -898 when pulled. Each layer step moves z by 100,
	/// which is far more than the tile terms add within a normal map.
	/// </summary>
	public Vector3 Get3DPosition(Vector2 pos2d, Index2 index)
	{
		Vector3 result;
		result.x = pos2d.x;
		result.y = pos2d.y;
		result.z = ((float)this.objectData.Layer + 4f) * -100f + (float)index.y - (float)index.x;
		if (this.isPull)
		{
			result.z -= 400f;
		}
		return result;
	}
	public Vector2 GetObjectMiddlePosition()
	{
		// The origin tile computes the point for a footprint of the given size, so the result
		// depends on the rotated tileSize.
		return SceneManager.instance.worldManager.arrayTile[this.tileIndex.x, this.tileIndex.y].GetTilePosition(this.tileSize.x, this.tileSize.y);
	}
	public void FixObjectTileLink()
	{
		this.FixObjectTileLink(false);
	}
	/// <summary>
	/// Registers this object in every covered tile's slot for its layer. Without forceFix, each
	/// tile that fails the placement check calls Free instead, while tiles that pass are still
	/// linked. The deploy loaders pass true so that stored positions are linked without checks.
	/// </summary>
	public void FixObjectTileLink(bool forceFix)
	{
		Tile[,] arrayTile = SceneManager.instance.worldManager.arrayTile;
		for (int i = 0; i < this.tileSize.y; i++)
		{
			for (int j = 0; j < this.tileSize.x; j++)
			{
				if (!forceFix && !SceneManager.instance.worldManager.IsPlaceableObject(this.objectData.Layer, this.tileIndex.x + j, this.tileIndex.y + i))
				{
					if (BuildVersion.ISVERSION(256))
					{
						UnityEngine.Debug.LogError("TileObject.FixObjectPosition : " + this.objectData.DisplayName);
					}
					this.Free();
				}
				else
				{
					arrayTile[this.tileIndex.x + j, this.tileIndex.y + i].arrayLinkObject[this.objectData.Layer] = this;
				}
			}
		}
	}
	public void MoveEndLinkFix()
	{
		this.FixObjectTileLink();
		this.DestroyPlaceableMark();
	}
	/// <summary>
	/// Must run with the same tileIndex and tileSize that were linked, so call it before moving or
	/// rotating.
	/// </summary>
	public void CutObjectTileLink()
	{
		Tile[,] arrayTile = SceneManager.instance.worldManager.arrayTile;
		for (int i = 0; i < this.tileSize.y; i++)
		{
			for (int j = 0; j < this.tileSize.x; j++)
			{
				arrayTile[this.tileIndex.x + j, this.tileIndex.y + i].arrayLinkObject[this.objectData.Layer] = null;
			}
		}
	}
	/// <summary>
	/// Starts a move: the tile slots are released and the markers shown; MoveEndLinkFix is its
	/// counterpart.
	/// </summary>
	public void MoveStartLinkCut()
	{
		this.CutObjectTileLink();
		this.ViewPlaceableMark();
	}
	/// <summary>
	/// Creates one blue and one red marker per covered tile only when none exist;
	/// ResetPlaceableMark positions and toggles them later.
	/// </summary>
	public void ViewPlaceableMark()
	{
		if (this.placeableMarkOk != null)
		{
			return;
		}
		this.placeableMarkOk = new GameObject[this.tileSize.x, this.tileSize.y];
		this.placeableMarkNo = new GameObject[this.tileSize.x, this.tileSize.y];
		for (int i = 0; i < this.tileSize.y; i++)
		{
			for (int j = 0; j < this.tileSize.x; j++)
			{
				this.placeableMarkOk[j, i] = GameManager.instance.LoadPrefap("Object/64x32_Blue_Prefab");
				this.placeableMarkNo[j, i] = GameManager.instance.LoadPrefap("Object/64x32_Red_Prefab");
			}
		}
	}
	/// <summary>
	/// Returns false at the first covered tile the world manager rejects for this layer.
	/// </summary>
	public bool IsPlaceableObject()
	{
		for (int i = 0; i < this.tileSize.y; i++)
		{
			for (int j = 0; j < this.tileSize.x; j++)
			{
				if (!SceneManager.instance.worldManager.IsPlaceableObject(this.objectData.Layer, this.tileIndex.x + j, this.tileIndex.y + i))
				{
					return false;
				}
			}
		}
		return true;
	}
	/// <summary>
	/// For a non-square object whose rotation changes, the origin is shifted so the object pivots
	/// in place, and the index is adjusted for the new size. Example: data 2x3, rotating on moves
	/// tileIndex.x by -1 and checks 3x2; rotating off moves it by +1 and checks 2x3. The model is
	/// reloaded and the markers are recreated in every case.
	/// </summary>
	public void Rotate(bool rotate)
	{
		if (this.objectData.TileSizeX != this.objectData.TileSizeY && rotate != this.isRotate)
		{
			// Old markers are destroyed while tileSize still matches their grid.
			this.DestroyPlaceableMark();
			int sizeX = this.objectData.TileSizeX;
			int sizeY = this.objectData.TileSizeY;
			if (rotate)
			{
				this.tileIndex.x -= this.objectData.TileSizeY - this.objectData.TileSizeX;
				sizeX = sizeY;
				sizeY = this.objectData.TileSizeX;
			}
			else
			{
				this.tileIndex.x += this.objectData.TileSizeY - this.objectData.TileSizeX;
			}
			SceneManager.instance.worldManager.CheckIndexValid(ref this.tileIndex, sizeX, sizeY);
		}
		this.SetObjectData(this.objectData, rotate);
		WorldUIScript.instance.ChangeProduceStatus(this);
		this.ViewPlaceableMark();
	}
	public void Rotate()
	{
		this.Rotate(!this.isRotate);
	}
	/// <summary>
	/// Gives the model's transform the components needed for picking: a TileCollider pointing back
	/// here, click and press messages sent to the object itself, and camera dragging. Each
	/// component is added only when missing. The click and press messages are added together behind
	/// one check, so neither is duplicated.
	/// </summary>
	public void AddTileCollider(Transform childTransform)
	{
		if (childTransform == null)
		{
			return;
		}
		if (childTransform.gameObject.GetComponent<TileCollider>() == null)
		{
			childTransform.gameObject.AddComponent("TileCollider");
		}
		if (childTransform.gameObject.GetComponent<UIButtonMessage>() == null)
		{
			UIButtonMessage clickMessage = childTransform.gameObject.AddComponent<UIButtonMessage>();
			clickMessage.target = childTransform.gameObject;
			clickMessage.functionName = "PickObject";
			clickMessage.trigger = UIButtonMessage.Trigger.OnClick;
			UIButtonMessage pressMessage = childTransform.gameObject.AddComponent<UIButtonMessage>();
			pressMessage.target = childTransform.gameObject;
			pressMessage.functionName = "PressureBuilding";
			pressMessage.trigger = UIButtonMessage.Trigger.OnPress;
		}
		if (childTransform.gameObject.GetComponent<UIDragCamera>() == null)
		{
			UIDragCamera dragCamera = childTransform.gameObject.AddComponent<UIDragCamera>();
			dragCamera.draggableCamera = GameObject.Find("View Camera").GetComponent<UIDraggableCamera>();
		}
		TileCollider tileCollider = childTransform.GetComponent("TileCollider") as TileCollider;
		tileCollider.tileObject = this;
		childTransform.tag = "Tile Object";
		// Objects on layers other than 0 start hidden while the building root is hidden.
		if (!SceneManager.instance.worldManager.buildingTileRoot.activeSelf && this.objectData.Layer != 0)
		{
			childTransform.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Returns null when there is no record; otherwise it writes the live position, direction and
	/// produce status into the record before returning it.
	/// </summary>
	public DEPLOY_INFO GetDEPLOY_INFO()
	{
		DEPLOY_INFO deploy = MyPlayerInfo.GetDeploy(this.sequentialNo);
		if (deploy == null)
		{
			return null;
		}
		deploy.posX = this.tileIndex.x;
		deploy.posY = this.tileIndex.y;
		deploy.dir = ProtocolStruct.BoolConvertInt(this.isRotate);
		deploy.objstatus = (int)this.produceStatus;
		return deploy;
	}
	public void SetDEPLOY_INFO(DEPLOY_INFO deployInfo)
	{
		MyPlayerInfo.AddDeploy(deployInfo);
	}
	/// <summary>
	/// Rebuilds the object from a server record. The model is loaded by ChangeProducingImage,
	/// placed by MovingObject, and its tiles are linked without checks. isLoading is set last, so a
	/// later loadObject does nothing.
	/// </summary>
	public void ApplyDEPLOY_INFO(DEPLOY_INFO deployInfo)
	{
		this.sequentialNo = deployInfo.seqno;
		this.tileIndex.SetIndex(deployInfo.posX, deployInfo.posY);
		this.objectData = DB.instance.GetT_Object(deployInfo.objCD);
		this.isRotate = ProtocolStruct.IntConvertBool(deployInfo.dir);
		this.produceStatus = (PRODUCE_STATUS)deployInfo.objstatus;
		this.tileSize.x = this.objectData.TileSizeX;
		this.tileSize.y = this.objectData.TileSizeY;
		if (this.isRotate && this.tileSize.x != this.tileSize.y)
		{
			this.tileSize.x = this.tileSize.y;
			this.tileSize.y = this.objectData.TileSizeX;
		}
		this.ChangeProducingImage();
		// Types 3 and above have production UI.
		if (this.objectData.WorldObjectType >= 3)
		{
			WorldUIScript.instance.ChangeProduceStatus(this);
		}
		this.MovingObject(deployInfo.posX, deployInfo.posY);
		this.FixObjectTileLink(true);
		this.DestroyPlaceableMark();
		this.isLoading = true;
	}
	/// <summary>
	/// Restores only data, footprint and tile links for a friend's map; no model is loaded and no
	/// status UI is shown.
	/// </summary>
	public void ApplyDEPLOY_INFO_Friend(DEPLOY_INFO deployInfo)
	{
		this.sequentialNo = deployInfo.seqno;
		this.tileIndex.SetIndex(deployInfo.posX, deployInfo.posY);
		this.objectData = DB.instance.GetT_Object(deployInfo.objCD);
		this.isRotate = ProtocolStruct.IntConvertBool(deployInfo.dir);
		this.produceStatus = (PRODUCE_STATUS)deployInfo.objstatus;
		this.tileSize.x = this.objectData.TileSizeX;
		this.tileSize.y = this.objectData.TileSizeY;
		if (this.isRotate && this.tileSize.x != this.tileSize.y)
		{
			this.tileSize.x = this.tileSize.y;
			this.tileSize.y = this.objectData.TileSizeX;
		}
		this.FixObjectTileLink(true);
		this.DestroyPlaceableMark();
	}
	/// <summary>
	/// Returns false if already loaded. The record is read through GetDEPLOY_INFO, which first
	/// copies tileIndex into posX and posY, so the move targets the current origin. A record must
	/// exist.
	/// </summary>
	public bool loadObject()
	{
		if (this.isLoading)
		{
			return false;
		}
		DEPLOY_INFO deploy = this.GetDEPLOY_INFO();
		this.ChangeProducingImage();
		if (this.objectData.WorldObjectType >= 3)
		{
			WorldUIScript.instance.ChangeProduceStatus(this);
		}
		this.MovingObject(deploy.posX, deploy.posY);
		this.isLoading = true;
		return true;
	}
	/// <summary>
	/// Routes a periodic tick by object type; MAGIC_BAG objects are checked only while they hold
	/// something.
	/// </summary>
	public virtual void CheckProducing()
	{
		switch ((WORLD_OBJECT_TYPE)this.objectData.WorldObjectType)
		{
		case WORLD_OBJECT_TYPE.NORMAL:
		case WORLD_OBJECT_TYPE.FENCE:
		case WORLD_OBJECT_TYPE.WATER:
		case WORLD_OBJECT_TYPE.UCC_PICTURE:
			break;
		case WORLD_OBJECT_TYPE.FARM:
		case WORLD_OBJECT_TYPE.PRODUCTION:
		case WORLD_OBJECT_TYPE.PRODUCTION3:
		case WORLD_OBJECT_TYPE.COMPOUND:
			this.CheckProduct();
			break;
		case WORLD_OBJECT_TYPE.COOPERATION:
			this.CheckCooperation();
			break;
		case WORLD_OBJECT_TYPE.ADVENTURE:
			this.CheckAdventure();
			break;
		case WORLD_OBJECT_TYPE.LANDMARK:
			this.CheckLandMark();
			break;
		case WORLD_OBJECT_TYPE.MAGIC_BAG:
			if (this.produceStatus != PRODUCE_STATUS.EMPTY)
			{
				this.CheckProduct();
			}
			break;
		}
	}
	/// <summary>
	/// Advances growth by the percent reported by the world manager and runs the cheer-up timer.
	/// Nothing happens without a record, with productKey "0" or in tutorial mode, and the timer is
	/// not advanced then either.
	/// </summary>
	private void CheckProduct()
	{
		DEPLOY_INFO deploy = MyPlayerInfo.GetDeploy(this.sequentialNo);
		if (deploy == null || deploy.productKey.Equals("0"))
		{
			return;
		}
		if (TUTORIAL_TABLE.IsTutorialMode())
		{
			return;
		}
		T_Production production = DB.instance.GetT_Production(deploy.productKey);
		if (production.ProTime <= 0)
		{
			if (BuildVersion.ISVERSION(256))
			{
				UnityEngine.Debug.Log("ALRARO:KDG T_Production " + deploy.productKey + "   ProTime Invalid");
			}
			return;
		}
		int now = TSUtil.NowUnixTime();
		float productionPercent = SceneManager.instance.worldManager.GetProductionPercent(this.sequentialNo);
		switch (this.produceStatus)
		{
		case PRODUCE_STATUS.SEED:
		case PRODUCE_STATUS.GROW:
		case PRODUCE_STATUS.RIPEN:
		case PRODUCE_STATUS.FRUIT:
			// The stage checks run in sequence, so one tick can pass several stages. Example: SEED
			// at 100% becomes GROW, then RIPEN, then FRUIT through SetCompleteProduce.
			if (this.produceStatus == PRODUCE_STATUS.SEED && 30f <= productionPercent)
			{
				this.produceStatus = PRODUCE_STATUS.GROW;
				this.ChangeProducingImage();
			}
			if (this.produceStatus == PRODUCE_STATUS.GROW && 70f <= productionPercent)
			{
				this.produceStatus = PRODUCE_STATUS.RIPEN;
				this.ChangeProducingImage();
			}
			if (this.produceStatus == PRODUCE_STATUS.RIPEN && 100f <= productionPercent)
			{
				this.SetCompleteProduce();
			}
			// DIscardTime is in minutes and is compared with seconds since issue_DT. Example: 30
			// rots the fruit once 1800 seconds have passed, but only for object types 3, 6 and 12.
			if (this.produceStatus == PRODUCE_STATUS.FRUIT && production.DIscardTime * 60 <= now - deploy.issue_DT)
			{
				if (this.objectData.WorldObjectType == 3 || this.objectData.WorldObjectType == 6 || this.objectData.WorldObjectType == 12)
				{
					if (BuildVersion.ISVERSION(256))
					{
						UnityEngine.Debug.Log("ALRARO:KDG PRODUCE_STATUS.FRUIT " + deploy.issue_DT);
					}
					this.produceStatus = PRODUCE_STATUS.ROT;
					this.ChangeProducingImage();
					WorldUIScript.instance.ChangeProduceStatus(this);
				}
			}
			break;
		case PRODUCE_STATUS.UPGRADE:
			if (this.produceStatus == PRODUCE_STATUS.UPGRADE && 100f <= productionPercent)
			{
				this.UpgradeEnd();
			}
			break;
		}
		// The timer counts down by real seconds elapsed between ticks.
		this.cheerUpTime -= now - this.lastUnixTime;
		this.lastUnixTime = now;
		if (!SceneManager.instance.worldManager.isDesignMode)
		{
			this.CheckCheerUpWait();
		}
	}
	/// <summary>
	/// Marks the player's cooperation as ended once the server end time has passed by more than 2
	/// seconds. The remaining time is end_DT minus the server time advanced by local seconds since
	/// time_DT. Example: end 1000, current 900, time_DT 5000, now 5103 gives 1000 - 1003 = -3,
	/// which ends it.
	/// </summary>
	private void CheckCooperation()
	{
		if (SceneManager.instance.sceneStatus != SCENE_STATUS.FRIEND_SCENE && SceneManager.instance.sceneStatus != SCENE_STATUS.INTRO_SCENE && MyPlayerInfo.playerInfo.COOP_Stat == 0 && MyPlayerInfo.coopManageRes != null && MyPlayerInfo.coopManageRes.data != null)
		{
			int secondsLeft = MyPlayerInfo.coopManageRes.data.end_DT - (MyPlayerInfo.coopManageRes.data.current_DT + (TSUtil.NowUnixTime() - MyPlayerInfo.coopManageRes.data.time_DT));
			if (secondsLeft < -2)
			{
				MyPlayerInfo.playerInfo.COOP_Stat = 1;
			}
		}
	}
	/// <summary>
	/// Landmarks only finish upgrades here; nothing runs on friend or intro scenes.
	/// </summary>
	private void CheckLandMark()
	{
		if (SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE || SceneManager.instance.sceneStatus == SCENE_STATUS.INTRO_SCENE)
		{
			return;
		}
		DEPLOY_INFO deploy = MyPlayerInfo.GetDeploy(this.sequentialNo);
		if (deploy == null || deploy.productKey.Equals("0"))
		{
			return;
		}
		T_Production production = DB.instance.GetT_Production(deploy.productKey);
		if (production.ProTime <= 0)
		{
			if (BuildVersion.ISVERSION(256))
			{
				UnityEngine.Debug.Log("ALRARO:KDG T_Production " + deploy.productKey + "   ProTime Invalid");
			}
			return;
		}
		float productionPercent = SceneManager.instance.worldManager.GetProductionPercent(this.sequentialNo);
		switch (this.produceStatus)
		{
		case PRODUCE_STATUS.UPGRADE:
			if (this.produceStatus == PRODUCE_STATUS.UPGRADE && 100f <= productionPercent)
			{
				this.UpgradeEnd();
			}
			break;
		}
	}
	/// <summary>
	/// Charges per started time block. Example: 125 seconds left, 60 seconds per block and 2 per
	/// block gives (125 / 60 + 1) * 2 = 6; with 0 seconds left it still charges one block.
	/// </summary>
	public int GetSpeedUpPrice()
	{
		int productionRemainingTime_UI = SceneManager.instance.worldManager.GetProductionRemainingTime_UI(this.sequentialNo);
		return (productionRemainingTime_UI / DataEnum.GetInt(T_GAMEINTDATA.SPEEDUP_TIME_PER_TIME) + 1) * DataEnum.GetInt(T_GAMEINTDATA.SPEEDUP_TIME_PER_POP);
	}
	public void RestoreProduce()
	{
		this.ShowHeartEffect();
		this.SetCompleteProduce();
	}
	/// <summary>
	/// Switches to FRUIT and stamps issue_DT, which starts the rot timer in CheckProduct. DetachPet
	/// saves the record when it removes a pet, so the record is saved here only when it does not. A
	/// record must exist.
	/// </summary>
	public void SetCompleteProduce()
	{
		DEPLOY_INFO deploy = MyPlayerInfo.GetDeploy(this.sequentialNo);
		this.produceStatus = PRODUCE_STATUS.FRUIT;
		this.ChangeProducingImage();
		WorldUIScript.instance.ChangeProduceStatus(this);
		deploy.issue_DT = TSUtil.NowUnixTime();
		if (!this.DetachPet())
		{
			MyPlayerInfo.AddDeploy(deploy);
		}
	}
	/// <summary>
	/// Ends an adventure at 100% on the player's own map; objects without a model are skipped.
	/// </summary>
	private void CheckAdventure()
	{
		if (SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE || SceneManager.instance.sceneStatus == SCENE_STATUS.INTRO_SCENE)
		{
			return;
		}
		if (this.objectModel == null)
		{
			return;
		}
		DEPLOY_INFO deploy = MyPlayerInfo.GetDeploy(this.sequentialNo);
		if (deploy == null || deploy.productKey.Equals("0"))
		{
			return;
		}
		T_Adventure adventure = DB.instance.GetT_Adventure(deploy.productKey);
		if (adventure == null)
		{
			return;
		}
		if (adventure.AdventureTime <= 0)
		{
			if (BuildVersion.ISVERSION(256))
			{
				UnityEngine.Debug.Log("ALRARO:KDG T_Adventure " + deploy.productKey + "   AdventureTime Invalid");
			}
			return;
		}
		float productionPercent = SceneManager.instance.worldManager.GetProductionPercent(this.sequentialNo);
		if (this.produceStatus == PRODUCE_STATUS.ADVENTURE && 100f <= productionPercent)
		{
			this.produceStatus = PRODUCE_STATUS.ADVENTURE_END;
			// The record comes from GetDeploy, not GetDEPLOY_INFO, so its objstatus is not
			// refreshed from produceStatus and is set here by hand.
			deploy.objstatus = 10;
			WorldUIScript.instance.ChangeProduceStatus(this);
			this.SetDEPLOY_INFO(deploy);
		}
	}
	/// <summary>
	/// Runs when cheerUpTime has expired. A pet with HP that is not yet waiting enters the wait
	/// state for CHEER_UP_VISIBLE_TIME. Otherwise the pet goes back to producing, and the timer
	/// restarts at CHEER_UP_DISABLE_TIME, or at 1000000 when the pet has no HP. On friend scenes
	/// the pet is always kept producing.
	/// </summary>
	public void CheckCheerUpWait()
	{
		if (this.sequentialNo == -10000)
		{
			return;
		}
		DEPLOY_INFO deploy = this.GetDEPLOY_INFO();
		if (deploy == null || deploy.petSeq == 0)
		{
			return;
		}
		if (SceneManager.instance.IsFriendScene())
		{
			this.cheerUpTime = 1000000;
			this.SetCheerUpWaitState(false);
			return;
		}
		Character character = SceneManager.instance.characterManager.GetCharacter(deploy.petSeq);
		if (character == null)
		{
			if (BuildVersion.ISVERSION(256))
			{
				UnityEngine.Debug.Log("CheerUpCheck() petSequentialNo " + deploy.petSeq + " Invalid");
			}
			return;
		}
		if (this.cheerUpTime <= 0)
		{
			if (!character.IsCheerUpWait() && SceneManager.instance.characterManager.GetPetHP(deploy.petSeq) > 0)
			{
				this.cheerUpTime = DataEnum.GetInt(T_GAMEINTDATA.CHEER_UP_VISIBLE_TIME);
				this.SetCheerUpWaitState(true);
			}
			else
			{
				if (SceneManager.instance.characterManager.GetPetHP(deploy.petSeq) > 0)
				{
					this.cheerUpTime = DataEnum.GetInt(T_GAMEINTDATA.CHEER_UP_DISABLE_TIME);
				}
				else
				{
					this.cheerUpTime = 1000000;
				}
				this.SetCheerUpWaitState(false);
			}
		}
	}
	/// <summary>
	/// cheerUpCnt packs group * 10000 + grade * 1000 + count. Example: 32005 gives group 3, grade
	/// 2, count 5.
	/// </summary>
	public int GetCheerUpPetGroup()
	{
		return MyPlayerInfo.GetDeploy(this.sequentialNo).cheerUpCnt / 10000;
	}
	public int GetCheerUpPetGrade()
	{
		return MyPlayerInfo.GetDeploy(this.sequentialNo).cheerUpCnt % 10000 / 1000;
	}
	public int GetCheerUpCount()
	{
		return MyPlayerInfo.GetDeploy(this.sequentialNo).cheerUpCnt % 1000;
	}
	/// <summary>
	/// Switches the attached pet between CHEER_UP_WAIT and PRODUCING and shows or hides its mark.
	/// It does nothing when the pet is already in the target state, and a pet with zero HP is never
	/// put into the wait state.
	/// </summary>
	public void SetCheerUpWaitState(bool isCheerUpWait)
	{
		if (this.sequentialNo == -10000)
		{
			return;
		}
		DEPLOY_INFO deploy = this.GetDEPLOY_INFO();
		if (deploy == null || deploy.petSeq == 0)
		{
			return;
		}
		Character character = SceneManager.instance.characterManager.GetCharacter(deploy.petSeq);
		if (character == null)
		{
			if (BuildVersion.ISVERSION(256))
			{
				UnityEngine.Debug.Log("ALRARO:KDG MovingConnectPet() petSequentialNo " + deploy.petSeq + " Invalid");
			}
			return;
		}
		if (SceneManager.instance.characterManager.GetPetHP(character.sequentialNo) == 0 && isCheerUpWait)
		{
			return;
		}
		if (isCheerUpWait)
		{
			if (character.characterAI.currentState == AI_STATE.CHEER_UP_WAIT)
			{
				return;
			}
			character.characterAI.SetAIState(AI_STATE.CHEER_UP_WAIT);
			character.ChangeAI();
			character.ShowCheerUpMark(true);
		}
		else
		{
			if (character.characterAI.currentState == AI_STATE.PRODUCING)
			{
				return;
			}
			character.characterAI.SetAIState(AI_STATE.PRODUCING);
			character.ChangeAI();
			character.ShowCheerUpMark(false);
		}
	}
	/// <summary>
	/// Handles a tap that cheers up a waiting pet. It returns true without doing anything when
	/// issue_DT equals the current second. Otherwise it spends 1 pet HP, increments the packed
	/// cheer-up count, saves, returns the pet to producing and plays the effects. It then re-runs
	/// CheckProduct so the faster progress is applied at once.
	/// </summary>
	public bool CheerUpCheck()
	{
		if (this.sequentialNo == -10000)
		{
			return false;
		}
		DEPLOY_INFO deploy = this.GetDEPLOY_INFO();
		if (deploy != null && deploy.issue_DT == TSUtil.NowUnixTime())
		{
			return true;
		}
		if (deploy == null || deploy.petSeq == 0)
		{
			return false;
		}
		Character character = SceneManager.instance.characterManager.GetCharacter(deploy.petSeq);
		if (character == null)
		{
			if (BuildVersion.ISVERSION(256))
			{
				UnityEngine.Debug.Log("ALRARO:KDG CheerUpCheck() petSequentialNo " + deploy.petSeq + " Invalid");
			}
			return false;
		}
		if (!character.IsCheerUpWait())
		{
			return false;
		}
		PET_INFO pet = MyPlayerInfo.GetPet(character.sequentialNo);
		pet.pethp--;
		MyPlayerInfo.AddPet(pet);
		if (character.LoveNeed())
		{
			character.ChangeIconStatus(CharacterIconStatus.LOVE_NEED);
		}
		// The count comes from the stored record before this save, so it grows by one per
		// cheer-up.
		deploy.cheerUpCnt = character.petData.Group * 10000 + character.petData.Grade * 1000 + (this.GetCheerUpCount() + 1);
		MainUIScript_NGUI.instance.CheckQuestProgress(7, int.Parse(deploy.objCD));
		this.SetDEPLOY_INFO(deploy);
		this.cheerUpTime = DataEnum.GetInt(T_GAMEINTDATA.CHEER_UP_DISABLE_TIME) + 1;
		this.SetCheerUpWaitState(false);
		this.FreeCheerUpEffect();
		Vector3 position = this.Get3DPosition(this.GetObjectMiddlePosition(), this.tileIndex);
		position.z -= 2.6f;
		this.cheerUpEffect = GameManager.instance.LoadPrefap("Effect/Cheerup0_EFT_Prefab");
		this.cheerUpEffect.transform.position = position;
		// The effect number cycles 1 to 5 from the count just saved. Example: counts 1, 5 and 6
		// give 1, 5 and 1.
		this.cheerUpEffect = GameManager.instance.LoadPrefap("Effect/Cheerup" + ((this.GetCheerUpCount() - 1) % 5 + 1) + "_EFT_Prefab");
		this.SetObjectParent(this.cheerUpEffect.transform, (OBJECT_LAYER)this.objectData.Layer);
		this.cheerUpEffect.transform.position = position;
		GameManager.instance.PlayEffectSound("SE_Pet_CheerUp");
		this.CheckProduct();
		if (this.GetCheerUpCount() >= 2)
		{
			if (BuildVersion.ISVERSION(256))
			{
				UnityEngine.Debug.Log("ALRARO:KDG if (GetCheerUpCount() >= 3) ");
			}
			TUTORIAL_TABLE.TutorialFinishCheck(TUTORIAL_STEP.STEP_2_7);
		}
		T_Pet petData = DB.instance.GetT_Pet(pet.petCD);
		float petCheerUpIncreaseTime = SceneManager.instance.characterManager.GetPetCheerUpIncreaseTime(this.objectData, petData);
		WorldUIScript.instance.ShowNumber(this.GetObjectMiddlePosition(), -(int)petCheerUpIncreaseTime, 6);
		return true;
	}
	/// <summary>
	/// Starts growth at SEED; the timer is reset to 0, so the next CheckCheerUpWait can put the pet
	/// into the wait state right away.
	/// </summary>
	public virtual void SetProduction()
	{
		this.produceStatus = PRODUCE_STATUS.SEED;
		this.ChangeProducingImage();
		WorldUIScript.instance.ChangeProduceStatus(this);
		this.SetDEPLOY_INFO(this.GetDEPLOY_INFO());
		this.cheerUpTime = 0;
		SceneManager.instance.timerManager.CheckTimeHackWarning();
		TUTORIAL_TABLE.TutorialFinishCheck(TUTORIAL_STEP.STEP_2_2);
		TUTORIAL_TABLE.TutorialFinishCheck(TUTORIAL_STEP.STEP_3_2);
	}
	public virtual void SetMixProduction()
	{
		this.cheerUpTime = 0;
		SceneManager.instance.timerManager.CheckTimeHackWarning();
	}
	/// <summary>
	/// Empties the object, clears the cheer-up count and removes the effect, then records the
	/// tutorial steps tied to harvesting.
	/// </summary>
	public virtual void Harvest()
	{
		this.produceStatus = PRODUCE_STATUS.EMPTY;
		this.ChangeProducingImage();
		WorldUIScript.instance.ChangeProduceStatus(this);
		DEPLOY_INFO deploy = this.GetDEPLOY_INFO();
		deploy.cheerUpCnt = 0;
		this.SetDEPLOY_INFO(this.GetDEPLOY_INFO());
		this.FreeCheerUpEffect();
		SceneManager.instance.timerManager.CheckTimeHackWarning();
		TUTORIAL_TABLE.TutorialFinishCheck(TUTORIAL_STEP.STEP_2_8);
		TUTORIAL_TABLE.TutorialFinishCheck(TUTORIAL_STEP.STEP_3_6);
	}
	public bool IsGrowing()
	{
		// Relies on the enum order SEED, GROW, RIPEN.
		return this.produceStatus >= PRODUCE_STATUS.SEED && this.produceStatus <= PRODUCE_STATUS.RIPEN;
	}
	/// <summary>
	/// Reloads the model for the current type and status. The path is "Object/" + Prefab, plus a
	/// stage digit for types 4, 5, 6, 7, 8, 11 and 12, plus "_" when rotated. Example: type 5 in
	/// GROW, rotated, with Prefab "Tree" gives "Object/Tree1_". A rotting type 3 object uses the
	/// fixed rot prefab instead. If no model loads, the method stops after storing the path.
	/// </summary>
	public virtual void ChangeProducingImage()
	{
		this.FreeObject();
		string prefabPath = "Object/" + this.objectData.Prefab;
		if (this.produceStatus == PRODUCE_STATUS.ROT && this.objectData.WorldObjectType == 3)
		{
			prefabPath = "Object/Crop_Farm_Rot_Prefab";
		}
		else if (this.objectData.WorldObjectType == 5)
		{
			switch (this.produceStatus)
			{
			case PRODUCE_STATUS.EMPTY:
			case PRODUCE_STATUS.SEED:
				prefabPath += "0";
				break;
			case PRODUCE_STATUS.GROW:
			case PRODUCE_STATUS.RIPEN:
				prefabPath += "1";
				break;
			case PRODUCE_STATUS.FRUIT:
				prefabPath += "2";
				break;
			}
		}
		else if (this.objectData.WorldObjectType == 4 || this.objectData.WorldObjectType == 6 || this.objectData.WorldObjectType == 12)
		{
			switch (this.produceStatus)
			{
			case PRODUCE_STATUS.EMPTY:
				prefabPath += "0";
				break;
			case PRODUCE_STATUS.SEED:
			case PRODUCE_STATUS.GROW:
			case PRODUCE_STATUS.RIPEN:
				prefabPath += "1";
				break;
			case PRODUCE_STATUS.FRUIT:
				prefabPath += "0";
				break;
			default:
				prefabPath += "0";
				break;
			}
		}
		else if (this.objectData.WorldObjectType == 7)
		{
			int coopStat;
			// On friend and intro scenes the cooperation state is read from the visited player.
			if (SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE || SceneManager.instance.sceneStatus == SCENE_STATUS.INTRO_SCENE)
			{
				coopStat = FriendPlayerInfo.playerInfo.COOP_Stat;
			}
			else
			{
				coopStat = MyPlayerInfo.playerInfo.COOP_Stat;
			}
			switch (coopStat)
			{
			case 0:
			case 1:
			case 3:
			case 4:
				prefabPath += "0";
				break;
			case 2:
				prefabPath += "1";
				break;
			default:
				prefabPath += "0";
				break;
			}
		}
		else if (this.objectData.WorldObjectType == 8)
		{
			switch (this.produceStatus)
			{
			case PRODUCE_STATUS.EMPTY:
			case PRODUCE_STATUS.ADVENTURE_END:
				prefabPath += "0";
				break;
			case PRODUCE_STATUS.ADVENTURE:
				prefabPath += "1";
				break;
			default:
				prefabPath += "0";
				break;
			}
		}
		else if (this.objectData.WorldObjectType == 11)
		{
			if (ScarecrowScript_NGUI.free)
			{
				prefabPath += "1";
			}
			else
			{
				prefabPath += "0";
			}
		}
		if (this.isRotate)
		{
			prefabPath += "_";
		}
		this.objectModel = GameManager.instance.GetGameObject(prefabPath);
		this.objectModelPath = prefabPath;
		if (this.objectModel == null)
		{
			return;
		}
		this.AddTileCollider(this.objectModel.obj.transform);
		this.SetObjectParent(this.objectModel.obj.transform, (OBJECT_LAYER)this.objectData.Layer);
		// Builds scaffolding to cover the model during an upgrade. Storeys = (model height *
		// UPGRADE_HIDE_HEIGHT - tile height * rows) / storey height, at least 1. Example: 200 *
		// 0.8 - 32 * 3 = 64, and 64 / 20 gives 3 storeys, so 6 pieces named like
		// "Object/Build_Prefab33" and "Object/Build_Prefab33_".
		if (this.produceStatus == PRODUCE_STATUS.UPGRADE)
		{
			float storeyHeight = DataEnum.GetFloat(T_GAMEFLOATDATA.BUILD33_HEIGHT);
			float rowsHeight = SceneManager.instance.worldManager.tileSize.y * (float)this.tileSize.y;
			if (this.tileSize.x == 6)
			{
				storeyHeight *= 2f;
			}
			GameObject firstPiece = GameManager.instance.LoadPrefap(string.Concat(new object[]
			{
				"Object/Build_Prefab",
				this.tileSize.x,
				this.tileSize.y
			}));
			float constructHeight = this.GetHeight() * DataEnum.GetFloat(T_GAMEFLOATDATA.UPGRADE_HIDE_HEIGHT) - rowsHeight;
			if (BuildVersion.ISVERSION(256))
			{
				UnityEngine.Debug.Log(string.Concat(new object[]
				{
					"ALRARO:KDG GetHeight() prefabName ",
					prefabPath,
					" ",
					this.GetHeight(),
					" ",
					rowsHeight
				}));
			}
			int storeys = (int)(constructHeight / storeyHeight);
			if (storeys <= 0)
			{
				storeys = 1;
			}
			this.constructModel = new GameObject[storeys * 2];
			for (int i = 0; i < storeys; i++)
			{
				if (i == 0)
				{
					this.constructModel[i * 2] = firstPiece;
				}
				else
				{
					this.constructModel[i * 2] = GameManager.instance.LoadPrefap(string.Concat(new object[]
					{
						"Object/Build_Prefab",
						this.tileSize.x,
						this.tileSize.y
					}));
				}
				this.SetObjectParent(this.constructModel[i * 2].transform, (OBJECT_LAYER)this.objectData.Layer);
				this.constructModel[i * 2 + 1] = GameManager.instance.LoadPrefap(string.Concat(new object[]
				{
					"Object/Build_Prefab",
					this.tileSize.x,
					this.tileSize.y,
					"_"
				}));
				this.SetObjectParent(this.constructModel[i * 2 + 1].transform, (OBJECT_LAYER)this.objectData.Layer);
			}
			if (BuildVersion.ISVERSION(256))
			{
				UnityEngine.Debug.Log("ALRARO:KDG constructModel " + storeys);
			}
		}
		// Positions the new model and the scaffolding at the current origin.
		this.MovingObject(this.tileIndex);
		if (this.objectData.WorldObjectType == 10)
		{
			TileCollider tileCollider = this.objectModel.obj.GetComponent("TileCollider") as TileCollider;
			tileCollider.ChangeUcc();
		}
		// Objects whose origin tile lies in an unopened sector are darkened.
		if (!this.IsOpenSector())
		{
			this.SetMaterialModulation(ModulationColor.DARKEN);
		}
		else
		{
			this.SetMaterialModulation(ModulationColor.NONE);
		}
	}
	/// <summary>
	/// A pet can join types 3 to 6 and type 12 only when no pet is attached and growth is under
	/// way. When it answers true it also makes the model half transparent as a preview.
	/// </summary>
	public bool IsAddPetPossiblie()
	{
		if (this.objectData.WorldObjectType >= 7 && this.objectData.WorldObjectType != 12)
		{
			return false;
		}
		if (this.objectData.WorldObjectType >= 3)
		{
			DEPLOY_INFO deploy = this.GetDEPLOY_INFO();
			if (deploy.petSeq != 0)
			{
				return false;
			}
			if (this.produceStatus >= PRODUCE_STATUS.SEED && this.produceStatus <= PRODUCE_STATUS.RIPEN)
			{
				this.SetTransparent(true);
				return true;
			}
		}
		return false;
	}
	public virtual void SetTransparent(bool isTransparent)
	{
		if (isTransparent)
		{
			// The -1 sentinel keeps repeated calls from overwriting the saved alpha with 0.5.
			if (this.originalTransparent == -1f)
			{
				Color color = this.objectModel.obj.renderer.material.color;
				this.originalTransparent = color.a;
				color.a = 0.5f;
				this.objectModel.obj.renderer.material.color = color;
				if (BuildVersion.ISVERSION(256))
				{
					UnityEngine.Debug.Log(string.Concat(new object[]
					{
						"ALRARO:KDG ",
						Time.frameCount,
						" trans ",
						StackTraceUtility.ExtractStackTrace()
					}));
				}
			}
		}
		else if (this.originalTransparent != -1f)
		{
			Color color = this.objectModel.obj.renderer.material.color;
			color.a = this.originalTransparent;
			this.objectModel.obj.renderer.material.color = color;
			if (BuildVersion.ISVERSION(256))
			{
				UnityEngine.Debug.Log(string.Concat(new object[]
				{
					"ALRARO:KDG ",
					Time.frameCount,
					" No trans ",
					this.originalTransparent,
					StackTraceUtility.ExtractStackTrace()
				}));
			}
			this.originalTransparent = -1f;
		}
	}
	/// <summary>
	/// Uses the tile at the far x end of the unrotated width on the origin row. Example: origin (4,
	/// 7) with TileSizeX 3 gives tile (6, 7), with z 0.5 lower.
	/// </summary>
	public virtual Vector3 GetPetPlacePosition()
	{
		Index2 index = this.tileIndex;
		index.x = this.tileIndex.x + this.objectData.TileSizeX - 1;
		Tile tileFromIndex = SceneManager.instance.worldManager.GetTileFromIndex(index.x, index.y);
		Vector3 result = this.Get3DPosition(tileFromIndex.GetTilePosition(), index);
		result.z -= 0.5f;
		return result;
	}
	/// <summary>
	/// Attaches a pet and saves the record; the cheer-up timer is reset and the time saving is
	/// shown as a negative number.
	/// </summary>
	public void SetPet(int petSequentialNo)
	{
		DEPLOY_INFO deploy = this.GetDEPLOY_INFO();
		deploy.pet_DT = TSUtil.NowUnixTime();
		deploy.petSeq = petSequentialNo;
		this.SetDEPLOY_INFO(deploy);
		this.cheerUpTime = 0;
		int productionReducingTime = SceneManager.instance.worldManager.GetProductionReducingTime(this.sequentialNo);
		WorldUIScript.instance.ShowNumber(this.GetObjectMiddlePosition(), -productionReducingTime, 6);
		MainUIScript_NGUI.instance.CheckQuestProgress(31, int.Parse(this.objectData.KeyIndex));
	}
	/// <summary>
	/// Returns true only when a pet was removed. The pet is set down on the first free tile found
	/// while the search radius grows from 1 to 99; if none is found it uses the default index. It
	/// earns PetExp from the current production, and the record is saved with petSeq 0.
	/// </summary>
	public bool DetachPet()
	{
		DEPLOY_INFO deploy = this.GetDEPLOY_INFO();
		this.lastPetData = null;
		if (deploy.petSeq == 0)
		{
			return false;
		}
		Character character = SceneManager.instance.characterManager.GetCharacter(deploy.petSeq);
		if (character == null)
		{
			if (BuildVersion.ISVERSION(256))
			{
				UnityEngine.Debug.LogError("DetachPet() petSequentialNo " + deploy.petSeq + " Invalid");
			}
			return false;
		}
		this.lastPetData = character.petData;
		Index2 index = Variable.GetIndex2();
		for (int i = 1; i < 100; i++)
		{
			if (SceneManager.instance.worldManager.FindPlaceableCharacterTile(this.tileIndex, this.objectData.TileSizeX, i, out index))
			{
				break;
			}
		}
		character.DetachObject(index);
		T_Production production = DB.instance.GetT_Production(deploy.productKey);
		PET_INFO pet = MyPlayerInfo.GetPet(deploy.petSeq);
		pet.AddExp(production.PetExp);
		deploy.petSeq = 0;
		this.SetDEPLOY_INFO(deploy);
		character.ShowCheerUpMark(false);
		character.ShowPowerUpEff(false);
		this.FreeCheerUpEffect();
		return true;
	}
	/// <summary>
	/// Frees all scene objects first, so the reload in ChangeProducingImage creates the model and
	/// its scaffolding from scratch.
	/// </summary>
	public void UpgradeStart()
	{
		this.Free();
		this.produceStatus = PRODUCE_STATUS.UPGRADE;
		DEPLOY_INFO deploy = this.GetDEPLOY_INFO();
		this.SetDEPLOY_INFO(deploy);
		this.ChangeProducingImage();
		WorldUIScript.instance.ChangeProduceStatus(this);
	}
	public void ChangeUpgradeStatus(PRODUCE_STATUS status)
	{
		this.produceStatus = status;
		this.SetDEPLOY_INFO(this.GetDEPLOY_INFO());
	}
	/// <summary>
	/// Finishes an upgrade on the player's own map. The production is read before objCD changes,
	/// and the object then becomes the next code. Example: "1203" becomes "1204". Rewards are
	/// granted only when the new object is type 6 or 9, and the model is reloaded at EMPTY.
	/// </summary>
	public void UpgradeEnd()
	{
		if (SceneManager.instance.IsFriendScene())
		{
			return;
		}
		this.produceStatus = PRODUCE_STATUS.EMPTY;
		DEPLOY_INFO deploy = this.GetDEPLOY_INFO();
		T_Production production = DB.instance.GetT_Production(deploy.productKey);
		deploy.objCD = (int.Parse(deploy.objCD) + 1).ToString();
		this.SetDEPLOY_INFO(deploy);
		this.objectData = DB.instance.GetT_Object(deploy.objCD);
		if (this.objectData.WorldObjectType == 6 || this.objectData.WorldObjectType == 9)
		{
			if (this.objectData.WorldObjectType == 9)
			{
				MainUIScript_NGUI.instance.CheckQuestProgress(19);
			}
			else
			{
				MainUIScript_NGUI.instance.CheckQuestProgress(30, int.Parse(this.objectData.KeyIndex));
			}
			if (production != null)
			{
				WorldUIScript.instance.AddDropQueue(WorldUIScript.WORLDUI_TYPE.WT_EXP, production.Exp, this.GetPetPlacePosition());
				MyPlayerInfo.AddEXP(production.Exp, false);
				MyPlayerInfo.UpdateMoney(production.UpgradeRewardType, production.UpgradeRewardCount);
				if (production.ProItem.linkT_Item != null)
				{
					WorldUIScript.instance.AddDropQueue(WorldUIScript.WORLDUI_TYPE.WT_ITEM, production.ProItem.linkT_Item, this.GetPetPlacePosition());
					MyPlayerInfo.UpdateInventoryItemCnt(2, production.ProItem.linkT_Item, production.ProCount);
				}
			}
		}
		this.ChangeProducingImage();
		WorldUIScript.instance.ChangeProduceStatus(this);
		MainUIScript_NGUI.instance.CheckQuestProgress(2, DB.instance.ConvertToInt32(deploy.objCD));
		MainUIScript_NGUI.instance.UpdateHappyPoint();
		this.ShowUpgradeEffect();
	}
	/// <summary>
	/// Only the origin tile is checked, not the whole footprint.
	/// </summary>
	public bool IsOpenSector()
	{
		return SceneManager.instance.worldManager.IsOpenedIndex(this.tileIndex.x, this.tileIndex.y);
	}
	public void PlayTouchAnimation()
	{
		this.TouchAnimation();
		this.PlayTouchSound();
	}
	protected virtual void TouchAnimation()
	{
		if (this.objectModel == null)
		{
			return;
		}
		TileCollider tileCollider = this.objectModel.obj.GetComponent("TileCollider") as TileCollider;
		if (tileCollider)
		{
			tileCollider.TouchAnimation();
		}
	}
	public void PlayTouchSound()
	{
		// At most one sound per second.
		if (this.soundTouchTime + 1f > Time.time)
		{
			return;
		}
		this.soundTouchTime = Time.time;
		if (this.produceStatus == PRODUCE_STATUS.UPGRADE)
		{
			GameManager.instance.PlayEffectSound("SE_Object_Upgrade");
		}
		else if (this.objectData.TouchSound.Length > 1)
		{
			GameManager.instance.PlayEffectSound(this.objectData.TouchSound);
		}
	}
	public void PlayInstallAnimation()
	{
		this.TouchAnimation();
		this.PlayInstallSound();
	}
	public void PlayInstallSound()
	{
		if (this.IsBuilding())
		{
			GameManager.instance.PlayEffectSound("SE_Object_Building");
		}
		else
		{
			GameManager.instance.PlayEffectSound("SE_Object_Tree");
		}
	}
	private bool IsBuilding()
	{
		switch ((WORLD_OBJECT_TYPE)this.objectData.WorldObjectType)
		{
		case WORLD_OBJECT_TYPE.COMPOUND:
		case WORLD_OBJECT_TYPE.COOPERATION:
		case WORLD_OBJECT_TYPE.ADVENTURE:
		case WORLD_OBJECT_TYPE.LANDMARK:
		case WORLD_OBJECT_TYPE.MAGIC_BAG:
			return true;
		}
		return false;
	}
	/// <summary>
	/// A model must exist; there is no null check.
	/// </summary>
	public virtual GameObject GetObjectModel()
	{
		return this.objectModel.obj;
	}
	public void ShowHeartEffect()
	{
		GameObject objectModel = this.GetObjectModel();
		GameManager.instance.LoadPrefap("Effect/Heart_EFT_Prefab", Variable.GetVector3(objectModel.transform.position.x, objectModel.transform.position.y + this.GetObjectHeight() * 0.4f, objectModel.transform.position.z - 1f), Quaternion.identity);
	}
	public virtual float GetObjectHeight()
	{
		// Returns 80% of the root capsule collider's height, or 0 without one. Example: height 100
		// gives 80, and the effects above then sit 32 higher.
		CapsuleCollider capsuleCollider = this.GetObjectModel().GetComponent("CapsuleCollider") as CapsuleCollider;
		if (capsuleCollider == null)
		{
			if (BuildVersion.ISVERSION(256))
			{
				UnityEngine.Debug.Log("ALRARO:KDG " + this.objectData.Prefab + " CapsuleCollider Null");
			}
			return 0f;
		}
		return capsuleCollider.height * 0.8f;
	}
	public virtual void SetMaterialModulation(ModulationColor modulation)
	{
		if (this.modulationColor == modulation)
		{
			return;
		}
		this.SetMaterialModulationRecursively(this.objectModel.obj.transform, modulation);
		this.modulationColor = modulation;
	}
	/// <summary>
	/// Applies to the whole hierarchy. NONE gives back the shared material by name; any other value
	/// swaps in a modulated instance. The name replacement collapses the repeated "(Instance)"
	/// suffix that a copied material gains.
	/// </summary>
	protected void SetMaterialModulationRecursively(Transform transform, ModulationColor modulation)
	{
		if (transform.renderer != null && transform.renderer.material != null)
		{
			if (modulation == ModulationColor.NONE)
			{
				transform.renderer.material = MaterialManager.instance.ReleaseInstance(transform.renderer.material.name);
				transform.renderer.material.name = transform.renderer.material.name.Replace("(Instance) (Instance)", "(Instance)");
			}
			else
			{
				transform.renderer.material = MaterialManager.instance.GetMaterialInstance(transform.renderer.material, modulation);
				transform.renderer.material.name = transform.renderer.material.name.Replace("(Instance) (Instance)", "(Instance)");
			}
		}
		for (int i = 0; i < transform.childCount; i++)
		{
			this.SetMaterialModulationRecursively(transform.GetChild(i), modulation);
		}
	}
	public void ShowUpgradeEffect()
	{
		GameObject objectModel = this.GetObjectModel();
		GameManager.instance.LoadPrefap("Effect/BuildLevelup_EFT_Prefab", Variable.GetVector3(objectModel.transform.position.x, objectModel.transform.position.y + this.GetObjectHeight() * 0.4f, objectModel.transform.position.z - 1f), Quaternion.identity);
		GameManager.instance.LoadPrefap("Effect/BuildLevelup0_EFT_Prefab", Variable.GetVector3(objectModel.transform.position.x, objectModel.transform.position.y + this.GetObjectHeight() * 0.4f, objectModel.transform.position.z - 1f), Quaternion.identity);
	}
	/// <summary>
	/// Uses only the root renderer's bounds, so child meshes are not counted.
	/// </summary>
	public float GetHeight()
	{
		GameObject objectModel = this.GetObjectModel();
		return objectModel.renderer.bounds.size.y;
	}
	/// <summary>
	/// For farm objects, a production whose reference object differs from the deployed object code
	/// resets the object to EMPTY and clears the record's product, time, pet and status. A negative
	/// sequentialNo, which includes the -10000 sentinel, skips the check.
	/// </summary>
	protected void ChekcInvalidProduction()
	{
		if (this.sequentialNo < 0)
		{
			return;
		}
		DEPLOY_INFO deploy = MyPlayerInfo.GetDeploy(this.sequentialNo);
		if (deploy == null || deploy.productKey == "0")
		{
			return;
		}
		switch (this.objectData.WorldObjectType)
		{
		case 3:
		{
			T_Production production = DB.instance.GetT_Production(deploy.productKey);
			if (production != null && production.Object_Ref0.key != deploy.objCD)
			{
				TileObject tileObject = SceneManager.instance.worldManager.GetTileObject(deploy.seqno);
				if (tileObject != null)
				{
					tileObject.produceStatus = PRODUCE_STATUS.EMPTY;
					deploy.productKey = "0";
					deploy.issue_DT = 0;
					deploy.petSeq = 0;
					deploy.objstatus = 0;
				}
			}
			break;
		}
		}
	}
}
