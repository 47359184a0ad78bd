/*
 * Holds a bounded queue of up to 5000 events that a single consumer reads. When the queue is full,
 * a write drops the oldest queued event instead of waiting.
 */
using System.Threading.Channels;

namespace Bellavex.Restaurant.Business.Core
{
    public class WebHookChannel
    {
        private readonly Channel<SmrEvent> _channel;

        public WebHookChannel()
        {
            _channel = Channel.CreateBounded<SmrEvent>(new BoundedChannelOptions(5000)
                { SingleReader = true, FullMode = BoundedChannelFullMode.DropOldest });
        }

        public ChannelReader<SmrEvent> Reader => _channel.Reader;
        public ChannelWriter<SmrEvent> Writer => _channel.Writer;
    }
}
