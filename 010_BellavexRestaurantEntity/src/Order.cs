/*
 * Models a restaurant order that stores its own totals, copies of employee, customer, courier,
 * table and address details, and links to related records. Enum and computed properties marked
 * NotMapped read or write the stored integer ids, or derive values from stored amounts, so only
 * the ids and amounts are persisted. Callers guard an operation by calling a CheckStatusAndThrowIf
 * method before changing the order: each one throws for a blocked status and otherwise returns
 * null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq.Expressions;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.EntityInterface;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Entity
{
    public class Order : ISoftDeleteEntityWithIntKey
    {
        public int Id { get; set; }
        public DateTime CreateDate { get; set; }

        public DateTime UpdateDate { get; set; }

        public int EmployeeId { get; set; }

        public string EmployeeName { get; set; }

        public string EmployeeLastName { get; set; }
        
        public int OrderTypeId { get; set; }

        /// <summary>
        /// This is a view over OrderTypeId with no storage of its own. The cast does no range
        /// check, so an id that matches no OrderTypeEnums member reads back as an unnamed enum
        /// value instead of failing.
        /// </summary>
        [NotMapped]
        public OrderTypeEnums OrderTypeEnum
        {
            get => (OrderTypeEnums)OrderTypeId;
            set => this.OrderTypeId = (int)value;
        }

        public decimal SubTotalPrice { get; set; }

        public decimal SubDiscountPrice { get; set; }

        public decimal TotalTaxAmount { get; set; }

        public decimal ShippingPrice { get; set; }
        public decimal TotalRound { get; set; }

        public decimal TotalPrice { get; set; }

        public decimal TotalPaidPrice { get; set; }

        /// <summary>
        /// Computed on each read as TotalPrice minus TotalPaidPrice: for example, 120.50 total with
        /// 100 paid gives 20.50. It goes negative when payments exceed the total. Nothing here
        /// recomputes either operand, so writers must keep both current.
        /// </summary>
        [NotMapped]
        public decimal RemainingPrice
        {
            get => TotalPrice - TotalPaidPrice;
        }

        public string? Note { get; set; }

        public string? StatusNote { get; set; }

        public int OrganizationId { get; set; }

        public int? ChairCount { get; set; }

        public int? TableId { get; set; }

        public string TableName { get; set; }
        
        public bool Deleted { get; set; }

        public bool OrderReceived { get; set; }

        public int EndOfDayId { get; set; }

        public bool DoEndOfDay { get; set; }

        public bool IsBillPrinted { get; set; }

        public bool PaymentProcessStarted { get; set; }

        public DateTime? DeliveryDate { get; set; }

        public int? CustomerId { get; set; }

        public string CustomerName { get; set; }

        public string CustomerLastName { get; set; }

        public string CustomerPhoneNumber { get; set; }

        public int OrderSourceId { get; set; }

        public int OrderStatusId { get; set; }

        /// <summary>
        /// Mirrors OrderStatusId the same way OrderTypeEnum mirrors OrderTypeId. The guards and the
        /// predicate below test OrderStatusId directly, so setting either property changes what
        /// they see.
        /// </summary>
        [NotMapped]
        public OrderStatusEnums OrderStatusEnum
        {
            get => (OrderStatusEnums)OrderStatusId; 
            set => this.OrderStatusId = (int) value;
        }

        /// <summary>
        /// True only for None, OpenOrder and AddedProducts. Every other status, including an id
        /// that names no enum member, gives false.
        /// </summary>
        [NotMapped]
        public bool DoesStatusAllowToAddProduct
        {
            get => OrderStatusId is (int) OrderStatusEnums.None or (int) OrderStatusEnums.OpenOrder or (int) OrderStatusEnums.AddedProducts;
        }
        
        public int? AddressId { get; set; }
        
        public int? PaymentPreferenceId { get; set; }
        
        public string PaymentMethodPreference { get; set; }
        
        public int? CourierId { get; set; }
        
        public string CourierName { get; set; }
        
        public string CourierLastName { get; set; }
        
        public string Country { get; set; }
        
        public string Province { get; set; }
        
        public string District { get; set; }
        
        public string GeneralAddress { get; set; }
        
        public decimal? TakeAwayAreaAmount { get; set; }

        public decimal? Latitude { get; set; }

        public decimal? Longitude { get; set; }

        public DateTime LastPrintedDate { get; set; }

        public OrderSource OrderSource { get; set; }

        public EndOfDay EndOfDay { get; set; }

        public PaymentMethod PaymentPreference { get; set; }

        public Organization Organization { get; set; }

        public OrderType OrderType { get; set; }

        public OrderStatus OrderStatus { get; set; }

        public Table? Table { get; set; }

        public List<OrderProduct> Products { get; set; }

        public Address? Address { get; set; }

        public List<Payment> Payments { get; set; }

        public List<OrderStatusHistory> OrderStatusHistory { get; set; }

        public int OrderNo { get; set; }

        public string LastEditedByClientName { get; set; }

        public int LastEditedByClientId { get; set; }
        public string LastEditedByClientUuid { get; set; }
        
        /// <summary>
        /// These free and cancelled summary figures are stored and nullable. Nothing in this class
        /// derives them from Products, so whoever changes the items must update them too.
        /// </summary>
        public int? FreeProductCount { get; set; }

        /// <summary>
        /// Items of the order that are neither cancelled nor free.
        /// </summary>
        public int? OrderProductCount { get; set; }
        
        public decimal? FreeProductTotalPrice { get; set; }
        
        public int? CancelledProductCount { get; set; }
        
        public decimal? CancelledProductTotalPrice { get; set; }

        public DateTime? EditDate { get; set; }

        public int? TableGroupId { get; set; }
        
        public string? TableGroupName { get; set; }
        
        public TableGroup? TableGroup { get; set; }

        /// <summary>
        /// Throws for Canceled or OrderClosed and returns null for every other status. That
        /// includes Delivered, which the update guard rejects.
        /// </summary>
        public object CheckStatusAndThrowIfCanNotClose()
        {
            switch (OrderStatusId)
            {
                case (int) OrderStatusEnums.Canceled:
                    throw ExceptionBuilder.Build(ErrorTypeEnum.CancelOrderNotUpdate);
                case (int) OrderStatusEnums.OrderClosed:
                    throw ExceptionBuilder.Build(ErrorTypeEnum.CloseOrderNotUpdate);
            }
            return null;
        }
        
        /// <summary>
        /// The strictest guard: it also throws for Delivered, with its own error type. Any status
        /// other than the three listed returns null.
        /// </summary>
        public object CheckStatusAndThrowIfCanNotUpdate()
        {
            switch (OrderStatusId)
            {
                case (int) OrderStatusEnums.Delivered:
                    throw ExceptionBuilder.Build(ErrorTypeEnum.DeliveredOrderNotUpdate);
                case (int) OrderStatusEnums.Canceled:
                    throw ExceptionBuilder.Build(ErrorTypeEnum.CancelOrderNotUpdate);
                case (int) OrderStatusEnums.OrderClosed:
                    throw ExceptionBuilder.Build(ErrorTypeEnum.CloseOrderNotUpdate);
            }
            return null;
        }
        /// <summary>
        /// Blocks the same two statuses as the close guard, so a Delivered order can still take a
        /// payment.
        /// </summary>
        public object CheckStatusAndThrowIfCanNotAddPayment()
        {
            switch (OrderStatusId)
            {
                case (int) OrderStatusEnums.Canceled:
                    throw ExceptionBuilder.Build(ErrorTypeEnum.CancelOrderNotUpdate);
                case (int) OrderStatusEnums.OrderClosed:
                    throw ExceptionBuilder.Build(ErrorTypeEnum.CloseOrderNotUpdate);
            }
            return null;
        }
        /// <summary>
        /// Blocks only Canceled and OrderClosed, reusing the CancelOrderNotUpdate and
        /// CloseOrderNotUpdate error types.
        /// </summary>
        public object CheckStatusAndThrowIfCanNotCancelPayment()
        {
            switch (OrderStatusId)
            {
                case (int) OrderStatusEnums.Canceled:
                    throw ExceptionBuilder.Build(ErrorTypeEnum.CancelOrderNotUpdate);
                case (int) OrderStatusEnums.OrderClosed:
                    throw ExceptionBuilder.Build(ErrorTypeEnum.CloseOrderNotUpdate);
            }
            return null;
        }

        /// <summary>
        /// An instance field whose predicate tests the order passed to it, not the order that holds
        /// it. It is true for OrderClosed or Canceled, the two statuses all four guards reject.
        /// </summary>
        public Predicate<Order> IsCancelledOrClosed = x => x.OrderStatusId is (int)OrderStatusEnums.OrderClosed or (int)OrderStatusEnums.Canceled;
    }
}
