/*
 * Represents one business-day period of an organization, opened at StartDate and closed at an
 * optional EndDate, with a note for each end, an Open flag, a daily number and maximum order
 * numbers.
 */
using System;

namespace Bellavex.Restaurant.Entity
{
    public class EndOfDay : IEntityWithIntKey
    {
        public int Id { get; set; }
        public DateTime StartDate { get; set; }
        /// <summary>
        /// Nullable, so a period can be stored before it has an end date.
        /// </summary>
        public DateTime? EndDate { get; set; }
        public int OrganizationId { get; set; }
        public string StartDateNote { get; set; }
        public string EndDateNote { get; set; }
        public bool Open { get; set; }
        public Organization Organization { get; set; }
        public int? DailyNo { get; set; }
        /// <summary>
        /// Each maximum order number is nullable and kept separately: overall, serve, packet,
        /// come-get, self-service and named-service.
        /// </summary>
        public int? MaxOrderNo { get; set; }
        public int? ServeMaxOrderNo { get; set; }
        public int? PacketMaxOrderNo { get; set; }
        public int? ComeGetMaxOrderNo { get; set; }
        public int? SelfServiceMaxOrderNo { get; set; }
        public int? NamedServiceMaxOrderNo { get; set; }
    }
}
