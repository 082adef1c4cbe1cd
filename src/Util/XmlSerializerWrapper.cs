using System;
using System.IO;
using System.Xml.Serialization;

namespace Util
{
    /// <summary>
    /// 从程序目录下的 "类型名.xml"（如 LocalSql.xml）用 XmlSerializer 读出一个 T。
    /// 文件不存在或内容不对时构造函数抛异常（ConfigInfo 捕获后 LocalSqlInfo 保持原值）。
    /// </summary>
    public class XmlSerializerWrapper<T>
    {
        public XmlSerializerWrapper()
        {
            string filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, typeof(T).Name + ".xml");
            using (FileStream fs = File.OpenRead(filePath))
            {
                Value = (T)new XmlSerializer(typeof(T)).Deserialize(fs);
            }
        }

        /// <summary>读出的对象</summary>
        public T Value { get; private set; }
    }
}
