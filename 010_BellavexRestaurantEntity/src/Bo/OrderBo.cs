/*
 * Holds one order's data in a flat shape: ids, employee, customer, table, address, money totals
 * and display names such as status, source and payment type. Only OrderTypeEnum and ReportType
 * hold logic. Both are views over OrderTypeId, so setting either the int or the enum changes what
 * the other reads. ReportType then picks the receipt report that fits the order's type.
 */
using System;

namespace Bellavex.Restaurant.Entity.Bo
{
    public class OrderBo
    {
        public int Id { get; set; }
        public string Date { get; set; }
        public int EmployeeId { get; set; }
        public string EmployeeName { get; set; }
        public string EmployeeLastName { get; set; }
        public int OrderTypeId { get; set; }
        /// <summary>
        /// The cast runs both ways with no range check, so an OrderTypeId that matches no enum
        /// member still reads back as that raw number.
        /// </summary>
        public Enums.OrderTypeEnums OrderTypeEnum
        {
            get => (Enums.OrderTypeEnums)OrderTypeId;
            set => OrderTypeId = (int)value;
        }

        /// <summary>
        /// Worked out again on each read from OrderTypeEnum, one receipt kind per order type. If
        /// OrderTypeId names none of the five listed cases, reading this property throws
        /// ArgumentOutOfRangeException. Anything that reads every property, such as a serializer,
        /// then fails for that order.
        /// </summary>
        public Enums.ReportTypesEnum ReportType
        {
            get
            {
                return OrderTypeEnum switch
                {
                    Enums.OrderTypeEnums.Packet => Enums.ReportTypesEnum.PacketReceipt,
                    Enums.OrderTypeEnums.Serve => Enums.ReportTypesEnum.OrderReceipt,
                    Enums.OrderTypeEnums.ComeGetIt => Enums.ReportTypesEnum.ComeGetReceipt,
                    Enums.OrderTypeEnums.SelfService => Enums.ReportTypesEnum.SelfServiceReceipt,
                    Enums.OrderTypeEnums.NamedService => Enums.ReportTypesEnum.NamedServiceReceipt,
                    _ => throw new ArgumentOutOfRangeException(nameof(OrderTypeEnum), OrderTypeEnum, null)
                };
            }
        }

        public decimal OriginalSubTotalPrice { get; set; }
        public decimal SubTotalPrice { get; set; }
        public decimal SubDiscountPrice { get; set; }
        public decimal TotalTax { get; set; }
        public decimal ShippingPrice { get; set; }
        public decimal TotalPrice { get; set; }
        public decimal TotalPaidPrice { get; set; }
        public string? Note { get; set; }
        public int OrganizationId { get; set; }
        public int? ChairCount { get; set; }
        public int? TableId { get; set; }
        public string? TableName { get; set; }
        public bool Deleted { get; set; }
        public int EndOfDayId { get; set; }
        public bool DoEndOfDay { get; set; }
        public bool PaymentProcessStarted { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int? CustomerId { get; set; }
        public string? CustomerName { get; set; }
        public string? CustomerLastName { get; set; }
        public int OrderSourceId { get; set; }
        public int OrderStatusId { get; set; }
        public int? AddressId { get; set; }
        public string Country { get; set; }
        public string Province { get; set; }
        public string District { get; set; }
        public string GeneralAddress { get; set; }
        public decimal Remainder { get; set; }
        public string Title { get; set; }
        public string Type { get; set; }
        public string OrderSource { get; set; }
        public string CustomerPhoneNumber { get; set; }
        public string PaymentType { get; set; }
        public string EndOfDay { get; set; }
        public string OrderStatus { get; set; }
        public decimal TotalPayment { get; set; }
        public string? StatusNote { get; set; }
        public string ClientName { get; set; }
        public int ClientId { get; set; }
        public string? ClientUuid { get; set; }

        /// <summary>
        /// Both numbers are nullable, unlike Id, so an order may carry no order number or
        /// end-of-day number.
        /// </summary>
        public int? OrderNo { get; set; }
        public int? EndOfDayNo { get; set; }

    }
}
