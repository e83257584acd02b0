/*
 * Drives a raid screen built on an NGUI panel. It shows the raid boss model, the boss's remaining
 * HP, a timer, a ranking or solo reward tiers, and the player's own join record, and it runs a
 * timed tap mini-game against the boss. Each frame, Update spawns targets, animates the result
 * counters, counts the raid clock down and regenerates energy, all steered by the shared
 * miniGameStatus, targetStatus and isTween fields. A session runs StartMiniGame, the READY and GO
 * stamps, then repeated targets whose color stages set the grade a tap earns, until energy reaches
 * zero and FinishMiniGame or SoloFinishMiniGame ends it. Raid type 3 takes a solo path with reward
 * tiers read by reflection; other types use the shared ranking and requests sent through
 * RaidManager.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Several methods are started through Invoke by their string names, for example "StartTargetAni",
/// "GoTextEnd" and "FinishTextEnd". Unity resolves those names at run time, so renaming such a
/// method silently breaks its chain. CancelInvoke with no arguments clears every pending one of
/// them at once.
/// </summary>
public class RaidScript_NGUI : MonoBehaviour
{
    // Define
    public static int     HP_RECOVERY_TIME = 600; // 10분 (초단위)
    /// <summary>
    /// Grade of the current target window, advanced by the timed color stages from MISS to
    /// EXCELLENT. SetTargetStauts maps each grade to a point multiplier: MISS 0, NORMAL 0.5, GOOD
    /// 1, GREAT 1.5 and EXCELLENT 2. NONE means no target is live, and SelectTarget ignores taps
    /// while it holds.
    /// </summary>
    public enum TARGET_STATUS : int
    {
        NONE  = 0,
        MISS  = 1,
        NORMAL  = 2,
        GOOD  = 3,
        GREAT  = 4,
        EXCELLENT  = 5,
    }

    /// <summary>
    /// Mini-game phases. START covers the READY and GO stamps, ING is active play and FINISH is the
    /// end stamp. RESULT1 to RESULT5 are the stepwise count-up in UpdateResult, which ends at
    /// RESULT_END. NONE is the idle panel; help, invite, the timer's auto-close and energy
    /// regeneration act only in NONE.
    /// </summary>
    public enum MINIGAME_STATUS : int
    {
        NONE  = 0,
        START  = 1,
        ING   = 2,
        FINISH = 3,
        RESULT1 = 4,
        RESULT2 = 5,
        RESULT3 = 6,
        RESULT4 = 7,
        RESULT5 = 8,
        RESULT_END = 9,
    }

    /// <summary>
    /// Speed tiers. Each value is used directly as an index into miniGameLevelTable, so the values
    /// must stay 0-based and in the table's order.
    /// </summary>
    public enum MINIGAME_LEVEL : int
    {
        LEVEL_1 = 0,
        LEVEL_2 = 1,
        LEVEL_3 = 2,
        LEVEL_4 = 3,
        LEVEL_5 = 4,
        LEVEL_6 = 5,
        LEVEL_7 = 6,
        LEVEL_8 = 7,
        LEVEL_9 = 8,
        LEVEL_10 = 9,
    }

    /// <summary>
    /// One speed tier. delay is the start delay of the target's shrink tween. duration is both that
    /// tween's length and, divided by 5, the length of each color stage of a target.
    /// </summary>
    public struct MINIGAME_LEVEL_DATA
    {
        public MINIGAME_LEVEL level;
        public float          delay;
        public float          duration;

        public MINIGAME_LEVEL_DATA(MINIGAME_LEVEL _level, float _delay, float _duration)
        {
            level    = _level;
            delay    = _delay;
            duration = _duration;
        }
    }

    // Member
    public UIPanel      raidPanel;
    public UISlider     hpBar;
    public UILabel      hpPercentText;
    public GameObject   modelTransform;
    public GameObject   targetRoot;
    public UISprite     target;
    public UIButton     targetBtn;

    /// <summary>
    /// Five anchor objects for target placement. StartTargetAni picks one with Random.Range(0, 5),
    /// so all five slots must be filled.
    /// </summary>
    public GameObject[] targetPosition = new GameObject[5];
    public UISprite     missCheck;
    public UISprite     statusToggle;
    public UIButton     statusBtn;
    public UILabel      myRank;
    public GameObject   noneInfo;
    public GameObject   ingInfo;
    public UIButton     inviteBtn;
    public UIButton     helpBtn;
    public UISprite     timeIcon;
    public UILabel      timeText;
    public GameObject   closeBtn;
    public UILabel      rankTitle;
    public UILabel      rankRewardText;
    /// <summary>
    /// Shared by the ranking and solo lists. Each list sets its own template prefab on the
    /// UIDraggablePanel2 component and turns dragging on or off after filling the grid.
    /// </summary>
    public UIDraggablePanel  dragPanel;
    public UIGrid       grid;

    /// <summary>
    /// Row prefab for ShowRankList; each instance must contain the named children that the method
    /// looks up.
    /// </summary>
    public GameObject   raidRankItemPref  = null;
    /// <summary>
    /// Row prefab for the solo reward tiers; it needs the Reward Icon, Exp Text, Point Text and
    /// Reward Text children.
    /// </summary>
    public GameObject   soloRaidItemPref  = null;
    public UIPanel      raidResultPanel;
    public UIPanel      raidContinuePanel;
    public UIPanel      raidJoinPanel;
    public UIPanel      raidHelpPanel;
    /// <summary>
    /// Touch feedback prefab. ShowTouchPref parents its instances to raidPanel, and UpdateTarget
    /// holds back the next target while such a child is found there.
    /// </summary>
    public GameObject   raidTouchPref  = null;

    public GameObject   soloInfo  = null;

    // Private
    private RAID_MANAGE_RES raidManageRes = null;
    private MINIGAME_STATUS miniGameStatus;
    private TARGET_STATUS   targetStatus;
    
    /// <summary>
    /// Entry i holds level i. Later levels shorten both values, so a color stage lasts 1.3 / 5 =
    /// 0.26 seconds at LEVEL_1 but 0.4 / 5 = 0.08 seconds at LEVEL_10.
    /// </summary>
    private MINIGAME_LEVEL_DATA[] miniGameLevelTable    = 
    { 
        new MINIGAME_LEVEL_DATA(MINIGAME_LEVEL.LEVEL_1, 0.5f, 1.3f),
        new MINIGAME_LEVEL_DATA(MINIGAME_LEVEL.LEVEL_2, 0.4f, 1.2f),
        new MINIGAME_LEVEL_DATA(MINIGAME_LEVEL.LEVEL_3, 0.4f, 1.1f),
        new MINIGAME_LEVEL_DATA(MINIGAME_LEVEL.LEVEL_4, 0.3f, 1.0f),
        new MINIGAME_LEVEL_DATA(MINIGAME_LEVEL.LEVEL_5, 0.3f, 0.9f),
        new MINIGAME_LEVEL_DATA(MINIGAME_LEVEL.LEVEL_6, 0.3f, 0.8f),
        new MINIGAME_LEVEL_DATA(MINIGAME_LEVEL.LEVEL_7, 0.2f, 0.7f),
        new MINIGAME_LEVEL_DATA(MINIGAME_LEVEL.LEVEL_8, 0.2f, 0.6f),
        new MINIGAME_LEVEL_DATA(MINIGAME_LEVEL.LEVEL_9, 0.2f, 0.5f),
        new MINIGAME_LEVEL_DATA(MINIGAME_LEVEL.LEVEL_10, 0.2f, 0.4f),
    };

    /// <summary>
    /// The local player's join record. combo keeps the best streak, energy the remaining attempts,
    /// score the stored total and rank the position from ShowRankList. SetMyJoinInfo and
    /// IsContinuePlay replace it with the matching joinlist entry whenever one exists.
    /// </summary>
    private RAID_JOIN_INFO  myJoinInfo    = new RAID_JOIN_INFO();
    /// <summary>
    /// Index into miniGameLevelTable, written only by SetMiniGameLevel.
    /// </summary>
    private int             minigameLevel;
    /// <summary>
    /// Boss model created in ShowRaidPanel. SelectTarget plays its "dmg" and then its "idle"
    /// animation, so the prefab needs both clips.
    /// </summary>
    private GameObject      model;
    /// <summary>
    /// The pet in use. Its GetPetPoint value scales every tap's points, and
    /// CharacterManager.GetPetMaxHp of it caps energy.
    /// </summary>
    private PET_INFO        petInfo;
    /// <summary>
    /// Points earned in this session, combo bonus included. SetTargetStauts adds it to
    /// current_score for the live HP bar, and it is sent as the attack or solo score.
    /// </summary>
    private int             curScore;
    /// <summary>
    /// Current run of consecutive GOOD or better taps. NORMAL and MISS reset it to zero;
    /// RaidContinueCallBack restores it from the best combo.
    /// </summary>
    private int             curCombo;
    /// <summary>
    /// Part of curScore that came from combo bonuses. The result count-up shows it separately from
    /// the base score.
    /// </summary>
    private int             comboBonus;
    /// <summary>
    /// Gate for UpdateTarget. A new target spawns only while it is true, spawning clears it, and a
    /// tap, an expiry, a finished result or a level change sets it again.
    /// </summary>
    private bool            isTween;

    // UnityFuntion
    void Start()
    {
        // Starts true so that the first target can spawn as soon as play reaches ING.
        isTween = true;
        GameManager.ConvertUIResolutionNGUI(raidPanel, Variable.GetVector3(0f, 0f, 2200f));
        // Hidden while the raid screen is up; SelectClose turns it back on.
        AndroidManager.Instance.uipanel.gameObject.SetActive(false);
        ShowRaidPanel(); 
    }

    void Update()
    {
        // UpdateHP and UpdateResult read raidManageRes, which ShowRaidPanel assigns during Start.
        UpdateTarget();
        UpdateResult();
        UpdateRemaingTime();
        UpdateHP();
    }

    /// <summary>
    /// Spawns the next target only when every condition holds: play is active, no target is live
    /// (object hidden and status NONE), isTween allows it, and no child with the touch-effect name
    /// remains under raidPanel. The last condition makes each target wait until the previous
    /// feedback effect is gone.
    /// </summary>
    void UpdateTarget()
    {
        if (miniGameStatus == MINIGAME_STATUS.ING && !target.gameObject.activeSelf && targetStatus == TARGET_STATUS.NONE && isTween && raidPanel.transform.FindChild("RaidTouchPref_NGUI(Clone)") == null)
        {
            target.gameObject.SetActive(true);
            // MISS marks the target as live before StartTargetAni runs, so a tap in this first
            // window is scored as a miss.
            targetStatus = TARGET_STATUS.MISS;
            target.transform.localScale = Variable.GetVector3(1f, 1f, 1f);

            if(target.GetComponent<TweenScale>() == null)
            {
                target.gameObject.AddComponent<TweenScale>();
            }

            // Shrinks the target from full size to 0.3 using the current level's delay and
            // duration. StartTargetAni plays this same component again without resetting it, so
            // these settings carry over.
            TweenScale tmpTween    = target.GetComponent<TweenScale>();
            tmpTween.Reset();
            tmpTween.from          = Variable.GetVector3(1f, 1f, 1f);
            tmpTween.to            = Variable.GetVector3(0.3f, 0.3f, 0.3f);
            tmpTween.duration      = miniGameLevelTable[minigameLevel].duration;
            tmpTween.delay         = miniGameLevelTable[minigameLevel].delay;
            tmpTween.eventReceiver = gameObject;
            tmpTween.Play(true);
            tmpTween.enabled       = true;
            
            // Routing through Invoke lets the CancelInvoke calls in SelectTarget and the finish
            // handlers stop StartTargetAni before it runs.
            Invoke("StartTargetAni", 0f);            
            // Blocks further spawns until the target is tapped or expires, or until
            // SetMiniGameLevel runs.
            isTween = false;
        }
    }
        
    /// <summary>
    /// Runs only on the idle panel of an ongoing raid where the player holds a nonzero rank and the
    /// in-progress box is shown. In that case it recomputes energy from server time and refreshes
    /// the HP text and regeneration countdown; otherwise it hides the countdown. The status button
    /// label is then set from energy regardless of the first branch.
    /// </summary>
    void UpdateHP()
    {
        if (raidManageRes.data.stat == RAID_MANAGE_STAT.PROGRESS && myJoinInfo.rank != 0 && ingInfo.activeSelf && miniGameStatus == MINIGAME_STATUS.NONE)
        {
            UILabel hpText   = ingInfo.transform.FindChild("HP Text").GetComponent<UILabel>();
            UILabel timeText = ingInfo.transform.FindChild("HP Time").GetComponent<UILabel>();
            
            timeText.gameObject.SetActive(true);
            // Seconds elapsed since energy_DT. With 1500 seconds, energy becomes 1500 / 600 = 2,
            // and the remainder 300 gives a countdown of 600 - 300 = 300 seconds, shown as
            // (05:00).
            int remainTime   = TSUtil.NowServerUnixTime() - myJoinInfo.energy_DT;
            int remainMinute = remainTime / HP_RECOVERY_TIME;
            int remainSecond = remainTime % HP_RECOVERY_TIME;
            // Energy is overwritten every frame from elapsed time rather than incremented, so
            // while this branch runs it depends only on energy_DT and the clock.
            myJoinInfo.energy = remainMinute;
            
            // At the pet's max HP or above, the value is clamped and the countdown hidden because
            // nothing more regenerates.
            if (myJoinInfo.energy > CharacterManager.GetPetMaxHp(petInfo))
            {
                myJoinInfo.energy = CharacterManager.GetPetMaxHp(petInfo);
                timeText.gameObject.SetActive(false);
            }
            
            hpText.text      = myJoinInfo.energy.ToString() + "/" + CharacterManager.GetPetMaxHp(petInfo).ToString();
            TimeSpan t = TimeSpan.FromSeconds((HP_RECOVERY_TIME - remainSecond));
            timeText.text    = string.Format("({0:00}:{1:00})", t.Minutes, t.Seconds);
        }
        else
        {
            UILabel timeText = ingInfo.transform.FindChild("HP Time").GetComponent<UILabel>();
            timeText.gameObject.SetActive(false);
        }
        
        
        // Zero energy offers the paid continue; any other value offers a normal battle.
        if (raidManageRes.data.stat == RAID_MANAGE_STAT.PROGRESS)
        {
            if (myJoinInfo.energy == 0)
            {
                UILabel btnLabel = statusBtn.transform.FindChild("Label").GetComponent<UILabel>();
                btnLabel.text    = StringManager.instance.GetString("RAID_CONTINUE");
            }
            else
            {
                UILabel btnLabel = statusBtn.transform.FindChild("Label").GetComponent<UILabel>();
                btnLabel.text    = StringManager.instance.GetString("RAID_BATTLE");
            }
        }
    }

    /// <summary>
    /// Shows the raid's remaining time. Solo raids (type 3) have no timer and return before any
    /// display.
    /// </summary>
    void UpdateRemaingTime()
    {
        if (raidManageRes == null)
        {
            return;
        }
        
        T_Raid t_raid = DB.instance.GetT_Raid(raidManageRes.data.raid_CD.ToString());
        
        if (t_raid.Type == 3)
        {
            return;
        }
        
        if (raidManageRes.data.stat == RAID_MANAGE_STAT.PROGRESS)
        {
            // Remaining seconds are end_DT minus the server time at fetch (current_DT), advanced
            // by the local seconds passed since time_DT. Example: end 10000, current 9000, time_DT
            // 500 and local now 800 give 10000 - 9300 = 700, shown as 00:11:40.
            int diffTime = raidManageRes.data.end_DT - (raidManageRes.data.current_DT + (TSUtil.NowUnixTime() - raidManageRes.data.time_DT));
            
            // After expiry the display stops at zero and the screen closes itself, but only while
            // no mini-game is running, so an active session is not cut off.
            if (diffTime < 0)
            {
                diffTime = 0;
                
                if (miniGameStatus == MINIGAME_STATUS.NONE)
                {
                    SelectClose();
                }
            }
            
            TimeSpan t = TimeSpan.FromSeconds(diffTime);
            // Hours include whole days, so 26 remaining hours read 26:00:00 instead of wrapping.
            timeText.text = string.Format("{0:00}:{1:00}:{2:00}", t.Days * 24 + t.Hours, t.Minutes, t.Seconds);
        }
    }

    /// <summary>
    /// Per-frame count-up of the results panel, one stage per MINIGAME_STATUS: base score, combo
    /// bonus, total score, then rank or solo reward. Each stage parses the label's current text,
    /// adds 2% of its target (at least 1), and clamps to the target before moving on. FinishTextEnd
    /// must therefore seed the labels with parseable text before RESULT1 starts.
    /// </summary>
    void UpdateResult()
    {
       if (miniGameStatus == MINIGAME_STATUS.RESULT1)
        {
            UILabel scoreText = raidResultPanel.transform.FindChild("Contents").FindChild("Score Text").GetComponent<UILabel>();
            int     nowScore  = int.Parse(scoreText.text);
            // The base score excludes the combo bonus. Example: curScore 520 with comboBonus 20
            // counts up to 500 in steps of 10, about 50 frames. Below 50 points the 2% step
            // truncates to 0 and is raised to 1.
            int     addScore  = (int)((curScore - comboBonus) * 0.02f);
            
            if (addScore == 0)
            {
                addScore = 1;
            }
            
            nowScore += addScore;
            scoreText.text = nowScore.ToString();

            // Steps can overshoot, so the label is set to the exact target before advancing and
            // playing the point sound.
            if (nowScore >= (curScore - comboBonus))
            {
                scoreText.text = (curScore - comboBonus).ToString();
                miniGameStatus = MINIGAME_STATUS.RESULT2;
                GameManager.instance.PlayEffectSound("SE_Raid_Point");
            }
        }
        else if (miniGameStatus == MINIGAME_STATUS.RESULT2)
        {
            UILabel comboText = raidResultPanel.transform.FindChild("Contents").FindChild("Combo Text").GetComponent<UILabel>();
            int     nowCombo  = int.Parse(comboText.text);
            // Same step rule for the bonus alone. A bonus of 20 gives 0.4, truncated to 0 and
            // raised to 1, so it takes 20 frames.
            int     addCombo  = (int)(comboBonus * 0.02f);
            
            if (addCombo == 0)
            {
                addCombo = 1;
            }
            
            nowCombo += addCombo;
            comboText.text = nowCombo.ToString();
            
            if (nowCombo >= comboBonus)
            {
                comboText.text = (comboBonus).ToString();
                miniGameStatus = MINIGAME_STATUS.RESULT3;
                GameManager.instance.PlayEffectSound("SE_Raid_Point");
            }
        }
        else if (miniGameStatus == MINIGAME_STATUS.RESULT3)
        {            
            UILabel sumScoreText = raidResultPanel.transform.FindChild("Contents").FindChild("Sum Score Text").GetComponent<UILabel>();
            T_Raid  t_raid       = DB.instance.GetT_Raid(raidManageRes.data.raid_CD.ToString());

            // The solo label holds a plain number ("0" from FinishTextEnd). The other branch uses
            // the "stored(+session)" form.
            if (t_raid.Type == 3)
            {
                int nowScore       = int.Parse(sumScoreText.text);
                int addScore       = (int)(curScore * 0.02f);
                
                if (addScore == 0)
                {
                    addScore = 1;
                }
                
                nowScore           += addScore;
                sumScoreText.text  = nowScore.ToString();
                
                if (nowScore >= curScore)
                {
                    sumScoreText.text = curScore.ToString();
                    miniGameStatus = MINIGAME_STATUS.RESULT4; 
                }
            }
            else
            {
                // Extracts the number between "+" and ")" from text such as "1200(+350)". Only
                // that session counter grows, while the prefix is rewritten each frame as
                // myJoinInfo.score - curScore.
                string   chgString = sumScoreText.text.ToString();
                int      indexS    = chgString.IndexOf("+");
                int      indexC    = chgString.IndexOf(")");
                string   subString = chgString.Substring((indexS + 1), (indexC - indexS - 1));
                int      nowScore  = int.Parse(subString);
                int      addScore  = (int)(curScore * 0.02f);
                
                if (addScore == 0)
                {
                    addScore = 1;
                }
                
                nowScore += addScore;
                
                sumScoreText.text = (myJoinInfo.score - curScore).ToString() + "(+" + nowScore.ToString() + ")";
                
                if (nowScore >= curScore)
                {
                    sumScoreText.text = (myJoinInfo.score - curScore).ToString() + "(+" + curScore.ToString() + ")";
                    miniGameStatus = MINIGAME_STATUS.RESULT4; 
                }
            }
        } 
        else if (miniGameStatus == MINIGAME_STATUS.RESULT4)
        {
            // Final stage. Solo raids reveal the reward or a fail mark; other raids show the rank,
            // and RankEnd then ends the sequence.
            T_Raid t_raid = DB.instance.GetT_Raid(raidManageRes.data.raid_CD.ToString());
            
            if (t_raid.Type == 3)
            {
                T_SoloRaid     t_solo       = DB.instance.GetT_SoloRaid(raidManageRes.data.raid_CD.ToString());
                UILabel        sumScoreText = raidResultPanel.transform.FindChild("Contents").FindChild("Sum Score Text").GetComponent<UILabel>();
                
                // RESULT3 clamped this label to curScore, so this compares the session score with
                // the first tier's minimum. Only a strictly higher score shows the rewards.
                if (int.Parse(sumScoreText.text) > t_solo.ResultScoreMin1)
                {
                    GameObject     rewardTrans   = raidResultPanel.transform.FindChild("Contents").FindChild("Solo Reward").gameObject;
                    rewardTrans.SetActive(true);
                    
                    GameObject     petRewardTrans     = raidResultPanel.transform.FindChild("Contents").FindChild("Pet Reward Trans").gameObject;
                    petRewardTrans.SetActive(true);
                    UISprite       petIconSprite      = raidResultPanel.transform.FindChild("Contents").FindChild("Pet Icon").GetComponent<UISprite>();
                    
                    // Moves the pet reward group to the pet icon's height over 1.5 seconds while
                    // its exp icon and text fade to alpha 0. The exp text is first copied from the
                    // solo reward row.
                    iTween.MoveTo(petRewardTrans, Variable.GetVector3(petRewardTrans.transform.position.x, petIconSprite.transform.position.y, petRewardTrans.transform.position.z), 1.5f);
                    
                    UILabel        petExpText         = petRewardTrans.transform.FindChild("Exp Text").GetComponent<UILabel>();
                    petExpText.text = raidResultPanel.transform.FindChild("Contents").FindChild("Solo Reward").FindChild("Exp Text").GetComponent<UILabel>().text;
                    
                    TweenAlpha.Begin(petRewardTrans.transform.FindChild("Exp Icon").gameObject, 1.5f, 0f);
                    TweenAlpha.Begin(petRewardTrans.transform.FindChild("Exp Text").gameObject, 1.5f, 0f);
                }
                else
                {
                    UISprite missSprite = raidResultPanel.transform.FindChild("Contents").FindChild("MissionFail").GetComponent<UISprite>();
                    missSprite.gameObject.SetActive(true);
                }
                
                // The solo path stays in RESULT5 because nothing in UpdateResult advances it;
                // SelectSoloResultOk later returns the state to NONE.
                miniGameStatus = MINIGAME_STATUS.RESULT5;
            }
            else
            {
	            // Ranks 1 to 9 play the rank sound effect.
	            if (myJoinInfo.rank < 10)
	            {
	                GameManager.instance.PlayEffectSound("SE_Raid_Rank");
	            }
	            
	            GameObject rankTrans  = raidResultPanel.transform.FindChild("Contents").FindChild("Rank Trans").gameObject;
	            rankTrans.SetActive(true);
	            UISprite[] rankSprite = new UISprite[3];
	            
	            for (int i = 0 ; i < rankSprite.Length ; i++)
	            {
	                // Child sprites Rank0, Rank1 and Rank2 are collected and handed to SetNumber
	                // together with the rank.
	                rankSprite[i] = rankTrans.transform.FindChild("Rank" + i).GetComponent<UISprite>();
	            }
	            
	            MainUIScript_NGUI.instance.SetNumber(rankSprite, myJoinInfo.rank, false);
	            
	            // RESULT5 stops this branch from running again on the next frame; RankEnd sets
	            // RESULT_END 0.5 seconds later.
	            Invoke("RankEnd", 0.5f);
	            miniGameStatus = MINIGAME_STATUS.RESULT5;
        	}
        }
    }
    
    /// <summary>
    /// UpdateResult has no branch for RESULT_END, so setting it stops the count-up; the stamp is
    /// hidden as well.
    /// </summary>
    void RankEnd()
    {
        statusToggle.gameObject.SetActive(false);
        miniGameStatus = MINIGAME_STATUS.RESULT_END;
    }
    

    /// <summary>
    /// Fills the fixed labels of the help, invite and join controls with localized strings.
    /// ShowRaidPanel calls it first.
    /// </summary>
    void standardText ()
    {
        helpBtn.transform.FindChild("Label").GetComponent<UILabel>().text       = StringManager.instance.GetString("RAID_STR5");
        inviteBtn.transform.FindChild("Label").GetComponent<UILabel>().text     = StringManager.instance.GetString("STR056");
        noneInfo.transform.FindChild("Join Btn").FindChild("Label").GetComponent<UILabel>().text = StringManager.instance.GetString("JOIN_COOPERATION");
        noneInfo.transform.FindChild("Join None Status Text").GetComponent<UILabel>().text       = StringManager.instance.GetString("RAID_JOIN_MSG");
        noneInfo.transform.FindChild("Label(Join None Status Text2)").GetComponent<UILabel>().text= StringManager.instance.GetString("JOIN_COOPERATION");
    }
    
    // Private Funtion
    void ShowRaidPanel()
    {
        // Builds the panel once during Start. It picks the raid data, hides every popup and the
        // target widgets, and draws the boss HP and model. It then lays out either the solo view
        // (type 3) or the ranking view.
        standardText();
        
        // In a friend's scene the friend's raid is shown and inviting is disabled; otherwise the
        // player's own raid is shown.
        if (SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE)
        {
            raidManageRes = FriendPlayerInfo.raidManageRes;
            inviteBtn.gameObject.SetActive(false);
        }
        else
        {
            raidManageRes = MyPlayerInfo.raidManageRes;
            inviteBtn.gameObject.SetActive(true);
        }
        
        // Start
        raidContinuePanel.gameObject.SetActive(false);
        raidResultPanel.gameObject.SetActive(false);
        raidHelpPanel.gameObject.SetActive(false);
        raidJoinPanel.gameObject.SetActive(false);
        
        targetRoot.gameObject.SetActive(false);
        target.gameObject.SetActive(false);
        targetBtn.gameObject.SetActive(false);
        
        statusToggle.gameObject.SetActive(false);
        statusBtn.gameObject.SetActive(false);

        missCheck.gameObject.SetActive(false);
        
        soloInfo.SetActive(false);
        
        
        T_Raid t_raid = DB.instance.GetT_Raid(raidManageRes.data.raid_CD.ToString());
        T_VillainPet villainT = DB.instance.GetT_VillainPet(t_raid.RiadPet.key);
        
        // The bar value is the fraction of boss HP left. Example: current_score 2500 of
        // target_score 10000 gives 0.75, the label 7500/10000 and 75.00%. A score past the target
        // clamps all three displays to zero.
        hpBar.value = 1f - (float)raidManageRes.data.current_score / (float)raidManageRes.data.target_score;
        
        if (hpBar.value < 0)
        {
            hpBar.value = 0;
        }
        
        int   scoreValue = raidManageRes.data.target_score - raidManageRes.data.current_score;
        
        if (scoreValue < 0)
        {
            scoreValue = 0;
        }
        
        hpBar.transform.FindChild("Label").GetComponent<UILabel>().text = scoreValue.ToString() + "/" + raidManageRes.data.target_score.ToString(); 
        
        float     hpValue    = 100f - (float)raidManageRes.data.current_score / (float)raidManageRes.data.target_score * 100f;
        
        if (hpValue < 0)
        {
            hpValue = 0f;
        }
        
        hpPercentText.text = hpValue.ToString("N2") + "%";
        
        string   resourcePath = "Character/";
        // The prefab path is "Character/" plus the boss row's RaidPrefab. The model is parented
        // under modelTransform, placed at its position and scaled by 600 on x and y.
        model                 = GameManager.instance.LoadPrefap(resourcePath + villainT.RaidPrefab);
        model.transform.parent = modelTransform.transform;
        model.transform.position= modelTransform.transform.position;
        model.transform.localScale = Variable.GetVector3(600f, 600f, 1f);
        iTween.RotateTo(model, Variable.GetVector3(10, 180, 0), 0f);
        
        GameManager.instance.SetLayerRecursively(LayerMask.NameToLayer("GUI"), model);

		// Type 3 marks a solo raid throughout this class: no ranking, timer, invite or help, and a
		// reward tier list in their place.
		if (t_raid.Type == 3)
		{
		    Transform      contentTrans = raidPanel.transform.FindChild("Panel (UI)").FindChild("Contents");
		    
		    contentTrans.FindChild("Label(Rank Static Text)").gameObject.SetActive(false);
		    contentTrans.FindChild("SlicedSprite (BG_Tap1_Rank)").gameObject.SetActive(false);
		    contentTrans.FindChild("Label(Rank Title)").gameObject.SetActive(false);
		    contentTrans.FindChild("Label(Rank Reward)").gameObject.SetActive(false);
		    contentTrans.FindChild("Label(Time Text)").gameObject.SetActive(false);
		    contentTrans.FindChild("Sprite (Time_Icon)").gameObject.SetActive(false);
		    
		    inviteBtn.gameObject.SetActive(false);
		    helpBtn.gameObject.SetActive(false);
		    
		    soloInfo.gameObject.SetActive(true);
		    
		    UILabel desc   = soloInfo.transform.FindChild("Solo Desc Text").GetComponent<UILabel>();
		    UILabel reward = soloInfo.transform.FindChild("Solo Reward Text").GetComponent<UILabel>();
		    
		    desc.text      = StringManager.instance.GetString("SOLORAID_STR4");
		    reward.text    = StringManager.instance.GetString("SOLORAID_STR5");
		    
		    // The solo tier list reuses the grid and dragPanel that the ranking list uses in the
		    // other branch.
		    ShowSoloRaidRewardList();
		    
		    statusBtn.gameObject.SetActive(true);
		    UILabel batte = statusBtn.transform.FindChild("Label").GetComponent<UILabel>();
		    
		    batte.text = StringManager.instance.GetString("RAID_BATTLE");
		}
		else
		{
			// Shared raid view. UpdateStatusBtn runs last because its PROGRESS branch reads energy
			// from the join record that SetMyJoinInfo just bound.
			WorldUIScript.instance.SetIcon_NGUI(timeIcon, "time_icon");
			rankTitle.text = "Ranking TOP " + t_raid.RankRewardPlayerCount.ToString();
			rankRewardText.text = StringManager.instance.GetString("RAID_RANK_REWARD_MSG", t_raid.RankRewardPlayerCount.ToString(), StringManager.instance.GetString(t_raid.RankRewardItem.linkT_Item.DisplayName));
	        ShowRankList();
	        SetMyJoinInfo();
	        UpdateStatusBtn();
        }
    }
    
    /// <summary>
    /// Reads the tiers of T_SoloRaid by reflection and adds one grid row per tier, with its score
    /// range, reward icon and count, and exp.
    /// </summary>
    void ShowSoloRaidRewardList()
    {
        T_SoloRaid t_solo = DB.instance.GetT_SoloRaid(raidManageRes.data.raid_CD.ToString());
        
        Type t=typeof(T_SoloRaid); 

        List<int> resultScoreMin = new List<int>();
        List<int> rewardTyep     = new List<int>();
        List<int> rewardKey      = new List<int>();
        List<int> rewardCount    = new List<int>();
        List<int> rewardExp      = new List<int>();
        
        // Assumes one extra public field plus five per tier, named ResultScoreMin1, RewardType1,
        // RewardKey1, RewardCount1, RewardExp1 and so on. For example, 16 fields give (16 - 1) / 5
        // = 3 tiers. Any other added public field shifts this count, and every field read must
        // hold an int, because the unboxing casts throw otherwise.
        int listCnt         = (t.GetFields().Length - 1) / 5;

        for (int i = 1 ; i <= listCnt ; i++)
        {
            resultScoreMin.Add((int)t.GetField("ResultScoreMin" + i).GetValue(t_solo));
            rewardTyep.Add((int)t.GetField("RewardType" + i).GetValue(t_solo));
            rewardKey.Add((int)t.GetField("RewardKey" + i).GetValue(t_solo));
            rewardCount.Add((int)t.GetField("RewardCount" + i).GetValue(t_solo));
            rewardExp.Add((int)t.GetField("RewardExp" + i).GetValue(t_solo));
        }
        
        dragPanel.GetComponent<UIDraggablePanel2>().ItemCount = 6;
        dragPanel.GetComponent<UIDraggablePanel2>().TemplatePrefab = soloRaidItemPref;
        grid.transform.localPosition = Variable.GetVector3(0f, 120f, 0f);
        grid.cellHeight                            = 48f;
        int  from                                  = 0;
        int  to                                    = 0;
        
        for (int i = 0 ; i < listCnt ; i++)
        {
            GameObject scoreObj = NGUITools.AddChild(grid.gameObject, soloRaidItemPref.gameObject);
            scoreObj.name = i.ToString();
            UISprite   icon    = scoreObj.transform.FindChild("Reward Icon").GetComponent<UISprite>();
            UILabel    expText = scoreObj.transform.FindChild("Exp Text").GetComponent<UILabel>();
            UILabel    pText   = scoreObj.transform.FindChild("Point Text").GetComponent<UILabel>();
            UILabel    rText   = scoreObj.transform.FindChild("Reward Text").GetComponent<UILabel>();
            
            // A row covers its own minimum up to one below the next minimum. With minimums 100,
            // 300 and 600 the rows read 100 ~ 299, 300 ~ 599 and 600 ~ 9999; the last tier has the
            // fixed upper bound 9999.
            from = resultScoreMin[i];
            
            if ((i + 1) < listCnt)
            {
                to = resultScoreMin[i + 1] - 1;
            }
            else
            {
                to = 9999;
            }
            
            pText.text = from.ToString() + " ~ " + to.ToString() + StringManager.instance.GetString("RAID_SCORE");
            
            string   resName = null;
            string   strKey  = null;
            strKey           = rewardKey[i].ToString();
            // Default icon, kept for any reward type that the switch does not match.
            resName          = "gamemoney";
            
            // Type 0 means no item reward, so the icon and count are hidden. Types 1 to 3 look up
            // an icon by key; types 4 to 6 use price-type icons 1 to 3.
            switch (rewardTyep[i])
            {
	            case 0:
	                icon.gameObject.SetActive(false);
	                rText.gameObject.SetActive(false);
	                break;
	            case 1:
	                T_Object o                    = DB.instance.GetT_Object(strKey);
	                resName                      = o.Icon;                                // 아이콘 이름
	                break;
	            case 2:
	                T_Item   item                = DB.instance.GetT_Item(strKey);
	                resName                      = item.Icon;                          // 아이콘 이름
	                break;
	            case 3:
	                T_Pet    p                   = DB.instance.GetT_Pet(strKey);
				    resName                      = p.Icon;                               // 아이콘 이름
	                break;
				case 4:
					resName                      = MainUIScript_NGUI.instance.GetPriceTypeIcon(1);
					break;
				case 5:
					resName                      = MainUIScript_NGUI.instance.GetPriceTypeIcon(2);
					break;
				case 6:
					resName                      = MainUIScript_NGUI.instance.GetPriceTypeIcon(3);
					break;
            }



            // Also runs for type 0, setting the default icon on the hidden sprite.
            WorldUIScript.instance.SetIcon_NGUI(icon, resName);
            rText.text = "+" + rewardCount[i];
            expText.text = "Exp + " + rewardExp[i].ToString();
        }

        // Dragging stays off for the solo list.
        grid.Reposition();
        dragPanel.ResetPosition();
        dragPanel.enabled = false;
    }
    
    /// <summary>
    /// Rebuilds the ranking grid from joinlist. It removes old rows, orders the entries by score,
    /// and writes each entry's rank back into it before filling that entry's row.
    /// </summary>
    void ShowRankList()
    {	// Rank
    	dragPanel.GetComponent<UIDraggablePanel2>().TemplatePrefab = raidRankItemPref;
        // Removing the previous rows keeps a rebuild after an attack result from adding
        // duplicates.
        while (grid.transform.childCount > 0)
        {
            NGUITools.Destroy(grid.transform.GetChild(0).gameObject);
        }
        
        for ( int i = 0 ; i < raidManageRes.data.joinlist.Length ; i++ )
        {
            GameObject scoreObj = NGUITools.AddChild(grid.gameObject, raidRankItemPref);
            scoreObj.name = i.ToString();
            
            // Sorts by highest score first, so index i holds rank i + 1; equal scores keep
            // whatever order the sort leaves.
            Array.Sort(raidManageRes.data.joinlist, delegate (RAID_JOIN_INFO k1, RAID_JOIN_INFO k2) {
                return k2.score.CompareTo(k1.score);
            });

            T_Raid t = DB.instance.GetT_Raid(raidManageRes.data.raid_CD.ToString());

            // The rank is stored on the entry itself; UpdateHP, the continue popup and the result
            // panel read rank from myJoinInfo.
            raidManageRes.data.joinlist[i].rank = i + 1;

            UITexture friendPicture       = scoreObj.transform.FindChild("FriendPicture").GetComponent<UITexture>();
            UISprite  petGradeSprite      = scoreObj.transform.FindChild("Pet Info Grade").GetComponent<UISprite>();
            UILabel   rankText            = scoreObj.transform.FindChild("Rank Text").GetComponent<UILabel>();
            UILabel   playerNameText      = scoreObj.transform.FindChild("Player Name").GetComponent<UILabel>();
            UILabel   petText             = scoreObj.transform.FindChild("Pet Name").GetComponent<UILabel>();
            UILabel   comboStaticText     = scoreObj.transform.FindChild("Combo Static").GetComponent<UILabel>();
            UILabel   scoreStaticText     = scoreObj.transform.FindChild("Score Static").GetComponent<UILabel>();
            UILabel   comboText           = scoreObj.transform.FindChild("Combo Text").GetComponent<UILabel>();
            UILabel   scoreText           = scoreObj.transform.FindChild("Score Text").GetComponent<UILabel>();
            
            comboStaticText.text = StringManager.instance.GetString("RAID_STR6");
            scoreStaticText.text = StringManager.instance.GetString("RAID_STR7");
            
            // Each row requests its own picture download into that row's texture.
            IMAGE_DOWNLOAD imageDownload  = new IMAGE_DOWNLOAD();
            imageDownload.tex             = friendPicture;
            imageDownload.url             = raidManageRes.data.joinlist[i].picURL;
            NetworkManager.instance.ImageDownload(imageDownload);
            
            T_Pet t_pet                   = DB.instance.GetT_Pet(raidManageRes.data.joinlist[i].petCD.ToString());
            // Grade badge: N shows none, while B, A and S use Icon_Rank3, Icon_Rank2 and
            // Icon_Rank1.
            switch ((PET_GRADE)t_pet.Grade)
            {
	            case PET_GRADE.N:
	                petGradeSprite.gameObject.SetActive(false);
	                break;
	            case PET_GRADE.B:
	                petGradeSprite.gameObject.SetActive(true);
	                WorldUIScript.instance.SetIcon_NGUI(petGradeSprite, "Icon_Rank3");
	                break;
	            case PET_GRADE.A:
	                petGradeSprite.gameObject.SetActive(true);
	                WorldUIScript.instance.SetIcon_NGUI(petGradeSprite, "Icon_Rank2");
	                break;
	            case PET_GRADE.S:
	                petGradeSprite.gameObject.SetActive(true);
	                WorldUIScript.instance.SetIcon_NGUI(petGradeSprite, "Icon_Rank1");
	                break;
            }
            
            rankText.text        = "Rank." + raidManageRes.data.joinlist[i].rank.ToString();
            playerNameText.text  = raidManageRes.data.joinlist[i].playerNM;
            petText.text         = "Lv" + raidManageRes.data.joinlist[i].petlvl.ToString() + ". " + raidManageRes.data.joinlist[i].petNM;
            comboText.text       = raidManageRes.data.joinlist[i].combo.ToString();
            scoreText.text       = raidManageRes.data.joinlist[i].score.ToString();
        }
        
        
        grid.Reposition();
        dragPanel.ResetPosition();

        // Scrolling is enabled only when there are more than 4 entries.
        if (raidManageRes.data.joinlist.Length > 4)
        {
            dragPanel.enabled        = true;
        }
        else
        {
            dragPanel.enabled        = false;
        }
    }
    
    /// <summary>
    /// Binds myJoinInfo to the player's joinlist entry, matched by friendID. Without a match,
    /// myJoinInfo keeps its current value. Either way the info box is refreshed afterwards.
    /// </summary>
    void SetMyJoinInfo()
    {
        for (int i = 0 ; i < raidManageRes.data.joinlist.Length ; i++)
        {
            if (raidManageRes.data.joinlist[i].friendID == MyPlayerInfo.playerID)
            {
                myJoinInfo  = raidManageRes.data.joinlist[i];
                UpdateMyJoinInfo();
                return;
            }
        }
        UpdateMyJoinInfo();
    }
    
    /// <summary>
    /// Fills myJoinInfo for a solo run from one of the player's own pets, starting at the pet's
    /// full HP. playerlvl and playerNM are taken from the pet's level and name here.
    /// UpdateMySoloJoinInfo then shows the record.
    /// </summary>
    void SetMySoloJoinInfo(int petSeqNumber)
    {
        petInfo                 = MyPlayerInfo.GetPet(petSeqNumber);
        myJoinInfo.friendID     = MyPlayerInfo.playerID;
        myJoinInfo.ownerNM      = MyPlayerInfo.playerInfo.PlayerNM;
        myJoinInfo.energy       = CharacterManager.GetPetMaxHp(petInfo);
        myJoinInfo.petCD        = int.Parse(petInfo.petCD);
        myJoinInfo.petNM        = petInfo.petName;
        myJoinInfo.petlvl       = petInfo.petlvl;
        myJoinInfo.petseq       = petInfo.seqno;
        myJoinInfo.playerlvl    = petInfo.petlvl;
        myJoinInfo.playerNM     = petInfo.petName;
        
        UpdateMySoloJoinInfo(petSeqNumber);
    }
    
    /// <summary>
    /// Shows the in-progress box when myJoinInfo has a nonzero friendID; a friendID of 0 is treated
    /// as not joined and shows the join prompt instead.
    /// </summary>
    void UpdateMyJoinInfo()
    {
        if (myJoinInfo.friendID != 0)
        {
            // The pet is found by petseq in the data of whichever player the screen shows.
            if (SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE)
            {
                petInfo                 = FriendPlayerInfo.GetPet(myJoinInfo.petseq);
            }
            else
            {
                petInfo                 = MyPlayerInfo.GetPet(myJoinInfo.petseq);
            }
            
            // Stored energy above the pet's max HP is clamped before display.
            if (myJoinInfo.energy > CharacterManager.GetPetMaxHp(petInfo))
            {
                myJoinInfo.energy       = CharacterManager.GetPetMaxHp(petInfo);
            }
            
            myRank.text     = "Rank " + myJoinInfo.rank.ToString();
            
            noneInfo.SetActive(false);
            ingInfo.SetActive(true);
            T_Pet t_pet      = DB.instance.GetT_Pet(myJoinInfo.petCD.ToString());
            
            UISprite     petIcon      = ingInfo.transform.FindChild("Pet Icon").GetComponent<UISprite>();
            UISprite     petGrade     = ingInfo.transform.FindChild("Pet Grade").GetComponent<UISprite>();
            UISprite     petPointIcon = ingInfo.transform.FindChild("Point Icon").GetComponent<UISprite>();
            UILabel      petPointText = ingInfo.transform.FindChild("Point Text").GetComponent<UILabel>();
            UISprite     hpIcon       = ingInfo.transform.FindChild("HP Icon").GetComponent<UISprite>();
            UILabel      hpText       = ingInfo.transform.FindChild("HP Text").GetComponent<UILabel>();
            UILabel      hpTimeText   = ingInfo.transform.FindChild("HP Time").GetComponent<UILabel>();
            UILabel      petName      = ingInfo.transform.FindChild("Pet Name").GetComponent<UILabel>();
            UILabel      comboSttText = ingInfo.transform.FindChild("Combo Static Text").GetComponent<UILabel>();
            UILabel      scoreSttText = ingInfo.transform.FindChild("Score Static Text").GetComponent<UILabel>();
            UILabel      comboText    = ingInfo.transform.FindChild("Combo Text").GetComponent<UILabel>();
            UILabel      scoreText    = ingInfo.transform.FindChild("Score Text").GetComponent<UILabel>();
            WorldUIScript.instance.SetIcon_NGUI(petIcon, t_pet.Icon);

            comboSttText.text = StringManager.instance.GetString("RAID_STR6");
            scoreSttText.text = StringManager.instance.GetString("RAID_STR7");

            switch ((PET_GRADE)t_pet.Grade)
            {
	            case PET_GRADE.N:
	                petGrade.gameObject.SetActive(false);
	                break;
	            case PET_GRADE.B:
	                petGrade.gameObject.SetActive(true);
	                WorldUIScript.instance.SetIcon_NGUI(petGrade, "Icon_Rank3");
	                break;
	            case PET_GRADE.A:
	                petGrade.gameObject.SetActive(true);
	                WorldUIScript.instance.SetIcon_NGUI(petGrade, "Icon_Rank2");
	                break;
	            case PET_GRADE.S:
	                petGrade.gameObject.SetActive(true);
	                WorldUIScript.instance.SetIcon_NGUI(petGrade, "Icon_Rank1");
	                break;
            }


            WorldUIScript.instance.SetIcon_NGUI(petPointIcon, "cooppoint_icon");

            petPointText.text             = petInfo.GetPetPoint().ToString();
            
            WorldUIScript.instance.SetIcon_NGUI(hpIcon, MainUIScript_NGUI.instance.GetPriceTypeIcon(3));

            hpText.text                   = myJoinInfo.energy.ToString() + "/" + CharacterManager.GetPetMaxHp(petInfo).ToString();   
            
            petName.text                  = "Lv." + myJoinInfo.petlvl.ToString() + " " + myJoinInfo.petNM;
            comboText.text                = myJoinInfo.combo.ToString();

            scoreText.text                = myJoinInfo.score.ToString();
        }
        else
        {
            myRank.text     = "Rank";
            noneInfo.SetActive(true);
            ingInfo.SetActive(false);
        }
    }
    
    /// <summary>
    /// Solo counterpart of UpdateMyJoinInfo. It always shows the in-progress box, takes the pet
    /// from the player's own data, and does not clamp energy.
    /// </summary>
    void UpdateMySoloJoinInfo(int petSeqNumber)
    {
        petInfo                 = MyPlayerInfo.GetPet(petSeqNumber);
        
        noneInfo.SetActive(false);
        ingInfo.SetActive(true);
        T_Pet t_pet      = DB.instance.GetT_Pet(petInfo.petCD.ToString());
        
        UILabel      comboSttText = ingInfo.transform.FindChild("Combo Static Text").GetComponent<UILabel>();
        UILabel      comboText    = ingInfo.transform.FindChild("Combo Text").GetComponent<UILabel>();
        UILabel      scoreSttText = ingInfo.transform.FindChild("Score Static Text").GetComponent<UILabel>();
        UILabel      scoreText    = ingInfo.transform.FindChild("Score Text").GetComponent<UILabel>();
        UILabel      hpText       = ingInfo.transform.FindChild("HP Text").GetComponent<UILabel>();
        UILabel      hpTimeText   = ingInfo.transform.FindChild("HP Time").GetComponent<UILabel>();
        UILabel      petName      = ingInfo.transform.FindChild("Pet Name").GetComponent<UILabel>();
        UILabel      petPointText = ingInfo.transform.FindChild("Point Text").GetComponent<UILabel>();
        UISprite     hpIcon       = ingInfo.transform.FindChild("HP Icon").GetComponent<UISprite>();
        
        UISprite     petIcon      = ingInfo.transform.FindChild("Pet Icon").GetComponent<UISprite>();
        UISprite     petGrade     = ingInfo.transform.FindChild("Pet Grade").GetComponent<UISprite>();
        UISprite     petPointIcon = ingInfo.transform.FindChild("Point Icon").GetComponent<UISprite>();
        


        WorldUIScript.instance.SetIcon_NGUI(petIcon, t_pet.Icon);
        comboSttText.text = StringManager.instance.GetString("RAID_STR6");
        scoreSttText.text = StringManager.instance.GetString("RAID_STR7");
        
        switch ((PET_GRADE)t_pet.Grade)
        {
	        case PET_GRADE.N:
	            petGrade.gameObject.SetActive(false);
	            break;
	        case PET_GRADE.B:
	            petGrade.gameObject.SetActive(true);
	            WorldUIScript.instance.SetIcon_NGUI(petGrade, "Icon_Rank3");
	            break;
	        case PET_GRADE.A:
	            petGrade.gameObject.SetActive(true);
	            WorldUIScript.instance.SetIcon_NGUI(petGrade, "Icon_Rank2");
	            break;
	        case PET_GRADE.S:
	            petGrade.gameObject.SetActive(true);
	            WorldUIScript.instance.SetIcon_NGUI(petGrade, "Icon_Rank1");
	            break;
        }

        WorldUIScript.instance.SetIcon_NGUI(petPointIcon, "cooppoint_Icon");
        WorldUIScript.instance.SetIcon_NGUI(hpIcon, MainUIScript_NGUI.instance.GetPriceTypeIcon(3));
        petPointText.text             = petInfo.GetPetPoint().ToString();
        hpText.text                   = myJoinInfo.energy.ToString() + "/" + CharacterManager.GetPetMaxHp(petInfo).ToString();                
        petName.text                  = "Lv." + myJoinInfo.petlvl.ToString() + " " + myJoinInfo.petNM;
        comboText.text                = myJoinInfo.combo.ToString();
        scoreText.text                = myJoinInfo.score.ToString();
    }
    
    /// <summary>
    /// Refreshes after an attack. It stops the target chain and tweens, stamps FINISH and schedules
    /// FinishTextEnd after 1.5 seconds. It then re-reads raidManageRes and redraws the HP bar,
    /// ranking and own info from it.
    /// </summary>
    void UpdateAttackResult()
    {
        GameManager.instance.PlayEffectSound("SE_Finish");
	    // Clears every pending Invoke on this component, including the target stage chain.
	    CancelInvoke();
        DeleteTweenScale();
        DeleteTweenColor();
        
        // In a friend's scene the status button is hidden as well.
        if (SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE)
        {
            raidManageRes = FriendPlayerInfo.raidManageRes;
            inviteBtn.gameObject.SetActive(false);
            statusBtn.gameObject.SetActive(false);
        }
        else
        {
            raidManageRes = MyPlayerInfo.raidManageRes;
            inviteBtn.gameObject.SetActive(true);
        }
        
        WorldUIScript.instance.SetIcon_NGUI(statusToggle, "FINISH");
        target.gameObject.SetActive(false);
        Invoke("FinishTextEnd", 1.5f);
        
        // Unlike SetTargetStauts, this bar uses current_score alone and does not add curScore.
        hpBar.value = 1f - (float)raidManageRes.data.current_score / (float)raidManageRes.data.target_score;

        if (hpBar.value < 0)
        {
            hpBar.value = 0;
        }

        int   scoreValue = raidManageRes.data.target_score - raidManageRes.data.current_score;

        if (scoreValue < 0)
        {
            scoreValue = 0;
        }

        hpBar.transform.FindChild("Label").GetComponent<UILabel>().text = scoreValue.ToString() + "/" + raidManageRes.data.target_score.ToString(); 

        float     hpValue    = 100f - (float)raidManageRes.data.current_score / (float)raidManageRes.data.target_score * 100f;

        if (hpValue < 0)
        {
            hpValue = 0f;
        }

        hpPercentText.text = hpValue.ToString("N2") + "%";
        ShowRankList();
        SetMyJoinInfo();
    }
    
    /// <summary>
    /// Sets the status button and stamp from the raid state. PROGRESS shows battle or continue only
    /// to a player found in joinlist. SUCCESS and FAIL show the outcome stamp and a reward button
    /// for the raid owner outside a friend's scene, and hide the join prompt, invite and timer.
    /// </summary>
    void UpdateStatusBtn()
    {

        switch (raidManageRes.data.stat)
        {
	        case RAID_MANAGE_STAT.PROGRESS:
	            // IsContinuePlay also rebinds myJoinInfo, so the energy check reads the player's
	            // joinlist entry.
	            if (IsContinuePlay())
	            {
	                if (myJoinInfo.energy == 0)
	                {
	                    statusBtn.gameObject.SetActive(true);
	                    statusBtn.transform.FindChild("Label").GetComponent<UILabel>().text = StringManager.instance.GetString("RAID_CONTINUE");
	                }
	                else
	                {
	                    statusBtn.gameObject.SetActive(true);
	                    statusBtn.transform.FindChild("Label").GetComponent<UILabel>().text = StringManager.instance.GetString("RAID_BATTLE");
	                }
	            }
	            break;
	            
	        case RAID_MANAGE_STAT.SUCCESS:
	            statusToggle.gameObject.SetActive(true);
	            WorldUIScript.instance.SetIcon_NGUI(statusToggle, "missonCOMPLETE");
	            // The stamp sprite is resized to fit each image it shows.
	            statusToggle.width  = 200;
	            statusToggle.height = 76;
	            
	            if (raidManageRes.data.playerID == MyPlayerInfo.playerID)
	            {
    	            statusBtn.gameObject.SetActive(true);
    	            statusBtn.transform.FindChild("Label").GetComponent<UILabel>().text = StringManager.instance.GetString("RAID_REWARD");
	            }
	            
	            noneInfo.SetActive(false);
	            inviteBtn.gameObject.SetActive(false);
	            timeIcon.gameObject.SetActive(false);
	            timeText.gameObject.SetActive(false);
	            
	            if (SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE)
	            {
	                statusBtn.gameObject.SetActive(false);
	            }
	            
	            break;
	        case RAID_MANAGE_STAT.FAIL:
	            statusToggle.gameObject.SetActive(true);
	            WorldUIScript.instance.SetIcon_NGUI(statusToggle, "missonfail");
	            
	            if (raidManageRes.data.playerID == MyPlayerInfo.playerID)
	            {
    	            statusBtn.gameObject.SetActive(true);
    	            statusBtn.transform.FindChild("Label").GetComponent<UILabel>().text = StringManager.instance.GetString("RAID_REWARD");
	            }
	            
	            noneInfo.SetActive(false);
	            inviteBtn.gameObject.SetActive(false);
	            timeIcon.gameObject.SetActive(false);
	            timeText.gameObject.SetActive(false);
	            
	            if (SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE)
	            {
	                statusBtn.gameObject.SetActive(false);
	            }
	            
	            break;
        }
    }
    
    /// <summary>
    /// Opens the friend list in raid mode, only from the idle panel.
    /// </summary>
    void SelectInvite()
    {
        if (miniGameStatus == MINIGAME_STATUS.NONE)
        {
            MainUIScript_NGUI.instance.curFriendListComStatus = FriendList_CommonScript_NGUI.FRIENDLIST_COM_STATUS.RAID;
		    UIManagerScript.instance.ShowPanel(UI_PANEL.FRIENDLIST_COMMON_PANEL, false );
		}
    }
    
    /// <summary>
    /// Starts a session with the given pet; the parameter hides the petInfo field. Session score
    /// and bonus reset, but curCombo is kept. A player not yet in joinlist gets a fresh record at
    /// full HP. The READY stamp follows, then StartReadyEnd after 1.5 seconds and GoTextEnd 1.0
    /// second later, so the first target comes about 2.5 seconds in.
    /// </summary>
    void StartMiniGame(PET_INFO petInfo)
    {
        GameManager.instance.PlayBGM("BGM_Raid");
        
        curScore      = 0;
        comboBonus    = 0;
        
        // Besides answering, IsContinuePlay rebinds myJoinInfo when the player is found.
        if (IsContinuePlay() == false)
        {
            myJoinInfo.combo            = 0;
            myJoinInfo.energy           = CharacterManager.GetPetMaxHp(petInfo);
            myJoinInfo.friendID         = MyPlayerInfo.playerID;
            myJoinInfo.ownerNM          = MyPlayerInfo.playerInfo.PlayerNM;
            myJoinInfo.petCD            = int.Parse(petInfo.petCD);
            myJoinInfo.petlvl           = petInfo.petlvl;
            myJoinInfo.petNM            = petInfo.petName;
            myJoinInfo.petseq           = petInfo.seqno;
            myJoinInfo.playerlvl        = MyPlayerInfo.playerInfo.lvl;
            myJoinInfo.playerNM         = MyPlayerInfo.playerInfo.PlayerNM;
            myJoinInfo.score            = 0;
            // SetMyJoinInfo finds no match at this point, so it keeps the record just built and
            // displays it.
            SetMyJoinInfo();
        }

        // START keeps UpdateTarget idle until GoTextEnd switches to ING.
        miniGameStatus = MINIGAME_STATUS.START;
        
        T_Raid       t_raid     = DB.instance.GetT_Raid(raidManageRes.data.raid_CD.ToString());
        
        closeBtn.gameObject.SetActive(false);
        inviteBtn.gameObject.SetActive(false);
        helpBtn.gameObject.SetActive(false);
        statusToggle.gameObject.SetActive(true);
        // statusToggle must already carry a TweenScale; unlike on the target, none is added here.
        TweenScale tTween   = statusToggle.GetComponent<TweenScale>();
        tTween.Reset();
        WorldUIScript.instance.SetIcon_NGUI(statusToggle, "READY");
        statusToggle.width  = 171;
        statusToggle.height = 60;
        tTween.duration     = 1.5f;
        tTween.from         = Variable.GetVector3(0.5f, 0.5f, 1f);
        tTween.to           = Variable.GetVector3(1f, 1f, 1f);
        tTween.Play(true);
        Invoke("StartReadyEnd", 1.5f);
        GameManager.instance.PlayEffectSound("SE_Raid_Ready");
    }
    
    /// <summary>
    /// Second stamp, GO, which grows from half to full size over 1 second.
    /// </summary>
    void StartReadyEnd()
    {
        statusToggle.gameObject.SetActive(true);
        statusToggle.transform.localScale = Variable.GetVector3(0.5f, 0.5f, 1f);
        TweenScale     tTween = statusToggle.GetComponent<TweenScale>();
        tTween.Reset();
        WorldUIScript.instance.SetIcon_NGUI(statusToggle, "go");
        statusToggle.width           = 117;
        statusToggle.height          = 60;
        
        tTween.duration     = 1.0f;
        tTween.from         = Variable.GetVector3(0.5f, 0.5f, 1f);
        tTween.to           = Variable.GetVector3(1f, 1f, 1f);
        tTween.Play(true);
        Invoke("GoTextEnd", 1.0f);
        GameManager.instance.PlayEffectSound("SE_Raid_Start");
    }
    
    /// <summary>
    /// Sets ING, targetStatus NONE and isTween true, which are exactly the state conditions
    /// UpdateTarget waits for.
    /// </summary>
    void GoTextEnd()
    {
        statusToggle.gameObject.SetActive(false);
        miniGameStatus = MINIGAME_STATUS.ING;
        targetStatus   = TARGET_STATUS.NONE;
        isTween        = true;
    }
    
    /// <summary>
    /// Ends a shared-raid session when energy runs out. It stops timers, tweens and music, restores
    /// the close and help buttons, stamps FINISH and sends the attack result. The results panel is
    /// opened by FinishTextEnd, which UpdateAttackResult schedules.
    /// </summary>
    void FinishMiniGame()
    {
	    CancelInvoke();
	    DeleteTweenScale();
	    DeleteTweenColor();
	    GameManager.instance.StopBGM();
	    miniGameStatus = MINIGAME_STATUS.FINISH;
	    closeBtn.gameObject.SetActive(true);
	    helpBtn.gameObject.SetActive(true);
	    statusToggle.gameObject.SetActive(true);
	    TweenScale     tTween = statusToggle.GetComponent<TweenScale>();
	    tTween.Reset();
	    WorldUIScript.instance.SetIcon_NGUI(statusToggle, "FINISH");
	    statusToggle.width           = 200;
	    statusToggle.height          = 40;
	    tTween.duration      = 1.0f;
	    tTween.from          = Variable.GetVector3(0.5f, 0.5f, 1f);
	    tTween.to            = Variable.GetVector3(1f, 1f, 1f);
	    tTween.Play(true);
	    
	    // Reports the session score, the best combo and energy 0 for the raid owned by playerID.
	    RAID_MANAGE_REQ       handIn   = new RAID_MANAGE_REQ();
	    handIn.action                  = "attackresult";
	    handIn.ownerID                 = raidManageRes.data.playerID;
	    handIn.score                   = curScore;
	    handIn.combo                   = myJoinInfo.combo;
	    handIn.energy                  = 0;
	    target.gameObject.SetActive(false);
	    
	    RaidManager.instance.RaidAttackReq(handIn);
	}
	
	/// <summary>
	/// Ends a solo session without a server request; FinishTextEnd opens the results 1.5 seconds
	/// later.
	/// </summary>
	void SoloFinishMiniGame()
	{
	    GameManager.instance.StopBGM();
	    miniGameStatus = MINIGAME_STATUS.FINISH;
	    statusToggle.gameObject.SetActive(true);
	    TweenScale     tTween = statusToggle.GetComponent<TweenScale>();
	    tTween.Reset();
	    WorldUIScript.instance.SetIcon_NGUI(statusToggle, "FINISH");
	    statusToggle.width           = 200;
	    statusToggle.height          = 40;
	    tTween.duration      = 1.0f;
	    tTween.from          = Variable.GetVector3(0.5f, 0.5f, 1f);
	    tTween.to            = Variable.GetVector3(1f, 1f, 1f);
	    tTween.Play(true);
	    
	    target.gameObject.SetActive(false);
	    Invoke("FinishTextEnd", 1.5f);
	}
    
    /// <summary>
    /// Opens and resets the results panel, fills its labels and pet badge, and starts the count-up
    /// at RESULT1. The counters are seeded with "0" and "0(+0)" because UpdateResult parses these
    /// labels every frame.
    /// </summary>
    void FinishTextEnd()
    {
        statusToggle.gameObject.SetActive(false);
        raidResultPanel.gameObject.SetActive(true);
        UILabel   comboStaticText = raidResultPanel.transform.FindChild("Contents").FindChild("Label(Combo)").GetComponent<UILabel>();
        UILabel   msgStaticText   = raidResultPanel.transform.FindChild("Contents").FindChild("Label(Msg)").GetComponent<UILabel>();
        UILabel   scoreStaticText = raidResultPanel.transform.FindChild("Contents").FindChild("Label(Score)").GetComponent<UILabel>();
        UILabel   sumStaticText   = raidResultPanel.transform.FindChild("Contents").FindChild("Label(Sum Score)").GetComponent<UILabel>();
        UISprite  petIcon         = raidResultPanel.transform.FindChild("Contents").FindChild("Pet Icon").GetComponent<UISprite>();
        UISprite  petGrade        = raidResultPanel.transform.FindChild("Contents").FindChild("Pet Grade").GetComponent<UISprite>();
        UILabel   scoreText       = raidResultPanel.transform.FindChild("Contents").FindChild("Score Text").GetComponent<UILabel>();
        UILabel   comboText       = raidResultPanel.transform.FindChild("Contents").FindChild("Combo Text").GetComponent<UILabel>();
        UILabel   sumScoreText    = raidResultPanel.transform.FindChild("Contents").FindChild("Sum Score Text").GetComponent<UILabel>();
        GameObject rankTrans      = raidResultPanel.transform.FindChild("Contents").FindChild("Rank Trans").gameObject;
        UIButton  continueBtn     = raidResultPanel.transform.FindChild("Contents").FindChild("Continue Btn").GetComponent<UIButton>();
        UIButton  noBtn           = raidResultPanel.transform.FindChild("Contents").FindChild("No Btn").GetComponent<UIButton>();
        UILabel   continueText    = continueBtn.transform.FindChild("Label(OK)").GetComponent<UILabel>();
        UILabel   popText         = continueBtn.transform.FindChild("Label(Pop)").GetComponent<UILabel>();
        UILabel   noText          = noBtn.transform.FindChild("Label").GetComponent<UILabel>();
        GameObject rewardTrans    = raidResultPanel.transform.FindChild("Contents").FindChild("Pet Reward Trans").gameObject;
        GameObject soloReward     = raidResultPanel.transform.FindChild("Contents").FindChild("Solo Reward").gameObject;
        UIImageButton soloRewardBtn = raidResultPanel.transform.FindChild("Contents").FindChild("Solo Reward Btn").GetComponent<UIImageButton>();
        UISprite  missImg         = raidResultPanel.transform.FindChild("Contents").FindChild("MissionFail").GetComponent<UISprite>();
        
        rankTrans.SetActive(false);
        rewardTrans.SetActive(false);
        soloReward.SetActive(false);
        soloRewardBtn.gameObject.SetActive(false);
        missImg.gameObject.SetActive(false);
        
        
        comboStaticText.text      = StringManager.instance.GetString("RAID_STR12");
        msgStaticText.text        = StringManager.instance.GetString("RAID_STR13");
        scoreStaticText.text      = StringManager.instance.GetString("RAID_STR14");
        sumStaticText.text        = StringManager.instance.GetString("RAID_STR7");
        continueText.text         = StringManager.instance.GetString("RAID_CONTINUE");
        noText.text               = StringManager.instance.GetString("POPUP_NO");
        
        T_Pet t_pet               = DB.instance.GetT_Pet(petInfo.petCD);
        WorldUIScript.instance.SetIcon_NGUI(petIcon, t_pet.Icon);
        
        // Same grade-to-badge mapping as the ranking rows.
        switch ((PET_GRADE)t_pet.Grade)
        {
	        case PET_GRADE.N:
	            petGrade.gameObject.SetActive(false);
	            break;
	        case PET_GRADE.B:
	            petGrade.gameObject.SetActive(true);
	            WorldUIScript.instance.SetIcon_NGUI(petGrade, "Icon_Rank3");
	            break;
	        case PET_GRADE.A:
	            petGrade.gameObject.SetActive(true);
	            WorldUIScript.instance.SetIcon_NGUI(petGrade, "Icon_Rank2");
	            break;
	        case PET_GRADE.S:
	            petGrade.gameObject.SetActive(true);
	            WorldUIScript.instance.SetIcon_NGUI(petGrade, "Icon_Rank1");
	            break;
        }
        
        comboText.text            = "0";
        scoreText.text            = "0";
        sumScoreText.text         = "0(+0)";
        
        T_Raid    t_raid          = DB.instance.GetT_Raid(raidManageRes.data.raid_CD.ToString());
        
        // Solo results. This branch hides the message and the continue and no buttons, picks the
        // tier the session earned, shows its reward and exp, and grants the exp to the pet.
        if (t_raid.Type == 3)
        {
        	T_SoloRaid     t_solo       = DB.instance.GetT_SoloRaid(raidManageRes.data.raid_CD.ToString());
        	
        	Type t=typeof(T_SoloRaid); 

	        List<int> resultScoreMin = new List<int>();
	        List<int> rewardTyep     = new List<int>();
	        List<int> rewardKey      = new List<int>();
	        List<int> rewardCount    = new List<int>();
	        List<int> rewardExp      = new List<int>();
	        
	        // Same reflection layout as ShowSoloRaidRewardList: one extra field plus five per
	        // tier.
	        int listCnt         = (t.GetFields().Length - 1) / 5;

	        for (int i = 1 ; i <= listCnt ; i++)
	        {
	            resultScoreMin.Add((int)t.GetField("ResultScoreMin" + i).GetValue(t_solo));
	            rewardTyep.Add((int)t.GetField("RewardType" + i).GetValue(t_solo));
	            rewardKey.Add((int)t.GetField("RewardKey" + i).GetValue(t_solo));
	            rewardCount.Add((int)t.GetField("RewardCount" + i).GetValue(t_solo));
	            rewardExp.Add((int)t.GetField("RewardExp" + i).GetValue(t_solo));
	        }
	        
        	msgStaticText.gameObject.SetActive(false);
        	continueBtn.gameObject.SetActive(false);
        	
        	noBtn.gameObject.SetActive(false);

        	
        	UISprite      soloExpIcon     = soloReward.transform.FindChild("Exp Icon").GetComponent<UISprite>();
        	UISprite      soloRewardIcon  = soloReward.transform.FindChild("Reward Icon").GetComponent<UISprite>();
        	UILabel       soloExpText     = soloReward.transform.FindChild("Exp Text").GetComponent<UILabel>();
        	UILabel       soloRewardText  = soloReward.transform.FindChild("Reward Text").GetComponent<UILabel>();
        	
        	soloRewardBtn.gameObject.SetActive(true);
        	
        	int expType     = 0;
        	int expKey      = 0;
        	int expCount    = 0;
        	int expValue    = 0;
        	
        	// Scans the tiers from the highest down and takes the first whose minimum the score
        	// reaches. With minimums 100, 300 and 600 and curScore 450, the 600 tier fails and the
        	// 300 tier is taken. Below every minimum all four values stay 0, so type 0 hides the
        	// item reward and exp shows +0.
        	for (int i = (listCnt - 1) ; i >= 0  ; i--)
        	{
        	    if (curScore >= resultScoreMin[i])
        	    {
        	        expType       = rewardTyep[i];
        	        expKey        = rewardKey[i];
        	        expCount      = rewardCount[i];
        	        expValue      = rewardExp[i];
        	        break;
        	    }
        	}
        	
        	string   resName = "gamemoney";
        	
            switch (expType)
            {
	            case 0:
	                soloRewardIcon.gameObject.SetActive(false);
	                soloRewardText.gameObject.SetActive(false);
	                break;
	            case 1:
	                T_Object o                    = DB.instance.GetT_Object(expKey.ToString());
	                resName                      = o.Icon;                                // 아이콘 이름
	                break;
	            case 2:
	                T_Item   i                   = DB.instance.GetT_Item(expKey.ToString());
	                resName                      = i.Icon;                             // 아이콘 이름
	                break;
	            case 3:
	                T_Pet    p                   = DB.instance.GetT_Pet(expKey.ToString());
				    resName                      = p.Icon;                               // 아이콘 이름
	                break;
				case 4:
					resName                      = MainUIScript_NGUI.instance.GetPriceTypeIcon(1);
					break;
				case 5:
					resName                      = MainUIScript_NGUI.instance.GetPriceTypeIcon(2);
					break;
				case 6:
					resName                      = MainUIScript_NGUI.instance.GetPriceTypeIcon(3);
					break;
            }
            
        	WorldUIScript.instance.SetIcon_NGUI(soloRewardIcon, resName);
        	soloRewardText.text = "+" + expCount;

        	
        	WorldUIScript.instance.SetIcon_NGUI(soloExpIcon, "exp");
        	soloExpText.text = "+" + expValue;
        	// The exp is added to the pet that myJoinInfo.petseq selects in the player's own data.
        	MyPlayerInfo.GetPet(myJoinInfo.petseq).AddExp(expValue);
        	// The solo counter parses a plain number, so the "0(+0)" seed is replaced with "0".
        	sumScoreText.text = "0";
        }
        
        // Continuing is offered only while the raid is in progress.
        if (raidManageRes.data.stat != RAID_MANAGE_STAT.PROGRESS)
        {
            continueBtn.gameObject.SetActive(false);
        }
        
        miniGameStatus        = MINIGAME_STATUS.RESULT1;
        GameManager.instance.PlayEffectSound("SE_Raid_Point");
    }
    
    /// <summary>
    /// Starts one target. When energy is used up it ends the session instead. Otherwise it places
    /// the target at a random anchor, replays the shrink tween and begins the first color stage
    /// with the label "4".
    /// </summary>
    protected void StartTargetAni()
    {
        // SetTargetStauts removes one energy per tap or miss, so this check ends the session right
        // after the last attempt.
        if (myJoinInfo.energy <= 0)
        {
            T_Raid    t_raid     = DB.instance.GetT_Raid(raidManageRes.data.raid_CD.ToString());
            
            if (t_raid.Type == 3)
            {
            	SoloFinishMiniGame();
            }
            else
            {
            	FinishMiniGame();
            }
            return;
        }

        // Integer Range(0, 5) excludes 5, so the index runs from 0 to 4.
        int     rndPosition               = UnityEngine.Random.Range(0, 5);
        targetRoot.transform.position     = targetPosition[rndPosition].transform.position;
        target.transform.position         = targetPosition[rndPosition].transform.position;
        targetBtn.transform.position      = targetPosition[rndPosition].transform.position;
        
        if(target.GetComponent<TweenScale>() == null)
        {
            target.gameObject.AddComponent<TweenScale>();
        }

        TweenScale  tmpTween      = target.GetComponent<TweenScale>();
        tmpTween.from             = Variable.GetVector3(1f, 1f, 1f);
        tmpTween.to               = Variable.GetVector3(0.3f, 0.3f, 0.3f);
        tmpTween.Play(true);

        if(target.GetComponent<TweenColor>() == null)
        {
            target.gameObject.AddComponent<TweenColor>();
        }
        
        TweenColor  tmpColor      = target.GetComponent<TweenColor>();
        tmpColor.Reset();
        tmpColor.from             = Color.blue;
        tmpColor.to               = Color.blue;
        // Each color stage lasts a fifth of the level duration, 0.26 seconds at LEVEL_1. Seven
        // stages pass before a target expires, 1.82 seconds at LEVEL_1 and 0.56 seconds at
        // LEVEL_10.
        tmpColor.duration         = miniGameLevelTable[minigameLevel].duration / 5f;
        tmpColor.eventReceiver    = gameObject;
        tmpColor.Play(true);
        tmpColor.enabled          = true;
        
        WorldUIScript.instance.SetIcon_NGUI(targetBtn.transform.GetChild(0).GetComponent<UISprite>(), "Target Button");
        targetBtn.transform.FindChild("Label").GetComponent<UILabel>().text = "4";        
        // Chain order: EndTargetMissAni, EndTargetNormalAni, EndTargetGoodAni, EndTargetGreatAni,
        // the two Excellent delay stages, then EndTargetExcellentAni. Each stage first checks that
        // the target is still active, so a tapped target stops the chain.
        Invoke("EndTargetMissAni", tmpColor.duration);

        targetRoot.gameObject.SetActive(true);
        target.gameObject.SetActive(true);
        targetBtn.gameObject.SetActive(true);
        missCheck.gameObject.SetActive(true);
    }
    
    /// <summary>
    /// Second stage: taps now grade NORMAL, and the label shows "3".
    /// </summary>
    protected void EndTargetMissAni()
    {
        if (target.gameObject.activeSelf == false)
        {
            return;
        }
        
        targetStatus = TARGET_STATUS.NORMAL;
        TweenColor  tmpColor      = target.GetComponent<TweenColor>();
        tmpColor.from             = Color.blue;
        tmpColor.to               = Color.green;
        tmpColor.duration         = miniGameLevelTable[minigameLevel].duration / 5f;
        tmpColor.eventReceiver    = gameObject;
        tmpColor.Play(true);
        tmpColor.enabled          = true;
        
        targetBtn.transform.FindChild("Label").GetComponent<UILabel>().text = "3";
        Invoke("EndTargetNormalAni", tmpColor.duration);
    }

    /// <summary>
    /// Third stage: taps grade GOOD, the first grade that builds a combo; the label shows "2".
    /// </summary>
    protected void EndTargetNormalAni()
    {
        if (target.gameObject.activeSelf == false)
        {
            return;
        }

        targetStatus = TARGET_STATUS.GOOD;
        TweenColor  tmpColor      = target.GetComponent<TweenColor>();
        tmpColor.from             = Color.green;
        tmpColor.to               = Color.green;
        tmpColor.duration         = miniGameLevelTable[minigameLevel].duration / 5f;
        tmpColor.eventReceiver    = gameObject;
        tmpColor.Play(true);
        tmpColor.enabled          = true;

        targetBtn.transform.FindChild("Label").GetComponent<UILabel>().text = "2";
        Invoke("EndTargetGoodAni", tmpColor.duration);
    }

    /// <summary>
    /// Fourth stage: taps grade GREAT, and the label shows "1".
    /// </summary>
    protected void EndTargetGoodAni()
    {
        if(target.gameObject.activeSelf == false)
        {
            return;
        }

        targetStatus              = TARGET_STATUS.GREAT;
        TweenColor  tmpColor      = target.GetComponent<TweenColor>();
        tmpColor.from             = Color.cyan;
        tmpColor.to               = Color.yellow;
        tmpColor.duration         = miniGameLevelTable[minigameLevel].duration / 5f;
        tmpColor.eventReceiver    = gameObject;
        tmpColor.Play(true);
        tmpColor.enabled          = true;

        targetBtn.transform.FindChild("Label").GetComponent<UILabel>().text = "1";
        Invoke("EndTargetGreatAni", tmpColor.duration);
    }

    /// <summary>
    /// Fifth stage: EXCELLENT begins, the countdown label is cleared and the button switches to the
    /// action sprite. EXCELLENT holds through this stage and the next two.
    /// </summary>
    protected void EndTargetGreatAni()
    {
        if(target.gameObject.activeSelf == false)
        {
            return;
        }
        
        targetStatus              = TARGET_STATUS.EXCELLENT;
        TweenColor  tmpColor      = target.GetComponent<TweenColor>();
        tmpColor.from             = Color.yellow;
        tmpColor.to               = Color.red;
        tmpColor.duration         = miniGameLevelTable[minigameLevel].duration / 5f;
        tmpColor.eventReceiver    = gameObject;
        tmpColor.Play(true);
        tmpColor.enabled          = true;
        WorldUIScript.instance.SetIcon_NGUI(targetBtn.transform.GetChild(0).GetComponent<UISprite>(), "actionbtn");
        targetBtn.transform.FindChild("Label").GetComponent<UILabel>().text = string.Empty;
        Invoke("EndTargetExcellentDelay1Ani", tmpColor.duration);
    }

    /// <summary>
    /// Sixth stage: still EXCELLENT, with the color running from red to white.
    /// </summary>
    protected void EndTargetExcellentDelay1Ani()
    {
        if(target.gameObject.activeSelf == false)
        {
            return;
        }
        
        targetStatus              = TARGET_STATUS.EXCELLENT;
        TweenColor  tmpColor      = target.GetComponent<TweenColor>();
        tmpColor.from             = Color.red;
        tmpColor.to               = Color.white;
        tmpColor.duration         = miniGameLevelTable[minigameLevel].duration / 5f;
        tmpColor.eventReceiver    = gameObject;
        tmpColor.Play(true);
        tmpColor.enabled          = true;
        WorldUIScript.instance.SetIcon_NGUI(targetBtn.transform.GetChild(0).GetComponent<UISprite>(), "actionbtn");
        targetBtn.transform.FindChild("Label").GetComponent<UILabel>().text = string.Empty;
        Invoke("EndTargetExcellentDelay2Ani", tmpColor.duration);
    }

    /// <summary>
    /// Seventh stage: still EXCELLENT, with the color running back to red before the timeout.
    /// </summary>
    protected void EndTargetExcellentDelay2Ani()
    {
        if (target.gameObject.activeSelf == false)
        {
            return;
        }
        
        targetStatus              = TARGET_STATUS.EXCELLENT;
        TweenColor  tmpColor      = target.GetComponent<TweenColor>();
        tmpColor.from             = Color.white;
        tmpColor.to               = Color.red;
        tmpColor.duration         = miniGameLevelTable[minigameLevel].duration / 5f;
        tmpColor.eventReceiver    = gameObject;
        tmpColor.Play(true);
        tmpColor.enabled          = true;
        WorldUIScript.instance.SetIcon_NGUI(targetBtn.transform.GetChild(0).GetComponent<UISprite>(), "actionbtn");
        targetBtn.transform.FindChild("Label").GetComponent<UILabel>().text = string.Empty;
        Invoke("EndTargetExcellentAni", tmpColor.duration);
    }

    /// <summary>
    /// Timeout handler. An untapped target counts as a miss, which costs energy and resets the
    /// combo. Everything is then hidden, isTween is set, and pending Invokes and tweens are cleared
    /// so UpdateTarget can spawn the next target.
    /// </summary>
    protected void EndTargetExcellentAni()
    {
        if(target.gameObject.activeSelf == false)
        {
            return;
        }
        
        SetTargetStauts(TARGET_STATUS.MISS);
        TweenColor  tmpColor      = target.GetComponent<TweenColor>();
        TweenScale  tmpScale      = target.GetComponent<TweenScale>();
        
        if (tmpScale != null)
        {
            tmpScale.enabled          = false;
        }
        
        tmpColor.enabled          = false;

        targetRoot.gameObject.SetActive(false);
        target.gameObject.SetActive(false);
        targetBtn.gameObject.SetActive(false);
        missCheck.gameObject.SetActive(false);
        
        targetStatus              = TARGET_STATUS.NONE;
        isTween                   = true;
        CancelInvoke();
        DeleteTweenScale();
        DeleteTweenColor();
    }

    /// <summary>
    /// Maps the current streak to a speed tier: 0-2 LEVEL_1, 3-4 LEVEL_2, 5-7 LEVEL_3, 8-9 LEVEL_4,
    /// 10-11 LEVEL_5, 12-14 LEVEL_6, 15-16 LEVEL_7, 17-19 LEVEL_8, 20-23 LEVEL_9, and 24 or more
    /// LEVEL_10. A negative value also falls through to LEVEL_10.
    /// </summary>
    void SetMiniGameLevel(int combo)
    {
        if (combo >= 0 && combo <= 2)
        {
            SetMiniGameLevel(MINIGAME_LEVEL.LEVEL_1);
        }
        else if (combo > 2 && combo <= 4)
        {
            SetMiniGameLevel(MINIGAME_LEVEL.LEVEL_2);
        }
        else if (combo > 4 && combo <= 7)
        {
            SetMiniGameLevel(MINIGAME_LEVEL.LEVEL_3);
        }
        else if (combo > 7 && combo <= 9)
        {
            SetMiniGameLevel(MINIGAME_LEVEL.LEVEL_4);
        }
        else if (combo > 9 && combo <= 11)
        {
            SetMiniGameLevel(MINIGAME_LEVEL.LEVEL_5);
        }
        else if (combo > 11 && combo <= 14)
        {
            SetMiniGameLevel(MINIGAME_LEVEL.LEVEL_6);
        }
        else if (combo > 14 && combo <= 16)
        {
            SetMiniGameLevel(MINIGAME_LEVEL.LEVEL_7);
        }
        else if (combo > 16 && combo <= 19)
        {
            SetMiniGameLevel(MINIGAME_LEVEL.LEVEL_8);
        }
        else if (combo > 19 && combo <= 23)
        {
            SetMiniGameLevel(MINIGAME_LEVEL.LEVEL_9);
        }
        else
        {
            SetMiniGameLevel(MINIGAME_LEVEL.LEVEL_10);
        }
    }
    
    void SetMiniGameLevel(MINIGAME_LEVEL level)
    {
        minigameLevel  = (int)level;
        // Also re-arms UpdateTarget. SetTargetStauts ends by calling this, which is how a miss
        // through SelectMiss also lets the next target spawn.
        isTween        = true;
    }
    
    /// <summary>
    /// Tap handler. It ignores taps when no target is live. Otherwise it stops the stage chain,
    /// hides the target, plays the boss hit animation followed by idle, and scores the grade held
    /// at the moment of the tap.
    /// </summary>
    void SelectTarget()
    {
        if (targetStatus == TARGET_STATUS.NONE || target.gameObject.activeSelf == false)
        {
            return;
        }
        
        isTween          = true;
        CancelInvoke();
        DeleteTweenScale();
        DeleteTweenColor();
        
        // Saved because targetStatus is reset to NONE below, and the grade at tap time is what
        // gets scored.
        TARGET_STATUS    oldStatus    = targetStatus;
        
        targetRoot.gameObject.SetActive(false);
        target.gameObject.SetActive(false);
        targetBtn.gameObject.SetActive(false);
        missCheck.gameObject.SetActive(false);
        
        targetStatus              = TARGET_STATUS.NONE;

        model.animation["dmg"].wrapMode = UnityEngine.WrapMode.Once;
        model.animation.PlayQueued("dmg", (UnityEngine.QueueMode)2);
        model.animation.PlayQueued("idle", UnityEngine.QueueMode.CompleteOthers);
        
        SetTargetStauts(oldStatus);
    }
    
    /// <summary>
    /// Scores a miss and hides the target; the target's status returns to NONE.
    /// </summary>
    void SelectMiss()
    {
        SetTargetStauts(TARGET_STATUS.MISS);
        targetRoot.gameObject.SetActive(false);
        target.gameObject.SetActive(false);
        targetBtn.gameObject.SetActive(false);
        missCheck.gameObject.SetActive(false);
        targetStatus              = TARGET_STATUS.NONE;
    }
    
    /// <summary>
    /// Status button. In a progressing raid, zero energy opens the continue offer and otherwise a
    /// session starts. A finished raid closes the screen and requests the reward, passing the
    /// outcome in the score field.
    /// </summary>
    void SelectStatus()
    {
        if (raidManageRes.data.stat == RAID_MANAGE_STAT.PROGRESS)
        {
            if (myJoinInfo.energy == 0)
            {
                SelectContinue();
            }
            else
            {
                curCombo            = 0;
                UpdateMyJoinInfo();
                StartMiniGame(petInfo);
                statusBtn.gameObject.SetActive(false);
            }
        }
        else if (raidManageRes.data.stat == RAID_MANAGE_STAT.FAIL || raidManageRes.data.stat == RAID_MANAGE_STAT.SUCCESS)
        {
            SelectClose();
            RAID_MANAGE_REQ       reward    = new RAID_MANAGE_REQ();
            reward.action                   = "reward";
            reward.raid_CD                  = raidManageRes.data.raid_CD;
            // The stat enum's integer value travels in the score field of the request.
            reward.score                    = (int)raidManageRes.data.stat;
            
            RaidManager.instance.RaidRewarReq(reward);
            return;
        }
        
        // Reached unless the raid has finished; a type 3 raid starts its session here.
        T_Raid    t_raid       = DB.instance.GetT_Raid(raidManageRes.data.raid_CD.ToString());
        
        if (t_raid.Type == 3)
        {
            StartMiniGame(petInfo);
            statusBtn.gameObject.SetActive(false); 
        }
    }
    
    /// <summary>
    /// Requests the pet list in raid-join mode.
    /// </summary>
    void SelectJoin()
    {
        NetworkManager.instance.WorkingPetListNewReq(PetListScript_NGUI.PETLIST_STATUS.RAID_JOIN);
    }
    
    /// <summary>
    /// Scores one attempt with grade eStatus. It spends one energy, adds points and combo bonus,
    /// refreshes the live boss HP and the own info box, and finally resets the speed tier from the
    /// streak.
    /// </summary>
    void SetTargetStauts(TARGET_STATUS eStatus)
    {
        // Every call costs one energy, whether the attempt was a tap or a miss.
        myJoinInfo.energy--;

        if (eStatus != TARGET_STATUS.MISS)
        {
        	// The hit effect appears only for graded taps, at targetRoot's position.
        	GameObject remEffObj     = GameManager.instance.LoadPrefap("NGUI_Effect/RadeTouch_NGUI_EFT_Prefab");
            remEffObj.transform.parent = raidPanel.transform;
            remEffObj.transform.position = targetRoot.transform.position;
        }
        
        int     diffPoint   = 0;
        int     comboScore  = 0;
        
        switch (eStatus)
        {
	        case TARGET_STATUS.NONE:
	        case TARGET_STATUS.MISS:
	            curCombo     = 0;
	            // A multiplier of 0 means a miss adds no points; it plays the boss's VillainSound
	            // instead.
	            diffPoint    = (int)((float)petInfo.GetPetPoint() * 0.1f * 0f);
	            T_Raid villainInfo = DB.instance.GetT_Raid(raidManageRes.data.raid_CD.ToString());

	            GameManager.instance.PlayEffectSound(villainInfo.RiadPet.linkT_VillainPet.VillainSound);
	            break;
	        case TARGET_STATUS.NORMAL:
	            curCombo     = 0;
	            // NORMAL earns half points but breaks the streak. With GetPetPoint 1000, NORMAL,
	            // GOOD, GREAT and EXCELLENT give 50, 100, 150 and 200 points.
	            diffPoint    = (int)((float)petInfo.GetPetPoint() * 0.1f * 0.5f);
	            GameManager.instance.PlayEffectSound("SE_Raid_Good");
	            break;
	        case TARGET_STATUS.GOOD:
	            curCombo++;
	            
	            // myJoinInfo.combo keeps the best streak reached, not the current one.
	            if (curCombo >= myJoinInfo.combo)
	            {
	                myJoinInfo.combo = curCombo;
	            }
	            
	            diffPoint    = (int)((float)petInfo.GetPetPoint() * 0.1f * 1f);
	            // Bonus for the streak just extended. A third GOOD in a row at 100 points adds (3
	            // - 1) * 2 = 4.
	            comboScore   = GetComboBonusScore(diffPoint);
	            GameManager.instance.PlayEffectSound("SE_Raid_Good");
	            break;
	        case TARGET_STATUS.GREAT:
	            curCombo++;
	            
	            if (curCombo >= myJoinInfo.combo)
	            {
	                myJoinInfo.combo = curCombo;
	            }
	            
	            diffPoint    = (int)((float)petInfo.GetPetPoint() * 0.1f * 1.5f);
	            comboScore   = GetComboBonusScore(diffPoint);
	            GameManager.instance.PlayEffectSound("SE_Raid_Excellent");
	            break;
	        case TARGET_STATUS.EXCELLENT:
	            curCombo++;
	            
	            if (curCombo >= myJoinInfo.combo)
	            {
	                myJoinInfo.combo = curCombo;
	            }
	            
	            diffPoint    = (int)((float)petInfo.GetPetPoint() * 0.1f * 2f);
	            comboScore   = GetComboBonusScore(diffPoint);
	            GameManager.instance.PlayEffectSound("SE_Raid_Excellent");
	            break;
        }
        
        // The session total includes the bonus, and comboBonus tracks it separately for the result
        // display.
        curScore         += diffPoint + comboScore;
        comboBonus       += comboScore;
        ShowTouchPref(curCombo, comboScore, eStatus);

        // Live HP counts session points on top of stored progress. Current 4000, session 1000 and
        // target 10000 give 0.5, 5000/10000 and 50.00%.
        hpBar.value       = 1f - (float)(raidManageRes.data.current_score + curScore) / (float)raidManageRes.data.target_score;
        
        if (hpBar.value < 0)
        {
            hpBar.value = 0;
        }
        
        int   scoreValue = raidManageRes.data.target_score - (raidManageRes.data.current_score + curScore);
        
        if (scoreValue < 0)
        {
            scoreValue = 0;
        }
        
        hpBar.transform.FindChild("Label").GetComponent<UILabel>().text = scoreValue.ToString() + "/" + raidManageRes.data.target_score.ToString();     
        
        float     hpValue    = 100f - (float)(raidManageRes.data.current_score + curScore) / (float)raidManageRes.data.target_score * 100f;
        
        if (hpValue < 0)
        {
            hpValue = 0f;
        }
        
        hpPercentText.text = hpValue.ToString("N2") + "%";
        
        UILabel      hpText       = ingInfo.transform.FindChild("HP Text").GetComponent<UILabel>();
        UILabel      comboText    = ingInfo.transform.FindChild("Combo Text").GetComponent<UILabel>();
        UILabel      scoreText    = ingInfo.transform.FindChild("Score Text").GetComponent<UILabel>();

        hpText.text                   = myJoinInfo.energy.ToString() + "/" + CharacterManager.GetPetMaxHp(petInfo).ToString();                
        comboText.text                = myJoinInfo.combo.ToString();

        // Shows the stored score plus this session's points.
        scoreText.text                = (myJoinInfo.score + curScore).ToString();
        
        // Runs last, so the next target uses the speed tier of the updated streak.
        SetMiniGameLevel(curCombo);
    }
    
    
    /// <summary>
    /// Spawns the touch feedback under raidPanel at the target position, showing the combo number,
    /// points and grade sprite. UpdateTarget waits for this effect to leave before spawning the
    /// next target.
    /// </summary>
    void ShowTouchPref(int combo, int score, TARGET_STATUS  eStatus)
    {
        GameObject remEffObj     = GameManager.instance.LoadPrefap(raidTouchPref);
        remEffObj.transform.parent = raidPanel.transform;
        remEffObj.transform.position = targetRoot.transform.position;
        remEffObj.transform.localScale = Vector3.one;
    
        UISprite[] comboImage         = new UISprite[3];   
        
        for (int i = 0 ; i < comboImage.Length ; ++i)
        {
            comboImage[i]  = remEffObj.transform.FindChild("Combo" + i).GetComponent<UISprite>();
        }
        
        // Combo digits appear only for a running streak; otherwise the three digits and the combo
        // icon are hidden.
        if (combo > 0)
        {
            MainUIScript_NGUI.instance.SetNumber(comboImage, combo);
        }
        else
        {
            for (int i = 0 ; i < comboImage.Length ; ++i)
            {
                comboImage[i].gameObject.SetActive(false);
            }
            
            UISprite  comboIcon   = remEffObj.transform.FindChild("Combo Image").GetComponent<UISprite>();
            comboIcon.gameObject.SetActive(false);
        }
        
        // Six digit sprites hold the points; they are hidden along with the plus sign when no
        // points were earned.
        UISprite[] scoreImage         = new UISprite[6];
        
        for (int i = 0 ; i < scoreImage.Length ; ++i)
        {
            scoreImage[i]      = remEffObj.transform.FindChild("Score" + i).GetComponent<UISprite>();
        }
        
        if (score > 0)
        {
            MainUIScript_NGUI.instance.SetNumber(scoreImage, score, false);
        }
        else
        {
            for (int i = 0 ; i < scoreImage.Length ; ++i)
            {
                scoreImage[i].gameObject.SetActive(false);
            }
            
            UISprite  plusIcon    = remEffObj.transform.FindChild("Plus Image").GetComponent<UISprite>();
            plusIcon.gameObject.SetActive(false);
        }

        UISprite  statusIcon  = remEffObj.transform.FindChild("Status").GetComponent<UISprite>();
        
        switch (eStatus)
        {
	        case TARGET_STATUS.NONE:
	        case TARGET_STATUS.MISS:
	            WorldUIScript.instance.SetIcon_NGUI(statusIcon, "miss");
	            break;
	        case TARGET_STATUS.NORMAL:

	            WorldUIScript.instance.SetIcon_NGUI(statusIcon, "normal");
	            break;
	        case TARGET_STATUS.GOOD:
	            WorldUIScript.instance.SetIcon_NGUI(statusIcon, "good");
	            break;
	        case TARGET_STATUS.GREAT:
	            WorldUIScript.instance.SetIcon_NGUI(statusIcon, "Great");
	            break;
	        case TARGET_STATUS.EXCELLENT:
	            WorldUIScript.instance.SetIcon_NGUI(statusIcon, "excellent");
	            break;
        }
    }
    
    /// <summary>
    /// Opens the paid continue offer from the idle state and refreshes the status button.
    /// </summary>
    void SelectContinue()
    {
        miniGameStatus               = MINIGAME_STATUS.NONE;
        ShowContinuePanel();
        UpdateStatusBtn();
    }
    
    /// <summary>
    /// Declining after results restores the world music, closes the results and plays the success
    /// sound or the other outcome sound.
    /// </summary>
    void SelectResultNO()
    {
        T_World  eWorldData = DataEnum.GetData(SceneManager.instance.worldManager.enumWorld);
        GameManager.instance.PlayBGM(eWorldData.BGM_Sound);
	    miniGameStatus               = MINIGAME_STATUS.NONE;
	    raidResultPanel.gameObject.SetActive(false);
	    if (raidManageRes.data.stat == RAID_MANAGE_STAT.SUCCESS)
	    {
	        GameManager.instance.PlayEffectSound("SE_Raid_Complet2");
	    }
	    else
	    {
	        GameManager.instance.PlayEffectSound("SE_Raid_Complet1");
	    }
        UpdateStatusBtn();
    }
    
    /// <summary>
    /// Confirms solo results. Below the first tier's minimum it only closes; otherwise it sends the
    /// solo reward request with the session score, then closes.
    /// </summary>
    void SelectSoloResultOk()
    {
        miniGameStatus               = MINIGAME_STATUS.NONE;
        
        T_SoloRaid   t_solo        = DB.instance.GetT_SoloRaid(raidManageRes.data.raid_CD.ToString());
        
        if (curScore < t_solo.ResultScoreMin1)
        {
            SelectClose();
            return;
        }
        
        RAID_MANAGE_REQ       reg    = new RAID_MANAGE_REQ();
        reg.action                   = "rewardsolo";
        reg.ownerID                  = raidManageRes.data.playerID;
        reg.raid_CD                  = raidManageRes.data.raid_CD;
        reg.score                    = curScore;
        RaidManager.instance.SoloRaidRewardReq(reg);
        
        SelectClose();
    }

    /// <summary>
    /// Fills the continue popup with the stored score, best combo and rank.
    /// </summary>
    void ShowContinuePanel()
    {
        raidResultPanel.gameObject.SetActive(false);
        raidContinuePanel.gameObject.SetActive(true);
	    
	    UILabel statusStaticText  = raidContinuePanel.transform.FindChild("Title").FindChild("Label").GetComponent<UILabel>();
	    UILabel scoreStaticText   = raidContinuePanel.transform.GetChild(0).FindChild("Score").GetComponent<UILabel>();
	    UILabel comboStaticText   = raidContinuePanel.transform.GetChild(0).FindChild("Combo").GetComponent<UILabel>();
	    UILabel rankStaticText    = raidContinuePanel.transform.GetChild(0).FindChild("Rank").GetComponent<UILabel>();
	    UILabel scoreText         = raidContinuePanel.transform.GetChild(0).FindChild("Score Text").GetComponent<UILabel>();
	    UILabel comboText         = raidContinuePanel.transform.GetChild(0).FindChild("Combo Text").GetComponent<UILabel>();
	    UILabel rankText          = raidContinuePanel.transform.GetChild(0).FindChild("Rank Text").GetComponent<UILabel>();
	    UILabel cashMoneyText     = raidContinuePanel.transform.GetChild(0).FindChild("Cash Money Text").GetComponent<UILabel>();
	    UILabel msg1Text          = raidContinuePanel.transform.GetChild(0).FindChild("Label (Msg1)").GetComponent<UILabel>();
	    UILabel msg2Text          = raidContinuePanel.transform.GetChild(0).FindChild("Label (Msg2)").GetComponent<UILabel>();
	    UILabel okText            = raidContinuePanel.transform.GetChild(0).FindChild("OK Btn").FindChild("Label").GetComponent<UILabel>();
	    UILabel noText            = raidContinuePanel.transform.GetChild(0).FindChild("No Btn").FindChild("Label").GetComponent<UILabel>();
	    
	    statusStaticText.text     = StringManager.instance.GetString("RAID_STR10");
	    scoreStaticText.text      = StringManager.instance.GetString("RAID_STR7");
	    comboStaticText.text      = StringManager.instance.GetString("RAID_STR6");
	    rankStaticText.text       = StringManager.instance.GetString("RAID_STR9");
	    scoreText.text            = myJoinInfo.score.ToString() + StringManager.instance.GetString("RAID_SCORE");
	    comboText.text            = myJoinInfo.combo.ToString() + StringManager.instance.GetString("RAID_COMBO");
	    rankText.text             = myJoinInfo.rank.ToString() + StringManager.instance.GetString("RAID_RANK");
	    msg1Text.text             = StringManager.instance.GetString("RAID_CONTINUE_MSG");
	    msg2Text.text             = StringManager.instance.GetString("RAID_STR11");
	    okText.text               = StringManager.instance.GetString("POPUP_OK");
	    noText.text               = StringManager.instance.GetString("POPUP_NO");
    }
    
    /// <summary>
    /// When BuyPossible allows it, charges through UpdateMoney, which is handed
    /// RaidContinueCallBack. Otherwise it shows the shortage message for price type 2.
    /// </summary>
    void SelectContinueOK()
    {
        raidContinuePanel.gameObject.SetActive(false);
        
        T_Raid    t_raid      = DB.instance.GetT_Raid(raidManageRes.data.raid_CD.ToString());
        
        if (MyPlayerInfo.BuyPossible(2, 20))
        {
            MyPlayerInfo.UpdateMoney(2, -20, 25, raidManageRes.data.raid_CD, RaidContinueCallBack);
        }
        else
        {
            PopupManager.instance.LackOfMoneyMsg(2);
        }
    }
    
    void SelectContinueNO()
    {
        raidContinuePanel.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Restarts after a paid continue at full HP, with the streak and speed resuming from the best
    /// combo; a best combo of 12 gives LEVEL_6. StartMiniGame leaves curCombo alone, so setting it
    /// afterwards holds for the new session.
    /// </summary>
    void RaidContinueCallBack(int data)
    {
        if (raidManageRes.data.stat == RAID_MANAGE_STAT.PROGRESS)
        {
	        myJoinInfo.energy            = CharacterManager.GetPetMaxHp(petInfo);
	        statusBtn.gameObject.SetActive(false);
	        UpdateMyJoinInfo();
	        StartMiniGame(petInfo);
	        curCombo                     = myJoinInfo.combo;
            SetMiniGameLevel(curCombo);
        }
    }
    
    /// <summary>
    /// Join confirmation for a chosen pet. It shows the boss, remaining time and HP, and the join
    /// price. The raid owner pays nothing, so the price is hidden for them. The pet is stored on
    /// the OK button for SelectJoinOK.
    /// </summary>
    void ShowRaidJoinPanel(PET_INFO petInfo)
    {
        raidJoinPanel.gameObject.SetActive(true);
        T_Raid    t_raid      = DB.instance.GetT_Raid(raidManageRes.data.raid_CD.ToString());
        UISprite  petIcon     = raidJoinPanel.transform.GetChild(0).FindChild("Pet Icon").GetComponent<UISprite>();
        UILabel   petText     = raidJoinPanel.transform.GetChild(0).FindChild("Pet Name").GetComponent<UILabel>();
        UISprite  timeIcon    = raidJoinPanel.transform.GetChild(0).FindChild("Time Icon").GetComponent<UISprite>();
        UILabel   timeS       = raidJoinPanel.transform.GetChild(0).FindChild("Time Text").GetComponent<UILabel>();
        UISprite  hpIcon      = raidJoinPanel.transform.GetChild(0).FindChild("HP Icon").GetComponent<UISprite>();
        UILabel   hpText      = raidJoinPanel.transform.GetChild(0).FindChild("HP Text").GetComponent<UILabel>();
        
        UILabel   joinText    = raidJoinPanel.transform.GetChild(0).FindChild("Join Static Text").GetComponent<UILabel>();
        UISprite  priceIcon   = raidJoinPanel.transform.GetChild(0).FindChild("Price Icon").GetComponent<UISprite>();
        UILabel   priceText   = raidJoinPanel.transform.GetChild(0).FindChild("Price Text").GetComponent<UILabel>();
        UIButton  okBtn       = raidJoinPanel.transform.GetChild(0).FindChild("OK Btn").GetComponent<UIButton>();
        
        WorldUIScript.instance.SetIcon_NGUI(petIcon, t_raid.RiadPet.linkT_VillainPet.Icon);
        petText.text = StringManager.instance.GetString(t_raid.RiadPet.linkT_VillainPet.DisplayName);
        
        WorldUIScript.instance.SetIcon_NGUI(timeIcon, "time_icon");
        // Uses the span end_DT - current_DT as fetched, without the local elapsed time that
        // UpdateRemaingTime adds.
        timeS.text   = MainUIScript_NGUI.instance.GetTimeString((int)(raidManageRes.data.end_DT - raidManageRes.data.current_DT));
        
        WorldUIScript.instance.SetIcon_NGUI(hpIcon, "cooppoint_icon");
        int   scoreValue = raidManageRes.data.target_score - raidManageRes.data.current_score;
        
        if (scoreValue < 0)
        {
            scoreValue = 0;
        }
        
        hpText.text  = scoreValue.ToString() + "HP";
        
        WorldUIScript.instance.SetIcon_NGUI(priceIcon, MainUIScript_NGUI.instance.GetPriceTypeIcon(t_raid.JoinPriceType));
        priceText.text  = "x" + t_raid.JoinPrice.ToString();

        if (raidManageRes.data.playerID == MyPlayerInfo.playerID)
        {
            joinText.gameObject.SetActive(false);
            priceIcon.gameObject.SetActive(false);
            priceText.gameObject.SetActive(false);
        }

        okBtn.GetComponent<Object_Data>().data = petInfo;
    }
    
    /// <summary>
    /// Sends the join request with the pet stored on the OK button. A player who is not the owner
    /// must first be able to afford the join price.
    /// </summary>
    void SelectJoinOK()
    {
        T_Raid    t_raid      = DB.instance.GetT_Raid(raidManageRes.data.raid_CD.ToString());

        if (raidManageRes.data.playerID != MyPlayerInfo.playerID && !MyPlayerInfo.BuyPossible(t_raid.JoinPriceType, t_raid.JoinPrice))
        {
            PopupManager.instance.LackOfMoneyMsg(t_raid.JoinPriceType);   // Cash... Gold..
            return;
        }

        raidJoinPanel.gameObject.SetActive(false);
        
        UIButton     okBtn      = raidJoinPanel.transform.GetChild(0).FindChild("OK Btn").GetComponent<UIButton>();
        PET_INFO     petInfo    = (PET_INFO)okBtn.GetComponent<Object_Data>().data;
        RAID_MANAGE_REQ  handIn   = new RAID_MANAGE_REQ();
        
        if (SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE)
        {
            handIn.ownerNM        = FriendPlayerInfo.playerInfo.PlayerNM;
        }
        else
        {
            handIn.ownerNM        = MyPlayerInfo.playerInfo.PlayerNM;
        }
        
        handIn.action             = "join";
        handIn.ownerID            = raidManageRes.data.playerID;
        handIn.petseq             = petInfo.seqno;
        handIn.petlvl             = petInfo.petlvl;
        handIn.petCD              = int.Parse(petInfo.petCD);
        handIn.petNM              = petInfo.petName;
        handIn.playerNM           = MyPlayerInfo.playerInfo.PlayerNM;
        handIn.playerlvl          = MyPlayerInfo.playerInfo.lvl;
        handIn.energy             = CharacterManager.GetPetMaxHp(petInfo);
        
        RaidManager.instance.RaidJoinReq(handIn);
    }
    
    void SelectJoinNO()
    {
        raidJoinPanel.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Returns true when the player has a joinlist entry, and binds myJoinInfo to that entry.
    /// StartMiniGame and UpdateStatusBtn rely on this binding.
    /// </summary>
    bool IsContinuePlay()
    {
        for (int i = 0 ; i < raidManageRes.data.joinlist.Length ; i++)
        {
            if (raidManageRes.data.joinlist[i].friendID == MyPlayerInfo.playerID)
            {
                myJoinInfo  = raidManageRes.data.joinlist[i];
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// Bonus = (curCombo - 1) * 2 plus a term scaled by (int)(curCombo * 0.001). That cast is 0 for
    /// combos below 1000, so combo 1 gives 0 and combo 5 gives 8.
    /// </summary>
    int GetComboBonusScore(int score)
    {
        return ((curCombo - 1) * 2) + (curCombo - 1) * score * (int)(curCombo * 0.1f * 0.01f);
    }
    
    /// <summary>
    /// Opens the help popup, only from the idle panel.
    /// </summary>
    void SelectHelp()
    {
        if (miniGameStatus == MINIGAME_STATUS.NONE)
        {
            raidHelpPanel.gameObject.SetActive(true);
            UILabel   titleText   = raidHelpPanel.transform.FindChild("Title").FindChild("Label").GetComponent<UILabel>();
            titleText.text        = StringManager.instance.GetString("RAID_STR8");
            UILabel   msgText     = raidHelpPanel.transform.GetChild(0).FindChild("Msg").GetComponent<UILabel>();
            msgText.text          = StringManager.instance.GetString("RAID_HELP_MSG");
            UILabel   okText      = raidHelpPanel.transform.GetChild(0).FindChild("OK Btn").FindChild("Label").GetComponent<UILabel>();
            okText.text           = StringManager.instance.GetString("POPUP_CONFIRM");
        }
    }
    
    void SelectHelpClose()
    {
        raidHelpPanel.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Leaves the raid screen. It restores the world's music, hides the raid panel and turns back
    /// on the panel hidden in Start.
    /// </summary>
    void SelectClose()
    {
        T_World  eWorldData = DataEnum.GetData(SceneManager.instance.worldManager.enumWorld);
        GameManager.instance.PlayBGM(eWorldData.BGM_Sound);

	    UIManagerScript.instance.HidePanel(UI_PANEL.RAID_PANEL);
	    AndroidManager.Instance.uipanel.gameObject.SetActive(true);
    }
    
    /// <summary>
    /// Removes the target's tween. UpdateTarget and StartTargetAni add a fresh component whenever
    /// none is found.
    /// </summary>
    void DeleteTweenScale()
    {
        Destroy(target.GetComponent<TweenScale>());
    }
    
    void DeleteTweenColor()
    {
        Destroy(target.GetComponent<TweenColor>());
    }
}
