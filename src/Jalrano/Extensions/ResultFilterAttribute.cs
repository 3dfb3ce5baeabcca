using Microsoft.AspNetCore.Http.HttpResults;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.AspNetCore.Mvc.Filters;

namespace Jalrano.Extensions
{
    public class ResultFilterAttribute : ActionFilterAttribute
    {
        public override void OnResultExecuting(ResultExecutingContext context)        
        {
            // Only ObjectResult values are wrapped; other result types such as files or status
            // codes pass through untouched.
            var action = (context as ResultExecutingContext)?.Result as ObjectResult;
            if (action is not null)
            {
                // A value that is already a ResultValue is returned as is, so envelopes are never
                // nested.
                if (action.Value is ResultValue)
                {
                    return;
                }
                // An error status such as 404 or 400 is kept, and its envelope says Error.
                context.Result = new ObjectResult(new ResultValue()
                {
                    Code = action.StatusCode >= 400 ? CodeStatus.Error : CodeStatus.OK,
                    Msg = "",
                    Data = action.Value
                }) { StatusCode = action.StatusCode };
            }
        }
    }
}
