/*
 * Finds which organizations, roles or users a user may act on with a given permission. Each query
 * selects the distinct target IDs in the scope table, filtered by target category, by permission
 * code and by the same user-or-role condition used for resource permissions. It then binds @UserID
 * and @PermissionCode and returns the first column as a string array. The overall permission scope
 * is derived from the organization list alone.
 */
using DotNet.Common.DbUtilities;
using DotNet.Common.Model;
using DotNet.Common.Utilities;

namespace DotNet.Common.Business
{
    /// <summary>
    /// 资源权限范围：用户或角色可在哪些组织机构、角色、用户上使用某权限
    /// </summary>
    public class BaseResourcePermissionScopeDao : BaseDao
    {
        public BaseResourcePermissionScopeDao(IDbHelper dbHelper, BaseUserInfo userInfo) : base(dbHelper, userInfo)
        {
            this.CurrentTableName = BaseResourcePermissionScopeTable.TableName;
        }

        // 某类对象的主键的 SQL，参数 @UserID、@PermissionCode
        private string GetTargetIDsSql(string targetCategory)
        {
            // The category is quoted inline from a table-name constant, so BaseRole gives
            // "TargetCategory = 'BaseRole'". DISTINCT removes an ID granted both directly and
            // through a role.
            return " SELECT DISTINCT " + BaseResourcePermissionScopeTable.FieldTargetID + " FROM " + BaseResourcePermissionScopeTable.TableName
                 + " WHERE " + BaseResourcePermissionScopeTable.FieldTargetCategory + " = '" + targetCategory + "' AND "
                 + BaseResourcePermissionDao.PermissionCondition + " AND " + BaseResourcePermissionDao.UserResourceCondition;
        }

        private string[] GetTargetIDs(string sql, string userID, string permissionCode)
        {
            // Both the SQL conditions and the parameters come from BaseResourcePermissionDao, so
            // the names used in the conditions match the values bound here.
            return this.GetArray(sql, BaseResourcePermissionDao.GetParameters(this.DbHelper, userID, permissionCode));
        }

        public string GetOrganizeIDsSql(string userID, string permissionCode)
        {
            return this.GetTargetIDsSql(BaseOrganizeTable.TableName);
        }

        public string[] GetOrganizeIDs(string userID, string permissionCode)
        {
            return this.GetTargetIDs(this.GetOrganizeIDsSql(userID, permissionCode), userID, permissionCode);
        }

        public string GetRoleIDsSql(string userID, string permissionCode)
        {
            return this.GetTargetIDsSql(BaseRoleTable.TableName);
        }

        public string[] GetRoleIDs(string userID, string permissionCode)
        {
            return this.GetTargetIDs(this.GetRoleIDsSql(userID, permissionCode), userID, permissionCode);
        }

        public string GetUserIDsSql(string userID, string permissionCode)
        {
            return this.GetTargetIDsSql(BaseUserTable.TableName);
        }

        public string[] GetUserIDs(string userID, string permissionCode)
        {
            return this.GetTargetIDs(this.GetUserIDsSql(userID, permissionCode), userID, permissionCode);
        }

        // 没有可管理的组织机构时为 No
        public PermissionScope GetUserPermissionScope(string userID, string permissionCode)
        {
            // One or more organizations in scope give Detail, and none gives No; role and user
            // targets are not consulted.
            return this.GetOrganizeIDs(userID, permissionCode).Length == 0 ? PermissionScope.No : PermissionScope.Detail;
        }
    }
}
