/*
 * Drives the world-space UI over the farm map: reward icons that drop, bounce and fly to the HUD,
 * status bubbles above tile objects, short progress bars and floating numbers. It also handles
 * taps, turning a picked tile into a panel, popup or queued command. ProductComplete and
 * AdventureComplete credit rewards and spawn DropInfo entries on pooled sprites; Update animates
 * these until the HUD label is bumped and the sprite goes back to the pool. Bubbles carry a
 * BubbleIconInfo so they can be repositioned, removed or routed back into PickObject. Tap handlers
 * and popup callbacks share the selected tile through MainUIScript_NGUI.instance.SelectSeq.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ObveRel;

/// <summary>
/// Reached from other code through the static instance property, which caches the object
/// FindObjectOfType returns.
/// </summary>
public class WorldUIScript : MonoBehaviour
{
    /// <summary>
    /// Kind of reward a DropInfo carries. It picks the sprite in AddDropIcon, the HUD target in the
    /// move phase and the label updated on arrival. WT_ITEMGROUP_BOX is the one kind that never
    /// bounces or flies.
    /// </summary>
    public enum WORLDUI_TYPE
    {
        WT_ITEM          = 1,
        WT_EXP           = 2,
        WT_GAMEMONEY     = 3,
        WT_LOVELY        = 4,
        WT_RAID          = 5,
        WT_ITEMGROUP_BOX = 6,
        WT_ITEMGROUP     = 7,
    }

    /// <summary>
    /// Animation phase of a DropInfo, advanced in this order. WM_DROP lasts until the icon lands,
    /// WM_BOUNCE until its angle reaches bounceMaxAngle, and WM_MOVE until it reaches the HUD
    /// target.
    /// </summary>
    public enum WORLDUI_MOVE
    {
        WM_DROP = 0,
        WM_BOUNCE,
        WM_MOVE,
    }

    public enum ICON_TYPE {
        ITEM = 0,
        PET,
        PET_LOOK,
    };

    /// <summary>
    /// Number of sprites created in Start, and again each time AddDropIcon finds every pooled
    /// sprite active. The pool grows by this many each time and is never shrunk here.
    /// </summary>
    public const int DROP_ICON_POOL_SIZE = 10;

    /// <summary>
    /// Base z used when projecting a tile's anchor point to the screen for bubbles and progress
    /// bars. ShowNumber also reuses it as the upward travel of a number popup in local units.
    /// </summary>
    public const float WORLD_UI_Z = 20f;
    /// <summary>
    /// Share of the tile's own z added to WORLD_UI_Z before projection. For example, a tile at z 40
    /// projects from z 20 + 40 × 0.005 = 20.2.
    /// </summary>
    public const float WORLD_UI_Z_OFFSET = 0.005f;
    /// <summary>
    /// Added to the collider height when placing the anchor. A transform at y 2 with collider
    /// height 0.8 anchors at y 2 + 0.8 − 0.05 = 2.75.
    /// </summary>
    public const float WORLD_UI_Y_OFFSET = -0.05f;

    /// <summary>
    /// Cache behind instance. It is filled on first successful lookup and is not cleared in this
    /// class.
    /// </summary>
    private static WorldUIScript s_instance = null;

    public static WorldUIScript instance {
        get {
            if (null == s_instance) {
                // The lookup runs only while the cache is empty, so a missing object is searched
                // for again on every access until one exists.
                s_instance = FindObjectOfType(typeof(WorldUIScript)) as WorldUIScript;
                if (null == s_instance && BuildVersion.ISVERSION(256))
                    Debug.Log("Fail to get WorldUIScript Instance");
            }

            return s_instance;
        }
    }

    //드랍 아이템 오프젝트
    public class DropInfo
    {
        /// <summary>
        /// Pooled sprite this entry animates, set by AddDropIcon. Deactivating it when the entry
        /// finishes is what marks it free for the next icon.
        /// </summary>
        public GameObject obj;
        /// <summary>
        /// Start of the path. AddDropIcon overwrites the caller's position with the spawned
        /// sprite's position, which already includes the start offsets and the fixed z.
        /// </summary>
        public Vector3 begin;
        /// <summary>
        /// Landing point in the drop phase. In the move phase it is recomputed every frame from the
        /// HUD target's current position.
        /// </summary>
        public Vector3 dest;
        /// <summary>
        /// Point along the path without the arc offset. The sprite is drawn at this point plus a
        /// perpendicular or upward offset.
        /// </summary>
        public Vector3 temp;
        public WorldUIScript.WORLDUI_MOVE move;
        public WorldUIScript.WORLDUI_TYPE type;
        public object data;
        /// <summary>
        /// Bounce progress in degrees, starting at 0 and compared against bounceMaxAngle to end the
        /// bounce.
        /// </summary>
        public float angle;
        /// <summary>
        /// True sends the icon to the right (dest x plus dropEndWidth, bounce drift to the right);
        /// false sends it left. AddDropIcon alternates it from icon to icon.
        /// </summary>
        public bool dir;
        /// <summary>
        /// One-shot guard so each phase change runs once. It is cleared when the drop lands or the
        /// bounce ends, and set again when the next phase begins.
        /// </summary>
        public bool check = true;
    }

    /// <summary>
    /// Payload stored in a bubble's or progress bar's Object_Data component. It is cast back
    /// wherever a bubble has to be matched to its tile.
    /// </summary>
    private struct BubbleIconInfo
    {
        /// <summary>
        /// Tile transform the element follows. It may be null when GetTileObjectTransform finds no
        /// tile; the null-checked paths then leave the element where it is.
        /// </summary>
        public Transform trans;
        /// <summary>
        /// Tile sequence number. RemoveWorldIcon, GetWorldIcon, SetAlphaProStatusIcon and
        /// WorldIconRelease match elements to tiles by it.
        /// </summary>
        public int seqno;
        /// <summary>
        /// Time.time when a progress bar was created. UpdateProgressBar measures the fill from this
        /// moment.
        /// </summary>
        public float time;
        /// <summary>
        /// Produce status of the tile captured when the element was built.
        /// </summary>
        public PRODUCE_STATUS state;
    }

    /// <summary>
    /// Number popup prefab for ShowNumber. It must hold a TweenAlpha component and the child
    /// objects ShowNumber looks up by name.
    /// </summary>
    public GameObject numberPref;
    public Material itemIconMaterial;
    public Material objectIconMaterial;
    public Material petIconMaterial;
    public Material petLookIconMaterial;
    public Material uccMaterial;
    /// <summary>
    /// Bubble prefab. Each copy is expected to carry Object_Data, UIButtonMessage, UIDragCamera and
    /// an 'Item Icon' child sprite, since the bubble builders fetch all of them.
    /// </summary>
    public UIButton bubbleIconPref;
    public UISlider energeBarPref;
    /// <summary>
    /// Progress bar prefab. It needs Object_Data and the 'control', 'Per' and 'State' children that
    /// AddProgressBar and UpdateProgressBar read.
    /// </summary>
    public UISlider proBarPref;
    public UIButton pictureIconPref;

    /// <summary>
    /// Camera used to project tiles to the screen. Update reacquires it from Camera.main every
    /// frame while it is null.
    /// </summary>
    public Camera mainCamera;
    /// <summary>
    /// Camera orthographic size and position seen at the last bubble reposition. UpdateWorldIconPos
    /// redoes the projection only when either value differs from these.
    /// </summary>
    public float mainCameraPreSize;
    public Vector3 mainCameraPrePos = Variable.GetVector3();

    /// <summary>
    /// Sprites shared by all drop icons. An inactive sprite is free; an active one belongs to an
    /// entry in dropItem or to an item group box waiting in ItemGroupWait.
    /// </summary>
    private List<GameObject> dropIconPool = new List<GameObject>();
    /// <summary>
    /// Pending entries that Update starts one at a time, in insertion order, at least 0.5 s apart.
    /// </summary>
    private List<DropInfo> dropQueue = new List<DropInfo>();
    /// <summary>
    /// Entries currently animating. UpdateDropIconPos walks this list every frame and removes
    /// entries when they finish.
    /// </summary>
    private List<DropInfo> dropItem = new List<DropInfo>();
    /// <summary>
    /// Live status bubbles. RemoveWorldIcon clears a tile's entry before each rebuild, so most tile
    /// types keep at most one bubble here.
    /// </summary>
    private List<UIButton> arrBubbleIcon = new List<UIButton>();
    /// <summary>
    /// Live progress bars. UpdateProgressBar destroys each one once it is full.
    /// </summary>
    private List<UISlider> progressBar = new List<UISlider>();
    /// <summary>
    /// Time.time at which the last entry left dropQueue.
    /// </summary>
    private float time;
    /// <summary>
    /// Counter whose parity sets drop direction: even sends the next icon left, odd sends it right.
    /// </summary>
    private int dir;
    /// <summary>
    /// Whether bubbles and bars are visible. Elements created while it is false start inactive.
    /// </summary>
    private bool showIcon = true;

    private float dropIconScale = 1f;
    /// <summary>
    /// Offsets added to the origin's y and x when a drop sprite is spawned in AddDropIcon.
    /// </summary>
    private float dropStartHeight = 0.06f;
    private float dropStartWidth = 0.0f;
    /// <summary>
    /// Landing offset from the spawn point. dropEndHeight is added to y, and dropEndWidth is added
    /// to or subtracted from x depending on direction.
    /// </summary>
    private float dropEndHeight = -0.07f;
    private float dropEndWidth = 0.3f;
    /// <summary>
    /// Multiplier on Time.deltaTime giving the Slerp factor of the drop phase.
    /// </summary>
    private float dropVelocity = 6f;
    /// <summary>
    /// Peak sideways arc of the drop. It applies at the start and shrinks to 0 at landing.
    /// </summary>
    private float dropHeight = 0.1f;
    /// <summary>
    /// Bounce tuning: horizontal drift per second, angle growth in degrees per second, their
    /// accelerations, hop height, end angle and a damping divisor.
    /// </summary>
    private float bounceVelocityX = 0.2f;
    private float bounceVelocityY = 500f;
    private float bounceAccX = 0.001f;
    private float bounceAccY = 0.001f;
    private float bounceHeight = 0.05f;
    private float bounceMaxAngle = 360f;
    private float bounceSlowDown = 1f;
    /// <summary>
    /// Move-phase speed in world units per second, and the peak arc height of the flight to the
    /// HUD.
    /// </summary>
    private float moveVelocity = 3f;
    private float moveHeight = 0.3f;

    /// <summary>
    /// Delay RotClearCor and FarmSeedCor wait before acting. It is also the duration
    /// AddProgressBar(TileObject) passes on.
    /// </summary>
    public float gageBarTime = 2f;
    /// <summary>
    /// Delay HarvestCor waits before completing a tile.
    /// </summary>
    public float scarecrowGageBarTime = 0.1f;

    /// <summary>
    /// Atlases searched by SetIcon_NGUI in declaration order; the first one that holds the sprite
    /// name is used.
    /// </summary>
    public UIAtlas NGUI_ItemIcon;
    public UIAtlas NGUI_ObjectIcon;
    public UIAtlas NGUI_PetIcon;
    public UIAtlas NGUI_PetLookIcon;
    public UIAtlas NGUI_GUI;
    public UIAtlas NGUI_GUI2;

    void Start()
    {
        // Moves this object's parent under the parent of the WorldPanel object and resets its
        // scale. Drop sprites and number popups are created under that parent.
        transform.parent.parent = GameObject.Find("WorldPanel").transform.parent;
        transform.parent.localScale = Vector3.one;

        // Camera.main may be null at this point; Update keeps retrying until a camera exists.
        mainCamera = Camera.main;

        // Overwrites the tuning fields with values from the game float table. The initializers
        // above therefore hold only until Start runs.
        dropIconScale = DataEnum.GetFloat(T_GAMEFLOATDATA.DROPICONSCALE);
        dropStartHeight = DataEnum.GetFloat(T_GAMEFLOATDATA.DROPSTARTHEIGHT);
        dropStartWidth = DataEnum.GetFloat(T_GAMEFLOATDATA.DROPSTARTWIDTH);
        dropEndHeight = DataEnum.GetFloat(T_GAMEFLOATDATA.DROPENDHEIGHT);
        dropEndWidth = DataEnum.GetFloat(T_GAMEFLOATDATA.DROPENDWIDTH);
        dropVelocity = DataEnum.GetFloat(T_GAMEFLOATDATA.DROPVELOCITY);
        dropHeight = DataEnum.GetFloat(T_GAMEFLOATDATA.DROPHEIGHT);

        bounceVelocityX = DataEnum.GetFloat(T_GAMEFLOATDATA.BOUNCEVELOCITYX);
        bounceVelocityY = DataEnum.GetFloat(T_GAMEFLOATDATA.BOUNCEVELOCITYY);
        bounceAccX = DataEnum.GetFloat(T_GAMEFLOATDATA.BOUNCEACCX);
        bounceAccY = DataEnum.GetFloat(T_GAMEFLOATDATA.BOUNCEACCY);
        bounceHeight = DataEnum.GetFloat(T_GAMEFLOATDATA.BOUNCEHEIGHT);
        bounceMaxAngle = DataEnum.GetFloat(T_GAMEFLOATDATA.BOUNCEMAXANGLE);
        bounceSlowDown = DataEnum.GetFloat(T_GAMEFLOATDATA.BOUNCESLOWDOWN);

        moveVelocity = DataEnum.GetFloat(T_GAMEFLOATDATA.MOVEVELOCITY);
        moveHeight = DataEnum.GetFloat(T_GAMEFLOATDATA.MOVEHEIGHT);

        gageBarTime = DataEnum.GetFloat(T_GAMEFLOATDATA.GAGEBARTIME);
        scarecrowGageBarTime = DataEnum.GetFloat(T_GAMEFLOATDATA.SCARECROWGAGEBARTIME);

        // Pre-creates the first pool batch. Each sprite gets a depth equal to its index, the WORLD
        // GUI layer, and starts inactive so AddDropIcon treats it as free.
        for (int i = 0; i < DROP_ICON_POOL_SIZE; i++) {
            GameObject newGo = new GameObject();
            newGo.transform.parent = transform.parent;
            newGo.AddComponent<UISprite>();
            newGo.GetComponent<UIWidget>().depth = i;
            newGo.layer = LayerMask.NameToLayer("WORLD GUI");
            newGo.gameObject.SetActive(false);
            dropIconPool.Add(newGo);
        }
    }

    void Update()
    {
        if (mainCamera == null) {
            mainCamera = Camera.main;
        }

        // Per-frame order: bubbles follow the camera, bars fill, drop icons animate, then at most
        // one queued drop is started.
        UpdateWorldIconPos();
        UpdateProgressBar();
        UpdateDropIconPos();

        // Throttle: an entry leaves the queue only once 0.5 s have passed since the previous one.
        // For example, five queued entries take about 2 s to all appear, each with its own drop
        // sound.
        if (dropQueue.Count > 0 && Time.time - time > 0.5f) {
            DropInfo info = dropQueue[0];
            AddDropIcon(info);
            dropQueue.RemoveAt(0);

            time = Time.time;
            GameManager.instance.PlayEffectSound("SE_Item_Drop");
        }
    }

    /// <summary>
    /// 오브젝트 생산 완료
    /// </summary>
    /// <param name="tileObject">생산이 끝난 오브젝트</param>
    public void ProductComplete(TileObject tileObject)
    {
        // The deploy record supplies productKey, which selects the production row, and seqno,
        // which finds the tile transform used as the drop origin.
        DEPLOY_INFO deployInfo = tileObject.GetDEPLOY_INFO();

        if (BuildVersion.ISVERSION(256))
            Debug.Log("ALRARO:QRT ProductComplete = SeqNo(" + deployInfo.seqno.ToString() + ")");

        // _t is null for an unknown key, and both reward branches require a non-null row.
        T_Production _t = DB.instance.GetT_Production(deployInfo.productKey);

        // When this is null, every drop icon below is skipped, but the rewards are still credited.
        Transform tileObjectTrans = SceneManager.instance.worldManager.GetTileObjectTransform(deployInfo.seqno);

        // First branch: the object's WorldObjectType equals the TIMER_IMMEDIATE calc value. It
        // credits only game money, never items or exp, and restarts production at once.
        if (_t != null && tileObject.objectData.WorldObjectType == (int)DEPLOY_CALC_TYPE.TIMER_IMMEDIATE) {	//항상 즉시 수확할 수 있는 가등류 오브젝트는 수확 강제 수행
            if (_t.ProGameMoney > 0) {
                if (tileObjectTrans != null) {
                    // The drop icon carries the table amount, while the amount credited below
                    // includes the bonus multiplier.
                    AddDropQueue(WORLDUI_TYPE.WT_GAMEMONEY, _t.ProGameMoney, tileObjectTrans.position);
                }

                // The credit is the table amount times bonusGameMoney, truncated to int. For
                // example, 99 money with a bonus of 1.1 credits 108.
                MyPlayerInfo.UpdateMoney((int)MONEY_TYPE.GAMEMONEY, (int)(_t.ProGameMoney * MyPlayerInfo.buff.bonusGameMoney));
            }

            // Harvest clears the ripe state first; issue_DT is then reset to now before
            // SetProduction starts the next cycle.
            tileObject.Harvest();

            deployInfo.issue_DT = TSUtil.NowUnixTime();

            tileObject.SetProduction();
        } else if (_t != null && MyPlayerInfo.AddInventoryItem(INVENTORY_CATEGORY.ITEM, _t.ProItem.linkT_Item, _t.ProCount)) {
            if (tileObjectTrans != null) {
                GameManager.instance.LoadPrefap("Effect/Harvest_EFT_Prefab",
                    Variable.GetVector3(tileObjectTrans.position.x, tileObjectTrans.position.y, tileObjectTrans.position.z), Quaternion.identity);
            }

            if (_t.ProGameMoney > 0) {
                if (tileObjectTrans != null) {
                    AddDropQueue(WORLDUI_TYPE.WT_GAMEMONEY, _t.ProGameMoney, tileObjectTrans.position);
                }

                MyPlayerInfo.UpdateMoney((int)MONEY_TYPE.GAMEMONEY, (int)(_t.ProGameMoney * MyPlayerInfo.buff.bonusGameMoney));
            }

            if (_t.Exp > 0) {
                // Exp also shows a floating number with the exp icon (pointType 3) at the object's
                // middle, besides its drop icon.
                instance.ShowNumber(tileObject.GetObjectMiddlePosition(), _t.Exp, 3);
                
                if (tileObjectTrans != null) {
                    AddDropQueue(WORLDUI_TYPE.WT_EXP, _t.Exp, tileObjectTrans.position);
                }

                MyPlayerInfo.AddEXP(_t.Exp);
            }

            // One item icon is spawned per unit produced, so ProCount 3 spawns three icons. The
            // bonus unit from a pet below gets no icon of its own.
            for (int i = 0; i < _t.ProCount; i++) {
                if (tileObjectTrans != null) {
                    AddDropQueue(WORLDUI_TYPE.WT_ITEM, _t.ProItem.linkT_Item, tileObjectTrans.position);
                }
            }

            // A last pet on the tile gives a bonus chance. Random.Range(0, 100) returns 0–99, and
            // per <= chance adds one unit, so a chance of 30 succeeds on 31 of 100 values.
            if (tileObject.lastPetData != null) {
                int chance = tileObject.lastPetData.Job_BonusChance;
                int per = UnityEngine.Random.Range(0, 100);

                if (per > chance) {
                    MyPlayerInfo.UpdateInventoryItemCnt((int)INVENTORY_CATEGORY.ITEM, _t.ProItem.linkT_Item, _t.ProCount);
                } else {
                    MyPlayerInfo.UpdateInventoryItemCnt((int)INVENTORY_CATEGORY.ITEM, _t.ProItem.linkT_Item, _t.ProCount + 1);
                }
            } else {
                MyPlayerInfo.UpdateInventoryItemCnt((int)INVENTORY_CATEGORY.ITEM, _t.ProItem.linkT_Item, _t.ProCount);
            }

            // After Harvest, only PRODUCTION, PRODUCTION3 and the TIMER_IMMEDIATE value restart
            // production here. Any other type, such as FARM, is left for the player to start
            // again.
            tileObject.Harvest();

            if (tileObject.objectData.WorldObjectType == (int)WORLD_OBJECT_TYPE.PRODUCTION ||
                tileObject.objectData.WorldObjectType == (int)WORLD_OBJECT_TYPE.PRODUCTION3 ||
                tileObject.objectData.WorldObjectType == (int)DEPLOY_CALC_TYPE.TIMER_IMMEDIATE) {
                deployInfo.issue_DT = TSUtil.NowUnixTime();

                tileObject.SetProduction();
            }
        } else {
            // Inventory full: a popup for the product item's inventory category (0 or 1) is shown.
            // A bubble is then built for the tile's current status so the tile still shows its
            // state.
            if (BuildVersion.ISVERSION(256))
                Debug.Log("INVEN === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

            if (_t.ProItem.linkT_Item.InvenCategory == 0)
                PopupManager.instance.ShowPopup(POPUP.INVEN_SHORT0);
            else if (_t.ProItem.linkT_Item.InvenCategory == 1)
                PopupManager.instance.ShowPopup(POPUP.INVEN_SHORT1);
            ChangeProductStatus(tileObject);
        }
    }

    /// <summary>
    /// 메인 탐험 완료
    /// </summary>
    /// <param name="tileObject">탐험이 끝난 오브젝트</param>
    public void AdventureComplete(TileObject tileObject)
    {
        // The deploy record identifies the adventure row through productKey and the tile through
        // seqno.
        DEPLOY_INFO deployInfo = tileObject.GetDEPLOY_INFO();

        if (BuildVersion.ISVERSION(256))
            Debug.Log("ALRARO:QRT AdventureComplete = SeqNo(" + deployInfo.seqno.ToString() + ")");

        T_Adventure _t = DB.instance.GetT_Adventure(deployInfo.productKey);

        if (_t != null) {
            // Pass one only checks capacity for item rewards. For slots 1–4 it reads RewardTypeN,
            // RewardKeyN and RewardCountN by reflection, so T_Adventure must expose these as
            // public int fields.
            for (int i = 0; i < 4; i++) {
                string typeName = "RewardType" + (i + 1).ToString();
                System.Reflection.FieldInfo fieldType = _t.GetType().GetField(typeName);
                int typeInt = (int)fieldType.GetValue(_t);

                string keyName = "RewardKey" + (i + 1).ToString();
                System.Reflection.FieldInfo fieldKey = _t.GetType().GetField(keyName);
                int keyInt = (int)fieldKey.GetValue(_t);

                string countName = "RewardCount" + (i + 1).ToString();
                System.Reflection.FieldInfo fieldCount = _t.GetType().GetField(countName);
                int countInt = (int)fieldCount.GetValue(_t);

                // Only type 1 (item) is checked in this pass; the other reward types are not
                // looked at until pass two.
                switch (typeInt) {
                    case 1: //ITEM
                        T_Item tempItem = DB.instance.GetT_Item(keyInt.ToString());
                        if( tempItem != null)
                            if (!MyPlayerInfo.AddInventoryItem(INVENTORY_CATEGORY.ITEM, tempItem, countInt)) {//아이템
                                if (BuildVersion.ISVERSION(256))
                                    Debug.Log("INVEN === " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

                                if (tempItem.InvenCategory == 0)
                                    PopupManager.instance.ShowPopup(POPUP.INVEN_SHORT0);
                                else if (tempItem.InvenCategory == 1)
                                    PopupManager.instance.ShowPopup(POPUP.INVEN_SHORT1);
                                // The early return leaves the deploy record and the pets
                                // untouched, so nothing below runs for this call.
                                return;
                            }
                        break;
                }
            }

            // Resets the tile to empty (productKey '0', issue time 0, EMPTY status). The record is
            // applied to the tile and stored back before the pets are released.
            int petCount = 0;
            deployInfo.productKey = "0";
            deployInfo.issue_DT = 0;
            deployInfo.objstatus = (int)DEPLOY_OBJ_STATUS.EMPTY;
            tileObject.ApplyDEPLOY_INFO(deployInfo);
            tileObject.SetDEPLOY_INFO(deployInfo);

            // Walks the pet dictionary with a raw enumerator for Count steps. Each pet on this
            // adventure tile goes idle, is unlinked from the tile, respawns at a random spot,
            // gains PetExp and is stored back through AddPet.
            Dictionary<int, PET_INFO>.Enumerator petEnum = MyPlayerInfo.pet.GetEnumerator();
            for (int i = 0; i < MyPlayerInfo.pet.Count; i++) {
                petEnum.MoveNext();
                PET_INFO pet = petEnum.Current.Value;

                if (pet.petstatus == (int)DEPLOY_OBJ_STATUS.ADVENTURE_ING && pet.objectno == deployInfo.seqno) {
                    pet.petstatus = (int)PET_STATUS.IDLE;
                    pet.objectno = 0;

                    SceneManager.instance.characterManager.CreateRandomPositionCharacter(pet.seqno, false);

                    pet.AddExp(_t.PetExp);
                    MyPlayerInfo.AddPet(pet);
                    // petCount multiplies every reward below, so three returning pets collect each
                    // slot three times.
                    petCount++;
                }
            }

            //초기화.
            for (int i = 0; i < 3; i++)
                deployInfo.adventurePet[i] = 0;

            // Drop origin for every reward icon of pass two.
            Transform tileObjectTrans = SceneManager.instance.worldManager.GetTileObjectTransform(deployInfo.seqno);

            // Pass two grants each slot's reward, repeated once per returning pet. A slot with
            // type 0 is skipped entirely.
            for (int i = 0; i < 4; i++) {
                string typeName = "RewardType" + (i + 1).ToString();
                System.Reflection.FieldInfo fieldType = _t.GetType().GetField(typeName);
                int typeInt = (int)fieldType.GetValue(_t);

                string keyName = "RewardKey" + (i + 1).ToString();
                System.Reflection.FieldInfo fieldKey = _t.GetType().GetField(keyName);
                int keyInt = (int)fieldKey.GetValue(_t);

                string countName = "RewardCount" + (i + 1).ToString();
                System.Reflection.FieldInfo fieldCount = _t.GetType().GetField(countName);
                int countInt = (int)fieldCount.GetValue(_t);

                if (typeInt != 0) {
                    switch (typeInt) {
                        case 1: //ITEM
                            T_Item tempItem = DB.instance.GetT_Item(keyInt.ToString());
                            if (tempItem != null)
                                for (int j = 0; j < petCount; j++)
                                {
                                    // Slot 4 is a chance reward rolled separately for each pet.
                                    // Random.Range(1, 100) returns 1–99 and succeeds when it is at
                                    // most RewardChance4, so a chance of 50 succeeds on 50 of 99
                                    // values.
                                    if (i == 3)
                                    {
                                        System.Reflection.FieldInfo adventurePercent = _t.GetType().GetField("RewardChance4");
                                        int per = (int)adventurePercent.GetValue(_t);
                                        int getper = UnityEngine.Random.Range(1, 100);
                                        if (getper <= per)
                                        {
                                            AddDropQueue(WORLDUI_TYPE.WT_ITEM, tempItem, tileObjectTrans.position);
                                            MyPlayerInfo.UpdateInventoryItemCnt((int)INVENTORY_CATEGORY.ITEM, tempItem, countInt);
                                        }
                                    }
                                    else
                                    {
                                        AddDropQueue(WORLDUI_TYPE.WT_ITEM, tempItem, tileObjectTrans.position);
                                        MyPlayerInfo.UpdateInventoryItemCnt((int)INVENTORY_CATEGORY.ITEM, tempItem, countInt);
                                    }
                                }

                            break;
                        // Item group rewards spawn a box icon that never flies to the HUD. The
                        // group result is handed to AddItemGroup once per pet.
                        case 2: //ITEM_GROUP
                            ItemGroupResult itemResult = MainUIScript_NGUI.instance.GetItemGroupResult(keyInt.ToString());
                            if (itemResult != null) {
                                for (int j = 0; j < petCount; j++) {
                                    AddDropQueue(WORLDUI_TYPE.WT_ITEMGROUP_BOX, itemResult, tileObjectTrans.position);
                                    MainUIScript_NGUI.instance.AddItemGroup(itemResult);
                                }
                            }
                            break;
                        // Money and exp from adventures are credited at their table amounts,
                        // without the buff multipliers ProductComplete applies.
                        case 3: //GAMEMONEY
                            for (int j = 0; j < petCount; j++) {
                                AddDropQueue(WORLDUI_TYPE.WT_GAMEMONEY, countInt, tileObjectTrans.position);
                                MyPlayerInfo.UpdateMoney((int)MONEY_TYPE.GAMEMONEY, countInt);
                            }
                            break;
                        case 4: //MONEY_TYPE.EXP
                            for (int j = 0; j < petCount; j++) {
                                AddDropQueue(WORLDUI_TYPE.WT_EXP, countInt, tileObjectTrans.position);
                                MyPlayerInfo.AddEXP(countInt);
                            }
                            break;
                    }
                }
            }
        } else {
            // No adventure row: the tile is reset to empty, no rewards are granted and no pets are
            // released.
            deployInfo.productKey = "0";
            deployInfo.issue_DT = 0;
            deployInfo.objstatus = (int)DEPLOY_OBJ_STATUS.EMPTY;
            tileObject.ApplyDEPLOY_INFO(deployInfo);
            tileObject.SetDEPLOY_INFO(deployInfo);
        }
    }


    /// <summary>
    /// Spawns a reward icon at pos. data must match type: a T_Item for WT_ITEM, an ItemGroupResult
    /// for WT_ITEMGROUP_BOX, and an int amount for money, exp, lovely and raid, because later
    /// stages cast it.
    /// </summary>
    public void AddDropQueue(WORLDUI_TYPE type, object data, Vector3 pos)
    {
        DropInfo info = new DropInfo();
        info.move = WORLDUI_MOVE.WM_DROP;
        info.type = type;
        info.data = data;
        info.begin = pos;

        // The arguments go straight to AddDropIcon, so the icon starts this frame without
        // dropQueue's 0.5 s spacing.
        AddDropIcon(type, data, pos);
    }

    /// <summary>
    /// Wraps the arguments in a fresh drop-phase DropInfo. check starts true from the field
    /// initializer.
    /// </summary>
    public void AddDropIcon(WORLDUI_TYPE type, object data, Vector3 pos)
    {
        DropInfo info = new DropInfo();
        info.move = WORLDUI_MOVE.WM_DROP;
        info.type = type;
        info.data = data;
        info.begin = pos;
        AddDropIcon(info);
    }

    /// <summary>
    /// Claims the first inactive pooled sprite, sizes and skins it by type, picks a landing point
    /// and adds the entry to dropItem. If no sprite is free, the pool grows and the call repeats.
    /// </summary>
    public void AddDropIcon(DropInfo info)
    {
        for (int i = 0; i < dropIconPool.Count; i++) {
            UISprite tempSprite = dropIconPool[i].GetComponent<UISprite>();
            if (tempSprite.gameObject.activeSelf == false) {
                tempSprite.gameObject.SetActive(true);
                // The spawn point is the origin plus the start offsets at a fixed z of -590, so
                // the caller's z is discarded.
                tempSprite.transform.position = Variable.GetVector3(info.begin.x + dropStartWidth, info.begin.y + dropStartHeight,
                    -590f);

                // Size scales inversely with the NGUI camera's orthographic size. At size 2 icons
                // are 30×30, and money icons are 25×25.
                tempSprite.width = Mathf.RoundToInt(60f / AndroidManager.Instance.nguiCamera.orthographicSize);
                tempSprite.height = Mathf.RoundToInt(60f / AndroidManager.Instance.nguiCamera.orthographicSize);

                switch (info.type) {
                    case WORLDUI_TYPE.WT_GAMEMONEY:
                        tempSprite.width = Mathf.RoundToInt(50f / AndroidManager.Instance.nguiCamera.orthographicSize);
                        tempSprite.height = Mathf.RoundToInt(50f / AndroidManager.Instance.nguiCamera.orthographicSize);
                        SetIcon_NGUI(tempSprite, MainUIScript_NGUI.instance.GetPriceTypeIcon((int)MONEY_TYPE.GAMEMONEY));
                        break;
                    case WORLDUI_TYPE.WT_LOVELY:
                        SetIcon_NGUI(tempSprite, MainUIScript_NGUI.instance.GetPriceTypeIcon((int)MONEY_TYPE.FRIENDLY));
                        break;
                    case WORLDUI_TYPE.WT_RAID:
                        SetIcon_NGUI(tempSprite, MainUIScript_NGUI.instance.GetPriceTypeIcon((int)MONEY_TYPE.ADVENTURE));
                        break;
                    case WORLDUI_TYPE.WT_EXP:
                        SetIcon_NGUI(tempSprite, "exp");
                        break;
                    // WT_ITEM data must be a T_Item, since this cast throws for any other object.
                    case WORLDUI_TYPE.WT_ITEM:
                        T_Item _t = (T_Item)info.data;
                        SetIcon_NGUI(tempSprite, _t.Icon);
                        break;
                    case WORLDUI_TYPE.WT_ITEMGROUP_BOX:
                        SetIcon_NGUI(tempSprite, "itemgroup");
                        break;
                    case WORLDUI_TYPE.WT_ITEMGROUP:
                        SetIcon_NGUI(tempSprite, "itemgroup");
                        break;
                }

                // begin and temp both restart from the sprite's actual spawn point, so the arc is
                // measured from where the icon appears.
                info.obj = tempSprite.gameObject;
                info.begin = tempSprite.gameObject.transform.position;
                info.temp = tempSprite.gameObject.transform.position;
                // dir counts every icon dropped so far: the 1st (0) goes left, the 2nd (1) right,
                // the 3rd left again, and so on.
                if (dir % 2 == 1) {
                    info.dest = Variable.GetVector3(tempSprite.transform.position.x + dropEndWidth, tempSprite.transform.position.y + dropEndHeight,
                        tempSprite.transform.position.z);

                    info.dir = true;
                } else {
                    info.dest = Variable.GetVector3(tempSprite.transform.position.x - dropEndWidth, tempSprite.transform.position.y + dropEndHeight,
                        tempSprite.transform.position.z);

                    info.dir = false;
                }
                dir++;

                dropItem.Add(info);
                return;
            }
        }

        // Every pooled sprite is busy. Another batch of DROP_ICON_POOL_SIZE inactive sprites is
        // added (depths 0–9 again), and the retry then claims one of the new sprites.
        for (int i = 0; i < DROP_ICON_POOL_SIZE; i++) {
            GameObject newGo = new GameObject();
            newGo.transform.parent = transform.parent;
            newGo.AddComponent<UISprite>();
            newGo.GetComponent<UIWidget>().depth = i;
            newGo.layer = LayerMask.NameToLayer("WORLD GUI");
            newGo.gameObject.SetActive(false);
            dropIconPool.Add(newGo);
        }
        AddDropIcon(info);
    }

    /// <summary>
    /// Advances every entry in dropItem by one frame according to its phase. It is called from
    /// Update after bubbles and progress bars are updated.
    /// </summary>
    public void UpdateDropIconPos()
    {
        if (dropItem.Count > 0) {
            for (int i = 0; i < dropItem.Count; i++) {
                DropInfo d = dropItem[i];
                if (d.move == WORLDUI_MOVE.WM_DROP) {
                    // _height is the distance still to cover and _total the full begin-to-dest
                    // distance; their ratio shapes the arc.
                    float _height = Vector3.Distance(d.dest, d.temp);
                    float _total = Vector3.Distance(d.dest, d.begin);

                    // Unit direction of the whole drop, turned further down into the arc's offset
                    // direction.
                    Vector3 size = d.dest - d.begin;
                    size.Normalize();

                    // Slerp with t = deltaTime × dropVelocity eases the point toward dest, so it
                    // slows as it nears. For example, t is 0.1 per frame at 60 fps with a velocity
                    // of 6.
                    d.temp = Vector3.Slerp(d.temp, d.dest, Time.deltaTime * dropVelocity);


                    // The offset is sin(π/2 × remaining/total) × dropHeight. It is the full
                    // dropHeight at the start (sin 90° = 1), about 0.71 × dropHeight halfway, and
                    // 0 at landing.
                    float height = Mathf.Sin(_height / (_total * 2f) * Mathf.PI) * dropHeight;

                    // The direction is turned +90° when heading right and −90° when heading left.
                    // Either way the perpendicular points upward, so the arc bulges above the
                    // path.
                    if (size.x > 0)
                        size = Quaternion.AngleAxis(90, Vector3.forward) * size;
                    else
                        size = Quaternion.AngleAxis(-90, Vector3.forward) * size;

                    d.obj.transform.position = d.temp + (size * height);


                    // The icon lands once within 0.1 units of dest. check stops this block from
                    // firing twice for the same entry.
                    if (_height < 0.1f && d.check) {
                        d.check = false;

                        // Item group boxes leave the list here and do not bounce or fly.
                        // ItemGroupWait returns their sprite to the pool after a short delay.
                        if (d.type == WORLDUI_TYPE.WT_ITEMGROUP_BOX) {
                            dropItem.RemoveAt(i);
                            // Started by method name, which passes d as the coroutine's single
                            // argument.
                            StartCoroutine("ItemGroupWait", d);
                        } else {
                            // Re-arms check for the bounce phase, and starts bouncing from where
                            // the arc left the sprite.
                            d.check = true;
                            d.temp = d.obj.transform.position;
                            d.move = WORLDUI_MOVE.WM_BOUNCE;
                        }
                    }
                } else if (d.move == WORLDUI_MOVE.WM_BOUNCE) {
                    // The bounce runs until angle reaches bounceMaxAngle. Angle grows by velocity
                    // × dt + ½ × acc × dt²; with the field defaults that is about 8.3° per frame
                    // at 60 fps, so 360° takes roughly 0.72 s.
                    if (bounceMaxAngle > d.angle) {
                        d.angle += bounceVelocityY * Time.deltaTime + 0.5f * (bounceAccY * Time.deltaTime * Time.deltaTime);

                        if (d.dir)
                            d.temp += (Vector3.right * (bounceVelocityX * Time.deltaTime + 0.5f * (bounceAccX * Time.deltaTime * Time.deltaTime)));
                        else
                            d.temp += (Vector3.left * (bounceVelocityX * Time.deltaTime + 0.5f * (bounceAccX * Time.deltaTime * Time.deltaTime)));

                        // Hop height is sin(angle) × (1 − angle / (bounceSlowDown ×
                        // bounceMaxAngle)) × bounceHeight. With the defaults the peak at 90° is
                        // 0.75 × bounceHeight and at 270° it is 0.25 × bounceHeight; Abs turns the
                        // negative half into a second, lower hop.
                        float height = Mathf.Sin(d.angle * Mathf.Deg2Rad) * (1 - (d.angle / (bounceSlowDown * bounceMaxAngle))) * bounceHeight;

                        d.obj.transform.position = d.temp + (Vector3.up * Mathf.Abs(height));
                    } else if (d.check) {
                        d.check = false;
                        StartCoroutine("MoveWait", d);
                    }
                } else if (d.move == WORLDUI_MOVE.WM_MOVE) {
                    // Each type flies to its HUD element. WT_RAID, and any other type without a
                    // case here, aims at the top-right corner of the screen instead.
                    GameObject target = null;
                    switch (d.type) {
                        case WORLDUI_TYPE.WT_GAMEMONEY:
                            target = MainUIScript_NGUI.instance.gamemoneyMark.gameObject;
                            break;
                        case WORLDUI_TYPE.WT_LOVELY:
                            target = MainUIScript_NGUI.instance.lovelyPointMark.gameObject;
                            break;
                        case WORLDUI_TYPE.WT_ITEM:
                            target = MainUIScript_NGUI.instance.gameMenuLeftBtn.gameObject;
                            break;
                        case WORLDUI_TYPE.WT_EXP:
                            target = MainUIScript_NGUI.instance.expMark.gameObject;
                            break;
                    }

                    Vector3 pos = Vector3.zero;
                    if (target != null) {
                        // The HUD element's NGUI position is turned into screen space, then into
                        // world space with the main camera at its near clip plane. z is kept from
                        // the sprite, so only x and y change.
                        pos = (Vector3)AndroidManager.Instance.nguiCamera.WorldToScreenPoint(target.transform.position);
                    } else {
                        pos = Variable.GetVector3(Screen.width, Screen.height, 0f);
                    }

                    Vector3 pos0 = mainCamera.ScreenToWorldPoint(Variable.GetVector3(pos.x, pos.y, mainCamera.nearClipPlane));
                    pos0.z = d.obj.transform.position.z;
                    // dest is recomputed every frame, so the icon still reaches the HUD element if
                    // the camera pans during the flight.
                    d.dest = pos0;

                    float _height = Vector3.Distance(d.dest, d.temp);
                    float _total = Vector3.Distance(d.dest, d.begin);

                    Vector3 size = d.dest - d.temp;
                    size.Normalize();

                    // Linear travel at moveVelocity units per second along the current direction
                    // to dest.
                    d.temp += size * moveVelocity * Time.deltaTime;

                    // The arc offset is sin(π × remaining/total) × moveHeight. It is largest when
                    // the remaining distance is half the begin-to-dest distance, and 0 on arrival.
                    float height = Mathf.Sin(_height / _total * Mathf.PI) * moveHeight;

                    if (size.x > 0)
                        size = Quaternion.AngleAxis(90, Vector3.forward) * size;
                    else
                        size = Quaternion.AngleAxis(-90, Vector3.forward) * size;

                    d.obj.transform.position = d.temp + (size * height);


                    // Arrival within 0.1 units bumps the matching HUD label by the carried amount,
                    // then frees the sprite.
                    if (_height < 0.1f) {
                        switch (d.type) {
                            case WORLDUI_TYPE.WT_GAMEMONEY:
                                MainUIScript_NGUI.instance.InfoBtnEffect(MainUIScript_NGUI.INFO_BUTTON.GAMEMONEY);

                                // Parses the shown total with thousands separators allowed and
                                // writes it back with separators. For example, '1,234' plus 50
                                // becomes '1,284'.
                                int gameMoney = Int32.Parse(MainUIScript_NGUI.instance.gamemoneyText.text, System.Globalization.NumberStyles.AllowThousands) + (int)d.data;
                                MainUIScript_NGUI.instance.gamemoneyText.text = gameMoney.ToString("#,0");
                                break;
                            case WORLDUI_TYPE.WT_LOVELY:
                                MainUIScript_NGUI.instance.InfoBtnEffect(MainUIScript_NGUI.INFO_BUTTON.FRIEND);
                                // The label grows only while the player's stored points plus this
                                // amount stay within MAX_LOVELY_POINT. Otherwise the label is set
                                // to the maximum, or to the stored value if that is lower.
                                if (MyPlayerInfo.playerInfo.frindlyPoint + (int)d.data <= MyPlayerInfo.MAX_LOVELY_POINT) {
                                    int lovelyPoint = int.Parse(MainUIScript_NGUI.instance.lovelyPoint.text) + (int)d.data;
                                    MainUIScript_NGUI.instance.lovelyPoint.text = lovelyPoint.ToString();
                                } else {
                                    if (MyPlayerInfo.playerInfo.frindlyPoint == MyPlayerInfo.MAX_LOVELY_POINT)
                                        MainUIScript_NGUI.instance.lovelyPoint.text = MyPlayerInfo.MAX_LOVELY_POINT.ToString();
                                    else
                                        MainUIScript_NGUI.instance.lovelyPoint.text = MyPlayerInfo.playerInfo.frindlyPoint.ToString();
                                }
                                break;
                            case WORLDUI_TYPE.WT_RAID:
                                MainUIScript_NGUI.instance.InfoBtnEffect(MainUIScript_NGUI.INFO_BUTTON.RAID);
                                int raid = Int32.Parse(MainUIScript_NGUI.instance.raidText.text) + (int)d.data;
                                MainUIScript_NGUI.instance.raidText.text = raid.ToString();
                                break;
                            case WORLDUI_TYPE.WT_EXP:
                                MainUIScript_NGUI.instance.InfoBtnEffect(MainUIScript_NGUI.INFO_BUTTON.EXP);
                                // The exp label is left alone while the friend scene is shown.
                                if (SceneManager.instance.sceneStatus != SCENE_STATUS.FRIEND_SCENE) {
                                    string[] expStr = MainUIScript_NGUI.instance.userExp.text.Split('/');
                                    // The shown gain includes bonusExp and is capped at what is
                                    // left before level up. If uncapped, a label of '120/300' with
                                    // data 10 and bonus 1.5 gains 15, becoming '135/300' with the
                                    // bar at 0.45.
                                    int exp = (int)((int)d.data * MyPlayerInfo.buff.bonusExp);
                                    T_PlayerLevelInfo _t = DB.instance.GetT_PlayerLevelInfo(MyPlayerInfo.playerInfo.lvl.ToString());

                                    if (MyPlayerInfo.playerInfo.Exp + exp > _t.LevelUpExp) {	//플레이어 경험치를 초과해서 증가하는 경항은 없는것으로 보임
                                        exp = _t.LevelUpExp - MyPlayerInfo.playerInfo.Exp;  //지금 비주얼라이징 면에서는 정확한 비주얼라이징 연출은 진행하지 않음
                                    }

                                    // Only the number before '/' is read from the label; the
                                    // maximum is rebuilt from GetLevelUpExp for the current level.
                                    int tempExp = int.Parse(expStr[0]) + exp;

                                    MainUIScript_NGUI.instance.userLevel.text = MyPlayerInfo.playerInfo.lvl.ToString();
                                    MainUIScript_NGUI.instance.userExp.text = tempExp.ToString() + "/" + MainUIScript_NGUI.instance.GetLevelUpExp(MyPlayerInfo.playerInfo.lvl).ToString();
                                    MainUIScript_NGUI.instance.expBar.value = (float)tempExp / (float)MainUIScript_NGUI.instance.GetLevelUpExp(MyPlayerInfo.playerInfo.lvl);
                                }
                                break;
                            case WORLDUI_TYPE.WT_ITEM:
                                MainUIScript_NGUI.instance.InfoBtnEffect(MainUIScript_NGUI.INFO_BUTTON.INVENTORY);
                                break;
                        }

                        // Removing the entry and deactivating its sprite returns the sprite to the
                        // pool.
                        dropItem.RemoveAt(i);
                        d.obj.gameObject.SetActive(false);

                    }
                }
            }
        }
    }

    /// <summary>
    /// 드랍 아이콘 데이터를 변경한다.
    /// </summary>
    /// <param name="eType">아이콘 데이터 타입</param>
    /// <param name="data">데이터</param>
    public void SetDropIconData(WORLDUI_TYPE eType, object data)
    {
        // Replaces data on every in-flight entry of eType, such as the amount a money icon adds to
        // the HUD when it arrives. Entries still waiting in dropQueue, or already finished, are
        // not touched.
        if (dropItem.Count > 0) {
            for (int i = 0; i < dropItem.Count; i++) {
                DropInfo d = dropItem[i];

                if (d.type == eType)
                    d.data = data;
            }
        }
    }


    /// <summary>
    /// Returns an item group box's sprite to the pool (inactive) after it has been on screen for 2 s.
    /// </summary>
    IEnumerator ItemGroupWait(DropInfo info)
    {
        // The 2 s are counted from landing, since UpdateDropIconPos starts this coroutine when the
        // box lands.
        yield return new WaitForSeconds(2f);

        info.obj.SetActive(false);
    }

    /// <summary>
    /// Bursts an item group's contents from pos: an exp icon, a money icon and one icon per item
    /// key found in the table. The group is then passed to AddItemGroup.
    /// </summary>
    public void OpenItemGroup(string groupKey, Vector3 pos)
    {
        ItemGroupResult _itemGroup = MainUIScript_NGUI.instance.GetItemGroupResult(groupKey);

        // A zero exp or price amount spawns no icon for it.
        if (_itemGroup.exp > 0)
            AddDropIcon(WORLDUI_TYPE.WT_EXP, _itemGroup.exp, pos);
        if (_itemGroup.price > 0)
            AddDropIcon(WORLDUI_TYPE.WT_GAMEMONEY, _itemGroup.price, pos);
        for (int i = 0; i < _itemGroup.item.Count; i++) {
            // Item keys are cast to string, so the group's item list must hold strings; keys with
            // no table row are skipped.
            string key = (string)_itemGroup.item[i];
            T_Item _item = DB.instance.GetT_Item(key);
            if (_item != null)
                AddDropIcon(WORLDUI_TYPE.WT_ITEM, _item, pos);
        }
        MainUIScript_NGUI.instance.AddItemGroup(_itemGroup);
    }

    /// <summary>
    /// Holds a landed icon for 2.5 s, then starts its flight to the HUD.
    /// </summary>
    IEnumerator MoveWait(DropInfo info)
    {
        yield return new WaitForSeconds(2.5f);

        // The entry may have left dropItem in the meantime, for example through Reset. The search
        // makes sure only entries still animating switch to the move phase.
        for (int i = 0; i < dropItem.Count; i++) {
            if (info == dropItem[i]) {
                info.check = true;
                info.move = WORLDUI_MOVE.WM_MOVE;
                info.temp = info.obj.transform.position;

                GameManager.instance.PlayEffectSound("SE_Item_Pickup");

                // Exp and money also show a floating '+amount' number at the icon as it leaves.
                // data must be an int for these two types.
                switch (info.type) {
                    case WORLDUI_TYPE.WT_EXP:
                    case WORLDUI_TYPE.WT_GAMEMONEY:
                        int number = (int)info.data;
                        ShowNumber(new Vector2(info.obj.transform.position.x, info.obj.transform.position.y), number);
                        break;
                }
                break;
            }
        }
    }

    /// <summary>
    /// 오브젝트를 선택하여 상호작용을 한다.
    /// </summary>
    /// <param name="GO">선택된 타일 오브젝트</param>
    public void PickObject(GameObject GO)
    {
        // The tile is taken from the picked collider's TileCollider component.
        TileObject tileObject = GO.GetComponent<TileCollider>().tileObject;

        if (CommanderController.instance.IsHasCommanderData(tileObject))     //같은 타일에 중복 커맨드가 존재하면 리턴 (바로 수확처리 등으로 실제 수행이 안되는 커맨드도 있기 때문)
            return;

        if (BuildVersion.ISVERSION(256))
            Debug.Log("PickObject sequentialNo > " + GO.GetComponent<TileCollider>().tileObject.sequentialNo);

        // SelectSeq is shared state: ProductRestore and ProductDiscard read it later, when a popup
        // button is pressed, to find the tile.
        MainUIScript_NGUI.instance.SelectSeq = GO.GetComponent<TileCollider>().tileObject.sequentialNo;

        // Dispatch by object type. NORMAL, FENCE and WATER do nothing, and a MAGIC_BAG whose
        // status is not EMPTY is handled like a production object.
        switch ((WORLD_OBJECT_TYPE)tileObject.objectData.WorldObjectType) {
            case WORLD_OBJECT_TYPE.NORMAL:
                break;
            case WORLD_OBJECT_TYPE.FENCE:
                break;
            case WORLD_OBJECT_TYPE.WATER:
                break;
            case WORLD_OBJECT_TYPE.FARM:
            case WORLD_OBJECT_TYPE.PRODUCTION:
            case WORLD_OBJECT_TYPE.PRODUCTION3:
                PickProduct(tileObject);
                break;
            case WORLD_OBJECT_TYPE.COMPOUND:
                PickMix(tileObject);
                break;
            case WORLD_OBJECT_TYPE.COOPERATION:
                PickCooperation(tileObject);
                break;
            case WORLD_OBJECT_TYPE.ADVENTURE:
                PickAdventure(tileObject);
                break;
            case WORLD_OBJECT_TYPE.LANDMARK:
                PickLandMark(tileObject);
                break;
            case WORLD_OBJECT_TYPE.UCC_PICTURE:
                if (BuildVersion.ISVERSION(256))
                    Debug.Log("PickObject WORLD_OBJECT_TYPE.UCC_PICTURE" + tileObject.sequentialNo);
                UccManager.Instance.LoadUccMenu(tileObject.sequentialNo);
                break;
            case WORLD_OBJECT_TYPE.SCARECROW:
                PickScarecrow(tileObject);
                break;
            case WORLD_OBJECT_TYPE.MAGIC_BAG:
                if (tileObject.produceStatus != PRODUCE_STATUS.EMPTY)
                    PickProduct(tileObject);
                else
                    PickMagicBag(tileObject);
                break;
        }
    }

    /// <summary>
    /// 오브젝트를 선택하여 상호작용을 한다.
    /// </summary>
    /// <param name="tileObject">선택된 오브젝트</param>
    public void PickObject(TileObject tileObject)
    {
        if (CommanderController.instance.IsHasCommanderData(tileObject))     //같은 타일에 중복 커맨드가 존재하면 리턴 (바로 수확처리 등으로 실제 수행이 안되는 커맨드도 있기 때문)
            return;

        // Same flow as the GameObject overload, without the debug log; WorldIconRelease uses this
        // overload for bubble taps.
        MainUIScript_NGUI.instance.SelectSeq = tileObject.sequentialNo;

        switch ((WORLD_OBJECT_TYPE)tileObject.objectData.WorldObjectType) {
            case WORLD_OBJECT_TYPE.NORMAL:
                break;
            case WORLD_OBJECT_TYPE.FENCE:
                break;
            case WORLD_OBJECT_TYPE.WATER:
                break;
            case WORLD_OBJECT_TYPE.FARM:
            case WORLD_OBJECT_TYPE.PRODUCTION:
            case WORLD_OBJECT_TYPE.PRODUCTION3:
                PickProduct(tileObject);
                break;
            case WORLD_OBJECT_TYPE.COMPOUND:
                PickMix(tileObject);
                break;
            case WORLD_OBJECT_TYPE.COOPERATION:
                PickCooperation(tileObject);
                break;
            case WORLD_OBJECT_TYPE.ADVENTURE:
                PickAdventure(tileObject);
                break;
            case WORLD_OBJECT_TYPE.LANDMARK:
                PickLandMark(tileObject);
                break;
            case WORLD_OBJECT_TYPE.UCC_PICTURE:
                if (BuildVersion.ISVERSION(256))
                    Debug.Log("PickObject WORLD_OBJECT_TYPE.UCC_PICTURE" + tileObject.sequentialNo);
                UccManager.Instance.LoadUccMenu(tileObject.sequentialNo);
                break;
            case WORLD_OBJECT_TYPE.SCARECROW:
                PickScarecrow(tileObject);
                break;
            case WORLD_OBJECT_TYPE.MAGIC_BAG:
                if (tileObject.produceStatus != PRODUCE_STATUS.EMPTY)
                    PickProduct(tileObject);
                else
                    PickMagicBag(tileObject);
                break;
        }
    }

    /// <summary>
    /// Handles a tap on a farm, a production object or a non-empty magic bag, by its produce
    /// status.
    /// </summary>
    void PickProduct(TileObject tileObject)
    {
        switch (tileObject.produceStatus) {
            case PRODUCE_STATUS.EMPTY:
                // An empty PRODUCTION or PRODUCTION3 object does nothing here, because
                // ChangeProductStatus starts its production by itself. Other empty tiles open the
                // product list in FARM mode.
                if (tileObject.objectData.WorldObjectType == (int)WORLD_OBJECT_TYPE.PRODUCTION || tileObject.objectData.WorldObjectType == (int)WORLD_OBJECT_TYPE.PRODUCTION3) {
                    return;
                }
                MainUIScript_NGUI.instance.curProductListStatus_NGUI = ProductListScript_NGUI.PRODUCTLIST_STATUS.FARM;
                UIManagerScript.instance.ShowPanel(UI_PANEL.PRODUCTLIST_PANEL);
                break;
            case PRODUCE_STATUS.FRUIT:
                T_Production t = DB.instance.GetT_Production(tileObject.GetDEPLOY_INFO().productKey);
                // A harvest command is queued only when AddInventoryItem accepts the product.
                // Otherwise the popup for the item's inventory category, 0 or 1, is shown.
                if (t != null && MyPlayerInfo.AddInventoryItem(INVENTORY_CATEGORY.ITEM, t.ProItem.linkT_Item, t.ProCount)) {
                    if (BuildVersion.ISVERSION(256))
                        Debug.Log("ALRARO:LMN " + Time.frameCount + " " + StackTraceUtility.ExtractStackTrace());
                    CommanderController.instance.AddCommand(CommanderController.COMMMAND_TYPE.CT_HARVEST, tileObject, SceneManager.instance.worldManager.GetTileObjectTransform(tileObject.sequentialNo).position);
                } else if(t.ProItem.linkT_Item.InvenCategory == 0) {
                    PopupManager.instance.ShowPopup(POPUP.INVEN_SHORT0);
                } else if (t.ProItem.linkT_Item.InvenCategory == 1) {
                    PopupManager.instance.ShowPopup(POPUP.INVEN_SHORT1);
                }
                break;
            case PRODUCE_STATUS.ROT:
                // Rotten crops show a two-button popup priced at 1 cash. Button 0 runs
                // ProductRestore and button 1 runs ProductDiscard.
                PopupManager.instance.ShowPopup(POPUP.TYPE2, StringManager.instance.GetString("RESTORE_TITLE"), StringManager.instance.GetString("RESTORE_MSG"),
                    StringManager.instance.GetString("RESTORE"), StringManager.instance.GetString("DISCARD"), tileObject.objectData.Icon,
                    StringManager.instance.GetString("RESTORE"), MainUIScript_NGUI.instance.GetPriceTypeIcon((int)MONEY_TYPE.CASH), "1");
                PopupManager.instance.SelectPopupButton0Event += ProductRestore;
                PopupManager.instance.SelectPopupButton1Event += ProductDiscard;
                break;
            default:
                // Any other status opens the production panel and reports tutorial step 3-4 as
                // finished.
                UIManagerScript.instance.ShowPanel(UI_PANEL.PRODUCTION_PANEL);
                TUTORIAL_TABLE.TutorialFinishCheck(TUTORIAL_STEP.STEP_3_4);
                break;
        }
    }

    /// <summary>
    /// Popup button 0 handler. It queues a restore command for the selected tile if the player can
    /// pay 1 cash, and otherwise shows the not-enough-cash message.
    /// </summary>
    void ProductRestore()
    {
        if (MyPlayerInfo.BuyPossible((int)MONEY_TYPE.CASH, 1)) {
            TileObject tileObject = SceneManager.instance.worldManager.tileObjectDictionary[MainUIScript_NGUI.instance.SelectSeq];   //바로 실행해도 그만인 커맨드지만, CT_PRO_RESTORE 커맨드 체크를 위해서 커맨드로 예약
            CommanderController.instance.AddCommand(CommanderController.COMMMAND_TYPE.CT_PRO_RESTORE, tileObject, SceneManager.instance.worldManager.GetTileObjectTransform(tileObject.sequentialNo).position);
        } else {
            PopupManager.instance.LackOfMoneyMsg((int)MONEY_TYPE.CASH);
        }
    }

    /// <summary>
    /// Popup button 1 handler. It queues a discard command for the tile whose seqno is in
    /// SelectSeq.
    /// </summary>
    void ProductDiscard()
    {
        TileObject tileObject = SceneManager.instance.worldManager.tileObjectDictionary[MainUIScript_NGUI.instance.SelectSeq]; //바로 실행해도 그만인 커맨드지만, CT_PRO_DISCARD 커맨드 체크를 위해서 커맨드로 예약
        CommanderController.instance.AddCommand(CommanderController.COMMMAND_TYPE.CT_PRO_DISCARD, tileObject, SceneManager.instance.worldManager.GetTileObjectTransform(tileObject.sequentialNo).position);
    }

    /// <summary>
    /// Same as PickProduct for compound objects, except that UPGRADE also opens the mix panel and
    /// the default case does no tutorial check.
    /// </summary>
    void PickMix(TileObject tileObject)
    {
        switch (tileObject.produceStatus) {
            case PRODUCE_STATUS.UPGRADE:
            case PRODUCE_STATUS.EMPTY:
                UIManagerScript.instance.ShowPanel(UI_PANEL.MIX_PANEL);
                break;
            case PRODUCE_STATUS.FRUIT:
                T_Production t = DB.instance.GetT_Production(tileObject.GetDEPLOY_INFO().productKey);
                if (t != null && MyPlayerInfo.AddInventoryItem(INVENTORY_CATEGORY.ITEM, t.ProItem.linkT_Item, t.ProCount)) {
                    if (BuildVersion.ISVERSION(256))
                        Debug.Log("ALRARO:LMN " + Time.frameCount + " " + StackTraceUtility.ExtractStackTrace());
                    CommanderController.instance.AddCommand(CommanderController.COMMMAND_TYPE.CT_HARVEST, tileObject, SceneManager.instance.worldManager.GetTileObjectTransform(tileObject.sequentialNo).position);
                } else if (t.ProItem.linkT_Item.InvenCategory == 0) {
                    PopupManager.instance.ShowPopup(POPUP.INVEN_SHORT0);
                } else if (t.ProItem.linkT_Item.InvenCategory == 1) {
                    PopupManager.instance.ShowPopup(POPUP.INVEN_SHORT1);
                }
                break;
            case PRODUCE_STATUS.ROT:
                PopupManager.instance.ShowPopup(POPUP.TYPE2, StringManager.instance.GetString("RESTORE_TITLE"), StringManager.instance.GetString("RESTORE_MSG"),
                    StringManager.instance.GetString("RESTORE"), StringManager.instance.GetString("DISCARD"), tileObject.objectData.Icon,
                    StringManager.instance.GetString("RESTORE"), MainUIScript_NGUI.instance.GetPriceTypeIcon((int)MONEY_TYPE.CASH), "1");
                PopupManager.instance.SelectPopupButton0Event += ProductRestore;
                PopupManager.instance.SelectPopupButton1Event += ProductDiscard;
                break;
            default:
                UIManagerScript.instance.ShowPanel(UI_PANEL.PRODUCTION_PANEL);
                break;
        }
    }

    /// <summary>
    /// Requires an online connection. In a friend's scene it opens that friend's cooperation list
    /// only if they are a friend; otherwise it acts on the player's own cooperation status.
    /// </summary>
    void PickCooperation(TileObject tileObject)
    {
        //협동생산을 프렌드가 보러가면 리스트 보는 UI가 나와야하기 때문에 공간마다 별도의 처리 구현 필요
        if (!NetworkManager.instance.bOnline) {
            PopupManager.instance.ShowPopup(POPUP.NOT_CONNECT);
        } else {
            if (SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE) {
                if (!FriendListScript_NGUI.IsMyFriend(FriendPlayerInfo.playerID))
                    return;

                // Friend statuses without a case do nothing.
                switch (FriendPlayerInfo.playerInfo.COOP_Stat) {
                    case (int)COOP_STATUS.COOP_STANBY:
                    case (int)COOP_STATUS.COOP_ING:
                    case (int)COOP_STATUS.COOP_COMPLETE:
                        CooperationManager.instance.CooprationListReq(FriendPlayerInfo.playerID);
                        break;
                }
            } else {
                switch (MyPlayerInfo.playerInfo.COOP_Stat) {
                    case (int)COOP_STATUS.COOP_FINISH:
                        // Remaining time is end_DT minus the server's current_DT advanced by the
                        // seconds elapsed since time_DT. For example, end 10000 and current 9000
                        // fetched 300 s ago give 700 s.
                        int timeSec = MyPlayerInfo.coopManageRes.data.end_DT - (MyPlayerInfo.coopManageRes.data.current_DT + (TSUtil.NowUnixTime() - MyPlayerInfo.coopManageRes.data.time_DT));
                        string timeStr = MainUIScript_NGUI.instance.GetTimeString(timeSec);
                        PopupManager.instance.ShowPopup(POPUP.TYPE0, StringManager.instance.GetString("COOPERATION"), StringManager.instance.GetString("CLOSE_COOPERATION", timeStr));
                        break;
                    case (int)COOP_STATUS.COOP_AVAILABLE:
                        CooperationManager.instance.CooprationAvailableListReq();
                        break;
                    case (int)COOP_STATUS.COOP_STANBY:
                    case (int)COOP_STATUS.COOP_ING:
                    case (int)COOP_STATUS.COOP_COMPLETE:
                        CooperationManager.instance.CooprationListReq(MyPlayerInfo.playerID);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Empty or running adventures open the adventure panel, and a finished one queues
    /// CT_ADVENTURE_END for the tile. Any other status is ignored.
    /// </summary>
    void PickAdventure(TileObject tileObject)
    {
        switch (tileObject.produceStatus) {
            case PRODUCE_STATUS.ADVENTURE:
            case PRODUCE_STATUS.EMPTY:
                UIManagerScript.instance.ShowPanel(UI_PANEL.ADVENTURE_PANEL);
                break;
            case PRODUCE_STATUS.ADVENTURE_END:
                CommanderController.instance.AddCommand(CommanderController.COMMMAND_TYPE.CT_ADVENTURE_END, tileObject, SceneManager.instance.worldManager.GetTileObjectTransform(tileObject.sequentialNo).position);

                break;
        }
    }

    /// <summary>
    /// Opens the landmark panel whatever the tile's state.
    /// </summary>
    void PickLandMark(TileObject tileObject)
    {
        UIManagerScript.instance.ShowPanel(UI_PANEL.LANDMARK_PANEL);
    }

    /// <summary>
    /// Offline shows the not-connected popup. For the HONGKONG country type the panel opens through
    /// NetworkPingOpenUI; elsewhere it opens directly.
    /// </summary>
    void PickScarecrow(TileObject tileObject)
    {
        if (!NetworkManager.instance.bOnline) {
            PopupManager.instance.ShowPopup(POPUP.NOT_CONNECT);
        } else {
            if(PatchVersion.countryType == CountryType.HONGKONG) {
                NetworkManager.instance.NetworkPingOpenUI(UI_PANEL.SCARECROW_PANEL);
            } else {
                UIManagerScript.instance.ShowPanel(UI_PANEL.SCARECROW_PANEL);
            }
        }
    }

    /// <summary>
    /// Reached from PickObject only for a magic bag whose status is EMPTY.
    /// </summary>
    void PickMagicBag(TileObject tileObject)
    {
        UIManagerScript.instance.ShowPanel(UI_PANEL.MAGICBAG_PANEL);
    }
   
    /// <summary>
    /// Stores the character's sequence number in the same SelectSeq field that tile picks use, then
    /// opens the pet info panel.
    /// </summary>
    public void PickCharacter(Character character)
    {
        MainUIScript_NGUI.instance.SelectSeq = character.sequentialNo;

        UIManagerScript.instance.ShowPanel(UI_PANEL.PETINFO_PANEL);
    }

    void SelectPopupButton0Event()
    {
        UIManagerScript.instance.ShowPanel(UI_PANEL.OPTION_PANEL);
    }

    /// <summary>
    /// Rebuilds one tile's status bubble: its existing bubble is removed and a new one is built for
    /// the current status. Nothing happens without a camera or when the tile's sector is not open.
    /// </summary>
    public void ChangeProduceStatus(TileObject tileObject)
    {
        if (mainCamera == null) {
            return;
        }

        if (!tileObject.IsOpenSector()) {
            return;
        }

        // In the friend and intro scenes only cooperation bubbles are rebuilt; bubbles of other
        // types are just removed.
        if (SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE || SceneManager.instance.sceneStatus == SCENE_STATUS.INTRO_SCENE) {
            RemoveWorldIcon(tileObject);
            switch ((WORLD_OBJECT_TYPE)tileObject.objectData.WorldObjectType) {
                case WORLD_OBJECT_TYPE.COOPERATION:
                    ChangeCooperationStatus(tileObject);
                    break;
            }
        } else {
            // RemoveWorldIcon runs before the rebuild, so tiles of the types it clears keep a
            // single bubble.
            RemoveWorldIcon(tileObject);
            switch ((WORLD_OBJECT_TYPE)tileObject.objectData.WorldObjectType) {
                case WORLD_OBJECT_TYPE.NORMAL:
                    break;
                case WORLD_OBJECT_TYPE.FENCE:
                    break;
                case WORLD_OBJECT_TYPE.WATER:
                    break;
                case WORLD_OBJECT_TYPE.FARM:
                case WORLD_OBJECT_TYPE.PRODUCTION:
                case WORLD_OBJECT_TYPE.PRODUCTION3:
                    ChangeProductStatus(tileObject);
                    break;
                case WORLD_OBJECT_TYPE.COMPOUND:
                    ChangeMixStatus(tileObject);
                    break;
                case WORLD_OBJECT_TYPE.COOPERATION:
                    ChangeCooperationStatus(tileObject);
                    break;
                case WORLD_OBJECT_TYPE.ADVENTURE:
                    ChangeAdventureStatus(tileObject);
                    break;
                case WORLD_OBJECT_TYPE.LANDMARK:
                    ChangeLandMarkStatus(tileObject);
                    break;
                case WORLD_OBJECT_TYPE.UCC_PICTURE:
                    break;
                case WORLD_OBJECT_TYPE.SCARECROW:
                    break;
                // Magic bags reuse the product bubble logic.
                case WORLD_OBJECT_TYPE.MAGIC_BAG:
                    ChangeProductStatus(tileObject);
                    break;
            }
        }
    }

    /// <summary>
    /// Builds a product tile's bubble. EMPTY starts production for PRODUCTION types and shows
    /// 'zzz_icon' otherwise; FRUIT shows the product item's icon, ROT shows the rot icon, and any
    /// other status builds nothing.
    /// </summary>
    void ChangeProductStatus(TileObject tileObject)
    {
        switch (tileObject.produceStatus) {
            case PRODUCE_STATUS.EMPTY:
                if(tileObject.objectData.WorldObjectType == (int)WORLD_OBJECT_TYPE.PRODUCTION || tileObject.objectData.WorldObjectType == (int)WORLD_OBJECT_TYPE.PRODUCTION3) {
                    // Looks up the player's own deploy record; when it is missing, nothing is
                    // started.
                    DEPLOY_INFO deployInfo = MyPlayerInfo.GetDeploy(tileObject.sequentialNo);
                    if (deployInfo != null) {
                        deployInfo.StatrProduction();   //오브젝트인 경우 바로 생산으로 들어가주고
                    }
                    
                } else { //세팅 완료 버블 표시
	                #region GENERATE PRODUCT ICON BUBBLE
	                // Each bubble is instantiated under the NGUI panel and tagged with its tile
	                // through a BubbleIconInfo in Object_Data. Its button messages are routed to
	                // this component.
	                UIButton item = (UIButton)Instantiate(bubbleIconPref);
	                item.transform.parent = AndroidManager.Instance.uipanel.transform;
	                item.transform.localScale = Variable.GetVector3(1, 1, 1);

	                BubbleIconInfo tempData = new BubbleIconInfo();
	                tempData.trans = SceneManager.instance.worldManager.GetTileObjectTransform(tileObject.sequentialNo);
	                tempData.seqno = tileObject.sequentialNo;
	                tempData.state = tileObject.produceStatus;
	                item.GetComponent<Object_Data>().data = tempData;
	
	                UIButtonMessage button = item.transform.GetComponent<UIButtonMessage>();
	                button.target = gameObject;
	
	                SetIcon_NGUI(item.transform.FindChild("Item Icon").GetComponent<UISprite>(), "zzz_icon");
	                arrBubbleIcon.Add(item);
	
	                // Wires the bubble to the view camera's UIDraggableCamera, so a drag that
	                // starts on the bubble pans the view.
	                item.GetComponent<UIDragCamera>().draggableCamera = GameObject.Find("View Camera").GetComponent<UIDraggableCamera>();
	
	                // Projects the anchor above the object to the screen with the main camera,
	                // then back to world space with the NGUI camera. z is pinned at -985; a
	                // transform at (1, 2, 40) with collider height 0.8 projects from (1, 2.75,
	                // 20.2).
	                if (tempData.trans != null) {
	                    CapsuleCollider col = (CapsuleCollider)tempData.trans.collider;
	                    Vector3 pos0 = mainCamera.WorldToScreenPoint(Variable.GetVector3(tempData.trans.position.x, tempData.trans.position.y + (col.height + WORLD_UI_Y_OFFSET), WORLD_UI_Z + (tempData.trans.position.z * WORLD_UI_Z_OFFSET)));
	                    Vector3 pos1 = AndroidManager.Instance.nguiCamera.ScreenToWorldPoint(pos0);
	                    pos1.z = -985f;
	                    item.transform.position = pos1;
	                }
	
	                // Bubbles built while icons are hidden, or while the building root is
	                // inactive, start inactive. ShowIcon activates every bubble in the list when
	                // it runs.
	                if (showIcon == false) {
	                    item.gameObject.SetActive(false);
	                }
	
	                if (SceneManager.instance.worldManager.buildingTileRoot.activeSelf == false) {
	                    item.gameObject.SetActive(false);
	                }
	                #endregion
                }
                break;
            case PRODUCE_STATUS.FRUIT:
                #region HARVEST ICON BUBBLE
                UIButton item2 = (UIButton)Instantiate(bubbleIconPref);
                item2.transform.parent = AndroidManager.Instance.uipanel.transform;
                item2.transform.localScale = Variable.GetVector3(1, 1, 1);

                BubbleIconInfo tempData2 = new BubbleIconInfo();
                tempData2.trans = SceneManager.instance.worldManager.GetTileObjectTransform(tileObject.sequentialNo);
                tempData2.seqno = tileObject.sequentialNo;
                tempData2.state = tileObject.produceStatus;
                item2.GetComponent<Object_Data>().data = tempData2;

                UIButtonMessage button2 = item2.transform.GetComponent<UIButtonMessage>();
                button2.target = gameObject;
                // The harvest bubble shows the icon of the production's product item.
                T_Production _t = DB.instance.GetT_Production(tileObject.GetDEPLOY_INFO().productKey);
                SetIcon_NGUI(item2.transform.FindChild("Item Icon").GetComponent<UISprite>(), _t.ProItem.linkT_Item.Icon);
                arrBubbleIcon.Add(item2);

                CapsuleCollider col2 = (CapsuleCollider)tempData2.trans.collider;
                Vector3 pos4 = mainCamera.WorldToScreenPoint(Variable.GetVector3(tempData2.trans.position.x, tempData2.trans.position.y + (col2.height + WORLD_UI_Y_OFFSET), WORLD_UI_Z + (tempData2.trans.position.z * WORLD_UI_Z_OFFSET)));
                Vector3 pos5 = AndroidManager.Instance.nguiCamera.ScreenToWorldPoint(pos4);
                pos5.z = -985f;
                item2.transform.position = pos5;
                item2.GetComponent<UIDragCamera>().draggableCamera = GameObject.Find("View Camera").GetComponent<UIDraggableCamera>();

                if (showIcon == false) {
                    item2.gameObject.SetActive(false);
                }

                if (SceneManager.instance.worldManager.buildingTileRoot.activeSelf == false) {
                    item2.gameObject.SetActive(false);
                }
                #endregion
                break;
            case PRODUCE_STATUS.ROT:
                #region ROT ICON BUBBLE
                UIButton item3 = (UIButton)Instantiate(bubbleIconPref);
                item3.transform.parent = AndroidManager.Instance.uipanel.transform;
                item3.transform.localScale = Variable.GetVector3(1, 1, 1);

                BubbleIconInfo tempData3 = new BubbleIconInfo();
                tempData3.trans = SceneManager.instance.worldManager.GetTileObjectTransform(tileObject.sequentialNo);
                tempData3.seqno = tileObject.sequentialNo;
                tempData3.state = tileObject.produceStatus;
                item3.GetComponent<Object_Data>().data = tempData3;

                UIButtonMessage button3 = item3.transform.GetComponent<UIButtonMessage>();
                button3.target = gameObject;
                // Rotten tiles use the shared rot sprite, whatever the crop.
                SetIcon_NGUI(item3.transform.FindChild("Item Icon").GetComponent<UISprite>(), "item_crop_rot_icon");
                arrBubbleIcon.Add(item3);

                CapsuleCollider col3 = (CapsuleCollider)tempData3.trans.collider;
                Vector3 pos6 = mainCamera.WorldToScreenPoint(Variable.GetVector3(tempData3.trans.position.x, tempData3.trans.position.y + (col3.height + WORLD_UI_Y_OFFSET), WORLD_UI_Z + (tempData3.trans.position.z * WORLD_UI_Z_OFFSET)));
                Vector3 pos7 = AndroidManager.Instance.nguiCamera.ScreenToWorldPoint(pos6);
                pos7.z = -985f;
                item3.transform.position = pos7;
                item3.GetComponent<UIDragCamera>().draggableCamera = GameObject.Find("View Camera").GetComponent<UIDraggableCamera>();

                if (showIcon == false) {
                    item3.gameObject.SetActive(false);
                }

                if (SceneManager.instance.worldManager.buildingTileRoot.activeSelf == false) {
                    item3.gameObject.SetActive(false);
                }
                #endregion
                break;
        }
    }

    /// <summary>
    /// Compound version of the bubble builder. EMPTY shows 'zzz_icon', FRUIT shows the product
    /// item's icon and ROT shows the rot icon; other statuses build nothing.
    /// </summary>
    void ChangeMixStatus(TileObject tileObject)
    {
        switch (tileObject.produceStatus) {
            case PRODUCE_STATUS.EMPTY:
                #region START SETTING ICON BUBBLE
                UIButton item = (UIButton)Instantiate(bubbleIconPref);
                item.transform.parent = AndroidManager.Instance.uipanel.transform;
                item.transform.localScale = Variable.GetVector3(1f, 1f, 1f);

                BubbleIconInfo tempData = new BubbleIconInfo();
                tempData.trans = SceneManager.instance.worldManager.GetTileObjectTransform(tileObject.sequentialNo);
                tempData.seqno = tileObject.sequentialNo;
                tempData.state = tileObject.produceStatus;
                item.GetComponent<Object_Data>().data = tempData;
                SetIcon_NGUI(item.transform.FindChild("Item Icon").GetComponent<UISprite>(), "zzz_icon");
                arrBubbleIcon.Add(item);

                UIButtonMessage button = item.transform.GetComponent<UIButtonMessage>();
                button.target = gameObject;
                item.GetComponent<UIDragCamera>().draggableCamera = GameObject.Find("View Camera").GetComponent<UIDraggableCamera>();

                if (tempData.trans != null) {
                    CapsuleCollider col = (CapsuleCollider)tempData.trans.collider;
                    Vector3 pos0 = mainCamera.WorldToScreenPoint(Variable.GetVector3(tempData.trans.position.x, tempData.trans.position.y + (col.height + WORLD_UI_Y_OFFSET), WORLD_UI_Z + (tempData.trans.position.z * WORLD_UI_Z_OFFSET)));
                    Vector3 pos1 = AndroidManager.Instance.nguiCamera.ScreenToWorldPoint(pos0);
                    pos1.z = -985f;
                    item.transform.position = pos1;
                }

                if (showIcon == false) {
                    item.gameObject.SetActive(false);
                }

                if (SceneManager.instance.worldManager.buildingTileRoot.activeSelf == false) {
                    item.gameObject.SetActive(false);
                }
                #endregion
                break;
            case PRODUCE_STATUS.FRUIT:
                #region REFINE COMPLETE ICON BUBBLE
                UIButton item2 = (UIButton)Instantiate(bubbleIconPref);
                item2.transform.parent = AndroidManager.Instance.uipanel.transform;
                item2.transform.localScale = Variable.GetVector3(1, 1, 1);

                BubbleIconInfo tempData2 = new BubbleIconInfo();
                tempData2.trans = SceneManager.instance.worldManager.GetTileObjectTransform(tileObject.sequentialNo);
                tempData2.seqno = tileObject.sequentialNo;
                tempData2.state = tileObject.produceStatus;
                item2.GetComponent<Object_Data>().data = tempData2;

                UIButtonMessage button2 = item2.transform.GetComponent<UIButtonMessage>();
                button2.target = gameObject;
                T_Production _t = DB.instance.GetT_Production(tileObject.GetDEPLOY_INFO().productKey);
                SetIcon_NGUI(item2.transform.FindChild("Item Icon").GetComponent<UISprite>(), _t.ProItem.linkT_Item.Icon);
                arrBubbleIcon.Add(item2);

                CapsuleCollider col2 = (CapsuleCollider)tempData2.trans.collider;
                Vector3 pos4 = mainCamera.WorldToScreenPoint(Variable.GetVector3(tempData2.trans.position.x, tempData2.trans.position.y + (col2.height + WORLD_UI_Y_OFFSET), WORLD_UI_Z + (tempData2.trans.position.z * WORLD_UI_Z_OFFSET)));
                Vector3 pos5 = AndroidManager.Instance.nguiCamera.ScreenToWorldPoint(pos4);
                pos5.z = -985f;
                item2.transform.position = pos5;
                item2.GetComponent<UIDragCamera>().draggableCamera = GameObject.Find("View Camera").GetComponent<UIDraggableCamera>();

                if (showIcon == false) {
                    item2.gameObject.SetActive(false);
                }

                if (SceneManager.instance.worldManager.buildingTileRoot.activeSelf == false) {
                    item2.gameObject.SetActive(false);
                }
                #endregion
                break;
            case PRODUCE_STATUS.ROT:
                #region ROT ICON BUBBLE
                UIButton item3 = (UIButton)Instantiate(bubbleIconPref);
                item3.transform.parent = AndroidManager.Instance.uipanel.transform;
                item3.transform.localScale = Variable.GetVector3(1, 1, 1);

                BubbleIconInfo tempData3 = new BubbleIconInfo();
                tempData3.trans = SceneManager.instance.worldManager.GetTileObjectTransform(tileObject.sequentialNo);
                tempData3.seqno = tileObject.sequentialNo;
                tempData3.state = tileObject.produceStatus;
                item3.GetComponent<Object_Data>().data = tempData3;

                UIButtonMessage button3 = item3.transform.GetComponent<UIButtonMessage>();
                button3.target = gameObject;
                SetIcon_NGUI(item3.transform.FindChild("Item Icon").GetComponent<UISprite>(), "item_crop_rot_icon");
                arrBubbleIcon.Add(item3);

                CapsuleCollider col3 = (CapsuleCollider)tempData3.trans.collider;
                Vector3 pos6 = mainCamera.WorldToScreenPoint(Variable.GetVector3(tempData3.trans.position.x, tempData3.trans.position.y + (col3.height + WORLD_UI_Y_OFFSET), WORLD_UI_Z + (tempData3.trans.position.z * WORLD_UI_Z_OFFSET)));
                Vector3 pos7 = AndroidManager.Instance.nguiCamera.ScreenToWorldPoint(pos6);
                pos7.z = -985f;
                item3.transform.position = pos7;
                item3.GetComponent<UIDragCamera>().draggableCamera = GameObject.Find("View Camera").GetComponent<UIDraggableCamera>();

                if (showIcon == false) {
                    item3.gameObject.SetActive(false);
                }

                if (SceneManager.instance.worldManager.buildingTileRoot.activeSelf == false) {
                    item3.gameObject.SetActive(false);
                }
                #endregion
                break;
        }
    }

    /// <summary>
    /// Reads the cooperation status and key from the friend in the friend and intro scenes, which
    /// requires friendship, and from the player otherwise. It then builds one bubble for that
    /// status.
    /// </summary>
    void ChangeCooperationStatus(TileObject tileObject)
    {
        int status;
        int productKey;

        if (SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE ||
            SceneManager.instance.sceneStatus == SCENE_STATUS.INTRO_SCENE) {
            if (!FriendListScript_NGUI.IsMyFriend(FriendPlayerInfo.playerID))
                return;

            status = FriendPlayerInfo.playerInfo.COOP_Stat;
            productKey = FriendPlayerInfo.playerInfo.COOP_CD;
        } else {
            status = MyPlayerInfo.playerInfo.COOP_Stat;
            productKey = MyPlayerInfo.playerInfo.COOP_CD;
        }

        // FINISH, AVAILABLE, COMPLETE and STANBY always get a bubble; COOP_ING gets one only in a
        // friend's scene.
        switch (status) {
            case (int)COOP_STATUS.COOP_FINISH:
                #region COOP IS CLOSED
                UIButton item = (UIButton)Instantiate(bubbleIconPref);
                item.transform.parent = AndroidManager.Instance.uipanel.transform;
                item.transform.localScale = Variable.GetVector3(1, 1, 1);

                BubbleIconInfo tempData = new BubbleIconInfo();
                tempData.trans = SceneManager.instance.worldManager.GetTileObjectTransform(tileObject.sequentialNo);
                tempData.seqno = tileObject.sequentialNo;
                tempData.state = tileObject.produceStatus;
                item.GetComponent<Object_Data>().data = tempData;

                SetIcon_NGUI(item.transform.FindChild("Item Icon").GetComponent<UISprite>(), "coopclose_icon");
                arrBubbleIcon.Add(item);

                UIButtonMessage button = item.transform.GetComponent<UIButtonMessage>();
                button.target = gameObject;
                item.GetComponent<UIDragCamera>().draggableCamera = GameObject.Find("View Camera").GetComponent<UIDraggableCamera>();

                if (tempData.trans != null) {
                    CapsuleCollider col = (CapsuleCollider)tempData.trans.collider;
                    Vector3 pos0 = mainCamera.WorldToScreenPoint(Variable.GetVector3(tempData.trans.position.x, tempData.trans.position.y + (col.height + WORLD_UI_Y_OFFSET), WORLD_UI_Z + (tempData.trans.position.z * WORLD_UI_Z_OFFSET)));
                    Vector3 pos1 = AndroidManager.Instance.nguiCamera.ScreenToWorldPoint(pos0);
                    pos1.z = -985f;
                    item.transform.position = pos1;
                }

                if (showIcon == false) {
                    item.gameObject.SetActive(false);
                }

                if (SceneManager.instance.worldManager.buildingTileRoot.activeSelf == false) {
                    item.gameObject.SetActive(false);
                }
                #endregion
                break;
            case (int)COOP_STATUS.COOP_AVAILABLE:
                #region COOPERATION_AVAILABLE ICON BUBBLE
                UIButton item2 = (UIButton)Instantiate(bubbleIconPref);
                item2.transform.parent = AndroidManager.Instance.uipanel.transform;
                item2.transform.localScale = Variable.GetVector3(1, 1, 1);

                BubbleIconInfo tempData2 = new BubbleIconInfo();
                tempData2.trans = SceneManager.instance.worldManager.GetTileObjectTransform(tileObject.sequentialNo);
                tempData2.seqno = tileObject.sequentialNo;
                tempData2.state = tileObject.produceStatus;
                item2.GetComponent<Object_Data>().data = tempData2;

                UIButtonMessage button2 = item2.transform.GetComponent<UIButtonMessage>();
                button2.target = gameObject;

                SetIcon_NGUI(item2.transform.FindChild("Item Icon").GetComponent<UISprite>(), "zzz_icon");
                arrBubbleIcon.Add(item2);

                item2.GetComponent<UIDragCamera>().draggableCamera = GameObject.Find("View Camera").GetComponent<UIDraggableCamera>();

                if (tempData2.trans != null) {
                    CapsuleCollider col = (CapsuleCollider)tempData2.trans.collider;
                    Vector3 pos0 = mainCamera.WorldToScreenPoint(Variable.GetVector3(tempData2.trans.position.x, tempData2.trans.position.y + (col.height + WORLD_UI_Y_OFFSET), WORLD_UI_Z + (tempData2.trans.position.z * WORLD_UI_Z_OFFSET)));
                    Vector3 pos1 = AndroidManager.Instance.nguiCamera.ScreenToWorldPoint(pos0);
                    pos1.z = -985f;
                    item2.transform.position = pos1;
                }

                if (showIcon == false) {
                    item2.gameObject.SetActive(false);
                }

                if (SceneManager.instance.worldManager.buildingTileRoot.activeSelf == false) {
                    item2.gameObject.SetActive(false);
                }
                #endregion
                break;
            case (int)COOP_STATUS.COOP_ING:
                if (SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE) {
                    #region COOPERATION_ING ICON BUBBLE
                    UIButton item3 = (UIButton)Instantiate(bubbleIconPref);
                    item3.transform.parent = AndroidManager.Instance.uipanel.transform;
                    item3.transform.localScale = Variable.GetVector3(1, 1, 1);

                    BubbleIconInfo tempData3 = new BubbleIconInfo();
                    tempData3.trans = SceneManager.instance.worldManager.GetTileObjectTransform(tileObject.sequentialNo);
                    tempData3.seqno = tileObject.sequentialNo;
                    tempData3.state = tileObject.produceStatus;
                    item3.GetComponent<Object_Data>().data = tempData3;

                    UIButtonMessage button3 = item3.transform.GetComponent<UIButtonMessage>();
                    button3.target = gameObject;
                    SetIcon_NGUI(item3.transform.FindChild("Item Icon").GetComponent<UISprite>(), "cooping_icon");
                    arrBubbleIcon.Add(item3);

                    item3.GetComponent<UIDragCamera>().draggableCamera = GameObject.Find("View Camera").GetComponent<UIDraggableCamera>();

                    if (tempData3.trans != null) {
                        CapsuleCollider col = (CapsuleCollider)tempData3.trans.collider;
                        Vector3 pos0 = mainCamera.WorldToScreenPoint(Variable.GetVector3(tempData3.trans.position.x, tempData3.trans.position.y + (col.height + WORLD_UI_Y_OFFSET), WORLD_UI_Z + (tempData3.trans.position.z * WORLD_UI_Z_OFFSET)));
                        Vector3 pos1 = AndroidManager.Instance.nguiCamera.ScreenToWorldPoint(pos0);
                        pos1.z = -985f;
                        item3.transform.position = pos1;
                    }

                    if (showIcon == false) {
                        item3.gameObject.SetActive(false);
                    }

                    if (SceneManager.instance.worldManager.buildingTileRoot.activeSelf == false) {
                        item3.gameObject.SetActive(false);
                    }
                    #endregion
                }

                break;
            case (int)COOP_STATUS.COOP_COMPLETE:
                #region COOP IS COMPLETE
                DEPLOY_INFO tempDeploy = MyPlayerInfo.GetDeploy(tileObject.sequentialNo);
                T_Cooperation _t = DB.instance.GetT_Cooperation(productKey.ToString());
                string icon = string.Empty;

                // The completion icon comes from the produced thing's table, chosen by
                // ProObjectKind: 1 is an object, 2 an item and 3 a pet.
                switch (_t.ProObjectKind) {
                    case 1:
                        T_Object _object = DB.instance.GetT_Object(_t.ProObjectKey.ToString());
                        icon = _object.Icon;
                        break;
                    case 2:
                        T_Item _item = DB.instance.GetT_Item(_t.ProObjectKey.ToString());
                        icon = _item.Icon;
                        break;
                    case 3:
                        T_Pet _pet = DB.instance.GetT_Pet(_t.ProObjectKey.ToString());
                        icon = _pet.Icon;
                        break;
                }

                UIButton item4 = (UIButton)Instantiate(bubbleIconPref);
                item4.transform.parent = AndroidManager.Instance.uipanel.transform;
                item4.transform.localScale = Variable.GetVector3(1, 1, 1);

                BubbleIconInfo tempData4 = new BubbleIconInfo();
                tempData4.trans = SceneManager.instance.worldManager.GetTileObjectTransform(tileObject.sequentialNo);
                tempData4.seqno = tileObject.sequentialNo;
                tempData4.state = tileObject.produceStatus;
                item4.GetComponent<Object_Data>().data = tempData4;

                UIButtonMessage button4 = item4.transform.GetComponent<UIButtonMessage>();
                button4.target = gameObject;
                SetIcon_NGUI(item4.transform.FindChild("Item Icon").GetComponent<UISprite>(), icon);
                arrBubbleIcon.Add(item4);

                item4.GetComponent<UIDragCamera>().draggableCamera = GameObject.Find("View Camera").GetComponent<UIDraggableCamera>();

                if (tempData4.trans != null) {
                    CapsuleCollider col = (CapsuleCollider)tempData4.trans.collider;
                    Vector3 pos0 = mainCamera.WorldToScreenPoint(Variable.GetVector3(tempData4.trans.position.x, tempData4.trans.position.y + (col.height + WORLD_UI_Y_OFFSET), WORLD_UI_Z + (tempData4.trans.position.z * WORLD_UI_Z_OFFSET)));
                    Vector3 pos1 = AndroidManager.Instance.nguiCamera.ScreenToWorldPoint(pos0);
                    pos1.z = -985f;
                    item4.transform.position = pos1;
                }

                if (showIcon == false) {
                    item4.gameObject.SetActive(false);
                }

                if (SceneManager.instance.worldManager.buildingTileRoot.activeSelf == false) {
                    item4.gameObject.SetActive(false);
                }
                #endregion
                break;
            case (int)COOP_STATUS.COOP_STANBY:
                #region COOP IS FAILED
                UIButton item5 = (UIButton)Instantiate(bubbleIconPref);
                item5.transform.parent = AndroidManager.Instance.uipanel.transform;
                item5.transform.localScale = Variable.GetVector3(1, 1, 1);

                BubbleIconInfo tempData5 = new BubbleIconInfo();
                tempData5.trans = SceneManager.instance.worldManager.GetTileObjectTransform(tileObject.sequentialNo);
                tempData5.seqno = tileObject.sequentialNo;
                tempData5.state = tileObject.produceStatus;
                item5.GetComponent<Object_Data>().data = tempData5;

                UIButtonMessage button5 = item5.transform.GetComponent<UIButtonMessage>();
                button5.target = gameObject;

                SetIcon_NGUI(item5.transform.FindChild("Item Icon").GetComponent<UISprite>(), "coopfailed_icon");
                arrBubbleIcon.Add(item5);

                item5.GetComponent<UIDragCamera>().draggableCamera = GameObject.Find("View Camera").GetComponent<UIDraggableCamera>();

                if (tempData5.trans != null) {
                    CapsuleCollider col = (CapsuleCollider)tempData5.trans.collider;
                    Vector3 pos0 = mainCamera.WorldToScreenPoint(Variable.GetVector3(tempData5.trans.position.x, tempData5.trans.position.y + (col.height + WORLD_UI_Y_OFFSET), WORLD_UI_Z + (tempData5.trans.position.z * WORLD_UI_Z_OFFSET)));
                    Vector3 pos1 = AndroidManager.Instance.nguiCamera.ScreenToWorldPoint(pos0);
                    pos1.z = -985f;
                    item5.transform.position = pos1;
                }

                if (showIcon == false) {
                    item5.gameObject.SetActive(false);
                }

                if (SceneManager.instance.worldManager.buildingTileRoot.activeSelf == false) {
                    item5.gameObject.SetActive(false);
                }
                #endregion
                break;
        }
    }

    /// <summary>
    /// EMPTY shows 'zzz_icon' and ADVENTURE_END shows a reward icon chosen by the object's
    /// KeyIndex. A running adventure has no bubble.
    /// </summary>
    void ChangeAdventureStatus(TileObject tileObject)
    {
        switch (tileObject.produceStatus) {
            case PRODUCE_STATUS.EMPTY:
                #region START SETTING ICON BUBBLE
                UIButton item = (UIButton)Instantiate(bubbleIconPref);
                item.transform.parent = AndroidManager.Instance.uipanel.transform;
                item.transform.localScale = Variable.GetVector3(1, 1, 1);

                BubbleIconInfo tempData = new BubbleIconInfo();
                tempData.trans = SceneManager.instance.worldManager.GetTileObjectTransform(tileObject.sequentialNo);
                tempData.seqno = tileObject.sequentialNo;
                tempData.state = tileObject.produceStatus;
                item.GetComponent<Object_Data>().data = tempData;

                UIButtonMessage button = item.transform.GetComponent<UIButtonMessage>();
                button.target = gameObject;

                SetIcon_NGUI(item.transform.FindChild("Item Icon").GetComponent<UISprite>(), "zzz_icon");
                arrBubbleIcon.Add(item);

                CapsuleCollider col = (CapsuleCollider)tempData.trans.collider;
                Vector3 pos0 = mainCamera.WorldToScreenPoint(Variable.GetVector3(tempData.trans.position.x, tempData.trans.position.y + (col.height + WORLD_UI_Y_OFFSET), WORLD_UI_Z + (tempData.trans.position.z * WORLD_UI_Z_OFFSET)));
                Vector3 pos1 = AndroidManager.Instance.nguiCamera.ScreenToWorldPoint(pos0);
                pos1.z = -985f;
                item.transform.position = pos1;

                // The bubble is activated explicitly, then the visibility checks below may switch
                // it off again.
                item.gameObject.SetActive(true);

                item.GetComponent<UIDragCamera>().draggableCamera = GameObject.Find("View Camera").GetComponent<UIDraggableCamera>();

                if (showIcon == false) {
                    item.gameObject.SetActive(false);
                }

                if (SceneManager.instance.worldManager.buildingTileRoot.activeSelf == false) {
                    item.gameObject.SetActive(false);
                }
                #endregion
                break;
            case PRODUCE_STATUS.ADVENTURE_END:
                #region ADVANTURE IS COMPLETE
                UIButton item2 = (UIButton)Instantiate(bubbleIconPref);
                item2.transform.parent = AndroidManager.Instance.uipanel.transform;
                item2.transform.localScale = Variable.GetVector3(1, 1, 1);

                BubbleIconInfo tempData2 = new BubbleIconInfo();
                tempData2.trans = SceneManager.instance.worldManager.GetTileObjectTransform(tileObject.sequentialNo);
                tempData2.seqno = tileObject.sequentialNo;
                tempData2.state = tileObject.produceStatus;
                item2.GetComponent<Object_Data>().data = tempData2;

                UIButtonMessage button2 = item2.transform.GetComponent<UIButtonMessage>();
                button2.target = gameObject;
                // KeyIndex '14000' uses the mushroom sprite; every other adventure object uses the
                // golden egg sprite.
                if (tileObject.objectData.KeyIndex == "14000") {
                    SetIcon_NGUI(item2.transform.FindChild("Item Icon").GetComponent<UISprite>(), "item_adven_mushroom_icon");
                } else {
                    SetIcon_NGUI(item2.transform.FindChild("Item Icon").GetComponent<UISprite>(), "item_adven_goldenegg_icon");
                }

                arrBubbleIcon.Add(item2);

                CapsuleCollider col2 = (CapsuleCollider)tempData2.trans.collider;
                Vector3 pos4 = mainCamera.WorldToScreenPoint(Variable.GetVector3(tempData2.trans.position.x, tempData2.trans.position.y + (col2.height + WORLD_UI_Y_OFFSET), WORLD_UI_Z + (tempData2.trans.position.z * WORLD_UI_Z_OFFSET)));
                Vector3 pos5 = AndroidManager.Instance.nguiCamera.ScreenToWorldPoint(pos4);
                pos5.z = -985f;
                item2.transform.position = pos5;

                item2.GetComponent<UIDragCamera>().draggableCamera = GameObject.Find("View Camera").GetComponent<UIDraggableCamera>();

                if (showIcon == false) {
                    item2.gameObject.SetActive(false);
                }

                if (SceneManager.instance.worldManager.buildingTileRoot.activeSelf == false) {
                    item2.gameObject.SetActive(false);
                }
                #endregion
                break;
        }
    }

    /// <summary>
    /// Only FRUIT gets a bubble. Its 'Item Icon' sprite is not set here, so it shows whatever the
    /// prefab holds.
    /// </summary>
    void ChangeLandMarkStatus(TileObject tileObject)
    {
        PRODUCE_STATUS status = tileObject.produceStatus;
        switch (status) {
            case PRODUCE_STATUS.FRUIT:
                #region HARVEST ICON BUBBLE
                UIButton item = (UIButton)Instantiate(bubbleIconPref);
                item.transform.parent = AndroidManager.Instance.uipanel.transform;
                item.transform.localScale = Variable.GetVector3(1, 1, 1);

                BubbleIconInfo tempData = new BubbleIconInfo();
                tempData.trans = SceneManager.instance.worldManager.GetTileObjectTransform(tileObject.sequentialNo);
                tempData.seqno = tileObject.sequentialNo;
                tempData.state = tileObject.produceStatus;
                item.GetComponent<Object_Data>().data = tempData;

                UIButtonMessage button = item.transform.GetComponent<UIButtonMessage>();
                button.target = gameObject;
                arrBubbleIcon.Add(item);

                CapsuleCollider col = (CapsuleCollider)tempData.trans.collider;
                Vector3 pos0 = mainCamera.WorldToScreenPoint(Variable.GetVector3(tempData.trans.position.x, tempData.trans.position.y + (col.height + WORLD_UI_Y_OFFSET), WORLD_UI_Z + (tempData.trans.position.z * WORLD_UI_Z_OFFSET)));
                Vector3 pos1 = AndroidManager.Instance.nguiCamera.ScreenToWorldPoint(pos0);
                pos1.z = -985f;
                item.transform.position = pos1;
                item.GetComponent<UIDragCamera>().draggableCamera = GameObject.Find("View Camera").GetComponent<UIDraggableCamera>();

                if (showIcon == false) {
                    item.gameObject.SetActive(false);
                }

                if (SceneManager.instance.worldManager.buildingTileRoot.activeSelf == false) {
                    item.gameObject.SetActive(false);
                }
                #endregion
                break;
        }
    }

    /// <summary>
    /// Destroys every bubble and progress bar and empties both lists; drop icons keep running.
    /// </summary>
    public void RemoveWorldIconAll()
    {
        foreach (UIButton item in arrBubbleIcon) {
            Destroy(item.gameObject);
        }
        arrBubbleIcon.Clear();

        foreach (UISlider item in progressBar) {
            Destroy(item.gameObject);
        }
        progressBar.Clear();
    }

    /// <summary>
    /// Destroys the first bubble whose seqno matches the tile, and for production-like types also
    /// the first matching progress bar. Tiles without objectData are ignored.
    /// </summary>
    public void RemoveWorldIcon(TileObject tileObject)
    {
        if (tileObject.objectData == null) {
            return;
        }

        switch ((WORLD_OBJECT_TYPE)tileObject.objectData.WorldObjectType) {
            case WORLD_OBJECT_TYPE.NORMAL:
                break;
            case WORLD_OBJECT_TYPE.FENCE:
                break;
            case WORLD_OBJECT_TYPE.WATER:
                break;
            case WORLD_OBJECT_TYPE.FARM:
            case WORLD_OBJECT_TYPE.PRODUCTION:
            case WORLD_OBJECT_TYPE.PRODUCTION3:
            case WORLD_OBJECT_TYPE.COMPOUND:
            case WORLD_OBJECT_TYPE.LANDMARK:
            case WORLD_OBJECT_TYPE.UCC_PICTURE:
            case WORLD_OBJECT_TYPE.MAGIC_BAG:
                // Stopping at the first match relies on each tile having at most one bubble in the
                // list.
                for (int i = 0; i < arrBubbleIcon.Count; i++) {
                    UIButton icon = arrBubbleIcon[i];
                    BubbleIconInfo info = (BubbleIconInfo)icon.GetComponent<Object_Data>().data;
                    if (info.seqno == tileObject.sequentialNo) {
                        arrBubbleIcon.RemoveAt(i);
                        Destroy(icon.gameObject);
                        break;
                    }
                }

                for (int i = 0; i < progressBar.Count; i++) {
                    UISlider icon = progressBar[i].GetComponent<UISlider>();
                    BubbleIconInfo info = (BubbleIconInfo)icon.GetComponent<Object_Data>().data;
                    if (info.seqno == tileObject.sequentialNo) {
                        progressBar.RemoveAt(i);
                        Destroy(icon.gameObject);
                        break;
                    }
                }
                break;
            // Cooperation and adventure tiles lose only their bubble; any progress bar of theirs
            // stays. SCARECROW and the other unlisted types lose nothing.
            case WORLD_OBJECT_TYPE.COOPERATION:
                for (int i = 0; i < arrBubbleIcon.Count; i++) {
                    UIButton icon = arrBubbleIcon[i];
                    BubbleIconInfo info = (BubbleIconInfo)icon.GetComponent<Object_Data>().data;
                    if (info.seqno == tileObject.sequentialNo) {
                        arrBubbleIcon.RemoveAt(i);
                        Destroy(icon.gameObject);
                        break;
                    }
                }
                break;
            case WORLD_OBJECT_TYPE.ADVENTURE:
                for (int i = 0; i < arrBubbleIcon.Count; i++) {
                    UIButton icon = arrBubbleIcon[i];
                    BubbleIconInfo info = (BubbleIconInfo)icon.GetComponent<Object_Data>().data;
                    if (info.seqno == tileObject.sequentialNo) {
                        arrBubbleIcon.RemoveAt(i);
                        Destroy(icon.gameObject);
                        break;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Bubble press handler. It is ignored in a friend's scene; otherwise it tells InputManager
    /// that an icon is being pressed.
    /// </summary>
    void WorldIconPress()
    {
        if (SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE) {
            return;
        }

        InputManager.instance.SetIconPress();
    }

    /// <summary>
    /// Bubble release handler. It maps the released bubble back to its tile through the stored
    /// seqno and runs the normal tap flow.
    /// </summary>
    void WorldIconRelease(GameObject go)
    {
        // 같은 화면상에 빌딩들이 겹치는 경우에 틀릴 수 있다.
        UIButton _icon = go.transform.GetComponent<UIButton>();
        BubbleIconInfo tempData = (BubbleIconInfo)_icon.GetComponent<Object_Data>().data;
        TileObject _t = SceneManager.instance.worldManager.tileObjectDictionary[tempData.seqno];
        PickObject(_t);
    }

    /// <summary>
    /// Returns the first bubble for the tile, for production-like types only. COOPERATION,
    /// ADVENTURE and all other types return null even when a bubble exists.
    /// </summary>
    public UIButton GetWorldIcon(TileObject tileObject)
    {
        if (tileObject.objectData == null) {
            return null;
        }

        switch ((WORLD_OBJECT_TYPE)tileObject.objectData.WorldObjectType) {
            case WORLD_OBJECT_TYPE.NORMAL:
                break;
            case WORLD_OBJECT_TYPE.FENCE:
                break;
            case WORLD_OBJECT_TYPE.WATER:
                break;
            case WORLD_OBJECT_TYPE.FARM:
            case WORLD_OBJECT_TYPE.PRODUCTION:
            case WORLD_OBJECT_TYPE.PRODUCTION3:
            case WORLD_OBJECT_TYPE.COMPOUND:
            case WORLD_OBJECT_TYPE.LANDMARK:
            case WORLD_OBJECT_TYPE.UCC_PICTURE:
            case WORLD_OBJECT_TYPE.MAGIC_BAG:
                for (int i = 0; i < arrBubbleIcon.Count; i++) {
                    UIButton icon = arrBubbleIcon[i];
                    BubbleIconInfo info = (BubbleIconInfo)icon.GetComponent<Object_Data>().data;
                    if (info.seqno == tileObject.sequentialNo) {
                        return icon;
                    }
                }
                break;
        }

        return null;
    }

    /// <summary>
    /// Dims the first bubble for seqNO to half opacity at once. The zero-length TweenAlpha, the
    /// sprite alpha and the sprite color's alpha are all set to 0.5.
    /// </summary>
    public void SetAlphaProStatusIcon(int seqNO)
    {
        for(int i = 0; i < arrBubbleIcon.Count; i ++)
        {
            UIButton icon = arrBubbleIcon[i];
            BubbleIconInfo info = (BubbleIconInfo)icon.GetComponent<Object_Data>().data;
            if (info.seqno == seqNO) {
                UISprite sprite = icon.transform.FindChild("Item Icon").GetComponent<UISprite>();
                TweenAlpha.Begin(icon.gameObject, 0, 0.5f);
                sprite.alpha = 0.5f;
                sprite.color = Variable.GetColor(sprite.color.r, sprite.color.g, sprite.color.b, 0.5f);
                break;
            }
        }
    }

    /// <summary>
    /// Repositions bubbles only in frames where the main camera moved or changed orthographic size,
    /// then stores the new position and size. Bubbles without a tile transform keep their last
    /// position.
    /// </summary>
    private void UpdateWorldIconPos()
    {
        if (mainCamera != null) {
            if (mainCameraPrePos != mainCamera.transform.position || mainCameraPreSize != mainCamera.orthographicSize) {
                for (int i = 0; i < arrBubbleIcon.Count; i++) {
                    UIButton icon = arrBubbleIcon[i];
                    BubbleIconInfo tempData = (BubbleIconInfo)icon.GetComponent<Object_Data>().data;
                    if (tempData.trans != null) {
                        CapsuleCollider col = (CapsuleCollider)tempData.trans.collider;
                        Vector3 pos0 = mainCamera.WorldToScreenPoint(Variable.GetVector3(tempData.trans.position.x, tempData.trans.position.y + (col.height + WORLD_UI_Y_OFFSET), WORLD_UI_Z + (tempData.trans.position.z * WORLD_UI_Z_OFFSET)));
                        Vector3 pos1 = AndroidManager.Instance.nguiCamera.ScreenToWorldPoint(pos0);
                        pos1.z = -985f;
                        icon.transform.position = pos1;

                        // The bubble's depth is re-sorted after each move.
                        SceneManager.instance.worldManager.DepthSortManager(icon.gameObject);
                    }
                }
                mainCameraPrePos = mainCamera.transform.position;
                mainCameraPreSize = mainCamera.orthographicSize;
            }
        }
    }

    /// <summary>
    /// Does nothing when icons are already visible or design mode is on. Otherwise it reactivates
    /// every bubble and bar and fades each to full alpha over 1 s.
    /// </summary>
    public void ShowIcon()
    {
        if (showIcon || SceneManager.instance.worldManager.isDesignMode) {
            return;
        }
        showIcon = true;

        for (int i = 0; i < arrBubbleIcon.Count; i++) {
            UIButton icon = (UIButton)arrBubbleIcon[i];
            icon.gameObject.SetActive(true);

            TweenAlpha.Begin(icon.gameObject, 1f, 1f);
        }

        for (int i = 0; i < progressBar.Count; i++) {
            UISlider icon = progressBar[i].GetComponent<UISlider>();
            icon.gameObject.SetActive(true);

            TweenAlpha.Begin(icon.gameObject, 1f, 1f);
        }
    }

    /// <summary>
    /// Does nothing when icons are already hidden. Otherwise it deactivates every bubble and bar at
    /// once and starts a 1 s fade to 0 on each.
    /// </summary>
    public void HideIcon()
    {
        if (!showIcon) {
            return;
        }
        showIcon = false;

        for (int i = 0; i < arrBubbleIcon.Count; i++) {
            UIButton icon = (UIButton)arrBubbleIcon[i];
            icon.gameObject.SetActive(false);

            TweenAlpha.Begin(icon.gameObject, 1f, 0f);
        }

        for (int i = 0; i < progressBar.Count; i++) {
            UISlider icon = progressBar[i].GetComponent<UISlider>();
            icon.gameObject.SetActive(false);
            
            TweenAlpha.Begin(icon.gameObject, 1f, 0f);
        }
    }

    /// <summary>
    /// adjoin decides the outcome. An adjoining sector is stored in SelectSector and opens the
    /// extend panel; a non-adjoining one shows the extend-failed popup.
    /// </summary>
    public void PickSector(string key, bool adjoin)
    {
        if (adjoin) {
            MainUIScript_NGUI.instance.SelectSector = key;
            UIManagerScript.instance.ShowPanel(UI_PANEL.WORLDEXTEND_PANEL);
        } else {
            PopupManager.instance.ShowPopup(POPUP.TYPE0, DB.instance.GetString("STR015"), StringManager.instance.GetString("WORLD_EXTEND_FAIL"));
        }
    }

    /// <summary>
    /// Shorthand that passes pointType -1, which hides the icon sprite.
    /// </summary>
    public void ShowNumber(Vector2 pos, int number)
    {
        ShowNumber(pos, number, -1);
    }

    /// <summary>
    /// Spawns a floating number at pos, 0.3 higher and at z -900, which rises WORLD_UI_Z local
    /// units over 1 s. Its scale is 1 divided by the NGUI camera's orthographic size, so 0.5 at
    /// size 2.
    /// </summary>
    public void ShowNumber(Vector2 pos, int number, int pointType)
    {
        GameObject obj = (GameObject)Instantiate(numberPref);
        obj.transform.parent = gameObject.transform.parent.transform;
        obj.transform.localScale = Vector3.one / AndroidManager.Instance.nguiCamera.orthographicSize;
        obj.transform.position = Variable.GetVector3(pos.x, pos.y + 0.3f, -900f);

        // Routes the prefab's alpha tween event to this component.
        obj.GetComponent<TweenAlpha>().eventReceiver = gameObject;

        TweenPosition.Begin(obj, 1, new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y + WORLD_UI_Z, obj.transform.localPosition.z));

        UISprite sprite = obj.transform.FindChild("Sprite (item_crop_wheat_icon)").GetComponent<UISprite>();
        // pointType picks the icon: 1 gamemoney, 2 cashmoney, 3 exp, 6 time_icon, 7 level_pet. -1
        // and any other value hide it.
        switch (pointType) {
            case -1:
                sprite.gameObject.SetActive(false);
                break;
            case 1:
                SetIcon_NGUI(sprite, "gamemoney");
                break;
            case 2:
                SetIcon_NGUI(sprite, "cashmoney");
                break;
            case 3:
                SetIcon_NGUI(sprite, "exp");
                break;
            case 7:
                SetIcon_NGUI(sprite, "level_pet");
                break;
            case 6:
                SetIcon_NGUI(sprite, "time_icon");
                break;
            default:
                sprite.gameObject.SetActive(false);
                break;
        }

        UILabel numberLabel = obj.transform.FindChild("Number").GetComponent<UILabel>();
        // Zero and positive numbers are blue with a '+', except type 7, which shows the bare
        // number. Negatives are red, and type 6 shows '-' plus the time string of the magnitude,
        // so -90 becomes '-' followed by GetTimeString(90).
        if (number >= 0) {
            numberLabel.color = Variable.GetColor(0, 0, 1f);
            if (pointType == 7) {
                numberLabel.text = number.ToString();
            } else {
                numberLabel.text = "+" + number.ToString();
            }
        } else {
            numberLabel.color = Variable.GetColor(1f, 0, 0);
            if(pointType == 6) { //타이머 표시인출력 방식
                numberLabel.text = "-" + MainUIScript_NGUI.instance.GetTimeString(-number);
            } else {
                numberLabel.text = number.ToString();
            }
        }
    }

    /// <summary>
    /// Uses gageBarTime as the duration.
    /// </summary>
    public void AddProgressBar(TileObject tileObject)
    {
        AddProgressBar(tileObject, gageBarTime);
    }

    /// <summary>
    /// Creates a progress bar for the tile, stamped with the current time. It is placed through
    /// SetObjectParent for the tile's layer, then parented to the anchor; UpdateProgressBar fills
    /// and removes it.
    /// </summary>
    public void AddProgressBar(TileObject tileObject, float duration)
    {
        UISlider item = (UISlider)Instantiate(proBarPref);
        UISlider slider = item.GetComponent<UISlider>();

        BubbleIconInfo tempData = new BubbleIconInfo();
        tempData.trans = SceneManager.instance.worldManager.GetTileObjectTransform(tileObject.sequentialNo);
        tempData.seqno = tileObject.sequentialNo;
        tempData.time = Time.time;
        slider.GetComponent<Object_Data>().data = tempData;
        tileObject.SetObjectParent(item.transform, (OBJECT_LAYER)tileObject.objectData.Layer);
        item.transform.parent = AndroidManager.Instance.anchor.transform;
        slider.value = 0f;
        item.transform.FindChild("control").GetComponent<UILabel>().text = string.Empty;
        progressBar.Add(item);

        // While icons are hidden a new bar starts inactive, except in tutorial mode. An inactive
        // building root hides it in every mode.
        if (showIcon == false && !TUTORIAL_TABLE.IsTutorialMode()){
            item.gameObject.SetActive(false);
        }

        if (SceneManager.instance.worldManager.buildingTileRoot.activeSelf == false) {
            item.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Every frame, each bar is re-anchored above its tile, filled by elapsed time and destroyed
    /// once full.
    /// </summary>
    private void UpdateProgressBar()
    {
        for (int i = 0; i < progressBar.Count; i++) {
            UISlider icon = progressBar[i].GetComponent<UISlider>();
            UISlider slider = icon.transform.GetComponent<UISlider>();
            UILabel percentLabel = icon.transform.FindChild("Per").GetComponent<UILabel>();
            UILabel stage = icon.transform.FindChild("State").GetComponent<UILabel>();
            BubbleIconInfo tempData = (BubbleIconInfo)slider.GetComponent<Object_Data>().data;
            icon.transform.localScale = Vector3.one;

            // Fill time is fixed at 1 s. After 0.25 s the bar shows 0.25 and '25%', and it is
            // removed in the first frame at or past 1.
            float _time = 1f; // 진행시간  = 실제 시간(초)

            // The tile transform is fetched again every frame by seqno, rather than kept from
            // creation.
            tempData.trans = SceneManager.instance.worldManager.GetTileObjectTransform(tempData.seqno);
            CapsuleCollider col = (CapsuleCollider)tempData.trans.collider;
            // Same projection as the bubbles, but the z from the NGUI camera is kept instead of
            // being pinned.
            Vector3 pos0 = mainCamera.WorldToScreenPoint(Variable.GetVector3(tempData.trans.position.x, tempData.trans.position.y + (col.height + WORLD_UI_Y_OFFSET), WORLD_UI_Z + (tempData.trans.position.z * WORLD_UI_Z_OFFSET)));
            Vector3 pos1 = AndroidManager.Instance.nguiCamera.ScreenToWorldPoint(pos0);
            icon.transform.position = pos1;
            
            slider.value = (Time.time - tempData.time) / _time;
            percentLabel.text = ((int)(slider.value * 100f)).ToString() + "%";

            PRODUCE_STATUS produceStatus = tempData.state;

            stage.text = DB.instance.GetString("STR051");

            if (slider.value >= 1f) {
                progressBar.RemoveAt(i);
                Destroy(icon.gameObject);
            }
        }
    }

    /// <summary>
    /// Queues CT_SCARECROW_HARVEST for every deployed farm, production, production3, scarecrow or
    /// scarecrow1 object whose status is FRUIT. It queues CT_SCARECROW_ADVENTURE_END for every
    /// adventure object whose status equals ADVENTURE_END.
    /// </summary>
    public void AllHarvest()
    {
        // Walks MyPlayerInfo.deploy with its enumerator for Count steps. The keys are tile seqnos,
        // used to find each TileObject.
        Dictionary<int, DEPLOY_INFO>.Enumerator enumerator = MyPlayerInfo.deploy.GetEnumerator();
        for (int i = 0; i < MyPlayerInfo.deploy.Count; i++) {
            enumerator.MoveNext();
            T_Object _t = DB.instance.GetT_Object(enumerator.Current.Value.objCD.ToString());

            if (_t != null &&
                ((_t.WorldObjectType == (int)WORLD_OBJECT_TYPE.FARM) || 
                (_t.WorldObjectType == (int)WORLD_OBJECT_TYPE.PRODUCTION) || 
                (_t.WorldObjectType == (int)WORLD_OBJECT_TYPE.PRODUCTION3) || 
                (_t.WorldObjectType == (int)WORLD_OBJECT_TYPE.SCARECROW) || 
                (_t.WorldObjectType == (int)WORLD_OBJECT_TYPE.SCARECROW1)) &&
                enumerator.Current.Value.objstatus == (int)DEPLOY_OBJ_STATUS.FRUIT) {
                TileObject tileObject = SceneManager.instance.worldManager.tileObjectDictionary[enumerator.Current.Key];
                CommanderController.instance.AddCommand(CommanderController.COMMMAND_TYPE.CT_SCARECROW_HARVEST, tileObject, SceneManager.instance.worldManager.GetTileObjectTransform(tileObject.sequentialNo).position);
            }

            if(_t != null && _t.WorldObjectType == (int)WORLD_OBJECT_TYPE.ADVENTURE) {
                if (enumerator.Current.Value.objstatus == (int)PRODUCE_STATUS.ADVENTURE_END) {
                    TileObject tileObject = SceneManager.instance.worldManager.tileObjectDictionary[enumerator.Current.Key];
                    CommanderController.instance.AddCommand(CommanderController.COMMMAND_TYPE.CT_SCARECROW_ADVENTURE_END, tileObject, SceneManager.instance.worldManager.GetTileObjectTransform(tileObject.sequentialNo).position);
                }
            }
        }
    }

    /// <summary>
    /// Waits scarecrowGageBarTime, then completes the tile as an adventure or a production
    /// according to its type. A cheer effect plays 1 unit in front of the tile.
    /// </summary>
    IEnumerator HarvestCor(TileObject tileObject)
    {
        yield return new WaitForSeconds(scarecrowGageBarTime);
        if (tileObject.objectData.WorldObjectType == (int)WORLD_OBJECT_TYPE.ADVENTURE) {
            instance.AdventureComplete(tileObject);
        } else {
            instance.ProductComplete(tileObject);
        }

        Transform trans = SceneManager.instance.worldManager.GetTileObjectTransform(tileObject.sequentialNo);

        GameManager.instance.LoadPrefap("Effect/Cheerup0_EFT_Prefab", Variable.GetVector3(trans.position.x, trans.position.y, trans.position.z - 1f), Quaternion.identity);
    }

    /// <summary>
    /// For each rotten deployed object, the bubble is removed, a progress bar is shown and
    /// RotClearCor is started to harvest it after gageBarTime.
    /// </summary>
    public void AllRotClear()
    {
        Dictionary<int, DEPLOY_INFO>.Enumerator enumerator = MyPlayerInfo.deploy.GetEnumerator();
        for (int i = 0; i < MyPlayerInfo.deploy.Count; i++) {
            enumerator.MoveNext();
            T_Object _t = DB.instance.GetT_Object(enumerator.Current.Value.objCD.ToString());

            if (_t != null && enumerator.Current.Value.objstatus == (int)DEPLOY_OBJ_STATUS.ROT) {
                TileObject tileObject = SceneManager.instance.worldManager.tileObjectDictionary[enumerator.Current.Key];
                RemoveWorldIcon(tileObject);
                AddProgressBar(tileObject);
                // Started by name, with the tile as its single argument.
                StartCoroutine("RotClearCor", tileObject);
            }
        }
    }

    /// <summary>
    /// Harvest after the delay clears the rotten crop, followed by the cheer effect at the tile.
    /// </summary>
    IEnumerator RotClearCor(TileObject tileObject)
    {
        yield return new WaitForSeconds(gageBarTime);
        tileObject.Harvest();

        Transform trans = SceneManager.instance.worldManager.GetTileObjectTransform(tileObject.sequentialNo);

        GameManager.instance.LoadPrefap("Effect/Cheerup0_EFT_Prefab", Variable.GetVector3(trans.position.x, trans.position.y, trans.position.z - 1f), Quaternion.identity);
    }

    /// <summary>
    /// Plants productKey on every empty farm. The key is stored on the tile, the bubble removed and
    /// a progress bar shown, and FarmSeedCor applies the planting after gageBarTime.
    /// </summary>
    public void AllFarmSeed(string productKey)
    {
        Dictionary<int, DEPLOY_INFO>.Enumerator enumerator = MyPlayerInfo.deploy.GetEnumerator();
        for (int i = 0; i < MyPlayerInfo.deploy.Count; i++) {
            enumerator.MoveNext();
            T_Object _t = DB.instance.GetT_Object(enumerator.Current.Value.objCD.ToString());

            if (_t != null && _t.WorldObjectType == (int)WORLD_OBJECT_TYPE.FARM) {
                if (enumerator.Current.Value.objstatus == (int)DEPLOY_OBJ_STATUS.EMPTY) {
                    TileObject tileObject = SceneManager.instance.worldManager.tileObjectDictionary[enumerator.Current.Key];
                    tileObject.lastProductKey = productKey;
                    RemoveWorldIcon(tileObject);
                    AddProgressBar(tileObject);
                    StartCoroutine("FarmSeedCor", tileObject);
                }
            }
        }
    }

    /// <summary>
    /// Starts production, then writes the planted key, the current time as issue time and petSeq 0
    /// into the deploy record before storing it back on the tile.
    /// </summary>
    IEnumerator FarmSeedCor(TileObject tileObject)
    {
        yield return new WaitForSeconds(gageBarTime);
        tileObject.SetProduction();
        DEPLOY_INFO deployInfo = tileObject.GetDEPLOY_INFO();
        deployInfo.productKey = tileObject.lastProductKey;
        deployInfo.issue_DT = TSUtil.NowUnixTime();
        deployInfo.petSeq = 0;
        // int.Parse requires the product key to be numeric; the quest check counts this planting
        // under QUEST_CONDITION.PRODUCT.
        MainUIScript_NGUI.instance.CheckQuestProgress((int)QUEST_CONDITION.PRODUCT, int.Parse(tileObject.lastProductKey));
        tileObject.SetDEPLOY_INFO(deployInfo);

        Transform trans = SceneManager.instance.worldManager.GetTileObjectTransform(tileObject.sequentialNo);

        GameManager.instance.LoadPrefap("Effect/Cheerup0_EFT_Prefab", Variable.GetVector3(trans.position.x, trans.position.y, trans.position.z - 1f), Quaternion.identity);
    }

    /// <summary>
    /// Empties the drop, bubble and bar lists and deactivates every pooled sprite. Unlike
    /// RemoveWorldIconAll, it does not destroy any bubble or bar objects.
    /// </summary>
    public void Reset()
    {
        dropItem.Clear();
        arrBubbleIcon.Clear();
        progressBar.Clear();

        for (int i = 0; i < dropIconPool.Count; i++) {
            UISprite tempSprite = dropIconPool[i].GetComponent<UISprite>();
            tempSprite.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Searches the six atlases in a fixed order (item, object, pet, pet look, GUI, GUI2) and
    /// assigns the first one that contains spriteName. When none does, the sprite is left
    /// unchanged.
    /// </summary>
    public void SetIcon_NGUI(UISprite icon, string spriteName)
    {
        if (NGUI_ItemIcon.GetSprite(spriteName) != null) {
            icon.atlas = NGUI_ItemIcon;
            icon.spriteName = spriteName;
        } else if (NGUI_ObjectIcon.GetSprite(spriteName) != null) {
            icon.atlas = NGUI_ObjectIcon;
            icon.spriteName = spriteName;
        } else if (NGUI_PetIcon.GetSprite(spriteName) != null) {
            icon.atlas = NGUI_PetIcon;
            icon.spriteName = spriteName;
        } else if (NGUI_PetLookIcon.GetSprite(spriteName) != null) {
            icon.atlas = NGUI_PetLookIcon;
            icon.spriteName = spriteName;
        } else if (NGUI_GUI.GetSprite(spriteName) != null) {
            icon.atlas = NGUI_GUI;
            icon.spriteName = spriteName;
        } else if (NGUI_GUI2.GetSprite(spriteName) != null) {
            icon.atlas = NGUI_GUI2;
            icon.spriteName = spriteName;
        }
    }

    /// <summary>
    /// Destroys every object tagged 'Number' in the scene at once, which includes all popups
    /// created by ShowNumber.
    /// </summary>
    void DestroyNumber()
    {
        GameObject[] numbers = GameObject.FindGameObjectsWithTag("Number");
        if (numbers.Length > 0) {
            for (int i = 0; i < numbers.Length; i++) {
                Destroy(numbers[i]);
            }
        }
    }
}
