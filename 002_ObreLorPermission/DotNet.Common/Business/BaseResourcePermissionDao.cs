/*
 * Holds the shared SQL conditions that decide whether a permission reaches a user, either granted
 * to the user directly or to a role the user holds. Other DAOs splice these condition strings into
 * their own queries and bind @UserID and @PermissionCode from GetParameters. The condition text
 * and the parameter names must therefore change together.
 */
using System;
using System.Data;
using DotNet.Common.DbUtilities;
using DotNet.Common.Model;
using DotNet.Common.Utilities;

namespace DotNet.Common.Business
{
    /// <summary>
    /// 资源权限：权限授给用户或角色
    /// </summary>
    public class BaseResourcePermissionDao
    {
        public static BaseResourcePermissionDao Instance = new BaseResourcePermissionDao();

        // 授给用户本身或其角色的条件，资源权限范围表同样适用，参数 @UserID
        public static string UserResourceCondition = " ((" + BaseResourcePermissionTable.FieldResourceCategory + " = '" + BaseUserTable.TableName + "' AND " + BaseResourcePermissionTable.FieldResourceID + " = @UserID)"
                                                   + " OR (" + BaseResourcePermissionTable.FieldResourceCategory + " = '" + BaseRoleTable.TableName + "' AND " + BaseResourcePermissionTable.FieldResourceID
                                                   + " IN (SELECT " + BaseUserRoleTable.FieldRoleID + " FROM " + BaseUserRoleTable.TableName + " WHERE " + BaseUserRoleTable.FieldUserID + " = @UserID))) ";

        // 权限编号的条件，参数 @PermissionCode
        public static string PermissionCondition = " " + BaseResourcePermissionTable.FieldPermissionID + " IN (SELECT " + BasePermissionTable.FieldID + " FROM " + BasePermissionTable.TableName
                                                 + " WHERE " + BasePermissionTable.FieldCode + " = @PermissionCode) ";

        // 以上条件的参数
        public static IDbDataParameter[] GetParameters(IDbHelper dbHelper, string userID, string permissionCode)
        {
            // Always returns both parameters, and MakeParameter maps a null ID or code to NULL.
            return new IDbDataParameter[] { dbHelper.MakeParameter("UserID", userID), dbHelper.MakeParameter("PermissionCode", permissionCode) };
        }

        // 用户是否有该权限
        public bool CheckPermission(IDbHelper dbHelper, BaseUserInfo userInfo, string permissionCode)
        {
            // Counts the grants that are both for this permission code and reach the user. Any
            // count above zero means allowed, so duplicate grants change nothing.
            string sql = " SELECT COUNT(*) FROM " + BaseResourcePermissionTable.TableName + " WHERE " + PermissionCondition + " AND " + UserResourceCondition;
            return Convert.ToInt32(dbHelper.ExecuteScalar(sql, GetParameters(dbHelper, userInfo.ID, permissionCode))) > 0;
        }
    }
}
