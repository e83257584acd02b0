// Replacement for JsonExSerializer's Serializer: reads JSON into the given type through Newtonsoft.Json.
using System;
using Newtonsoft.Json;

namespace JsonExSerializer
{
	public class Serializer
	{
		private readonly Type type;

		public Serializer(Type type)
		{
			this.type = type;
		}

		public object Deserialize(string input)
		{
			// Date-like text stays as the server sent it (string fields).
			return JsonConvert.DeserializeObject(input, type, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
		}
	}
}
