/*
 * Runs the application license update once at startup and then every 24 hours on a thread-pool
 * timer. Each tick creates its own DI scope, so scoped services resolved for that run are disposed
 * when it ends, and errors are logged rather than propagated.
 */
using Serilog;
using Bellavex.Restaurant.Business.Services;

namespace Bellavex.Restaurant.API;

public class LicUpdateBackgroundService : BackgroundService
{
    private readonly IServiceProvider _serviceProvider;
    private Timer? _timer;
    private readonly CancellationTokenSource _cancellationTokenSource = new();

    public LicUpdateBackgroundService(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
    }

    protected override Task ExecuteAsync(CancellationToken stoppingToken)
    {
        Log.Information("License Update Background Service is starting");

        // A due time of zero fires the first run immediately. ExecuteAsync returns at once because
        // the timer, not this task, drives the work.
        _timer = new Timer(DoWork, null, TimeSpan.Zero, TimeSpan.FromHours(24));

        return Task.CompletedTask;
    }

    /// <summary>
    /// The method is async void, so an exception escaping it would not reach any caller; that is
    /// why the whole body sits inside try/catch.
    /// </summary>
    private async void DoWork(object? state)
    {
        try
        {
            using var scope = _serviceProvider.CreateScope();
            // GetService returns null instead of throwing when the type is not registered, and the
            // else branch logs that case.
            var appLicenseService = scope.ServiceProvider.GetService<AppLicenseService>();

            if (appLicenseService is not null)
            {
                await appLicenseService.UpdateAppLicensesAsync();
            }
            else
            {
                Log.Error("Can not update application licenses. AppLicenseService is null");
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "License Update Background Service error");
        }
    }

    public override Task StopAsync(CancellationToken cancellationToken)
    {
        Log.Information("License Update Background Service is stopping");

        _cancellationTokenSource.Cancel();
        return Task.CompletedTask;
    }
}
