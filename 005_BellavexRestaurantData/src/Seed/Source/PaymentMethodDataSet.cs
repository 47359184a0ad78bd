/*
 * Seeds four payment methods. No Id is set on them; each is told apart by SystemDefinedKey 1 to 4.
 * Only Nakit and Kredi Kartı are marked SystemDefined and allowed for takeaway. All four allow
 * payment and have CustomerSelect set to false.
 */
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Seed.Source
{
    public class PaymentMethodDataSet
    {
        public List<PaymentMethod> DataSet { get; set; } = new()
        {
            new PaymentMethod()
            {
                // Nakit uses PaymentSourceId 1, which is "Kasa" in PaymentSourceDataSet. The other
                // three methods use 2, which is "Banka".
                Name = "Nakit",
                UseTakeaway = true,
                UsePayment = true,
                SystemDefined = true,
                SystemDefinedKey = 1,
                PaymentSourceId = 1,
                CustomerSelect = false
            },
            new PaymentMethod()
            {
                Name = "Kredi Kartı",
                UseTakeaway = true,
                UsePayment = true,
                SystemDefined = true,
                SystemDefinedKey = 2,
                PaymentSourceId = 2,
                CustomerSelect = false
            },
            new PaymentMethod()
            {
                Name = "Yemek Kartı",
                UseTakeaway = false,
                UsePayment = true,
                SystemDefined = false,
                SystemDefinedKey = 3,
                PaymentSourceId = 2,
                CustomerSelect = false
            },
            new PaymentMethod()
            {
                Name = "Diğer",
                UseTakeaway = false,
                UsePayment = true,
                SystemDefined = false,
                SystemDefinedKey = 4,
                PaymentSourceId = 2,
                CustomerSelect = false
            },
        };
    }
}
