using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Jalrano
{
    /// <summary>
    /// 应用程序启动类
    /// </summary>
    public interface IAppStartup
    {
        /// <summary>
        /// ConfigureServices扩展函数
        /// </summary>
        /// <param name="services"></param>
        /// <param name="configuration"></param>
        void ConfigureServices(IServiceCollection services, IConfiguration configuration);
    }
}
