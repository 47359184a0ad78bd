/*
 * Records one status of an order, with its id and creation time.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class OrderStatusHistoryDto
    {
        public int Id { get; set; }
        public string Status { get; set; }
        public DateTime CreateDate { get; set; }
    }
}
