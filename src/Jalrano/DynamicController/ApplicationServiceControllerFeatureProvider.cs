/*
 * Decides which types MVC treats as controllers: any public, concrete, non-generic type
 * implementing IApplicationService without NonDynamicAttribute, whatever its name or base class.
 * Nested types fail the IsPublic test even when declared public.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.ApplicationModels;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.AspNetCore.Mvc.Routing;
using System.Reflection;
using Jalrano.DynamicController.Attributes;

namespace Jalrano.DynamicController;

public class ApplicationServiceControllerFeatureProvider : ControllerFeatureProvider
{
    protected override bool IsController(TypeInfo typeInfo)
    {
        if (typeof(IApplicationService).IsAssignableFrom(typeInfo) &&
            typeInfo.IsInterface == false &&
            typeInfo.IsAbstract == false &&
            typeInfo.IsGenericType == false && typeInfo.IsPublic &&
            typeInfo.GetCustomAttribute<NonDynamicAttribute>() == null)
        {
            return true;
        }

        return false;
    }
}
