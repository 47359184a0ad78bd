/*
 * Seeds nine order statuses with explicit Ids 1 to 9 in an instance list, built again for each new
 * OrderStatusDataSet.
 */
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Seed.Source
{
    public class OrderStatusDataSet
    {
        public List<OrderStatus> DataSet { get; set; } = new()
        {
            new OrderStatus()
            {
                // These Ids are their own numbering: "İptal Edildi" is 4 here but 3 among the
                // order item statuses, so an Id from one table cannot be used to look up the
                // other.
                Id = 1,
                Status = "Açık Sipariş"
            },
            new OrderStatus()
            {
                Id = 2,
                Status = "Ön Sipariş"
            },
            new OrderStatus()
            {
                Id = 3,
                Status = "Hazırlandı"
            },
            new OrderStatus()
            {
                Id = 4,
                Status = "İptal Edildi"
            },
            new OrderStatus()
            {
                Id = 5,
                Status = "Yolda"
            },
            new OrderStatus()
            {
                Id = 6,
                Status = "Teslim Edildi"
            },
            new OrderStatus()
            {
                Id = 7,
                Status = "Sipariş Kapandı"
            },
            new OrderStatus()
            {
                Id = 8,
                Status = "İlave Sipariş"
            },
            new OrderStatus()
            {
                Id = 9,
                Status = "Silindi"
            },
        };
    }
}
