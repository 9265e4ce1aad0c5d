/*
 * Base for the data-access classes. A subclass sets CurrentTableName in its constructor, and the
 * shared query helpers then build SQL against that table through the injected IDbHelper. Field
 * values are always bound as @-named parameters, and results come back as a DataTable or a string
 * array.
 */
using System.Data;
using DotNet.Common.DbUtilities;
using DotNet.Common.Utilities;

namespace DotNet.Common.Business
{
    /// <summary>
    /// 数据访问的基类
    /// </summary>
    public class BaseDao
    {
        /// <summary>
        /// The helper belongs to the caller. BaseDao never opens or closes it, so connection
        /// handling for each query is left to the helper.
        /// </summary>
        public IDbHelper DbHelper = null;

        public BaseUserInfo UserInfo = null;

        /// <summary>
        /// The subclass constructor must set this before any GetDT or GetProperty call.
        /// </summary>
        public string CurrentTableName = string.Empty;

        public BaseDao(IDbHelper dbHelper, BaseUserInfo userInfo)
        {
            this.DbHelper = dbHelper;
            this.UserInfo = userInfo;
        }

        // 获取全部数据
        public DataTable GetDT()
        {
            return this.DbHelper.Fill(" SELECT * FROM " + this.CurrentTableName, null);
        }

        // 获取字段等于该值的数据
        public DataTable GetDT(string fieldName, string fieldValue)
        {
            // The field name is both the column and the parameter name, so GetDT("UserName",
            // "abc") builds "... WHERE UserName = @UserName" with @UserName bound to "abc".
            string sql = " SELECT * FROM " + this.CurrentTableName + " WHERE " + fieldName + " = @" + fieldName;
            return this.DbHelper.Fill(sql, new IDbDataParameter[] { this.DbHelper.MakeParameter(fieldName, fieldValue) });
        }

        // 获取某条记录的某个字段，各表的主键都是 ID，没有该记录时为空
        public string GetProperty(string id, string targetField)
        {
            DataTable dataTable = this.GetDT("ID", id);
            // Only the first matching row is read. A missing row gives an empty string, while a
            // field name the table lacks throws.
            return dataTable.Rows.Count == 0 ? string.Empty : dataTable.Rows[0][targetField].ToString();
        }

        // 执行查询，返回第一列的值
        protected string[] GetArray(string sql, IDbDataParameter[] dbParameters)
        {
            DataTable dataTable = this.DbHelper.Fill(sql, dbParameters);
            string[] values = new string[dataTable.Rows.Count];
            for (int i = 0; i < values.Length; i++)
            {
                // Each row contributes its first column as text, so 3 rows give 3 entries in row
                // order; a DBNull cell becomes an empty string.
                values[i] = dataTable.Rows[i][0].ToString();
            }
            return values;
        }
    }
}
