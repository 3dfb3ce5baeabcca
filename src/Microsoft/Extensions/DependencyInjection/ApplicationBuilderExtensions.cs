/*
 * Sets up Jalrano on a web app builder: adds optional JSON files under Conf, fills App.Options and
 * App.Configuration, then registers services.
 */
using Jalrano;
using Jalrano.DependencyInjection;
using Jalrano.DynamicController;
using System;
using System.Collections.Concurrent;

namespace Microsoft.Extensions.DependencyInjection;
public static class ApplicationBuilderExtensions
{

    public static void AddJalrano(this WebApplicationBuilder builder, Action<JalranoOptions>? configure = null)
    {

        builder.Configuration.AddJsonFile("Conf/appsettings.json", optional: true, reloadOnChange: true);
        // Added after the base file, so its keys override; either file may be absent.
        builder.Configuration.AddJsonFile($"Conf/appsettings.{builder.Environment.EnvironmentName}.json", optional: true, reloadOnChange: true);


        JalranoOptions options = new();
        configure?.Invoke(options);
        App.Options = options;
        App.Configuration = builder.Configuration;

        // Binds to the overload without a callback, which also adds controllers, the exception
        // filter and startup classes.
        builder.Services.AddRegInject(builder.Configuration);
    }
}
