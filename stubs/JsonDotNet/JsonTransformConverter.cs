// Stand-in for the JSON .NET for Unity asset (JsonDotNet.Extras.CustomConverters): writes a Transform as its name and position.
using System;
using Newtonsoft.Json;
using UnityEngine;

namespace JsonDotNet.Extras.CustomConverters
{
    public class JsonTransformConverter : JsonConverter
    {
        public override bool CanRead
        {
            get { return false; }
        }

        public override bool CanConvert(Type objectType)
        {
            return typeof(Transform).IsAssignableFrom(objectType);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            Transform trans = (Transform)value;
            writer.WriteStartObject();
            writer.WritePropertyName("name");
            writer.WriteValue(trans.name);
            writer.WritePropertyName("position");
            writer.WriteStartObject();
            writer.WritePropertyName("x");
            writer.WriteValue(trans.position.x);
            writer.WritePropertyName("y");
            writer.WriteValue(trans.position.y);
            writer.WritePropertyName("z");
            writer.WriteValue(trans.position.z);
            writer.WriteEndObject();
            writer.WriteEndObject();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            throw new NotSupportedException("JsonTransformConverter only writes");
        }
    }
}
