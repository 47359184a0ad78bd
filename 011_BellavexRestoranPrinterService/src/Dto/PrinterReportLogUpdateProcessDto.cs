/*
 * Holds the outcome of one print pass: the client id and a list of wrapped ids, one per job whose
 * Printed event fired. Snake-case naming gives the keys client_uuid, processed_ids and
 * processed_id.
 */
using System.Collections.Generic;

namespace Bellavex.Restoran.PrinterService.Dto
{
    [Newtonsoft.Json.JsonObject(NamingStrategyType = typeof(Newtonsoft.Json.Serialization.SnakeCaseNamingStrategy))]
    public class PrinterReportLogUpdateProcessDto
    {
        public string ClientUuid { get; set; } = "";
        public List<PrinterReportLogUpdateProcessSubDto> ProcessedIds { get; set; } = new List<PrinterReportLogUpdateProcessSubDto>();
    }

    [Newtonsoft.Json.JsonObject(NamingStrategyType = typeof(Newtonsoft.Json.Serialization.SnakeCaseNamingStrategy))]
    public class PrinterReportLogUpdateProcessSubDto
    {
        public int ProcessedId { get; set; }
    }
}
