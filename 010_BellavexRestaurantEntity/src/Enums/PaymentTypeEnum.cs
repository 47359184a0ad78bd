namespace Bellavex.Restaurant.Entity.Enums {
    /// <summary>
    /// Only Payment is money taken in; the others adjust or record the total.
    /// </summary>
    public enum PaymentTypeEnum
    {
        Payment=1,
        Discount=2,
        Increase=3,
        Round=4,
        Remainder=5, //Olabilecek nedenler; 1) Yetersiz para verilip paranın hepsi işlenmiştir oda effective üzerinde sadece verilen miktar yer alır, daha fazlasını bilmek için.
        Cancel=6,
        Leakage=7, //Para Eksiği
        // 8 to 10 have no seed row in PaymentTypeDataSet.
        PaymentForProduct=8,
        TipPayment=9,
        Veresiye=10,
        Free=11, // ikram; no seed row either
    }
}
