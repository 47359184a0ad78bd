/*
 * Shapes for printer report log entries. A create body carries printer name, client uuid, report
 * content, report type and order id. The read view adds id, creation date, IsProcess, RePrint,
 * AppClientId and MainId. A separate body reports processed log ids for one client.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{

    public class PrinterReportLogCreateDto 
    {
       
        public string PrinterName { get; set; }

        public string ClientUuid { get; set; }


        public string MrtContent { get; set; }
        public int ReportTypeId { get; set; }
        public string MrtName { get; set; }
        public int OrderId { get; set; }


    }

    public class PrinterReportLogDto 
    {
        public int Id { get; set; }
        public DateTime CreateDate { get; set; }
        public bool IsProcess { get; set; }
        public string PrinterName { get; set; }
        public string MrtContent { get; set; }
        public int ReportTypeId { get; set; }
        public string MrtName { get; set; }
        public int? AppClientId { get; set; }

        public string ClientUuid { get; set; }

        public int OrderId { get; set; }

        public bool RePrint { get; set; }
        public int MainId { get; set; }

    }


    public class PrinterReportLogUpdateProcessDto 
    {
        public string ClientUuid { get; set; }
        public List<PrinterReportLogUpdateProcessSubDto> ProcessedIds { get; set; }


    }

    /// <summary>
    /// Wraps each processed id in its own object rather than using a plain int list.
    /// </summary>
    public class PrinterReportLogUpdateProcessSubDto
    {
        public int ProcessedId { get; set; }
    }
}
