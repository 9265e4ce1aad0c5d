/*
 * Login entry points, each of which opens a database connection for one call, runs BaseUserDao on
 * it, and turns the result into a status code and a message. Password login takes its code from
 * the DAO. Login by user ID checks no password and reports only found or not found.
 */
using DotNet.Common.Business;
using DotNet.Common.DbUtilities;
using DotNet.Common.Utilities;

namespace DotNet.Common.Service
{
    /// <summary>
    /// 登录服务
    /// </summary>
    public class LoginService
    {
        // 用户名、密码登录
        public BaseUserInfo UserLogin(BaseUserInfo userInfo, string userName, string password, out string returnStatusCode, out string returnStatusMessage)
        {
            // A local is needed because a lambda cannot assign an out parameter; the value is
            // copied out after Execute returns.
            string statusCode = string.Empty;
            // userInfo must not be null, because its IPAddress is read and stored on the returned
            // user.
            BaseUserInfo returnUserInfo = DbHelperFactory.Execute(dbHelper => new BaseUserDao(dbHelper, userInfo).Login(userName, password, userInfo.IPAddress, out statusCode));
            returnStatusCode = statusCode;
            returnStatusMessage = GetStatusMessage(statusCode);
            return returnUserInfo;
        }

        // 以用户主键登录
        public BaseUserInfo LoginBySUID(BaseUserInfo userInfo, string suid, ref string returnStatusCode, ref string returnStatusMessage)
        {
            BaseUserInfo returnUserInfo = DbHelperFactory.Execute(dbHelper => new BaseUserDao(dbHelper, userInfo).GetUserInfo(suid, userInfo.IPAddress));
            // A null result means no user row has this ID.
            returnStatusCode = (returnUserInfo == null ? StatusCode.UserNotFound : StatusCode.OKAdministrator).ToString();
            returnStatusMessage = GetStatusMessage(returnStatusCode);
            return returnUserInfo;
        }

        // 状态码的说明
        private string GetStatusMessage(string statusCode)
        {
            // Any code other than success or not-found maps to the password message, including an
            // empty string.
            if (statusCode.Equals(StatusCode.OKAdministrator.ToString()))
            {
                return "登录成功。";
            }
            if (statusCode.Equals(StatusCode.UserNotFound.ToString()))
            {
                return "用户不存在。";
            }
            return "密码错误。";
        }
    }
}
