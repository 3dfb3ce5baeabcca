/*
 * Gives each IApplicationService controller attribute routes and HTTP verbs derived from names.
 * Apply visits those controllers, reads an optional area prefix and hands each action to
 * ConfigureSelector. That method drops selectors lacking an attribute route, stops for actions
 * marked NonDynamic, and, when no selector remains, builds one whose route comes from
 * CalculateRouteTemplate and whose verb comes from GetHttpMethod.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ActionConstraints;
using Microsoft.AspNetCore.Mvc.ApplicationModels;
using Microsoft.AspNetCore.Mvc.Routing;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Jalrano.DynamicController.Attributes;

namespace Jalrano.DynamicController;


public partial class ApplicationServiceConvention : IApplicationModelConvention
{


    public void Apply(ApplicationModel application)
    {
        foreach (var controller in application.Controllers)
        {
            if (typeof(IApplicationService).IsAssignableFrom(controller.ControllerType))
            {
                var areaPrefix = GetAreaPrefix(controller);
                foreach (var action in controller.Actions)
                {
                    ConfigureSelector(action, areaPrefix);
                }
            }
        }
    }

    private string? GetAreaPrefix(ControllerModel controller)
    {
        // The area value is prefixed with no separator, so [Area("admin")] gives "admin/User/...";
        // with no area the null prefix adds nothing.
        return controller.ControllerType.GetCustomAttributes().OfType<AreaAttribute>().FirstOrDefault()?.RouteValue;
    }

    private void ConfigureSelector(ActionModel action, string? areaPrefix)
    {

        // Walks backwards so removing an entry does not shift the indices still to visit; this
        // removes route-less selectors such as the one MVC creates for a method with no route
        // attribute.
        for (int i = action.Selectors.Count - 1; i >= 0; i--)
        {
            if (action.Selectors[i].AttributeRouteModel == null)
            {
                action.Selectors.Remove(action.Selectors[i]);
            }
        }


        // Runs after the removal above, so a NonDynamic action has already lost its route-less
        // selectors; it is also hidden from the API explorer.
        if (CheckNoMapMethod(action))
        {
            return;
        }

        // Actions that kept an explicit attribute route keep its verb constraints as well; no verb
        // is inferred and no body binding is added.
        if (action.Selectors.Any())
        {
            foreach (var selectorModel in action.Selectors)
            {
                selectorModel.AttributeRouteModel ??= new AttributeRouteModel(new RouteAttribute(areaPrefix + CalculateRouteTemplate(action)));
            }
        }
        else
        {
            var selectorModel = new SelectorModel
            {
                AttributeRouteModel = new AttributeRouteModel(new RouteAttribute(areaPrefix + CalculateRouteTemplate(action))),
            };

            var method = GetHttpMethod(action);
            // The constraint limits matching to the inferred verb, and the matching Http*Attribute
            // is added as endpoint metadata alongside it.
            selectorModel.ActionConstraints.Add(new HttpMethodActionConstraint(new[] { method }));

            switch (method)
            {
                case "GET":
                    selectorModel.EndpointMetadata.Add(new HttpGetAttribute());
                    break;
                case "POST":
                    selectorModel.EndpointMetadata.Add(new HttpPostAttribute());
                    // Parameters are bound from the body only for POST, PUT and PATCH; GET and
                    // DELETE keep the default binding sources.
                    BindingParameters(action);
                    break;
                case "PUT":
                    selectorModel.EndpointMetadata.Add(new HttpPutAttribute());
                    BindingParameters(action);
                    break;
                case "PATCH":
                    selectorModel.EndpointMetadata.Add(new HttpPatchAttribute());
                    BindingParameters(action);
                    break;
                case "DELETE":
                    selectorModel.EndpointMetadata.Add(new HttpDeleteAttribute());
                    break;
                default:
                    throw new Exception($"Unsupported http verb: {method}.");
            }

            action.Selectors.Add(selectorModel);
        }
    }

    private bool CheckNoMapMethod(ActionModel action)
    {
        var res = false;

        if (action.ActionMethod.GetCustomAttributes().OfType<NonDynamicAttribute>().FirstOrDefault() != null)
        {
            action.ApiExplorer.IsVisible = false;
            res = true;
        }

        return res;
    }

    /// <summary>
    /// Builds "/{service}[/{id}][/{action}]". For controller "UserAppService" and action "GetList":
    /// "/User/GetList"; for action "Get" with an id parameter: "/User/{id}".
    /// </summary>
    private string CalculateRouteTemplate(ActionModel action)
    {
        var template = new StringBuilder();

        var serviceName = action.Controller.ControllerName;
        // Checks are in order and the first match wins. "ApplicationService" and "AppService" are
        // stripped whole before the "Service" branch is tried. For example, "UserAppService"
        // becomes "User".
        if (serviceName.EndsWith("Application"))
        {
            serviceName = serviceName.Substring(0, serviceName.Length - "Application".Length);
        }
        else if (serviceName.EndsWith("ApplicationService"))
        {
            serviceName = serviceName.Substring(0, serviceName.Length - "ApplicationService".Length);
        }
        else if (serviceName.EndsWith("AppService"))
        {
            serviceName = serviceName.Substring(0, serviceName.Length - "AppService".Length);
        }
        else if (serviceName.EndsWith("Service"))
        {
            serviceName = serviceName.Substring(0, serviceName.Length - "Service".Length);
        }

        template.Append($"/{serviceName}");

        // The parameter name must be exactly "id"; the placeholder goes before the action segment,
        // as in "/User/{id}/Rename".
        if (action.Parameters.Any(temp => temp.ParameterName == "id"))
        {
            template.Append($"/{{id}}");
        }

        var actionName = action.ActionName;
        if (actionName.EndsWith("Async"))
        {
            actionName = actionName.Substring(0, actionName.Length - "Async".Length);
        }
        // Only whole names are cleared, so "GetList" stays, and "Patch" is not in the list, giving
        // "/User/Patch".
        foreach (var item in new string[] { "Get", "Post", "Put", "Delete" })
        {
            if (actionName == item)
            {
                actionName = actionName.Substring(item.Length);
                break;
            }
        }

        if (!string.IsNullOrEmpty(actionName))
        {
            template.Append($"/{actionName}");
        }

        return template.ToString();
    }

    /// <summary>
    /// Case-sensitive prefix tests in order, first match wins: "GetList" gives GET, "UpdateName"
    /// PUT, "DeleteAll" DELETE, and anything unmatched such as "Create" or "Remove" falls back to
    /// POST.
    /// </summary>
    private string GetHttpMethod(ActionModel action)
    {
        var actionName = action.ActionName;

        if (actionName.StartsWith("Get"))
        {
            return "GET";
        }

        if (actionName.StartsWith("Put") || actionName.StartsWith("Update"))
        {
            return "PUT";
        }

        if (actionName.StartsWith("Delete"))
        {
            return "DELETE";
        }

        if (actionName.StartsWith("Patch"))
        {
            return "PATCH";
        }

        return "POST";
    }

    private void RemoveEmptySelectors(IList<SelectorModel> selectors)
    {
        for (var i = selectors.Count - 1; i >= 0; i--)
        {
            var selector = selectors[i];
            if (selector.AttributeRouteModel != null)
            {
                continue;
            }

            if ((selector.ActionConstraints != null && selector.ActionConstraints.Count > 0) ||
                (selector.EndpointMetadata != null && selector.EndpointMetadata.Count > 0))
            {
                continue;
            }

            selectors.Remove(selector);
        }
    }
}
