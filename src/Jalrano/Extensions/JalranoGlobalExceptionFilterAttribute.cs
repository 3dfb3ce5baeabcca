/*
 * This exception filter turns an exception not yet handled into a ResultValue envelope coded
 * Exception, with the exception message as Msg, after logging it.
 */
using Microsoft.AspNetCore.Http.HttpResults;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.Logging;
using System;

namespace Jalrano.Extensions
{
    public class JalranoGlobalExceptionFilterAttribute : ExceptionFilterAttribute
    {
        private readonly ILogger<JalranoGlobalExceptionFilterAttribute> _logger;
        public JalranoGlobalExceptionFilterAttribute(ILogger<JalranoGlobalExceptionFilterAttribute> logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// 捕获全局异常信息
        /// </summary>
        /// <param name="context"></param>
        public override void OnException(ExceptionContext context)
        {
            if (!context.ExceptionHandled)
            {
                // The exception object is passed, so its stack trace is logged, and the request
                // path fills the Path placeholder of the message template.
                _logger.LogError(context.Exception, "{Path}", context.HttpContext.Request.Path);
                context.Result = new ObjectResult(new ResultValue()
                {
                    Code = CodeStatus.Exception,
                    Msg = context.Exception.Message
                });
            }
            // This marks the exception handled even when it already was, which stops further
            // propagation and keeps any Result an earlier handler set.
            context.ExceptionHandled = true;
        }
    }
}
