/*
 * Holds one payment made against an order, linked by OrderId, with type and method ids and names,
 * amount, currency unit, the linked employee and a time kept as a string.
 */
namespace Bellavex.Restaurant.Entity.Bo
{
    public class PaymentBo
    {
        public int Id { get; set; }
        public int PaymentTypeId { get; set; }
        public int PaymentMethodId { get; set; }
        public decimal Price { get; set; }
        public int OrderId { get; set; }
        public string PaymentTypeName { get; set; }
        public string PaymentMethodName { get; set; }
        public string CurrencyUnit { get; set; }
        public int EmployeeId { get; set; }
        public string EmployeeName { get; set; }
        public string EmployeeLastName { get; set; }
        public string Time { get; set; }
    }
}
