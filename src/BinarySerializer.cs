using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Binary form of [Serializable] classes (PlayerStatData, SavingData) for prefs and cloud saves.
/// </summary>
public static class BinarySerializer
{
    static BinarySerializer()
    {
        // On .NET 9 and later the formatter (package System.Runtime.Serialization.Formatters)
        // works only once the application opts in.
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

        using (MemoryStream stream = new MemoryStream(bytes))
        {
            return (T)formatter.Deserialize(stream);
        }
    }
}
