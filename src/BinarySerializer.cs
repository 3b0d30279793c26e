using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Binary form of [Serializable] classes (PlayerStatData, SavingData) for prefs and cloud saves.
/// Reading accepts only the game's own types and plain data types of the base library, so a
/// tampered save cannot make the formatter build anything else.
/// </summary>
public static class BinarySerializer
{
    static BinarySerializer()
    {
        // On .NET 9 and later the formatter (package System.Runtime.Serialization.Formatters)
        // works only once the application opts in; the binder below keeps reading safe.
        AppContext.SetSwitch("System.Runtime.Serialization.EnableUnsafeBinaryFormatterSerialization", true);
    }

    public static byte[] SerializeData<T>(T data)
    {
        BinaryFormatter formatter = new BinaryFormatter();

        using (MemoryStream stream = new MemoryStream())
        {
            formatter.Serialize(stream, data);
            return stream.ToArray();
        }
    }

    /// <summary>
    /// Throws on bytes that are not a serialized T; callers fall back to fresh data.
    /// </summary>
    public static T DeserealizeData<T>(byte[] bytes)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        formatter.Binder = new SaveDataBinder();

        using (MemoryStream stream = new MemoryStream(bytes))
        {
            return (T)formatter.Deserialize(stream);
        }
    }

    sealed class SaveDataBinder : SerializationBinder
    {
        static readonly HashSet<string> libraryGenerics = new HashSet<string>
        {
            "System.Collections.Generic.Dictionary`2",
            "System.Collections.Generic.List`1",
            "System.Collections.Generic.KeyValuePair`2",
            "System.Collections.Generic.GenericEqualityComparer`1",
            "System.Collections.Generic.NullableEqualityComparer`1",
            "System.Collections.Generic.ObjectEqualityComparer`1",
            "System.Collections.Generic.EnumEqualityComparer`1",
            "System.Nullable`1"
        };

        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName, false);

            if (type == null || !IsAllowed(type))
            {
                throw new SerializationException("Saved data holds a type that is not allowed: " + typeName);
            }

            return type;
        }

        static bool IsAllowed(Type type)
        {
            if (type.IsArray)
                return IsAllowed(type.GetElementType());

            if (type.Assembly == typeof(BinarySerializer).Assembly)
            {
                if (!type.IsGenericType)
                    return true;
            }
            else if (type.Assembly != typeof(object).Assembly)
            {
                return false;
            }
            else if (type.IsGenericType)
            {
                if (!libraryGenerics.Contains(type.GetGenericTypeDefinition().FullName))
                    return false;
            }
            else
            {
                return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                    || type == typeof(DateTime) || type == typeof(TimeSpan);
            }

            foreach (Type argument in type.GetGenericArguments())
            {
                if (!IsAllowed(argument))
                    return false;
            }

            return true;
        }
    }
}
