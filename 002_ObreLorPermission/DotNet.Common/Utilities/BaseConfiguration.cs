/*
 * Loads settings from Config.xml in the application's base directory. It fills the static
 * connection string and password flag in BaseSystemInfo and the web service credentials on the
 * singleton. GetSetting must run before DbHelperFactory creates a helper.
 */
using System;
using System.IO;
using System.Xml;

namespace DotNet.Common.Utilities
{
    /// <summary>
    /// 读取配置
    /// </summary>
    public class BaseConfiguration
    {
        public static BaseConfiguration Instance = new BaseConfiguration();

        public ConfigurationCategory ConfigurationFrom = ConfigurationCategory.XmlFile;

        public string WebServiceUsername = string.Empty;

        public string WebServicePassword = string.Empty;

        // 从程序目录的 Config.xml 读取配置
        public void GetSetting()
        {
            XmlDocument xmlDocument = new XmlDocument();
            // Throws if the file is missing. Each lookup below also throws on InnerText if its
            // element is absent.
            xmlDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config.xml"));
            BaseSystemInfo.DbConnection = xmlDocument.SelectSingleNode("/Config/DbConnection").InnerText;
            // Only "true" or "false", in any letter case, is accepted; any other text makes
            // bool.Parse throw.
            BaseSystemInfo.SavePassword = bool.Parse(xmlDocument.SelectSingleNode("/Config/SavePassword").InnerText);
            this.WebServiceUsername = xmlDocument.SelectSingleNode("/Config/WebServiceUsername").InnerText;
            this.WebServicePassword = xmlDocument.SelectSingleNode("/Config/WebServicePassword").InnerText;
        }
    }
}
