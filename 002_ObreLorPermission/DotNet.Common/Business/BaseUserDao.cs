/*
 * User data access: login by user name and password, lookup by ID, and role-name queries. Both
 * login paths end in a private builder that copies the user row into a BaseUserInfo. That builder
 * resolves the company, department and workgroup names through BaseOrganizeDao on the same helper,
 * then joins the user's role names. Each lookup is a separate query, so building one user runs
 * five queries in a row.
 */
using System;
using System.Data;
using DotNet.Common.DbUtilities;
using DotNet.Common.Model;
using DotNet.Common.Utilities;

namespace DotNet.Common.Business
{
    /// <summary>
    /// 用户的数据访问
    /// </summary>
    public class BaseUserDao : BaseDao
    {
        public BaseUserDao(IDbHelper dbHelper, BaseUserInfo userInfo) : base(dbHelper, userInfo)
        {
            this.CurrentTableName = BaseUserTable.TableName;
        }

        // 用户名、密码登录，密码为空值时当作空字符串
        public BaseUserInfo Login(string userName, string password, string ipAddress, out string returnCode)
        {
            // Only the first row with this user name is checked; if there are duplicates, later
            // rows are never tried.
            DataTable dataTable = this.GetDT(BaseUserTable.FieldUserName, userName);
            if (dataTable.Rows.Count == 0)
            {
                returnCode = StatusCode.UserNotFound.ToString();
                return null;
            }
            // An exact, case-sensitive text comparison against the stored value.
            if (!dataTable.Rows[0][BaseUserTable.FieldUserPassword].ToString().Equals(password))
            {
                returnCode = StatusCode.PasswordError.ToString();
                return null;
            }
            // Success always reports OKAdministrator, whatever the administrator column holds; the
            // flag itself travels on the returned object.
            returnCode = StatusCode.OKAdministrator.ToString();
            return this.GetUserInfo(dataTable.Rows[0], ipAddress);
        }

        // 按主键获取用户信息，没有该用户时为 null
        public BaseUserInfo GetUserInfo(string id, string ipAddress)
        {
            DataTable dataTable = this.GetDT(BaseUserTable.FieldID, id);
            // Uses the same row-to-object path as Login but checks no password.
            return dataTable.Rows.Count == 0 ? null : this.GetUserInfo(dataTable.Rows[0], ipAddress);
        }

        private BaseUserInfo GetUserInfo(DataRow dataRow, string ipAddress)
        {
            BaseUserInfo userInfo = new BaseUserInfo();
            userInfo.ID = dataRow[BaseUserTable.FieldID].ToString();
            userInfo.Username = dataRow[BaseUserTable.FieldUserName].ToString();
            userInfo.Realname = dataRow[BaseUserTable.FieldRealName].ToString();
            // Only the text "1" marks an administrator; "0", an empty value or DBNull (read as "")
            // all give false.
            userInfo.IsAdministrator = dataRow[BaseUserTable.FieldIsAdministrator].ToString().Equals("1");
            userInfo.IPAddress = ipAddress;

            // 公司、部门、工作组的名称
            BaseOrganizeDao organizeDao = new BaseOrganizeDao(this.DbHelper, this.UserInfo);
            userInfo.CompanyID = dataRow[BaseUserTable.FieldCompanyID].ToString();
            // An empty or unknown organization ID gives an empty name rather than an error,
            // because GetProperty returns "" when no row matches.
            userInfo.CompanyFullName = organizeDao.GetProperty(userInfo.CompanyID, BaseOrganizeTable.FieldFullName);
            userInfo.DepartmentID = dataRow[BaseUserTable.FieldDepartmentID].ToString();
            userInfo.DepartmentFullName = organizeDao.GetProperty(userInfo.DepartmentID, BaseOrganizeTable.FieldFullName);
            userInfo.WorkgroupID = dataRow[BaseUserTable.FieldWorkgroupID].ToString();
            userInfo.WorkgroupFullName = organizeDao.GetProperty(userInfo.WorkgroupID, BaseOrganizeTable.FieldFullName);

            // Role names are joined with commas, so roles Admin and Editor give "Admin,Editor",
            // and no roles give "".
            userInfo.Role = string.Join(",", this.GetRoleNames(userInfo.ID));
            return userInfo;
        }

        // 用户的角色名称
        public string[] GetRoleNames(string userID)
        {
            string sql = " SELECT " + BaseRoleTable.FieldRealName + " FROM " + BaseRoleTable.TableName
                       + " WHERE " + BaseRoleTable.FieldID + " IN (SELECT " + BaseUserRoleTable.FieldRoleID + " FROM " + BaseUserRoleTable.TableName
                       + " WHERE " + BaseUserRoleTable.FieldUserID + " = @UserID) ";
            return this.GetArray(sql, new IDbDataParameter[] { this.DbHelper.MakeParameter("UserID", userID) });
        }

        // 用户是否属于该名称的角色
        public bool IsInRole(string userID, string roleName)
        {
            // Compares exactly, and case-sensitively, against role names, not role IDs.
            return Array.IndexOf(this.GetRoleNames(userID), roleName) >= 0;
        }
    }
}
