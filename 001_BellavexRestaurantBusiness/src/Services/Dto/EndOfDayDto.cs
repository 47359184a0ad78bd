/*
 * A business day: start, optional end, a note for each, the Open flag and an optional
 * OpenOrderTransferPaymentsTotal.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class EndOfDayDto {
        public int Id { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string StartDateNote { get; set; }
        public string EndDateNote { get; set; }
        public bool Open { get; set; }
        public decimal? OpenOrderTransferPaymentsTotal { get; set; }
    }
}
