/*
 * Gives a full view of one order: price totals, table and table group, customer, courier,
 * employee, and delivery address with coordinates. Source, type, status, status history, product
 * lines and payments are nested as DTOs. Display names for linked people, the table and the
 * payment preference sit beside their ids as plain strings. Table, customer, courier, chair count
 * and payment preference ids are nullable, while EmployeeId and EndOfDayId are plain ints that
 * read 0 when unset.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class OrderDetailDto
    {
        public int Id { get; set; }

        /// <summary>
        /// DeliveryDate is a non-nullable DateTime here, unlike the nullable DeliveryDate on the
        /// create DTOs, so an unset value reads as DateTime.MinValue.
        /// </summary>
        public DateTime DeliveryDate { get; set; }
        public DateTime CreateDate { get; set; }

        public DateTime UpdateDate { get; set; }

        public decimal SubTotalPrice { get; set; }
        public decimal SubDiscountPrice { get; set; }
        public decimal TotalTaxAmount { get; set; }
        public decimal TotalRound { get; set; }
        public decimal ShippingPrice { get; set; }
        public bool IsBillPrinted { get; set; }

        public decimal TotalPrice { get; set; }

        public decimal TotalPaidPrice { get; set; }
        public bool PaymentProcessStarted { get; set; }

        public int EndOfDayId { get; set; }

        public int? TableId { get; set; }
        public string TableName { get; set; }
        public int? ChairCount { get; set; }
        public int? CustomerId { get; set; }
        public string CustomerName { get; set; }
        public string CustomerLastName { get; set; }
        public string CustomerPhoneNumber { get; set; }
        /// <summary>
        /// CourierId is nullable here but a plain int on OrderDto, so an unset courier shows as
        /// null in this type and 0 in that one.
        /// </summary>
        public int? CourierId { get; set; }
        public string CourierName { get; set; }
        public string CourierLastName { get; set; }
        public int EmployeeId { get; set; }
        public string EmployeeName { get; set; }
        public string EmployeeLastName { get; set; }
        public int? PaymentPreferenceId { get; set; }
        public string PaymentMethodPreference { get; set; }

        public string Country { get; set; }
        public string Province { get; set; }
        public string District { get; set; }
        public string GeneralAddress { get; set; }
        public decimal? TakeAwayAreaAmount { get; set; }
        public decimal? Latitude { get; set; }
        public decimal? Longitude { get; set; }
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
    }
}
