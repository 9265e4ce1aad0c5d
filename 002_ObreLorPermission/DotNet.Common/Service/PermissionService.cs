/*
 * Permission queries for callers outside the data layer, each run on a new connection from
 * DbHelperFactory. userInfo is the caller passed to the DAO, while userID is the user whose roles
 * or scope are checked, so the two can differ.
 */
using DotNet.Common.Business;
using DotNet.Common.DbUtilities;
using DotNet.Common.Utilities;

namespace DotNet.Common.Service
{
    /// <summary>
    /// 权限服务
    /// </summary>
    public class PermissionService
    {
        public static PermissionService Instance = new PermissionService();

        // 用户是否属于该名称的角色
        public bool IsInRole(BaseUserInfo userInfo, string userID, string roleName)
        {
            // True only for an exact role-name match among that user's roles.
            return DbHelperFactory.Execute(dbHelper => new BaseUserDao(dbHelper, userInfo).IsInRole(userID, roleName));
        }

        // 用户可使用该权限的组织机构
        public string[] GetOrganizeIDsByPermission(BaseUserInfo userInfo, string userID, string permissionCode)
        {
            // Returns the distinct organization IDs in scope rows for this permission that are
            // granted to the user or to any of the user's roles; none gives an empty array.
            return DbHelperFactory.Execute(dbHelper => new BaseResourcePermissionScopeDao(dbHelper, userInfo).GetOrganizeIDs(userID, permissionCode));
        }

        // 用户可使用该权限的角色
        public string[] GetRoleIDsByPermission(BaseUserInfo userInfo, string userID, string permissionCode)
        {
            // Same query as for organizations, restricted to role targets.
            return DbHelperFactory.Execute(dbHelper => new BaseResourcePermissionScopeDao(dbHelper, userInfo).GetRoleIDs(userID, permissionCode));
        }

        // 用户可使用该权限的用户
        public string[] GetUserIDsByPermission(BaseUserInfo userInfo, string userID, string permissionCode)
        {
            // Same query again, restricted to user targets.
            return DbHelperFactory.Execute(dbHelper => new BaseResourcePermissionScopeDao(dbHelper, userInfo).GetUserIDs(userID, permissionCode));
        }
    }
}
