namespace DotNet.Common.Utilities
{
    /// <summary>
    /// 默认角色
    /// </summary>
    public enum DefaultRole
    {
        // 未登录的访客
        Guest
    }
}
