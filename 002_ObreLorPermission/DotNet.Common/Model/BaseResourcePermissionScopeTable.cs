/*
 * Names of the permission-scope table and its target columns. The category holds a table name,
 * which is written inline into the scope queries.
 */
namespace DotNet.Common.Model
{
    /// <summary>
    /// 资源权限范围表，资源类别、资源主键、权限主键三个字段与资源权限表相同
    /// </summary>
    public class BaseResourcePermissionScopeTable
    {
        public static string TableName = "BaseResourcePermissionScope";

        // 对象类别：BaseOrganize、BaseRole 或 BaseUser
        public static string FieldTargetCategory = "TargetCategory";

        // 对象主键
        public static string FieldTargetID = "TargetID";
    }
}
