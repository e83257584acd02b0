// Stand-in for Muneris app events (namespace Muneris.AppEvent): each report is logged to standard output.
using System.Collections;
using System.Linq;

namespace Muneris.AppEvent
{
	public interface IAppEventCallback : IMunerisCallback { }

	public class AppEvents
	{
		public static void Report(string eventName, Hashtable parameters = null)
		{
			string args = parameters == null ? "" : " " + string.Join(", ", parameters.Keys.Cast<object>().Select(k => k + "=" + parameters[k]).ToArray());
			global::Muneris.Muneris.Log("event " + eventName + args);
		}
	}
}
