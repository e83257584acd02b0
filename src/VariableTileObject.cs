/*
 * A tile object drawn as a 2x2 block of sub-tiles, where each sub-tile picks its image from which
 * neighbouring tiles share its type. Moving the object snaps its index to the size grid. The world
 * manager then refreshes the tiles around the old spot, the four sprites are rebuilt, and the area
 * around the new spot is refreshed. Free also refreshes the area around the object, while FreeOnly
 * releases without doing so.
 */
using UnityEngine;

public class VariableTileObject : TileObject {
	
	/// <summary>
	/// One loaded prefab per sub-tile, indexed the same way as smallTileIndex and tileImageNum.
	/// </summary>
	public GameObject[] objectVariable = new GameObject[4];
	public VARIABLE_TILE_IMAGE[] tileImageNum = new VARIABLE_TILE_IMAGE[4];
	public Index2[] smallTileIndex = new Index2[4];
	
	public VariableTileObject() {
		for(int i = 0; i < 4; i++) {
			objectVariable[i] = null;
		}
	}
	
	public override void Free()
	{
		// Runs while tileIndex and objectData still hold the current block, so the surrounding
		// area is updated before the base release.
		SceneManager.instance.worldManager.ArroundVariableTileChange(tileIndex.x, tileIndex.y, objectData.TileSizeX, objectData.Layer);
		base.Free();
	}
	
	public void FreeOnly() {
		base.Free();
	}
	
	public override void SetObjectData(T_Object data, bool rotate) {
		objectData = data;
		// Variable tiles are never marked rotated, whatever rotate holds.
		isRotate = false;
		tileSize.x = objectData.TileSizeX;
		tileSize.y = objectData.TileSizeY;
		
		// Re-places only when tileIndex is not (0,0), so the new size is applied and images are
		// rebuilt at the current spot.
		if (tileIndex.x != 0 || tileIndex.y != 0) {
			MovingObject(tileIndex);
		}
	}
	
	protected override void FreeObject()
	{
		for(int i = 0; i < 4; i++) {
			if (objectVariable[i] != null) {
				GameObject.DestroyObject(objectVariable[i]);
				objectVariable[i] = null;
			}
		}
	}
	
	public override bool MovingObject(Vector2 position, out Index2 index)
	{
		index = SceneManager.instance.worldManager.GetTileIndexFromPosition(position);
		return MovingObject(index);
	}
	
	public override bool MovingObject(Index2 index)
	{
		// Snaps both axes down to a multiple of TileSizeX, e.g. size 2 turns (5,7) into (4,6).
		if (objectData.TileSizeX != 1) {
			index.x -= index.x % objectData.TileSizeX;
			index.y -= index.y % objectData.TileSizeX;
		}

		//기존 도로 정보를 리셋해 줌.
		SceneManager.instance.worldManager.ArroundVariableTileChange(tileIndex.x, tileIndex.y, objectData.TileSizeX, objectData.Layer);

		//새로운 영역에 셋
		tileIndex = index;
		Vector3 position = Get3DPosition(GetObjectMiddlePosition(), index);
		position.z = -800.0f;
		
		bool placeable = ResetPlaceableMark(index);
		
		// When placeable, the tile link is fixed before the image rebuild and neighbour refresh
		// and cut again afterwards, so those steps run with the link in place.
		if (placeable) {
			FixObjectTileLink();
		}

		ResetVariableImage(placeable);
		
		//해당 영역과 주변 가변 이미지 체크
		SceneManager.instance.worldManager.ArroundVariableTileChange(index.x, index.y, objectData.TileSizeX, objectData.Layer);
		
		if (placeable) {
			CutObjectTileLink();
		}
		
		return placeable;
	}

	public void ResetVariableImage() {
		ResetVariableImage(true);
	}

