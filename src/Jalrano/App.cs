/*
 * Keeps process-wide static state that the startup extensions and service scanning read: the
 * assemblies to scan, configuration, options and a bag of disposables. The static constructor
 * fills the assembly lists the first time any member of App is touched. Options and Configuration
 * are assigned by AddJalrano and AddRegInject. DisposeUnmanagedObjects disposes whatever was put
 * in the bag and then empties it.
 */
using System.Collections.Concurrent;
using Jalrano.Reflection;
using Microsoft.AspNetCore.Hosting;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyModel;
using Microsoft.Extensions.Hosting;
using System.Reflection;
namespace Jalrano;
public static class App
{
    /// <summary>
    /// A deferred query, so each enumeration walks the dependency context again and loads the
    /// assemblies by name.
    /// </summary>
    public static readonly IEnumerable<Assembly> Assemblies;


    /// <summary>
    /// Assemblies中有效的Type
    /// </summary>
    public static readonly IEnumerable<Type> EffectiveTypes;
    /// <summary>
    ///  非托管对象实例集合
    /// </summary>
    public static readonly ConcurrentBag<IDisposable> UnmanagedObjects;

    public static IConfiguration? Configuration;
    /// <summary>
    /// 服务提供器
    /// </summary>
    public static IServiceProvider? ServiceProvider;

    public static JalranoOptions? Options { get; internal set; }

    internal static IEnumerable<Assembly> ExternalAssemblies;



    static App()

    {
        UnmanagedObjects = new ConcurrentBag<IDisposable>();
        (Assemblies, ExternalAssemblies) = GetAssemblies();
    }


    private static (IEnumerable<Assembly>, IEnumerable<Assembly>) GetAssemblies()
    {
        var excludeAssemblyNames = new[] { "Database.Migrations" };
        // Takes project references except those whose names end in the excluded suffix, plus
        // packages whose names start with "Jalrano". If there is no DependencyContext.Default,
        // this throws.
        var assemblies = DependencyContext.Default.RuntimeLibraries
            .Where(u => (u.Type == "project" && !excludeAssemblyNames.Any(j => u.Name.EndsWith(j))) || (u.Type == "package" && u.Name.StartsWith("Jalrano")))
            .Select(u => Reflect.GetAssembly(u.Name));
        return (assemblies,null);
    }

    // 释放所有非托管对象实例
    public static void DisposeUnmanagedObjects()
    {
        // If a Dispose call throws, the loop stops: later objects stay undisposed and the bag is
        // not cleared.
        foreach (var unmanagedObject in UnmanagedObjects)
        {
            unmanagedObject.Dispose();
        }
        UnmanagedObjects.Clear();
    }
}
