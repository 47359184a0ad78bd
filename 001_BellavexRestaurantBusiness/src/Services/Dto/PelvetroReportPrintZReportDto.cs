/*
 * Names the end-of-day record, report and printer that a Z report print uses.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class PelvetroReportPrintZReportDto
    {
        public int EndOfDayId { get; set; }

        public int ReportId { get; set; }

        public int PrinterId { get; set; }
    }
}
