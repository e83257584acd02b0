// Stand-in for the Mobile Social plug-in (SPFacebook, FacebookUserInfo, TwitterUserInfo): logged in only when the host signed the device in (AndroidNative.SignIn); friends are the ones that call gave.
using System.Collections.Generic;

public class FacebookUserInfo
{
	public FacebookUserInfo(string id, string name, bool installed)
	{
		this.id = id;
		this.name = name;
		this.installed = installed;
	}

	public string id { get; private set; }
	public string name { get; private set; }
	public bool installed { get; private set; }
}

public class TwitterUserInfo
{
}

public class SPFacebook : Singletone<SPFacebook>
{
	readonly List<FacebookUserInfo> friends = new List<FacebookUserInfo>();

	public bool IsLoggedIn { get { return AndroidNative.signedIn; } }
	public string UserId { get { return IsLoggedIn ? AndroidNative.TestUserId : string.Empty; } }
	public List<FacebookUserInfo> firendsList { get { return friends; } }

	public void Init()
	{
		DispatchNextFrame("facebook_inited", null);
	}

	public void Login(string scopes)
	{
		AndroidNative.Print("Facebook sign-in (" + scopes + ")");
		if (IsLoggedIn)
		{
			DispatchNextFrame("authentication_succeeded", null);
		}
		else
		{
			AndroidNative.Print("Facebook: not signed in");
			DispatchNextFrame("authentication_failed", null);
		}
	}

	public void LoadFrientdsInfo(int limit)
	{
		if (!IsLoggedIn)
		{
			DispatchNextFrame("friends_failed_to_load", null);
			return;
		}
		friends.Clear();
		foreach (string f in AndroidNative.friends)
		{
			if (friends.Count == limit)
				break;
			string[] p = f.Split(':');
			friends.Add(new FacebookUserInfo(p[0], p.Length > 1 ? p[1] : p[0], p.Length > 2 && p[2] == "installed"));
		}
		DispatchNextFrame("friends_data_loaded", null);
	}

	public void Post(string toId, string link, string linkName, string message, string linkCaption, string caption, string title, string summary, string picture)
	{
		if (!IsLoggedIn)
		{
			DispatchNextFrame("post_failed", null);
			return;
		}
		// Nothing reaches Facebook here, unlike the plug-in, which sends the post through the
		// Facebook SDK; this stub only prints the fields and reports success.
		AndroidNative.Print("Facebook post to " + toId + ": " + linkName + " " + link + " " + message + linkCaption + caption + title + summary + " " + picture);
		DispatchNextFrame("post_succeeded", null);
	}
}
