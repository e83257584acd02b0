// Replacement for Jayrock.Json.Conversion.JsonConvert: writes an object as JSON through Newtonsoft.Json; members holding a delegate (a request's callback) are left out.
using System;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Jayrock.Json.Conversion
{
	public static class JsonConvert
	{
		static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new NoDelegates() };

		public static string ExportToString(object value)
		{
			return Newtonsoft.Json.JsonConvert.SerializeObject(value, settings);
		}

		class NoDelegates : DefaultContractResolver
		{
			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty property = base.CreateProperty(member, memberSerialization);
				if (typeof(Delegate).IsAssignableFrom(property.PropertyType))
					property.ShouldSerialize = o => false;
				return property;
			}
		}
	}
}
