/*
 * Shows a farm tile as a pair of game objects whose prefab path is built from the farm's produce
 * status and, for ripe or fruiting farms, from the planted crop's production data.
 * ChangeProducingImage frees the old pair and builds the path. It then loads the prefab and a
 * companion prefab with a trailing underscore, adds colliders and a layer parent, and positions
 * both through MovingObject. The two objects share every later update (move, z pull, transparency,
 * modulation, touch animation), always offset half a unit apart in z around the footprint's middle
 * position.
 */
using UnityEngine;

public class FarmTileObject : TileObject
{
    /// <summary>
    /// Index 0 holds the prefab at the built path and index 1 holds its companion loaded with a
    /// trailing underscore; a slot is null when nothing is loaded.
    /// </summary>
    public GameObjectBuf[] objectFarm = new GameObjectBuf[2];
    /// <summary>
    /// Stores the path each slot was loaded from, so that FreeObject can pass the same path back to
    /// GameManager.DestroyGameObject.
    /// </summary>
    public string[] objectFarmPath = new string[2];

    public FarmTileObject()
    {
        for (int layer = 0; layer < 2; layer++)
        {
            objectFarm[layer] = null;
        }
    }

    public override void SetObjectData(T_Object data, bool rotate)
    {
        objectData = data;

        tileSize.x = objectData.TileSizeX;
        tileSize.y = objectData.TileSizeY;

        // This must run after objectData is assigned, because the prefab name is read from it.
        ChangeProducingImage();
    }

    /// <summary>
    /// Clearing each slot to null lets repeated calls, and the null checks in the move and touch
    /// methods, skip layers that were already released.
    /// </summary>
    protected override void FreeObject()
    {
        for (int layer = 0; layer < 2; layer++)
        {
            if (objectFarm[layer] != null)
            {
                GameManager.instance.DestroyGameObject(objectFarmPath[layer], objectFarm[layer]);
                objectFarm[layer] = null;
            }
        }
    }

    public override bool MovingObject(Vector2 position, out Index2 index)
    {
        // The tile is looked up using the footprint width. CheckIndexValid takes the index by ref
        // and may rewrite it before the farm is placed there.
        Tile tileIndex = SceneManager.instance.worldManager.GetTileFromPosition(position, objectData.TileSizeX);
        index = tileIndex.tileIndex;

        SceneManager.instance.worldManager.CheckIndexValid(ref index, tileSize.x, tileSize.y);
        return MovingObject(index);
    }

    /// <summary>
    /// Layer 0 goes to z minus 0.5 and layer 1 to z plus 0.5 around the middle position. For
    /// example, a middle z of 10 gives 9.5 and 10.5, and the cheer-up effect then sits at 10.5
    /// minus 0.6, which is 9.9. The return value is whatever ResetPlaceableMark reports for the
    /// index.
    /// </summary>
    public override bool MovingObject(Index2 index)
    {
        tileIndex = index;

        Vector3 pos = Get3DPosition(GetObjectMiddlePosition(), index);
        pos.z -= 0.5f;
        if (objectFarm[0] != null)
            objectFarm[0].obj.transform.position = pos;
        pos.z++;
        if (objectFarm[1] != null)
            objectFarm[1].obj.transform.position = pos;

        MovingConnectPet();

        if (cheerUpEffect != null)
        {
            pos.z -= 0.6f;
            cheerUpEffect.transform.position = pos;
        }

        pos.z = -800.0f;
        return ResetPlaceableMark(index);
    }

    /// <summary>
    /// Uses the same z offsets as MovingObject at the current tileIndex, but moves only the two
    /// farm objects and leaves pets, effects and the placeable mark alone.
    /// </summary>
    public override void PositoinZPull(bool isPullObject)
    {
        isPull = isPullObject;

        Vector3 pos = Get3DPosition(GetObjectMiddlePosition(), tileIndex);
        pos.z -= 0.5f;
        if (objectFarm[0] != null)
            objectFarm[0].obj.transform.position = pos;
        pos.z++;
        if (objectFarm[1] != null)
            objectFarm[1].obj.transform.position = pos;
    }

