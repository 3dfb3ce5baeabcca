/*
 * Scans App.Assemblies to register services by marker interface and to run startup classes. The
 * first AddRegInject registers concrete classes implementing ISingleton, ITransient or IService
 * with the matching lifetime, adds the global exception filter to controllers, then calls
 * AutoStartup, which creates each IAppStartup class and invokes its service-configuring methods.
 * The second overload stores configuration and options and registers the marked classes only. Both
 * read App.Assemblies, so App's static constructor runs on first use.
 */
using Jalrano;
using Jalrano.DependencyInjection;
using Jalrano.Extensions;
using Jalrano.Reflection;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System.Linq;
using System.Reflection;

namespace Microsoft.Extensions.DependencyInjection;
public static class ServiceCollectionExtensions
{

    public static IServiceCollection AddRegInject(this IServiceCollection services, IConfiguration configuration)
    {
        // A class implementing several markers is registered once per marker, and resolving one
        // service returns the last registration, so the scoped IService entry wins over ISingleton
        // and ITransient.
        services.InjectionService<ISingleton>(ServiceLifetime.Singleton);
        services.InjectionService<ITransient>(ServiceLifetime.Transient);
        services.InjectionService<IService>(ServiceLifetime.Scoped);

        // ServiceFilterAttribute resolves the filter from the container per request and fails if
        // it is not registered, so this line must stay.
        services.AddScoped<GlobalExceptionFilterAttribute>();


        services.AddControllers(opts =>
        {
            opts.Filters.Add(new ServiceFilterAttribute(typeof(GlobalExceptionFilterAttribute)));
        });

        // Runs after the registrations above, so startup methods see them and can add more.
        services.AutoStartup(configuration);

        services.AddHttpContextAccessor();

        return services;
    }


    /// <summary>
    /// The callback gets the collection and a fresh options object before scanning; this overload
    /// adds no controllers, filter or startup classes.
    /// </summary>
    public static IServiceCollection AddRegInject(this IServiceCollection services, IConfiguration configuration, Action<IServiceCollection, JalranoOptions>? configure = null)
    {
        App.Configuration = configuration;


        JalranoOptions options = new();
        configure?.Invoke(services, options);
        App.Options = options;

        services.InjectionService<ISingleton>(ServiceLifetime.Singleton);
        services.InjectionService<ITransient>(ServiceLifetime.Transient);
        services.InjectionService<IService>(ServiceLifetime.Scoped);

        services.AddHttpContextAccessor();

        return services;
    }
    private static void Config(this IServiceCollection services)
    {

    }
    private static DbContext? ResolveDbContext(IServiceProvider provider, Type dbContextLocator)
    {
        return null;
    }
    private static void InjectionService<TMarker>(this IServiceCollection services, ServiceLifetime serviceLifetime = ServiceLifetime.Scoped)
    {
        // GetTypes throws ReflectionTypeLoadException when a type in an assembly cannot load. The
        // query is deferred, so the scan runs once for Any and again for AddRange. Generic type
        // definitions pass this filter too.
        var injectServices = App.Assemblies.SelectMany(u => u.GetTypes()).Where(j => typeof(TMarker).IsAssignableFrom(j) && j.IsClass && !j.IsInterface && !j.IsAbstract);

        List<Type> types = new();
        if (injectServices is not null && injectServices.Any())
        {
            types.AddRange(injectServices);
        }
        Dictionary<Type, Type[]> dicts = new();
        foreach (var key in types)
        {
            // GetInterfaces includes inherited interfaces and the marker itself, which the filter
            // below drops.
            Type[] interfaces = key.GetInterfaces();
            dicts.Add(key, interfaces);
        }

        if (dicts.Keys.Count() > 0)
        {

            foreach (var key in dicts.Keys)
            {
                // Only the first interface other than the marker, declared in the scanned assemblies,
                // is used as the service type, so framework interfaces such as IDisposable are
                // skipped. Declaration order decides which one wins, and a class with no other
                // interface is registered as itself.
                var serviceType = dicts[key].Where(t => t != typeof(TMarker) && App.Assemblies.Contains(t.Assembly)).FirstOrDefault();

                switch (serviceLifetime)
                {
                    case ServiceLifetime.Scoped:

                        // With class UserService : IUserService, IService this is
                        // AddScoped(IUserService, UserService), and the class is then not
                        // resolvable as UserService itself.
                        if (serviceType != null)
                        {
                            services.AddScoped(serviceType, key);
                        }
                        else
                        {
                            services.AddScoped(key);
                        }
                        break;
                    case ServiceLifetime.Singleton:
                        if (serviceType != null)
                        {
                            services.AddSingleton(serviceType, key);
                        }
                        else
                        {
                            services.AddSingleton(key);
                        }
                        break;
                    case ServiceLifetime.Transient:
                        if (serviceType != null)
                        {
                            services.AddTransient(serviceType, key);
                        }
                        else
                        {
                            services.AddTransient(key);
                        }
                        break;

                    default:
                        break;
                }


            }
        }
    }

    private static void AutoStartup(this IServiceCollection services, IConfiguration configuration)
    {

        var injectServices = App.Assemblies.SelectMany(u => u.GetTypes()).Where(j => typeof(IAppStartup).IsAssignableFrom(j) && j.IsClass && !j.IsInterface && !j.IsAbstract);
        Dictionary<Type, Type[]> dicts = [];
        foreach (var key in injectServices)
        {
            Type[] interfaces = key.GetInterfaces();
            dicts.Add(key, interfaces);
        }

        foreach (var key in dicts.Keys)
        {
            // Created with Activator, not the container, so the class needs a public parameterless
            // constructor, or MissingMethodException is thrown; no dependencies are injected.
            var instance = Activator.CreateInstance(key) as IAppStartup;
            // Matches any public void method whose first parameter is IServiceCollection. A method
            // with only that parameter gets the services; any other is invoked with
            // (services, configuration), so more parameters or other types throw at invoke.
            var methodInfos = key.GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(u => u.ReturnType == typeof(void)
            && u.GetParameters().Length > 0 && u.GetParameters().First().ParameterType == typeof(IServiceCollection));
            if (methodInfos.Any())
            {
                foreach (var methodInfo in methodInfos)
                {
                    // Exceptions from a startup method arrive wrapped in TargetInvocationException
                    // and stop registration.
                    methodInfo.Invoke(instance, methodInfo.GetParameters().Length == 1 ? new object[] { services } : new object[] { services, configuration });
                }
            }
        }
    }
}
