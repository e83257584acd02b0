/*
 * Drives a landmark upgrade window in Unity with NGUI. Start localizes one label, hides the three
 * cost slots, and then calls Show. Show loads the player's landmark deployment, the current and
 * next object records, the current and next level records, and the type-4 production entry for the
 * current object. It then chooses a panel from the deployment status. The info panel checks cost,
 * items, player level and the level cap, while the progress panel shows a speed-up price and
 * Update counts its timer down. Both panels fill the shared itemlist/dicList pair before
 * UpdateListItem binds it to a scrolling list, and the button handlers spend currency or items,
 * start or finish the upgrade on the tile object, and close the window.
 */
using UnityEngine;
using System.Text;
using System;
using System.Collections.Generic;
using System.Reflection;

public class LandMarkScript_NGUI : MonoBehaviour 
{
    public UIPanel landMarkPanelMgr;

    public UIPanel upgradeInfoPaenl;
    public UILabel upInfoObjName;
    public UILabel upInfoPetPointText;
    public UILabel upInfoDecoPointText;
    public UILabel upInfoLandMarkPointText;
    public UILabel upInfoTime;
    public UISprite[] upInfoItemIcon = new UISprite[3];
    public UISprite[] upInfoItemMark = new UISprite[3];
    public UILabel[] upInfoItemCnt = new UILabel[3];
    public UILabel[] upInfoItemName = new UILabel[3];

    public UIPanel levelLock;
    public UILabel levelLockText;
    public UIDraggablePanel2 upInfoRewardDragPanel;
    public UIGrid upInfoRewardGrid;

    public UIButtonMessage[] slot = new UIButtonMessage[3];

    public UIButton upInfoUpgradeBtn;
    public UILabel staticText2;
    public UISprite upInfoObjIcon;

    public UIPanel upgradePanel;
    public UILabel upgradeTime;
    public UILabel upgradeCurLevel;
    public UILabel upgradeNextLevel;
    public UIDraggablePanel2 upgradeDragPanel;
    public UIGrid upgradeGrid;
    public UILabel upgradeSpeedUpCash;
    public UISprite upgradeCurIcon;
    public UISprite upgradeNextIcon;

    /// <summary>
    /// Deployment record captured by Show. Update reads its status and issue time, so until Show
    /// runs it is null and Update does nothing.
    /// </summary>
    DEPLOY_INFO deployInfo;
    
    /// <summary>
    /// The next landmark is found by adding one to the current numeric object code, e.g. code "501"
    /// gives "502".
    /// </summary>
    T_Object curLandMark;
    T_Object nextLandMark;

    /// <summary>
    /// Level records for the current and next landmark level. Every reward row is the difference of
    /// a field between these two records.
    /// </summary>
    T_LandMarkLevelInfo curLandMarkLevelInfo;
    T_LandMarkLevelInfo nextLandMarkLevelInfo;

    /// <summary>
    /// The production entry of type 4 whose Object_Ref0 key matches the current landmark. Its
    /// Price, item links, required counts and ProTime drive all costs and timers, and it stays null
    /// when no entry matches.
    /// </summary>
    T_Production upgrade;

    /// <summary>
    /// Parallel list data: itemlist fixes the row order and dicList maps each row key to its
    /// increase. Whichever panel is shown clears and refills both before binding.
    /// </summary>
    List<string> itemlist = new List<string>();
    Dictionary<string, int> dicList = new Dictionary<string, int>();

    List<string> upgradeItemlist = new List<string>();
    Dictionary<string, int> upgradeDiclist = new Dictionary<string, int>();

    UIListItem item;
    
    void Start()
    {
        GameManager.ConvertUIResolutionNGUI_ScrollLists(landMarkPanelMgr, Variable.GetVector3(0.0f, 0.0f, 2000.0f));

        staticText2.text = StringManager.instance.GetString("LandMarkStaticText2");

        // Slots start hidden. ShowUpgradeInfoPanel turns on slot 0 and only those item slots that
        // have a linked item, so a slot without an item stays hidden.
        InitUpgradeInfoPanel();

        Show();
    }

