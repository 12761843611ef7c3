// A small working replacement for the JSONObject JSON library: only the members this project calls, with parsing handed
// on to System.Text.Json.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

public class JSONObject
{
    public List<JSONObject> list = new List<JSONObject>();
    public List<string> keys = new List<string>();
    public string str;
    public float n;

    public JSONObject(string json) : this(JsonSerializer.Deserialize<JsonElement>(json)) { }

    JSONObject(JsonElement element)
    {
        switch (element.ValueKind)
        {
            case JsonValueKind.Object:
                foreach (var property in element.EnumerateObject())
                {
                    keys.Add(property.Name);
                    list.Add(new JSONObject(property.Value));
                }
                break;
            case JsonValueKind.Array:
                list = element.EnumerateArray().Select(item => new JSONObject(item)).ToList();
                break;
            case JsonValueKind.Number:
                n = element.GetSingle();
                break;
            case JsonValueKind.String:
                str = element.GetString();
                break;
        }
    }

    // null when the key is missing
    public JSONObject this[string key] => keys.Contains(key) ? list[keys.IndexOf(key)] : null;
    public JSONObject this[int index] => list[index];
}
