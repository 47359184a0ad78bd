/*
 * Runs the application initializer once when the host starts and then asks the host to stop. This
 * makes the process exit after initialization finishes, without waiting for a shutdown signal.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Bellavex.Restaurant.Business;

namespace Bellavex.Restoran.DbMigrator;

public class DbMigratorHostedService : IHostedService
{
    private readonly IHostApplicationLifetime _hostApplicationLifetime;
    private readonly IConfiguration _configuration;
    private readonly ApplicationInitializer _appInitializer;

    public DbMigratorHostedService(
        IHostApplicationLifetime hostApplicationLifetime,
        IConfiguration configuration,
        ApplicationInitializer appInitializer)
    {
        _hostApplicationLifetime = hostApplicationLifetime;
        _configuration = configuration;
        _appInitializer = appInitializer;
    }

    public async Task StartAsync(CancellationToken cancellationToken)
    {
        await _appInitializer.StartAsync();

        // Stopping here lets RunConsoleAsync in Program return once initialization has finished.
        _hostApplicationLifetime.StopApplication();
    }


    public Task StopAsync(CancellationToken cancellationToken)
    {
        return Task.CompletedTask;
    }
}
