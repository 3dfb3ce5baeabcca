/*
 * Registers the dynamic API on either an MVC or MVC core builder; both overloads do the same two
 * things. The feature provider makes application services count as controllers, and the
 * convention, added to MvcOptions, gives them routes and verbs. The builder is returned for
 * chaining.
 */
using System;
using Jalrano.DynamicController;
using Microsoft.Extensions.DependencyInjection;

namespace Jalrano.DynamicController;

public static class DynamicApiExtensions
{
    public static IMvcBuilder AddDynamicWebApi(this IMvcBuilder builder)
    {
        if (builder == null)
        {
            throw new ArgumentNullException(nameof(builder));
        }

        builder.ConfigureApplicationPartManager(applicationPartManager =>
        {
            // Added next to MVC's default provider, so ordinary controllers are still found; a
            // type is a controller if any provider accepts it.
            applicationPartManager.FeatureProviders.Add(new ApplicationServiceControllerFeatureProvider());
        });

        builder.Services.Configure<Microsoft.AspNetCore.Mvc.MvcOptions>(options =>
        {
            options.Conventions.Add(new ApplicationServiceConvention());
        });

        return builder;
    }

    public static IMvcCoreBuilder AddDynamicWebApi(this IMvcCoreBuilder builder)
    {
        if (builder == null)
        {
            throw new ArgumentNullException(nameof(builder));
        }

        builder.ConfigureApplicationPartManager((applicationPartManager) =>
        {
            applicationPartManager.FeatureProviders.Add(new ApplicationServiceControllerFeatureProvider());
        });

        builder.Services.Configure<Microsoft.AspNetCore.Mvc.MvcOptions>(options =>
        {
            options.Conventions.Add(new ApplicationServiceConvention());
        });


        return builder;
    }
}
