namespace DotNet.Common.Utilities
{
    /// <summary>
    /// 登录的状态码
    /// </summary>
    public enum StatusCode
    {
        // 登录成功
        OKAdministrator,
        // 用户不存在
        UserNotFound,
        // 密码错误
        PasswordError
    }
}
