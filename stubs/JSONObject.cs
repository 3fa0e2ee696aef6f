// Stand-in for JSONObject for Unity (Defective Studios): reads JSON through Newtonsoft.Json into
// the same shape: an object's values in list with their names in keys, an array's items in list,
// a string in str.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class JSONObject
{
	public List<JSONObject> list = new List<JSONObject>();
	public List<string> keys = new List<string>();
	public string str;

	public JSONObject(string json) : this(JToken.Parse(json))
	{
	}

	JSONObject(JToken token)
	{
		if (token is JObject)
		{
			foreach (JProperty p in ((JObject)token).Properties())
			{
				keys.Add(p.Name);
				list.Add(new JSONObject(p.Value));
			}
		}
		else if (token is JArray)
		{
			foreach (JToken t in (JArray)token) list.Add(new JSONObject(t));
		}
		else if (token.Type == JTokenType.String) str = (string)token;
	}

	public bool HasField(string name)
	{
		return keys.Contains(name);
	}

	public JSONObject GetField(string name)
	{
		int i = keys.IndexOf(name);
		return i < 0 ? null : list[i];
	}
}
