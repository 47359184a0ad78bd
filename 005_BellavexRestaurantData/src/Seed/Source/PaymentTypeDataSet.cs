/*
 * Seeds seven payment types with explicit Ids 1 to 7 in an instance list. The types cover
 * payments, discounts, surcharges, rounding, change, cancellation and one more entry.
 */
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Seed.Source
{
    public class PaymentTypeDataSet
    {
        public List<PaymentType> DataSet { get; set; } = new()
        {
            new PaymentType
            {
                // Each Id is fixed by hand and the Ids run without gaps, so a new payment type
                // should take 8.
                Id = 1,
                Name = "Ödeme"
            },
            new PaymentType
            {
                Id = 2,
                Name = "İndirim"
            },
            new PaymentType
            {
                Id = 3,
                Name = "Arttırım"
            },
            new PaymentType
            {
                Id = 4,
                Name = "Yuvarlama"
            },
            new PaymentType
            {
                Id = 5,
                Name = "Para üstü"
            },
            new PaymentType
            {
                Id = 6,
                Name = "İptal"
            },
            new PaymentType
            {
                Id = 7,
                Name = "Kaçak"
            }            
        };
    }
}
