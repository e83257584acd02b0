// Stand-in for Muneris push notifications (namespace Muneris.PushNotification): the types the callback uses; this device receives no push.
using System;

namespace Muneris.PushNotification
{
	public interface IPushMessageCallback : IMunerisCallback { }
	public interface IPushNotificationCallback : IMunerisCallback { }

	public class PushMessage { }
	public class PushNotificationException : Exception { }
	public class ApplePushRegistrationException : Exception { }
	public class GooglePushRegistrationException : Exception { }
}
