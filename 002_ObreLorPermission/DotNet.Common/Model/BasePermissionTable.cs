/*
 * Names of the permission table and its columns. Permission checks look up the ID by Code.
 */
namespace DotNet.Common.Model
{
    /// <summary>
    /// 权限表
    /// </summary>
    public class BasePermissionTable
    {
        public static string TableName = "BasePermission";

        // 主键
        public static string FieldID = "ID";

        // 编号
        public static string FieldCode = "Code";
    }
}
