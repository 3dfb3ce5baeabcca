/*
 * This exception filter logs only the message of an exception not yet handled and swaps the
 * response for a ResultValue envelope coded Exception, with that message as Msg. It then marks the
 * exception handled in every case.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.Logging;
using System;

namespace Jalrano.Extensions
{
    /// <summary>
    /// Like the Jalrano variant, but logs only the exception message.
    /// </summary>
    public class GlobalExceptionFilterAttribute : ExceptionFilterAttribute
    {
        private readonly ILogger<GlobalExceptionFilterAttribute> _logger;
        public GlobalExceptionFilterAttribute(ILogger<GlobalExceptionFilterAttribute> logger)
        {
            _logger = logger;
        }
        public override void OnException(ExceptionContext context)
        {
            if (!context.ExceptionHandled)
            {
                _logger.LogError(context.Exception.Message);
                context.Result = new ObjectResult(new ResultValue()
                {
                    Code = CodeStatus.Exception,
                    Msg = context.Exception.Message
                });
            }
            // This is set outside the check so the exception stops propagating even when it was
            // already handled, and a Result chosen by that earlier handler is left untouched.
            context.ExceptionHandled = true;
        }
    }
}
