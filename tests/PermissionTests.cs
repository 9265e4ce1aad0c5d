/*
 * Checks login, permission checks, role membership, permission scopes, module lists and exception
 * logging against the live database. Each test gets a fresh instance whose constructor inserts
 * test-user, test-role and the membership linking them. Tests add further rows through Insert, and
 * DbTest.Dispose deletes them afterwards, so grants made in one test do not reach another.
 */
using System;
using System.Data;
using DotNet.Common.Business;
using DotNet.Common.Model;
using DotNet.Common.Service;
using DotNet.Common.Utilities;
using Xunit;

namespace Security.Tests {
    // DotNet.Common：登录、权限、权限范围、模块、异常记录
    public class PermissionTests : DbTest {
        /// <summary>
        /// Loopback serves as both ID and IP address; the exception test expects the ID as
        /// CreateUserID, and the login tests expect the IP copied onto the returned user.
        /// </summary>
        private BaseUserInfo guest = new BaseUserInfo();

        public PermissionTests() {
            this.guest.ID = "127.0.0.1";
            this.guest.IPAddress = "127.0.0.1";
            this.Insert("BaseUser", "test-user", "testuser", "测试用户", "secret", null, null, null, 1);
            this.Insert("BaseRole", "test-role", "测试角色");
            this.Insert("BaseUserRole", "test-user", "test-role");
        }

        [Fact]
        public void UserLoginChecksNameAndPassword() {
            this.Insert("BaseOrganize", "test-company", "测试公司");
            this.Insert("BaseOrganize", "test-department", "测试部门");
            // Links demouser to the new company and department and adds it to test-role, so the
            // returned user info can be checked for those names.
            this.Execute(" UPDATE BaseUser SET CompanyID = @P0, DepartmentID = @P1 WHERE ID = @P2 ", "test-company", "test-department", "demouser");
            this.Insert("BaseUserRole", "demouser", "test-role");
            string returnStatusCode;
            string returnStatusMessage;

            // With an empty password the status is OKAdministrator yet IsAdministrator is false,
            // while testuser below reports true, so the two are asserted separately.
            BaseUserInfo userInfo = ServiceManager.Instance.LoginService.UserLogin(this.guest, "demouser", string.Empty, out returnStatusCode, out returnStatusMessage);
            Assert.Equal(StatusCode.OKAdministrator.ToString(), returnStatusCode);
            Assert.Equal("demouser", userInfo.ID);
            Assert.Equal("演示用户", userInfo.Realname);
            Assert.Equal("127.0.0.1", userInfo.IPAddress);
            Assert.Equal("测试公司", userInfo.CompanyFullName);
            Assert.Equal("测试部门", userInfo.DepartmentFullName);
            Assert.Equal(string.Empty, userInfo.WorkgroupFullName);
            Assert.Equal("测试角色", userInfo.Role);
            Assert.False(userInfo.IsAdministrator);

            // The out parameters are overwritten by every call, so each group of assertions checks
            // only the call just before it: right password, wrong password, unknown name.
            Assert.True(ServiceManager.Instance.LoginService.UserLogin(this.guest, "testuser", "secret", out returnStatusCode, out returnStatusMessage).IsAdministrator);
            Assert.Null(ServiceManager.Instance.LoginService.UserLogin(this.guest, "testuser", string.Empty, out returnStatusCode, out returnStatusMessage));
            Assert.Equal(StatusCode.PasswordError.ToString(), returnStatusCode);
            Assert.Equal("密码错误。", returnStatusMessage);
            Assert.Null(ServiceManager.Instance.LoginService.UserLogin(this.guest, "nobody", string.Empty, out returnStatusCode, out returnStatusMessage));
            Assert.Equal(StatusCode.UserNotFound.ToString(), returnStatusCode);
        }

