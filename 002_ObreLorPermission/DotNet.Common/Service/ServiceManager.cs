/*
 * Shared singleton through which callers reach a single LoginService instance.
 */
namespace DotNet.Common.Service
{
    /// <summary>
    /// 服务的入口
    /// </summary>
    public class ServiceManager
    {
        public static ServiceManager Instance = new ServiceManager();

        public LoginService LoginService = new LoginService();
    }
}
