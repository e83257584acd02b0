// Stand-in for U3DXT's iOS UIKit bridge (namespace U3DXT.iOS.Native.UIKit): the types AndroidManager names; on this Android build they hold their values and show nothing.
using UnityEngine;

namespace U3DXT.iOS.Native.UIKit
{
	public enum NSTextAlignment { Center }
	public enum UIActivityIndicatorViewStyle { WhiteLarge }

	public class UIColor
	{
		public static UIColor ClearColor() { return new UIColor(); }
		public static UIColor WhiteColor() { return new UIColor(); }
		public static UIColor BlackColor() { return new UIColor(); }
	}

	public class UIViewController
	{
		public UIView view;
	}

	public class UIView
	{
		public UIViewController rootViewController;
		public UIColor backgroundColor;
		public object superview;
		public Rect bounds;
		public Rect frame;
		public float alpha = 1f;

		public UIView() { }

		public UIView(Rect frame)
		{
			this.frame = frame;
			bounds = frame;
		}

		/// <summary>
		/// This only records the parent. UIKit would also add the view to the parent's subviews and
		/// put it on screen.
		/// </summary>
		public void AddSubview(UIView view)
		{
			view.superview = this;
		}

		public void RemoveFromSuperview()
		{
			superview = null;
		}
	}

	public class UILabel : UIView
	{
		public NSTextAlignment textAlignment;
		public UIColor textColor;
		public int numberOfLines;
		public string text;

		public UILabel(Rect frame) : base(frame) { }
	}

	public class UIActivityIndicatorView : UIView
	{
		public bool hidesWhenStopped;

		public UIActivityIndicatorView(UIActivityIndicatorViewStyle style) { }

		public void StartAnimating() { }
		public void StopAnimating() { }
	}

	public class UIAlertView
	{
		public string message;

		/// <summary>
		/// Nothing is shown and no button answer comes back. UIKit's alert appears on screen and
		/// reports the tapped button.
		/// </summary>
		public void Show() { }
		public void Dismiss(int buttonIndex, bool animated) { }
	}

	public class UIApplication
	{
		static readonly UIApplication shared = new UIApplication();

		public UIView keyWindow = new UIView();

		public static UIApplication SharedApplication() { return shared; }
	}

	public class UIImage
	{
		public struct Size
		{
			public int Width, Height;
		}

		public Size size;

		// No iOS image exists on Android.
		public Texture2D ToTexture2D(bool mipmap, float scale) { return null; }
	}

	public class NSData
	{
		public byte[] ToByteArray() { return new byte[0]; }
	}

	public class NSError
	{
		public string LocalizedDescription() { return string.Empty; }
	}
}
