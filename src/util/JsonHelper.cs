/*
 * Wraps Json.NET behind one shared instance from getInstance(). The tests use it to put a
 * JSON-encoded object into a SOAP header and to read the reply's header back.
 */
namespace vs.com.galretro.dds.util.wcf.util
{
    using Newtonsoft.Json;

    /// <summary>
    /// JSON 的序列化
    /// </summary>
    public class JsonHelper
    {
        private static readonly JsonHelper s_single = new JsonHelper();

        /// <summary>
        /// 取得 JsonHelper 的單例
        /// </summary>
        public static JsonHelper getInstance()
        {
            return s_single;
        }

        public string Serialize(object o)
        {
            return JsonConvert.SerializeObject(o);
        }

        public T Deserialize<T>(string s)
        {
            return JsonConvert.DeserializeObject<T>(s);
        }
    }
}
