/*
 * Names of the user-role link table, which maps user IDs to role IDs for role-based grants and
 * role-name lookups.
 */
namespace DotNet.Common.Model
{
    /// <summary>
    /// 用户角色表
    /// </summary>
    public class BaseUserRoleTable
    {
        public static string TableName = "BaseUserRole";

        // 用户主键
        public static string FieldUserID = "UserID";

        // 角色主键
        public static string FieldRoleID = "RoleID";
    }
}