    void Show()
    {
        deployInfo = MyPlayerInfo.GetDeploy(MyPlayerInfo.landmarkSeq);
        curLandMark = DB.instance.GetT_Object(deployInfo.objCD);
        // int.Parse throws if objCD is not a plain integer.
        nextLandMark = DB.instance.GetT_Object((int.Parse(deployInfo.objCD) + 1).ToString());

        curLandMarkLevelInfo = DB.instance.GetT_LandMarkLevelInfo(MyPlayerInfo.GetLandMarkLevel().ToString());
        nextLandMarkLevelInfo = DB.instance.GetT_LandMarkLevelInfo((MyPlayerInfo.GetLandMarkLevel() + 1).ToString());

        // Walks the production table with a manual enumerator bounded by Count. The first type-4
        // match in dictionary order wins, and the loop stops there.
        Dictionary<string, T_Production>.Enumerator iter = DB.instance.T_ProductionDictionary.GetEnumerator();

        for (int i = 0; i < DB.instance.T_ProductionDictionary.Count; ++i)
        {
            iter.MoveNext();

            T_Production production = iter.Current.Value;

            if(curLandMark.KeyIndex == production.Object_Ref0.key)
            {
                if(production.Type == 4)
                {
                    upgrade = production;
                    break;
                }
            }
        }

        ShowLandMarkPanel();
    }

    void InitUpgradeInfoPanel()
    {
        for (int i = 0; i < 3; ++i)
        {
            slot[i].gameObject.SetActive(false);
        }
    }

    void ShowLandMarkPanel()
    {
        // Reads the deployment again instead of using the cached deployInfo.
        DEPLOY_INFO deploy = MyPlayerInfo.GetDeploy(MyPlayerInfo.landmarkSeq);

        // Only UPGRADING leads to the progress panel; every other status shows the info panel.
        if (deploy.objstatus == BUILDING_STATUS.UPGRADING)
        {
            ShowUpgradePanel();
        }
        else
        {
            ShowUpgradeInfoPanel();
        }
    }

