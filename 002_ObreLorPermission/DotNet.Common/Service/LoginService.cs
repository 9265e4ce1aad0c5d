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
            IDbHelper dbHelper = DbHelperFactory.GetHelper();
            try
            {
                dbHelper.Open();
                BaseUserInfo returnUserInfo = new BaseUserDao(dbHelper, userInfo).Login(userName, password, userInfo.IPAddress, out returnStatusCode);
                returnStatusMessage = GetStatusMessage(returnStatusCode);
                return returnUserInfo;
            }
            finally
            {
                dbHelper.Close();
            }
        }

        // 以用户主键登录
        public BaseUserInfo LoginBySUID(BaseUserInfo userInfo, string suid, ref string returnStatusCode, ref string returnStatusMessage)
        {
            IDbHelper dbHelper = DbHelperFactory.GetHelper();
            try
            {
                dbHelper.Open();
                BaseUserInfo returnUserInfo = new BaseUserDao(dbHelper, userInfo).GetUserInfo(suid, userInfo.IPAddress);
                returnStatusCode = (returnUserInfo == null ? StatusCode.UserNotFound : StatusCode.OKAdministrator).ToString();
                returnStatusMessage = GetStatusMessage(returnStatusCode);
                return returnUserInfo;
            }
            finally
            {
                dbHelper.Close();
            }
        }

        // 状态码的说明
        private string GetStatusMessage(string statusCode)
        {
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