        [Fact]
        public void LoginBySUIDFindsTheUserByID() {
            string returnStatusCode = string.Empty;
            string returnStatusMessage = string.Empty;
            // ref arguments must be assigned first, hence the string.Empty setup; the lookup key
            // is the ID test-user, not the user name.
            BaseUserInfo userInfo = ServiceManager.Instance.LoginService.LoginBySUID(this.guest, "test-user", ref returnStatusCode, ref returnStatusMessage);
            Assert.Equal("testuser", userInfo.Username);
            Assert.Equal("127.0.0.1", userInfo.IPAddress);
            Assert.Equal(StatusCode.OKAdministrator.ToString(), returnStatusCode);

            // Passing the user name testuser as the ID finds nothing, so the lookup does not fall
            // back to the name.
            Assert.Null(ServiceManager.Instance.LoginService.LoginBySUID(this.guest, "testuser", ref returnStatusCode, ref returnStatusMessage));
            Assert.Equal(StatusCode.UserNotFound.ToString(), returnStatusCode);
        }

        [Fact]
        public void CheckPermissionSeesUserAndRoleGrants() {
            this.Insert("BasePermission", "test-add", "Test.Add", "新增");
            this.Insert("BasePermission", "test-delete", "Test.Delete", "删除");
            this.Insert("BasePermission", "test-print", "Test.Print", "打印");
            // Rows give resource category, resource ID and permission ID: Test.Add is granted
            // directly, and Test.Delete through test-role.
            this.Insert("BaseResourcePermission", "BaseUser", "test-user", "test-add");
            this.Insert("BaseResourcePermission", "BaseRole", "test-role", "test-delete");
            //授给其他用户、其他角色的不算
            this.Insert("BaseResourcePermission", "BaseUser", "demouser", "test-print");
            // A BaseRole row whose ID equals "test-user" must not count, so the check has to match
            // the category as well as the ID.
            this.Insert("BaseResourcePermission", "BaseRole", "test-user", "test-print");
            BaseUserInfo userInfo = new BaseUserInfo();
            userInfo.ID = "test-user";

            Assert.True(BaseResourcePermissionDao.Instance.CheckPermission(this.DbHelper, userInfo, "Test.Add"));
            Assert.True(BaseResourcePermissionDao.Instance.CheckPermission(this.DbHelper, userInfo, "Test.Delete"));
            Assert.False(BaseResourcePermissionDao.Instance.CheckPermission(this.DbHelper, userInfo, "Test.Print"));
        }

        [Fact]
        public void IsInRoleMatchesTheRoleName() {
            // Matched by the role's name; demouser is no member here, because the membership added
            // in the login test was deleted by that test's Dispose.
            Assert.True(PermissionService.Instance.IsInRole(this.guest, "test-user", "测试角色"));
            Assert.False(PermissionService.Instance.IsInRole(this.guest, "demouser", "测试角色"));
        }

