/*
 * Order item states tagged DbLookup, each with a Turkish Description label; values run 1 to 5 and
 * no member is zero.
 */
using Bellavex.Restaurant.Utils;
using System.ComponentModel;

namespace Bellavex.Restaurant.Entity.Enums
{
    [DbLookup]
    public enum OrderItemStatusEnum
    {
        [Description("Mutfağa Gönderildi")]
        Order = 1,
        [Description("Hazırlandı")]
        Prepared = 2,
        [Description("İptal Edildi")]
        Canceled = 3,
        [Description("İkram")]
        Free = 4,
        [Description("Silindi")]
        Deleted = 5,
    }
}
