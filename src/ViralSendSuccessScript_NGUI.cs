/*
 * Shows a one-button success popup: Start scales the panel, copies the message text and pet icon
 * name from ViralManager.instance, and fills the OK and title labels with localized strings found
 * by child path. SelectOK and SelectClose both destroy the panel's GameObject.
 */
using UnityEngine;

using Newtonsoft.Json;
using System.Text;

using JsonExSerializer;


public class ViralSendSuccessScript_NGUI : MonoBehaviour
{
	public UIPanel mainPanel;
	public UISprite petLookIcon;
	public UILabel content;

	// Use this for initialization
	void Start()
	{
		GameManager.ConvertUIResolutionNGUI(mainPanel, Variable.GetVector3(0, 0, 8000));

		content.text = ViralManager.instance.text;

		Transform target = mainPanel.transform.FindChild("TweenPanel");

		UILabel btn_ok = target.FindChild("Contents").FindChild("Button (OK)").FindChild("Label").GetComponent<UILabel>();
		UILabel title_label = target.FindChild("Title").FindChild("Label").GetComponent<UILabel>();

		btn_ok.text = StringManager.instance.GetString("POPUP_CONFIRM");
		
		title_label.text = StringManager.instance.GetString("VIRALSEND_STR1");


		WorldUIScript.instance.SetIcon_NGUI(petLookIcon, ViralManager.instance.petIconName);
	}

	void SelectOK()
	{
		SelectClose();
	}

	void SelectClose()
	{
		Destroy(mainPanel.gameObject);
		mainPanel = null;
	}

}
