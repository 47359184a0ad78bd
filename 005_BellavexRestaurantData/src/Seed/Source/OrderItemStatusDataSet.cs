/*
 * Seeds five order item statuses with fixed Ids 1 to 5 in an instance list.
 */
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Seed.Source
{
    public class OrderItemStatusDataSet
    {
        public List<OrderItemStatus> DataSet { get; set; } = new()
        {
            new OrderItemStatus()
            {
                // These Ids are separate from the order status Ids: "Hazırlandı" is 2 here but 3
                // in the order statuses, and "Silindi" is 5 here but 9 there.
                Id = 1,
                Status = "Sipariş"
            },
            new OrderItemStatus()
            {
                Id = 2,
                Status = "Hazırlandı"
            },
            new OrderItemStatus()
            {
                Id = 3,
                Status = "İptal Edildi"
            },
            new OrderItemStatus()
            {
                Id = 4,
                Status = "İkram"
            },
            new OrderItemStatus()
            {
                Id = 5,
                Status = "Silindi"
            },
        };
    }
}
