/*
 * Shows the event notice for the entry at EventManager's current cursor. Start reads that entry's
 * type and name, then deserializes its JSON as a buff, timed or plain notice and shows the
 * content. When rewards exist, it shows the first reward's icon and count and moves the content
 * up. A second switch on the same type then grants the event: buffs add a skill, and the other
 * types add every reward entry. Closing hides the matching panel and advances the event state.
 */
using UnityEngine;

public class EventNoticeScript: MonoBehaviour
{
	public UIPanel mainPanel;

	public UILabel 	title;
	public UILabel	contents;
	public GameObject rewardType;

	/// <summary>
	/// Start fills only the field that matches eEventType; the other two stay null.
	/// </summary>
	private 	JSON_NOTICE eventJson;
	private		JSON_BUFF	eventBuff;
	private		JSON_TIME   eventTime;
	private 	EVENTTYPE	eEventType;

	void Start()
	{
		GameManager.ConvertUIResolutionNGUI(mainPanel, Variable.GetVector3(0f, 0f, 1800f));

		eEventType = (EVENTTYPE)EventManager.Instance.res.EVENT_BASE_INFO[EventManager.Instance.iEventCurrentCursor].eventType;

		// Hidden by default and shown only when the parsed reward list is not null.
		rewardType.SetActive(false);

		title.text = EventManager.Instance.res.EVENT_BASE_INFO[EventManager.Instance.iEventCurrentCursor].eventNM;
		UILabel selectLabel = mainPanel.transform.FindChild("TweenPanel").FindChild("Contents").FindChild("Button (OK)").FindChild("Label").GetComponent<UILabel>();
		selectLabel.text = StringManager.instance.GetString("POPUP_CONFIRM");

		switch(eEventType)
		{
		case EVENTTYPE.ET_BUFF:
			JsonExSerializer.Serializer buffSerializer = new JsonExSerializer.Serializer(typeof(JSON_BUFF));
			eventBuff = (JSON_BUFF) buffSerializer.Deserialize(EventManager.Instance.res.EVENT_BASE_INFO[EventManager.Instance.iEventCurrentCursor].eventJson);
			contents.text = eventBuff.content;
			break;
		case EVENTTYPE.ET_TIME:
			JsonExSerializer.Serializer timeSerializer = new JsonExSerializer.Serializer(typeof(JSON_TIME));
			eventTime = (JSON_TIME) timeSerializer.Deserialize(EventManager.Instance.res.EVENT_BASE_INFO[EventManager.Instance.iEventCurrentCursor].eventJson);
			contents.text = eventTime.content;

			if(eventTime.reward != null)
			{
				rewardType.gameObject.SetActive(true);
				UISprite rewardSprite = rewardType.transform.FindChild("Button").GetComponent<UISprite>();
				UILabel rewardLabel = rewardType.transform.FindChild("Label").GetComponent<UILabel>();
				// The icon always comes from the item table and uses the first entry only, while
				// every entry is granted further down.
				WorldUIScript.instance.SetIcon_NGUI(rewardSprite, DB.instance.GetT_Item(eventTime.reward[0].CD).Icon);
				rewardLabel.text = "x " + StringManager.instance.GetString("EVENTNOTICE_STR", eventTime.reward[0].cnt);
				// Moves the content label up by 34.5 units when the reward row is visible.
				contents.transform.localPosition = Variable.GetVector3(contents.transform.localPosition.x, contents.transform.localPosition.y + 34.5f, contents.transform.localPosition.z);
			}
			break;
		// ET_NOTICE_UPDATE and any type other than buff or time are parsed as JSON_NOTICE.
		default:
			JsonExSerializer.Serializer noticeSerializer = new JsonExSerializer.Serializer(typeof(JSON_NOTICE));
			eventJson = (JSON_NOTICE) noticeSerializer.Deserialize(EventManager.Instance.res.EVENT_BASE_INFO[EventManager.Instance.iEventCurrentCursor].eventJson);	
			contents.text = eventJson.content;

			if(eventJson.reward != null)
			{
				rewardType.gameObject.SetActive(true);
				UISprite rewardSprite = rewardType.transform.FindChild("Button").GetComponent<UISprite>();
				UILabel rewardLabel = rewardType.transform.FindChild("Label").GetComponent<UILabel>();

				WorldUIScript.instance.SetIcon_NGUI(rewardSprite, DB.instance.GetT_Item(eventJson.reward[0].CD).Icon);
				rewardLabel.text = "x " + StringManager.instance.GetString("EVENTNOTICE_STR", eventJson.reward[0].cnt);

				contents.transform.localPosition = Variable.GetVector3(contents.transform.localPosition.x, contents.transform.localPosition.y + 34.5f, contents.transform.localPosition.z);
			}	
			break;
		}

		// Granting happens in Start, so rewards are added when the popup opens, before the player
		// confirms.
		switch(eEventType)
		{
		case EVENTTYPE.ET_BUFF:
			MyPlayerInfo.AddSkill(new SKILL_INFO(){skillCD = eventBuff.skillCD});
			break;
		case EVENTTYPE.ET_TIME:
			if(eventTime.reward != null)
			{
				for(int i = 0; i < eventTime.reward.Length; i++)
					MyPlayerInfo.AddReward(eventTime.reward[i].CD_type, eventTime.reward[i].CD, eventTime.reward[i].cnt);
			}
			break;
		default:
			if(eventJson.reward != null)
			{
				for(int i = 0; i < eventJson.reward.Length; i++)
					MyPlayerInfo.AddReward(eventJson.reward[i].CD_type, eventJson.reward[i].CD, eventJson.reward[i].cnt);
			}
			break;
		}
	}

	void SelectClose()
	{
		// An update notice has its own panel id, so the id passed to HidePanel must match the
		// panel that was opened.
		UIManagerScript.instance.HidePanel(eEventType == EVENTTYPE.ET_NOTICE_UPDATE ? UI_PANEL.UPDATE_NOTICE_PANEL : UI_PANEL.NOTICE_PANEL);
		EventManager.Instance.eEventState = EVENTSTATE.NEXT_STATE;
	}

}
