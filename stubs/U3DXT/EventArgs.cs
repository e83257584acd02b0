// Stand-in for U3DXT's iOS event arguments and helper namespaces (U3DXT.iOS.GUI, .IAP, .Social, U3DXT.Utils): types AndroidManager's unused iOS handlers name; never raised on Android.
using System;
using U3DXT.iOS.Native.UIKit;

namespace U3DXT.iOS.GUI
{
	public class AlertViewDismissedEventArgs : EventArgs
	{
		public int selectedButtonIndex;
	}

	public class MediaPickedEventArgs : EventArgs
	{
		public UIImage image;
	}
}

namespace U3DXT.iOS.IAP
{
	public class SKPaymentTransaction
	{
		public NSData transactionReceipt;
		public string transactionIdentifier;
	}

	public class TransactionEventArgs : EventArgs
	{
		public SKPaymentTransaction transaction;
		public string productID;
		public string quantity;
		public NSError error;
	}

	public class InitializationEventArgs : EventArgs { }
}

namespace U3DXT.iOS.Social
{
	public class MailCompletedEventArgs : EventArgs { }
}

namespace U3DXT.Utils
{
	// The game's scripts import this namespace but use nothing from it.
	static class Placeholder { }
}
