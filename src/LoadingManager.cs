/*
 * Shows and hides the loading screens and keeps the first-load progress bar in step with a stored
 * progress value. ShowLoading builds a panel for the requested type and only one panel exists at a
 * time; HideLoading destroys it and frees unused assets. SetProgressBarValue stores progress and,
 * when first loading completes, hides the bar and sends the version text out; Update copies the
 * stored value into the slider while the WWW download state is active.
 */
using UnityEngine;
using System;



public class LoadingManager : UnityEngine.MonoBehaviour
{
    private static LoadingManager s_instance;
	/// <summary>
	/// Lazy singleton lookup that caches the scene instance and logs only in DEV_CLIENT builds when
	/// none exists.
	/// </summary>
	public static LoadingManager instance {
		get {
			if(s_instance == null) {
				s_instance = FindObjectOfType(typeof(LoadingManager)) as LoadingManager;
				if (s_instance == null && BuildVersion.ISVERSION( BuildVersion.SERVICE_MODE.DEV_CLIENT ) )
					Debug.Log("Fail to get LoadingManager Instance");
			}
			return s_instance;
		}
	}
    
    /// <summary>
    /// The active loading panel, or null when none is shown; isLoading and ShowLoading both test
    /// it.
    /// </summary>
    GameObject loading;
    UISlider progressBar;
    GameObject start;
    GameObject bgm;

    // 로딩타입
    LOADINGTYPE type;
    LOADING state;
    /// <summary>
    /// Last progress reported through SetProgressBarValue, applied to the slider when the panel is
    /// built and during downloads.
    /// </summary>
    float fProgressBarValue;

    // Use this for initialization
    void Start ()
    {	
        // The first loading screen is shown as soon as this object starts.
        instance.ShowLoading( LOADINGTYPE.FIRST );
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Only the FIRST type needs per-frame work, and only while a panel exists.
        if( loading != null )
        {
            switch( type )
            {
                case LOADINGTYPE.FIRST:     UpdateShowFirst();      break;
            }
        }
	}

    
    public bool isLoading()
    {
        return loading != null;
    }

    private void UpdateShowFirst()
    {
        switch( state )
        {
            case LOADING.WWW_DOWNLOAD:

                // Www에 로딩상태에 따라 프로그래스바 동기화 시킨다
                progressBar.value = fProgressBarValue;
                break;
        }
    }

    public LOADING GetLoadingState()
    {
        return state;
    }
    
    public LOADINGTYPE GetLoadingType()
    {
        return type;
    }

	public void ShowLoading(LOADINGTYPE _type)
    {
		// A request made while a panel is already shown is ignored, keeping the existing type and
		// state.
		if( loading != null )
	    {
	        return;
	    }
	    
		type = _type;
		state = LOADING.NONE;
		
		switch( type )
	    {
	        case LOADINGTYPE.FIRST:
				loading = Instantiate( Resources.Load("Patch/LoadingPanel_NGUI" )) as GameObject;

				UIPanel mainPanel = loading.transform.FindChild("MainPanel").GetComponent<UIPanel>();
				UIPanel progressPanel = mainPanel.transform.FindChild("Panel (Progress Bar)").GetComponent<UIPanel>();

				progressBar = progressPanel.transform.FindChild("Progress Bar").GetComponent<UISlider>();
				// A panel built after progress was already reported starts at that stored value.
				progressBar.value = fProgressBarValue;

				start = mainPanel.transform.FindChild("Button (Start)").gameObject;
				bgm = mainPanel.transform.FindChild("Button (BGM)").gameObject;

				GameObject patchControl = GameObject.Find("PatchControl");
				if(patchControl != null)
				{
					// Closes the patch control, if one is in the scene, once the loading panel is
					// up.
					patchControl.SendMessage("SelectClose");
				}
	            break;

	        case LOADINGTYPE.VISIT:
				loading = GameManager.instance.LoadPrefap("GUI/LoadVisitPanel_NGUI");

				// Android show loading
				AndroidManager.Instance.showProgressBar(1);
				
				UILabel tip = loading.transform.FindChild("Label (Tip)").GetComponent<UILabel>();
				
				// Random.Range with integers excludes the upper bound, so the key runs from 0 to
				// Count − 1 and is looked up as a string.
				int randomTipKey = UnityEngine.Random.Range(0, DB.instance.T_TipDictionary.Count);
				T_Tip tipData = DB.instance.GetT_Tip(randomTipKey.ToString());
				
				tip.text = TipManager.instance.GetContents(tipData.KeyIndex);
	            break;

	        // WAITING records the type and state but builds no panel, so isLoading stays false.
	        case LOADINGTYPE.WAITING:
	            break;
	    }
	}

    public void SetProgressBarValue( float v )
    {
        // Progress reported before a FIRST panel has built its bar is discarded, not stored.
        if (progressBar == null)
        {
            return;
        }
        fProgressBarValue = v;

        // Completion is any value of 1 or more while first loading: login is flagged, the bar is
        // hidden and the version label is sent.
        if(v >= 1 && type == LOADINGTYPE.FIRST)
        {
            NetworkManager.instance.bLoginFirstConnect = true;
            progressBar.gameObject.SetActive(false);
            
			// Android hide loading
			AndroidManager.Instance.hideProgressBar();
			
            GameObject loadingControl = GameObject.Find("LoadingControl");
            if(loadingControl != null)
            {
                // Example: the shown version plus the country name, then a suffix only for the
                // test or bulker server.
                string patchString = "Ver." + AssetBundleManager.GetShowVersion() + AssetBundleManager.GetCountryName(PatchVersion.countryType);
            
                if( WWWManager.currentServer == CURRENT_SERVER.TEST_SERVER )
                {
                    patchString += ".TEST_SERVER";
                }
                else if (WWWManager.currentServer == CURRENT_SERVER.BULKER_SERVER)
                {
                    patchString += ".bulker_lodingfirst";
                }    
            
                loadingControl.SendMessage("SetVersionText", patchString);
            }

            if (BuildVersion.ISVERSION(BuildVersion.SERVICE_MODE.DEV_CLIENT))
            {
                AndroidManager.Instance.showShortToast("Loading Time = " + Time.time);
                Debug.Log("Loading Time = " + Time.time);
            }
        }
    }

    public void FadeIn()
    {
        // Fading in currently means removing the loading panel outright.
        HideLoading();
    }

	public void HideLoading()
	{
		if( loading != null )
        {
			// Android hide loading
			AndroidManager.Instance.hideProgressBar();
			
		    DestroyObject( loading );
            loading = null;
            
            // Unloading unused assets right after destroying the panel lets its textures be freed.
            Resources.UnloadUnusedAssets();
		}
	}
}
