/*
 * Shows a one-time reward offer panel. Start fills in its texts, shows one reward slot with the
 * price-type-2 icon and the amount "10", hides the other four slots and sets
 * LevelupScript_NGUI.bEventViral. Choosing the offer credits the reward, opens an event URL and
 * destroys the panel.
 */
using System;
using UnityEngine;

public class LevelupViralScript_NGUI : MonoBehaviour
{
	public UIPanel mainPanel;

	public UILabel title;

	private bool bSelect;

	/// <summary>
	/// Start indexes slots 0 through 4, so the inspector array needs at least five entries.
	/// </summary>
	public GameObject[] RewardSlot = new GameObject[5];

	private void Start()
	{
		GameManager.ConvertUIResolutionNGUI(this.mainPanel, Variable.GetVector3(0f, 0f, 10000f));
		this.ShowMainText();
		this.RewardSlot[0].gameObject.SetActive(true);
		UISprite itemSlot = this.RewardSlot[0].transform.FindChild("Sprite (Item Icon)").GetComponent<UISprite>();
		WorldUIScript.instance.SetIcon_NGUI(itemSlot, MainUIScript_NGUI.instance.GetPriceTypeIcon(2));
		UILabel label = this.RewardSlot[0].transform.FindChild("Label").GetComponent<UILabel>();
		label.text = "10";
		for (int i = 1; i < 5; i++)
		{
			this.RewardSlot[i].gameObject.SetActive(false);
		}
		LevelupScript_NGUI.bEventViral = true;
	}

	private void ShowMainText()
	{
		Transform contents = this.mainPanel.transform.FindChild("MainPanel").FindChild("Contents");
		UILabel okLabel = contents.FindChild("Button (OK)").FindChild("Label").GetComponent<UILabel>();
		UILabel cancelLabel = contents.FindChild("Button (Cancel)").FindChild("Label").GetComponent<UILabel>();
		UILabel descLabel = contents.FindChild("Label (Desc)").GetComponent<UILabel>();
		UILabel rewardLabel = contents.FindChild("Label (Reward)").GetComponent<UILabel>();
		this.title.text = StringManager.instance.GetString("LEVELUP_VIRAL_EVENT");
		okLabel.text = StringManager.instance.GetString("GUESTBOOK_VISIT");
		cancelLabel.text = StringManager.instance.GetString("COMMON_CANCEL");
		descLabel.text = StringManager.instance.GetString("LEVELUPVIRAL_STR1");
		rewardLabel.text = StringManager.instance.GetString("LEVELUPVIRAL_STR2");
	}

	private void SelectViral()
	{
		// bSelect stops a repeat press from crediting the 10 again before the panel is gone; that
		// amount matches the label set in Start.
		if (!this.bSelect)
		{
			this.bSelect = true;
			MyPlayerInfo.UpdateMoney(2, 10, 23);
			Application.OpenURL(AssetBundleManager.Get9LevelEventURL(PatchVersion.marketType));
			this.SelectClose();
		}
	}

	private void SelectClose()
	{
		UnityEngine.Object.Destroy(this.mainPanel.gameObject);
		this.mainPanel = null;
	}
}
