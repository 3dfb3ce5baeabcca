/*
 * Serves login and current-operator lookup. Login signs the caller in with a cookie whose only
 * claim is the account, then hands the model to the scoped operator handler. GetCurrent returns
 * whatever that handler holds for the request.
 */
using System.Security.Claims;
using Jalrano.DynamicController;
using Jalrano.Extensions;
using Jalrano.Model;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;

namespace Jalrano.Example;

[ResultFilter]
public class OperatorAppService(IOperatorHandler operatorHandler, IHttpContextAccessor httpContextAccessor) : IApplicationService
{
    public async Task<OperatorModel> Login(OperatorModel model)
    {
        var identity = new ClaimsIdentity([new Claim("id", model.Account)], CookieAuthenticationDefaults.AuthenticationScheme);
        await httpContextAccessor.HttpContext!.SignInAsync(new ClaimsPrincipal(identity));
        operatorHandler.AssignCurrentOperator(model);
        return model;
    }

    public OperatorModel GetCurrent()
    {
        return operatorHandler.Current;
    }
}
