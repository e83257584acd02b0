// Stand-in for the Muneris crash report (namespace Muneris.CrashReport): the callback interface only.
namespace Muneris.CrashReport
{
	public interface ICrashReportCallback : IMunerisCallback { }
}
