/*
 * Stores a payment's amount and currency, the ids of its order, employee and end-of-day record,
 * and the names copied beside the ids, with navigations only to the method and the tool.
 */
using System;

namespace Bellavex.Restaurant.Entity
{
    /// <summary>
    /// One payment line of an order, with the names of its type, method, tool and employee copied in.
    /// </summary>
    public class Payment : IEntityWithIntKey
    {
        public int Id { get; set; }
        public decimal Price { get; set; }
        public string CurrencyUnit { get; set; }
        public int PaymentTypeId { get; set; }
        public string PaymentTypeName { get; set; }
        public int PaymentMethodId { get; set; }
        public string PaymentMethodName { get; set; }
        /// <summary>
        /// Nullable, so a payment can have no tool; the PaymentTool navigation is then empty.
        /// </summary>
        public int? PaymentToolId { get; set; }
        public string PaymentToolName { get; set; }
        /// <summary>
        /// OrderId is kept as a plain id with no navigation to the order.
        /// </summary>
        public int OrderId { get; set; }
        public int EmployeeId { get; set; }
        public string EmployeeName { get; set; }
        public string EmployeeLastName { get; set; }
        public int EndOfDayId { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }
        public PaymentMethod PaymentMethod { get; set; }
        public PaymentTool PaymentTool { get; set; }
    }
}
