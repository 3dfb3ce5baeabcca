using Microsoft.EntityFrameworkCore;

namespace Jalrano.Example;

/// <summary>
/// Found and run by AddJalrano: puts the example's context on SQLite and hands it on as the
/// DbContext that BaseEntityService takes.
/// </summary>
public class ExampleStartup : IAppStartup
{
    public void ConfigureServices(IServiceCollection services, IConfiguration configuration)
    {
        services.AddDbContext<ExampleDbContext>(options => options.UseSqlite(configuration.GetConnectionString("Default")));
        services.AddScoped<DbContext>(provider => provider.GetRequiredService<ExampleDbContext>());
    }
}
