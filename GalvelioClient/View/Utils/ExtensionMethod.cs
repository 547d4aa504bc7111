/*
 * Extension method that copies an object by serializing it to memory and deserializing it back.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace GalvelioClient.View.Utils
{
    public static class ExtensionMethod
    {
        public static T DeepClone<T>(this T obj)
        {
            using (var ms = new MemoryStream())
            {
                var formatter = new BinaryFormatter();
                formatter.Serialize(ms, obj);
                // The stream is rewound so deserialization reads from the start.
                ms.Position = 0;
                return (T)formatter.Deserialize(ms);
            }
        }
    }
}