	public void ResetVariableImage(bool placeable) {
		FreeObject();

		int i;
		Index2 index = tileIndex;
		// Sub-tile order is [0]=(x,y), [1]=(x,y+1), [2]=(x+1,y), [3]=(x+1,y+1).
		smallTileIndex[0] = index;
		index.y++;
		smallTileIndex[1] = index;
		index.y--; index.x++;
		smallTileIndex[2] = index;
		index.y++;
		smallTileIndex[3] = index;

		for(i = 0; i < 4; i++) {
			if (placeable) {
				tileImageNum[i] = GetImageNumber(smallTileIndex[i].x, smallTileIndex[i].y);
			} else {
				// An unplaceable block shows fixed images, with image value i for quadrant i.
				tileImageNum[i] = (VARIABLE_TILE_IMAGE)i;
			}
		}

		string path = "VariableObject/" + objectData.Prefab;

		for(i = 0; i < 4; i++) {
			// The image number is appended to the path, e.g. prefab "Road" with value 3 loads
			// "VariableObject/Road3".
			objectVariable[i] = GameManager.instance.LoadPrefap(path + (int)tileImageNum[i]);
			if (objectVariable[i] == null && BuildVersion.ISVERSION(256)) {
				Debug.LogError("이미지 데이타가 없습니다." + path + ((int)(tileImageNum[i])) + "를 추가하세요.");
			}
			objectVariable[i].AddComponent<TileCollider>();
			objectVariable[i].AddComponent<UIDragCamera>().draggableCamera = GameObject.Find ("View Camera").GetComponent<UIDraggableCamera>();
			TileCollider collider = objectVariable[i].GetComponent<TileCollider>();
			collider.tileObject = this;

			SetObjectParent(objectVariable[i].transform, (OBJECT_LAYER)objectData.Layer);
			objectVariable[i].tag = "Tile Object";
			// Each sub-tile is placed at its own tile's position, not at the block centre.
			objectVariable[i].transform.position = Get3DPosition(SceneManager.instance.worldManager.GetTilePosition(smallTileIndex[i].x, smallTileIndex[i].y), smallTileIndex[i]);

			
		}
	}
	
	public VARIABLE_TILE_IMAGE GetImageNumber(int xIndex, int yIndex) {
		// Each count is 1 when that orthogonal neighbour holds a tile of the same type.
		int leftCount = SceneManager.instance.worldManager.IsEqulTypeTile(xIndex-1, yIndex, objectData)?1:0;
		int rightCount = SceneManager.instance.worldManager.IsEqulTypeTile(xIndex+1, yIndex, objectData)?1:0;
		int upCount = SceneManager.instance.worldManager.IsEqulTypeTile(xIndex, yIndex-1, objectData)?1:0;
		int downCount = SceneManager.instance.worldManager.IsEqulTypeTile(xIndex, yIndex+1, objectData)?1:0;
		
		int sumCount = leftCount + rightCount + upCount + downCount;
		
		// With two neighbours the missing pair picks a corner, e.g. left and up missing gives
		// PIE_LEFT.
		if (sumCount == 2) {
			if (leftCount == 0) {
				if (upCount == 0) {
					return VARIABLE_TILE_IMAGE.PIE_LEFT;
				} else {
					return VARIABLE_TILE_IMAGE.PIE_UP;
				}
			} else {
				if (upCount == 0) {
					return VARIABLE_TILE_IMAGE.PIE_DOWN;
				} else {
					return VARIABLE_TILE_IMAGE.PIE_RIGHT;
				}
			}
		} else if (sumCount == 3) {
			// With three neighbours the one missing side picks the HALF variant.
			if (rightCount == 0) {
				return VARIABLE_TILE_IMAGE.HALF_LEFT;
			} else if (downCount == 0) {
				return VARIABLE_TILE_IMAGE.HALF_DOWN;
			} else if (upCount == 0) {
				return VARIABLE_TILE_IMAGE.HALF_UP;
			} else {
				return VARIABLE_TILE_IMAGE.HALF_RIGHT;
			}
		} else {
			// With zero, one or four neighbours, non-BORD types check diagonals in order, and the
			// first missing diagonal picks an inner corner. Otherwise the image is FULL.
			if (objectData.WorldObjectType != (int)EINVEN_SLOT.BORD) {
				if (!SceneManager.instance.worldManager.IsEqulTypeTile(xIndex - 1, yIndex - 1, objectData)) {
					return VARIABLE_TILE_IMAGE.MINUS_PIE_LEFT;
				} else if (!SceneManager.instance.worldManager.IsEqulTypeTile(xIndex + 1, yIndex + 1, objectData)) {
					return VARIABLE_TILE_IMAGE.MINUS_PIE_RIGHT;
				} else if (!SceneManager.instance.worldManager.IsEqulTypeTile(xIndex + 1, yIndex - 1, objectData)) {
					return VARIABLE_TILE_IMAGE.MINUS_PIE_DOWN;
				} else if (!SceneManager.instance.worldManager.IsEqulTypeTile(xIndex - 1, yIndex + 1, objectData)) {
					return VARIABLE_TILE_IMAGE.MINUS_PIE_UP;
				}
			}
			return VARIABLE_TILE_IMAGE.FULL;
		}
	}
	
	/// <summary>
	/// Variable tiles have no producing image to change.
	/// </summary>
	public override void ChangeProducingImage(){}
}
