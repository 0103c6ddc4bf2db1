/*
 * Converts a value of type T to indented JSON text and back, handing the text to and from the
 * JsonIoLayer it was built with; all adapters share one settings object.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Assets.Scripts.Model {
    /// <summary>
    /// A uniform IO adapter for storing data as json in both mobile and editor environments.
    /// </summary>
    public class JsonAdapter<T> {
        /// <summary>
        /// Enums are written as names, and Replace makes stored collections overwrite ones a
        /// constructor already filled rather than being merged into them.
        /// </summary>
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings {
            DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate,
            Converters = { new StringEnumConverter() },
            Formatting = Formatting.Indented,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor
        };

        public readonly JsonIoLayer layer;

        public JsonAdapter(JsonIoLayer layer) {
            this.layer = layer;
        }

        public T Read() {
            return JsonConvert.DeserializeObject<T>(layer.Read(), Settings);
        }

        public void Write(T value) {
            layer.Write(JsonConvert.SerializeObject(value, Settings));
        }
    }
}
