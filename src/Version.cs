/// <summary>
/// Exposes one public static string field that any code can read or overwrite.
/// </summary>
public class Version
{
	public static string date = "2015.06.23 17:16";
}
