/*
 * One report queued for a printer. It holds the Mrt content and name, report type, printer name,
 * client ids, the OrderId it belongs to, the IsProcess and RePrint flags, and MainId.
 */
using System;
using Bellavex.Restaurant.Entity.EntityInterface;

namespace Bellavex.Restaurant.Entity
{
    public class PrinterReportLog : ISoftDeleteEntityWithIntKey
    {
        public int Id { get; set; }
        public DateTime CreateDate { get; set; }
        public bool Deleted { get; set; }
        public bool IsProcess { get; set; }
        public string? PrinterName { get; set; }
        public string MrtContent { get; set; }

        public int ReportTypeId { get; set; }

        public string MrtName { get; set; }

        public int? AppClientId { get; set; }

        public string ClientUuid { get; set; }

        public int OrderId { get; set; }

        public bool RePrint { get; set; }

        public int MainId { get; set; }
    }
}
