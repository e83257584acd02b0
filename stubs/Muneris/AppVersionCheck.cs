// Stand-in for the Muneris app version check (namespace Muneris.AppVersionCheck): the types the callback uses; no new version is ever announced.
namespace Muneris.AppVersionCheck
{
	public interface IAppVersionCheckCallback : IMunerisCallback { }

	public class NewAppVersion { }
}
