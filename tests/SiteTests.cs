/*
 * Fetches Default.aspx from the site running on PORT (default 8080) and checks its spans and
 * buttons for demouser. The constructor adds the SystemAdmin permission and grants User.Add to
 * demouser. Each test adds more rows, loads the page with GetPage, and reads values with Span and
 * Disabled, which take the first regex match.
 */
using System;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Security.Tests {
    // 网站：test.sh 以 start.sh 启动的 Default.aspx
    public class SiteTests : DbTest {
        private static string Address = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("PORT") ?? "8080") + "/Default.aspx";

        public SiteTests() {
            this.Insert("BasePermission", "test-admin", "SystemAdmin", "系统管理");
            this.Insert("BasePermission", "test-useradd", "User.Add", "新增用户");
            this.Insert("BaseResourcePermission", "BaseUser", "demouser", "test-useradd");
        }

        [Fact]
        public void PageShowsTheUserItsButtonsAndItsScope() {
            // The ampersand in the name checks that the page HTML-encodes it as &amp;.
            this.Insert("BaseOrganize", "test-company", "测试&公司");
            this.Execute(" UPDATE BaseUser SET CompanyID = @P0 WHERE ID = @P1 ", "test-company", "demouser");
            this.Insert("BaseRole", "test-role", "测试角色");
            this.Insert("BaseUser", "test-user", "testuser", "测试用户", "secret", null, null, null, 0);
            // SystemAdmin scope rows for demouser target an organization, a role and a user, each
            // shown as a quoted ID in its span.
            this.Insert("BaseResourcePermissionScope", "BaseUser", "demouser", "test-admin", "BaseOrganize", "test-company");
            this.Insert("BaseResourcePermissionScope", "BaseUser", "demouser", "test-admin", "BaseRole", "test-role");
            this.Insert("BaseResourcePermissionScope", "BaseUser", "demouser", "test-admin", "BaseUser", "test-user");

            string page = GetPage();
            string userInfo = Span(page, "lblUserInfo");
            Assert.Contains("用户的主键：demouser<br>用户名：demouser<br>", userInfo);
            Assert.Contains("用户的公司名称：测试&amp;公司<br>", userInfo);
            Assert.Equal("'test-company'", Span(page, "lblOrganizeIDs"));
            Assert.Equal("测试&amp;公司,", Span(page, "lblOrganize"));
            Assert.Contains("@PermissionCode", Span(page, "lblOrganizeSQL"));
            Assert.Equal("'test-role'", Span(page, "lblRoleIDs"));
            Assert.Equal("'test-user'", Span(page, "lblUserIDs"));
            // User.Add is granted, so its button is enabled; delete has no grant and stays
            // disabled.
            Assert.False(Disabled(page, "btnUserAdd"));
            Assert.True(Disabled(page, "btnUserDelete"));
            //只有演示用户的密码被置空
            Assert.Equal("secret", this.Execute(" SELECT UserPassword FROM BaseUser WHERE ID = @P0 ", "test-user").Rows[0][0]);
        }

        [Fact]
        public void SystemAdministratorRoleEnablesTheUserButtons() {
            // Membership in a role with this name enables all six user buttons, but btnRoleAdd
            // stays disabled.
            this.Insert("BaseRole", "test-admin-role", "系统管理员");
            this.Insert("BaseUserRole", "demouser", "test-admin-role");

            string page = GetPage();
            foreach (string button in new string[] { "btnUserAdd", "btnUserUpdate", "btnUserDelete", "btnUserPrint", "btnUserExport", "btnUserImport" }) {
                Assert.False(Disabled(page, button));
            }
            Assert.True(Disabled(page, "btnRoleAdd"));
        }

        //第一次请求要编译页面，等它完成
        private static string GetPage() {
            // Up to 61 attempts with 2-second sleeps between them, about 120 seconds of waiting,
            // before the last WebException is rethrown.
            for (int i = 0; ; i++) {
                try {
                    using (WebClient webClient = new WebClient()) {
                        // UTF-8 is needed to decode the Chinese text that the assertions compare.
                        webClient.Encoding = Encoding.UTF8;
                        return webClient.DownloadString(Address);
                    }
                }
                catch (WebException) {
                    if (i == 60) {
                        throw;
                    }
                    Thread.Sleep(2000);
                }
            }
        }

        private static string Span(string page, string id) {
            // The lazy group stops at the first closing span; if the id is missing, the group is
            // empty and an empty string is returned.
            return Regex.Match(page, "<span id=\"" + id + "\">(.*?)</span>").Groups[1].Value;
        }

        private static bool Disabled(string page, string id) {
            // With no matching input tag, Value is empty and the result is false.
            return Regex.Match(page, "<input [^>]*id=\"" + id + "\"[^>]*>").Value.Contains("disabled=\"disabled\"");
        }
    }
}
