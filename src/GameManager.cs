using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lives across every scene. Loads assets (the Documents bundle first, Resources otherwise),
/// keeps a pool of world models, plays music and effect sounds as the options allow, briefly
/// blocks repeated menu taps, holds the language and the screen ratios, and feeds the pointer
/// to InputManager every frame.
/// </summary>
public class GameManager : MonoBehaviour
{
	private static GameManager s_instance;
	public static GameManager instance
	{
		get
		{
			if( null == s_instance )
			{
				s_instance = FindObjectOfType( typeof( GameManager ) ) as GameManager;

				if( null == s_instance && BuildVersion.ISVERSION( 256 ) )
				{
					Debug.Log( "Fail to get GameManager Instance" );
				}
			}
			return s_instance;
		}
	}

	// Chosen values: the layout the panels were made for, and how long a blocked tap stays blocked.
	public const int TargetResolutionX = 1280;
	public const int TargetResolutionY = 720;
	private const float BLOCK_INPUT_TIME = 1.0f;

	// Screen pixels per layout pixel; 1 until CheckResolutionRatio runs.
	public static float XConvertRatio = 1.0f;
	public static float YConvertRatio = 1.0f;

	public static LANGUAGE currentLanguage = LANGUAGE.NONE;
	public static LANGUAGE tempLanguage = LANGUAGE.NONE;

	// Options: 1 on, 0 off, read from PlayerPrefs like the option panel shows them.
	public int music;
	public int sound;
	public int notification;
	public int tooltip;

	private AudioSource bgmSource;
	private AudioSource effectSource;
	private string bgmName = string.Empty;

	private float blockInputEndTime = -1.0f;

	// Pooled models by prefab path: those handed out and those put back for reuse.
	private List<GameObjectBuf> usedObjects = new List<GameObjectBuf>();
	private Dictionary<string, List<GameObjectBuf>> freeObjects = new Dictionary<string, List<GameObjectBuf>>();

	void Awake()
	{
		DontDestroyOnLoad( this );

		music = PlayerPrefs.GetInt( SAVEKEY.MUSIC );
		sound = PlayerPrefs.GetInt( SAVEKEY.SOUND );
		notification = PlayerPrefs.GetInt( SAVEKEY.NOTIFICATION );
		tooltip = PlayerPrefs.GetInt( SAVEKEY.TOOLTIP );
		// 0 (no saved choice) is LANGUAGE.NONE, so strings fall back to tempLanguage.
		currentLanguage = (LANGUAGE)PlayerPrefs.GetInt( SAVEKEY.LANGUAGE_TYPE );

		bgmSource = gameObject.AddComponent<AudioSource>();
		bgmSource.loop = true;
		effectSource = gameObject.AddComponent<AudioSource>();
	}

	void OnApplicationQuit()
	{
		s_instance = null;
	}

	void Update()
	{
		// InputManager.Update has already cleared this frame's pointer flags; they stay clear
		// while a full-screen panel is open.
		if( InputManager.instance == null )
			return;
		if( UIManagerScript.instance != null && UIManagerScript.instance.HaveFullScreenPanel() )
			return;
		InputManager.instance.UpdateMouse();
	}

	#region Loading

	/// <summary>
	/// The asset at path: from the asset bundle named by the first path segment when that bundle
	/// is loaded (Documents on the device), else from Resources. Null when neither holds it.
	/// </summary>
	public Object LoadAsset( string path )
	{
		Object obj = null;
		if( AssetBundleManager.assetBundles.ContainsKey( path.Split( '/' )[0] ) )
		{
			obj = AssetBundleManager.GetAssetBundle( path );
		}
		if( obj == null )
		{
			obj = Resources.Load( path );
		}
		return obj;
	}

	public Object ResourcesLoad( string path )
	{
		return Resources.Load( path );
	}

	public Texture ResourcesLoadTexture( string path )
	{
		return Resources.Load( path ) as Texture;
	}

	public GameObject LoadPrefap( string path )
	{
		return LoadPrefap( LoadPrefabAsset( path ) );
	}

	public GameObject LoadPrefap( string path, Vector3 position, Quaternion rotation )
	{
		return LoadPrefap( LoadPrefabAsset( path ), position, rotation );
	}

	public GameObject LoadPrefap( GameObject prefab )
	{
		if( prefab == null )
			return null;
		return KeepIntoGameScene( Instantiate( prefab ) as GameObject );
	}

	public GameObject LoadPrefap( GameObject prefab, Vector3 position, Quaternion rotation )
	{
		if( prefab == null )
			return null;
		return KeepIntoGameScene( Instantiate( prefab, position, rotation ) as GameObject );
	}

	private GameObject LoadPrefabAsset( string path )
	{
		GameObject prefab = LoadAsset( path ) as GameObject;
		if( prefab == null )
		{
			Debug.LogError( "GameManager : prefab not found : " + path );
		}
		return prefab;
	}

	/// <summary>
	/// What the load scene builds (the world manager, background, tiles, commander) is used in
	/// the game scene, so anything loaded before the game scene is kept through the level change.
	/// </summary>
	private GameObject KeepIntoGameScene( GameObject go )
	{
		SceneManager scene = SceneManager.instance;
		if( go != null && scene != null && scene.GetCurrentLevel() != scene.GameScene )
		{
			DontDestroyOnLoad( go );
		}
		return go;
	}

