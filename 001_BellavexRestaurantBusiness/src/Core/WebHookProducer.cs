/*
 * Queues events onto the shared webhook channel only when the webhook configuration reports itself
 * valid. Otherwise each send returns without queuing anything.
 */
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using Bellavex.Restoran.Contracts.Configuration;

namespace Bellavex.Restaurant.Business.Core
{
    public class WebHookProducer
    {
        private readonly WebHooksConfig _webHooksConfig;
        private readonly ChannelWriter<SmrEvent> _writer;

        public WebHookProducer(WebHookChannel channel, AppSettingsConfig appSettingsConfig)
        {
            // Falls back to the default webhook settings when the app settings or their WebHooks
            // section is null.
            _webHooksConfig = appSettingsConfig?.WebHooks ?? WebHooksConfig.Default;
            _writer = channel.Writer;
        }

        public async Task SendAsync(SmrEvent smrEvent, CancellationToken cancellationToken = default)
        {
            if (!_webHooksConfig.IsValid)
                return;

            // In drop-oldest mode this write does not wait for free space.
            await _writer.WriteAsync(smrEvent, cancellationToken);
        }
    }
}
