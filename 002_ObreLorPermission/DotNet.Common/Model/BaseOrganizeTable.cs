/*
 * Names of the organization table and of the columns read when resolving a user's company,
 * department and workgroup.
 */
namespace DotNet.Common.Model
{
    /// <summary>
    /// 组织机构表
    /// </summary>
    public class BaseOrganizeTable
    {
        public static string TableName = "BaseOrganize";

        // 主键
        public static string FieldID = "ID";

        // 全称
        public static string FieldFullName = "FullName";
    }
}
