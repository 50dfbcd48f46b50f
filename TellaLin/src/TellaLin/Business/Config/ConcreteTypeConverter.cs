using System;
using Newtonsoft.Json;

namespace TellaLin.Business.Config
{
    /// <summary>
    /// Newtonsoft converter that reads any target as TConcrete, so interface-typed members can be
    /// deserialised.
    /// </summary>
    public class ConcreteTypeConverter<TConcrete> : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            // Claims every type. Attach it only to the members it should serve.
            return true; //assume we can convert to anything
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            //explicitly specify the concrete type we want to create
            return serializer.Deserialize<TConcrete>(reader);
        }

        /// <summary>
        /// Serialising goes through the serializer again using the runtime type of the value.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            //use the default serialization
            serializer.Serialize(writer, value);
        }
    }
}