        [Fact]
        public void ScopeJoinsTheUsersAndItsRolesRows() {
            this.Insert("BasePermission", "test-admin", "Test.Admin", "管理");
            // Rows add a target category and target ID. test-user reaches test-org1 directly and
            // again through test-role, and test-org2 only through the role; the test-org3 row
            // belongs to demouser.
            this.Insert("BaseResourcePermissionScope", "BaseUser", "test-user", "test-admin", "BaseOrganize", "test-org1");
            this.Insert("BaseResourcePermissionScope", "BaseRole", "test-role", "test-admin", "BaseOrganize", "test-org2");
            this.Insert("BaseResourcePermissionScope", "BaseRole", "test-role", "test-admin", "BaseOrganize", "test-org1");
            this.Insert("BaseResourcePermissionScope", "BaseUser", "test-user", "test-admin", "BaseRole", "test-role");
            this.Insert("BaseResourcePermissionScope", "BaseRole", "test-role", "test-admin", "BaseUser", "demouser");
            this.Insert("BaseResourcePermissionScope", "BaseUser", "demouser", "test-admin", "BaseOrganize", "test-org3");

            BaseResourcePermissionScopeDao scopeDao = new BaseResourcePermissionScopeDao(this.DbHelper, this.guest);
            Assert.Contains("@UserID", scopeDao.GetOrganizeIDsSql("test-user", "Test.Admin"));
            Assert.Contains("@PermissionCode", scopeDao.GetUserIDsSql("test-user", "Test.Admin"));
            string[] organizeIDs = scopeDao.GetOrganizeIDs("test-user", "Test.Admin");
            // Sorting fixes the order for comparison; the two-element result also shows test-org1
            // comes back once although two rows grant it.
            Array.Sort(organizeIDs);
            Assert.Equal(new string[] { "test-org1", "test-org2" }, organizeIDs);
            Assert.Equal(new string[] { "test-role" }, scopeDao.GetRoleIDs("test-user", "Test.Admin"));
            Assert.Equal(new string[] { "demouser" }, scopeDao.GetUserIDs("test-user", "Test.Admin"));
            // Detail for a code that has scope rows, No for a code with none.
            Assert.Equal(PermissionScope.Detail, scopeDao.GetUserPermissionScope("test-user", "Test.Admin"));
            Assert.Equal(PermissionScope.No, scopeDao.GetUserPermissionScope("test-user", "Test.Other"));

            // The service gives demouser only its own test-org3, and for test-user it returns the
            // same role and user targets as the DAO.
            Assert.Equal(new string[] { "test-org3" }, PermissionService.Instance.GetOrganizeIDsByPermission(this.guest, "demouser", "Test.Admin"));
            Assert.Equal(new string[] { "test-role" }, PermissionService.Instance.GetRoleIDsByPermission(this.guest, "test-user", "Test.Admin"));
            Assert.Equal(new string[] { "demouser" }, PermissionService.Instance.GetUserIDsByPermission(this.guest, "test-user", "Test.Admin"));
        }

        [Fact]
        public void ModuleListLeavesOutDisabledAndUngrantedModules() {
            this.Insert("BasePermission", "test-open", "Test.Open", "打开");
            this.Insert("BasePermission", "test-closed", "Test.Closed", "停用");
            this.Insert("BaseResourcePermission", "BaseRole", "test-role", "test-open");
            this.Insert("BaseResourcePermission", "BaseUser", "test-user", "test-closed");
            this.Insert("BaseModule", "test-module1", "Test.Open", "打开的模块", 1, 1);
            this.Insert("BaseModule", "test-module2", "Test.Closed", "停用的模块", 0, 2);
            this.Insert("BaseModule", "test-module3", "Test.Other", "未授权的模块", 1, 3);

            // Two rows come back, the modules whose codes are granted, closed one included;
            // module3's Test.Other has no grant. Filtering on Enabled equal to "1" then hides
            // Test.Closed.
            DataTable dataTable = new BaseModuleDao(this.DbHelper, this.guest).GetListByUser("test-user");
            Assert.Equal(2, dataTable.Rows.Count);
            BaseBusinessLogic.SetFilter(dataTable, BaseModuleTable.FieldEnabled, "1");
            Assert.True(BaseBusinessLogic.Exists(dataTable, BaseModuleTable.FieldCode, "Test.Open"));
            Assert.False(BaseBusinessLogic.Exists(dataTable, BaseModuleTable.FieldCode, "Test.Closed"));
        }

        [Fact]
        public void LogExceptionWritesMessageAndUser() {
            // Throwing and catching gives the exception a stack trace naming this method, which a
            // merely constructed exception lacks.
            try {
                throw new InvalidOperationException("测试异常");
            }
            catch (Exception exception) {
                BaseExceptionDao.LogException(this.DbHelper, this.guest, exception);
            }
            // DELETE with RETURNING reads and removes the logged row in one step; Insert never
            // recorded it, so Dispose would not delete it.
            DataTable dataTable = this.Execute(" DELETE FROM BaseException WHERE Message = @P0 RETURNING * ", "测试异常");
            Assert.Equal(1, dataTable.Rows.Count);
            Assert.Equal("127.0.0.1", dataTable.Rows[0]["CreateUserID"]);
            Assert.Contains("LogExceptionWritesMessageAndUser", dataTable.Rows[0]["StackTrace"].ToString());
            Assert.IsType<DateTime>(dataTable.Rows[0]["CreateDate"]);
        }
    }
}
