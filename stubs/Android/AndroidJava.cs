// Stand-in for the device's Java bridge (Unity's AndroidJavaObject / AndroidJavaClass / AndroidJNI): there is no Java VM here, so
// objects only remember their class, calls return the type's default and JNI handles are zero.
using System;

namespace UnityEngine
{
	public struct jvalue { }

	public class AndroidJavaObject : IDisposable
	{
		public readonly string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return default(T);
		}

		public IntPtr GetRawClass() { return IntPtr.Zero; }
		public IntPtr GetRawObject() { return IntPtr.Zero; }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }

		// A static object field is an object named after it (such as the player's currentActivity); other fields are defaults.
		public T GetStatic<T>(string fieldName)
		{
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + fieldName) : default(T);
		}
	}

	public static class AndroidJNI
	{
		public static IntPtr GetMethodID(IntPtr clazz, string name, string sig) { return IntPtr.Zero; }
		public static IntPtr CallObjectMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { return IntPtr.Zero; }
	}

	public static class AndroidJNIHelper
	{
		public static jvalue[] CreateJNIArgArray(object[] args) { return new jvalue[args.Length]; }
	}
}
