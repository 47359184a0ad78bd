/*
 * Registers current-user access. The framework HttpContext accessor and the Items-based accessor
 * are singletons, and CurrentUser is transient, so each resolution gets a new wrapper over the
 * same shared accessor.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Bellavex.Restoran.Contracts;

namespace Bellavex.Restaurant.API;

public static class DependencyInjectionExtensions
{
    public static void AddCurrentUser(this IServiceCollection services)
    {
        //Current user
        services.AddSingleton<IHttpContextAccessor, HttpContextAccessor>();
        services.AddSingleton<ICurrentUserAccessor, CurrentUserHttpContextAccessor>();
        services.AddTransient<ICurrentUser, CurrentUser>();
    }
}
