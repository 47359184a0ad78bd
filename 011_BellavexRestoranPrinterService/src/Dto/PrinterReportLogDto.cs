/*
 * Carries one print job from the API: the Base64 MrtContent is the report document, PrinterName
 * picks the target printer, and Id is what is recorded once it prints. JSON keys use snake case,
 * so CreateDate maps to create_date.
 */
using System;

namespace Bellavex.Restoran.PrinterService.Dto
{
    [Newtonsoft.Json.JsonObject(NamingStrategyType = typeof(Newtonsoft.Json.Serialization.SnakeCaseNamingStrategy))]
    public class PrinterReportLogDto
    {
        public int Id { get; set; }
        public DateTime CreateDate { get; set; }
        public bool IsProcess { get; set; }
        public string PrinterName { get; set; }
        public string MrtContent { get; set; }
        public int? AppClientId { get; set; }
        public string ClientUuid { get; set; }
        public int OrderId { get; set; }
        public bool RePrint { get; set; }
        public int MainId { get; set; }
    }
}
