/*
 * Helpers for filtering a DataTable's default view and for building a quoted list of IDs.
 */
using System.Data;

namespace DotNet.Common.Utilities
{
    /// <summary>
    /// 通用的数据处理
    /// </summary>
    public static class BaseBusinessLogic
    {
        // 只显示字段等于该值的行
        public static void SetFilter(DataTable dataTable, string fieldName, string fieldValue)
        {
            // The value is wrapped in single quotes, so ("Code", "A1") gives Code = 'A1'. The
            // filter stays on the table's DefaultView until it is replaced.
            dataTable.DefaultView.RowFilter = fieldName + " = '" + fieldValue + "'";
        }

        // 过滤后的行里是否有字段等于该值的
        public static bool Exists(DataTable dataTable, string fieldName, string fieldValue)
        {
            // Iterates DefaultView, so only rows passing the current RowFilter are checked, and
            // each is compared by the field's text form.
            foreach (DataRowView dataRowView in dataTable.DefaultView)
            {
                if (dataRowView[fieldName].ToString().Equals(fieldValue))
                {
                    return true;
                }
            }
            return false;
        }

        // 数组转为 'a','b' 的列表
        public static string ObjectsToList(string[] ids)
        {
            // {"1","2"} gives '1','2', while an empty array gives "", so callers must handle the
            // empty case.
            return ids.Length == 0 ? string.Empty : "'" + string.Join("','", ids) + "'";
        }
    }
}
