// Stands in for the game's JSON reader library (Com.Viperstudio.Utils.Json); parsing is handed on to System.Text.Json.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Com.Viperstudio.Utils {
	public static class Json {
		// Objects become Dictionary<string, object>, arrays List<object>, integers long, other numbers double.
		public static object Deserialize (TextReader reader) {
			using (JsonDocument doc = JsonDocument.Parse (reader.ReadToEnd ())) {
				return Convert (doc.RootElement);
			}
		}

		static object Convert (JsonElement e) {
			switch (e.ValueKind) {
			case JsonValueKind.Object:
				Dictionary<string, object> dict = new Dictionary<string, object> ();
				foreach (JsonProperty p in e.EnumerateObject ()) dict [p.Name] = Convert (p.Value);
				return dict;
			case JsonValueKind.Array:
				List<object> list = new List<object> ();
				foreach (JsonElement item in e.EnumerateArray ()) list.Add (Convert (item));
				return list;
			case JsonValueKind.String: return e.GetString ();
			case JsonValueKind.Number:
				long l;
				if (e.TryGetInt64 (out l)) return l;
				return e.GetDouble ();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
			}
		}
	}
}
