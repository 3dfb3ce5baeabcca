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
                context.Result = new ObjectResult(new ResultValue()
                {
                    Code = CodeStatus.OK,
                    Msg = "",
                    Data = action.Value
                });
            }
        }
    }
}
