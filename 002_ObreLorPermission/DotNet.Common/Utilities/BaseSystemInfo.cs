namespace DotNet.Common.Utilities
{
    /// <summary>
    /// 系统的设置
    /// </summary>
    public static class BaseSystemInfo
    {
        // 是否检查在线状态
        public static bool CheckOnLine = false;

        // Cookie 中是否保存密码
        public static bool SavePassword = false;

        // 数据库连接串
        public static string DbConnection = string.Empty;
    }
}
