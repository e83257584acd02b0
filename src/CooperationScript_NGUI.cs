/*
 * Drives the cooperation panel: it shows either the list of cooperation missions that can be
 * opened, or the one running mission with its helpers, and turns clicks into popups and
 * CooperationManager requests. ShowCooprationPanel reads a status code from the friend's or the
 * player's info, and that code picks which list to build, which buttons show and how the rows are
 * filled. Both lists are first gathered into itemlist and then drawn into recycled rows by
 * dragPanel.Init callbacks. Each row's Object_Data holds its entry, and the click handlers read it
 * back from there. While the status is 2, Update refreshes the mission row's countdown every frame
 * and closes the panel when it reaches zero.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public class CooperationScript_NGUI : MonoBehaviour {
    public UIPanel coopPanel;
    public UIDraggablePanel2 dragPanel;
    public UIGrid grid;
    public UIInput ingTitle;
    public UILabel openTitle;
    public UIButton giveUpBtn;
    public UIButton btn;
    public UIButton joinBtn;

    /// <summary>
    /// Definition of the running mission, set by ShowIngList; SelectBtn and SelectJoin hand it to
    /// other screens through MainUIScript_NGUI.SelectData.
    /// </summary>
    private T_Cooperation ingCoop = null;
    /// <summary>
    /// Helper entry whose comment is being edited, captured by OnInputChanged and read by
    /// CommentDelegate.
    /// </summary>
    private COOPERATION_JOIN_INFO commentInfo = null;
    /// <summary>
    /// Status copied in ShowCooprationPanel: 1 selects the open list, 2 to 4 select the running
    /// list, and any other value (the initial 0 included) builds no list at all.
    /// </summary>
    private int coop_Stat = 0;
    private int coop_CD = 0;

    /// <summary>
    /// Holds T_Cooperation or COOPERATION_JOIN_INFO objects; the row builders tell them apart by
    /// runtime type, so this stays typed as System.Object.
    /// </summary>
    private List<System.Object> itemlist = new List<System.Object>();

    // For Click Item
    private UIDragPanelContents LastClickedControl = null;
    private UIListItem item = null;

    private void Start(){
        // Passes the panel and an offset vector to the resolution helper before any text or rows
        // are filled.
        GameManager.ConvertUIResolutionNGUI(coopPanel, Variable.GetVector3(0,0,2000));
        // Must run before ShowCooprationPanel: it sets every button label to defaults, and
        // UpdateCooprationPanel then overwrites the status-specific ones; reversing the two calls
        // would leave the defaults showing.
        InitStandardText();
        ShowCooprationPanel();
    }

    private void Update(){
        // Only status 2 needs per-frame work, because only a running mission has a live countdown.
        switch(coop_Stat){
        case 2:
            UpdateIngListTime();
            break;
        }
    }

    private void InitStandardText(){
        openTitle.text = StringManager.instance.GetString("CooperationMainTitle");
        // Both action buttons start with the same help label; UpdateCooprationPanel sets the
        // give-up button's real label only for status 2, when that button can be visible.
        giveUpBtn.transform.FindChild("Label").GetComponent<UILabel>().text = StringManager.instance.GetString("COOP_HELP");
        btn.transform.FindChild("Label").GetComponent<UILabel>().text = StringManager.instance.GetString("COOP_HELP");
        joinBtn.transform.FindChild("Label").GetComponent<UILabel>().text = StringManager.instance.GetString("STR111");
    }

    private void ShowCooprationPanel(){
        // In a friend's scene the panel shows the friend's mission, so status and code come from
        // FriendPlayerInfo; otherwise they come from the player's own info.
        if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE){
            coop_Stat = FriendPlayerInfo.playerInfo.COOP_Stat;
            coop_CD = FriendPlayerInfo.playerInfo.COOP_CD;
        }
        else{
            coop_Stat = MyPlayerInfo.playerInfo.COOP_Stat;
            coop_CD = MyPlayerInfo.playerInfo.COOP_CD;
        }

        switch(coop_Stat)
        {
            // Status 1 lists the missions that can be started; statuses 2, 3 and 4 all show one
            // mission with its helpers and differ only in which buttons and labels appear.
            case 1:
                ShowOpenList();
                break;
            case 2:
            case 3:
            case 4:
                ShowIngList();
                break;
        }

        // Runs after the list is built so the status-specific button labels replace the defaults
        // from InitStandardText.
        UpdateCooprationPanel();
    }

    private void ShowOpenList(){
        // Cleared first because Init sizes the list from itemlist.Count, and leftovers from an
        // earlier build would add stale rows.
        itemlist.Clear();

        // The open list shows only the static title; the editable title and all three action
        // buttons belong to the running view.
        openTitle.gameObject.SetActive(true);
        ingTitle.gameObject.SetActive(false);
        giveUpBtn.gameObject.SetActive(false);
        btn.gameObject.SetActive(false);
        joinBtn.gameObject.SetActive(false);

        for(int i=0; i<CooperationManager.instance.coopManageRes.COOP_CDs.Length; i++){

            // Each code is looked up as a string key; codes with no DB row come back null and are
            // skipped, so itemlist can hold fewer entries than COOP_CDs.
            T_Cooperation r = DB.instance.GetT_Cooperation(CooperationManager.instance.coopManageRes.COOP_CDs[i].ToString());
            if(r != null){
                itemlist.Add(r);
            }

        }
        UpdateListItem();
    }

    private void ShowIngList(){
        itemlist.Clear();

        // The running mission's definition; it is used below for the join price and becomes row 0
        // of the list.
        ingCoop = DB.instance.GetT_Cooperation(CooperationManager.instance.coopManageRes.data.COOP_CD.ToString());

        openTitle.gameObject.SetActive(false);
        ingTitle.gameObject.SetActive(true);
        // Shows the mission title from the server data; TitleDelegate sends edits of this input
        // back through CooperationManager.
        ingTitle.value = CooperationManager.instance.coopManageRes.data.title;

        giveUpBtn.gameObject.SetActive(false);
        // A visitor sees the owner's title read-only and gets a join button priced from the
        // mission's join price type and amount instead of the owner's action button.
        if(SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE){
            ingTitle.enabled = false;
            btn.gameObject.SetActive(false);
            joinBtn.gameObject.SetActive(true);

            UISprite joinPriceIcon = joinBtn.transform.FindChild("Sprite (Join Price Icon)").GetComponent<UISprite>();
            UILabel joinPrice = joinBtn.transform.FindChild("Join Price Text").GetComponent<UILabel>();
            WorldUIScript.instance.SetIcon_NGUI(joinPriceIcon, MainUIScript_NGUI.instance.GetPriceTypeIcon(ingCoop.JoinPriceType));

            joinPrice.text = ingCoop.JoinPrice.ToString();

            // Statuses 3 and 4 hide the join button again, so joining is only offered while the
            // friend's mission is at status 2.
            if(FriendPlayerInfo.playerInfo.COOP_Stat == 3 || FriendPlayerInfo.playerInfo.COOP_Stat == 4)
                joinBtn.gameObject.SetActive(false);
        }
        else{
            // The owner can edit the title and gets the action button; the give-up button shows
            // only at status 2.
            ingTitle.enabled = true;
            btn.gameObject.SetActive(true);
            joinBtn.gameObject.SetActive(false);

            if(MyPlayerInfo.playerInfo.COOP_Stat == 2)
                giveUpBtn.gameObject.SetActive(true);
        }
            
        // The mission itself always comes first, so the row builder sees a T_Cooperation at index
        // 0 and helpers from index 1 on.
        itemlist.Add(ingCoop);
        // Sorts the response's joinlist in place by descending score: scores 5, 12, 8 become 12,
        // 8, 5. The array in CooperationManager is reordered, not a copy.
        Array.Sort(CooperationManager.instance.coopManageRes.data.joinlist, (COOPERATION_JOIN_INFO k1, COOPERATION_JOIN_INFO k2)=>
                   { return k2.score.CompareTo(k1.score); });
        for(int i=0; i<CooperationManager.instance.coopManageRes.data.joinlist.Length; i++)
        {
            itemlist.Add(CooperationManager.instance.coopManageRes.data.joinlist[i]);
        }

        UpdateListItem();
    }

    private void UpdateCooprationPanel(){
        // Status 2 gets give-up and help labels; statuses 3 and 4 both relabel the action button
        // to the result text, whose click SelectBtn then handles per status.
        switch(coop_Stat){
        case 2:
            UILabel GiveUpBtnLabel = giveUpBtn.transform.FindChild("Label").GetComponent<UILabel>();
            GiveUpBtnLabel.text = StringManager.instance.GetString("COOP_GIVEUP");
            UILabel ingBtnLabel = btn.transform.FindChild("Label").GetComponent<UILabel>();
            ingBtnLabel.text = StringManager.instance.GetString("COOP_HELP");
            break;
        case 3:
            UILabel sucLabel = btn.transform.FindChild("Label").GetComponent<UILabel>();
            sucLabel.text = StringManager.instance.GetString("COOP_RESULT");
            break;
        case 4:
            UILabel failLabel = btn.transform.FindChild("Label").GetComponent<UILabel>();
            failLabel.text = StringManager.instance.GetString("COOP_RESULT");
            break;
        }
    }

    private void UpdateListItem(){
        switch(coop_Stat){
        // Dispatches on the same status split as ShowCooprationPanel, so itemlist's contents match
        // the builder that reads them.
        case 1:
            UpdateOpenListItem();
            break;
        case 2:
        case 3:
        case 4:
            UpdateIngListItem();
            break;
        }
    }

    private void UpdateOpenListItem(){
        // Init is given the entry count and a callback that fills one row; item.Index picks the
        // entry from itemlist, and the row's name becomes that index.
        dragPanel.Init(itemlist.Count, (UIListItem item, int index) =>{
            item.Target.name = item.Index.ToString();
            UIButtonMessage msg = item.Target.GetComponent<UIButtonMessage>();
            // Routes the row's click message to this component, where SelectListItem handles it.
            msg.target = base.gameObject;

            Transform ingItem = item.Target.transform.FindChild("CooperationIngItem");
            Transform joinItem = item.Target.transform.FindChild("CooperationJoinItem");
            Transform openItem = item.Target.transform.FindChild("CooperationListItem");
            // Each row carries three layouts; only the open-mission layout is shown here, since
            // rows can be shared with the running view.
            ingItem.gameObject.SetActive(false);
            joinItem.gameObject.SetActive(false);
            openItem.gameObject.SetActive(true);

            // Every entry of the open list is a T_Cooperation, as ShowOpenList adds nothing else.
            T_Cooperation coop = (T_Cooperation)itemlist[item.Index];

            UISprite proIcon = openItem.transform.FindChild("Sprite (Pro Icon)").GetComponent<UISprite>();
            UILabel proName = openItem.transform.FindChild("Label (Pro Name)").GetComponent<UILabel>();
            UILabel proCount = openItem.transform.FindChild("Label (Pro Count)").GetComponent<UILabel>();
            UISprite timeIcon = openItem.transform.FindChild("Sprite (Time Icon)").GetComponent<UISprite>();
            UILabel timeText = openItem.transform.FindChild("Label (Time Text)").GetComponent<UILabel>();
            UISprite pointIcon = openItem.transform.FindChild("Sprite (Point Icon)").GetComponent<UISprite>();
            UILabel pointText = openItem.transform.FindChild("Label (Point Text)").GetComponent<UILabel>();
            UILabel periodText = openItem.transform.FindChild("Label (Period Text)").GetComponent<UILabel>();
            UILabel descText = openItem.transform.FindChild("Label (Desc)").GetComponent<UILabel>();
            UISprite helpIcon = openItem.transform.FindChild("Sprite (Reward Icon)").GetComponent<UISprite>();
            UILabel helpText = openItem.transform.FindChild("Label (Reward Count)").GetComponent<UILabel>();
            UILabel priceText = openItem.transform.FindChild("Label (Price Text)").GetComponent<UILabel>();
            UISprite priceIcon = openItem.transform.FindChild("Sprite (Price Icon)").GetComponent<UISprite>();
            UILabel joinPrice = openItem.transform.FindChild("Label (Join Price Text)").GetComponent<UILabel>();
            UISprite joinPriceIcon = openItem.transform.FindChild("Sprite (Join Price Icon)").GetComponent<UISprite>();
            UILabel joinPricestaticText = openItem.transform.FindChild("Label (Join Price Static Text)").GetComponent<UILabel>();
            UILabel proPricestaticText = openItem.transform.FindChild("Label (Pro Price Static Text)").GetComponent<UILabel>();
            UILabel helpstaticText = openItem.transform.FindChild("Label (Reward Static Text)").GetComponent<UILabel>();

            // Static captions for join price, start price and reward are set on every fill.
            joinPricestaticText.text = StringManager.instance.GetString("COOPERATION_STR1");
            proPricestaticText.text = StringManager.instance.GetString("COOPERATION_STR2");
            helpstaticText.text = StringManager.instance.GetString("COOPERATION_STR3");

            // ProObjectKind picks the table for the mission's product: 1 is T_Object, 2 is T_Item,
            // 3 is T_Pet, all looked up by ProObjectKey as a string; other kinds leave icon and
            // name untouched.
            switch(coop.ProObjectKind)
            {
            case 1:
                T_Object obj = DB.instance.GetT_Object(coop.ProObjectKey.ToString());
                WorldUIScript.instance.SetIcon_NGUI(proIcon, obj.Icon);
                proName.text = StringManager.instance.GetString(obj.DisplayName);
                break;
            case 2:
                T_Item it = DB.instance.GetT_Item(coop.ProObjectKey.ToString());
                WorldUIScript.instance.SetIcon_NGUI(proIcon, it.Icon);
                proName.text = StringManager.instance.GetString(it.DisplayName);
                break;
            case 3:
                T_Pet pet = DB.instance.GetT_Pet(coop.ProObjectKey.ToString());
                WorldUIScript.instance.SetIcon_NGUI(proIcon, pet.Icon);
                proName.text = StringManager.instance.GetString(pet.DisplayName);
                break;
            }
            proCount.text = "x" + coop.ProObjectCount.ToString();
            WorldUIScript.instance.SetIcon_NGUI(timeIcon, "time_icon");
            // GetTimeString also takes dt, a difference of Unix times, so ProTime is multiplied by
            // 60 to the same scale; a ProTime of 30 passes 1800.
            timeText.text = MainUIScript_NGUI.instance.GetTimeString(coop.ProTime*60);

            WorldUIScript.instance.SetIcon_NGUI(pointIcon, "cooppoint_icon");
            pointText.text = coop.Point.ToString() + "CP";

            periodText.text = StringManager.instance.GetString(coop.Period);
            // The description embeds the product name, so it must follow the switch that fills
            // proName.
            descText.text = StringManager.instance.GetString("COOP_DESC_MSG", proName.text);
            // Reward kinds 1 to 3 use the same tables as the product; kinds 4, 5 and 6 show the
            // price type icons 1, 2 and 3, and only the count is printed.
            switch(coop.JoinRewardType)
            {
            case 1:
                T_Object joinObj = DB.instance.GetT_Object(coop.JoinRewardKey.ToString());
                WorldUIScript.instance.SetIcon_NGUI(helpIcon, joinObj.Icon);
                break;
            case 2:
                T_Item joinIt = DB.instance.GetT_Item(coop.JoinRewardKey.ToString());
                WorldUIScript.instance.SetIcon_NGUI(helpIcon, joinIt.Icon);
                break;
            case 3:
                T_Pet joinPet = DB.instance.GetT_Pet(coop.JoinRewardKey.ToString());
                WorldUIScript.instance.SetIcon_NGUI(helpIcon, joinPet.Icon);
                break;
            case 4:
                WorldUIScript.instance.SetIcon_NGUI(helpIcon, MainUIScript_NGUI.instance.GetPriceTypeIcon(1));
                break;
            case 5:
                WorldUIScript.instance.SetIcon_NGUI(helpIcon, MainUIScript_NGUI.instance.GetPriceTypeIcon(2));
                break;
            case 6:
                WorldUIScript.instance.SetIcon_NGUI(helpIcon, MainUIScript_NGUI.instance.GetPriceTypeIcon(3));
                break;
            }
            helpText.text = coop.JoinRewardCount.ToString();

            // The start price and the join price can use different currencies, each drawn through
            // GetPriceTypeIcon.
            WorldUIScript.instance.SetIcon_NGUI(priceIcon, MainUIScript_NGUI.instance.GetPriceTypeIcon(coop.PriceType));
            priceText.text = coop.Price.ToString();

            WorldUIScript.instance.SetIcon_NGUI(joinPriceIcon, MainUIScript_NGUI.instance.GetPriceTypeIcon(coop.JoinPriceType));
            joinPrice.text = coop.JoinPrice.ToString();

            // Stores the mission on the row so SelectOpenListItme can read back which one was
            // clicked.
            item.Target.GetComponent<Object_Data>().data = coop;
        });
        // Re-lays out the grid and scrolls back to the start once the rows are filled.
        grid.Reposition();
        dragPanel.ResetPosition();

        // Dragging is enabled only with more than two entries; one or two rows stay fixed.
        if(itemlist.Count > 2)
            dragPanel.enabled = true;
        else
            dragPanel.enabled = false;
    }

    private void UpdateIngListItem(){
        // Same Init pattern as the open list, but each row shows either the mission layout or a
        // helper layout depending on the entry's type.
        dragPanel.Init(itemlist.Count, (UIListItem item, int index) =>{
            item.Target.name = item.Index.ToString();
            Transform ingItem = item.Target.transform.FindChild("CooperationIngItem");
            Transform joinItem = item.Target.transform.FindChild("CooperationJoinItem");
            Transform openItem = item.Target.transform.FindChild("CooperationListItem");
            openItem.gameObject.SetActive(false);


            // An exact type match: index 0 is the T_Cooperation mission, every other index a
            // COOPERATION_JOIN_INFO helper.
            if(itemlist[item.Index].GetType() == typeof(T_Cooperation)){
                ingItem.gameObject.SetActive(true);
                joinItem.gameObject.SetActive(false);

                T_Cooperation coop = (T_Cooperation)itemlist[item.Index];

                // Setting the mission on the row lets UpdateIngListTime find this row each frame
                // by the data's type.
                item.Target.GetComponent<Object_Data>().data = coop;

                UISprite proIcon = ingItem.transform.FindChild("Sprite (Pro Icon)").GetComponent<UISprite>();
                UILabel proName = ingItem.transform.FindChild("Label (Pro Name)").GetComponent<UILabel>();
                UILabel proCount = ingItem.transform.FindChild("Label (Pro Count)").GetComponent<UILabel>();
                UISprite timeIcon = ingItem.transform.FindChild("Sprite (Time Icon)").GetComponent<UISprite>();
                UILabel timeText = ingItem.transform.FindChild("Label (Time Text)").GetComponent<UILabel>();
                UISprite pointIcon = ingItem.transform.FindChild("Sprite (Point Icon)").GetComponent<UISprite>();
                UILabel pointText = ingItem.transform.FindChild("Label (Point Text)").GetComponent<UILabel>();
                UILabel periodnText = ingItem.transform.FindChild("Label (Period Text)").GetComponent<UILabel>();
                UILabel descText = ingItem.transform.FindChild("Label (Desc)").GetComponent<UILabel>();

                UILabel percent = ingItem.transform.FindChild("Label (Percent)").GetComponent<UILabel>();
                UISlider slider = ingItem.transform.FindChild("Slider").GetComponent<UISlider>();
                UILabel curPoint = ingItem.transform.FindChild("Label (Cur Point Text)").GetComponent<UILabel>();
                UILabel time = ingItem.transform.FindChild("Label (Time)").GetComponent<UILabel>();
                UISprite rewardIcon = ingItem.transform.FindChild("Sprite (Reward Icon)").GetComponent<UISprite>();
                UILabel rewardName = ingItem.transform.FindChild("Label (Reward Object Name)").GetComponent<UILabel>();
                UILabel rewardStatic = ingItem.transform.FindChild("Label (Reward Static Text)").GetComponent<UILabel>();

                // The mission row fills the same product, time, point and description fields as
                // the open list, plus progress, time left and reward name.
                rewardStatic.text = StringManager.instance.GetString("COOPERATION_STR3");

                switch(coop.ProObjectKind)
                {
                case 1:
                    T_Object obj = DB.instance.GetT_Object(coop.ProObjectKey.ToString());
                    WorldUIScript.instance.SetIcon_NGUI(proIcon, obj.Icon);
                    proName.text = StringManager.instance.GetString(obj.DisplayName);
                    break;
                case 2:
                    T_Item it = DB.instance.GetT_Item(coop.ProObjectKey.ToString());
                    WorldUIScript.instance.SetIcon_NGUI(proIcon, it.Icon);
                    proName.text = StringManager.instance.GetString(it.DisplayName);
                    break;
                case 3:
                    T_Pet pet = DB.instance.GetT_Pet(coop.ProObjectKey.ToString());
                    WorldUIScript.instance.SetIcon_NGUI(proIcon, pet.Icon);
                    proName.text = StringManager.instance.GetString(pet.DisplayName);
                    break;
                }
                proCount.text = "x" + coop.ProObjectCount.ToString();
                WorldUIScript.instance.SetIcon_NGUI(timeIcon, "time_icon");
                timeText.text = MainUIScript_NGUI.instance.GetTimeString(coop.ProTime*60);

                WorldUIScript.instance.SetIcon_NGUI(pointIcon, "cooppoint_icon");
                pointText.text = coop.Point.ToString() + "CP";

                periodnText.text = StringManager.instance.GetString(coop.Period);
                descText.text = StringManager.instance.GetString("COOP_DESC_MSG", proName.text);


                // Progress is current_score over target_score as floats, times 100, truncated by
                // the int cast: 25 of 100 shows "25%", and 2 of 3 gives 66.67, shown as "66%".
                percent.text = (int)((float)CooperationManager.instance.coopManageRes.data.current_score / (float)CooperationManager.instance.coopManageRes.data.target_score * 100)+"%";
                // The slider takes the same ratio unscaled, from 0 to 1 as the score approaches
                // the target.
                slider.value = (float)CooperationManager.instance.coopManageRes.data.current_score / (float)CooperationManager.instance.coopManageRes.data.target_score;
                curPoint.text = CooperationManager.instance.coopManageRes.data.current_score.ToString()
                    +"/"+CooperationManager.instance.coopManageRes.data.target_score.ToString();

                // Estimates time left: current_DT plus the time elapsed since time_DT by
                // TSUtil.NowUnixTime, subtracted from end_DT. With end 10000, current 9000 and 300
                // elapsed, dt is 700.
                int dt = CooperationManager.instance.coopManageRes.data.end_DT -
                    (CooperationManager.instance.coopManageRes.data.current_DT + (TSUtil.NowUnixTime() - CooperationManager.instance.coopManageRes.data.time_DT));
                // An expired mission shows zero rather than a negative time.
                if(dt < 0)
                    dt = 0;
                time.text = MainUIScript_NGUI.instance.GetTimeString(dt);
                // Object, item and pet rewards show the count with the reward's name in brackets,
                // "x3(name)"; kinds 4 to 6 show a currency icon and the bare count.
                switch(coop.JoinRewardType)
                {
                case 1:
                    T_Object rObj = DB.instance.GetT_Object(coop.JoinRewardKey.ToString());
                    WorldUIScript.instance.SetIcon_NGUI(rewardIcon, rObj.Icon);
                    rewardName.text = "x" + coop.JoinRewardCount.ToString() + "(" + StringManager.instance.GetString(rObj.DisplayName) + ")";
                    break;
                case 2:
                    T_Item rIt = DB.instance.GetT_Item(coop.JoinRewardKey.ToString());
                    WorldUIScript.instance.SetIcon_NGUI(rewardIcon, rIt.Icon);
                    rewardName.text = "x" + coop.JoinRewardCount.ToString() + "(" + StringManager.instance.GetString(rIt.DisplayName) + ")";
                    break;
                case 3:
                    T_Pet rpet = DB.instance.GetT_Pet(coop.JoinRewardKey.ToString());
                    WorldUIScript.instance.SetIcon_NGUI(rewardIcon, rpet.Icon);
                    rewardName.text = "x" + coop.JoinRewardCount.ToString() + "(" + StringManager.instance.GetString(rpet.DisplayName) + ")";
                    break;
                case 4:
                    WorldUIScript.instance.SetIcon_NGUI(rewardIcon, MainUIScript_NGUI.instance.GetPriceTypeIcon(1));
                    rewardName.text = coop.JoinRewardCount.ToString();
                    break;
                case 5:
                    WorldUIScript.instance.SetIcon_NGUI(rewardIcon, MainUIScript_NGUI.instance.GetPriceTypeIcon(2));
                    rewardName.text = coop.JoinRewardCount.ToString();
                    break;
                case 6:
                    WorldUIScript.instance.SetIcon_NGUI(rewardIcon, MainUIScript_NGUI.instance.GetPriceTypeIcon(3));
                    rewardName.text = coop.JoinRewardCount.ToString();
                    break;
                }
            }
            else{
                ingItem.gameObject.SetActive(false);
                joinItem.gameObject.SetActive(true);

                // Helper rows store their entry on the row for the click handler and the comment
                // input.
                COOPERATION_JOIN_INFO joinInfo = (COOPERATION_JOIN_INFO)itemlist[item.Index];
                item.Target.GetComponent<Object_Data>().data = joinInfo;

                UITexture friendPic = joinItem.transform.FindChild("Texture (FriendPicture)").GetComponent<UITexture>();
                UISprite levelIcon = joinItem.transform.FindChild("Sprite (Level Icon)").GetComponent<UISprite>();
                UILabel levelText = joinItem.transform.FindChild("Label (Level Text)").GetComponent<UILabel>();
                UILabel rank = joinItem.transform.FindChild("Label (Rank)").GetComponent<UILabel>();
                UILabel playerName = joinItem.transform.FindChild("Label (Player Name)").GetComponent<UILabel>();
                UISprite petIcon = joinItem.transform.FindChild("Sprite (Pet Icon)").GetComponent<UISprite>();
                UILabel point = joinItem.transform.FindChild("Label (Point)").GetComponent<UILabel>();
                UISprite petGrade = joinItem.transform.FindChild("Sprite (Pet Grade)").GetComponent<UISprite>();
                UILabel petName = joinItem.transform.FindChild("Label (Pet Name)").GetComponent<UILabel>();
                UIInput comment = joinItem.transform.FindChild("Input (Comment)").GetComponent<UIInput>();
                UIButtonMessage friendBtn = joinItem.transform.FindChild("Button (Visit)").GetComponent<UIButtonMessage>();
                UILabel friendLabel = joinItem.transform.FindChild("Button (Visit)/Label").GetComponent<UILabel>();
                // The visit button sends its click here as well; SelectListItem climbs from it to
                // the row.
                friendBtn.target = base.gameObject;
                friendLabel.text = StringManager.instance.GetString("GUESTBOOK_VISIT");

                // Pet Code
                T_Pet pet = DB.instance.GetT_Pet(joinInfo.petCD.ToString());

                // Friend picture
                IMAGE_DOWNLOAD img = new IMAGE_DOWNLOAD();
                // The download request carries the target texture and the URL; NetworkManager
                // fills the texture.
                img.tex = friendPic;
                img.url = joinInfo.picURL;
                NetworkManager.instance.ImageDownload(img);

                WorldUIScript.instance.SetIcon_NGUI(levelIcon, "exp");
                levelText.text = joinInfo.playerlvl.ToString();
                // Rank is the row index, and since the mission sits at index 0 the top scorer
                // reads "Rank.1".
                rank.text = "Rank." + item.Index.ToString();
                playerName.text = joinInfo.playerNM;
                WorldUIScript.instance.SetIcon_NGUI(petIcon, pet.Icon);
                // The contribution caption is followed directly by the score, with no separator
                // added.
                point.text = StringManager.instance.GetString("COOPERATION_CONTRIBUTION") + joinInfo.score.ToString();

                // 코멘트 입력
                if(joinInfo.friendID == MyPlayerInfo.playerID){
                    // Only the player's own entry can be edited; both branches set selectOnTab to
                    // this panel.
                    comment.enabled = true;
                    comment.selectOnTab = base.gameObject;
                }
                else{
                    comment.enabled = false;
                    comment.selectOnTab = base.gameObject;
                }


                // Grade N hides the grade sprite; B, A and S show the sprite of the same name.
                switch((PET_GRADE)pet.Grade)
                {
                case PET_GRADE.N:
                    petGrade.gameObject.SetActive(false);
                    break;
                case PET_GRADE.B:
                    petGrade.gameObject.SetActive(true);
                    WorldUIScript.instance.SetIcon_NGUI(petGrade, "B");
                    break;
                case PET_GRADE.A:
                    petGrade.gameObject.SetActive(true);
                    WorldUIScript.instance.SetIcon_NGUI(petGrade, "A");
                    break;
                case PET_GRADE.S:
                    petGrade.gameObject.SetActive(true);
                    WorldUIScript.instance.SetIcon_NGUI(petGrade, "S");
                    break;
                }
                petName.text = "Lv." + joinInfo.petlvl.ToString() + " " + joinInfo.petNM;

                // The player's own row hides the visit button; other rows show it and also keep
                // the entry on the button.
                if(joinInfo.friendID == MyPlayerInfo.playerID){
                    friendBtn.gameObject.SetActive(false);

                    // An empty comment shows the COOPERATION_ETC text in its place; a set comment
                    // is shown as is.
                    if(joinInfo.cment.Length > 0)
                    {
                        UILabel comt = comment.transform.FindChild("Label").GetComponent<UILabel>();
                        comt.text = joinInfo.cment;
                    }
                    else{
                        UILabel comt = comment.transform.FindChild("Label").GetComponent<UILabel>();
                        comt.text = StringManager.instance.GetString("COOPERATION_ETC");
                    }

                }
                else{
                    friendBtn.gameObject.SetActive(true);
                    friendBtn.GetComponent<Object_Data>().data = joinInfo;

                    if(joinInfo.cment.Length > 0)
                    {
                        UILabel comt = comment.transform.FindChild("Label").GetComponent<UILabel>();
                        comt.text = joinInfo.cment;
                    }
                    else{
                        UILabel comt = comment.transform.FindChild("Label").GetComponent<UILabel>();
                        comt.text = StringManager.instance.GetString("COOPERATION_ETC");
                    }

                }

            }
        });
        // Same layout reset and two-row drag threshold as the open list.
        grid.Reposition();
        dragPanel.ResetPosition();

        if(itemlist.Count > 2)
            dragPanel.enabled = true;
        else
            dragPanel.enabled = false;
    }

    
    // 리스트에 나타난 아이템 남은 시간 지속 갱신
    private void UpdateIngListTime(){
        // Scans the grid's active rows for the one whose data is a T_Cooperation, the mission row
        // built at index 0.
        for(int i=0; i<grid.transform.childCount; i++){
            if(grid.transform.GetChild(i).gameObject.activeSelf){
                UIDragPanelContents ingItem = grid.transform.GetChild(i).GetComponent<UIDragPanelContents>();
                // Rows not yet filled have null data and are skipped before the type is checked.
                if(ingItem.GetComponent<Object_Data>().data != null)
                if(ingItem.GetComponent<Object_Data>().data.GetType() == typeof(T_Cooperation)){
                    Transform joinItem = ingItem.transform.FindChild("CooperationIngItem").GetComponent<Transform>();
                    UILabel time = joinItem.transform.FindChild("Label (Time)").GetComponent<UILabel>();

                    // Same time-left estimate as the row builder, recomputed each frame so the
                    // label counts down.
                    int dt = CooperationManager.instance.coopManageRes.data.end_DT -
                        (CooperationManager.instance.coopManageRes.data.current_DT + (TSUtil.NowUnixTime() - CooperationManager.instance.coopManageRes.data.time_DT));
                    time.text = MainUIScript_NGUI.instance.GetTimeString(dt);

                    // Once time runs out the panel closes itself.
                    if(dt <= 0){
                        SelectClose();
                    }
                }
            }
        }
        
    }



    private void TitleDelegate(string text){
        // Sends the new title text straight to CooperationManager.
        CooperationManager.instance.CooprationTitleReq(text);
    }
    private void OnInputChanged(UIInput input){
        // The input sits two levels under the row, whose Object_Data holds the helper entry being
        // commented.
        commentInfo = input.transform.parent.parent.GetComponent<Object_Data>().data as COOPERATION_JOIN_INFO;
    }
    /// <summary>
    /// Reads commentInfo, so it relies on OnInputChanged having run for this input first; otherwise
    /// commentInfo is null.
    /// </summary>
    private void CommentDelegate(string text){
        COOP_MANAGE_REQ req = new COOP_MANAGE_REQ();

        req.action = "cment";
        // The request names the friend whose scene is shown as the mission owner and identifies
        // the helper by petseq.
        req.coopOwnerID = FriendPlayerInfo.playerID;
        req.cment = text;
        req.petseq = commentInfo.petseq;

        CooperationManager.instance.CooprationCommentReq(req);
    }

    // Select Event
    private void SelectListItem(GameObject go){
        // The visit button sits two levels below the row, so its row is found through its
        // grandparent; any other click is the row itself.
        if(go.name == "Button (Visit)"){
            LastClickedControl = go.transform.parent.parent.GetComponent<UIDragPanelContents>();
        }
        else{
            LastClickedControl = go.transform.GetComponent<UIDragPanelContents>();
        }
        
        // Clicks with no row component or an unfilled row are ignored.
        if(LastClickedControl == null || LastClickedControl.GetComponent<Object_Data>().data == null)
            return;

        switch(coop_Stat){
        case 1:
            SelectOpenListItme();
            break;
        case 2:
        case 3:
        case 4:
            SelectIngListItem();
            break;
        }
    }


    private void SelectOpenListItme(){
        // The clicked row's data is cast directly to T_Cooperation, which holds in the open list,
        // where every row stores one.
        T_Cooperation coop = (T_Cooperation)LastClickedControl.GetComponent<Object_Data>().data;
        string popup_title = string.Empty;
        string popup_icon = string.Empty;
        // Looks up the product's name and icon by ProObjectKind, as the row builder does, for the
        // confirm popup.
        switch(coop.ProObjectKind)
        {
        case 1:
            T_Object obj = DB.instance.GetT_Object(coop.ProObjectKey.ToString());
            popup_title = StringManager.instance.GetString(obj.DisplayName);
            popup_icon = obj.Icon;
            break;
        case 2:
            T_Item item = DB.instance.GetT_Item(coop.ProObjectKey.ToString());
            popup_title = StringManager.instance.GetString(item.DisplayName);
            popup_icon = item.Icon;
            break;
        case 3:
            T_Pet pet = DB.instance.GetT_Pet(coop.ProObjectKey.ToString());
            popup_title = StringManager.instance.GetString(pet.DisplayName);
            popup_icon = pet.Icon;
            break;
        }

        // Confirm popup with OK/No buttons, the product icon and the start price in the mission's
        // price type.
        PopupManager.instance.ShowPopup(
            POPUP.TYPE2,
            StringManager.instance.GetString("COOPERATION"),
            StringManager.instance.GetString("START_COOPERATION_MSG", popup_title),
            StringManager.instance.GetString("POPUP_OK"),
            StringManager.instance.GetString("POPUP_NO"),
            popup_icon,
            StringManager.instance.GetString("STR110"),
            MainUIScript_NGUI.instance.GetPriceTypeIcon(coop.PriceType),
            coop.Price.ToString()
            );
        // OK leads to SelectCooperationOK; no handler is attached for No.
        PopupManager.instance.SelectPopupButton0Event += SelectCooperationOK;
    }
    private void SelectCooperationOK(){
        T_Cooperation coop = (T_Cooperation)LastClickedControl.GetComponent<Object_Data>().data;
        // The start price is checked first; without enough currency a shortage message appears and
        // no request is sent.
        if(MyPlayerInfo.BuyPossible(coop.PriceType, coop.Price))
        {
            // int.Parse throws a FormatException if KeyIndex is not an integer string.
            CooperationManager.instance.CooprationOpenReq(int.Parse(coop.KeyIndex));
            SelectClose();
        }
        else
        {
            PopupManager.instance.LackOfMoneyMsg(coop.PriceType);
        }            
    }




    /// <summary>
    /// In the running list, a click opens the helper's scene by friendID and closes this panel. A
    /// click on the mission row, whose data is T_Cooperation, does nothing.
    /// </summary>
    private void SelectIngListItem(){
        if(LastClickedControl != null){
            COOPERATION_JOIN_INFO info = LastClickedControl.GetComponent<Object_Data>().data as COOPERATION_JOIN_INFO;
            if(info == null)
                return;
            // Visits the helper's scene by friendID, then closes this panel.
            MainUIScript_NGUI.instance.VisitFriend(info.friendID);
            SelectClose();
        }
    }
    private void SelectGiveUp(){
        PopupManager.instance.ShowPopup(
            POPUP.TYPE1,
            StringManager.instance.GetString("COOPERATION"),
            StringManager.instance.GetString("COOP_GIVEUP_MSG"),
            StringManager.instance.GetString("POPUP_OK"),
            StringManager.instance.GetString("POPUP_NO")
            );
        // OK leads to SelectGiveUpOK; No has no handler.
        PopupManager.instance.SelectPopupButton0Event += SelectGiveUpOK;
    }
    private void SelectGiveUpOK(){
        // Giving up sends the same fail request, with method 0, that declining the failure offer
        // sends, then closes the panel.
        SelectCoop_FailedToSucessNO();
        SelectClose();
    }
    private void SelectBtn(){
        // Acts on the player's own status, since btn is shown only in the player's own scene.
        if(MyPlayerInfo.playerInfo.COOP_Stat == 2)
        {
            // Status 2 opens the common friend list in its cooperation mode with the running
            // mission as the selection.
            MainUIScript_NGUI.instance.SelectData = ingCoop;
            MainUIScript_NGUI.instance.curFriendListComStatus = FriendList_CommonScript_NGUI.FRIENDLIST_COM_STATUS.COOPERATION;
            UIManagerScript.instance.ShowPanel(UI_PANEL.FRIENDLIST_COMMON_PANEL);
        }
        else if(MyPlayerInfo.playerInfo.COOP_Stat == 3){
            // Status 3 shows a success popup with the product's name and icon; its OK button is
            // wired to SelectCoop_AddRewardNO.
            T_Cooperation sucCoop = DB.instance.GetT_Cooperation(MyPlayerInfo.playerInfo.COOP_CD.ToString());
            string popup_title = string.Empty;
            string popup_icon = string.Empty;
            switch(sucCoop.ProObjectKind)
            {
            case 1:
                T_Object obj = DB.instance.GetT_Object(sucCoop.ProObjectKey.ToString());
                popup_title = StringManager.instance.GetString(obj.DisplayName);
                popup_icon = obj.Icon;
                break;
            case 2:
                T_Item item = DB.instance.GetT_Item(sucCoop.ProObjectKey.ToString());
                popup_title = StringManager.instance.GetString(item.DisplayName);
                popup_icon = item.Icon;
                break;
            case 3:
                T_Pet pet = DB.instance.GetT_Pet(sucCoop.ProObjectKey.ToString());
                popup_title = StringManager.instance.GetString(pet.DisplayName);
                popup_icon = pet.Icon;
                break;
            }


            PopupManager.instance.ShowPopup(
                POPUP.TYPE3,
                StringManager.instance.GetString("COOPERATION"),
                StringManager.instance.GetString("SUCCESS_COOPERATION", popup_title),
                popup_icon,
                StringManager.instance.GetString("OK"),
                true
                );
            PopupManager.instance.SelectPopupButton0Event += SelectCoop_AddRewardNO;
        }
        else if(MyPlayerInfo.playerInfo.COOP_Stat == 4){
            // Status 4 shows a failure popup offering completion at FailedToSuccess in price type
            // 2.
            T_Cooperation failCoop = DB.instance.GetT_Cooperation(MyPlayerInfo.playerInfo.COOP_CD.ToString());
            string popup_title = string.Empty;
            string popup_icon = string.Empty;
            switch(failCoop.ProObjectKind)
            {
            case 1:
                T_Object obj = DB.instance.GetT_Object(failCoop.ProObjectKey.ToString());
                popup_title = StringManager.instance.GetString(obj.DisplayName);
                popup_icon = obj.Icon;
                break;
            case 2:
                T_Item item = DB.instance.GetT_Item(failCoop.ProObjectKey.ToString());
                popup_title = StringManager.instance.GetString(item.DisplayName);
                popup_icon = item.Icon;
                break;
            case 3:
                T_Pet pet = DB.instance.GetT_Pet(failCoop.ProObjectKey.ToString());
                popup_title = StringManager.instance.GetString(pet.DisplayName);
                popup_icon = pet.Icon;
                break;
            }

            PopupManager.instance.ShowPopup(
                POPUP.TYPE2,
                StringManager.instance.GetString("COOPERATION"),
                StringManager.instance.GetString("FAILED_COOPERATION"),
                StringManager.instance.GetString("POPUP_OK"),
                StringManager.instance.GetString("POPUP_NO"),
                popup_icon,
                StringManager.instance.GetString("FAILED_HELP"),
                MainUIScript_NGUI.instance.GetPriceTypeIcon(2),
                failCoop.FailedToSuccess.ToString()
                );
            // OK tries the paid completion, method 1; No accepts the failure, method 0.
            PopupManager.instance.SelectPopupButton0Event += SelectCoop_FailedToSucessOK;
            PopupManager.instance.SelectPopupButton1Event += SelectCoop_FailedToSucessNO;
        }
        // The panel closes in every branch, after any popup and its handlers are set up.
        SelectClose();
    }

    private void SelectCoop_AddReward(){
        // The reward popup below is built from the player's current mission code.
        DEPLOY_INFO info = MyPlayerInfo.GetDeploy(MainUIScript_NGUI.instance.SelectSeq);

        T_Cooperation addCoop = DB.instance.GetT_Cooperation(MyPlayerInfo.playerInfo.COOP_CD.ToString());
        string popup_name = string.Empty;
        string popup_icon = string.Empty;
        // Extra reward kinds follow the join reward mapping; for kinds 4 to 6 only the currency
        // icon is set and the name stays empty.
        switch(addCoop.AddRewardType)
        {
        case 1:
            T_Object obj = DB.instance.GetT_Object(addCoop.AddRewardKey.ToString());
            popup_name = StringManager.instance.GetString(obj.DisplayName);
            popup_icon = obj.Icon;
            break;
        case 2:
            T_Item item = DB.instance.GetT_Item(addCoop.AddRewardKey.ToString());
            popup_name = StringManager.instance.GetString(item.DisplayName);
            popup_icon = item.Icon;
            break;
        case 3:
            T_Pet pet = DB.instance.GetT_Pet(addCoop.AddRewardKey.ToString());
            popup_name = StringManager.instance.GetString(pet.DisplayName);
            popup_icon = pet.Icon;
            break;
        case 4:
            popup_icon = MainUIScript_NGUI.instance.GetPriceTypeIcon(1);
            break;
        case 5:
            popup_icon = MainUIScript_NGUI.instance.GetPriceTypeIcon(2);
            break;
        case 6:
            popup_icon = MainUIScript_NGUI.instance.GetPriceTypeIcon(3);
            break;
        }

        // Offers the extra reward for AddRewardPrice in AddRewardPriceType; OK and No both finish
        // the mission, with and without it.
        PopupManager.instance.ShowPopup(
            POPUP.TYPE2,
            StringManager.instance.GetString("COOPERATION"),
            StringManager.instance.GetString("ADDREWARD_COOPERATION"),
            StringManager.instance.GetString("POPUP_OK"),
            StringManager.instance.GetString("POPUP_NO"),
            popup_icon,
            StringManager.instance.GetString("ADDREWARD"),
            MainUIScript_NGUI.instance.GetPriceTypeIcon(addCoop.AddRewardPriceType),
            addCoop.AddRewardPrice.ToString()
            );
        PopupManager.instance.SelectPopupButton0Event += SelectCoop_AddRewardOK;
        PopupManager.instance.SelectPopupButton1Event += SelectCoop_AddRewardNO;
    }
    private void SelectCoop_AddRewardOK(){
        T_Cooperation addCoop = DB.instance.GetT_Cooperation(MyPlayerInfo.playerInfo.COOP_CD.ToString());
        // Sends "done" with addgift 1 only if the extra reward is affordable; otherwise shows the
        // shortage message for that currency and sends nothing.
        if(MyPlayerInfo.BuyPossible(addCoop.AddRewardPriceType, addCoop.AddRewardPrice))
        {
            COOP_MANAGE_REQ req = new COOP_MANAGE_REQ();

            req.action = "done";
            req.addgift = 1;
            req.COOP_CD = MyPlayerInfo.playerInfo.COOP_CD;
            
            CooperationManager.instance.CooprationDoneReq(req);
        }
        else
        {
            PopupManager.instance.LackOfMoneyMsg(addCoop.AddRewardPriceType);
        }
    }
    private void SelectCoop_AddRewardNO(){
        COOP_MANAGE_REQ req = new COOP_MANAGE_REQ();

        req.action = "done";
        // Finishes the mission with addgift 0, so no extra reward is asked for.
        req.addgift = 0;
        req.COOP_CD = MyPlayerInfo.playerInfo.COOP_CD;
        
        CooperationManager.instance.CooprationDoneReq(req);
    }
    private void SelectCoop_FailedToSucessOK(){
        T_Cooperation addCoop = DB.instance.GetT_Cooperation(MyPlayerInfo.playerInfo.COOP_CD.ToString());
        // Price type 2 is hard-coded here, matching the icon in SelectBtn's failure popup; the
        // cost is FailedToSuccess.
        if(MyPlayerInfo.BuyPossible(2, addCoop.FailedToSuccess))
        {
            COOP_MANAGE_REQ req = new COOP_MANAGE_REQ();
            
            req.action = "fail";
            // Method 1 asks for the paid completion of a failed mission.
            req.method = 1;
            req.COOP_CD = int.Parse(addCoop.KeyIndex);

            CooperationManager.instance.CooprationFailReq(req);
        }
        else
        {
            PopupManager.instance.LackOfMoneyMsg(2);
        }
    }
    private void SelectCoop_FailedToSucessNO(){
        T_Cooperation addCoop = DB.instance.GetT_Cooperation(MyPlayerInfo.playerInfo.COOP_CD.ToString());
        
        COOP_MANAGE_REQ req = new COOP_MANAGE_REQ();
        
        req.action = "fail";
        // Method 0 accepts the failure; both fail requests send the code parsed from KeyIndex, not
        // COOP_CD directly.
        req.method = 0;
        req.COOP_CD = int.Parse(addCoop.KeyIndex);

        CooperationManager.instance.CooprationFailReq(req);
    }

    private void SelectJoin(){
        // A player who already appears in the joinlist gets an error popup and no request.
        for(int i=0; i<CooperationManager.instance.coopManageRes.data.joinlist.Length; i++){
            if(CooperationManager.instance.coopManageRes.data.joinlist[i].friendID == MyPlayerInfo.playerID){
                PopupManager.instance.ShowPopup(POPUP.TYPE0, StringManager.instance.GetString("COOPERATION"), StringManager.instance.GetString("COOP_JOIN_ERROR"));
                return;
            }
        }

        // The running mission is handed on as the selection before the working pet list is
        // requested in join mode.
        MainUIScript_NGUI.instance.SelectData = ingCoop;
        NetworkManager.instance.WorkingPetListNewReq(PetListScript_NGUI.PETLIST_STATUS.COOPERATION_JOIN);
    }

    private void SelectClose(){
        // Hides this panel through UIManagerScript; used after requests, on expiry and on visits.
        UIManagerScript.instance.HidePanel(UI_PANEL.COOPERATION_PANEL);
    }
}
