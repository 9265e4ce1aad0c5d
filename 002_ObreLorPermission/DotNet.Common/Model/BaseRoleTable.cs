/*
 * Names of the role table and its columns. RealName is the value returned as a user's role names.
 */
namespace DotNet.Common.Model
{
    /// <summary>
    /// 角色表
    /// </summary>
    public class BaseRoleTable
    {
        public static string TableName = "BaseRole";

        // 主键
        public static string FieldID = "ID";

        // 角色名称
        public static string FieldRealName = "RealName";
    }
}