    void ShowUpgradeInfoPanel()
    {
        // Panels are switched before the null check, so with no production entry the info panel
        // still opens but stays unfilled.
        upgradeInfoPaenl.gameObject.SetActive(true);
        upgradePanel.gameObject.SetActive(false);

        if (upgrade == null)
            return;

        upInfoObjName.text = StringManager.instance.GetString(curLandMark.DisplayName);

        WorldUIScript.instance.SetIcon_NGUI(upInfoObjIcon, curLandMark.Icon);

        // The pet and deco labels show the current and maximum happy points. The landmark label
        // shows MaxHappyPoint of the current level record.
        upInfoPetPointText.text = MainUIScript_NGUI.instance.GetCurHappyPoint().ToString();
        upInfoDecoPointText.text = MainUIScript_NGUI.instance.GetMaxHappyPoint().ToString();
        upInfoLandMarkPointText.text = DB.instance.GetT_LandMarkLevelInfo(
            MyPlayerInfo.GetLandMarkLevel().ToString()).MaxHappyPoint.ToString();

        upInfoTime.text = MainUIScript_NGUI.instance.GetTimeString(upgrade.ProTime);

        // Static labels are found by fixed child paths, so renaming these children in the prefab
        // makes FindChild return null and the next call throw.
        UILabel staticText0 = upgradeInfoPaenl.transform.FindChild("Panel (UI)").FindChild("Contents").FindChild("Label (Upgrade Static Text)").GetComponent<UILabel>();
        UILabel staticText1 = upgradeInfoPaenl.transform.FindChild("Panel (UI)").FindChild("Contents").FindChild("Label (Reward Static Text)").GetComponent<UILabel>();
        UILabel staticText3 = upInfoUpgradeBtn.transform.FindChild("Label").GetComponent<UILabel>();

        staticText0.text = StringManager.instance.GetString("MIXPANEL_STR2");
        staticText1.text = StringManager.instance.GetString("LEVELUPVIRAL_STR2");
        staticText3.text = StringManager.instance.GetString("MIXPANEL_STR1");

        // Slot 0 is always the currency cost with price type 1. The format inserts group
        // separators, e.g. 12500 shows "12,500".
        slot[0].gameObject.SetActive(true);

        WorldUIScript.instance.SetIcon_NGUI(upInfoItemIcon[0], MainUIScript_NGUI.instance.GetPriceTypeIcon(1));
        this.upInfoItemCnt[0].text = upgrade.Price.ToString("#,0");
        upInfoItemName[0].text = DB.instance.GetString("STR030");

        // Starts true, and each failed check below clears it. Nothing sets it back, so one failure
        // disables the button.
        bool bCanUpgrade = true;

        if (MyPlayerInfo.BuyPossible(1, upgrade.Price))
        {
            this.upInfoItemMark[0].gameObject.SetActive(true);
        }
        else
        {
            this.upInfoItemMark[0].gameObject.SetActive(false);
            bCanUpgrade = false;
        }
        // Slots 1 and 2 read their item link and required count by reflection. Each field name is
        // a DB string with the slot index appended, so the production type must declare both
        // fields for indices 1 and 2; otherwise GetField returns null and GetValue throws.
        for (int i = 1; i < 3; ++i)
        {
            string itemString = DB.instance.GetString("STR031") + i.ToString();
            FieldInfo itemInfo = upgrade.GetType().GetField(itemString);
            T_ItemLink link = (T_ItemLink)itemInfo.GetValue(upgrade);

            string needItemCntString = DB.instance.GetString("STR032") + i.ToString();
            FieldInfo needItemCntInfo = upgrade.GetType().GetField(needItemCntString);
            int needItemCnt = (int)needItemCntInfo.GetValue(upgrade);

            if (link.linkT_Item != null)
            {
                slot[i].gameObject.SetActive(true);

                // The count shows as have/need. For example, 3/5 is red with the mark hidden and
                // blocks the upgrade, while 5/5 is green with the mark shown.
                int curItemCnt = MyPlayerInfo.GetInventoryItemCnt(2, link.linkT_Item.KeyIndex);

                // Stores the item key on the slot so SelectUpgradeIcon can open that item's info.
                slot[i].gameObject.GetComponent<Object_Data>().data = link.linkT_Item.KeyIndex;

                WorldUIScript.instance.SetIcon_NGUI(upInfoItemIcon[i], link.linkT_Item.Icon);
                upInfoItemCnt[i].text = curItemCnt.ToString() + "/" + needItemCnt.ToString();
                upInfoItemName[i].text = StringManager.instance.GetString(link.linkT_Item.DisplayName);

                if (curItemCnt >= needItemCnt)
                {
                    upInfoItemCnt[i].color = TSColor.green;
                    this.upInfoItemMark[i].gameObject.SetActive(true);
                }
                else
                {
                    upInfoItemCnt[i].color = TSColor.red;
                    this.upInfoItemMark[i].gameObject.SetActive(false);
                    bCanUpgrade = false;
                }
            }
        }

        // The player must reach the next landmark's ReqLevel. Otherwise a lock overlay shows that
        // level and the upgrade is blocked.
        if (MyPlayerInfo.playerInfo.lvl >= nextLandMark.ReqLevel)
        {
            levelLock.gameObject.SetActive(false);
        }
        else
        {
            bCanUpgrade = false;
            levelLock.gameObject.SetActive(true);
            levelLockText.text = StringManager.instance.GetString("LANDMARK_LEVEL_LOCK", nextLandMark.ReqLevel.ToString());
        }

        // At landmark level 24 or above the button is disabled whatever the other checks say.
        if (MyPlayerInfo.GetLandMarkLevel() >= 24)
        {
            bCanUpgrade = false;
        }


        if (!bCanUpgrade)
        {
            upInfoUpgradeBtn.isEnabled = false;
            upInfoUpgradeBtn.UpdateColor(false, true);
        }
        else
        {
            upInfoUpgradeBtn.isEnabled = true;
            upInfoUpgradeBtn.UpdateColor(true, true);
        }

        dicList.Clear();
        itemlist.Clear();

        // The happy-point increase must stay the first row because UpdateListItem handles index 0
        // specially. For example, MaxHappyPoint 150 to 200 gives +50.
        dicList.Add("Happy Point", nextLandMarkLevelInfo.MaxHappyPoint - curLandMarkLevelInfo.MaxHappyPoint);
        itemlist.Add("Happy Point");

        // Each countingObj key names a field on the level records, and its value becomes the row
        // key. Keys missing on either record are skipped, and only positive increases get a row.
        // Duplicate values would make dicList.Add throw.
        Dictionary<string, string>.Enumerator iter = COMMON.countingObj.GetEnumerator();

        for (int i = 0; i < COMMON.countingObj.Count; ++i)
        {
            iter.MoveNext();

            string rewardCnt = iter.Current.Key;
            FieldInfo info = curLandMarkLevelInfo.GetType().GetField(rewardCnt);
            FieldInfo info1 = nextLandMarkLevelInfo.GetType().GetField(rewardCnt);


            if (info != null && info1 != null)
            {
                int curCnt = (int)info.GetValue(curLandMarkLevelInfo);
                int nextCnt = (int)info1.GetValue(nextLandMarkLevelInfo);

                if (nextCnt - curCnt > 0)
                {
                    dicList.Add(iter.Current.Value, nextCnt - curCnt);
                    itemlist.Add(iter.Current.Value);
                }
            }
        }

        UpdateListItem(upInfoRewardDragPanel);
    }

