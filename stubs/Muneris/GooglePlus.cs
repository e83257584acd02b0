// Stand-in for Muneris Google+ (namespace Muneris.GooglePlus): logged in only when the host signed the device in (AndroidNative.SignIn); answers through the registered callbacks.
using System;

namespace Muneris.GooglePlus
{
	public interface IGooglePlusSessionCallback : IMunerisCallback
	{
		void OnGooglePlusLogin(GooglePlusSessionException exception);
	}

	public interface IGooglePlusOneButtonCallback : IMunerisCallback { }

	public class GooglePlusSessionException : Exception
	{
		public GooglePlusSessionException(string message) : base(message) { }
	}

	public class PlusOneButton : NativeUIView
	{
		public void Show(int position) { }
		public void Remove() { }
	}

	public class GooglePlus
	{
		public static bool IsLoggedIn()
		{
			return AndroidNative.signedIn;
		}

		public static string getCurrentID()
		{
			return IsLoggedIn() ? AndroidNative.TestUserId : null;
		}

		public static void Login()
		{
			global::Muneris.Muneris.Log("Google+ sign-in");
			GooglePlusSessionException e = IsLoggedIn() ? null : new GooglePlusSessionException("not signed in");
			global::Muneris.Muneris.Send<IGooglePlusSessionCallback>(c => c.OnGooglePlusLogin(e));
		}
	}
}
