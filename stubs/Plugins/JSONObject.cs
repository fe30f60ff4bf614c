// Stands in for JSONObject (Matt Schoen's JSON parser); parsing is done by System.Text.Json.
using System.Text.Json;
using System.Text.Json.Nodes;

public class JSONObject
{
	JsonNode node;
	public string str;

	// Text that does not parse gives an empty object, as in the original.
	public JSONObject(string str)
	{
		try { node = JsonNode.Parse(str); } catch (JsonException) { }
		Init();
	}

	JSONObject(JsonNode n) { node = n; Init(); }

	void Init()
	{
		if (node is JsonValue v && v.TryGetValue(out string s)) str = s;
	}

	public JSONObject this[string key] { get { return node is JsonObject o && o[key] != null ? new JSONObject(o[key]) : null; } }

	public JSONObject this[int index] { get { return node is JsonArray a && index >= 0 && index < a.Count && a[index] != null ? new JSONObject(a[index]) : null; } }
}
