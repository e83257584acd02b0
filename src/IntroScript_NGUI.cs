/*
 * Plays a scripted opening on a fixed player's map. Awake loads that map and builds an ordered
 * list of SCENE_DATA steps. Update advances one step at a time after each step's delay, changing
 * dialogue text, portrait, zoom and camera position. Some steps run a delegate that spawns a
 * villain, and the next step moves the camera to it. Finishing the last step or confirming a skip
 * ends in SelectClose, which records that the intro was seen and reloads the player's own scene.
 */
using UnityEngine;

public class IntroScript_NGUI : MonoBehaviour 
{
	const float FADE_TIME = 6.0f;
	
	const int INTRO_PLAYERID = 18;
	const string INTRO_VILLAINKEY = "10031";
	
	#region Variable
	public UIPanel introPanel;
	public GameObject introAlpha;
	public UILabel introText;
	public UISprite petLook;
	
	public UISprite introContent;
	
	public UIPanel dialoguePanel;
	
	bool bSkip = false;
	
	/// <summary>
	/// One intro step. An empty text or image, a cameraSize of 0 or a zero cameraPos means "leave
	/// unchanged"; delayTime is the wait since the previous step began.
	/// </summary>
	struct SCENE_DATA
	{
		public string text;
		public string image;
		public float delayTime;
		public float cameraSize;
		public Vector3 cameraPos;
		public IntroStartDelegate startDel;
		public SCENE_DATA(string _text, string _image, float _delayTime, float _cameraSize, Vector3 _cameraPos, IntroStartDelegate _startDel)
		{
			text = _text;
			image = _image;
			delayTime = _delayTime;
			cameraSize = _cameraSize;
			cameraPos = _cameraPos;
			startDel = _startDel;
		}
	}
	
	public delegate void IntroStartDelegate();
	
	/// <summary>
	/// index is the next step to show; time is when the previous step started.
	/// </summary>
	int index = 0;
	float time;
	System.Collections.Generic.List<SCENE_DATA> arrSceneData = new System.Collections.Generic.List<SCENE_DATA>();
	/// <summary>
	/// Set by CreateVillainPet and consumed once by the next step without a delegate.
	/// </summary>
	private Vector3 VillainPos = Vector3.zero;
	#endregion
	
	#region Default method
	void Awake() 
	{
		ShowIntro();
		ShowSceneData();
	}
	
	void Start() 
	{
		GameManager.ConvertUIResolutionNGUI(introPanel, Variable.GetVector3(0, 0, 2000));
		
		GameManager.instance.PlayBGM("BGM_Opening");
		
		
		float ratioW = (float)800/Screen.width;
		float ratioH = (float)480/Screen.height;
		// Takes the larger of the two ratios: on a 1600x480 screen ratioW is 0.5 and ratioH is 1,
		// so ratio is 1.
		float ratio = (ratioW > ratioH) ? ratioW : ratioH;
		introContent.transform.localScale = new Vector3(ratio, 1);
		introContent.width = Screen.width;
		
		Camera.main.transform.localPosition = SetViewCameraPosition();
		
		MainUIScript_NGUI.instance.viewPort.fullSize = 0.35f;
	}	// End of Start
	
	void Update()
	{
		if(index < arrSceneData.Count && bSkip == false)
		{
			SCENE_DATA data = arrSceneData[index];
			// time starts at 0, so the first step (delay 1) appears once Time.time exceeds 1
			// second.
			if(Time.time - time > data.delayTime)
			{
				// first time
				if(index == 0)
				{
					TweenAlpha.Begin(introAlpha, FADE_TIME, 0);
				}
				// With 14 steps this fires on index 12, so the 3-second fade back in finishes
				// during the last two steps.
				if(index == arrSceneData.Count - 2)
				{
					TweenAlpha.Begin(introAlpha, 3.0f, 1);
				}
				
				// The dialogue box is shown only for steps that have both text and a portrait.
				if(data.text != string.Empty && data.image != string.Empty)
					dialoguePanel.gameObject.SetActive(true);
				else
					dialoguePanel.gameObject.SetActive(false);
				
				if(data.text != string.Empty)
					introText.text = data.text;
				if(data.image != string.Empty)
					WorldUIScript.instance.SetIcon_NGUI(petLook, data.image);
				if(data.cameraSize != 0)
					MainUIScript_NGUI.instance.viewPort.fullSize = data.cameraSize;
				
				if(data.cameraPos != Vector3.zero)
				{
					Camera.main.transform.localPosition = new Vector3(data.cameraPos.x, data.cameraPos.y, Camera.main.transform.localPosition.z);
				}
				
				if(data.startDel != null)
					data.startDel();
				else
				{
					// Steps after a spawn have no delegate and delay 0, so the camera jumps to the
					// new villain on the very next frame.
					if(VillainPos != Vector3.zero)
					{
						Camera.main.transform.position = new Vector3(VillainPos.x, VillainPos.y, Camera.main.transform.position.z);
						VillainPos = Vector3.zero;
					}
				}
				
				time = Time.time;
				index++;
			}
		}
		// Reached once every step has played; SelectClose then sets bSkip, which stops the step
		// logic above.
		if(index == arrSceneData.Count)
		{
  			SelectClose();
		}
	}
	#endregion
	
	#region NetWork
	void SelectSkip()
	{
		// Pauses step playback while the confirm popup is open; OK closes the intro and No resumes
		// it.
		bSkip = true;
		PopupManager.instance.ShowPopup(POPUP.TYPE1, StringManager.instance.GetString("WARNING"), StringManager.instance.GetString("INTRO_STR6"), StringManager.instance.GetString("POPUP_OK"), StringManager.instance.GetString("POPUP_NO"));
		PopupManager.instance.SelectPopupButton0Event += SelectClose;
		PopupManager.instance.SelectPopupButton1Event += SelectNo;
	}
	
