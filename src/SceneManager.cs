/*
 * Keeps one persistent scene controller that loads levels, clears and refills the world on
 * ReloadLevel, and reports whether a friend-style scene is shown. ChangeLevel and Update work as a
 * pair: ChangeLevel records the level and clears IsLevelInit. The next Update that sees the flag
 * cleared starts the character and world managers if the level is GameScene, then sets the flag
 * back. The sceneStatus set by ReloadLevel is what IsFriendScene reads.
 */
using UnityEngine;

public class SceneManager : MonoBehaviour {

	private static SceneManager s_instance;	
	public static SceneManager instance {
		
		get	{
			// The instance is found once with FindObjectOfType and cached; a null result is not
			// cached, so the search repeats on later calls.
			if (null == s_instance) {
				
				s_instance = FindObjectOfType (typeof(SceneManager)) as SceneManager;
				
				if (null == s_instance && BuildVersion.ISVERSION (BuildVersion.VERSION.DevelopmentVersion)) {
					
					Debug.Log ("Fail to get Manager Instance");
				}
			}
			
			return s_instance;
		}
	}

	private string CurrentLevel;
	
	public string GameScene;
	
	public SCENE_STATUS				sceneStatus;
	
	public WorldManager				worldManager;
	public CharacterManager			characterManager;
	public TimerManager				timerManager;
	public VillainManager2			villainManager;
	
	
	/// <summary>
	/// Starts true so Update does nothing until the first ChangeLevel.
	/// </summary>
	private bool IsLevelInit = true;
	
	
	void OnApplicationQuit()
	{
		s_instance = null;
	}
	
	void Awake()
	{
		// 유니티 버그 인가 게임 진행중 OnApplicationQuit()의 DontDestroyOnLoad(this) 호출후 Scene 객체가 다이제스트 되고 다시 생성되는 경우가있음
		DontDestroyOnLoad(this);
	}

	public void ChangeLevel(string level)
	{
		// Asking for the level already current does nothing, so the start logic in Update does not
		// run again.
		if(level != CurrentLevel) { 
			CurrentLevel = level;
			Application.LoadLevel(level);
			IsLevelInit = false;
		}
	}
	
	public void ReloadLevel(SCENE_STATUS status)
	{
		GameManager.instance.ResetGameObject();
		
		//unitmanager 해제
		characterManager.ClearManager();
		worldManager.ClearManager();

		villainManager.DeleteVillainAll();
		
		WorldUIScript.instance.RemoveWorldIconAll();
		
		sceneStatus = status;
		switch(status)
		{
			case SCENE_STATUS.NO_LOGIN:
			case SCENE_STATUS.MY_SCENE:
				LocalDB.instance.Load_PlayerInfo();
				break;
			case SCENE_STATUS.INTRO_SCENE :
			case SCENE_STATUS.FRIEND_SCENE :
				NetworkManager.instance.StartFriendGetAllInfo();
				break;
		}
		T_World world = DataEnum.GetData (worldManager.enumWorld);
		// GameObject.Find returns null when no active object has this name, so the scene must
		// contain "View UI (2D)" or this line throws.
		GameObject.Find( "View UI (2D)" ).transform.position = Variable.GetVector3( world.CameraStartXPos, 0, DataEnum.GetFloat( T_GAMEFLOATDATA.CAMERA_Z ));
		
		
		// 카메라 위치 변경
		worldManager.SetViewCameraPosition();
		Resources.UnloadUnusedAssets();
	}

	public string GetCurrentLevel()
	{
		return CurrentLevel;
	}

	// Update is called once per frame
	void Update () 
	{
		//레벨 로딩이 완료되면..
		if(!IsLevelInit) {
			if(CurrentLevel == GameScene) {
				characterManager.StartGameScene ();
				worldManager.StartGameScene();
				
				if (PatchVersion.countryType == CountryType.HONGKONG)
				{
					AlraroMunerisHelper.Instance.bannerHide();
					AlraroMunerisHelper.Instance.bannerRemove();
				}
			}
			
			IsLevelInit = true;
		}
	}
	
	public bool IsFriendScene ()
	{
		bool result = false;
		
		if(sceneStatus == SCENE_STATUS.FRIEND_SCENE || sceneStatus == SCENE_STATUS.INTRO_SCENE) 
		{
			result = true; 
		}
		
		return result;
	}
}
