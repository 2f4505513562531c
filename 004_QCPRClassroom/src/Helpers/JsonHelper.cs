/*
 * Wraps Newtonsoft.Json. Serialization writes indented JSON with DateTime values converted to UTC,
 * while deserialization uses the library's default settings.
 */
using Newtonsoft.Json;

namespace QCPRClassroom.Helpers
{
    public static class JsonHelper
    {
        public static string SerializeObject<T>(T item)
        {
            var jsonSerializerSettings = new JsonSerializerSettings()
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Utc
            };
            
            return JsonConvert.SerializeObject(item, Formatting.Indented, jsonSerializerSettings);
        }
        public static T DeserializeObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
