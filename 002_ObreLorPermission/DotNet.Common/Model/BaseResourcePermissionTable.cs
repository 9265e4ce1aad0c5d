/*
 * Names of the resource-permission table and its columns. ResourceCategory holds a table name, so
 * renaming BaseUser or BaseRole changes which grant rows match.
 */
namespace DotNet.Common.Model
{
    /// <summary>
    /// 资源权限表
    /// </summary>
    public class BaseResourcePermissionTable
    {
        public static string TableName = "BaseResourcePermission";

        // 资源类别：BaseUser 或 BaseRole
        public static string FieldResourceCategory = "ResourceCategory";

        // 资源主键
        public static string FieldResourceID = "ResourceID";

        // 权限主键
        public static string FieldPermissionID = "PermissionID";
    }
}
