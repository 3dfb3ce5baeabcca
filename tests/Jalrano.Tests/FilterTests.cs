/*
 * Tests the two MVC filters directly on hand-made contexts. ResultFilter keeps a 404 status while
 * marking the envelope as an error, and the global exception filter logs the thrown exception.
 */
using Jalrano.Extensions;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Abstractions;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Logging.Testing;

namespace Jalrano.Tests;

public class FilterTests
{
    /// <summary>
    /// An empty context shared by both tests; the filters get no routing or descriptor data.
    /// </summary>
    private static readonly ActionContext Action = new(new DefaultHttpContext(), new RouteData(), new ActionDescriptor());

    [Fact]
    public void ResultFilter_KeepsAnErrorStatusAndReportsError()
    {
        var context = new ResultExecutingContext(Action, [], new NotFoundObjectResult("gone"), new object());

        new Jalrano.Extensions.ResultFilterAttribute().OnResultExecuting(context);

        var result = Assert.IsType<ObjectResult>(context.Result);
        Assert.Equal(StatusCodes.Status404NotFound, result.StatusCode);
        Assert.Equal(CodeStatus.Error, ((ResultValue)result.Value!).Code);
    }

    [Fact]
    public void JalranoGlobalExceptionFilter_LogsTheException()
    {
        var logger = new FakeLogger<JalranoGlobalExceptionFilterAttribute>();
        var exception = new InvalidOperationException("broken");

        new JalranoGlobalExceptionFilterAttribute(logger).OnException(new ExceptionContext(Action, []) { Exception = exception });

        // LatestRecord is the last log entry, so this checks that the exception object itself
        // reached the logger.
        Assert.Same(exception, logger.LatestRecord.Exception);
    }
}
