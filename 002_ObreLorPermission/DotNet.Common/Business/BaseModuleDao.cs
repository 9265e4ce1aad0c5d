/*
 * Data access for the module table, which adds to the inherited lookups a list of the modules a
 * user may open. A module counts as available when its Code equals the Code of a permission
 * granted to the user, either directly or through one of the user's roles.
 */
using System.Data;
using DotNet.Common.DbUtilities;
using DotNet.Common.Model;
using DotNet.Common.Utilities;

namespace DotNet.Common.Business
{
    /// <summary>
    /// 模块的数据访问
    /// </summary>
    public class BaseModuleDao : BaseDao
    {
        public BaseModuleDao(IDbHelper dbHelper, BaseUserInfo userInfo) : base(dbHelper, userInfo)
        {
            this.CurrentTableName = BaseModuleTable.TableName;
        }

        // 用户可用的模块：用户有与模块编号相同的权限
        public DataTable GetListByUser(string userID)
        {
            // Works through three nested levels: grant rows matching the user condition give
            // permission IDs, those IDs give permission codes, and modules are matched by code.
            // Only @UserID is bound, the single parameter UserResourceCondition uses.
            string sql = " SELECT * FROM " + BaseModuleTable.TableName
                       + " WHERE " + BaseModuleTable.FieldCode + " IN (SELECT " + BasePermissionTable.FieldCode + " FROM " + BasePermissionTable.TableName
                       + " WHERE " + BasePermissionTable.FieldID + " IN (SELECT " + BaseResourcePermissionTable.FieldPermissionID + " FROM " + BaseResourcePermissionTable.TableName
                       + " WHERE " + BaseResourcePermissionDao.UserResourceCondition + ")) ";
            return this.DbHelper.Fill(sql, new IDbDataParameter[] { this.DbHelper.MakeParameter("UserID", userID) });
        }
    }
}
