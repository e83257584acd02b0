/// <summary>
/// Static settings: version string, market, country, asset-bundle loading flag and data version.
/// </summary>
public class PatchVersion
{
	public static bool isLowVersion;

	public static string version = "1.0.1.18.0";
	public static MarketType marketType = MarketType.GOOGLE;
	public static CountryType countryType = CountryType.HONGKONG;
		
	public static bool 	isLoadAssetBundle = true;
		
	public static string dataVersion = "0";
}
