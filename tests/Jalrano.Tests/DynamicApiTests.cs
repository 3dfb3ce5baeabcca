/*
 * Builds the MVC action model over this test assembly with AddDynamicWebApi and compares sorted
 * "VERB template bindings" strings. The strings show how the convention turns IApplicationService
 * class and method names into routes and HTTP verbs. The services cover verb prefixes, stripped
 * class and method suffixes, an area, NonDynamic opt-outs, and an action that already has a second
 * selector.
 */
using Jalrano.DynamicController;
using Jalrano.DynamicController.Attributes;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ActionConstraints;
using Microsoft.AspNetCore.Mvc.ApplicationModels;
using Microsoft.AspNetCore.Mvc.ApplicationParts;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.AspNetCore.Mvc.Infrastructure;
using Microsoft.Extensions.DependencyInjection;

namespace Jalrano.Tests;

public record Order(int Id);

public class OrderAppService : IApplicationService
{
    public int Get(int id) => id;

    public int GetList() => 0;

    /// <summary>
    /// Expected as POST Order/Create with order bound from the body. Async is dropped, Create picks
    /// POST but stays in the route, and the record parameter gets FromBody.
    /// </summary>
    public int CreateAsync(Order order) => 0;

    /// <summary>
    /// Expected as PUT Order/{id}/UpdateState. An id parameter goes into the route before the
    /// method name, and it keeps its default binding, shown as an empty source.
    /// </summary>
    public int UpdateState(int id) => id;

    public int Delete(int id) => id;

    public int PatchName(int id, string name) => id;

    /// <summary>
    /// Even with the extra selector, the expected list holds GetTwice only once.
    /// </summary>
    public int GetTwice() => 0;

    [NonDynamic]
    public int Hidden() => 0;

    /// <summary>
    /// NonDynamic leaves this action to MVC, so only its own attribute route order/own appears;
    /// Hidden has no route and is absent.
    /// </summary>
    [NonDynamic]
    [HttpGet("order/own")]
    public int Own() => 0;
}

/// <summary>
/// The Service suffix is stripped and Post is taken as the verb, giving POST Item; Stock and
/// admin/User below show the Application and ApplicationService suffixes dropping.
/// </summary>
public class ItemService : IApplicationService
{
    public int Post() => 0;
}

public class StockApplication : IApplicationService
{
    public int Get() => 0;
}

[Area("admin")]
public class UserApplicationService : IApplicationService
{
    public int Get() => 0;
}

[NonDynamic]
public class HiddenAppService : IApplicationService
{
    public int Get() => 0;
}

/// <summary>
/// Gives GetTwice a second route-less selector before the dynamic API convention runs.
/// </summary>
public class SecondSelectorConvention : IApplicationModelConvention
{
    public void Apply(ApplicationModel application)
    {
        application.Controllers.SelectMany(c => c.Actions).Single(a => a.ActionName == "GetTwice").Selectors.Add(new SelectorModel());
    }
}

public class DynamicApiTests
{
    [Fact]
    public void AddDynamicWebApi_RoutesAndVerbsComeFromNames()
    {
        var services = new ServiceCollection();
        services.AddLogging();
        services.AddControllers(o => o.Conventions.Add(new SecondSelectorConvention()))
            .ConfigureApplicationPartManager(m => m.ApplicationParts.Add(new AssemblyPart(typeof(DynamicApiTests).Assembly)))
            .AddDynamicWebApi();
        var actions = services.BuildServiceProvider().GetRequiredService<IActionDescriptorCollectionProvider>().ActionDescriptors.Items
            .Cast<ControllerActionDescriptor>()
            .Select(a => $"{a.ActionConstraints?.OfType<HttpMethodActionConstraint>().Single().HttpMethods.Single()} {a.AttributeRouteInfo?.Template} "
                + string.Join(",", a.Parameters.Select(p => $"{p.Name}:{p.BindingInfo?.BindingSource?.Id}")))
            .OrderBy(a => a);

        Assert.Equal(new[]
        {
            "DELETE Order/{id} id:",
            "GET admin/User ",
            "GET Order/{id} id:",
            "GET Order/GetList ",
            "GET Order/GetTwice ",
            "GET order/own ",
            "GET Stock ",
            "PATCH Order/{id}/PatchName id:,name:",
            "POST Item ",
            "POST Order/Create order:Body",
            "PUT Order/{id}/UpdateState id:",
        }, actions);
    }
}