    void UpdateListItem(UIDraggablePanel2 dragPanel)
    {
        // Init takes the row count and a callback that fills the list entry for each index from
        // itemlist and dicList.
        dragPanel.Init(itemlist.Count, delegate(UIListItem item, int index)
        {
            item.Target.name = item.Index.ToString();

            UILabel cntLabel = item.Target.transform.FindChild("Label (Count)").GetComponent<UILabel>();
            UILabel nameLabel = item.Target.transform.FindChild("Label (Name)").GetComponent<UILabel>();
            UISprite icon = item.Target.transform.FindChild("Sprite (Item Icon)").GetComponent<UISprite>();

            // Row 0 is the happy-point row with a fixed icon and name; its count reads "+" and the
            // increase.
            if (item.Index == 0)
            {
                WorldUIScript.instance.SetIcon_NGUI(icon, "happy_point");
                cntLabel.text = "+" + dicList[itemlist[item.Index]];
                nameLabel.text = "Max Happy";
            } else{
                // Other row keys are parsed as integers and turned into object codes. Values below
                // 10000 are multiplied by 10, e.g. 123 gives "1230", while 10000 and above are
                // used as they are. If no object matches, the row's labels are not set.
                int number = int.Parse(itemlist[item.Index]);
                string landMarkLevel = string.Empty;
                if (number < 10000)
                {
                    landMarkLevel = (number * 10).ToString();
                } else
                {
                    landMarkLevel = number.ToString();
                }

                T_Object nextLandMark = DB.instance.GetT_Object(landMarkLevel);
                if (nextLandMark != null)
                {
                    WorldUIScript.instance.SetIcon_NGUI(icon, nextLandMark.Icon);
                    cntLabel.text = "MAX+" + dicList[itemlist[item.Index]];
                    nameLabel.text = StringManager.instance.GetString(nextLandMark.DisplayName);
                }
            }
        });
        // The status, not the dragPanel argument, picks which grid to reposition. Scrolling is
        // enabled only when rows exceed the visible count: more than 3 rows on the progress panel
        // and more than 4 on the info panel.
        DEPLOY_INFO deploy = MyPlayerInfo.GetDeploy(MyPlayerInfo.landmarkSeq);
        if (deploy.objstatus == BUILDING_STATUS.UPGRADING)
        {
            upgradeGrid.Reposition();
            upgradeDragPanel.ResetPosition();
            if (itemlist.Count > 3)
            {
                upgradeDragPanel.enabled = true;
            }
            else
            {
                upgradeDragPanel.enabled = false;
            }
        }
        else
        {
            upInfoRewardGrid.Reposition();
            upInfoRewardDragPanel.ResetPosition();
            if (itemlist.Count > 4)
            {
                upInfoRewardDragPanel.enabled = true;
            }
            else
            {
                upInfoRewardDragPanel.enabled = false;
            }
        }
    }

