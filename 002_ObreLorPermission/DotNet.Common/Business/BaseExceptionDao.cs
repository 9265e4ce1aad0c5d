/*
 * Writes one row per call to the exception table, holding a new GUID key, the exception's message
 * and stack trace, the user's ID and the current local time. The column names come from
 * BaseExceptionTable, while the parameter names in VALUES are fixed, so the two lists must stay in
 * step.
 */
using System;
using System.Data;
using DotNet.Common.DbUtilities;
using DotNet.Common.Model;
using DotNet.Common.Utilities;

namespace DotNet.Common.Business
{
    /// <summary>
    /// 异常记录
    /// </summary>
    public class BaseExceptionDao
    {
        // 记录异常的消息、堆栈、用户和时间
        public static void LogException(IDbHelper dbHelper, BaseUserInfo userInfo, Exception exception)
        {
            string sql = " INSERT INTO " + BaseExceptionTable.TableName
                       + " (" + BaseExceptionTable.FieldID + ", " + BaseExceptionTable.FieldMessage + ", " + BaseExceptionTable.FieldStackTrace + ", " + BaseExceptionTable.FieldCreateUserID + ", " + BaseExceptionTable.FieldCreateDate + ")"
                       + " VALUES (@ID, @Message, @StackTrace, @CreateUserID, @CreateDate) ";
            // userInfo and exception must not be null. A null StackTrace, which an exception that
            // was never thrown has, is stored as NULL when the PostgreSQL helper builds the
            // parameter.
            dbHelper.ExecuteNonQuery(sql, new IDbDataParameter[] {
                dbHelper.MakeParameter("ID", Guid.NewGuid().ToString()),
                dbHelper.MakeParameter("Message", exception.Message),
                dbHelper.MakeParameter("StackTrace", exception.StackTrace),
                dbHelper.MakeParameter("CreateUserID", userInfo.ID),
                dbHelper.MakeParameter("CreateDate", DateTime.Now) });
        }
    }
}
