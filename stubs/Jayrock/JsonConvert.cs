// Replacement for Jayrock.Json.Conversion.JsonConvert: writes an object as JSON through Newtonsoft.Json.
namespace Jayrock.Json.Conversion
{
	public static class JsonConvert
	{
		public static string ExportToString(object value)
		{
			return Newtonsoft.Json.JsonConvert.SerializeObject(value);
		}
	}
}
