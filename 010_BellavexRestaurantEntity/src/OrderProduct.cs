/*
 * One line item of an order. It stores product, serving and currency names as copies beside their
 * ids, plus price, tax and status. StatusEnum is an unmapped view over StatusId, and TotalPrice is
 * also unmapped, so it is never loaded from storage and stays zero until code sets it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using Bellavex.Restaurant.Entity.EntityInterface;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Entity
{
    public class OrderProduct : IEntityWithIntKey
    {
        public int Id { get; set; }
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public int OrderId { get; set; }
        public int ServingId { get; set; }
        public string ServingName { get; set; }

        public int StatusId { get; set; }
        /// <summary>
        /// The cast does no range check, so a StatusId outside OrderItemStatusEnum reads back as
        /// that bare number.
        /// </summary>
        [NotMapped]
        public OrderItemStatusEnum StatusEnum
        {
            get => ( OrderItemStatusEnum)StatusId; 
            set => this.StatusId = (int) value;
        }

        public decimal Price { get; set; }
        
        public decimal TaxAmount { get; set; }

        /// <summary>
        /// Tax is an int and TaxAmount a decimal. Nothing here derives either one from the other or
        /// from Price.
        /// </summary>
        public int Tax { get; set; }

        public bool Extra { get; set; }

        public bool LastOrder { get; set; }

        public bool Selected { get; set; }
        
        public string CurrencyUnit { get; set; }
        public int CurrencyUnitId { get; set; }

        public int ProductMainId { get; set; }

        public string? Note { get; set; }

        public string? StatusNote { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }

        public Product Product { get; set; }

        public Order Order { get; set; }

        public Serving Serving { get; set; }

        public OrderItemStatus Status { get; set; }

        public List<OrderProductFeature> Features { get; set; }

        [NotMapped]
        public decimal TotalPrice { get; set; }

        public string LastEditedByClientName { get; set; }
    }
}
