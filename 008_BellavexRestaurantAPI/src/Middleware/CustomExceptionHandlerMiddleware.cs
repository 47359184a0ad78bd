/*
 * Catches any exception thrown further down the request pipeline and answers with a JSON error
 * body instead. InvokeAsync awaits the rest of the pipeline. On failure, HandleExceptionAsync logs
 * the exception through the per-request AppLogger, picks the status code and error name, and then
 * writes the body. A CustomException supplies its own status and name, while any other exception
 * gets 500 and its type name.
 */
#region

using System;
using System.Text.Json;
using Bellavex.Restaurant.Entity.Core.Logger;
using Bellavex.Restaurant.Entity.Exceptions;
using Microsoft.AspNetCore.Http;

#endregion

namespace Bellavex.Restaurant.API.Middleware;

public class CustomExceptionHandlerMiddleware
{
    #region Attribute

    /// <summary>Sonraki request delegesi</summary>
    private readonly RequestDelegate _next;

    #endregion Attribute

    #region Constructor

    public CustomExceptionHandlerMiddleware(RequestDelegate next)
    {
        _next = next;
    }

    #endregion Constructor

    #region Method

    /// <summary>
    /// Request gönderme asenkron çalışan metodu
    /// </summary>
    /// <param name="httpContext">HttpContext</param>
    // AppLogger is scoped: it is taken per request here, not by the constructor of this singleton.
    public async Task InvokeAsync(HttpContext httpContext, AppLogger logger)
    {
        try
        {
            await _next(httpContext);
        }
        catch (Exception exception)
        {
            await HandleExceptionAsync(httpContext, exception, logger);
        }
    }

    /// <summary>Hata yakalama metodu</summary>
    /// <param name="context">HttpContext</param>
    /// <param name="exception">Hata nesnesi</param>
    private async Task HandleExceptionAsync(HttpContext context, Exception exception, AppLogger _logger)
    {
        context.Response.ContentType = "application/json";
        var errorName = "UndefinedError";

        // For example, an InvalidOperationException skips this branch and produces status 500 with
        // error "InvalidOperationException".
        if (exception is CustomException ex)
        {
            context.Response.StatusCode = ex.StatusCode;
            errorName = ex.Name;
            _logger.ErrorLog(ex);
        }
        else if (exception != null)
        {
            context.Response.StatusCode = 500;
            errorName = exception.GetType().Name;
            _logger.ErrorLog(exception);
        }

        // StatusCode is read after it was set above, so the body repeats the chosen code; with
        // default System.Text.Json settings the keys come out as error, Message, HResult and
        // StatusCode.
        var responseData = JsonSerializer.Serialize(
            new
            {
                error = errorName,
                exception.Message,
                exception.HResult,
                context.Response.StatusCode
            }
        );

        await context.Response.WriteAsync(responseData);
    }

    #endregion Method
}
