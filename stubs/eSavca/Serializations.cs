// Stand-in for the maker's library (eSavca): saving an object graph to a file and loading it back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace eSavca.Utils.Serializations
{
    public enum DeserializeResultType
    {
        Success,
        FileError,
        DataError
    }

    public class DeserializeResult
    {
        public DeserializeResultType Type;
        public object Data;
    }

    /// <summary>
    /// Writes every instance field of the graph, private ones too, except [NonSerialized] ones, as
    /// binary serialization does; the file holds JSON with the root's type name. Loading builds objects
    /// without running their constructors, so [NonSerialized] fields come back as their defaults.
    /// </summary>
    public static class BinarySerializer
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            ContractResolver = new FieldsResolver(),
            ReferenceLoopHandling = ReferenceLoopHandling.Serialize,
            Formatting = Formatting.Indented
        };

        public static bool Serialize(object data, string path)
        {
            string json = JsonConvert.SerializeObject(data, typeof(object), Settings);
            File.WriteAllText(path, json);
            return true;
        }

        public static DeserializeResult Deserialize(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return new DeserializeResult { Type = DeserializeResultType.FileError };
            try
            {
                object data = JsonConvert.DeserializeObject(File.ReadAllText(path), typeof(object), Settings);
                if (data == null)
                    return new DeserializeResult { Type = DeserializeResultType.DataError };
                return new DeserializeResult { Type = DeserializeResultType.Success, Data = data };
            }
            catch (Exception)
            {
                return new DeserializeResult { Type = DeserializeResultType.DataError };
            }
        }

        private sealed class FieldsResolver : DefaultContractResolver
        {
            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                if (!objectType.IsAbstract && !objectType.IsInterface)
                    contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
                contract.DefaultCreatorNonPublic = false;
                contract.OverrideCreator = null;
                contract.CreatorParameters.Clear();
                return contract;
            }

            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> members = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if ((f.Attributes & FieldAttributes.NotSerialized) == 0)
                            members.Add(f);
                    }
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                FieldInfo field = (FieldInfo)member;
                // Fields of base classes may share a name with a derived one.
                property.PropertyName = field.DeclaringType.Name + "." + field.Name;
                property.Readable = true;
                property.Writable = true;
                property.Ignored = false;
                return property;
            }
        }
    }
}
