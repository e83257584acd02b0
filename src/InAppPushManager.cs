using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// While the game is in the background the device's notifier reads the push file: one line per
/// growing building of one's own farm, "finish unix time,object key". It is written when the
/// game loses focus (only with notifications on) and removed when it comes back.
/// </summary>
public class InAppPushManager : MonoBehaviour
{
	private static InAppPushManager s_instance;
	public static InAppPushManager instance
	{
		get
		{
			if( null == s_instance )
			{
				s_instance = FindObjectOfType( typeof( InAppPushManager ) ) as InAppPushManager;

				if( null == s_instance && BuildVersion.ISVERSION( 256 ) )
				{
					Debug.Log( "Fail to get InAppPushManager Instance" );
				}
			}
			return s_instance;
		}
	}

	// Chosen file name, in the app's own data folder.
	public static string GetPushFilePath()
	{
		return AssetBundleManager.GetDirectoryOutSystem() + "InAppPush.txt";
	}

	public void PushFileCreate()
	{
		PushFileDelete();

		if( GameManager.instance == null || GameManager.instance.notification == 0 )
			return;
		if( SceneManager.instance == null || SceneManager.instance.worldManager == null || SceneManager.instance.IsFriendScene() )
			return;

		WorldManager world = SceneManager.instance.worldManager;
		int now = TSUtil.NowUnixTime();
		List<string> lines = new List<string>();
		foreach( KeyValuePair<int, TileObject> pair in world.tileObjectDictionary )
		{
			if( pair.Value.IsGrowing() == false )
				continue;

			int remainTime = world.GetProductionRemainingTime_UI( pair.Key );
			if( remainTime > 0 )
			{
				lines.Add( ( now + remainTime ) + "," + pair.Value.objectData.KeyIndex );
			}
		}

		if( lines.Count > 0 )
		{
			File.WriteAllLines( GetPushFilePath(), lines.ToArray() );
		}
	}

	public void PushFileDelete()
	{
		if( File.Exists( GetPushFilePath() ) )
		{
			File.Delete( GetPushFilePath() );
		}
	}
}
