/*
 * Serializable snapshot of a user, filled by BaseUserDao, carrying identity, organization IDs and
 * names, role names and the client IP address. Every string starts empty rather than null.
 */
using System;

namespace DotNet.Common.Utilities
{
    /// <summary>
    /// 当前用户的信息
    /// </summary>
    [Serializable]
    public class BaseUserInfo
    {
        public string ID = string.Empty;

        public string Username = string.Empty;

        public string Realname = string.Empty;

        // 角色名称，多个时以逗号分隔
        public string Role = string.Empty;

        public string IPAddress = string.Empty;

        public string CompanyID = string.Empty;

        public string CompanyFullName = string.Empty;

        public string DepartmentID = string.Empty;

        public string DepartmentFullName = string.Empty;

        public string WorkgroupID = string.Empty;

        public string WorkgroupFullName = string.Empty;

        public string WebServiceUsername = string.Empty;

        public string WebServicePassword = string.Empty;

        /// <summary>
        /// Filled from the user row's administrator column, and true only when that column reads
        /// "1".
        /// </summary>
        public bool IsAdministrator = false;
    }
}
