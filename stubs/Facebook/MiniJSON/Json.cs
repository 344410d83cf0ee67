// Stand-in for the MiniJSON parser that the Facebook SDK carries: hands the parsing to System.Text.Json
// and returns what the callers cast: objects as IDictionary, arrays as IList, strings, numbers (long or
// double), bool and null.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Facebook.MiniJSON {

	public static class Json {

		public static object Deserialize(string json) {
			using(JsonDocument d = JsonDocument.Parse(json)) return Valor(d.RootElement);
		}

		static object Valor(JsonElement e) {
			switch(e.ValueKind) {
				case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Valor(p.Value));
				case JsonValueKind.Array: return e.EnumerateArray().Select(Valor).ToList();
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: long l; return e.TryGetInt64(out l) ? (object) l : e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
	}
}
