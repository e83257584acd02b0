// Stand-in for Muneris banner ads (namespace Muneris.BannerAd): a registered banner loads once a banner callback is registered, and shows as a line on standard output.
using System;
using System.Collections.Generic;

namespace Muneris.BannerAd
{
	public interface IBannerAdCallback : IMunerisCallback
	{
		void OnBannerAdLoad(BannerAdEvent bannerAdEvent, BannerAdResponse bannerAdResponse);
	}

	public class BannerSize
	{
		public const int Size320x50 = 1;
	}

	public class BannerAdEvent { }
	public class BannerAdException : Exception { }

	public class BannerAdResponse
	{
		public BannerAdView BannerAdView;
	}

	public class BannerAdView : NativeUIView
	{
		internal string zone;

		public void Show(int position)
		{
			global::Muneris.Muneris.Log("banner ad '" + zone + "' shown at position " + position);
		}

		public void Hide()
		{
			global::Muneris.Muneris.Log("banner ad '" + zone + "' hidden");
		}

		public void Remove()
		{
			global::Muneris.Muneris.Log("banner ad '" + zone + "' removed");
		}
	}

	public class BannerAds
	{
		internal static readonly List<string> pending = new List<string>();

		public static void RegisterBannerAd(string zone, int size)
		{
			global::Muneris.Muneris.Log("banner zone '" + zone + "' registered");
			pending.Add(zone);
		}

		internal static void LoadPending()
		{
			foreach (string zone in pending.ToArray())
			{
				bool heard = false;
				BannerAdResponse response = new BannerAdResponse { BannerAdView = new BannerAdView { zone = zone } };
				global::Muneris.Muneris.Send<IBannerAdCallback>(c => { heard = true; c.OnBannerAdLoad(new BannerAdEvent(), response); });
				if (heard)
					pending.Remove(zone);
			}
		}
	}
}
