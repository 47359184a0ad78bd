/*
 * Seeds four payment tools, told apart by SystemDefinedKey 1 to 4 because no Id is set.
 */
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Seed.Source
{
    public class PaymentToolDataSet
    {
        public List<PaymentTool> DataSet { get; set; } = new()
        {
            new PaymentTool()
            {
                // Every tool has PaymentMethodId 2, so all four hang off the same payment method
                // record.
                Name = "Akbank Kredi Kartı",
                SystemDefinedKey = 1,
                PaymentMethodId = 2,
            },
            new PaymentTool()
            {
                Name = "Garanti Kredi Kartı",
                SystemDefinedKey = 2,
                PaymentMethodId = 2,
            },
            new PaymentTool()
            {
                Name = "Ziraat Kredi Kartı",
                SystemDefinedKey = 3,
                PaymentMethodId = 2,
            },
            new PaymentTool()
            {
                Name = "Finans Kredi Kartı",
                SystemDefinedKey = 4,
                PaymentMethodId = 2,
            }
        };
    }
}
