/*
 * Converts objects to JSON text and back, creating a fresh JavaScriptSerializer on each call, so
 * the two methods share no state.
 */
using System.Web.Script.Serialization;

namespace System.Web.Mvc.Extensions.Common
{
    internal class JsonUtil
    {
        public static string ToJson(object obj)
        {
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            return serializer.Serialize(obj);
        }

        public static T ToObject<T>(string json)
        {
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            // Malformed JSON text makes Deserialize throw, and nothing here catches it.
            return serializer.Deserialize<T>(json);
        }
    }
}
