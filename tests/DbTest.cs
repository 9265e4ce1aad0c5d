/*
 * Gives database tests a shared helper: Insert adds a row with positional @P parameters and
 * records it, and Dispose deletes every recorded row by matching all its values, then clears
 * demouser's company, department and workgroup.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DotNet.Common.DbUtilities;
using DotNet.Common.Utilities;

namespace Security.Tests {
    // 数据库测试的基类：插入的行在测试结束时删除
    public class DbTest : IDisposable {
        protected IDbHelper DbHelper;

        private List<KeyValuePair<string, object[]>> rows = new List<KeyValuePair<string, object[]>>();

        static DbTest() {
            //与网站一样读取 Config.xml
            BaseConfiguration.Instance.GetSetting();
        }

        public DbTest() {
            this.DbHelper = DbHelperFactory.GetHelper();
        }

        //插入一行，值按表的字段顺序
        protected void Insert(string tableName, params object[] values) {
            // For three values this builds "@P0, @P1, @P2", which Execute binds by index.
            string names = string.Empty;
            for (int i = 0; i < values.Length; i++) {
                names += (i == 0 ? "@P" : ", @P") + i;
            }
            this.Execute(" INSERT INTO " + tableName + " VALUES (" + names + ")", values);
            this.rows.Add(new KeyValuePair<string, object[]>(tableName, values));
        }

        //执行 SQL，参数为 @P0、@P1 ...
        protected DataTable Execute(string sql, params object[] values) {
            IDbDataParameter[] dbParameters = new IDbDataParameter[values.Length];
            for (int i = 0; i < values.Length; i++) {
                dbParameters[i] = this.DbHelper.MakeParameter("P" + i, values[i]);
            }
            return this.DbHelper.Fill(sql, dbParameters);
        }

        public void Dispose() {
            foreach (KeyValuePair<string, object[]> row in this.rows) {
                // The always-false WHERE returns no rows but supplies the column names, matched to
                // the values by position.
                DataTable dataTable = this.Execute(" SELECT * FROM " + row.Key + " WHERE 1 = 0 ");
                string sql = " DELETE FROM " + row.Key + " WHERE 1 = 1 ";
                for (int i = 0; i < row.Value.Length; i++) {
                    // IS NOT DISTINCT FROM lets a null value match a null column, which plain =
                    // would not.
                    sql += " AND " + dataTable.Columns[i].ColumnName + " IS NOT DISTINCT FROM @P" + i;
                }
                this.Execute(sql, row.Value);
            }
            // Tests point demouser at inserted organizations; this undoes those links after every
            // test.
            this.Execute(" UPDATE BaseUser SET CompanyID = NULL, DepartmentID = NULL, WorkgroupID = NULL WHERE ID = @P0 ", "demouser");
        }
    }
}
