/*
 * Demo page that, on the first request only, prepares the demo account, logs in as demouser and
 * shows what the permission API reports for that user. The steps run in a fixed order: the
 * database reset before the login, the login before anything reads UserInfo, and the
 * permission-code button checks before the role checks, which can only turn buttons on. Permission
 * scope for the SystemAdmin code is then fetched twice, once through PermissionService and once
 * through the DAO classes. The DAO results fill the labels with IDs, organization names and the
 * generated SQL.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using DotNet.Common;
using DotNet.Common.Business;
using DotNet.Common.DbUtilities;
using DotNet.Common.Model;
using DotNet.Common.Service;
using DotNet.Common.Utilities;

namespace ObreLor.Permission
{
    public class _Default : BasePage
    {
        protected Label lblUserInfo;
        protected Button btnUserAdd;
        protected Button btnUserUpdate;
        protected Button btnUserDelete;
        protected Button btnUserPrint;
        protected Button btnUserExport;
        protected Button btnUserImport;
        protected Button btnRoleAdd;
        protected Button btnRoleUpdate;
        protected Button btnRoleDelete;
        protected Button btnRolePrint;
        protected Button btnRoleExport;
        protected Button btnRoleImport;
        protected Label lblOrganizeIDs;
        protected Label lblOrganize;
        protected Label lblOrganizeSQL;
        protected Label lblRoleIDs;
        protected Label lblRoleSQL;
        protected Label lblUserIDs;
        protected Label lblUserSQL;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Postbacks skip all of this, so button states and label texts carry over through view
            // state.
            if (!this.Page.IsPostBack)
            {
                CheckDbConnection();
                // 用户登录
                UserLogin();

                ShowCurrentUserInfo();

                GetPermission();

                GetPermissionByRole();

                GetPermissionScopeBySOA();

                GetPermissionScope();
            }
        }

        private void UserLogin()
        {
            // Goes through Login(userName, password), so the session is replaced only when the
            // service returns OKAdministrator; otherwise any user that OnInit already set stays.
            Login("demouser",string.Empty);
        }

        //数据库是否连接成功
        private void CheckDbConnection()
        {
            try
            {
                DbHelper.Open();
                // 防止第一次运行出错：演示用户的密码置空
                string sql = " UPDATE " + BaseUserTable.TableName + " SET " + BaseUserTable.FieldUserPassword + " = NULL WHERE " + BaseUserTable.FieldUserName + " = @UserName ";
                // Page_Load runs this before UserLogin, which signs in as the same user name with
                // an empty password.
                DbHelper.ExecuteNonQuery(sql, new System.Data.IDbDataParameter[] { DbHelper.MakeParameter("UserName", "demouser") });
                DbHelper.BeginTransaction();
                DbHelper.CommitTransaction();
            }
            catch
            {
                DbHelper.RollbackTransaction();
            }
            finally
            {
                DbHelper.Close();
            }
        }

        private void ShowCurrentUserInfo()
        {
            // Text fields are HTML-encoded before being joined with <br> markup; the ID fields are
            // written as they are.
            lblUserInfo.Text = "用户的主键：" +UserInfo.ID +
                                "<br>用户名：" + Server.HtmlEncode(UserInfo.Username) +
                                "<br>姓名：" + Server.HtmlEncode(UserInfo.Realname) +
                                "<br>用户的公司主键：" + UserInfo.CompanyID +
                                "<br>用户的公司名称：" + Server.HtmlEncode(UserInfo.CompanyFullName) +
                                "<br>用户的部门主键：" + UserInfo.DepartmentID +
                                "<br>用户的部门名称：" + Server.HtmlEncode(UserInfo.DepartmentFullName) +
                                "<br>用户的工作组主键：" + UserInfo.WorkgroupID +
                                "<br>用户的工作组名称：" + Server.HtmlEncode(UserInfo.WorkgroupFullName) + "<br>";
        }

        private void GetPermission()
        {
            // One open connection serves all twelve IsAuthorized calls and is closed in finally
            // even if a check throws.
            DbHelper.Open();

            try
            {
                // 授权判断
                btnUserAdd.Enabled = IsAuthorized("User.Add");
                btnUserDelete.Enabled = IsAuthorized("User.Delete");
                btnUserExport.Enabled = IsAuthorized("User.Export");
                btnUserImport.Enabled = IsAuthorized("User.Import");
                btnUserPrint.Enabled = IsAuthorized("User.Print");
                btnUserUpdate.Enabled = IsAuthorized("User.Update");

                btnRoleAdd.Enabled = IsAuthorized("Role.Add");
                btnRoleDelete.Enabled = IsAuthorized("Role.Delete");
                btnRoleExport.Enabled = IsAuthorized("Role.Export");
                btnRoleImport.Enabled = IsAuthorized("Role.Import");
                btnRolePrint.Enabled = IsAuthorized("Role.Print");
                btnRoleUpdate.Enabled = IsAuthorized("Role.Update");
            }
            finally
            {
                DbHelper.Close();
            }
        }

        private void GetPermissionByRole()
        {
            // Roles are matched by name. A match force-enables one button group, user buttons for
            // the first role and role buttons for the second, and nothing here disables a button.
            bool isInRole = PermissionService.Instance.IsInRole(UserInfo, UserInfo.ID, "系统管理员");
            if (isInRole)
            {
                btnUserAdd.Enabled = true;
                btnUserDelete.Enabled = true;
                btnUserExport.Enabled = true;
                btnUserImport.Enabled = true;
                btnUserPrint.Enabled = true;
                btnUserUpdate.Enabled = true;
            }

            isInRole = PermissionService.Instance.IsInRole(UserInfo, UserInfo.ID, "咨询顾问");
            if (isInRole)
            {
                btnRoleAdd.Enabled = true;
                btnRoleDelete.Enabled = true;
                btnRoleExport.Enabled = true;
                btnRoleImport.Enabled = true;
                btnRolePrint.Enabled = true;
                btnRoleUpdate.Enabled = true;
            }
        }

        // 通过SOA服务获取权限
        private void GetPermissionScopeBySOA()
        {
            // Asks the service for the organization, role and user IDs in scope for SystemAdmin;
            // GetPermissionScope fetches the same three lists through the DAO classes.
            string permissionCode = "SystemAdmin";
            string[] organizeIDs = PermissionService.Instance.GetOrganizeIDsByPermission(UserInfo, UserInfo.ID, permissionCode);
            string[] roleIDs = PermissionService.Instance.GetRoleIDsByPermission(UserInfo, UserInfo.ID, permissionCode);
            string[] userIDs = PermissionService.Instance.GetUserIDsByPermission(UserInfo, UserInfo.ID, permissionCode);
        }

        // 通过类库获取权限
        private void GetPermissionScope()
        {
            DbHelper.Open();

            try
            {
                string permissionCode = "SystemAdmin";
                BaseResourcePermissionScopeDao resourcePermissionScopeDao = new BaseResourcePermissionScopeDao(DbHelper, UserInfo);
                PermissionScope permissionScope = resourcePermissionScopeDao.GetUserPermissionScope(UserInfo.ID, permissionCode);
                // Each Sql call returns the query text, shown in a label next to the ID list that
                // query yields.
                lblOrganizeSQL.Text = resourcePermissionScopeDao.GetOrganizeIDsSql(UserInfo.ID, permissionCode);
                string[] organizeIDs = resourcePermissionScopeDao.GetOrganizeIDs(UserInfo.ID, permissionCode);
                lblOrganizeIDs.Text = BaseBusinessLogic.ObjectsToList(organizeIDs);

                // 通过数组显示出名称列表
                lblOrganize.Text = string.Empty;
                BaseOrganizeDao organizeDao = new BaseOrganizeDao(DbHelper, UserInfo);
                foreach (string id in organizeIDs)
                {
                    // Looks up each organization's full name one at a time and HTML-encodes it;
                    // the list keeps a trailing comma, e.g. organizations A and B give "A,B,".
                    lblOrganize.Text = lblOrganize.Text + Server.HtmlEncode(organizeDao.GetProperty(id, BaseOrganizeTable.FieldFullName)) + ",";
                }

                lblRoleSQL.Text = resourcePermissionScopeDao.GetRoleIDsSql(UserInfo.ID, permissionCode);
                string[] roleIDs = resourcePermissionScopeDao.GetRoleIDs(UserInfo.ID, permissionCode);
                lblRoleIDs.Text = BaseBusinessLogic.ObjectsToList(roleIDs);

                lblUserSQL.Text = resourcePermissionScopeDao.GetUserIDsSql(UserInfo.ID, permissionCode);
                string[] userIDs = resourcePermissionScopeDao.GetUserIDs(UserInfo.ID, permissionCode);
                lblUserIDs.Text = BaseBusinessLogic.ObjectsToList(userIDs);
            }
            finally
            {
                DbHelper.Close();
            }
        }
    }
}
