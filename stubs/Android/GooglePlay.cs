// Stand-in for the Android Native plug-in's Google Play games sign-in (GooglePlayConnection, GooglePlayManager): connects only when the host signed the device in (AndroidNative.SignIn).
using System;

public class GooglePlayResult
{
	public GooglePlayResult(bool isSuccess, string message)
	{
		this.isSuccess = isSuccess;
		this.message = message;
	}

	public bool isSuccess { get; private set; }
	public string message { get; private set; }
}

public class GooglePlayerTemplate
{
	public GooglePlayerTemplate(string id)
	{
		this.id = id;
	}

	public string id { get; private set; }
}

// The game declares GPConnectionState (src/common_define.cs), out of this library's reach: the state compares with it by value.
public struct GPConnectionStateValue
{
	internal const int UNCONFIGURED = 0, DISCONNECTED = 1, CONNECTED = 3;

	readonly int value;

	internal GPConnectionStateValue(int value)
	{
		this.value = value;
	}

	public static bool operator ==(GPConnectionStateValue a, Enum b) { return a.value == Convert.ToInt32(b); }
	public static bool operator !=(GPConnectionStateValue a, Enum b) { return !(a == b); }

	public override string ToString()
	{
		return value.ToString();
	}
}

public class GooglePlayConnection : Singletone<GooglePlayConnection>
{
	static int _state = GPConnectionStateValue.UNCONFIGURED;

	public static GPConnectionStateValue state { get { return new GPConnectionStateValue(_state); } }
	internal static bool connected { get { return _state == GPConnectionStateValue.CONNECTED; } }

	internal static void Reset()
	{
		_state = GPConnectionStateValue.UNCONFIGURED;
	}

	public void start(int clientsToUse)
	{
		// The clientsToUse argument is ignored here, unlike the plug-in, which uses it to choose
		// the Google API clients to connect; this stub only marks the connection disconnected.
		_state = GPConnectionStateValue.DISCONNECTED;
	}

	public void connect()
	{
		AndroidNative.Print("Google Play sign-in");
		if (AndroidNative.signedIn)
		{
			_state = GPConnectionStateValue.CONNECTED;
			DispatchNextFrame("player_connected", null);
		}
		else
		{
			AndroidNative.Print("Google Play: not signed in");
			_state = GPConnectionStateValue.DISCONNECTED;
			DispatchNextFrame("player_disconnected", null);
		}
	}
}

public class GooglePlayManager : Singletone<GooglePlayManager>
{
	public GooglePlayerTemplate player { get; private set; }

	public void loadPlayer()
	{
		if (GooglePlayConnection.connected)
		{
			player = new GooglePlayerTemplate(AndroidNative.TestUserId);
			DispatchNextFrame("player_loaded", new GooglePlayResult(true, "OK"));
		}
		else
		{
			DispatchNextFrame("player_loaded", new GooglePlayResult(false, "Not connected"));
		}
	}
}