    void ShowUpgradePanel()
    {
        upgradePanel.gameObject.SetActive(true);
        upgradeInfoPaenl.gameObject.SetActive(false);

        UILabel staticText0 = upgradePanel.transform.FindChild("Panel (UI)").FindChild("Title").FindChild("Label (Title)").GetComponent<UILabel>();
        UILabel staticText1 = upgradePanel.transform.FindChild("Panel (UI)").FindChild("Contents").FindChild("Label (Upgrade ing)").GetComponent<UILabel>();
        UILabel staticText2 = upgradePanel.transform.FindChild("Panel (UI)").FindChild("Contents").FindChild("Label (Reward Text)").GetComponent<UILabel>();
        UILabel staticText3 = upgradePanel.transform.FindChild("Panel (UI)").FindChild("Contents").FindChild(
            "Button (Upgrade Btn)").FindChild("Label (Upgrade Btn Text)").GetComponent<UILabel>();

        staticText0.text = StringManager.instance.GetString("MIXPANEL_STR1");
        staticText1.text = StringManager.instance.GetString("MIXPANEL_STR3");
        staticText2.text = StringManager.instance.GetString("LEVELUPVIRAL_STR2");
        staticText3.text = StringManager.instance.GetString("MIXPANEL_STR4");

        upgradeCurLevel.text = DB.instance.GetString(curLandMark.DisplayName);
        upgradeNextLevel.text = DB.instance.GetString(nextLandMark.DisplayName);

        WorldUIScript.instance.SetIcon_NGUI(upgradeCurIcon, curLandMark.Icon);
        WorldUIScript.instance.SetIcon_NGUI(upgradeNextIcon, nextLandMark.Icon);

        dicList.Clear();
        itemlist.Clear();

        // Same difference as the info panel under a different key. Row 0 is handled by index, so
        // the key spelling does not change the display.
        dicList.Add("HappyPoint", nextLandMarkLevelInfo.MaxHappyPoint - curLandMarkLevelInfo.MaxHappyPoint);
        itemlist.Add("HappyPoint");

        Dictionary<string, string>.Enumerator iter = COMMON.countingObj.GetEnumerator();

        for (int i = 0; i < COMMON.countingObj.Count; ++i)
        {
            iter.MoveNext();

            string rewardCnt = iter.Current.Key;
            FieldInfo info = curLandMarkLevelInfo.GetType().GetField(rewardCnt);
            FieldInfo info1 = nextLandMarkLevelInfo.GetType().GetField(rewardCnt);

            if (info != null && info1 != null)
            {
                int curCnt = (int)info.GetValue(curLandMarkLevelInfo);
                int nextCnt = (int)info1.GetValue(nextLandMarkLevelInfo);

                if (nextCnt - curCnt > 0)
                {
                    dicList.Add(iter.Current.Value, nextCnt - curCnt);
                    itemlist.Add(iter.Current.Value);
                }
            }
        }

        UpdateListItem(upgradeDragPanel);
        // The speed-up price comes from the landmark's tile object, keyed by landmarkSeq. It is
        // set once here and is not refreshed each frame.
        TileObject tileObj = SceneManager.instance.worldManager.tileObjectDictionary[MyPlayerInfo.landmarkSeq];
        int timerPrice = tileObj.GetSpeedUpPrice();
        upgradeSpeedUpCash.text = timerPrice.ToString();
    }

    void Update()
    {
        if (deployInfo == null)
            return;

        if (deployInfo.objstatus == BUILDING_STATUS.UPGRADING)
        {
            // Remaining seconds equal ProTime minus the time since issue_DT. For example, ProTime
            // 3600 started 1000 seconds ago gives 2600, and the value goes negative once that time
            // has passed.
            int additional_duration = upgrade.ProTime - (TSUtil.NowUnixTime() - deployInfo.issue_DT);
            upgradeTime.text = MainUIScript_NGUI.instance.GetTimeString(additional_duration);
        }
    }

    void SelectUpgradeIcon(GameObject go)
    {
        // Called with the clicked slot. It reads the item key stored by ShowUpgradeInfoPanel, sets
        // SelectItem and opens the item info panel.
        UIButtonMessage btnSlot = go.GetComponent<UIButtonMessage>();

        MainUIScript_NGUI.instance.SelectItem = (string)btnSlot.GetComponent<Object_Data>().data;
        UIManagerScript.instance.ShowPanel(UI_PANEL.ITEMINFO_PANEL, false);
    }

