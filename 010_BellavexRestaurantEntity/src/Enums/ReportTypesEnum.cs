/*
 * Report layouts: receipts 1 to 6, Z reports 20 and 21, and Custom at 100, leaving gaps between
 * groups.
 */
using Bellavex.Restaurant.Utils;

namespace Bellavex.Restaurant.Entity.Enums
{
    public enum ReportTypesEnum
    {
        PaymentReceipt=1,
        PacketReceipt=2,
        ComeGetReceipt = 3,
        OrderReceipt=4,
        SelfServiceReceipt=5,
        NamedServiceReceipt = 6,
        ZReport=20,
        ZReportA4 = 21,
        Custom=100,
    }
}
