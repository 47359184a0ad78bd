/*
 * Seeds five order types with explicit Ids 1 to 5 in an instance list.
 */
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Seed.Source
{
    public class OrderTypeDataSet
    {
        public List<OrderType> DataSet { get; set; } = new()
        {
            new OrderType()
            {
                // Each Id is set by hand and the Ids run without gaps, so a new type should take 6
                // to keep them unique.
                Id = 1,
                Type = "Servis"
            },
            new OrderType()
            {
                Id = 2,
                Type = "Paket"
            },
            new OrderType()
            {
                Id = 3,
                Type = "Gel Al"
            },
            new OrderType()
            {
                Id = 4,
                Type = "Self Servis"
            },
            new OrderType()
            {
                Id = 5,
                Type = "Serbest Sipariş"
            },
        };
    }
}
