/*
 * Names of the module table and its columns. Modules are matched to permissions through Code.
 */
namespace DotNet.Common.Model
{
    /// <summary>
    /// 模块表
    /// </summary>
    public class BaseModuleTable
    {
        public static string TableName = "BaseModule";

        // 编号
        public static string FieldCode = "Code";

        // 是否有效
        public static string FieldEnabled = "Enabled";

        // 排序码
        public static string FieldSortCode = "SortCode";
    }
}
