/*
 * Table states, tagged DbLookup with Turkish Description labels: empty, full, order taken and
 * reserved, numbered 1 to 4 with no zero.
 */
using Bellavex.Restaurant.Utils;
using System.ComponentModel;

namespace Bellavex.Restaurant.Entity.Enums
{
    [DbLookup]
    public enum TableStatusEnums
    {
        [Description("Boş")]
        Empty =1,
        [Description("Dolu")]
        Full=2,
        [Description("Sipariş Alındı")]
        OrderTaken = 3,
        [Description("Rezerve")]
        Reserved=4
        
    }
}
