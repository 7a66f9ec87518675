/*
 * 修改.config文件的appSettings；程序只在启动时读取配置，改动在下次启动时生效
 */
using System.Xml;

namespace CallerServer
{
    public class AppConfig
    {
        private string path;
        private XmlDocument doc = new XmlDocument();

        public AppConfig(string path)
        {
            this.path = path;
            doc.Load(path);
        }

        /// <summary>
        /// 设置appSettings中的键值
        /// </summary>
        /// <param name="key">键</param>
        /// <param name="value">值</param>
        /// <param name="defaultValue">值为空时使用的默认值</param>
        public void SetAppSettingsNode(string key, string value, string defaultValue)
        {
            XmlElement appSettings = (XmlElement)doc.SelectSingleNode("/configuration/appSettings");
            if (appSettings == null)
                appSettings = (XmlElement)doc.DocumentElement.AppendChild(doc.CreateElement("appSettings"));
            XmlElement node = (XmlElement)appSettings.SelectSingleNode("add[@key='" + key + "']");
            if (node == null)
            {
                node = (XmlElement)appSettings.AppendChild(doc.CreateElement("add"));
                node.SetAttribute("key", key);
            }
            node.SetAttribute("value", string.IsNullOrEmpty(value) ? defaultValue : value);
        }

        public void Save()
        {
            doc.Save(path);
        }
    }
}