    void SelectUpgrade()
    {
        // Re-checks the currency price and each linked item's count at click time against the same
        // production entry.
        bool bCanQuest = true;

        if (!MyPlayerInfo.BuyPossible(1, upgrade.Price)) 
        {
            bCanQuest = false;
        }

        for (int i = 1; i < 3; ++i)
        {
            string itemString = DB.instance.GetString("STR031") + i.ToString();
            FieldInfo itemInfo = upgrade.GetType().GetField(itemString);
            T_ItemLink link = (T_ItemLink)itemInfo.GetValue(upgrade);

            string needItemCntString = DB.instance.GetString("STR032") + i.ToString();
            FieldInfo needItemCntInfo = upgrade.GetType().GetField(needItemCntString);
            int needItemCnt = (int)needItemCntInfo.GetValue(upgrade);

            if (link.linkT_Item != null)
            {
                int curItemCnt = MyPlayerInfo.GetInventoryItemCnt(2, link.linkT_Item.KeyIndex);

                if (curItemCnt < needItemCnt)
                {
                    bCanQuest = false;
                }
            }
        }

        // Spending happens only when every check passed: first the currency price, then each
        // linked item's required count.
        if (bCanQuest)
        {
            MyPlayerInfo.UpdateMoneyUsed(1, -upgrade.Price, POPUP_CASH_USED.LEVEL_UP);

            for (int i = 1; i < 3; ++i)
            {
                string itemString = DB.instance.GetString("STR031") + i.ToString();
                FieldInfo itemInfo = upgrade.GetType().GetField(itemString);
                T_ItemLink link = (T_ItemLink)itemInfo.GetValue(upgrade);

                string needItemCntString = DB.instance.GetString("STR032") + i.ToString();
                FieldInfo needItemCntInfo = upgrade.GetType().GetField(needItemCntString);
                int needItemCnt = (int)needItemCntInfo.GetValue(upgrade);

                if (link.linkT_Item != null)
                {
                    MyPlayerInfo.UpdateInventoryItemCnt(2, link.linkT_Item, -needItemCnt);
                }
            }

            // The deployment gets the production key and the current time as its start, and it is
            // written back before UpgradeStart. The timer in Update counts from this issue_DT.
            TileObject tileObj = SceneManager.instance.worldManager.tileObjectDictionary[MyPlayerInfo.landmarkSeq];

            DEPLOY_INFO deploy = tileObj.GetDEPLOY_INFO();

            deploy.productKey = upgrade.KeyIndex;
            deploy.issue_DT = TSUtil.NowUnixTime();

            tileObj.SetDEPLOY_INFO(deploy);

            tileObj.UpgradeStart();
            SelectClose();
        }
    }

    void SelectSpeedUp()
    {
        TileObject tileObj = SceneManager.instance.worldManager.tileObjectDictionary[MyPlayerInfo.landmarkSeq];

        // The price is checked before the popup, so an unaffordable speed-up shows a lack-of-money
        // message instead.
        int timePrice = tileObj.GetSpeedUpPrice();

        if (MyPlayerInfo.BuyPossible(2, timePrice) == false)
        {
            PopupManager.instance.LackOfMoneyMsg(2);
            return;
        }

        PopupManager.instance.ShowPopup(POPUP.TYPE2, StringManager.instance.GetString("SPEEDUP_TITLE"),
            StringManager.instance.GetString("SPEEDUP_MSG", StringManager.instance.GetString(tileObj.objectData.DisplayName)),
            StringManager.instance.GetString("POPUP_OK"), StringManager.instance.GetString("POPUP_NO"),
            tileObj.objectData.Icon, StringManager.instance.GetString("SPEEDUP_TITLE"),
            MainUIScript_NGUI.instance.GetPriceTypeIcon(2),
            tileObj.GetSpeedUpPrice().ToString());

        // The popup's first button is routed to SelectSpeedUpOK, which charges the price.
        PopupManager.instance.SelectPopupButton0Event += SelectSpeedUpOK;
    }

    void SelectSpeedUpOK()
    {
        TileObject tileObj = SceneManager.instance.worldManager.tileObjectDictionary[MyPlayerInfo.landmarkSeq];
        // The price is read and checked again when the player confirms.
        int timePrice = tileObj.GetSpeedUpPrice();
        if (MyPlayerInfo.BuyPossible(2, timePrice) == false)
        {
            PopupManager.instance.LackOfMoneyMsg(2);
            return;
        }
        // Passes landmarkSeq through UpdateMoney, and SpeedUpCallBack receives it as data.
        MyPlayerInfo.UpdateMoney(2, -timePrice, POPUP_CASH_USED.LEVEL_UP, MyPlayerInfo.landmarkSeq, SpeedUpCallBack);
    }

    void SpeedUpCallBack(int data)
    {
        // Finishes the upgrade on the tile object identified by the passed sequence, then closes
        // the window.
        TileObject tileObj = SceneManager.instance.worldManager.tileObjectDictionary[data];
        tileObj.UpgradeEnd();
        SelectClose();
    }

    void SelectClose()
    {
        UIManagerScript.instance.HidePanel(UI_PANEL.LANDMARK_PANEL);
    }
}
