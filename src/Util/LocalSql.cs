namespace Util
{
    /// <summary>
    /// 本地备用查询账户（LocalSql.xml 的根元素 &lt;LocalSql&gt;），由 XmlSerializerWrapper&lt;LocalSql&gt; 读取。
    /// 本库不读取其中任何字段，故不声明字段。
    /// </summary>
    public class LocalSql
    {
    }
}