	/// <summary>
	/// A model for path, reused from the pool when one was put back, else newly loaded. Null when
	/// no prefab has that path.
	/// </summary>
	public GameObjectBuf GetGameObject( string path )
	{
		GameObjectBuf buf = null;
		List<GameObjectBuf> free;
		if( freeObjects.TryGetValue( path, out free ) && free.Count > 0 )
		{
			buf = free[free.Count - 1];
			free.RemoveAt( free.Count - 1 );
			buf.obj.SetActive( true );
		}
		else
		{
			GameObject prefab = LoadAsset( path ) as GameObject;
			if( prefab == null )
			{
				return null;
			}
			buf = new GameObjectBuf( KeepIntoGameScene( Instantiate( prefab ) as GameObject ) );
		}
		usedObjects.Add( buf );
		return buf;
	}

	/// <summary>
	/// Puts a model from GetGameObject back into the pool, hidden and detached from the world.
	/// </summary>
	public void DestroyGameObject( string path, GameObjectBuf buf )
	{
		if( buf == null || !usedObjects.Remove( buf ) )
			return;

		buf.obj.SetActive( false );
		buf.obj.transform.parent = null;
		if( !freeObjects.ContainsKey( path ) )
		{
			freeObjects.Add( path, new List<GameObjectBuf>() );
		}
		freeObjects[path].Add( buf );
	}

	/// <summary>
	/// Destroys every pooled model, in use or not. ReloadLevel calls it first, so the models of the
	/// world being left go with it.
	/// </summary>
	public void ResetGameObject()
	{
		foreach( GameObjectBuf buf in usedObjects )
		{
			Destroy( buf.obj );
		}
		usedObjects.Clear();

		foreach( List<GameObjectBuf> free in freeObjects.Values )
		{
			foreach( GameObjectBuf buf in free )
			{
				Destroy( buf.obj );
			}
		}
		freeObjects.Clear();
	}

	public void SetLayerRecursively( int layer, GameObject obj )
	{
		obj.layer = layer;
		foreach( Transform child in obj.transform )
		{
			SetLayerRecursively( layer, child.gameObject );
		}
	}

	#endregion

	#region Sound

	// Sound clips are read from Resources/Sound/<name> (a chosen folder).
	private AudioClip LoadSound( string name )
	{
		return Resources.Load( "Sound/" + name ) as AudioClip;
	}

	/// <summary>
	/// Remembers name as the current music and plays it, looping, unless music is off.
	/// </summary>
	public void PlayBGM( string name )
	{
		bgmName = name;
		if( music == 0 )
			return;

		AudioClip clip = LoadSound( name );
		if( clip == null )
			return;
		if( bgmSource.clip == clip && bgmSource.isPlaying )
			return;
		bgmSource.clip = clip;
		bgmSource.Play();
	}

	public void StopBGM()
	{
		bgmSource.Stop();
	}

	/// <summary>
	/// Plays the current music again after StopBGM or after music was switched back on.
	/// </summary>
	public void ResumeBGM()
	{
		if( bgmName.Length > 0 )
		{
			PlayBGM( bgmName );
		}
	}

	public void PlayEffectSound( string name )
	{
		if( sound == 0 )
			return;

		AudioClip clip = LoadSound( name );
		if( clip != null )
		{
			effectSource.PlayOneShot( clip );
		}
	}

	#endregion

	#region Input

	/// <summary>
	/// Blocking lasts BLOCK_INPUT_TIME seconds, since no caller unblocks; false ends it at once.
	/// </summary>
	public void SetBlockInput( bool block )
	{
		blockInputEndTime = block ? Time.time + BLOCK_INPUT_TIME : -1.0f;
	}

	public bool IsBlockInput()
	{
		return Time.time < blockInputEndTime;
	}

	#endregion

	#region Platform and resolution

	public static bool IsEditor()
	{
		return Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor;
	}

	public static bool IsPhonePlayer()
	{
		return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
	}

	public static void CheckResolutionRatio()
	{
		if( Screen.width > 0 && Screen.height > 0 )
		{
			XConvertRatio = (float)Screen.width / TargetResolutionX;
			YConvertRatio = (float)Screen.height / TargetResolutionY;
		}
	}

	/// <summary>
	/// Places a full-screen panel at position and stretches it from the layout size to the screen.
	/// </summary>
	public static void ConvertUIResolutionNGUI( UIPanel panel, Vector3 position )
	{
		panel.transform.localPosition = position;
		panel.transform.localScale = Variable.GetVector3( XConvertRatio, YConvertRatio, 1.0f );
	}

	/// <summary>
	/// Panels with clipped scroll lists are scaled evenly by the smaller ratio, so the clip area
	/// keeps its shape and fits on the screen.
	/// </summary>
	public static void ConvertUIResolutionNGUI_ScrollList( UIPanel panel, Vector3 position )
	{
		float ratio = XConvertRatio < YConvertRatio ? XConvertRatio : YConvertRatio;
		panel.transform.localPosition = position;
		panel.transform.localScale = Variable.GetVector3( ratio, ratio, 1.0f );
	}

	public static void ConvertUIResolutionNGUI_ScrollLists( UIPanel panel, Vector3 position )
	{
		ConvertUIResolutionNGUI_ScrollList( panel, position );
	}

	#endregion
}
