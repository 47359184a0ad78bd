/*
 * Tender used for a payment, numbered 1 to 4, with no zero.
 */
namespace Bellavex.Restaurant.Entity.Enums {
    public enum PaymentMethodEnum
    {
        Cash=1,
        CreditCard=2,
        FoodCard=3,
        Other=4,
    }
}
