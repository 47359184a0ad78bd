/*
 * Order states tagged DbLookup with Turkish Description labels; values do not follow declaration
 * order, because None is 0 and the members after it continue from OrderClosed at 7.
 */
using Bellavex.Restaurant.Utils;
using System.ComponentModel;

namespace Bellavex.Restaurant.Entity.Enums
{
    [DbLookup]
    public enum OrderStatusEnums
    {
        [Description("Açık Sipariş")]
        OpenOrder = 1,
        [Description("Ön Sipraiş")]
        PreOrder = 2,
        [Description("Sipariş Hazır")]
        Prepared = 3,
        [Description("İptal")]
        Canceled = 4,
        [Description("Dağıtımda")]
        Delivery = 5,
        [Description("Dağıtıldı")]
        Delivered = 6,
        [Description("Kapalı Sipariş")]
        OrderClosed = 7,
        /// <summary>
        /// An order not saved yet (OrderStatusId 0); Order.DoesStatusAllowToAddProduct reads it.
        /// </summary>
        [Description("Tanımsız")]
        None = 0,
        /// <summary>
        /// Declared after None but numbered 8 and 9 to follow OrderClosed.
        /// </summary>
        [Description("İlave Sipariş")]
        AddedProducts = 8,
        [Description("Silindi")]
        Deleted = 9,
    }
    
}
