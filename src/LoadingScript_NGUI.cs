/*
 * Sets up the title screen. Start picks the title art by country, sets the music toggle from the
 * saved setting and builds the version label. SetVersionText later replaces that label, and one
 * second after that SelectStart hides the controls, fades in, and either opens the intro or starts
 * the event list.
 */
using System;
using UnityEngine;

public class LoadingScript_NGUI : MonoBehaviour
{
	public UIPanel loadingPanel;

	public GameObject bgmGO;

	public UISlicedSprite bgm;

	public GameObject start;

	public UILabel version;

	public UITexture titleTexture;

	private void Start()
	{
		GameManager.ConvertUIResolutionNGUI(this.loadingPanel, Variable.GetVector3(0f, 0f, 1500f));
		// Setup runs only when both the music sprite and the version label are assigned. The
		// version reads "Ver." plus the shown version and country name, with a test server build
		// also getting ".TEST_SERVER" at the end.
		if (this.bgm != null && this.version != null)
		{
			if (PatchVersion.countryType == CountryType.HONGKONG)
			{
				this.titleTexture.mainTexture = GameManager.instance.ResourcesLoadTexture("Texture/TitleHK");
			}
			else
			{
				this.titleTexture.mainTexture = GameManager.instance.ResourcesLoadTexture("Texture/Title");
			}
			int music = PlayerPrefs.GetInt(SAVEKEY.MUSIC);
			if (music == 0)
			{
				this.bgm.spriteName = "BGM_off";
			}
			else
			{
				this.bgm.spriteName = "BGM_on";
			}
			this.version.text = "Ver." + AssetBundleManager.GetShowVersion() + AssetBundleManager.GetCountryName(PatchVersion.countryType);
			if (WWWManager.currentServer == CURRENT_SERVER.TEST_SERVER)
			{
				this.version.text += ".TEST_SERVER";
			}
			else if (WWWManager.currentServer == CURRENT_SERVER.BULKER_SERVER)
			{
				this.version.text += ".bulker";
			}
		}
		if (this.start != null && this.start.activeSelf)
		{
			this.start.SetActive(false);
		}
	}

	private void SetVersionText(string str)
	{
		this.version.text = str;
		// Invoke finds SelectStart by its name as a string, so renaming that method stops the
		// delayed start.
		base.Invoke("SelectStart", 1f);
	}

	private void SelectBGM()
	{
		// The sprite name holds the toggle state: "BGM_on" turns music off and saves 0, and any
		// other name turns it on and saves 1.
		if (this.bgm.spriteName.Equals("BGM_on"))
		{
			PlayerPrefs.SetInt(SAVEKEY.MUSIC, 0);
			GameManager.instance.music = 0;
			GameManager.instance.StopBGM();
			this.bgm.spriteName = "BGM_off";
		}
		else
		{
			PlayerPrefs.SetInt(SAVEKEY.MUSIC, 1);
			GameManager.instance.music = 1;
			GameManager.instance.ResumeBGM();
			this.bgm.spriteName = "BGM_on";
		}
	}

	private void SelectStart()
	{
		this.bgmGO.SetActive(false);
		this.version.gameObject.SetActive(false);
		this.start.SetActive(false);
		LoadingManager.instance.FadeIn();
		AndroidManager.Instance.hideProgressBar();
		// The intro shows only when no "intro" key is saved and the player is ready for it.
		// Otherwise the key is written, so later starts go straight to the event list.
		if (!PlayerPrefs.HasKey("intro") && MyPlayerInfo.IsIntroReady())
		{
			UIManagerScript.instance.ShowPanel(UI_PANEL.INTRO_PANEL);
		}
		else
		{
			if (!PlayerPrefs.HasKey("intro"))
			{
				PlayerPrefs.SetInt("intro", 1);
			}
			EventManager.Instance.StartEventList();
		}
	}
}
