/*
 * Extends PelvetroReportBaseDto with the report content encoded as Base64 text.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class PelvetroReportWithBase64ContentDto : PelvetroReportBaseDto
    {
        public string ContentBase64 { get; set; }
    }
}
