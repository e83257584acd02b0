// Stand-in for Muneris cloud app state (namespace Muneris.AppState): the types the callback uses; this device never has a conflict.
using System;

namespace Muneris.AppState
{
	public interface IAppStateCallback : IMunerisCallback { }

	public class AppStateBackupException : Exception { }
	public class AppStateRestoreException : Exception { }

	public class AppStateConflict
	{
		public void Replace() { }
		public void Restore() { }
	}
}
