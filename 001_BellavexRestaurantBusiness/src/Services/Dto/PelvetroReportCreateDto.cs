/*
 * Request data for a new report: a name and an optional report id to clone from.
 */
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class PelvetroReportCreateDto
    {
        public string Name { get; set; }

        public int? CloneFromReportId { get; set; }
    }
}
