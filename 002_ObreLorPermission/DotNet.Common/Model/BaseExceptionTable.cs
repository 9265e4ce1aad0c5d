/*
 * Names of the exception table and its columns, used by BaseExceptionDao to build its insert.
 * Changing a value here changes the column name in the SQL.
 */
namespace DotNet.Common.Model
{
    /// <summary>
    /// 异常记录表
    /// </summary>
    public class BaseExceptionTable
    {
        public static string TableName = "BaseException";

        // 主键
        public static string FieldID = "ID";

        // 消息
        public static string FieldMessage = "Message";

        // 堆栈
        public static string FieldStackTrace = "StackTrace";

        // 用户主键
        public static string FieldCreateUserID = "CreateUserID";

        // 时间
        public static string FieldCreateDate = "CreateDate";
    }
}
