// Stand-in for the Unity engine: JsonUtility (engine field rules) over Newtonsoft.Json, also used by Resources.Load.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, EngineJson.Settings());
        }
    }

    internal static class EngineJson
    {
        static readonly ContractResolver resolver = new ContractResolver();

        internal static JsonSerializerSettings Settings()
        {
            JsonSerializerSettings s = new JsonSerializerSettings
            {
                ContractResolver = resolver,
                ObjectCreationHandling = ObjectCreationHandling.Replace,
                MissingMemberHandling = MissingMemberHandling.Ignore,
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
                TypeNameHandling = TypeNameHandling.None,
                FloatFormatHandling = FloatFormatHandling.DefaultValue,
            };
            s.Converters.Add(new ObjectRefConverter());
            return s;
        }

        // Serializes the engine's fields only: public or [SerializeField], never properties.
        class ContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                return new List<MemberInfo>(SerializedFields.Of(objectType));
            }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = true;
                p.Writable = true;
                p.Ignored = false;
                return p;
            }
            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract c = base.CreateObjectContract(objectType);
                if (c.DefaultCreator == null && !objectType.IsAbstract && !objectType.IsInterface)
                    c.DefaultCreator = () => System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(objectType);
                return c;
            }
        }

        // Engine objects inside data: a string names the asset (a blank placeholder, or a registered prefab).
        class ObjectRefConverter : JsonConverter
        {
            /// <summary>
            /// This also matches the root value, so ToJson of a MonoBehaviour or ScriptableObject
            /// writes only its instanceID, unlike Unity, which writes that object's fields.
            /// </summary>
            public override bool CanConvert(Type t) { return typeof(Object).IsAssignableFrom(t); }
            public override bool CanRead { get { return true; } }
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                writer.WriteStartObject();
                writer.WritePropertyName("instanceID");
                writer.WriteValue(value == null ? 0 : ((Object)value).GetInstanceID());
                writer.WriteEndObject();
            }
            public override object ReadJson(JsonReader reader, Type t, object existing, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.String) return Resources.Asset((string)reader.Value, t);
                if (reader.TokenType != JsonToken.Null) serializer.Deserialize<Newtonsoft.Json.Linq.JToken>(reader);
                return null;
            }
        }
    }
}
