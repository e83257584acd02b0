/*
 * Sits on tile objects and on the world ground. On a tile object it plays a stepped scale pulse
 * and swaps the UCC texture. For ground taps, PressTile records where a press began and
 * ReleaseTile treats a short move as a click that selects or opens a sector. In design mode,
 * PickObject puts a movable object into moving mode.
 */
using UnityEngine;

public class TileCollider : MonoBehaviour
{
    /// <summary>
    /// This is the tile object this collider belongs to, read by ChangeUcc, PickObject and
    /// PressureBuilding.
    /// </summary>
    public TileObject tileObject;

    GameObject designRange = null;
    /// <summary>
    /// Tracks the current step of the touch pulse, from 0 to 7.
    /// </summary>
    int touchStep = 0;
    Vector2 clickDownPosition;
    Vector2 currentPosition;
    /// <summary>
    /// This is the largest world distance between press and release that still counts as a click; a
    /// larger move counts as a drag.
    /// </summary>
    const float fDistanceMax = 0.01f;

    /// <summary>
    /// Restarts from step 0 even when a pulse is already running.
    /// </summary>
    public void TouchAnimation()
    {
        touchStep = 0;
        TouchAnimationStep();
    }

    /// <summary>
    /// Each call tweens the object to one step's scale and has iTween call this method again when
    /// the tween finishes. Steps 1, 3 and 5 use TOUCH_SCALE_1 to TOUCH_SCALE_3, while steps 0, 2, 4
    /// and 6 return to scale 1. That makes three pulses, and the chain ends when it reaches step 7.
    /// </summary>
    public void TouchAnimationStep()
    {
        Vector3 scaleVec3;
        float fScale = 1.0f;

        switch (touchStep)
        {
            case 0:
                {
                    break;
                }
            case 1:
                {
                    fScale = DataEnum.GetFloat(T_GAMEFLOATDATA.TOUCH_SCALE_1);
                    break;
                }
            case 2:
                {
                    break;
                }
            case 3:
                {
                    fScale = DataEnum.GetFloat(T_GAMEFLOATDATA.TOUCH_SCALE_2); 
                    break;
                }
            case 4:
                {
                    break;
                }
            case 5:
                {
                    fScale = DataEnum.GetFloat(T_GAMEFLOATDATA.TOUCH_SCALE_3);
                    break;
                }
            case 6:
                {
                    break;
                }
            case 7:
                {
                    return;
                }
            default:
                {
                    return;
                }
        }

        scaleVec3 = Variable.GetVector3(fScale, fScale, fScale);

        // The step advances before the tween starts, so the completion callback handles the next
        // step.
        touchStep++;
        iTween.ScaleTo(this.gameObject, iTween.Hash("scale", scaleVec3, "time", DataEnum.GetFloat(T_GAMEFLOATDATA.TOUCH_SCALE_TIME), "onComplete", "TouchAnimationStep", "onCompleteTarget", this.gameObject, "easetype", iTween.EaseType.linear));
    }

    //UCC 변경
    public void ChangeUcc()
    {
        // When the player has UCC for this object, a coroutine loads it into the UCC_img child's
        // material; otherwise the shared uccMaterial is put back. Without that child, nothing
        // changes.
        if(MyPlayerInfo.IsHaveUCC(tileObject.sequentialNo))
        {
            Transform retTransform = this.transform.FindChild("UCC_img");
            if (retTransform == null)
            {

                if (BuildVersion.ISVERSION(256))
                {
                    Debug.Log("ALRARO:KDG " + Time.frameCount + " Error " + StackTraceUtility.ExtractStackTrace());
                }
                return;
            }

            StartCoroutine(AssetBundleManager.instance.ChangeTexture(retTransform.gameObject.renderer.material, tileObject.sequentialNo));
        }
        else
        {   
            Transform retTransform = this.transform.FindChild("UCC_img");
            if (retTransform == null)
                return;
            retTransform.gameObject.renderer.material = WorldUIScript.instance.uccMaterial;     
        }
    }

