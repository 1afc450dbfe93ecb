using Newtonsoft.Json;

namespace ValvaTo.Helper.Log
{
    /// <summary>
    /// Newtonsoft.Json conversions, callable as extensions or statically.
    /// </summary>
    public static class JsonHelper
    {
        public static string ToJson(this object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        /// <summary>
        /// Null or empty text gives the default of T.
        /// </summary>
        public static T? FromJson<T>(this string json, JsonSerializerSettings? settings = null)
        {
            if (string.IsNullOrEmpty(json))
                return default;
            return JsonConvert.DeserializeObject<T>(json, settings);
        }

        public static string JsonSerializerObject(object obj)
        {
            return JsonConvert.SerializeObject(obj, Formatting.Indented);
        }
    }
}
