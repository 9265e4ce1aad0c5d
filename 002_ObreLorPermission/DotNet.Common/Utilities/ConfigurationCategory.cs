namespace DotNet.Common.Utilities
{
    /// <summary>
    /// 配置的来源
    /// </summary>
    public enum ConfigurationCategory
    {
        XmlFile
    }
}
