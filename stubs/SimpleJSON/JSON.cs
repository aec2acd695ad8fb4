// Stand-in for SimpleJSON (a JSON reader copied into Unity projects, not served as a package): the
// parsing is handed to System.Text.Json.
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string text)
		{
			return new JSONNode(JsonDocument.Parse(text).RootElement);
		}
	}

	public class JSONNode
	{
		private JsonElement? element;

		public JSONNode(JsonElement? element)
		{
			this.element = element;
		}

		// A missing key gives an empty node, which reads as null.
		public JSONNode this[string key]
		{
			get { return new JSONNode(element?.ValueKind == JsonValueKind.Object && element.Value.TryGetProperty(key, out JsonElement e) ? e : null); }
		}

		public static implicit operator string(JSONNode node)
		{
			return node.element?.ValueKind == JsonValueKind.String ? node.element.Value.GetString() : node.element?.ToString();
		}
	}
}
