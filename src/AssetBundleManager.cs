/*
 * Loads asset bundles from a per-platform local folder into a static cache, builds storage paths
 * and per-market and per-country strings, compares dotted five-part version strings, and handles
 * UCC images by loading them onto materials, caching them on disk, uploading them and asking the
 * server to delete them. The static dictionaries assetBundles and uccTextures and the static
 * redirectURL are shared by every instance. Awake must run before the URL builders, or they get an
 * empty prefix. Bundle loading is a chain of coroutines, one folder after another, and
 * isAllLoadAssetbundles reports when every folder is cached. The coroutine methods need an active
 * instance to run on, and instance finds one in the scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using Newtonsoft.Json;

public class AssetBundleManager : MonoBehaviour
{
	/// <summary>
	/// One entry per bundle to load, in load order. A bundle's file name is the entry plus
	/// ".unity3d", and the length sizes assets and assetsBundleSize.
	/// </summary>
	public static string[] folders = new string[]
	{
		"Documents",
	};
	
	private static AssetBundleManager	s_instance;
	/// <summary>
	/// Lazily finds the component in the scene on first use and caches it. It returns null, and
	/// logs in debug builds, if none exists, and it searches again on the next call.
	/// </summary>
	public static AssetBundleManager	instance
	{
		get {
			if(null == s_instance)
			{
				s_instance	= FindObjectOfType(typeof(AssetBundleManager)) as AssetBundleManager;
				if(null == s_instance)
				{
					if(BuildVersion.ISVERSION(BuildVersion.Log.Debug)) Debug.Log("Fail to get AssetBundleManager Instance");
				}
			}
			
			return s_instance;
		}
	}
	
	/// <summary>
	/// Cache of loaded bundles keyed by folder name. It is static, so every instance shares it, and
	/// its count is what isAllLoadAssetbundles and the load chain compare against folders.
	/// </summary>
	public static Dictionary<string, AssetBundle>	assetBundles = new Dictionary<string, AssetBundle>();
	/// <summary>
	/// Holds the same bundles as assetBundles, by index. Because loads run in folders order, slot i
	/// holds folders[i].
	/// </summary>
	public AssetBundle[] assets = new AssetBundle[folders.Length];
	public int[] assetsBundleSize = new int[folders.Length];

	/// <summary>
	/// Textures built by the ChangeTexture coroutines, keyed by sequence number. A new load for the
	/// same number destroys the old texture before replacing it.
	/// </summary>
	public static Dictionary<int, Texture2D>	uccTextures = new Dictionary<int, Texture2D>();
	
	private void Awake()
	{
		// Chooses the redirect prefix used by GetAppUpgradeURL and Get9LevelEventURL. Countries
		// not listed leave redirectURL empty, and since the field is static, the last instance to
		// wake decides it.
		if(PatchVersion.countryType == CountryType.USA || PatchVersion.countryType == CountryType.HONGKONG)
		{
			redirectURL = "http://us.patch.webuildstory.example/fstryadmin/_redirect.php?store=";
		}
		else if(PatchVersion.countryType == CountryType.THAI)
		{
			redirectURL = "http://th.patch.webuildstory.example/fstryadmin/_redirect.php?store=";
		}
	}
	
	public void LoadAllAssetBundles()
	{
		// Returns at once when any bundle is cached, so calls after the first success do nothing.
		if( assetBundles.Count > 0 )
		{
			return;
		}
		
		// Starts only folders[0]. Each successful LoadAssetBundle starts the next folder itself,
		// so the loop does not need to cover the whole array.
		for (int i = 0; i < 1; ++i)
		{

			StartCoroutine(LoadAssetBundle(folders[i]));
		}
		
		if(BuildVersion.ISVERSION(BuildVersion.Log.Debug)) Debug.Log("ALRARO:ZENLARIX " + assetBundles.Count + " LoadAllAssetBundles() "+Time.frameCount+" "+StackTraceUtility.ExtractStackTrace());
	}
	
	public static bool	isAllLoadAssetbundles()
	{
		// True only when the count of cached bundles matches the count of folders; a failed load
		// keeps this false.
		return (folders.Length == assetBundles.Count);
	}
	
	private IEnumerator LoadAssetBundle(String folder)
	{
		// On platforms where GetDirectoryWWW returns an empty string, the request is just the bare
		// file name, for example "Documents.unity3d".
		WWW www = new WWW(GetDirectoryWWW() + folder+".unity3d");
		if(BuildVersion.ISVERSION(BuildVersion.Log.Debug)) Debug.Log("ALRARO:ZENLARIX " + GetDirectoryWWW() + folder+".unity3d  "+Time.frameCount+" "+StackTraceUtility.ExtractStackTrace());
		
		yield return www;
		
		if (www.isDone && www.error == null)
		{
			assetBundles.Add(folder, www.assetBundle);  //Cacheing
			// The count after Add, minus one, is the index of the folder just loaded. For example,
			// the first success makes the count 1 and fills slot 0.
			assets[assetBundles.Count-1] = (AssetBundle)assetBundles[folder];
			if(BuildVersion.ISVERSION(BuildVersion.Log.Debug)) Debug.Log("ALRARO:ZENLARIX  Load Success assetBundle"+folder);
			
			// Chains the next folder by using the current count as its index, so loads run
			// strictly in sequence. A failure ends the chain and no later folder is tried.
			if(assetBundles.Count < folders.Length)
			{
				StartCoroutine(LoadAssetBundle(folders[assetBundles.Count]));
			}
		}
		else
		{
			if(BuildVersion.ISVERSION(BuildVersion.Log.Debug)) Debug.Log("ALRARO:ZENLARIX " + folder + " www.isDone && www.error == null; "+Time.frameCount+" "+StackTraceUtility.ExtractStackTrace());
			if(BuildVersion.ISVERSION(BuildVersion.Log.Debug)) Debug.Log("ALRARO:ZENLARIX " + www.error);
		}
		
		www.Dispose();
		www = null;
	}
	
	/// <summary>
	/// Takes a name such as "Documents/a/Item", looks up the bundle by the first segment and loads
	/// the asset named by the last segment; middle segments are ignored. A missing bundle key
	/// throws inside the try, is logged in debug builds, and the method returns null.
	/// </summary>
	public static UnityEngine.Object GetAssetBundle(string name)
	{
		string[]	path = name.Split('/');
		
		UnityEngine.Object obj = null;
		try
		{
			obj = ((AssetBundle)assetBundles[path[0]]).Load(path[path.Length-1]);
		}
		catch(Exception e)
		{
			if(BuildVersion.ISVERSION(BuildVersion.Log.Debug)) Debug.Log("ALRARO:ZENLARIX " + Time.frameCount+" assetBundle "+name+" prefab not found"+StackTraceUtility.ExtractStackTrace());
			if(BuildVersion.ISVERSION(BuildVersion.Log.Debug)) Debug.Log("ALRARO:ZENLARIX " + e.Message);
			if(BuildVersion.ISVERSION(BuildVersion.Log.Debug)) Debug.Log("ALRARO:ZENLARIX " + e.StackTrace);
			if(BuildVersion.ISVERSION(BuildVersion.Log.Debug)) Debug.Log("ALRARO:ZENLARIX " + e.HelpLink);
			if(BuildVersion.ISVERSION(BuildVersion.Log.Debug)) Debug.Log("ALRARO:ZENLARIX " + e.ToString());
		}
		
		return obj;
	}
	
	/// <summary>
	/// Returns the MD5 of a file's contents as 32 uppercase hex characters, or null when the file
	/// does not exist. ChangeTexture compares this with the stored UCC checksum using a
	/// case-sensitive string comparison.
	/// </summary>
	public static string GetMD5OfFile(string filepath)
	{
		if(File.Exists(filepath) != true)
		{
			return null;
		}
		
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		FileStream file = new FileStream(filepath, FileMode.Open);
		MD5 md5 = new MD5CryptoServiceProvider();
		byte[]  retVal = md5.ComputeHash(file);
		file.Close();
		
		for (int i = 0; i < retVal.Length; i++)
		{
			sb.Append(retVal[i].ToString("X2"));
		}
		
		return sb.ToString();
	}
	
	/// <summary>
	/// Same hex form as GetMD5OfFile, computed over a byte array instead of a file.
	/// </summary>
	public static string GetMD5OfString(byte[] text)
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		
		MD5 md5 = new MD5CryptoServiceProvider();
		byte[]  retVal = md5.ComputeHash(text);
		
		for (int i = 0; i < retVal.Length; i++)
		{
			sb.Append(retVal[i].ToString("X2"));
		}
		
		return sb.ToString();
	}
	
	public static void FileWriteString(string filePathname, string text)
	{
		// File.Create truncates an existing file. GetBytes does not emit the byte-order mark, so
		// the file holds only the UTF-8 bytes of text.
		using (FileStream fs = File.Create(filePathname))
		{
			byte[] info = new UTF8Encoding(true).GetBytes(text);
			fs.Write(info, 0, info.Length);
			fs.Close();
		}
	}
	
	public static string	GetDirectoryWWW() {
		string directory = string.Empty;
		
		switch(Application.platform) 
		{
		case RuntimePlatform.IPhonePlayer:
			return "file://" + GetDirectorySystem();
		case RuntimePlatform.Android:
			return "file://" + GetDirectorySystem();
		case RuntimePlatform.WindowsEditor:
			return "file://" + GetDirectorySystem();
		case RuntimePlatform.OSXEditor:
			return "file://" + GetDirectorySystem();
		default:
			return directory; 
		}
	}
	
	/// <summary>
	/// Root folder for downloaded data, always ending in "/" when it is not empty. On Android it is
	/// built from the bundle identifier of the current market, and in the editors it is under an
	/// AssetBundles folder next to the project, for example ".../AssetBundles/android/current/".
	/// </summary>
	public static string	GetDirectorySystem() {
		string directory = string.Empty;
		
		switch(Application.platform) 
		{
		case RuntimePlatform.IPhonePlayer:
			return Application.persistentDataPath + "/";
		case RuntimePlatform.Android:
			return "/data/data/" + GetBundleIdentifier(PatchVersion.marketType) + "/files/" ;
		case RuntimePlatform.WindowsEditor:
			return Application.dataPath + "/../AssetBundles/" + GetBuildTargetString(PatchVersion.marketType).ToLower() + GetLowVersionString(PatchVersion.isLowVersion) + "/current/";
		case RuntimePlatform.OSXEditor:
			return Application.dataPath + "/../AssetBundles/" + GetBuildTargetString(PatchVersion.marketType).ToLower() + GetLowVersionString(PatchVersion.isLowVersion) + "/current/";
		default:
			return directory; 
		}
	}
	
	/// <summary>
	/// Directory.CreateDirectory makes missing parent folders and does nothing for folders that
	/// already exist, so this can run every start. The editor paths are relative to the process
	/// working directory, not to Application.dataPath.
	/// </summary>
	public static void CreateDataFolder() 
	{
		switch(Application.platform) 
		{
		case RuntimePlatform.IPhonePlayer:
			Directory.CreateDirectory(GetDirectorySystem() + "cache");
			break;
		case RuntimePlatform.Android:
			// GetLowVersionString returns an empty string, so this creates the files folder
			// itself.
			Directory.CreateDirectory(GetDirectorySystem() + GetLowVersionString(PatchVersion.isLowVersion));
			Directory.CreateDirectory(GetDirectorySystem() + "cache");
			break;
		case RuntimePlatform.WindowsEditor:
			Directory.CreateDirectory("AssetBundles");
			Directory.CreateDirectory("AssetBundles/"+GetBuildTargetString(PatchVersion.marketType).ToLower());
			Directory.CreateDirectory("AssetBundles/"+GetBuildTargetString(PatchVersion.marketType).ToLower()+"/current/");
			Directory.CreateDirectory("AssetBundles/"+GetBuildTargetString(PatchVersion.marketType).ToLower()+"/current/cache/");
			// With an empty low-version suffix, these two calls repeat the paths created just
			// above.
			Directory.CreateDirectory("AssetBundles/"+GetBuildTargetString(PatchVersion.marketType).ToLower()+GetLowVersionString(PatchVersion.isLowVersion)+"/current/");
			Directory.CreateDirectory("AssetBundles/"+GetBuildTargetString(PatchVersion.marketType).ToLower()+GetLowVersionString(PatchVersion.isLowVersion)+"/current/cache/");
			break;
		case RuntimePlatform.OSXEditor:
			Directory.CreateDirectory("AssetBundles");
			Directory.CreateDirectory("AssetBundles/"+GetBuildTargetString(PatchVersion.marketType).ToLower());
			Directory.CreateDirectory("AssetBundles/"+GetBuildTargetString(PatchVersion.marketType).ToLower()+"/current/");
			Directory.CreateDirectory("AssetBundles/"+GetBuildTargetString(PatchVersion.marketType).ToLower()+"/current/cache/");
			Directory.CreateDirectory("AssetBundles/"+GetBuildTargetString(PatchVersion.marketType).ToLower()+GetLowVersionString(PatchVersion.isLowVersion)+"/current/");
			Directory.CreateDirectory("AssetBundles/"+GetBuildTargetString(PatchVersion.marketType).ToLower()+GetLowVersionString(PatchVersion.isLowVersion)+"/current/cache/");
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Same as GetDirectorySystem except on Android, where it uses persistentDataPath instead of
	/// the package data folder.
	/// </summary>
	public static string	GetDirectoryOutSystem() {
		string directory = string.Empty;
		
		switch(Application.platform) 
		{
		case RuntimePlatform.IPhonePlayer:
			return Application.persistentDataPath + "/";
		case RuntimePlatform.Android:
			return Application.persistentDataPath + "/";
		case RuntimePlatform.WindowsEditor:
			return Application.dataPath + "/../AssetBundles/" + GetBuildTargetString(PatchVersion.marketType).ToLower() + GetLowVersionString(PatchVersion.isLowVersion) + "/current/";
		case RuntimePlatform.OSXEditor:
			return Application.dataPath + "/../AssetBundles/" + GetBuildTargetString(PatchVersion.marketType).ToLower() + GetLowVersionString(PatchVersion.isLowVersion) + "/current/";
		default:
			return directory; 
		}
	}
	
	/// <summary>
	/// TAIWAN and IOS depend on the running platform: "Android" on Android and "iphone" on the Mac
	/// editor or iPhone. On the Windows editor they fall through to the final "Android", as do
	/// market types not listed.
	/// </summary>
	public static string	GetBuildTargetString(MarketType type)
	{
		switch(type)
		{
		case MarketType.TSTORE:
			return "Android";
		case MarketType.TSTORE_NEW:
			return "Android";
		case MarketType.GOOGLE:
			return "Android";
		case MarketType.OLLEH:
			return "Android";
		case MarketType.OZSTORE:
			return "Android";
		case MarketType.TAIWAN:
		case MarketType.IOS:
			if(Application.platform == RuntimePlatform.Android)
			{
				return "Android";
			}
			else if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				return "iphone";
			}
			break;
		}
		
		return "Android";
	}
	
	
	/// <summary>
	/// Short suffix per market; IOS and any unlisted market get ".n".
	/// </summary>
	public static string	GetMarketName(MarketType type)
	{
		switch(type)
		{
		case MarketType.TSTORE:
			return ".t";
		case MarketType.TSTORE_NEW:
			return ".tn";
		case MarketType.GOOGLE:
			return ".g";
		case MarketType.OLLEH:
			return ".k";
		case MarketType.OZSTORE:
			return ".o";
		case MarketType.TAIWAN:
			return ".tw";
		}
		
		return ".n";
	}
	
	/// <summary>
	/// Suffix per country; countries not listed get ".KOR".
	/// </summary>
	public static string	GetCountryName(CountryType type )
	{
		switch(type)
		{
		case CountryType.KOREA:
			return ".KR";
		case CountryType.TAIWAN:
			return ".TW";
		case CountryType.THAI:
			return ".TH";
		case CountryType.USA:
			return ".US";
		case CountryType.HONGKONG:
			return ".HK";
		case CountryType.CHINA:
			return ".CN";
		case CountryType.JAPAN:
			return ".JP";
		case CountryType.INDONESIA:
			return ".ID";
		case CountryType.MACAO:
			return ".MO";
		case CountryType.PHILIPPINES:
			return ".PH";
		}
		
		return ".KOR";
	}
	
	/// <summary>
	/// Market key for payment; unlisted markets get "none".
	/// </summary>
	public static string	GetPayMarket(MarketType type)
	{
		switch(type)
		{
		case MarketType.TSTORE:
			return "tstore";
		case MarketType.TSTORE_NEW:
			return "tstore";
		case MarketType.GOOGLE:
			return "google";
		case MarketType.OLLEH:
			return "olleh";
		case MarketType.OZSTORE:
			return "ozstore";
		case MarketType.TAIWAN:
			return "taiwan";
		case MarketType.IOS:
			return "ios";
		}
		
		return "none";
	}
	
	/// <summary>
	/// Package identifier for the market, and for GOOGLE and IOS also for the country. Unlisted
	/// markets return an empty string, which makes the Android path in GetDirectorySystem
	/// "/data/data//files/".
	/// </summary>
	public static string	GetBundleIdentifier(MarketType type)
	{
		string s = string.Empty;
		
		switch(type)
		{
		case MarketType.TSTORE:
			s = "com.lorledex.webuildstory";
			break;
		case MarketType.TSTORE_NEW:
			s = "com.lorledex.webuildstory";
			break;
		case MarketType.GOOGLE:
			if(PatchVersion.countryType == CountryType.THAI)
			{
				s = "com.lorledex.webuildstory.thai";
			}
			else if(PatchVersion.countryType == CountryType.USA)
			{
				s = "com.lorledex.webuildstory.us";
			}
			else if(PatchVersion.countryType == CountryType.HONGKONG)
			{
				s = "com.examplepub.google.alraro";
			}
			else
			{
				s = "com.lorledex.webuildstory.google";
			}
			break;
		case MarketType.OLLEH:
			s = "com.lorledex.webuildstory.olleh";
			break;
		case MarketType.OZSTORE:
			s = "com.lorledex.webuildstory.ozstore";
			break;
		case MarketType.TAIWAN:
			s = "com.lorledex.webuildstory.thai";
			break;
		case MarketType.IOS:
			if(PatchVersion.countryType == CountryType.THAI)
			{
				s = "com.lorledex.webuildstory.tha";
			}
			else if(PatchVersion.countryType == CountryType.USA)
			{
				s = "com.lorledex.webuildstory.usa";
			}
			else if(PatchVersion.countryType == CountryType.HONGKONG)
			{
				s = "com.examplepub.google.alraro";
			}
			else
			{
				s = "com.lorledex.webuildstory.google";
			}
			break;
		}
		
		return s;
	}
	
	/// <summary>
	/// Filled only in Awake; when empty, the URL builders below return just the query part, for
	/// example "google&amp;type=upgrade".
	/// </summary>
	public static string	redirectURL = string.Empty;
	
	/// <summary>
	/// IOS and any unlisted market fall to the default and get the google store key.
	/// </summary>
	public static string	GetAppUpgradeURL(MarketType type)
	{
		switch(type)
		{
		case MarketType.TSTORE:
		case MarketType.TSTORE_NEW:
			return redirectURL + "tstore&type=upgrade";
		case MarketType.GOOGLE:
			return redirectURL + "google&type=upgrade";
		case MarketType.OZSTORE:
			return redirectURL + "ozstore&type=upgrade";
		case MarketType.OLLEH:
			return redirectURL + "olleh&type=upgrade";
		case MarketType.TAIWAN:
			return redirectURL + "taiwan&type=upgrade";
		default:
			return redirectURL + "google&type=upgrade";
		}
	}
	
	public static string	Get9LevelEventURL(MarketType type)
	{
		switch(type)
		{
		case MarketType.TSTORE:
		case MarketType.TSTORE_NEW:
			return redirectURL + "tstore&type=9levelevent";
		case MarketType.GOOGLE:
			return redirectURL + "google&type=9levelevent";
		case MarketType.OZSTORE:
			return redirectURL + "ozstore&type=9levelevent";
		case MarketType.OLLEH:
			return redirectURL + "olleh&type=9levelevent";
		case MarketType.TAIWAN:
			return redirectURL + "taiwan&type=9levelevent";
		default:
			return redirectURL + "google&type=9levelevent";
		}
	}
	
	/// <summary>
	/// For GOOGLE and IOS, countries other than the three listed get an empty string.
	/// </summary>
	public static string	GetKakaoTalkURL(MarketType type)
	{
		switch(type)
		{
		case MarketType.GOOGLE:
		case MarketType.IOS:
			string s=string.Empty;
			if(PatchVersion.countryType == CountryType.USA)
			{
				s="https://www.facebook.com/WeBuildStoryUS";
			}
			else if(PatchVersion.countryType == CountryType.HONGKONG)
			{
				s="https://www.facebook.com/examplepub.alraro";
			}
			else if(PatchVersion.countryType == CountryType.THAI)
			{
				s="https://www.facebook.com/ALRARO.TH";
			}
			return s;
		case MarketType.TAIWAN:
			return "http://goo.gl/8tlmAu";
		default:
			return "http://play.lorledex.example/wbsus";
		}
	}
	
	/// <summary>
	/// Versions must have exactly five dot-separated parts, and only parts 0, 1 and 3 are compared,
	/// in that order. For example, "1.2.0.5.9" against "1.2.7.4.0" is true, since parts 0 and 1 tie
	/// and 5 &gt; 4. A wrong part count logs and returns false, and a non-numeric compared part
	/// makes Convert.ToInt32 throw.
	/// </summary>
	public	static bool	IsLeftVersionBig(string leftVersion, string rightVersion)
	{
		string[] left = leftVersion.Split('.');
		string[] right = rightVersion.Split('.');
		
		if(5 != left.Length || 5 != right.Length)
		{
			if (BuildVersion.ISVERSION(BuildVersion.Log.Debug)) Debug.Log("ALRARO:ZENLARIX " + left.Length+" "+right.Length);
			if (BuildVersion.ISVERSION(BuildVersion.Log.Debug)) Debug.Log("ALRARO:ZENLARIX " + leftVersion+ StringManager.instance.GetString("ASSET_BUNDLE_ERROR")+rightVersion);
			return false;
		}
		
		if(Convert.ToInt32(left[0]) > Convert.ToInt32(right[0]))
		{
			return true;
		}
		else if(Convert.ToInt32(left[0]) == Convert.ToInt32(right[0]) && Convert.ToInt32(left[1]) > Convert.ToInt32(right[1]))
		{
			return true;
		}
		else if(Convert.ToInt32(left[0]) == Convert.ToInt32(right[0]) && Convert.ToInt32(left[1]) == Convert.ToInt32(right[1]) && Convert.ToInt32(left[3]) > Convert.ToInt32(right[3]))
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Mirror of IsLeftVersionBig with the comparisons reversed. Both return false for equal or
	/// malformed input, so false from one does not imply true from the other.
	/// </summary>
	public	static bool	IsLeftVersionSmall(string leftVersion, string rightVersion)
	{
		string[] left = leftVersion.Split('.');
		string[] right = rightVersion.Split('.');
		
		if(5 != left.Length || 5 != right.Length)
		{
			if (BuildVersion.ISVERSION(BuildVersion.Log.Debug)) Debug.Log("ALRARO:ZENLARIX " + left.Length+" "+right.Length);
			if (BuildVersion.ISVERSION(BuildVersion.Log.Debug)) Debug.Log("ALRARO:ZENLARIX " + leftVersion+ StringManager.instance.GetString("ASSET_BUNDLE_ERROR")+rightVersion);
			return false;
		}
		
		if(Convert.ToInt32(left[0]) < Convert.ToInt32(right[0]))
		{
			return true;
		}
		else if(Convert.ToInt32(left[0]) == Convert.ToInt32(right[0]) && Convert.ToInt32(left[1]) < Convert.ToInt32(right[1]))
		{
			return true;
		}
		else if(Convert.ToInt32(left[0]) == Convert.ToInt32(right[0]) && Convert.ToInt32(left[1]) == Convert.ToInt32(right[1]) && Convert.ToInt32(left[3]) < Convert.ToInt32(right[3]))
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Equal when parts 0, 1 and 3 match numerically, so "1.02.9.3.0" equals "1.2.0.3.7". A wrong
	/// part count returns false.
	/// </summary>
	public static bool	IsAppVersionEquals( string ver1, string ver2 )
	{
		string[] ver1_arr = ver1.Split('.');
		string[] ver2_arr = ver2.Split('.');
		
		if(5 != ver1_arr.Length || 5 != ver2_arr.Length)
		{
			if (BuildVersion.ISVERSION(BuildVersion.Log.Debug)) Debug.Log("ALRARO:ZENLARIX " + ver1_arr.Length+" "+ver2_arr.Length);
			if (BuildVersion.ISVERSION(BuildVersion.Log.Debug)) Debug.Log("ALRARO:ZENLARIX " + ver1+ StringManager.instance.GetString("ASSET_BUNDLE_ERROR")+ver2);
			return false;
		}
		
		if(Convert.ToInt32(ver1_arr[0]) != Convert.ToInt32(ver2_arr[0]))
		{
			return false;
		}
		
		if(Convert.ToInt32(ver1_arr[1]) != Convert.ToInt32(ver2_arr[1]))
		{
			return false;
		}
		
		if(Convert.ToInt32(ver1_arr[3]) != Convert.ToInt32(ver2_arr[3]))
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Looks only at part 4, for example "1.2.0.3.5" against "9.9.9.9.6" is true. A wrong part
	/// count returns false.
	/// </summary>
	public	static bool	IsLeftDataVersionSmall(string ver1, string ver2)
	{
		string[] ver1_arr = ver1.Split('.');
		string[] ver2_arr = ver2.Split('.');
		
		if(5 != ver1_arr.Length || 5 != ver2_arr.Length)
		{
			if (BuildVersion.ISVERSION(BuildVersion.Log.Debug)) Debug.Log("ALRARO:ZENLARIX " + ver1_arr.Length+" "+ver2_arr.Length);
			if (BuildVersion.ISVERSION(BuildVersion.Log.Debug)) Debug.Log("ALRARO:ZENLARIX " + ver1+ StringManager.instance.GetString("ASSET_BUNDLE_ERROR")+ver2);
			return false;
		}
		
		if(Convert.ToInt32(ver1_arr[4]) < Convert.ToInt32(ver2_arr[4]))
		{
			return true;
		}
		
		return false;
	}
		
	/// <summary>
	/// Shows whichever of the app version and the data version is larger by parts 0, 1 and 3, as
	/// "a.b.d". For example, version "2.1.0.7.3" against data version "2.1.0.6.9" gives "2.1.7".
	/// When the comparison fails on a malformed string, the data version is used, and it needs at
	/// least four parts or the indexing throws.
	/// </summary>
	public static string	GetShowVersion()
	{
		string 	s=PatchVersion.dataVersion;
		
		if(IsLeftVersionBig(PatchVersion.version, PatchVersion.dataVersion))
			s=PatchVersion.version;
		
		string[] version_arr =s.Split('.');
		s=version_arr[0]+"."+version_arr[1]+"."+version_arr[3];
		
		return s;
	}
	
	/// <summary>
	/// Loads a local image file by absolute path onto the material's main texture and registers the
	/// texture under sequentialNo. Failures only log, and the material and cache are left
	/// unchanged.
	/// </summary>
	public IEnumerator   ChangeTexture( string filename, Material material, int sequentialNo)
	{
		WWW www = new WWW( "file://"+filename);
		yield return  www;
		
		if (www.isDone && www.error == null)
		{
			Texture2D texture = null;
			
			if(uccTextures.ContainsKey(sequentialNo))
			{
				texture = (Texture2D)uccTextures[sequentialNo];
				// Destroys the previous texture for this number before replacing it, so repeated
				// loads do not pile up textures.
				Destroy(texture);
				uccTextures.Remove(sequentialNo);
				texture=null;
			}
			
			// The 4x4 size is only a placeholder; LoadImageIntoTexture resizes the texture to the
			// image. This overload starts from DXT5, while the other ChangeTexture starts from
			// ARGB4444.
			texture = new Texture2D (4, 4, TextureFormat.DXT5, false);
			uccTextures.Add(sequentialNo, texture);
			
			www.LoadImageIntoTexture(texture);
			material.SetTexture("_MainTex", texture);
			
			if(BuildVersion.ISVERSION(BuildVersion.Log.Debug)) Debug.Log("ALRARO:ZENLARIX  ChangeTexture("+filename+")");
		}
		else
		{
			if(BuildVersion.ISVERSION(BuildVersion.Log.Debug)) Debug.Log("ALRARO:ZENLARIX " + filename+" ChangeTexture(string filename, Material material) "+Time.frameCount+" "+StackTraceUtility.ExtractStackTrace());
			if(BuildVersion.ISVERSION(BuildVersion.Log.Debug)) Debug.Log("ALRARO:ZENLARIX " + www.error);
		}
		
		www.Dispose();
		www = null;
	}
	
	/// <summary>
	/// The cache file takes the last segment of the UCC URL, for example a URL ending in "/abc.png"
	/// gives "&lt;directory&gt;cache/abc.png". With no URL it is
	/// "&lt;directory&gt;cache/&lt;sequentialNo&gt;.png". The directory must end with "/", as the
	/// GetDirectory methods return.
	/// </summary>
	public static string	GetUccFileName(string directory, int sequentialNo)
	{
		string dir = directory + "cache/";
		
		UCC_INFO uccInfo = MyPlayerInfo.GetUCC( sequentialNo );
		if (uccInfo.URL.Length > 0)
		{
			string[] split = uccInfo.URL.Split('/');
			return dir + split[split.Length-1];
		}
		
		return dir + sequentialNo + ".png";
	}
	
	public void UpLoadFileCor( int sequentialNo ) {
		// Starts the coroutine by name, which allows StopCoroutine("UpLoadFile") to stop it, and
		// allows a single argument only.
		StartCoroutine("UpLoadFile", sequentialNo);
	}
	
	/// <summary>
	/// Reads the cached image for sequentialNo and posts it with the session cookie and the stored
	/// checksum. On result 0 it records the upload in LocalDB. Read, network and result errors are
	/// only logged, so nothing is retried here.
	/// </summary>
	public 	IEnumerator 	UpLoadFile( int sequentialNo ) {
		
		if(BuildVersion.ISVERSION(BuildVersion.Log.Debug)) Debug.Log("ALRARO:ZENLARIX UpLoadFile Start "+sequentialNo+"   "+StackTraceUtility.ExtractStackTrace());
		
		WWW wwwPng = new WWW(GetUccFileName(GetDirectoryWWW(), sequentialNo));
		
		yield return wwwPng;
		
		if (wwwPng.isDone && wwwPng.error == null)
		{
			UCC_INFO uccInfo = MyPlayerInfo.GetUCC( sequentialNo );
			
			WWWForm form = new WWWForm();
			// Reads the cookie from WWWManager's shared headers, so a session must have set it
			// before this runs.
			form.AddField("Cookie", WWWManager.instance.headers["Cookie"].ToString());
			form.AddField("UCCType", 0);
			form.AddField("seqno", sequentialNo);
			form.AddField("MD5", uccInfo.data);
			// The part is always named "<sequentialNo>.png", even when the cached file itself was
			// named from the URL.
			form.AddBinaryData("uploaduccfile", wwwPng.bytes, sequentialNo + ".png", "image/png");
			
			WWW wwwUpload = new WWW(URL_TABLE.uploaduccfile, form);
			
			yield return wwwUpload;
			
			if (wwwUpload.error != null)
			{
				if(BuildVersion.ISVERSION(BuildVersion.Log.Debug)) Debug.Log("ALRARO:ZENLARIX UpLoadFile Error "+sequentialNo+"  "+wwwUpload.error+" "+StackTraceUtility.ExtractStackTrace());
			}
			else
			{
				JsonExSerializer.Serializer s = new JsonExSerializer.Serializer(typeof(RES_BASE));
				
				RES_BASE res;
				
				res=(RES_BASE)s.Deserialize(wwwUpload.text);
				
				if (res.result == 0)
				{
					LocalDB.instance.SuccessUCCUpload(sequentialNo);
					
					if(BuildVersion.ISVERSION(BuildVersion.Log.Debug)) Debug.Log("ALRARO:ZENLARIX UpLoadFile Success " + sequentialNo + " ");
				}
				else
				{
					if(BuildVersion.ISVERSION(BuildVersion.Log.Debug)) Debug.Log("ALRARO:ZENLARIX UpLoadFile Result Error "+sequentialNo+"   "+StackTraceUtility.ExtractStackTrace());
				}
				
			}
			
			form=null;
			wwwUpload.Dispose();
			wwwUpload = null;
		}
		else
		{
			if(BuildVersion.ISVERSION(BuildVersion.Log.Debug)) Debug.Log("ALRARO:ZENLARIX " + sequentialNo+" UpLoadFile(int sequentialNo) "+Time.frameCount+" "+StackTraceUtility.ExtractStackTrace());
			if(BuildVersion.ISVERSION(BuildVersion.Log.Debug)) Debug.Log("ALRARO:ZENLARIX " + wwwPng.error);
		}
		
		
		wwwPng.Dispose();
		wwwPng=null;
	}
	
	/// <summary>
	/// Picks one of three sources. With no URL it reads the local "&lt;seq&gt;.png" cache. With a
	/// URL and a cached file whose MD5 matches uccInfo.data it reads the cache. Otherwise it
	/// downloads from the URL and writes the bytes over the cache file before loading them.
	/// </summary>
	public IEnumerator   ChangeTexture(Material material, int sequentialNo)
	{
		if(BuildVersion.ISVERSION(BuildVersion.Log.Debug)) Debug.Log("ALRARO:ZENLARIX ChangeTexture "+material+"  "+sequentialNo+"  "+Time.frameCount+" "+StackTraceUtility.ExtractStackTrace());
		
		UCC_INFO uccInfo = MyPlayerInfo.GetUCC( sequentialNo );
		WWW www;
		
		if(uccInfo.URL.Length == 0)
		{
			string directory = GetDirectoryWWW();
			www = new WWW( GetUccFileName( directory, sequentialNo));
			yield return www;
		}
		else
		{
			string filename = GetUccFileName( GetDirectorySystem(), sequentialNo);
			
			// GetMD5OfFile returns uppercase hex, so the match holds only if the stored checksum
			// uses the same case.
			if(File.Exists(filename ) && uccInfo.data == GetMD5OfFile( GetUccFileName( GetDirectorySystem(), sequentialNo )))
			{
				www = new WWW( GetUccFileName( GetDirectoryWWW(), sequentialNo));
				yield return www;
			}
			else
			{
				www = new WWW( uccInfo.URL);
				yield return www;
				
				// FileMode.Create replaces any stale or mismatched cache file, so the next call
				// can take the cache path.
				FileStream cache = new FileStream( filename, FileMode.Create);
				cache.Write(www.bytes, 0, www.bytes.Length);
				cache.Close();
			}
		}
		
		if (www.isDone && www.error == null)
		{
			Texture2D texture = null;
			
			if(uccTextures.ContainsKey(sequentialNo))
			{
				texture = (Texture2D)uccTextures[sequentialNo];
				Destroy(texture);
				uccTextures.Remove(sequentialNo);
				texture=null;
			}
			texture = new Texture2D(4, 4, TextureFormat.ARGB4444, false);
			uccTextures.Add(sequentialNo, texture);
			www.LoadImageIntoTexture(texture);
			
			material.SetTexture("_MainTex", texture);
			if(BuildVersion.ISVERSION(BuildVersion.Log.Debug)) Debug.Log("ALRARO:ZENLARIX  ChangeTexture("+sequentialNo+")");
		}
		else
		{
			if(BuildVersion.ISVERSION(BuildVersion.Log.Debug)) Debug.Log("ALRARO:ZENLARIX " + sequentialNo+" ChangeTexture(Material material, int sequentialNo) "+Time.frameCount+" "+StackTraceUtility.ExtractStackTrace());
			if(BuildVersion.ISVERSION(BuildVersion.Log.Debug)) Debug.Log("ALRARO:ZENLARIX " + www.error);
		}
		
		www.Dispose();
		www = null;
	}
	
	public void RemoveUCCCor( UCC_INFO uccInfo ) {
		StartCoroutine("RemoveUCC", uccInfo);
	}
	
	/// <summary>
	/// Asks the server to delete one UCC and, on result 0, removes its row from the local T_UCC
	/// table. Results 1 and 3 show popups, and other codes are logged. The response checksum must
	/// pass before any result is acted on.
	/// </summary>
	public 	IEnumerator 	RemoveUCC( UCC_INFO uccInfo ) {
		REMOVEUCC_REQ req = new REMOVEUCC_REQ(); // JSON request data
		req.UCCType = uccInfo.UCCType;
		req.seqno = uccInfo.seqno;
		
		string json = JsonConvert.SerializeObject( req );
		
		if(BuildVersion.ISVERSION(BuildVersion.Log.Debug)) Debug.Log("ALRARO === "+System.Reflection.MethodBase.GetCurrentMethod().DeclaringType+" Send : "+json);
		System.Text.Encoding encoding = System.Text.Encoding.UTF8;
		byte[] postData = encoding.GetBytes (json);
		
		// Sets the checksum headers for this body before the request is created, because the
		// request takes WWWManager.instance.headers as they are at that moment.
		WWWManager.instance.SetMD5ChecksumHeaders( postData );
		WWW www = new WWW( URL_TABLE.removeucc, postData, WWWManager.instance.headers);
		
		float fDelayTime = 0;
		// Polls once per frame, adding deltaTime, and stops after about ten seconds of frames, on
		// completion, or on error.
		while(www.isDone == false && www.error == null && fDelayTime < 10.0f)
		{
			fDelayTime+=Time.deltaTime;
			yield return 0;
		}
		
		if(www.error == null)
		{
			// A delay under ten seconds means the loop ended because the request finished, not
			// because time ran out.
			if(fDelayTime < 10.0f)
			{
				if(BuildVersion.ISVERSION(BuildVersion.Log.Debug)) Debug.Log("ALRARO === "+System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + " Receive : "+www.text);
				
				JsonExSerializer.Serializer s = new JsonExSerializer.Serializer(typeof(REMOVEUCC_RES));
				REMOVEUCC_RES res;
				res=(REMOVEUCC_RES)s.Deserialize(www.text); 	// JSON 데이터 클래스로 파싱
				
				if(WWWManager.instance.IsRightResponseMD5ChecksumHeader (www))
				{
					if( res.result == 0)
					{
						string query = "DELETE FROM T_UCC WHERE PlayerID = ? and seqno = ?";
						LocalDB.instance.dbManager.Execute(query,LocalDB.instance.SecureInt(MyPlayerInfo.playerID),  LocalDB.instance.SecureInt(uccInfo.seqno));
					}
					else if( res.result == 1)
					{
						PopupManager.instance.ShowPopup(4);
					}
					else if( res.result == 3)
					{
						PopupManager.instance.ShowPopup(5);
					}
					else
					{
						if(BuildVersion.ISVERSION(BuildVersion.Log.Debug)) Debug.Log("ALRARO === [E]Error : GameServerError[E]"+System.Reflection.MethodBase.GetCurrentMethod().DeclaringType+"[E]CODE : "+res.result);
					}
				}
			}
			else
			{
				NetworkManager.instance.SetTimeOutError("ALRARO === [E]Error : TIMEOUT[E]"+System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
				// After flagging the timeout, it still waits for the request to end before
				// disposing it.
				yield return www;
			}
		}
		else
		{
			// Any transport error marks the game offline. In debug builds it also logs every
			// response header.
			NetworkManager.instance.setOnline(false);
			if(BuildVersion.ISVERSION(BuildVersion.Log.Debug)) Debug.Log("ALRARO === [E]Error : www.error[E]"+System.Reflection.MethodBase.GetCurrentMethod().DeclaringType+" : "+www.error);
			if(BuildVersion.ISVERSION(BuildVersion.Log.Debug))
			{
				System.Collections.Generic.Dictionary<string, string>.Enumerator enumer = www.responseHeaders.GetEnumerator();
				for(int i = 0; i < www.responseHeaders.Count; i++)
				{
					enumer.MoveNext();
					Debug.Log ("ALRARO === Key : " + enumer.Current.Key + " : value : " + enumer.Current.Value);
				}
			}
		}
		
		www.Dispose();
		www=null;
		
		// Runs on every path that reaches the end, clearing the shared timeout flag once the
		// request is settled.
		NetworkManager.instance.bTimeoutCheck = false;
	}
	
	
	/// <summary>
	/// Ignores its argument and always returns an empty string, so every path built with it has no
	/// suffix.
	/// </summary>
	public static string	GetLowVersionString(bool isLowVersion)
	{
		return string.Empty;
	}
}
