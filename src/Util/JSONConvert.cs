using Newtonsoft.Json;

namespace Util
{
    /// <summary>
    /// JSON 序列化（Newtonsoft.Json）
    /// </summary>
    public class JSONConvert
    {
        public static string GetJson<T>(T obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        /// <summary>
        /// 反序列化；文本不是有效 JSON 时返回 default(T)（CommonRollBack 以 null 判断失败）
        /// </summary>
        public static T JsonDeserialize<T>(string json)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch
            {
                return default(T);
            }
        }

        /// <summary>
        /// 反序列化；文本无效时抛出 Newtonsoft 的异常
        /// </summary>
        public static T Newtonsoft_JsonDeserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
