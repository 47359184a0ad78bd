/*
 * Request to change a report's name, deletion state or end-of-day printing; the nullable flags let
 * an unset value differ from false.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class PelvetroReportUpdateDetailsDto
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public bool? Deleted { get; set; }

        public bool? PrintEndOfDay { get; set; }

        /// <summary>
        /// Defaults to true when the caller does not set it.
        /// </summary>
        public bool ReturnBase64Content { get; set; } = true;
    }
}
