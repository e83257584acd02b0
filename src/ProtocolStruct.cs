/// <summary>
/// Conversions for DEPLOY_INFO.dir, written as ObjectInstallScript_NGUI writes it: 1 rotated, 2 not.
/// </summary>
public class ProtocolStruct
{
	public static int BoolConvertInt(bool rotated)
	{
		return rotated ? 1 : 2;
	}

	public static bool IntConvertBool(int dir)
	{
		return dir == 1;
	}
}
