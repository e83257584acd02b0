/// <summary>
/// Build flags tested with ISVERSION(mask). The bit values are chosen (src uses them only by name or as
/// the literals 1, 16, 256, 4096 and 65536). This is a release Android build: debug logs (1, 256), the
/// log file (4096) and the cheat box (16) are off; the raid and co-op menus (65536) and the Android bit
/// are on.
/// </summary>
public class BuildVersion
{
	static int flags = 65536 | 2;

	public const int DEVELOPMENT = 256;
	public const int m_debug = 256;
	public const int HOMEKUKITEST = 256;
	public const int NONIOS_BIT = 256;

	public static bool ISVERSION(int mask)
	{
		return (flags & mask) != 0;
	}

	public enum BUILDOPTION { DEV_INGAME_LOG = 256 }
	public enum DEBUG_ENUM { LOG = 256 }
	public enum Type { SHOW_DEBUG_MSG = 256, WRITE_LOG = 4096 }

	public class BUILDVERSION { public const int TEST = 256; }
	public class Log { public const int Debug = 256; }
	public class SERVICE_MODE { public const int DEV_CLIENT = 256; }
	public class VERSION { public const int DevelopmentVersion = 256; }
	public class VersionEnum { public const int ANDROID = 2; }
}
