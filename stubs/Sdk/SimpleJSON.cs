// Stand-in for the parts of SimpleJSON that src's vendored SimpleJSON folder lacks: JSON.Parse and a JSONNode
// read by key and converted to string.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public class JSONNode
    {
        readonly JsonNode node;

        internal JSONNode(JsonNode node)
        {
            this.node = node;
        }

        /// <summary>The value under a key; a missing key gives a node that converts to null.</summary>
        public JSONNode this[string aKey]
        {
            get
            {
                JsonObject obj = node as JsonObject;
                return new JSONNode(obj == null ? null : obj[aKey]);
            }
        }

        public static implicit operator string(JSONNode d)
        {
            if (d == null || d.node == null)
                return null;
            if (d.node.GetValueKind() == JsonValueKind.String)
                return d.node.GetValue<string>();
            return d.node.ToJsonString();
        }
    }

    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return new JSONNode(JsonNode.Parse(aJSON));
        }
    }
}
