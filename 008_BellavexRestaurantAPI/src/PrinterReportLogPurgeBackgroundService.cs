/*
 * Periodically purges processed printer report log records. PrinterReportLogCleanDurationInDays
 * from the app settings acts both as the on/off switch and as the timer period in days. Each tick
 * runs on a timer thread in its own DI scope and logs failures instead of throwing. If the setting
 * is missing or not positive, no timer is created and the service stays idle for the host's
 * lifetime.
 */
using Serilog;
using Bellavex.Restaurant.Business;
using Bellavex.Restoran.Contracts.Configuration;

namespace Bellavex.Restaurant.API;

public class PrinterReportLogPurgeBackgroundService : BackgroundService
{
    private readonly IServiceProvider _serviceProvider;
    private Timer? _timer;
    private readonly CancellationTokenSource _cancellationTokenSource = new();

    public PrinterReportLogPurgeBackgroundService(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
    }

    protected override Task ExecuteAsync(CancellationToken stoppingToken)
    {
        Log.Information("Printer Report Log Purge Background Service is starting");

        var appSettingsConfig = _serviceProvider.GetService<AppSettingsConfig>();
        // A missing settings object or a missing value falls back to 0, which disables purging
        // below.
        var cleanDurationInDays = appSettingsConfig?.PrinterReportLogCleanDurationInDays ?? 0;

        // Zero or negative values create no timer: a setting of 0 only logs this warning, and the
        // service then does nothing.
        if (cleanDurationInDays <= 0)
        {
            Log.Warning(
                $"Printer Report Log Purge Background Service will not collect processed records, because purge interval is {cleanDurationInDays}");
            return Task.CompletedTask;
        }

        // With 7 configured, the first purge runs immediately and then repeats every 7 days.
        _timer = new Timer(DoWork, null, TimeSpan.Zero, TimeSpan.FromDays(cleanDurationInDays));

        Log.Information(
            $"Printer Report Log Purge Background Service started. Purge interval is {cleanDurationInDays} days");

        return Task.CompletedTask;
    }

    /// <summary>
    /// The method is async void, so the try/catch is the only place its failures are observed.
    /// </summary>
    private async void DoWork(object? state)
    {
        try
        {
            using var scope = _serviceProvider.CreateScope();
            // Resolving from a fresh scope gives each purge run its own scoped service instance,
            // which is disposed with the scope.
            var printerReportLogService = scope.ServiceProvider.GetService<PrinterReportLogService>();

            if (printerReportLogService is not null)
            {
                await printerReportLogService.PurgeProcessedRecords();
            }
            else
            {
                Log.Error("Printer purge report logs.  PrinterReportLogService instance is null");
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "Printer Report Log Purge Background Service error");
        }
    }

    public override Task StopAsync(CancellationToken cancellationToken)
    {
        Log.Information("Printer Report Log Purge Background Service is stopping");

        _cancellationTokenSource.Cancel();
        return Task.CompletedTask;
    }
}
