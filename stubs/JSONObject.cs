// Stand-in for the JSONObject asset: a JSON object parsed from text, read and changed by field
// name. The parsing is System.Text.Json's.
using System.Text.Json.Nodes;

public class JSONObject
{
    readonly JsonObject node;

    public JSONObject(string json) : this(JsonNode.Parse(json).AsObject())
    {
    }

    JSONObject(JsonObject node) { this.node = node; }

    /// <summary>The named object field, null when absent.</summary>
    public JSONObject GetField(string name) => node[name] is JsonObject field ? new JSONObject(field) : null;

    public bool GetBool(string name, bool fallback) => node[name] is JsonValue value && value.TryGetValue(out bool result) ? result : fallback;

    public string GetString(string name, string fallback) => node[name] is JsonValue value && value.TryGetValue(out string result) ? result : fallback;

    public void SetField(string name, bool value) => node[name] = value;

    public void RemoveField(string name) => node.Remove(name);
}
