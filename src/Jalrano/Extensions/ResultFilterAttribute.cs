/*
 * Just before a result runs, this filter wraps the value of an ObjectResult in a ResultValue
 * envelope, with the value as Data and an empty Msg, and copies the original status code onto the
 * new result. Other result types pass through unchanged.
 */
using Microsoft.AspNetCore.Http;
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
            var result = context.Result as ObjectResult;
            if (result is not null)
            {
                // Values already in an envelope are returned as they are, so they are not wrapped
                // twice.
                if (result.Value is ResultValue)
                {
                    return;
                }
                // An error status such as 404 or 400 is kept, and its envelope says Error.
                context.Result = new ObjectResult(new ResultValue()
                {
                    Code = result.StatusCode >= StatusCodes.Status400BadRequest ? CodeStatus.Error : CodeStatus.OK,
                    Msg = "",
                    Data = result.Value
                }) { StatusCode = result.StatusCode };
            }
        }
    }
}
