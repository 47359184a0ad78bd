/*
 * Reads events from the shared WebHook channel for the life of the service and posts each one as
 * JSON to every configured webhook URL in parallel. Settings fall back to WebHooksConfig.Default
 * when the app settings or their webhook section are missing. When the config is not valid, events
 * are still read but dropped. Delivery failures are logged without stopping the loop, and
 * StopAsync cancels the read, which ends it.
 */
using Flurl.Http;
using Serilog;
using Bellavex.Restaurant.Business.Core;
using Bellavex.Restoran.Contracts.Configuration;

namespace Bellavex.Restaurant.API;

public class WebHookPublisherBackgroundService : BackgroundService
{
    private readonly IServiceProvider _serviceProvider;
    private readonly WebHooksConfig _webHooksConfig;
    private readonly CancellationTokenSource _cancellationTokenSource = new();

    public WebHookPublisherBackgroundService(IServiceProvider serviceProvider, AppSettingsConfig appSettingsConfig)
    {
        _serviceProvider = serviceProvider;
        _webHooksConfig = appSettingsConfig?.WebHooks ?? WebHooksConfig.Default;
    }

    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        Log.Information("WebHook Publisher Background Service is starting");

        // The publish loop runs until the channel completes or the read is cancelled, so the task
        // returned here lasts that long.
        await DoPublishAsync();
    }

    private async Task DoPublishAsync()
    {
        var webHookChannelReader = _serviceProvider.GetService<WebHookChannel>()?.Reader;

        if (webHookChannelReader is null)
        {
            Log.Fatal("Web hook channel instance is null");
            return;
        }

        // ReadAllAsync waits for new items, so the loop idles while the channel is empty and each
        // event is taken exactly once.
        await foreach (var smrEvent in
                       webHookChannelReader.ReadAllAsync(_cancellationTokenSource.Token))
        {
            if (_webHooksConfig.IsValid)
            {
                try
                {
                    // The timestamp is set once before posting, so every URL receives the same
                    // SentOnUtc value.
                    smrEvent.SentOnUtc = DateTime.UtcNow;

                    Log.Debug($"Received event {smrEvent.EventType}");

                    // Select is lazy, so the posts start only when Task.WhenAll enumerates it, and
                    // then all at once: three URLs give three concurrent requests.
                    var tasks = _webHooksConfig.Urls.Select(url => url.PostJsonAsync(smrEvent));

                    var allTasks = Task.WhenAll(tasks);

                    // Awaiting WhenAll rethrows only the first failure, so the catch logs
                    // allTasks.Exception, the AggregateException that holds every failed post.
                    try
                    {
                        await allTasks;
                    }
                    catch
                    {
                        if (allTasks.Exception is not null)
                        {
                            Log.Error(allTasks.Exception, "Can not post data to web hook");
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "WebHookPublisher can not publish event");
                }
            }
        }
    }

    public override Task StopAsync(CancellationToken cancellationToken)
    {
        Log.Information("WebHook Publisher Background Service is stopping");

        _cancellationTokenSource.Cancel();
        return Task.CompletedTask;
    }
}
