// Stand-in for the Muneris SDK core (namespace Muneris): callback registration, message types and the callback interfaces; calls are logged to standard output.
using System;
using System.Collections.Generic;

namespace Muneris
{
	public interface IMunerisCallback { }
	public interface IApiHandler { }
	public interface IAppLaunchCallback : IMunerisCallback { }
	public interface IUnauthorizedAccessCallback : IMunerisCallback { }
	public interface IOptOutChangeCallback : IMunerisCallback { }
	public interface ITextMessageCallback : IMunerisCallback { }
	public interface IUntypedMessagecallback : IMunerisCallback { }

	public class Message { }
	public class TextMessage { }

	public class NativeUIView
	{
		public static class UIPosition
		{
			public const int BOTTOM_CENTER = 7;
		}
	}

	public class Muneris
	{
		static readonly List<IMunerisCallback> callbacks = new List<IMunerisCallback>();

		public static void AddCallback(IMunerisCallback callback, string[] methods)
		{
			if (!callbacks.Contains(callback))
				callbacks.Add(callback);
			BannerAd.BannerAds.LoadPending();
		}

		internal static void Reset()
		{
			callbacks.Clear();
			BannerAd.BannerAds.pending.Clear();
		}

		// Calls every registered callback of type T.
		internal static void Send<T>(Action<T> call) where T : class
		{
			foreach (IMunerisCallback c in callbacks.ToArray())
			{
				T t = c as T;
				if (t != null)
					call(t);
			}
		}

		internal static void Log(string line)
		{
			Console.WriteLine("[Muneris] " + line);
		}
	}
}
