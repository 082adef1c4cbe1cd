/*
 * Client settings serialized as XML under the DormeVo.Commons namespace: a skin name, lists of
 * server addresses and login names, and an integer JJBProcessID.
 */
using System;
using System.Xml.Serialization;
using System.Collections.ObjectModel;

namespace DormeVo.Commons
{
    [XmlRootAttribute(Namespace = "DormeVo.Commons")]
    [Serializable]
    public  class LocalSettings
    {
        /// <summary>
        /// 皮肤名称
        /// </summary>
        public string SkinName { get; set; }
        public Collection<string> ServerAddresses { get; set; }
        public Collection<string> LoginNames { get; set; }
        public int JJBProcessID { get; set; }

        /// <summary>
        /// XmlSerializer runs this constructor first, so these defaults remain for any element
        /// missing from the file.
        /// </summary>
        public LocalSettings()
        {
            this.SkinName = "Office 2010 Blue";
            this.ServerAddresses = new Collection<string>();
            LoginNames = new Collection<string>();
            JJBProcessID = 0;
        }
    }
}
