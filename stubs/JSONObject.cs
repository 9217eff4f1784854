// Replacement for JSONObject, a third-party JSON class that no package registry serves: the members
// the game calls, on System.Text.Json.
using System.Text.Json.Nodes;

public class JSONObject
{
    readonly JsonNode node;

    public JSONObject() { node = new JsonObject(); }

    public JSONObject(string json) : this(json, -2, false, false) { }

    /// <summary>maxDepth, storeExcessLevels and strict are accepted and left aside.</summary>
    public JSONObject(string json, int maxDepth, bool storeExcessLevels, bool strict) { node = JsonNode.Parse(json); }

    JSONObject(JsonNode node) { this.node = node; }

    public int Count
    {
        get
        {
            if (node is JsonArray array) return array.Count;
            return node is JsonObject obj ? obj.Count : 0;
        }
    }

    public JSONObject this[int index] { get { return new JSONObject(node is JsonArray a ? a[index] : node.AsObject().GetAt(index).Value); } }

    /// <summary>Null when the key is missing.</summary>
    public JSONObject this[string key]
    {
        get { return node is JsonObject obj && obj.TryGetPropertyValue(key, out JsonNode value) ? new JSONObject(value) : null; }
    }

    public string str { get { return node is JsonValue v && v.TryGetValue(out string s) ? s : null; } }
    public float n { get { return node is JsonValue v && v.TryGetValue(out double d) ? (float)d : 0; } }
    public float f { get { return n; } }

    public void AddField(string name, float value) { node[name] = value; }
    public void AddField(string name, int value) { node[name] = value; }
    public void AddField(string name, bool value) { node[name] = value; }
    public void AddField(string name, JSONObject value) { node[name] = value.node.DeepClone(); }

    public bool HasField(string name) { return node is JsonObject obj && obj.ContainsKey(name); }

    public override string ToString() { return node == null ? "null" : node.ToJsonString(); }
}
