// Stand-in for the game's native Android plug-in (AndroidNative.CallNativeFunc): the device's dialogs, toasts, progress, pickers, mail, notifications, the push registration id, the hack-tool check and quit, printed to standard output; plus the host's and tests' device controls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class AndroidNative
{
	internal class Dialog
	{
		public int id;
		public string title;
		public string okMethod, cancelMethod;
		public bool quits;
	}

	// The object the plug-in sends its UnitySendMessage callbacks to.
	const string Receiver = "AndroidManager";

	public const string TestUserId = "100000000000001";
	public const string TestUserName = "Test User";

	static readonly List<Dialog> dialogs = new List<Dialog>();
	static int lastDialogId;
	// The picker's answer: where the chosen picture is kept (null: no picker open).
	static string pickTarget;
	// The app's files folder (/data/data/<package>/files/), made at install.
	static string filesDir;
	static string payReceipt;

	internal static bool signedIn;
	internal static string[] friends = new string[0];

	public static void CallNativeFunc(string name, params object[] args)
	{
		switch (name)
		{
		case "showAlertDialog":
			if (args.Length >= 4)
				OpenDialog((string)args[0], (string)args[1], new[] { (string)args[2], (string)args[3] }, "cbShowAlertDialogOK", "cbShowAlertDialogCancel");
			else
				OpenDialog("", (string)args[0], new[] { "OK" }, null, null);
			break;
		case "showShortToast":
			Print("toast: " + args[0]);
			break;
		case "showProgressDialog":
		case "setProgressDialogMsg":
			Print("progress dialog: " + args[0]);
			break;
		case "hideProgressDialog":
			Print("progress dialog closed");
			break;
		case "showProgressBar":
			Print("progress bar shown");
			break;
		case "hideProgressBar":
			Print("progress bar closed");
			break;
		case "LoadGallery":
		case "LoadCamera":
			// Type 0 is the profile picture (seq is its number), else a picture frame's: the game's own paths for them.
			pickTarget = filesDir + ((int)args[0] == 0 ? "cache/" : "/cache/") + args[1] + ".png";
			Print((name == "LoadGallery" ? "gallery" : "camera") + " open: pick a picture");
			break;
		case "SendMailContact":
			Print("mail composer: " + args[0]);
			break;
		case "sendNotification":
			Print("notification: " + args[0]);
			break;
		case "SendTnkOffers":
			Print("Tnk offer wall shown");
			break;
		case "quit":
			Print("quit");
			Application.Quit();
			break;
		case "noCheat":
			// "title,message,button,package...": the dialog shows when a listed package is installed (setting GAME_PACKAGES); its button stops the app.
			string[] parts = ((string)args[0]).Split(',');
			if (parts.Skip(3).Intersect((Environment.GetEnvironmentVariable("GAME_PACKAGES") ?? "").Split(',')).Any())
				OpenDialog(parts[0], parts[1], new[] { parts[2] }, null, null).quits = true;
			break;
		}
	}

	// getGCMID: this device's push registration id (from the device id); nothing in the game reads the other answers.
	public static string CallNativeFuncStr(string name)
	{
		return name == "getGCMID" ? "gcm-" + SystemInfo.deviceUniqueIdentifier : string.Empty;
	}

	internal static Dialog OpenDialog(string title, string text, string[] buttons, string okMethod, string cancelMethod)
	{
		Dialog d = new Dialog { id = ++lastDialogId, title = title, okMethod = okMethod, cancelMethod = cancelMethod };
		dialogs.Add(d);
		Print("dialog " + d.id + (title == "" ? "" : " \"" + title + "\"") + ": " + text + " [" + string.Join("] [", buttons) + "]");
		return d;
	}

	/// <summary>Host: answers an open dialog (by number or title; empty = the last one) with its first (ok) or second button.</summary>
	public static bool Answer(string dialog, bool ok)
	{
		Dialog d = dialogs.FindLast(x => string.IsNullOrEmpty(dialog) || x.id.ToString() == dialog || x.title == dialog);
		if (d == null)
		{
			Print("no open dialog " + dialog);
			return false;
		}
		dialogs.Remove(d);
		Print("dialog " + d.id + " closed with " + (ok ? "ok" : "cancel"));
		string method = ok ? d.okMethod : d.cancelMethod;
		if (method != null)
			Send(method, null);
		if (d.quits)
			CallNativeFunc("quit");
		return true;
	}

	/// <summary>Host: the player picks this picture file in the open camera or gallery; the device keeps it where the game reads it and answers with that path.</summary>
	public static bool Pick(string pictureFile)
	{
		if (pickTarget == null || !File.Exists(pictureFile))
		{
			Print(pickTarget == null ? "no picker open" : "no such picture: " + pictureFile);
			return false;
		}
		string target = pickTarget;
		pickTarget = null;
		File.Copy(pictureFile, target, true);
		Print("picked " + pictureFile);
		Send("CallBackString", target);
		return true;
	}

	/// <summary>Host: the app is installed at this files folder; the device makes it.</summary>
	public static void Install(string folder)
	{
		filesDir = folder;
		Directory.CreateDirectory(folder);
	}

	/// <summary>Host: signs the device's Facebook and Google accounts in as the test user; friends are "id:name" or "id:name:installed".</summary>
	public static void SignIn(params string[] friendList)
	{
		signedIn = true;
		friends = friendList;
		Print("signed in as " + TestUserName + " (" + TestUserId + ") with " + friendList.Length + " friends");
	}

	/// <summary>Test only: the next purchase, in either store, is paid once with this receipt.</summary>
	public static void PayOnce(string receipt)
	{
		payReceipt = receipt;
	}

	/// <summary>Host/tests: a fresh device (no dialogs, not signed in, nothing to pay, no SDK registrations).</summary>
	public static void Reset()
	{
		dialogs.Clear();
		pickTarget = null;
		payReceipt = null;
		signedIn = false;
		friends = new string[0];
		GooglePlayConnection.Reset();
		global::Muneris.Muneris.Reset();
	}

	internal static string TakePayment()
	{
		string r = payReceipt;
		payReceipt = null;
		return r;
	}

	internal static void Send(string method, string arg)
	{
		GameObject go = GameObject.Find(Receiver);
		if (go == null)
			return;
		if (arg == null)
			go.SendMessage(method);
		else
			go.SendMessage(method, arg);
	}

	internal static void Print(string line)
	{
		Console.WriteLine("[device] " + line);
	}
}
