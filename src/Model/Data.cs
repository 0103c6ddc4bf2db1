/*
 * Wraps one JSON value of type T around a JsonIoLayer: Load reads and deserializes it, falling
 * back to the default factory, and Save writes it back and raises OnSave. Load always ends by
 * saving, so a missing or unreadable store is written back with the current value.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Assets.Scripts.Model
{
    public class Data<T>
    {
        /// <summary>
        /// Fields equal to their defaults are left out of the JSON and filled back in on read;
        /// enums are written by name.
        /// </summary>
        public static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings()
        {
            DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate,
            Converters = {new StringEnumConverter()},
            Formatting = Formatting.Indented,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor
        };
        private JsonIoLayer layer;
        private T _value;
        public T Value; 
        public event Action OnLoad = () => { };
        public event Action OnSave = () => { };

        public Data(JsonIoLayer layer, Func<T> defaultValueFactory = null)
        {
            this.layer = layer;
            this.DefaultValueFactory = defaultValueFactory;
            // Without a factory, Value stays default(T) until Load.
            if(DefaultValueFactory != null) Value = DefaultValueFactory();
        }

        private Func<T> DefaultValueFactory { get;  }

        public void Load()
        {
            try
            {
                Value = JsonConvert.DeserializeObject<T>(layer.Read(), JsonSettings);
                // A null result, such as from empty or "null" JSON, is replaced by a fresh factory
                // value.
                if(EqualityComparer<T>.Default.Equals(Value, default(T)) && DefaultValueFactory != null) Value = DefaultValueFactory();
                OnLoad();
            }
            catch (Exception)
            {
                Clear();
                OnLoad();
            }

            Save();
        }

        public void Save()
        {
            try
            {
                layer.Write(JsonConvert.SerializeObject(Value, JsonSettings));
            }
            catch (Exception)
            {
                // Write failures are swallowed, and OnSave then does not fire.
                return;
            }
            OnSave();
        }

        public void Clear()
        {
            if (DefaultValueFactory != null) Value = DefaultValueFactory();
            OnLoad();
            Save();
        }
    }
}