    /// <summary>
    /// The path is "Object/" plus the farm prefab plus a digit: 0 for EMPTY, 1 for SEED and 2 for
    /// GROW. RIPEN adds 3 and FRUIT adds 4, but those two use the crop's FarmPrefab instead of the
    /// farm prefab. For example, a farm prefab "Farm" in SEED loads "Object/Farm1" and
    /// "Object/Farm1_".
    /// </summary>
    public override void ChangeProducingImage()
    {
        // The old pair is released first, so switching stage never leaves the previous visuals in
        // the scene.
        FreeObject();
        // This runs before the switch reads produceStatus, so any status it changes decides which
        // image is loaded.
        ChekcInvalidProduction();

        string filename = "Object/";
        switch (produceStatus)
        {
            case PRODUCE_STATUS.EMPTY:
                {
                    filename = filename + objectData.Prefab + "0";
                    break;
                }
            case PRODUCE_STATUS.SEED:
                {
                    filename = filename + objectData.Prefab + "1";
                    break;
                }
            case PRODUCE_STATUS.GROW:
                {
                    filename = filename + objectData.Prefab + "2";
                    break;
                }
            case PRODUCE_STATUS.RIPEN:
                {
                    DEPLOY_INFO deployInfo = MyPlayerInfo.GetDeploy(sequentialNo);
                    // With no deploy record, or a productKey of "0", there is no crop to draw. The
                    // method returns with both slots already emptied by FreeObject.
                    if (deployInfo == null || deployInfo.productKey.Equals("0"))
                        return;
                    
                    filename = filename + DB.instance.GetT_Production(deployInfo.productKey).FarmPrefab + "3";
                    break;
                }
            case PRODUCE_STATUS.FRUIT:
                {
                    DEPLOY_INFO deployInfo = MyPlayerInfo.GetDeploy(sequentialNo);
                    if (deployInfo == null || deployInfo.productKey.Equals("0"))
                        return;

                    filename = filename + DB.instance.GetT_Production(deployInfo.productKey).FarmPrefab + "4";
                    break;
                }
            case PRODUCE_STATUS.ROT:
                {
                    if (BuildVersion.ISVERSION(256))
                    {
                        Debug.Log("ALRARO:KDG Object/Crop_Farm_Rot_Prefab   ");
                    }
                    filename = "Object/Crop_Farm_Rot_Prefab";

                    break;
                }
            default:
                break;
        }


        objectFarm[0] = GameManager.instance.GetGameObject(filename);
        objectFarmPath[0] = filename;

        objectFarm[1] = GameManager.instance.GetGameObject(filename + "_");
        objectFarmPath[1] = filename + "_";

        // If either load fails, the method stops before adding colliders, parenting and placement.
        // A slot that did load is still recorded, so FreeObject can release it.
        if (objectFarm[0] == null || objectFarm[1] == null)
            return;

        AddTileCollider(objectFarm[0].obj.transform);
        AddTileCollider(objectFarm[1].obj.transform);

        SetObjectParent(objectFarm[0].obj.transform, (OBJECT_LAYER)objectData.Layer);
        SetObjectParent(objectFarm[1].obj.transform, (OBJECT_LAYER)objectData.Layer);

        // Places the new pair at the current tileIndex, which also refreshes pets, the cheer-up
        // effect and the placeable mark.
        MovingObject(tileIndex);
    }

    /// <summary>
    /// Pets use the footprint middle without the per-layer z offset.
    /// </summary>
    public override Vector3 GetPetPlacePosition()
    {
        return Get3DPosition(GetObjectMiddlePosition(), tileIndex);
    }

    /// <summary>
    /// A value of -1 in originalTransparent marks the farm as not faded. Fading saves layer 0's
    /// alpha and sets both layers to 0.5; restoring writes the saved alpha back and resets the
    /// marker. A repeated call in the same direction changes nothing. Both layers take layer 0's
    /// color.
    /// </summary>
    public override void SetTransparent(bool isTransparent)
    {
        if (isTransparent)
        {
            if (originalTransparent == -1.0f)
            {
                Color color = objectFarm[0].obj.renderer.material.color;
                originalTransparent = color.a;

                color.a = 0.5f;
                objectFarm[0].obj.renderer.material.color = color;
                objectFarm[1].obj.renderer.material.color = color;
            }
        }
        else
        {
            if (originalTransparent != -1.0f)
            {
                Color color = objectFarm[0].obj.renderer.material.color;
                color.a = originalTransparent;

                objectFarm[0].obj.renderer.material.color = color;
                objectFarm[1].obj.renderer.material.color = color;

                originalTransparent = -1.0f;
            }
        }
    }

    /// <summary>
    /// Layer 0 stands for the whole farm wherever a single model is needed.
    /// </summary>
    public override GameObject GetObjectModel()
    {
        return objectFarm[0].obj;
    }

    public override void SetMaterialModulation(ModulationColor modulation)
    {
        // Returns early when this modulation is already applied, which avoids walking both child
        // hierarchies again.
        if (modulationColor == modulation)
            return;

        SetMaterialModulationRecursively(objectFarm[0].obj.transform, modulation);
        SetMaterialModulationRecursively(objectFarm[1].obj.transform, modulation);
        modulationColor = modulation;
    }

    /// <summary>
    /// Each layer plays its own TileCollider animation; a layer that is not loaded, or has no
    /// TileCollider, is skipped.
    /// </summary>
    protected override void TouchAnimation()
    {
        if (objectFarm[0] != null)
        {
            TileCollider column1Collider = objectFarm[0].obj.GetComponent("TileCollider") as TileCollider;
            if (column1Collider)
            {
                column1Collider.TouchAnimation();
            }
        }

        if (objectFarm[1] != null)
        {
            TileCollider column2Collider = objectFarm[1].obj.GetComponent("TileCollider") as TileCollider;
            if (column2Collider)
            {
                column2Collider.TouchAnimation();
            }
        }
    }
}
