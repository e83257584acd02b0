// Stand-in for Muneris Facebook (namespace Muneris.Facebook): logged in only when the host signed the device in (AndroidNative.SignIn); answers through the registered callbacks.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Muneris.Facebook
{
	public interface IFacebookSessionCallback : IMunerisCallback
	{
		void OnFacebookLogin(FacebookSessionException exception);
		void OnFacebookLogout(FacebookSessionException exception);
	}

	public interface IFacebookApiCallback : IMunerisCallback
	{
		void OnFacebookApiRespond(Hashtable graphObject, Hashtable cargo, FacebookApiException exception);
	}

	public interface IFacebookDialogCallback : IMunerisCallback
	{
		void OnFacebookDialogRespond(Hashtable response, Hashtable cargo, FacebookDialogException exception);
	}

	public class FacebookSessionException : Exception
	{
		public FacebookSessionException(string message) : base(message) { }
	}

	public class FacebookApiException : Exception
	{
		public FacebookApiException(string message) : base(message) { }
	}

	public class FacebookDialogException : Exception
	{
		public FacebookDialogException(string message) : base(message) { }
	}

	public class HttpMethod
	{
		public const int GET = 0;
	}

	public class Facebook
	{
		static int posts;

		public static bool IsLoggedIn()
		{
			return AndroidNative.signedIn;
		}

		public static void LoginForRead()
		{
			global::Muneris.Muneris.Log("Facebook sign-in");
			FacebookSessionException e = IsLoggedIn() ? null : new FacebookSessionException("not signed in");
			global::Muneris.Muneris.Send<IFacebookSessionCallback>(c => c.OnFacebookLogin(e));
		}

		public static void Logout()
		{
			global::Muneris.Muneris.Log("Facebook sign-out");
			global::Muneris.Muneris.Send<IFacebookSessionCallback>(c => c.OnFacebookLogout(null));
		}

		public static void ExecuteApi(string path, Hashtable parameters, List<string> permissions, int method, Hashtable cargo)
		{
			global::Muneris.Muneris.Log("Facebook API " + path);
			Hashtable graph = null;
			FacebookApiException e = null;
			if (!IsLoggedIn())
				e = new FacebookApiException("not signed in");
			else if (path == "/me")
				graph = new Hashtable { { "id", AndroidNative.TestUserId }, { "name", AndroidNative.TestUserName } };
			else
				e = new FacebookApiException("unknown path " + path);
			global::Muneris.Muneris.Send<IFacebookApiCallback>(c => c.OnFacebookApiRespond(graph, cargo, e));
		}

		public static void ShowDialog(string dialog, Hashtable parameters, Hashtable cargo)
		{
			string fields = "";
			foreach (DictionaryEntry p in parameters)
				fields += " " + p.Key + "=" + p.Value;
			global::Muneris.Muneris.Log("Facebook " + dialog + " dialog:" + fields);
			Hashtable response = null;
			FacebookDialogException e = null;
			if (IsLoggedIn())
				response = new Hashtable { { "post_id", AndroidNative.TestUserId + "_" + (++posts) } };
			else
				e = new FacebookDialogException("not signed in");
			global::Muneris.Muneris.Send<IFacebookDialogCallback>(c => c.OnFacebookDialogRespond(response, cargo, e));
		}
	}
}
