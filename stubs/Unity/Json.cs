// Stand-in for UnityEngine (Unity engine): JsonUtility over Newtonsoft.Json, following the engine's serialization rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = new UnityContractResolver(),
            NullValueHandling = NullValueHandling.Ignore,          // a null in the JSON keeps the field's default
            ObjectCreationHandling = ObjectCreationHandling.Replace, // lists are replaced, not appended to
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            EqualityComparer = ReferenceEqualityComparer.Instance,   // reference loops by identity, not Equals
        });

        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        // Only objects serialize: null gives "", a primitive, string or collection gives "{}".
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            if (!UnityContractResolver.IsObjectType(obj.GetType())) return "{}";
            var sw = new StringWriter();
            using (var writer = new JsonTextWriter(sw))
            {
                writer.Formatting = prettyPrint ? Formatting.Indented : Formatting.None;
                writer.Indentation = 4;
                serializer.Serialize(writer, obj);
            }
            return sw.ToString();
        }

        public static T FromJson<T>(string json)
        {
            object obj = FromJson(json, typeof(T));
            return obj == null ? default(T) : (T)obj;
        }

        /// <summary>
        /// There is no check of the type here, unlike Unity, which throws for a type derived from
        /// UnityEngine.Object.
        /// </summary>
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            using (var reader = new JsonTextReader(new StringReader(json)))
                return serializer.Deserialize(reader, type);
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json)) return;
            using (var reader = new JsonTextReader(new StringReader(json)))
                serializer.Populate(reader, objectToOverwrite);
        }
    }

    // The engine's rules: public fields and [SerializeField] fields, base class first; no properties; not static,
    // const, readonly or [NonSerialized]; field types: primitives, string, enums, [Serializable] classes/structs,
    // arrays and List<T> of those. Dictionaries, delegates, interfaces and UnityEngine.Object references are skipped.
    // Writing, a null string gives "", a null list/array [] and a null class a default instance.
    class UnityContractResolver : DefaultContractResolver
    {
        public UnityContractResolver()
        {
            IgnoreSerializableInterface = true;
            IgnoreSerializableAttribute = true;
        }

        internal static bool IsObjectType(Type t)
        {
            if (t.IsPrimitive || t == typeof(string) || t.IsEnum || t == typeof(decimal)) return false;
            if (typeof(IEnumerable).IsAssignableFrom(t)) return false;
            return true;
        }

        protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
        {
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                chain.Insert(0, t);
            var props = new List<JsonProperty>();
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerializedField(f)) continue;
                    JsonProperty p = CreateProperty(f, memberSerialization);
                    p.PropertyName = f.Name;
                    p.Readable = true;
                    p.Writable = true;
                    p.Ignored = false;
                    p.ValueProvider = new DefaultingValueProvider(f, p.ValueProvider);
                    props.Add(p);
                }
            }
            return props;
        }

        static bool IsSerializedField(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
            return IsSupportedType(f.FieldType);
        }

        internal static bool IsSupportedType(Type t)
        {
            if (t.IsPrimitive) return t != typeof(IntPtr) && t != typeof(UIntPtr);
            if (t == typeof(string) || t.IsEnum) return true;
            Type element = ElementType(t);
            if (element != null)
                return ElementType(element) == null && IsSupportedType(element);
            // A field that refers to an engine object is dropped here, while Unity writes such a
            // reference as its instance ID.
            if (typeof(Object).IsAssignableFrom(t)) return false;
            if (t.IsInterface || t.IsAbstract || t.IsPointer || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (typeof(IDictionary).IsAssignableFrom(t)) return false;
            if (t.Assembly == typeof(object).Assembly) return false;  // DateTime, Nullable<>, other BCL types
            return (t.Attributes & TypeAttributes.Serializable) != 0;
        }

        // The element type of T[] or List<T>; null for anything else.
        internal static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 ? t.GetElementType() : typeof(void);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        // A class that can reach itself through its fields is left null when null (the engine stops at a depth
        // limit there instead).
        static readonly Dictionary<Type, bool> recursive = new Dictionary<Type, bool>();

        internal static bool IsRecursive(Type t)
        {
            lock (recursive)
            {
                bool result;
                if (!recursive.TryGetValue(t, out result))
                {
                    result = Reaches(t, t, new HashSet<Type>());
                    recursive[t] = result;
                }
                return result;
            }
        }

        static bool Reaches(Type from, Type target, HashSet<Type> seen)
        {
            for (Type t = from; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerializedField(f)) continue;
                    Type ft = ElementType(f.FieldType) ?? f.FieldType;
                    if (ft.IsPrimitive || ft == typeof(string) || ft.IsEnum) continue;
                    if (ft == target) return true;
                    if (seen.Add(ft) && Reaches(ft, target, seen)) return true;
                }
            }
            return false;
        }
    }

    class DefaultingValueProvider : IValueProvider
    {
        readonly FieldInfo field;
        readonly IValueProvider inner;

        public DefaultingValueProvider(FieldInfo field, IValueProvider inner)
        {
            this.field = field;
            this.inner = inner;
        }

        public void SetValue(object target, object value)
        {
            inner.SetValue(target, value);
        }

        public object GetValue(object target)
        {
            object value = inner.GetValue(target);
            if (value != null) return value;
            Type t = field.FieldType;
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (UnityContractResolver.ElementType(t) != null) return Activator.CreateInstance(t);
            if (t.IsClass && !UnityContractResolver.IsRecursive(t))
            {
                return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true)
                    : RuntimeHelpers.GetUninitializedObject(t);
            }
            return null;
        }
    }
}
