/*
 * Registers the application settings as a single shared instance for dependency injection.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Bellavex.Restoran.Contracts.Configuration;

public static class AppSettingsConfigExtensions
{
    public static void UseAppSettingsConfig(this IServiceCollection services,
        IConfiguration configuration)
    {
        // A missing AppConfig section binds to null, so the static Default instance is registered
        // instead.
        var appConfig = configuration.GetSection("AppConfig")
                            .Get<AppSettingsConfig>() ?? AppSettingsConfig.Default;
        services.AddSingleton(appConfig);
    }
}
