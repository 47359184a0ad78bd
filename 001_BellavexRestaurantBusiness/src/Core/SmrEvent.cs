/*
 * Wraps a payload with an event type and a UTC creation time stamped at construction. The
 * non-generic subclass fixes the payload type to object, so events with different payloads can
 * share one channel.
 */
using System;

namespace Bellavex.Restaurant.Business.Core
{
    public class SmrEvent<T>
    {
        public SmrEvent(SmrEventTypes eventType, T data)
        {
            EventType = eventType;
            Data = data;
            CreatedOnUtc = DateTime.UtcNow;
        }

        public SmrEventTypes EventType { get; set; }
        /// <summary>
        /// Recomputed on each read, so the text follows any later change to EventType.
        /// </summary>
        public string EventTypeName => EventType.ToString();
        public T Data { get; set; }
        public DateTime CreatedOnUtc { get; private set; }
        /// <summary>
        /// Stays at the DateTime default until a caller sets it.
        /// </summary>
        public DateTime SentOnUtc { get; set; }

        public static SmrEvent<T> Create(SmrEventTypes eventType, T data)
        {
            return new SmrEvent<T>(eventType, data);
        }
    }

    public class SmrEvent : SmrEvent<Object>
    {
        public SmrEvent(SmrEventTypes eventType, Object data) : base(eventType, data)
        {
        }

        public static SmrEvent Create(SmrEventTypes eventType, Object data)
        {
            return new SmrEvent(eventType, data);
        }
    }
}
