/*
 * Report groups numbered 1 to 3: receipt, Z report and customer.
 */
using Bellavex.Restaurant.Utils;

namespace Bellavex.Restaurant.Entity.Enums
{
    public enum ReportCategoriesEnum
    {
        Receipt = 1,
        ZReport = 2,
        Customer = 3,
    }
}
