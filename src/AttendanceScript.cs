/*
 * Shows the daily attendance popup. On Awake it scales the panel, fills the localized title,
 * description and login-day labels, then reads EventManager.loginreward as a flat array of (type,
 * code, count) triples and fills up to two reward slots with an icon and count. The comment label
 * depends on how many triples exist, and closing the popup moves the event flow to GETLIST_START.
 */
using UnityEngine;

public class AttendanceScript : MonoBehaviour {

	public UIPanel mainPanel;

	public UILabel labelDay;
	public UILabel labelComment;

	public GameObject[] rewardType;

	/// <summary>
	/// Caps how many reward slots are filled, so rewardType needs at least this many entries.
	/// </summary>
	static int REWARD_VIEW_MAX = 2;

	void Awake()
	{
		GameManager.ConvertUIResolutionNGUI(mainPanel, Variable.GetVector3(0f, 0f, 910f));

		labelDay.text = StringManager.instance.GetString("ATTENDANCE_STR1") + StringManager.instance.GetString("ATTENDANCE_STR2", EventManager.Instance.loginday);

		// Only the second slot is hidden up front; the loop turns it back on when a second triple
		// exists.
		rewardType[1].SetActive(false);

		UILabel titleLabel = mainPanel.transform.FindChild("TweenPanel").FindChild("Title").FindChild("Label").GetComponent<UILabel>();
		UILabel descriptLabel1 = mainPanel.transform.FindChild("TweenPanel").FindChild("Contents").FindChild("Label (Desc1)").GetComponent<UILabel>();
		UILabel descriptLabel2 = mainPanel.transform.FindChild("TweenPanel").FindChild("Contents").FindChild("Label (Desc2)").GetComponent<UILabel>();
		UILabel selectLabel = mainPanel.transform.FindChild("TweenPanel").FindChild("Contents").FindChild("Button (OK)").FindChild("Label").GetComponent<UILabel>();

		titleLabel.text = StringManager.instance.GetString("ATTENDANCE_STR9");
		descriptLabel1.text = StringManager.instance.GetString("ATTENDANCE_STR7");
		descriptLabel2.text = StringManager.instance.GetString("ATTENDANCE_STR8");
		selectLabel.text = StringManager.instance.GetString("POPUP_CONFIRM");

		string rewardName = string.Empty;

		// Length / 3 counts whole triples. For example, a length of 9 gives 3 triples: i = 0 and 1
		// fill slots, and i = 2 hits the break.
		for (int i = 0; i < EventManager.Instance.loginreward.Length / 3; i++)
		{
			if(i < REWARD_VIEW_MAX)
				rewardType[i].SetActive(true);
			else break;

			UISprite rewardSprite = rewardType[i].transform.FindChild("Button").GetComponent<UISprite>();
			UILabel rewardLabel = rewardType[i].transform.FindChild("Label").GetComponent<UILabel>();

			rewardLabel.text = "x " + EventManager.Instance.loginreward[i*3 + 2];

			// Type 1 reads the object table, 2 the item table and 3 the pet table. Any other type,
			// or a failed lookup, leaves the slot's sprite as it was and keeps the previous
			// rewardName.
			switch(EventManager.Instance.loginreward[i*3 + 0])
			{
			case 1:
				T_Object obj = DB.instance.GetT_Object(EventManager.Instance.loginreward[i*3 + 1].ToString());
				if(obj != null) 
				{
					WorldUIScript.instance.SetIcon_NGUI(rewardSprite, obj.Icon);
					rewardName = StringManager.instance.GetString(obj.DisplayName);
				}
				break;
			case 2:
				T_Item item = DB.instance.GetT_Item(EventManager.Instance.loginreward[i*3 + 1].ToString());
				if(item != null) 
				{
					WorldUIScript.instance.SetIcon_NGUI(rewardSprite, item.Icon);
					rewardName = StringManager.instance.GetString(item.DisplayName);

				}
				break;
			case 3:
				T_Pet pet = DB.instance.GetT_Pet(EventManager.Instance.loginreward[i*3 + 1].ToString());
				if(pet != null) 
				{
					WorldUIScript.instance.SetIcon_NGUI(rewardSprite, pet.Icon);
					rewardName = StringManager.instance.GetString(pet.DisplayName);
				}
				break;
			}
		}

		// More than 3 entries means at least two triples. rewardName then holds the name from the
		// last slot whose lookup succeeded. For example, with a length of 6 it is usually the
		// second reward's name.
		if (EventManager.Instance.loginreward.Length > 3) 
		{
			labelComment.text = StringManager.instance.GetString("ATTENDANCE_STR3") + EventManager.Instance.loginday 
				+ StringManager.instance.GetString("ATTENDANCE_STR4") + rewardName + StringManager.instance.GetString("ATTENDANCE_STR5");
		}
		else
		{
			labelComment.text = StringManager.instance.GetString("ATTENDANCE_STR6");
		}
			
	}

	/// <summary>
	/// The OK button has the same effect as closing.
	/// </summary>
	void SelectOK()
	{
		SelectClose();
	}

	void SelectClose()
	{
		// Sets the state first, so the event flow moves on whether or not hiding the panel has
		// side effects.
		EventManager.Instance.eEventState = EVENTSTATE.GETLIST_START;

		UIManagerScript.instance.HidePanel(UI_PANEL.ATTENDANCE_PANEL);
	}

}
