/*
 * Registers the two custom middlewares and returns the same builder, so calls can be chained. The
 * exception handler only catches exceptions from components registered after it, so its position
 * in the pipeline matters.
 */
#region

using Bellavex.Restaurant.API.Middleware;
using Microsoft.AspNetCore.Builder;

#endregion

namespace Bellavex.Restaurant.API;

public static class PelvetroMiddlewareExtensions
{
    #region Custom - Middlewares

    public static IApplicationBuilder UseCustomExceptionHandlerMiddleware(this IApplicationBuilder app)
    {
        app.UseMiddleware<CustomExceptionHandlerMiddleware>();
        return app;
    }

    public static IApplicationBuilder UseClaimsHandlerMiddleware(this IApplicationBuilder app)
    {
        app.UseMiddleware<ClaimsHandlerMiddleware>();
        return app;
    }

    #endregion
}
