/*
 * Seeds the two payment sources, Ids 1 and 2, that the payment methods point to through
 * PaymentSourceId.
 */
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Seed.Source
{
    public class PaymentSourceDataSet
    {
        public List<PaymentSource> DataSet { get; set; } = new()
        {
            new PaymentSource()
            {
                Id = 1,
                Name = "Kasa"
            },
            new PaymentSource()
            {
                Id = 2,
                Name = "Banka"
            }
        };
    }
}
