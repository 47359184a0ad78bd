/*
 * Pairs a report id with replacement content held as a Base64 string.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class PelvetroReportUpdateContentDto
    {
        public int Id { get; set; }

        public string ContentBase64 { get; set; }
    }
}
