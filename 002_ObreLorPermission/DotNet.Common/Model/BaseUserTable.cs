/*
 * Names of the user table and its columns, read by BaseUserDao at login and when building a
 * BaseUserInfo. The company, department and workgroup columns hold organization IDs that are
 * resolved to full names. The administrator column counts as true only when it reads "1".
 */
namespace DotNet.Common.Model
{
    /// <summary>
    /// 用户表
    /// </summary>
    public class BaseUserTable
    {
        public static string TableName = "BaseUser";

        // 主键
        public static string FieldID = "ID";

        // 用户名
        public static string FieldUserName = "UserName";

        // 姓名
        public static string FieldRealName = "RealName";

        // 密码
        public static string FieldUserPassword = "UserPassword";

        // 公司主键
        public static string FieldCompanyID = "CompanyID";

        // 部门主键
        public static string FieldDepartmentID = "DepartmentID";

        // 工作组主键
        public static string FieldWorkgroupID = "WorkgroupID";

        // 是否超级管理员
        public static string FieldIsAdministrator = "IsAdministrator";
    }
}
