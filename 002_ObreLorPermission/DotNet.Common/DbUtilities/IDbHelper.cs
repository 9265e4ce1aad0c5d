/*
 * Database access contract used by the DAOs: open and close a connection, manage a transaction,
 * and run SQL whose @-named parameters are built with MakeParameter. The shown callers build each
 * parameter with the same helper that runs the query.
 */
using System.Data;

namespace DotNet.Common.DbUtilities
{
    /// <summary>
    /// 数据库访问接口
    /// </summary>
    public interface IDbHelper
    {
        void Open();

        void Close();

        void BeginTransaction();

        void CommitTransaction();

        void RollbackTransaction();

        int ExecuteNonQuery(string sqlQuery);

        int ExecuteNonQuery(string sqlQuery, IDbDataParameter[] dbParameters);

        object ExecuteScalar(string sqlQuery, IDbDataParameter[] dbParameters);

        DataTable Fill(string sqlQuery, IDbDataParameter[] dbParameters);

        // 生成参数，SQL 里写作 @名称
        IDbDataParameter MakeParameter(string targetField, object targetValue);
    }
}
