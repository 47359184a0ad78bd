/*
 * Stock movement kinds, tagged DbLookup with Turkish Description labels and spaced by tens from
 * Sales 10 to Loss 60; count surplus and shortfall are separate members.
 */
using Bellavex.Restaurant.Utils;
using System.ComponentModel;

namespace Bellavex.Restaurant.Entity.Enums
{
    [DbLookup]
    public enum StockTransactionTypes
    {
        [Description("Satış")]
        Sales = 10,
        [Description("Tüketim")]
        Consumption = 20,
        [Description("Stok Girişi")]
        Entry = 30,
        [Description("Sayım Fazlası")]
        OverAdjustment = 40,
        [Description("Sayım Eksiği")]
        UnderAdjustment = 50,
        [Description("Zayi")]
        Loss =60,
        /// <summary>
        /// Zero member, labelled undefined.
        /// </summary>
        [Description("Tanımsız")]
        None= 0,
    }
}
