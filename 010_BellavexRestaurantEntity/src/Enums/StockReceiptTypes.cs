/*
 * Stock receipt kinds, tagged DbLookup with Turkish Description labels and spaced by tens: entry
 * 10, count 20, loss 30.
 */
using Bellavex.Restaurant.Utils;
using System.ComponentModel;

namespace Bellavex.Restaurant.Entity.Enums
{

    [DbLookup]
    public enum StockReceiptTypes
    {
        [Description("Stok Giriş Fişi")]
        Entry = 10,
        [Description("Sayım Fişi")]
        Adjustment = 20,
        [Description("Zayi Fişi")]
        Loss = 30,
    }
}
