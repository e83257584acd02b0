/*
 * Builds a scrollable pet picker whose contents, captions and button action depend on the mode
 * held in MainUIScript_NGUI.instance.curPetListStatus_NGUI. Start reads that mode. ShowPetList
 * filters the player's or the visited friend's pet dictionary into itemlist, a list of keys.
 * UpdateListItem hands the key count and a row-filling delegate to the drag panel. A first click
 * on a row swaps its info block for an OK button, and clicking OK routes to one mode-specific
 * handler. That handler edits the pet in place with an item, starts work or an adventure, or opens
 * a popup whose confirm callback sends a cooperation or raid request, and each handler finds its
 * pet through the row recorded in LastClickedControl.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;
using System;


/// <summary>
/// Row clicks reach SelectPetListItem by its name string through UIButtonMessage, so renaming that
/// method stops every row from responding without any compile error.
/// </summary>
public class PetListScript_NGUI : MonoBehaviour
{

	/// <summary>
	/// The members after NONE number implicitly from 1 (WORK) to 13 (HEART_LETTER), so inserting a
	/// member renumbers every later one. INIT and NONE have no case in ShowPetList, the row
	/// delegate or the OK dispatch, so those modes show an empty list and the title keeps its
	/// prefab text.
	/// </summary>
	public enum PETLIST_STATUS
	{
		INIT = -1,
		NONE = 0,
		WORK,
		LEVEL10,
		ADVENTURE,
		COOPERATION_STATUS,
		COOPERATION_JOIN,
		RAID_JOIN,
		RAID_SOLO,
		PET_POMOTE,
		PET_SYNTHETIC,
		PET_UPGRADE,
		PET_MAGICUTIL,
		EXPUP,
		HEART_LETTER
	}

	public UIPanel petListPanel;
	public UILabel title;
	/// <summary>
	/// Scroll list that creates the rows. It receives the row count and the fill delegate in
	/// UpdateListItem, and it is disabled when there are three rows or fewer.
	/// </summary>
	public UIDraggablePanel2 dragPanel;
	/// <summary>
	/// Parent of the row objects; SelectPetListItem walks its children to find a row that is
	/// already expanded.
	/// </summary>
	public UIGrid grid;
	public GameObject petListItemPref;

	/// <summary>
	/// Row whose pet the handlers act on. SelectPetListItem sets it at the start of every click,
	/// and the popup callbacks SelectJoinOK and SelectRaidOK read it again when the popup is
	/// confirmed.
	/// </summary>
	private UIDragPanelContents LastClickedControl;
	private UIListItem item;
	/// <summary>
	/// Pet dictionary keys in display order. Row i shows itemlist[i], and the same key is stored on
	/// the row's Object_Data so that click handlers can find the pet again.
	/// </summary>
	private List<int> itemlist = new List<int> ();

	void Start ()
	{
		// The panel is fitted to the screen resolution before any rows are created.
		GameManager.ConvertUIResolutionNGUI_ScrollList (petListPanel, Variable.GetVector3 (0f, 0f, 1500f));

		// The list is built once here. The item handlers later update their own row in place
		// instead of calling ShowPetList again.
		ShowPetList (MainUIScript_NGUI.instance.curPetListStatus_NGUI);
	}

	/// <summary>
	/// Each case walks a Dictionary enumerator with a counted loop that calls MoveNext once per
	/// pass, so every entry is seen exactly once. The dictionary must not change during the walk.
	/// The cooperation and raid cases make two passes, and because their conditions split on
	/// IsWorkingPet, no key is added twice.
	/// </summary>
	void ShowPetList (PETLIST_STATUS eStatus)
	{
		// Cleared first so that a mode with no matching pets, or with no case at all, shows an
		// empty list instead of old keys.
		itemlist.Clear ();

		// Written back because the row delegate and SelectPetListItem read the mode from the main
		// UI, and they must agree with the list built here.
		MainUIScript_NGUI.instance.curPetListStatus_NGUI = eStatus;

		switch (eStatus) {
			// Work and adventure accept only pets with petstatus 2 whose scene character is not in
			// the PAINFUL AI state. For example, a status-2 pet in PAINFUL is skipped, and so is
			// any status-1 pet.
			case PETLIST_STATUS.WORK:
			case PETLIST_STATUS.ADVENTURE:

				title.text = StringManager.instance.GetString ("PETLIST_TITLE");

				Dictionary<int,PET_INFO>.Enumerator entryQuest = MyPlayerInfo.pet.GetEnumerator ();
				for (int i = 0; i < MyPlayerInfo.pet.Count; ++i) {
					entryQuest.MoveNext ();

					if (entryQuest.Current.Value.petstatus != 2) {
						continue;
					}

					Character character = SceneManager.instance.characterManager.GetCharacter (entryQuest.Current.Value.seqno);
					if (character.characterAI.currentState == AI_STATE.PAINFUL) {
						continue;
					}

					itemlist.Add (entryQuest.Current.Key);
				}

				break;

			// Level-10 item: pets below level 10 with status 1 or 2. The check is >= 10, so a pet
			// already at level 10 is excluded.
			case PETLIST_STATUS.LEVEL10:

				title.text = StringManager.instance.GetString ("PETLIST_TITLE");

				Dictionary<int,PET_INFO>.Enumerator entryQuestLevel10 = MyPlayerInfo.pet.GetEnumerator ();
				for (int i = 0; i < MyPlayerInfo.pet.Count; ++i) {
					entryQuestLevel10.MoveNext ();

					if (entryQuestLevel10.Current.Value.petlvl >= 10) {
						continue;
					}

					if (entryQuestLevel10.Current.Value.petstatus != 1 && entryQuestLevel10.Current.Value.petstatus != 2) {
						continue;
					}

					itemlist.Add (entryQuestLevel10.Current.Key);
				}

				break;

			// Experience item: pets below MAX_PET_LEVEL with status 1 or 2. If the maximum were
			// 30, a level-29 pet would be listed and a level-30 pet would not.
			case PETLIST_STATUS.EXPUP:

				title.text = StringManager.instance.GetString ("PETLIST_TITLE");

				Dictionary<int,PET_INFO>.Enumerator entryExpUp = MyPlayerInfo.pet.GetEnumerator ();
				for (int i = 0; i < MyPlayerInfo.pet.Count; ++i) {
					entryExpUp.MoveNext ();

					if (entryExpUp.Current.Value.petlvl >= DataEnum.GetInt (T_GAMEINTDATA.MAX_PET_LEVEL)) {
						continue;
					}

					if (entryExpUp.Current.Value.petstatus != 1 && entryExpUp.Current.Value.petstatus != 2) {
						continue;
					}

					itemlist.Add (entryExpUp.Current.Key);
				}

				break;

			// Heart letter: pets whose pethp is below GetPetMaxHp, with status 1 or 2. Pets
			// already at full hp are left out.
			case PETLIST_STATUS.HEART_LETTER:
				
				title.text = StringManager.instance.GetString ("PETLIST_TITLE");
				
				Dictionary<int,PET_INFO>.Enumerator entryHeart = MyPlayerInfo.pet.GetEnumerator ();
				for (int i = 0; i < MyPlayerInfo.pet.Count; ++i) {
					entryHeart.MoveNext ();

					int maxPetHp = CharacterManager.GetPetMaxHp (entryHeart.Current.Value);
					if (entryHeart.Current.Value.pethp >= maxPetHp) {
						continue;
					}
					
					if (entryHeart.Current.Value.petstatus != 1 && entryHeart.Current.Value.petstatus != 2) {
						continue;
					}
					
					itemlist.Add (entryHeart.Current.Key);
				}
				
				break;

			// The player's own pets are listed: first every pet that IsWorkingPet reports, then
			// the other pets whose status is not 1. A non-working pet with status 1 appears in
			// neither pass.
			case PETLIST_STATUS.COOPERATION_STATUS:
				title.text = StringManager.instance.GetString ("PETLIST_COOP_TITLE");

				Dictionary<int,PET_INFO>.Enumerator worker = MyPlayerInfo.pet.GetEnumerator ();
				for (int i = 0; i < MyPlayerInfo.pet.Count; ++i) {
					worker.MoveNext ();

					if (MyPlayerInfo.IsWorkingPet (worker.Current.Value.seqno)) {
						itemlist.Add (worker.Current.Key);
					}
				}

				// The second pass needs a fresh enumerator because the first one has already moved
				// past the last entry.
				worker = MyPlayerInfo.pet.GetEnumerator ();
				for (int i = 0; i < MyPlayerInfo.pet.Count; ++i) {
					worker.MoveNext ();

					if (worker.Current.Value.petstatus != 1) {
						if (!MyPlayerInfo.IsWorkingPet (worker.Current.Value.seqno)) {
							itemlist.Add (worker.Current.Key);
						}
					}
				}

				break;

			// The friend's pets are listed, with available pets (status not 1 and not working)
			// first and working pets after them. The working test is made against MyPlayerInfo,
			// using the friend's pet seqno.
			case PETLIST_STATUS.COOPERATION_JOIN:

				title.text = StringManager.instance.GetString ("PETLIST_TITLE");

				Dictionary<int,PET_INFO>.Enumerator petall = FriendPlayerInfo.pet.GetEnumerator ();
				for (int i = 0; i < FriendPlayerInfo.pet.Count; ++i) {
					petall.MoveNext ();

					if (petall.Current.Value.petstatus != 1) {
						if (!MyPlayerInfo.IsWorkingPet (petall.Current.Value.seqno)) {
							itemlist.Add (petall.Current.Key);
						}
					}
				}

				// Working pets are appended so they are still shown, but SelectPetListItem ignores
				// clicks on them in this mode.
				petall = FriendPlayerInfo.pet.GetEnumerator ();
				for (int i = 0; i < FriendPlayerInfo.pet.Count; ++i) {
					petall.MoveNext ();

					if (MyPlayerInfo.IsWorkingPet (petall.Current.Value.seqno)) {
						itemlist.Add (petall.Current.Key);
					}
				}

				break;

			// Same ordering as RAID_JOIN, except that the first pass also requires level 10 or
			// higher. Working pets are appended whatever their level.
			case PETLIST_STATUS.RAID_SOLO:

				title.text = StringManager.instance.GetString ("PETLIST_TITLE");

				Dictionary<int,PET_INFO> raidSoloPetList;
				// In a friend's scene the friend's pets are used. The row delegate and the click
				// handlers make the same scene test, so the keys resolve against the same
				// dictionary.
				if (SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE) {
					raidSoloPetList = FriendPlayerInfo.pet;
				} else {
					raidSoloPetList = MyPlayerInfo.pet;
				}

				Dictionary<int,PET_INFO>.Enumerator raidsolopetall = raidSoloPetList.GetEnumerator ();
				for (int i = 0; i < raidSoloPetList.Count; ++i) {
					raidsolopetall.MoveNext ();

					if (raidsolopetall.Current.Value.petstatus != 1) {
						if (!MyPlayerInfo.IsWorkingPet (raidsolopetall.Current.Value.seqno)) {
							if (raidsolopetall.Current.Value.petlvl >= 10) {
								itemlist.Add (raidsolopetall.Current.Key);
							}
						}
					}
				}

				raidsolopetall = raidSoloPetList.GetEnumerator ();
				for (int i = 0; i < raidSoloPetList.Count; ++i) {
					raidsolopetall.MoveNext ();

					if (MyPlayerInfo.IsWorkingPet (raidsolopetall.Current.Value.seqno)) {
						itemlist.Add (raidsolopetall.Current.Key);
					}
				}

				break;

			// Available pets (status not 1 and not working) come first, then working pets, which
			// are shown but refused when clicked.
			case PETLIST_STATUS.RAID_JOIN:

				title.text = StringManager.instance.GetString ("PETLIST_TITLE");

				Dictionary<int,PET_INFO> raidPetList;
				if (SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE) {
					raidPetList = FriendPlayerInfo.pet;
				} else {
					raidPetList = MyPlayerInfo.pet;
				}

				Dictionary<int,PET_INFO>.Enumerator raidpetall = raidPetList.GetEnumerator ();
				for (int i = 0; i < raidPetList.Count; ++i) {
					raidpetall.MoveNext ();

					if (raidpetall.Current.Value.petstatus != 1) {
						if (!MyPlayerInfo.IsWorkingPet (raidpetall.Current.Value.seqno)) {
							itemlist.Add (raidpetall.Current.Key);
						}
					}
				}

				raidpetall = raidPetList.GetEnumerator ();
				for (int i = 0; i < raidPetList.Count; ++i) {
					raidpetall.MoveNext ();

					if (MyPlayerInfo.IsWorkingPet (raidpetall.Current.Value.seqno)) {
						itemlist.Add (raidpetall.Current.Key);
					}
				}

				break;

			// The four magic bag modes use the experience-item filter: below MAX_PET_LEVEL and
			// status 1 or 2.
			case PETLIST_STATUS.PET_POMOTE:
			case PETLIST_STATUS.PET_SYNTHETIC:
			case PETLIST_STATUS.PET_UPGRADE:
			case PETLIST_STATUS.PET_MAGICUTIL:

				title.text = StringManager.instance.GetString ("PETLIST_TITLE");

				Dictionary<int,PET_INFO>.Enumerator entry = MyPlayerInfo.pet.GetEnumerator ();
				for (int i = 0; i < MyPlayerInfo.pet.Count; ++i) {
					entry.MoveNext ();
					
					if (entry.Current.Value.petlvl >= DataEnum.GetInt (T_GAMEINTDATA.MAX_PET_LEVEL)) {
						continue;
					}
					
					if (entry.Current.Value.petstatus != 2 && entry.Current.Value.petstatus != 1) {
						continue;
					}
					
					itemlist.Add (entry.Current.Key);
				}

				break;
		}

		// Rows are built only after itemlist is complete, because the drag panel is sized from its
		// count.
		UpdateListItem ();
	}

	/// <summary>
	/// Passes the row count and a fill delegate to the drag panel, then re-lays the grid and scroll
	/// position. The delegate is the only place where a row's widgets are set. Each time it runs,
	/// it reads the mode from the main UI and resolves itemlist[item.Index] to a pet.
	/// </summary>
	void UpdateListItem ()
	{
		// Declared outside the delegate, so every call shares this one captured variable and
		// assigns it before using it.
		PET_INFO pet = null;

		dragPanel.Init (itemlist.Count, 
		                new UIDraggablePanel2.ChangeIndexDelegate (delegate(UIListItem item, int index) {

			// Names the row after its index, so row 4 becomes "4". SelectPetListItem tells a row
			// click from an OK click by the sender's name, so a row must never be named "Button
			// (OK)".
			item.Target.name = item.Index.ToString ();
			
			if (SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE) {
				pet = FriendPlayerInfo.GetPet (itemlist [item.Index]);
			} else {
				pet = MyPlayerInfo.GetPet (itemlist [item.Index]);
			}
			
			// If the key no longer resolves to a pet or to a table entry, the row's widgets and
			// its stored key are left as they were.
			if (pet == null) {
				return;
			}
			
			T_Pet t_pet = DB.instance.GetT_Pet (pet.petCD);
			if (t_pet == null) {
				return;
			}
			
			// Both the row body and its OK button send SelectPetListItem to this object, and the
			// handler uses the sender's name to decide which was pressed.
			UIButtonMessage btnInfo = item.Target.GetComponent<UIButtonMessage> ();
			btnInfo.target = gameObject;
			btnInfo.functionName = "SelectPetListItem";
			
			// Children are found by exact name. If a child in the row prefab is renamed, FindChild
			// returns null and the following GetComponent call throws.
			UILabel nameLabel = item.Target.transform.FindChild ("Label (Pet Name)").GetComponent<UILabel> ();
			UISprite gradeSp = item.Target.transform.FindChild ("Sprite (Pet Grade)").GetComponent<UISprite> ();
			UISprite jobSp = item.Target.transform.FindChild ("Sprite (Pet Job)").GetComponent<UISprite> ();
			UISprite iconSp = item.Target.transform.FindChild ("Sprite (Pet Icon)").GetComponent<UISprite> ();
			Transform btnTf = item.Target.transform.FindChild ("Btn Transform");
			UIButtonMessage okBtnInfo = btnTf.transform.FindChild ("Button (OK)").GetComponent<UIButtonMessage> ();
			okBtnInfo.target = gameObject;
			okBtnInfo.functionName = "SelectPetListItem";
			UILabel okLabel = okBtnInfo.transform.FindChild ("Label").GetComponent<UILabel> ();
			okBtnInfo.target = gameObject;
			Transform infoTf = item.Target.transform.FindChild ("Info Transform");
			UILabel lvLabel = infoTf.transform.FindChild ("Label (Pet Level)").GetComponent<UILabel> ();
			UISlider expSlider = infoTf.transform.FindChild ("Progress Bar (EXP)").GetComponent<UISlider> ();
			UILabel expLabel = infoTf.transform.FindChild ("Label (Pet Exp Percent)").GetComponent<UILabel> ();
			// In these lookups, the variables ending in Static hold the values, while the objects
			// whose names contain "Static" hold the captions.
			UILabel happyLabel = infoTf.transform.FindChild ("Label (Pet Happy Point Static)").GetComponent<UILabel> ();
			UILabel happyStaticLabel = infoTf.transform.FindChild ("Label (Pet Happy Point)").GetComponent<UILabel> ();
			UILabel prodLabel = infoTf.transform.FindChild ("Label (Pro Time Static)").GetComponent<UILabel> ();
			UILabel prodStaticLabel = infoTf.transform.FindChild ("Label (Pro Time)").GetComponent<UILabel> ();
			UILabel cheerLabel = infoTf.transform.FindChild ("Label (CheerUp Static)").GetComponent<UILabel> ();
			UILabel cheerStaticLabel = infoTf.transform.FindChild ("Label (CheerUp)").GetComponent<UILabel> ();
			UISprite priceIconSp = infoTf.transform.FindChild ("Sprite (Price Icon)").GetComponent<UISprite> ();
			UILabel priceLabel = infoTf.transform.FindChild ("Label (Price)").GetComponent<UILabel> ();
			UILabel statusLabel = item.Target.transform.FindChild ("Label (Pet Status)").GetComponent<UILabel> ();
			UILabel loveLabel = item.Target.transform.FindChild ("Label (Pet Lovely Point)").GetComponent<UILabel> ();
			
			// Every row starts collapsed, with the info block shown and the OK button and price
			// hidden. The cooperation and raid modes turn the price back on below.
			infoTf.gameObject.SetActive (true);
			btnTf.gameObject.SetActive (false);
			priceIconSp.gameObject.SetActive (false);
			priceLabel.gameObject.SetActive (false);

			//--- Language ---
			happyLabel.text = StringManager.instance.GetString ("STR034");
			prodLabel.text = StringManager.instance.GetString ("STR054");
			cheerLabel.text = StringManager.instance.GetString ("PRODUCTION_STR5");
			//--- Language ---
			
			int maxPetExp = MainUIScript_NGUI.instance.GetPetLevelUpEXP (pet);
			
			nameLabel.text = pet.petName;
			
			WorldUIScript.instance.SetIcon_NGUI (iconSp, t_pet.Icon);
			
			// Work and adventure rate the pet against the building chosen in the main UI. The item
			// and magic bag modes show the pet table's base values. Cooperation and raid replace
			// the stats with an owner tag and a point score.
			switch (MainUIScript_NGUI.instance.curPetListStatus_NGUI) {
				case PETLIST_STATUS.WORK:
				case PETLIST_STATUS.ADVENTURE:

					// If the deployed building at SelectSeq is missing, the row stops here. It
					// keeps its name and icon but gets no status, grade, job, button caption or
					// stored key.
					DEPLOY_INFO dinfo = MyPlayerInfo.GetDeploy (MainUIScript_NGUI.instance.SelectSeq);
					if (dinfo == null) {
						return;
					}
					T_Object t_object = DB.instance.GetT_Object (dinfo.objCD);

					// When IsPowerUp holds for this building and pet, the bonus values turn red
					// and a power-up effect is placed under the icon. The effect is added only
					// when the icon has no children, so filling the row again does not stack
					// effects.
					if (SceneManager.instance.worldManager.IsPowerUp (t_object, t_pet)) {
						prodStaticLabel.color = TSColor.red;
						cheerStaticLabel.color = TSColor.red;
						if (iconSp.transform.childCount == 0) {
							GameObject powerUpPro = GameManager.instance.LoadPrefap ("NGUI_Effect/Powerup_NGUI_EFT_Prefab");
							powerUpPro.transform.parent = iconSp.transform;
							powerUpPro.transform.localPosition = Variable.GetVector3 (0f, 20f, -15f);
							powerUpPro.transform.localScale = Vector3.one;
						}
					} else {
						prodStaticLabel.color = TSColor.normal;
						cheerStaticLabel.color = TSColor.normal;

						// Otherwise any effect children are removed. Destroy takes effect at the
						// end of the frame, so childCount and GetChild(i) stay valid throughout
						// the loop.
						if (iconSp.transform.childCount != 0) {
							int cnt = iconSp.transform.childCount;
							for (int i = 0; i < cnt; i++) {
								Destroy (iconSp.transform.GetChild (i).gameObject);
							}
						}
					}

					loveLabel.text = "(" + StringManager.instance.GetString ("PETLIST_LOVE") + SceneManager.instance.characterManager.GetPetHP (pet) + "/" + CharacterManager.GetPetMaxHp (pet) + ")";
					lvLabel.text = "Lv." + pet.petlvl;
					// Progress is petexp divided by the level's required experience, computed as a
					// float. For example, 30 of 120 gives 0.25, which is shown as "25%".
					expSlider.value = (float)pet.petexp / (float)maxPetExp;
					expLabel.text = Mathf.RoundToInt (expSlider.value * 100f) + "%";
					happyStaticLabel.text = t_pet.SpendHappyPoint.ToString ();
					// Bonuses are shown as reductions. A production increase of 10 prints "-10%",
					// and a cheer-up time of 90 is divided by 60 and prints "-1.5" followed by the
					// minute string.
					prodStaticLabel.text = "-" + SceneManager.instance.characterManager.GetPetProductionIncrease (t_object, t_pet) + "%";
					cheerStaticLabel.text = "-" + (SceneManager.instance.characterManager.GetPetCheerUpIncreaseTime (t_object, t_pet) / 60f) + StringManager.instance.GetString ("MINUTE");

					break;

			case PETLIST_STATUS.LEVEL10:
			case PETLIST_STATUS.EXPUP:
			case PETLIST_STATUS.HEART_LETTER:
					loveLabel.text = "(" + StringManager.instance.GetString ("PETLIST_LOVE") + SceneManager.instance.characterManager.GetPetHP (pet) + "/" + CharacterManager.GetPetMaxHp (pet) + ")";
					lvLabel.text = "Lv." + pet.petlvl;
					expSlider.value = (float)pet.petexp / (float)maxPetExp;
					expLabel.text = Mathf.RoundToInt (expSlider.value * 100f) + "%";
					happyStaticLabel.text = t_pet.SpendHappyPoint.ToString ();
					// Same layout as work mode, but the values come directly from the pet table
					// instead of being computed against a building.
					prodStaticLabel.text = "-" + t_pet.ProductionIncrease.ToString () + "%";
					cheerStaticLabel.text = "-" + (t_pet.CheerUpIncreaseTime / 60f) + StringManager.instance.GetString ("MINUTE");
				break;

			case PETLIST_STATUS.COOPERATION_STATUS:
			case PETLIST_STATUS.COOPERATION_JOIN:
			case PETLIST_STATUS.RAID_JOIN:
			case PETLIST_STATUS.RAID_SOLO:
				// A working pet is tagged with the name from GetWorkingPlayerName; any other pet
				// gets the own-house text.
				if (MyPlayerInfo.IsWorkingPet (pet.seqno)) {
					loveLabel.text = "(" + MyPlayerInfo.GetWorkingPlayerName (pet.seqno) + StringManager.instance.GetString ("PETLIST_HOUSE") + ")";
				} else {
					loveLabel.text = "(" + StringManager.instance.GetString ("PETLIST_MYHOUSE") + ")";
				}
				lvLabel.text = "Lv." + pet.petlvl;
				expSlider.value = (float)pet.petexp / (float)maxPetExp;
				expLabel.text = Mathf.RoundToInt (expSlider.value * 100f) + "%";
				// The happiness, production and cheer-up widgets are hidden, and the price slot
				// shows the cooperation point icon with the pet's GetPetPoint score.
				happyLabel.gameObject.SetActive (false);
				happyStaticLabel.gameObject.SetActive (false);
				prodLabel.gameObject.SetActive (false);
				prodStaticLabel.gameObject.SetActive (false);
				cheerLabel.gameObject.SetActive (false);
				cheerStaticLabel.gameObject.SetActive (false);
				priceIconSp.gameObject.SetActive (true);
				priceLabel.gameObject.SetActive (true);
				WorldUIScript.instance.SetIcon_NGUI (priceIconSp, "cooppoint_icon");
				priceLabel.text = pet.GetPetPoint ().ToString ();
				break;

			case PETLIST_STATUS.PET_POMOTE:
			case PETLIST_STATUS.PET_SYNTHETIC:
			case PETLIST_STATUS.PET_UPGRADE:
			case PETLIST_STATUS.PET_MAGICUTIL:
					loveLabel.text = "(" + StringManager.instance.GetString ("PETLIST_LOVE") + SceneManager.instance.characterManager.GetPetHP (pet) + "/" + CharacterManager.GetPetMaxHp (pet) + ")";
					lvLabel.text = "Lv." + pet.petlvl;
					expSlider.value = (float)pet.petexp / (float)maxPetExp;
					expLabel.text = Mathf.RoundToInt (expSlider.value * 100f) + "%";
					happyStaticLabel.text = t_pet.SpendHappyPoint.ToString ();
					prodStaticLabel.text = "-" + t_pet.ProductionIncrease.ToString () + "%";
					cheerStaticLabel.text = "-" + (t_pet.CheerUpIncreaseTime / 60f) + StringManager.instance.GetString ("MINUTE");
					break;
			}
			
			// In the cooperation and raid modes, a working pet gets the red cooperation status
			// whatever its petstatus. In other cases, statuses 1 to 4 choose a color and a text,
			// and any other status leaves the label as it was.
			if (MainUIScript_NGUI.instance.curPetListStatus_NGUI == PETLIST_STATUS.COOPERATION_STATUS || MainUIScript_NGUI.instance.curPetListStatus_NGUI == PETLIST_STATUS.COOPERATION_JOIN ||
			    MainUIScript_NGUI.instance.curPetListStatus_NGUI == PETLIST_STATUS.RAID_JOIN || MainUIScript_NGUI.instance.curPetListStatus_NGUI == PETLIST_STATUS.RAID_SOLO) {
				if (MyPlayerInfo.IsWorkingPet (pet.seqno)) {
					statusLabel.color = TSColor.red;
					statusLabel.text = DB.instance.GetString ("PET_COOP");
				} else {
					switch (pet.petstatus) {
						case 1:
							statusLabel.color = Color.magenta;
							statusLabel.text = DB.instance.GetString ("STR002");
							break;
						case 2:
							statusLabel.color = TSColor.green;
							statusLabel.text = DB.instance.GetString ("STR004");
							break;
						case 3:
							statusLabel.color = TSColor.blue;
							statusLabel.text = DB.instance.GetString ("STR006");
							break;
						case 4:
							statusLabel.color = TSColor.blue;
							statusLabel.text = DB.instance.GetString ("STR008");
							break;
					}
				}
			} else {
				switch (pet.petstatus) {
					case 1:
						statusLabel.color = Color.magenta;
						statusLabel.text = DB.instance.GetString ("STR002");
						break;
					case 2:
						statusLabel.color = TSColor.green;
						statusLabel.text = DB.instance.GetString ("STR004");
						break;
					case 3:
						statusLabel.color = TSColor.blue;
						statusLabel.text = DB.instance.GetString ("STR006");
						break;
					case 4:
						statusLabel.color = TSColor.blue;
						statusLabel.text = DB.instance.GetString ("STR008");
						break;
				}
			}
			
			// Grade N hides the badge, and B, A and S map to rank icons 3, 2 and 1. Grades outside
			// these four leave the sprite unchanged.
			switch ((PET_GRADE)t_pet.Grade) {
				case PET_GRADE.N:
					gradeSp.gameObject.SetActive (false);
					break;
				case PET_GRADE.B:
					gradeSp.gameObject.SetActive (true);
					WorldUIScript.instance.SetIcon_NGUI (gradeSp, "Icon_Rank3");
					break;
				case PET_GRADE.A:
					gradeSp.gameObject.SetActive (true);
					WorldUIScript.instance.SetIcon_NGUI (gradeSp, "Icon_Rank2");
					break;
				case PET_GRADE.S:
					gradeSp.gameObject.SetActive (true);
					WorldUIScript.instance.SetIcon_NGUI (gradeSp, "Icon_Rank1");
					break;
			}
			
			// Job 0 hides the job icon. Jobs 1 to 4 load the sprite named "PetJob" plus the
			// number, so job 3 uses "PetJob3".
			switch (t_pet.Job) {
				case 0:
					jobSp.gameObject.SetActive (false);
					break;
				case 1:
				case 2:
				case 3:
				case 4:
					jobSp.gameObject.SetActive (true);
					WorldUIScript.instance.SetIcon_NGUI (jobSp, "PetJob" + t_pet.Job);
					break;
			}
			
			// Sets the OK button caption for each mode; modes with no case keep the prefab's text.
			switch (MainUIScript_NGUI.instance.curPetListStatus_NGUI) {
				case PETLIST_STATUS.WORK:
					okLabel.text = StringManager.instance.GetString ("STR106");
					break;
			case PETLIST_STATUS.LEVEL10:
			case PETLIST_STATUS.EXPUP:
			case PETLIST_STATUS.HEART_LETTER:
					okLabel.text = StringManager.instance.GetString ("STR020");
					break;
				case PETLIST_STATUS.ADVENTURE:
					okLabel.text = StringManager.instance.GetString ("STR107");
					break;
				case PETLIST_STATUS.COOPERATION_STATUS:
					okLabel.text = StringManager.instance.GetString ("GUESTBOOK_VISIT");
					break;
				case PETLIST_STATUS.COOPERATION_JOIN:
					okLabel.text = StringManager.instance.GetString ("JOIN_COOPERATION");
					break;
				case PETLIST_STATUS.RAID_JOIN:
				case PETLIST_STATUS.RAID_SOLO:
					okLabel.text = StringManager.instance.GetString ("RAID_JOIN");
					break;
				case PETLIST_STATUS.PET_POMOTE:
				case PETLIST_STATUS.PET_SYNTHETIC:
				case PETLIST_STATUS.PET_UPGRADE:
				case PETLIST_STATUS.PET_MAGICUTIL:
					okLabel.text = StringManager.instance.GetString ("MAGICBAG_PROMOTE_BTN1");
					break;
			}
			
			// Stores the pet key on the row. Every click handler casts this value back to int, so
			// a row is only selectable once this line has run.
			item.Target.GetComponent<Object_Data> ().data = itemlist [item.Index];
		}));
		
		// The grid is repositioned and the scroll position reset after Init so that the rows line
		// up from the top.
		grid.Reposition ();
		dragPanel.ResetPosition ();
		
		// Scrolling is enabled only with more than three rows; with exactly three the panel stays
		// fixed.
		if (itemlist.Count > 3) {
			dragPanel.enabled = true;
		} else {
			dragPanel.enabled = false;
		}
	}

	/// <summary>
	/// Handles every click from a row or from its OK button. For a row the sender is the row
	/// itself. For OK the row is two levels up: the button sits under Btn Transform, which sits
	/// under the row.
	/// </summary>
	void SelectPetListItem (GameObject go)
	{
		if (!go.name.Equals ("Button (OK)")) {
			LastClickedControl = go.GetComponent<UIDragPanelContents> ();
		} else if (go.name.Equals ("Button (OK)")) {
			LastClickedControl = go.transform.parent.parent.GetComponent<UIDragPanelContents> ();
		} else {
			return;
		}

		PET_INFO selectPet = null;
		if (SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE) {
			selectPet = FriendPlayerInfo.GetPet ((int)LastClickedControl.GetComponent<Object_Data> ().data);
		} else {
			selectPet = MyPlayerInfo.GetPet ((int)LastClickedControl.GetComponent<Object_Data> ().data);
		}
		
		// A missing table entry ignores the click before any row is expanded or collapsed.
		T_Pet t_pet = DB.instance.GetT_Pet (selectPet.petCD);
		if (t_pet == null) {
			return;
		}

		// Cooperation status acts only on working pets, while the join mode and both raid modes
		// refuse working pets. Those rows are therefore listed but do nothing when clicked.
		if (MainUIScript_NGUI.instance.curPetListStatus_NGUI == PETLIST_STATUS.COOPERATION_STATUS && !MyPlayerInfo.IsWorkingPet (selectPet.seqno)) {
			return;
		}

		if (MainUIScript_NGUI.instance.curPetListStatus_NGUI == PETLIST_STATUS.COOPERATION_JOIN && MyPlayerInfo.IsWorkingPet (selectPet.seqno)) {
			return;
		}
		
		if (MainUIScript_NGUI.instance.curPetListStatus_NGUI == PETLIST_STATUS.RAID_JOIN && MyPlayerInfo.IsWorkingPet (selectPet.seqno)) {
			return;
		}
		
		if (MainUIScript_NGUI.instance.curPetListStatus_NGUI == PETLIST_STATUS.RAID_SOLO && MyPlayerInfo.IsWorkingPet (selectPet.seqno)) {
			return;
		}
		
		// Looks for any row whose button panel is open. If row A is open and row B is clicked, A
		// is collapsed and the method returns; a second click on B then opens it. Clicking A again
		// likewise only collapses it.
		for (int i=0; i<grid.transform.childCount; i++) {
			UIDragPanelContents item = grid.transform.GetChild (i).GetComponent<UIDragPanelContents> ();
			if (item != null) {
				Transform btnTf = item.transform.FindChild ("Btn Transform").GetComponent<Transform> ();
				if (btnTf.gameObject.activeSelf && go.name != "Button (OK)") {
					btnTf.gameObject.SetActive (false);
	
					Transform infoTf = item.transform.FindChild ("Info Transform").GetComponent<Transform> ();
					infoTf.gameObject.SetActive (true);
					return;
				}
			}
		}
		
		if (go.name == "Button (OK)") {
			// The button's parent is Btn Transform. Hiding it and showing Info Transform again
			// returns the row to its collapsed look before the handler runs.
			go.transform.parent.gameObject.SetActive (false);
			
			Transform infoTf = LastClickedControl.transform.FindChild ("Info Transform").GetComponent<Transform> ();
			infoTf.gameObject.SetActive (true);
			
			switch (MainUIScript_NGUI.instance.curPetListStatus_NGUI) {
				case PETLIST_STATUS.WORK:
					SelectWorkListItem ();
					break;
				case PETLIST_STATUS.LEVEL10:
					SelectLevel10ListItem ();
					break;
				case PETLIST_STATUS.ADVENTURE:
					SelectAdventureListItem ();
					break;
				case PETLIST_STATUS.COOPERATION_STATUS:
					SelectCooperationStatusListItem ();
					break;
				case PETLIST_STATUS.COOPERATION_JOIN:
					SelectCooperationJoinListItem ();
					break;
				case PETLIST_STATUS.RAID_JOIN:
					SelectRaidJoinListItem ();
					break;
				case PETLIST_STATUS.RAID_SOLO:
					SelectSoloRaidJoinListItem ();
					break;
				case PETLIST_STATUS.PET_POMOTE:
					SelectPetJoinPromote ();
					break;
				// The synthesis, upgrade and magic-util modes only collapse the row; no action
				// follows and the list stays open.
				case PETLIST_STATUS.PET_SYNTHETIC:
					
					break;
				case PETLIST_STATUS.PET_UPGRADE:
					
					break;
				case PETLIST_STATUS.PET_MAGICUTIL:
					
					break;
				case PETLIST_STATUS.EXPUP:
					SelectExpUpListItem ();
					break;
				case PETLIST_STATUS.HEART_LETTER:
					SelectHeartLetterListItem ();
					break;
			}
		} else {
			// A row click while no row is open swaps this row's info block for its OK button.
			Transform btnTf = LastClickedControl.transform.FindChild ("Btn Transform").GetComponent<Transform> ();
			btnTf.gameObject.SetActive (true);
			
			Transform infoTf = LastClickedControl.transform.FindChild ("Info Transform").GetComponent<Transform> ();
			infoTf.gameObject.SetActive (false);
		}
	}
	
	/// <summary>
	/// Sends the pet to work at the building chosen in the main UI. The list filters are checked
	/// again here, and any failed check returns with the list still open.
	/// </summary>
	void SelectWorkListItem ()
	{
		if (LastClickedControl.GetComponent<Object_Data> ().data == null) {
			return;
		}
		PET_INFO selectPet = MyPlayerInfo.GetPet ((int)LastClickedControl.GetComponent<Object_Data> ().data);
		if (selectPet == null) {
			return;
		}
		DEPLOY_INFO dinfo = MyPlayerInfo.GetDeploy (MainUIScript_NGUI.instance.SelectSeq);
		if (dinfo == null) {
			return;
		}
		T_Pet t_pet = DB.instance.GetT_Pet (selectPet.petCD);
		if (t_pet == null) {
			return;
		}
		if (selectPet.petstatus != 2) {
			return;
		}
		
		Character character = SceneManager.instance.characterManager.GetCharacter (selectPet.seqno);
		if (character.characterAI.currentState == AI_STATE.PAINFUL) {
			return;
		}
		// When the building's objstatus is 4, no production is started, but the list still closes.
		if (dinfo.objstatus != 4) {
			SceneManager.instance.characterManager.CharacterMovingAddProduce (selectPet.seqno, dinfo.seqno);
			UIManagerScript.instance.HidePanel (UI_PANEL.PRODUCTION_PANEL);
		}
		
		SelectClose ();
	}

	/// <summary>
	/// Uses one item from MainUIScript_NGUI.instance.SelectInvenInfo on the pet. On success the row
	/// is refreshed in place and the list stays open for another use. When GetInventoryItemCnt
	/// reports none of the item left, the list closes instead.
	/// </summary>
	void SelectLevel10ListItem ()
	{
		if (LastClickedControl.GetComponent<Object_Data> ().data == null) {
			return;
		}
		PET_INFO selectPet = MyPlayerInfo.GetPet ((int)LastClickedControl.GetComponent<Object_Data> ().data);
		if (selectPet == null) {
			return;
		}
		// A pet already at level 10 or higher is ignored, so the item is never spent to set a
		// lower level.
		if (selectPet.petlvl >= 10) {
			return;
		}
		
		INVEN_INFO invenInfo = MainUIScript_NGUI.instance.SelectInvenInfo;
		T_Item t_item = DB.instance.GetT_Item (invenInfo.CD.ToString ());
		
		if (MyPlayerInfo.GetInventoryItemCnt (2, t_item.KeyIndex) >= 1) {
			MyPlayerInfo.UpdateInventoryItemCnt (2, t_item, -1);
			MainUIScript_NGUI.instance.CheckQuestProgress (18, int.Parse (t_item.KeyIndex), 1);
			
			// Experience is reset and the level set before hp is refilled, so GetPetMaxHp is
			// evaluated on the level-10 pet.
			selectPet.petexp = 0;
			selectPet.petlvl = 10;
			selectPet.pethp = CharacterManager.GetPetMaxHp (selectPet);
			MyPlayerInfo.AddPet (selectPet);
			
			UISprite iconSp = LastClickedControl.transform.FindChild ("Sprite (Pet Icon)").GetComponent<UISprite> ();
			UILabel tagLabel = LastClickedControl.transform.FindChild ("Label (Pet Lovely Point)").GetComponent<UILabel> ();
			
			Transform infoTf = LastClickedControl.transform.FindChild ("Info Transform").GetComponent<Transform> ();
			UILabel lvLabel = infoTf.transform.FindChild ("Label (Pet Level)").GetComponent<UILabel> ();
			UISlider expSlider = infoTf.transform.FindChild ("Progress Bar (EXP)").GetComponent<UISlider> ();
			UILabel expLabel = infoTf.transform.FindChild ("Label (Pet Exp Percent)").GetComponent<UILabel> ();
			
			// Both level-up effects are placed under the row and destroyed after three seconds.
			GameObject levelUpEffect1 = GameManager.instance.LoadPrefap ("NGUI_Effect/Levelup_NGUI_EFT_Prefab", iconSp.transform.position, Quaternion.identity);
			levelUpEffect1.transform.parent = LastClickedControl.transform;
			levelUpEffect1.transform.localPosition = Variable.GetVector3 (0.0f, 115.0f, -15.0f);
			levelUpEffect1.transform.localScale = Vector3.one;
			Destroy (levelUpEffect1, 3.0f);
			
			GameObject levelUpEffect2 = GameManager.instance.LoadPrefap ("NGUI_Effect/Levelup2_NGUI_EFT_Prefab", iconSp.transform.position, Quaternion.identity);
			levelUpEffect2.transform.parent = LastClickedControl.transform;
			levelUpEffect2.transform.localScale = Vector3.one;
			Destroy (levelUpEffect2, 3.0f);
			
			tagLabel.text = "(" + StringManager.instance.GetString ("PETLIST_LOVE") + SceneManager.instance.characterManager.GetPetHP (selectPet) + "/" + CharacterManager.GetPetMaxHp (selectPet) + ")";
			lvLabel.text = "Lv." + selectPet.petlvl;
			expSlider.value = 0f;
			expLabel.text = "0%";

			GameManager.instance.PlayEffectSound ("SE_Pet_LevelUp");
		} else {
			SelectClose ();
		}
	}

	/// <summary>
	/// Uses one experience item on the pet. remainExp is what the pet still needs for its next
	/// level: with a requirement of 100 and petexp 70, it is 30.
	/// </summary>
	void SelectExpUpListItem ()
	{
		if (LastClickedControl.GetComponent<Object_Data> ().data == null) {
			return;
		}
		PET_INFO selectPet = MyPlayerInfo.GetPet ((int)LastClickedControl.GetComponent<Object_Data> ().data);
		if (selectPet == null) {
			return;
		}
		
		INVEN_INFO invenInfo = MainUIScript_NGUI.instance.SelectInvenInfo;
		T_Item t_item = DB.instance.GetT_Item (invenInfo.CD.ToString ());
		
		// As with the level-10 item, the item is spent before the experience is applied, and the
		// list closes when none is left.
		if (MyPlayerInfo.GetInventoryItemCnt (2, t_item.KeyIndex) >= 1) {
			MyPlayerInfo.UpdateInventoryItemCnt (2, t_item, -1);
			MainUIScript_NGUI.instance.CheckQuestProgress (18, int.Parse (t_item.KeyIndex));
			int maxExp = MainUIScript_NGUI.instance.GetPetLevelUpEXP (selectPet);
			int remainExp = maxExp - selectPet.petexp;
			
			UISprite iconSp = LastClickedControl.transform.FindChild ("Sprite (Pet Icon)").GetComponent<UISprite> ();
			UILabel tagLabel = LastClickedControl.transform.FindChild ("Label (Pet Lovely Point)").GetComponent<UILabel> ();
			
			Transform infoTf = LastClickedControl.transform.FindChild ("Info Transform").GetComponent<Transform> ();
			UILabel lvLabel = infoTf.transform.FindChild ("Label (Pet Level)").GetComponent<UILabel> ();
			UISlider expSlider = infoTf.transform.FindChild ("Progress Bar (EXP)").GetComponent<UISlider> ();
			UILabel expLabel = infoTf.transform.FindChild ("Label (Pet Exp Percent)").GetComponent<UILabel> ();

			T_Skill t_skill = DB.instance.GetT_Skill (t_item.Skill.key);
			// A skill value up to remainExp is passed to AddExp: a value of 20 against 30 takes
			// this branch, and so does a value of exactly 30. The bar is then recomputed against
			// maxExp, which was read before the change.
			if (remainExp >= t_skill.Value) {
				selectPet.AddExp (t_skill.Value);

				GameObject effect = GameManager.instance.LoadPrefap ("NGUI_Effect/Giftbox_NGUI_EFT_Prefab", iconSp.transform.position, Quaternion.identity);
				effect.transform.parent = iconSp.transform;

				expSlider.value = (float)selectPet.petexp / (float)maxExp;
				expLabel.text = Mathf.RoundToInt (expSlider.value * 100f) + "%";
			} else {
				// A larger value raises the level by one and sets experience to zero, discarding
				// the rest. A value of 50 against 30 gives the next level at 0%, not 20 carried
				// over. Hp is then refilled for the new level.
				selectPet.petexp = 0;
				// At the maximum level, petlvl + 1 is above the cap, so the level stays at
				// MAX_PET_LEVEL.
				selectPet.petlvl = (selectPet.petlvl + 1) > DataEnum.GetInt (T_GAMEINTDATA.MAX_PET_LEVEL) ? DataEnum.GetInt (T_GAMEINTDATA.MAX_PET_LEVEL) : selectPet.petlvl + 1;
				selectPet.pethp = CharacterManager.GetPetMaxHp (selectPet);
				MyPlayerInfo.AddPet (selectPet);
			
				GameObject levelUpEffect1 = GameManager.instance.LoadPrefap ("NGUI_Effect/Levelup_NGUI_EFT_Prefab", iconSp.transform.position, Quaternion.identity);
				levelUpEffect1.transform.parent = LastClickedControl.transform;
				levelUpEffect1.transform.localPosition = Variable.GetVector3 (0.0f, 115.0f, -15.0f);
				levelUpEffect1.transform.localScale = Vector3.one;
				Destroy (levelUpEffect1, 3.0f);

				GameObject levelUpEffect2 = GameManager.instance.LoadPrefap ("NGUI_Effect/Levelup2_NGUI_EFT_Prefab", iconSp.transform.position, Quaternion.identity);
				levelUpEffect2.transform.parent = LastClickedControl.transform;
				levelUpEffect2.transform.localScale = Vector3.one;
				Destroy (levelUpEffect2, 3.0f);
			
				tagLabel.text = "(" + StringManager.instance.GetString ("PETLIST_LOVE") + SceneManager.instance.characterManager.GetPetHP (selectPet) + "/" + CharacterManager.GetPetMaxHp (selectPet) + ")";
				lvLabel.text = "Lv." + selectPet.petlvl;
				expSlider.value = 0f;
				expLabel.text = "0%";

				GameManager.instance.PlayEffectSound ("SE_Pet_LevelUp");
			}
		} else {
			SelectClose ();
		}
	}

	/// <summary>
	/// Uses one heart letter to restore pethp. remainHp is the gap to the maximum, and the item is
	/// spent only when that gap is positive. Otherwise a warning popup is shown and the inventory
	/// is untouched. With no item left, the list closes.
	/// </summary>
	void SelectHeartLetterListItem ()
	{
		if (LastClickedControl.GetComponent<Object_Data> ().data == null) {
			return;
		}
		PET_INFO selectPet = MyPlayerInfo.GetPet ((int)LastClickedControl.GetComponent<Object_Data> ().data);
		if (selectPet == null) {
			return;
		}

		INVEN_INFO invenInfo = MainUIScript_NGUI.instance.SelectInvenInfo;
		T_Item t_item = DB.instance.GetT_Item (invenInfo.CD.ToString ());
		T_Skill t_skill = DB.instance.GetT_Skill (t_item.Skill.key);

		int maxPetHp = CharacterManager.GetPetMaxHp (selectPet);
		int remainHp = maxPetHp - selectPet.pethp;

		if (MyPlayerInfo.GetInventoryItemCnt (2, t_item.KeyIndex) >= 1) {
			if (remainHp > 0) {
				MyPlayerInfo.UpdateInventoryItemCnt (2, t_item, -1);
				MainUIScript_NGUI.instance.CheckQuestProgress (18, int.Parse (t_item.KeyIndex), 1);
					
				// The new hp is clamped to the maximum. With a maximum of 100 and hp 60 the gap is
				// 40, so a value of 50 fills hp to 100 and a value of 30 gives 90.
				selectPet.pethp = (t_skill.Value >= remainHp) ? maxPetHp : selectPet.pethp + t_skill.Value;
				MyPlayerInfo.AddPet (selectPet);
				
				UISprite iconSp = LastClickedControl.transform.FindChild ("Sprite (Pet Icon)").GetComponent<UISprite> ();
				UILabel tagLabel = LastClickedControl.transform.FindChild ("Label (Pet Lovely Point)").GetComponent<UILabel> ();
				
				GameObject levelUpEffect = GameManager.instance.LoadPrefap ("NGUI_Effect/Heart_NGUI_EFT_Prefab", iconSp.transform.position, Quaternion.identity);
				// The heart effect is placed under the row's parent, the grid, rather than under
				// the row itself.
				levelUpEffect.transform.parent = LastClickedControl.transform.parent.transform;
				
				tagLabel.text = "(" + StringManager.instance.GetString ("PETLIST_LOVE") + SceneManager.instance.characterManager.GetPetHP (selectPet) + "/" + CharacterManager.GetPetMaxHp (selectPet) + ")";
				
				GameManager.instance.PlayEffectSound ("SE_Pet_Heal");
			} else {
				PopupManager.instance.ShowPopup (POPUP.TYPE0, StringManager.instance.GetString ("WARNING"), StringManager.instance.GetString ("HEART_LETTER_WARNING"));
			}
		} else {
			SelectClose ();
		}
	}

	/// <summary>
	/// Places the pet on an adventure at the building chosen in the main UI. After the same checks
	/// as work mode, it finds the adventure linked to the building's object, starts the building if
	/// it is idle, puts the pet in a free slot and removes the pet's character from the scene.
	/// </summary>
	void SelectAdventureListItem ()
	{
		if (LastClickedControl.GetComponent<Object_Data> ().data == null) {
			return;
		}
		PET_INFO selectPet = MyPlayerInfo.GetPet ((int)LastClickedControl.GetComponent<Object_Data> ().data);
		if (selectPet == null) {
			return;
		}
		DEPLOY_INFO dinfo = MyPlayerInfo.GetDeploy (MainUIScript_NGUI.instance.SelectSeq);
		if (dinfo == null) {
			return;
		}
		T_Pet t_pet = DB.instance.GetT_Pet (selectPet.petCD);
		if (t_pet == null) {
			return;
		}
		if (selectPet.petstatus != 2) {
			return;
		}
		Character character = SceneManager.instance.characterManager.GetCharacter (selectPet.seqno);
		if (character.characterAI.currentState == AI_STATE.PAINFUL) {
			return;
		}
		
		T_Adventure t_adventure = null;
		T_Object t_object = DB.instance.GetT_Object (dinfo.objCD);
		// Linear search of the adventure table. t_adventure is assigned on every pass, so if
		// nothing matches it keeps the last entry enumerated, and it stays null if the table is
		// empty.
		Dictionary<string,T_Adventure>.Enumerator e = DB.instance.T_AdventureDictionary.GetEnumerator ();
		for (int i=0; i<DB.instance.T_AdventureDictionary.Count; i++) {
			e.MoveNext ();
			t_adventure = e.Current.Value;
			
			if (t_adventure.Object_Ref.linkT_Object != null && t_adventure.Object_Ref.linkT_Object.KeyIndex == t_object.KeyIndex) {
				t_adventure = e.Current.Value;
				break;
			}
		}
		
		// objstatus 0 becomes 9, with both timestamps set to now and the matched adventure stored
		// as productKey. A building already at 9 accepts pets only up to 30 percent progress: 25
		// lets the pet join, while 31 closes the list. Any other status skips both checks.
		if (dinfo.objstatus == 0) {
			dinfo.objstatus = 9;
			dinfo.issue_DT = TSUtil.NowUnixTime ();
			dinfo.pet_DT = TSUtil.NowUnixTime ();
			dinfo.productKey = t_adventure.KeyIndex;
		} else if (dinfo.objstatus == 9) {
			int percent = SceneManager.instance.worldManager.GetProductionPercent_UI (dinfo.seqno);
			if (percent > 30) {
				SelectClose ();
				return;
			}
		}
		
		bool slotFound = false;
		for (int i=0; i<3; i++) {
			// Up to three adventure slots; a zero seqno marks a free slot. If all three are taken,
			// the list closes and the pet stays as it was.
			if (dinfo.adventurePet [i] == 0) {
				dinfo.adventurePet [i] = selectPet.seqno;
				slotFound = true;
				break;
			}
		}
		if (!slotFound) {
			SelectClose ();
			return;
		}
		
		// The pet is tied to the building and given status 4, which keeps it out of the work and
		// adventure lists because they require status 2. The tile object then receives the updated
		// deploy info through ApplyDEPLOY_INFO and then SetDEPLOY_INFO.
		selectPet.objectno = dinfo.seqno;
		selectPet.petstatus = 4;
		MyPlayerInfo.AddPet (selectPet);
		SceneManager.instance.characterManager.DeleteCharacter (selectPet.seqno);
		SceneManager.instance.worldManager.tileObjectDictionary [dinfo.seqno].ApplyDEPLOY_INFO (dinfo);
		SceneManager.instance.worldManager.tileObjectDictionary [dinfo.seqno].SetDEPLOY_INFO (dinfo);
		
		// The adventure panel is found by its object name and refreshed through SendMessage; if it
		// is not in the scene, nothing is refreshed.
		GameObject parentPanel = GameObject.Find ("AdventurePanel_NGUI Controller");
		if (parentPanel != null) {
			parentPanel.SendMessage ("UpdateAdventurePanel");
		}
		
		SelectClose ();
	}

	/// <summary>
	/// Visits the friend whose cooperation the pet works in. The list closes before VisitFriend
	/// runs. A pet with no working info does nothing and leaves the list open.
	/// </summary>
	void SelectCooperationStatusListItem ()
	{
		if (LastClickedControl.GetComponent<Object_Data> ().data == null) {
			return;
		}
		
		PET_INFO selPet = MyPlayerInfo.GetPet ((int)LastClickedControl.GetComponent<Object_Data> ().data);
		if (selPet == null) {
			return;
		}
		
		WORKINGPETLIST_INFO workInfo = MyPlayerInfo.GetWorkingPetInfo (selPet.seqno);
		if (workInfo != null) {
			SelectClose ();
			MainUIScript_NGUI.instance.VisitFriend (workInfo.ownerID);
		}
	}
	
	/// <summary>
	/// Asks the player to confirm joining the friend's cooperation, showing the join price from the
	/// T_Cooperation held in MainUIScript_NGUI.instance.SelectData. SelectJoinOK runs only if the
	/// popup's first button is pressed.
	/// </summary>
	void SelectCooperationJoinListItem ()
	{
		if (LastClickedControl.GetComponent<Object_Data> ().data == null) {
			return;
		}
		
		PET_INFO pet = FriendPlayerInfo.GetPet ((int)LastClickedControl.GetComponent<Object_Data> ().data);
		if (pet == null) {
			return;
		}

		T_Pet t_pet = DB.instance.GetT_Pet (pet.petCD);
		T_Cooperation t_cooperation = (T_Cooperation)MainUIScript_NGUI.instance.SelectData;
		PopupManager.instance.ShowPopup (POPUP.TYPE2, StringManager.instance.GetString ("COOPERATION"), StringManager.instance.GetString ("JOIN_COOPERATION_MSG"), 
		                                 StringManager.instance.GetString ("POPUP_OK"), StringManager.instance.GetString ("POPUP_NO"),
		                                 t_pet.Icon, StringManager.instance.GetString ("STR111"), MainUIScript_NGUI.instance.GetPriceTypeIcon (t_cooperation.JoinPriceType), t_cooperation.JoinPrice.ToString ());
		// Subscribed on each call. SelectJoinOK reads LastClickedControl again when it fires, so
		// it acts on the row clicked last.
		PopupManager.instance.SelectPopupButton0Event += SelectJoinOK;
	}
	
	/// <summary>
	/// If the player can pay, builds and sends the join request with the friend as owner, the pet's
	/// data and its GetPetPoint score, then closes the list. Otherwise the lack-of-money message
	/// for the price type is shown and the list stays open.
	/// </summary>
	void SelectJoinOK ()
	{
		if (LastClickedControl.GetComponent<Object_Data> ().data == null) {
			return;
		}
		
		PET_INFO pet = FriendPlayerInfo.GetPet ((int)LastClickedControl.GetComponent<Object_Data> ().data);
		if (pet == null) {
			return;
		}
		
		T_Pet t_pet = DB.instance.GetT_Pet (pet.petCD);
		T_Cooperation t_cooperation = (T_Cooperation)MainUIScript_NGUI.instance.SelectData;

		if (MyPlayerInfo.BuyPossible (t_cooperation.JoinPriceType, t_cooperation.JoinPrice)) {
			COOP_MANAGE_REQ req = new COOP_MANAGE_REQ ();
			req.action = "join";
			req.coopOwnerID = FriendPlayerInfo.playerID;
			req.petCD = int.Parse (t_pet.KeyIndex);
			req.petseq = pet.seqno;
			req.petNM = pet.petName;
			req.petlvl = pet.petlvl;
			req.playerNM = MyPlayerInfo.playerInfo.PlayerNM;
			req.coopOwnerNM = FriendPlayerInfo.playerInfo.PlayerNM;
			req.playerlvl = MyPlayerInfo.playerInfo.lvl;
			req.score = pet.GetPetPoint ();
		
			CooperationManager.instance.CooprationJoinReq (req);
			SelectClose ();
		} else {
			PopupManager.instance.LackOfMoneyMsg (t_cooperation.JoinPriceType);
		}
	}
	
	/// <summary>
	/// Asks the player to confirm a raid join for the pet from the dictionary of whichever player's
	/// scene is shown. The popup shows the text "15" next to the icon for price type 3.
	/// SelectRaidOK runs on the popup's first button.
	/// </summary>
	void SelectRaidJoinListItem ()
	{
		if (LastClickedControl.GetComponent<Object_Data> ().data == null) {
			return;
		}
		
		PET_INFO pet;
		if (SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE) {
			pet = FriendPlayerInfo.GetPet ((int)LastClickedControl.GetComponent<Object_Data> ().data);
		} else {
			pet = MyPlayerInfo.GetPet ((int)LastClickedControl.GetComponent<Object_Data> ().data);
		}
		
		if (pet == null) {
			return;
		}
		
		T_Pet t_pet = DB.instance.GetT_Pet (pet.petCD);
		PopupManager.instance.ShowPopup (POPUP.TYPE2, StringManager.instance.GetString ("RAID"), StringManager.instance.GetString ("RAID_JOIN_MSG"), 
		                                 StringManager.instance.GetString ("POPUP_OK"), StringManager.instance.GetString ("POPUP_NO"),
		                                 t_pet.Icon, StringManager.instance.GetString ("RAID"), MainUIScript_NGUI.instance.GetPriceTypeIcon (3), "15");
		PopupManager.instance.SelectPopupButton0Event += SelectRaidOK;
	}
	
	/// <summary>
	/// Hands the pet to the raid list controller through SendMessage. The list closes whether or
	/// not that controller is found.
	/// </summary>
	void SelectSoloRaidJoinListItem ()
	{
		if (LastClickedControl.GetComponent<Object_Data> ().data == null) {
			return;
		}
		
		PET_INFO pet;
		if (SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE) {
			pet = FriendPlayerInfo.GetPet ((int)LastClickedControl.GetComponent<Object_Data> ().data);
		} else {
			pet = MyPlayerInfo.GetPet ((int)LastClickedControl.GetComponent<Object_Data> ().data);
		}
		
		if (pet == null) {
			return;
		}
		
		GameObject raidListPanel = GameObject.Find ("RaidList_NGUI Controller");
		if (raidListPanel != null) {
			raidListPanel.SendMessage ("ShowSoloRaidOpenPanel", pet);
		}
		SelectClose ();
	}
	
	/// <summary>
	/// Builds the join request for the raid in the scene owner's raidManageRes. ownerID comes from
	/// that response and ownerNM from the scene owner, while playerNM and playerlvl come from the
	/// local player.
	/// </summary>
	void SelectRaidOK ()
	{
		RAID_MANAGE_RES res;
		PET_INFO pet;
		RAID_MANAGE_REQ req = new RAID_MANAGE_REQ ();
		if (SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE) {
			res = FriendPlayerInfo.raidManageRes;
			pet = FriendPlayerInfo.GetPet ((int)LastClickedControl.GetComponent<Object_Data> ().data);
			req.ownerNM = FriendPlayerInfo.playerInfo.PlayerNM;
		} else {
			res = MyPlayerInfo.raidManageRes;
			pet = MyPlayerInfo.GetPet ((int)LastClickedControl.GetComponent<Object_Data> ().data);
			req.ownerNM = MyPlayerInfo.playerInfo.PlayerNM;
		}
		
		req.action = "join";
		req.ownerID = res.data.playerID;
		req.petseq = pet.seqno;
		req.petlvl = pet.petlvl;
		// petCD is parsed from the pet's string code, so a non-numeric code makes int.Parse throw
		// FormatException.
		req.petCD = int.Parse (pet.petCD);
		req.petNM = pet.petName;
		req.playerNM = MyPlayerInfo.playerInfo.PlayerNM;
		req.playerlvl = MyPlayerInfo.playerInfo.lvl;
		// energy is the pet's maximum hp, not its current pethp.
		req.energy = CharacterManager.GetPetMaxHp (pet);
		
		RaidManager.instance.RaidJoinReq (req);
	}

	/// <summary>
	/// Passes the pet to the magic bag promote controller by SendMessage, then closes the list even
	/// if that controller is not found.
	/// </summary>
	void SelectPetJoinPromote ()
	{
		if (LastClickedControl.GetComponent<Object_Data> ().data == null) {
			return;
		}
		
		PET_INFO pet;
		if (SceneManager.instance.sceneStatus == SCENE_STATUS.FRIEND_SCENE) {
			pet = FriendPlayerInfo.GetPet ((int)LastClickedControl.GetComponent<Object_Data> ().data);
		} else {
			pet = MyPlayerInfo.GetPet ((int)LastClickedControl.GetComponent<Object_Data> ().data);
		}
		
		if (pet == null) {
			return;
		}
		
		GameObject magicBagPromote = GameObject.Find ("MagicBagPromote Controller");
		if (magicBagPromote != null) {
			magicBagPromote.SendMessage ("SetPetInfo", pet);
		}
		SelectClose ();
	}

	/// <summary>
	/// The handlers close the list through this single call to the UI manager.
	/// </summary>
	void SelectClose ()
	{
		UIManagerScript.instance.HidePanel (UI_PANEL.PETLIST_PANEL);
	}
}
