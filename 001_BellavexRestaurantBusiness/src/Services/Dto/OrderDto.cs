/*
 * Gives a view of one order with the price, table, employee, customer, courier, address, status,
 * product and payment fields found on OrderDetailDto, plus an AppClientUuid string. Names of
 * linked records sit next to their ids as plain strings. Source, type, status, history, products
 * and payments are nested DTOs. The nullable ids and numbers (table, table group, customer, chair
 * count, order number and end-of-day number) read null when absent.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class OrderDto
    {
        public int Id { get; set; }

        /// <summary>
        /// DeliveryDate is not nullable, so an unset value reads as DateTime.MinValue rather than
        /// null.
        /// </summary>
        public DateTime DeliveryDate { get; set; }
        public DateTime CreateDate { get; set; }

        public DateTime UpdateDate { get; set; }

        public decimal SubTotalPrice { get; set; }
        public decimal SubDiscountPrice { get; set; }
        public decimal TotalTaxAmount { get; set; }
        public decimal ShippingPrice { get; set; }

        public decimal TotalPrice { get; set; }
        public decimal TotalRound { get; set; }
        public decimal TotalPaidPrice { get; set; }
        public bool IsBillPrinted { get; set; }
        public bool PaymentProcessStarted { get; set; }

        public int EndOfDayId { get; set; }
        public int? TableId { get; set; }
        public string TableName { get; set; }
        public int? ChairCount { get; set; }
        public int EmployeeId { get; set; }
        public string EmployeeName { get; set; }
        public string EmployeeLastName { get; set; }
        public string Note { get; set; }
        public bool DoEndOfDay { get; set; }

        public OrderSourceDto OrderSource { get; set; }
        public OrderTypeDto OrderType { get; set; }
        public OrderStatusDto OrderStatus { get; set; }
        public List<OrderStatusHistoryDto> OrderStatusHistory { get; set; }
        public List<OrderProductDto> Products { get; set; }
        public List<PaymentDto> Payments { get; set; }
        public int? OrderNo { get; set; }
        public int? EndOfDayNo { get; set; }
        public string LastEditedByClientName { get; set; }
        public int LastEditedByClientId { get; set; }
        public string LastEditedByClientUuid { get; set; }
        public DateTime? EditDate { get; set; }

        public int? TableGroupId { get; set; }
        public string TableGroupName { get; set; }
        public int? CustomerId { get; set; }
        public string CustomerName { get; set; }
        public string CustomerLastName { get; set; }
        /// <summary>
        /// CourierId is a plain int here, unlike the nullable CourierId on OrderDetailDto, so an
        /// unset courier reads 0 instead of null.
        /// </summary>
        public int CourierId { get; set; }
        public string CourierName { get; set; }
        public string CourierLastName { get; set; }
        public int? PaymentPreferenceId { get; set; }
        public string PaymentMethodPreference { get; set; }

        public string Country { get; set; }
        public string Province { get; set; }
        public string District { get; set; }
        public string GeneralAddress { get; set; }
        public decimal? Latitude { get; set; }
        public decimal? Longitude { get; set; }
        public decimal? TakeAwayAreaAmount { get; set; }
        public string CustomerPhoneNumber { get; set; }
        public string AppClientUuid { get; set; }
    }
}