    //건물 누르고 짐 선택하기
    private void PickObject(GameObject tileObject)
    {
        // Tutorial objects and the friend scene ignore picks.
        if(MainUIScript_NGUI.instance.IsTutorialTileObject(tileObject))
            return;

        if (SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE)
            return;

        //타일오브젝트인지 확인
        if (false == SceneManager.instance.worldManager.isDesignMode)
        {
            if (tileObject.CompareTag("Tile Object"))
            {
                TileCollider tile = (TileCollider)tileObject.GetComponent("TileCollider");

                //건물, 라인과 연계된 농장만 짐 또는 커피잔 아이콘을 보여줌
                if (tile.tileObject.objectData.WorldObjectType >= 3 && tile.tileObject.IsOpenSector() && !tile.tileObject.CheerUpCheck())
                {
                    // Only objects with WorldObjectType 3 or higher, in an opened sector and not
                    // already cheered, get the pick icon; anything else does nothing.
                    WorldUIScript.instance.PickObject(tileObject);
                    return;
                }
            }
        }
        else
        {   
            // In design mode the moving buffer is saved first. The shared design range is then
            // placed under the same parent at this object's local x and y, at z -500.
            SceneManager.instance.worldManager.SaveObjectMovingBuffer();
            GameObject designTileObject = tileObject;
            if (designTileObject != null && designTileObject.CompareTag("Tile Object"))
            {
                //이전에 만들어 놓은 디자인 오브젝트 선택
                if (UIManagerScript.instance.DesignRangeObj == null)
                {
                    // The range prefab is created once and then reused from UIManagerScript.
                    UIManagerScript.instance.DesignRangeObj = GameManager.instance.LoadPrefap("GUI/Design Range");
                }
                
                this.designRange = UIManagerScript.instance.DesignRangeObj;
                designRange.SetActive(true);
                designRange.transform.parent = this.gameObject.transform.parent;
                designRange.transform.position = Variable.GetVector3(this.gameObject.transform.localPosition.x, this.gameObject.transform.localPosition.y, -500.0f);

                //while moving
                this.gameObject.GetComponent<UIDragCamera>().enabled = false;

                TileCollider tile = (TileCollider)designTileObject.GetComponent("TileCollider");
                // Only objects that are not flagged NoMoving and sit in an opened sector enter
                // moving mode. Their starting index and rotation are recorded before the move
                // begins.
                if (tile.tileObject.objectData.NoMoving == TrueFalse.FALSE && tile.tileObject.IsOpenSector())
                {
                    tile.tileObject.PlayTouchAnimation();

                    SceneManager.instance.worldManager.ObjectMovingMode = tile.tileObject;
                    SceneManager.instance.worldManager.ObjectMovingMode.MoveStartLinkCut();
                    SceneManager.instance.worldManager.ObjectMovingModeStartIndex = SceneManager.instance.worldManager.ObjectMovingMode.tileIndex;
                    SceneManager.instance.worldManager.ObjectMovingModeStartRotate = SceneManager.instance.worldManager.ObjectMovingMode.isRotate;

                    Vector2 vec2 = SceneManager.instance.worldManager.ObjectMovingMode.GetObjectMiddlePosition();
                    // The selection circle is shifted in y by PLACE_CIRCLE_DOWN_VALUE from the
                    // object's middle.
                    vec2.y += DataEnum.GetFloat(T_GAMEFLOATDATA.PLACE_CIRCLE_DOWN_VALUE);
                    MainUIScript_NGUI.instance.Design_SelectObject(vec2, designRange.GetComponent<UIPanel>());

                    return;
                }
            }
            // A non-tile pick, or an immovable object, clears the design selection.
            MainUIScript_NGUI.instance.Design_SelectEmpty();
        }
    }

    //지형 타일 눌렀을때 섹터 열기
    void ClickTile()
    {
        // Finds the single tile under the pointer and the base tile (sector) that contains it.
        Index2 tileIndex = SceneManager.instance.worldManager.GetTileIndexFromPosition(InputManager.instance.GetCurrentMouseWorldPosition(), 1);
        Index2 baseIndex = SceneManager.instance.worldManager.arrayTile[tileIndex.x, tileIndex.y].GetBaseTileIndex();

        if (SceneManager.instance.worldManager.selectBaseTile != null)//선택된 타일이 있을때
        {
            // Clicking the already selected sector a second time opens the sector pick UI.
            if(SceneManager.instance.worldManager.selectBaseTile == SceneManager.instance.worldManager.arrayBaseTile[baseIndex.x, baseIndex.y])
            {//한번 누른 타일을 다시 클릭
                WorldUIScript.instance.PickSector(SceneManager.instance.worldManager.selectBaseTile.sectorData.KeyIndex, SceneManager.instance.worldManager.selectBaseTile.IsAdjoinBaseTileOpened());

                return;
            }
            else
            {//이전에 누른 타일 말고 다른 타일을 클릭
                // A different sector is clicked, so the old fog is reset before a new selection
                // may be made.
                SceneManager.instance.worldManager.selectBaseTile.ResetOpenFog();
                SceneManager.instance.worldManager.selectBaseTile = null;
            }
        }

        // Only unopened tiles become selected, shown with blue fog; clicking an opened tile leaves
        // nothing selected.
        if (false == SceneManager.instance.worldManager.IsOpenedIndex(tileIndex.x, tileIndex.y))
        {
            SceneManager.instance.worldManager.selectBaseTile = SceneManager.instance.worldManager.arrayBaseTile[baseIndex.x, baseIndex.y];
            SceneManager.instance.worldManager.selectBaseTile.SetFogState(BASE_TILE_FOG_STATE.BLUE);
        }
    }   

    /// <summary>
    /// Compares against the position stored by PressTile, so a press must come before its release.
    /// </summary>
    void ReleaseTile(GameObject pGO)
    {
        if (TUTORIAL_TABLE.IsTutorialMode())
            return;
        
        if(!SceneManager.instance.worldManager.isDesignMode && pGO.CompareTag("World Bottom"))
        {
            currentPosition = InputManager.instance.GetCurrentMouseWorldPosition();
            if (Vector2.Distance(clickDownPosition, currentPosition) > fDistanceMax)
            {
                if (SceneManager.instance.worldManager.selectBaseTile != null)
                {
                    SceneManager.instance.worldManager.selectBaseTile.ResetOpenFog();
                    SceneManager.instance.worldManager.selectBaseTile = null;
                }                    
            }
            else
            {
                ClickTile();
            }
        }
    }

    void PressTile(GameObject pGO)
    {
        if (TUTORIAL_TABLE.IsTutorialMode())
            return;

        if (!SceneManager.instance.worldManager.isDesignMode && pGO.CompareTag("World Bottom"))
        {
            clickDownPosition = InputManager.instance.GetCurrentMouseWorldPosition();
        }
    }

    /// <summary>
    /// Plays the owner's touch animation when an owner is set.
    /// </summary>
    void PressureBuilding()
    {
        if (tileObject != null)
        {
            tileObject.PlayTouchAnimation();
        }
    }
}
