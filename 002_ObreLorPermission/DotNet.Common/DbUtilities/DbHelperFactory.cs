/*
 * Creates PostgreSQL helpers from the configured connection string and runs service work on a
 * connection opened before the call and closed after it. BaseSystemInfo.DbConnection must be
 * loaded before the first call.
 */
using System;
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

        // 服务用：新的连接打开后执行，结束时关闭
        public static T Execute<T>(Func<IDbHelper, T> run)
        {
            IDbHelper dbHelper = GetHelper();
            try
            {
                dbHelper.Open();
                return run(dbHelper);
            }
            finally
            {
                // Close runs even when run throws, so the exception still reaches the caller after
                // the connection is released.
                dbHelper.Close();
            }
        }
    }
}
