using System.ComponentModel;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ApplicationModels;
using Microsoft.AspNetCore.Mvc.ModelBinding;

namespace Jalrano.DynamicController;

public partial class ApplicationServiceConvention
{
    /// <summary>
    /// Binds each parameter of a complex type that has no binding of its own from the body. Simple
    /// types, those a string converts to such as an int id, keep their default binding.
    /// </summary>
    private void BindingParameters(ActionModel action)
    {
        foreach (var parameter in action.Parameters)
        {
            if (parameter.BindingInfo != null || TypeDescriptor.GetConverter(parameter.ParameterType).CanConvertFrom(typeof(string)))
            {
                continue;
            }

            parameter.BindingInfo = BindingInfo.GetBindingInfo(new[] { new FromBodyAttribute() });
        }
    }
}
