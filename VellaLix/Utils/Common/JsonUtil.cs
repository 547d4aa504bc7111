using System;
using Newtonsoft.Json;

namespace VellaLix.Utils.Common
{
    /// <summary>
    /// JSON text to and from objects; a text that does not parse gives null.
    /// </summary>
    public class JsonUtil
    {
        public static string toJson(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public static object toObject(string json, Type type)
        {
            try
            {
                return JsonConvert.DeserializeObject(json, type);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        public static T toObject<T>(string json)
        {
            return (T)(toObject(json, typeof(T)) ?? default(T));
        }
    }
}
