/*
 * Kinds of service for an order, tagged DbLookup with Turkish Description labels, numbered 1 to 5
 * with no zero member.
 */
using Bellavex.Restaurant.Utils;
using System.ComponentModel;

namespace Bellavex.Restaurant.Entity.Enums
{
    [DbLookup]
    public enum OrderTypeEnums
    {
        [Description("Sipariş")]
        Serve=1,
        [Description("Paket")]
        Packet=2,
        [Description("Gel Al")]
        ComeGetIt=3,
        [Description("Self Servis")]
        SelfService=4,
        [Description("Serbest Sipariş")]
        NamedService=5, //Adisyon numaralı servis

    }
}
