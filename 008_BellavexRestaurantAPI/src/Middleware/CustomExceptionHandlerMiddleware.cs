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

    /// <summary>
    /// Hataları kaydetmek için kullanılan AppLogger.
    /// </summary>
    private readonly AppLogger _logger;

    #endregion Attribute

    #region Constructor

    public CustomExceptionHandlerMiddleware(RequestDelegate next, AppLogger logger)
    {
        _logger = logger;
        _next = next;
    }

    #endregion Constructor

    #region Method

    /// <summary>
    /// Request gönderme asenkron çalışan metodu
    /// </summary>
    /// <param name="httpContext">HttpContext</param>
    public async Task InvokeAsync(HttpContext httpContext)
    {
        try
        {
            await _next(httpContext);
        }
        catch (Exception exception)
        {
            await HandleExceptionAsync(httpContext, exception);
        }
    }

    /// <summary>Hata yakalama metodu</summary>
    /// <param name="context">HttpContext</param>
    /// <param name="exception">Hata nesnesi</param>
    private async Task HandleExceptionAsync(HttpContext context, Exception exception)
    {
        context.Response.ContentType = "application/json";
        var errorName = "UndefinedError";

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
