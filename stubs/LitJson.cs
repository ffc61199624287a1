// Stand-in for LitJson (not served by any registry here): the members the game uses, handing the work on to Newtonsoft.Json.
// As LitJson: public fields and properties are written, integers read as int (long when too big), registered exporters and
// importers are used for their types.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LitJson {
	public delegate void ExporterFunc<T>(T obj, JsonWriter writer);
	public delegate TValue ImporterFunc<TJson, TValue>(TJson input);

	public class JsonWriter {
		Newtonsoft.Json.JsonWriter writer;
		internal JsonWriter(Newtonsoft.Json.JsonWriter writer) { this.writer = writer; }
		/// <summary>
		/// Offers only Write(double). LitJson's own JsonWriter also writes ints, longs, strings and
		/// bools and starts objects and arrays, which a registered exporter here can't call.
		/// </summary>
		public void Write(double number) { writer.WriteValue(number); }
	}

	public class JsonData {
		JToken token;
		internal JsonData(JToken token) { this.token = token; }
		static JsonData wrap(JToken t) { return t == null || t.Type == JTokenType.Null ? null : new JsonData(t); }

		public JsonData this[string key] { get { var o = (JObject)token; if (!o.ContainsKey(key)) throw new KeyNotFoundException(key); return wrap(o[key]); } }
		public bool IsInt { get { return token.Type == JTokenType.Integer && (long)token >= int.MinValue && (long)token <= int.MaxValue; } }
		public bool IsString { get { return token.Type == JTokenType.String; } }
		public bool IsDouble { get { return token.Type == JTokenType.Float; } }

		T value<T>(bool holds, string what) {
			if (!holds) throw new InvalidCastException("Instance of JsonData doesn't hold " + what);
			return token.Value<T>();
		}
		public static explicit operator string(JsonData data) { return data.value<string>(data.IsString, "a string"); }
		public static explicit operator int(JsonData data) { return data.value<int>(data.IsInt, "an int"); }
		public static explicit operator long(JsonData data) { return data.value<long>(data.token.Type == JTokenType.Integer, "a long"); }
		public static explicit operator double(JsonData data) { return data.value<double>(data.IsDouble, "a double"); }
		public override string ToString() {
			switch (token.Type) {
				case JTokenType.Object: return "JsonData object";
				case JTokenType.Array: return "JsonData array";
				// Doubles print with the invariant culture here. LitJson's own ToString uses the
				// current culture, so a comma decimal separator can appear there but not here.
				case JTokenType.Float: return ((double)token).ToString(CultureInfo.InvariantCulture);
				case JTokenType.Boolean: return ((bool)token).ToString();
				default: return (string)token;
			}
		}
	}

	public static class JsonMapper {
		static Dictionary<Type, Action<object, JsonWriter>> exporters = new Dictionary<Type, Action<object, JsonWriter>>();
		static Dictionary<(Type, Type), Func<object, object>> importers = new Dictionary<(Type, Type), Func<object, object>>();
		static JsonSerializerSettings settings = new JsonSerializerSettings {
			Converters = { new Registered() }, DateParseHandling = DateParseHandling.None, ObjectCreationHandling = ObjectCreationHandling.Replace
		};

		public static void RegisterExporter<T>(ExporterFunc<T> exporter) { exporters[typeof(T)] = (o, w) => exporter((T)o, w); }
		public static void RegisterImporter<TJson, TValue>(ImporterFunc<TJson, TValue> importer) { importers[(typeof(TJson), typeof(TValue))] = o => importer((TJson)o); }

		public static string ToJson(object obj) { return JsonConvert.SerializeObject(obj, settings); }
		public static T ToObject<T>(string json) { return JsonConvert.DeserializeObject<T>(json, settings); }
		public static JsonData ToObject(string json) {
			using (var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
				return new JsonData(JToken.ReadFrom(reader));
		}

		// 登録された書き出し方・読み込み方を使う型
		class Registered : JsonConverter {
			public override bool CanConvert(Type type) { return exporters.ContainsKey(type) || importers.Keys.Any(k => k.Item2 == type); }
			public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, JsonSerializer serializer) {
				if (exporters.TryGetValue(value.GetType(), out var export)) export(value, new JsonWriter(writer));
				else writer.WriteValue(value);
			}
			public override object ReadJson(JsonReader reader, Type type, object existing, JsonSerializer serializer) {
				object v = reader.Value;
				if (v is long l && l >= int.MinValue && l <= int.MaxValue) v = (int)l;
				if (v != null && importers.TryGetValue((v.GetType(), type), out var import)) return import(v);
				return type.IsInstanceOfType(v) ? v : Convert.ChangeType(v, type, CultureInfo.InvariantCulture);
			}
		}
	}
}
