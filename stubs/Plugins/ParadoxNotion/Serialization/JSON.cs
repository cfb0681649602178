// Stand-in for the NodeCanvas plug-in (its ParadoxNotion serialization): JSON text to objects, handed on to Newtonsoft.Json.
using Newtonsoft.Json;

namespace ParadoxNotion.Serialization
{
	public static class JSON
	{
		public static T Deserialize<T>(string json)
		{
			return JsonConvert.DeserializeObject<T>(json);
		}
	}
}