	void SelectNo()
	{
		bSkip = false;
		// Restarts the current step's delay from now, so time spent in the popup is not counted.
		time = Time.time;
	}
	
	void SelectClose()
	{
		bSkip = true;
		
		if(PatchVersion.countryType == CountryType.HONGKONG)
		{
			AlraroMunerisHelper.Instance.logevent("PLAYER_SKIP_TUTORIAL");
		}
		
		// Marks the intro as seen and restores the world BGM, then undoes ShowIntro: it clears
		// bChangeMapFriend and reloads the player's own scene behind a loading screen.
		PlayerPrefs.SetInt("intro", 1);
		
		// bgm change
		T_World wInfo = DataEnum.GetData(SceneManager.instance.worldManager.enumWorld);
		GameManager.instance.PlayBGM(wInfo.BGM_Sound);
		
		UIManagerScript.instance.HidePanel(UI_PANEL.INTRO_PANEL);
		
		EventManager.Instance.StartEventList();
		
		MainUIScript_NGUI.instance.viewPort.fullSize = 0.2f;
		MainUIScript_NGUI.instance.ReSetProfileImage();
		
		MainUIScript_NGUI.instance.bChangeMapFriend = false;
		SceneManager.instance.ReloadLevel(SCENE_STATUS.MY_SCENE);
		WorldUIScript.instance.Reset();
		
		LoadingManager.instance.ShowLoading(LOADINGTYPE.VISIT);
	}
	#endregion
	
	#region Etc method
	void ShowIntro()
	{
		// Loads the intro map as a friend visit to a fixed player ID, with that friend's villain
		// state set to HIT_END.
		FriendPlayerInfo.playerID = INTRO_PLAYERID;
		FriendPlayerInfo.villainCreateState = VillainCreateState.HIT_END;
		MainUIScript_NGUI.instance.bChangeMapFriend = true;
		SceneManager.instance.ReloadLevel(SCENE_STATUS.INTRO_SCENE);
		WorldUIScript.instance.Reset();
		Resources.UnloadUnusedAssets();
	}
	
	void ShowSceneData()
	{
		arrSceneData.Add(new SCENE_DATA(string.Empty, string.Empty, 1, 0, Vector3.zero, null));
		arrSceneData.Add(new SCENE_DATA(StringManager.instance.GetString("INTRO_STR1"), "redhood_n_icon_4", 6, 0.35f, SetViewCameraPosition(), null));
		arrSceneData.Add(new SCENE_DATA(StringManager.instance.GetString("INTRO_STR2"), "youngwitch_n_icon_2", 3, 0.35f, SetViewCameraPosition(), null));
		arrSceneData.Add(new SCENE_DATA(StringManager.instance.GetString("INTRO_STR3"), "youngwitch_n_icon_4", 3, 0.35f, SetViewCameraPosition(), null));
		arrSceneData.Add(new SCENE_DATA(string.Empty, string.Empty, 3, 0, Vector3.zero, CreateVillainPet));
		arrSceneData.Add(new SCENE_DATA(string.Empty, string.Empty, 0, 0.15f, Vector3.zero, null));
		arrSceneData.Add(new SCENE_DATA(StringManager.instance.GetString("INTRO_STR4"), "redhood_n_icon_3", 2, 0.15f, Vector3.zero, null));
		arrSceneData.Add(new SCENE_DATA(string.Empty, string.Empty, 2, 0.15f, Vector3.zero, CreateVillainPet));
		arrSceneData.Add(new SCENE_DATA(string.Empty, string.Empty, 0, 0.15f, Vector3.zero, null));
		arrSceneData.Add(new SCENE_DATA(string.Empty, string.Empty, 2, 0.15f, Vector3.zero, CreateVillainPet));
		arrSceneData.Add(new SCENE_DATA(string.Empty, string.Empty, 0, 0.15f, Vector3.zero, null));
		arrSceneData.Add(new SCENE_DATA(StringManager.instance.GetString("INTRO_STR5"), "pig3_n_icon_3", 3, 0.35f, SetViewCameraPosition(), null));
		arrSceneData.Add(new SCENE_DATA(string.Empty, string.Empty, 3, 0, Vector3.zero, null));
		arrSceneData.Add(new SCENE_DATA(string.Empty, string.Empty, 5, 0.2f, Vector3.zero, null));
	}
	
	void CreateVillainPet()
	{
		int nCnt = 1;
		for(int i = 0 ; i < nCnt ; i++)
		{
			T_VillainPet tVP = DB.instance.GetT_VillainPet(INTRO_VILLAINKEY);
			VILLAIN_INFO info = new VILLAIN_INFO(tVP);
			
			// Registers the villain with the player, spawns it in the scene and records its
			// model's local position for the camera jump.
			MyPlayerInfo.AddVillain(info, 5);
			Villain v = SceneManager.instance.villainManager.CreateVillain(info.seqno, false);
			v.ChangeIcon(CharacterIconStatus.VILLAIN);
			
			v.ShowCreateEffect();
			
			VillainPos = v.petModel.transform.localPosition;
			
			GameManager.instance.PlayEffectSound("SE_Battle_Kill");
		}
	}
	
	Vector3 SetViewCameraPosition()
	{
		float xPos = 0;
		float yPos = 0;
		float size = 0;
		
		size = GameObject.Find("2D Camera").camera.orthographicSize;
		// Division with a float size: an orthographic size of 5 gives a y of 112.
		yPos  = (560/size);
		return Variable.GetVector3(xPos, yPos, 0);
	}
	#endregion
}
