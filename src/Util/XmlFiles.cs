using System.Xml;

namespace Util
{
    /// <summary>
    /// 打开一个 XML 文件的 XmlDocument，按 XPath 取节点
    /// </summary>
    public class XmlFiles : XmlDocument
    {
        /// <summary>
        /// 加载文件；文件不存在或格式错误时抛异常
        /// </summary>
        public XmlFiles(string xmlFile)
        {
            Load(xmlFile);
        }

        /// <summary>第一个匹配的节点，没有时为 null</summary>
        public XmlNode FindNode(string xpath)
        {
            return SelectSingleNode(xpath);
        }

        /// <summary>第一个匹配节点的文本（InnerText）；没有匹配节点时抛 NullReferenceException</summary>
        public string GetNodeValue(string xpath)
        {
            return SelectSingleNode(xpath).InnerText;
        }

        /// <summary>第一个匹配节点的子节点，例如 "AutoUpdater/Files" 得到各个 File 节点</summary>
        public XmlNodeList GetNodeList(string xpath)
        {
            return SelectSingleNode(xpath).ChildNodes;
        }
    }
}
