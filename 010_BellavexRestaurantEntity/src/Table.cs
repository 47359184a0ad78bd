/*
 * Stores a restaurant table: its group, chair count, display and active flags, status, combining
 * data, session dates, orders and last order edit time. It has a soft-delete flag.
 */
using Bellavex.Restaurant.Entity.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Bellavex.Restaurant.Entity
{
    public class Table : ISoftDeleteEntityWithIntKey
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int ChairCount { get; set; }
        public int TableGroupId { get; set; }
        public bool Deleted { get; set; }
        public bool Active { get; set; }
        public bool Combining { get; set; }
        public int DisplayOrder { get; set; }
        public bool Show { get; set; }
        public int StatusId { get; set; }
        /// <summary>
        /// This is an unstored cast view over StatusId. An id with no matching enum member casts to
        /// an unnamed value without any check.
        /// </summary>
        [NotMapped]
        public TableStatusEnums StatusEnum { get { return (TableStatusEnums)StatusId; } set { StatusId = (int)value; } }
        /// <summary>
        /// This field is nullable. Together with CombinedLog, it describes the table combining
        /// state.
        /// </summary>
        public int? CombinedId { get; set; }
        public string CombinedLog { get; set; }
        /// <summary>
        /// The session dates are not nullable, so an unset date reads as DateTime.MinValue rather
        /// than null.
        /// </summary>
        public DateTime StartSessionDate { get; set; }
        public DateTime FinishSessionDate { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }
        public TableGroup TableGroup { get; set; }
        public TableStatus Status { get; set; }
        public List<Order> Orders { get; set; }
        public DateTime? LastOrderEditDate { get; set; }
    }
}
