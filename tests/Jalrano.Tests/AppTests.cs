/*
 * Tests the App bootstrap. The marker-interface scan must register probe classes by lifetime and
 * run IAppStartup classes. AddJalrano must publish options and configuration through App's
 * statics. DisposeUnmanagedObjects must empty its list after disposing each entry, and MD5Hash
 * must give lowercase hex.
 */
using Jalrano;
using Jalrano.DependencyInjection;
using Jalrano.Utility;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

// App keeps its state in statics, and the example host runs AddJalrano too.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Jalrano.Tests;

/// <summary>
/// The test expects SingletonProbe to be registered under this interface; the IDisposable on the
/// same class is not asserted.
/// </summary>
public interface ISingletonProbe
{
}

public class SingletonProbe : IDisposable, ISingletonProbe, ISingleton
{
    public void Dispose()
    {
    }
}

public class TransientProbe : ITransient
{
}

public class ScopedProbe : IService
{
}

public record StartupSeen(IConfiguration Configuration);

public class ProbeStartup : IAppStartup
{
    public void ConfigureServices(IServiceCollection services, IConfiguration configuration)
    {
        services.AddSingleton(new StartupSeen(configuration));
    }

    /// <summary>
    /// The test's last assertion holds only if the scan also calls this method, which registers the
    /// startup instance itself.
    /// </summary>
    public void ConfigureMore(IServiceCollection services)
    {
        services.AddSingleton(this);
    }
}

public class DisposeProbe : IDisposable
{
    public bool Disposed { get; private set; }

    public void Dispose() => Disposed = true;
}

public class AppTests
{
    [Fact]
    public void AddRegInject_RegistersMarkedClassesByLifetimeAndRunsStartups()
    {
        var services = new ServiceCollection();
        var configuration = new ConfigurationBuilder().Build();

        // The scan covers this test assembly, so the probe classes above are picked up.
        services.AddRegInject(configuration);

        Assert.Contains(services, d => d.ServiceType == typeof(ISingletonProbe) && d.ImplementationType == typeof(SingletonProbe) && d.Lifetime == ServiceLifetime.Singleton);
        Assert.Contains(services, d => d.ServiceType == typeof(TransientProbe) && d.ImplementationType == typeof(TransientProbe) && d.Lifetime == ServiceLifetime.Transient);
        Assert.Contains(services, d => d.ServiceType == typeof(ScopedProbe) && d.ImplementationType == typeof(ScopedProbe) && d.Lifetime == ServiceLifetime.Scoped);
        Assert.Contains(services, d => d.ImplementationInstance is StartupSeen seen && seen.Configuration == configuration);
        Assert.Contains(services, d => d.ImplementationInstance is ProbeStartup);
    }

    [Fact]
    public void AddJalrano_PublishesTheConfiguredOptionsAndConfiguration()
    {
        var builder = WebApplication.CreateBuilder();
        builder.AddJalrano(o => o.AutoEntityEnablen = true);

        Assert.True(App.Options!.AutoEntityEnablen);
        // Same rather than Equal: App must keep the builder's own configuration instance.
        Assert.Same(builder.Configuration, App.Configuration);
    }

    [Fact]
    public void DisposeUnmanagedObjects_DisposesEachThenClears()
    {
        var probe = new DisposeProbe();
        App.UnmanagedObjects.Add(probe);

        App.DisposeUnmanagedObjects();

        Assert.True(probe.Disposed);
        Assert.Empty(App.UnmanagedObjects);
    }

    [Fact]
    public void GetMd5_GivesLowercaseHex()
    {
        // The known MD5 digest of "abc", checking both the value and that the hex is lowercase.
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", MD5Hash.GetMd5("abc"));
    }
}
