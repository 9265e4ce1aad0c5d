using DotNet.Common.Utilities;

namespace DotNet.Common.DbUtilities
{
    /// <summary>
    /// 数据库访问的工厂
    /// </summary>
    public static class DbHelperFactory
    {
        // 按配置的连接串生成
        public static IDbHelper GetHelper()
        {
            return new PostgreSqlHelper(BaseSystemInfo.DbConnection);
        }
    }
}
