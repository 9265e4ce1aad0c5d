namespace DotNet.Common.Utilities
{
    /// <summary>
    /// 权限的范围
    /// </summary>
    public enum PermissionScope
    {
        // 没有可管理的组织机构
        No,
        // 授权范围里列出的组织机构
        Detail
    }
}
