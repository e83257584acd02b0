/*
 * Loads comma-separated text tables from Resources/Documents into a component that persists across
 * scene loads. A lazily filled static property finds the component in the scene, and Awake reads
 * the CostumeSets table at startup.
 */
using UnityEngine;
using System.IO;

public class XmlDatabase : MonoBehaviour
{
	private static XmlDatabase s_instance;
	public static XmlDatabase instance
	{
		get
		{
			if( null == s_instance )
			{
				s_instance = FindObjectOfType( typeof(XmlDatabase) ) as XmlDatabase;
				if (null == s_instance && BuildVersion.ISVERSION(256))
				{
					Debug.Log( "Fail to get Manager Instance" );
				}
			}

			return s_instance;
		}
	}

	void OnApplicationQuit()
	{
		// Clears the cache so a later lookup searches the scene again.
		s_instance = null;
	}

	void Awake()
	{
		DontDestroyOnLoad( this );
		
		LoadTxt( "CostumeSets" );
	}

	/////////////////////////////////
	// TEXT

	public void LoadTxt( string file )
	{
		TextAsset ta = Resources.Load( "Documents/" + file ) as TextAsset;
		StringReader sr = new StringReader( ta.ToString() );
		
		//첫 라인의 뎅터는 버리고 두번째 라인부터 읽음
		string lineString = sr.ReadLine();

		lineString = sr.ReadLine();

		while( lineString != null )
		{
			// Tokenize
			string[] tempString = lineString.Split( new char[]{ ',' } );
			
			lineString = sr.ReadLine();
		}
	}
}
