// Stand-in for Muneris takeovers (namespace Muneris.Takeover): no takeover is available on this device.
using System;

namespace Muneris.Takeover
{
	public interface ITakeoverCallback : IMunerisCallback { }

	public class TakeoverEvent { }
	public class TakeoverException : Exception { }

	public class TakeoverAvailability
	{
		public int? AvailableCount;
	}

	public class Takeovers
	{
		public static TakeoverAvailability CheckAvailability(string eventName)
		{
			return new TakeoverAvailability { AvailableCount = 0 };
		}
	}
}
