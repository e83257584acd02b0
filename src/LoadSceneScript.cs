/*
 * Drives the loading scene. When asset bundles are in use and the game is not running in the
 * Windows or macOS editor, Start begins loading all bundles and Update waits until they are all
 * loaded; otherwise Start begins loading at once. In both cases the scLateUpdate coroutine loads
 * the data tables, builds the world and its managers, and then changes to the game scene while
 * stepping the progress bar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//--------------------------------------------------------------------------------------------
public class LoadSceneScript : MonoBehaviour
{
//--------------------------------------------------------------------------------------------
//* Field.

	bool	isStartLoad		= false;

//--------------------------------------------------------------------------------------------
//* Unity
	void Start () 
	{
		AndroidManager.Instance.showProgressBar( 0 );
		LoadingManager.instance.SetProgressBarValue(0.1f);
		if(PatchVersion.isLoadAssetBundle && Application.platform != RuntimePlatform.WindowsEditor && PatchVersion.isLoadAssetBundle && Application.platform != RuntimePlatform.OSXEditor)
		{
			AssetBundleManager.instance.LoadAllAssetBundles();
			if(BuildVersion.ISVERSION(BUILD_KEY.ALALYTICS))
				TSDebug.CheckDumpCopy();
		}
		else
		{
			StartCoroutine("scLateUpdate");
		}
		
	}
	//--------------------------------------
	void Update()
	{
		// isStartLoad makes sure the coroutine is started from here only once, on the first frame
		// after all bundles are loaded.
		if(!isStartLoad && AssetBundleManager.isAllLoadAssetbundles())
		{
			StartCoroutine("scLateUpdate");
			isStartLoad = true;
		}
	}
	//--------------------------------------
	void LateUpdate () 
	{
		
	}
	//--------------------------------------
	IEnumerator scLateUpdate()
	{
		LoadingManager.instance.SetProgressBarValue(0.1f);
		// The data tables are loaded before LoadWorld because the world and tile setup read world
		// data and prefab names from them. Each yield gives a frame for the progress bar to
		// redraw.
		DB.instance.LoadData();
		yield return null;
		LoadWorld();
		SceneManager.instance.timerManager.CheckMemoryCheck(true);
		LoadingManager.instance.SetProgressBarValue(0.4f);
		yield return null;
		SceneManager.instance.ChangeLevel (SceneManager.instance.GameScene);
		
	}
	//--------------------------------------
	void LoadWorld()
	{
		// One prefab holds every manager component. worldManager is assigned first because the
		// character, timer and villain managers are each given a reference to it.
		GameObject go = GameManager.instance.LoadPrefap("Program/WorldManager");
		SceneManager.instance.worldManager = go.GetComponent<WorldManager>();
		SceneManager.instance.worldManager.LoadWorld(T_WORLD.LANDMARKLEVEL1);
		SceneManager.instance.characterManager = go.GetComponent<CharacterManager>();
		SceneManager.instance.characterManager.worldManager = SceneManager.instance.worldManager;
		SceneManager.instance.timerManager = go.GetComponent<TimerManager>();
		SceneManager.instance.timerManager.worldManager = SceneManager.instance.worldManager;
		SceneManager.instance.timerManager.characterManager = SceneManager.instance.characterManager;
		SceneManager.instance.villainManager = go.GetComponent<VillainManager2>();
		SceneManager.instance.villainManager.worldManager = SceneManager.instance.worldManager;
		SceneManager.instance.villainManager.characterManager = SceneManager.instance.characterManager;
		// The commander effect prefab is loaded here once, with the world.
		GameManager.instance.LoadPrefap("Effect/Commander_EFT_Prefab");

		if(!GameManager.IsEditor())
			Application.targetFrameRate = 60;
	}
}
