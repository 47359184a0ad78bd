/*
 * Table view with seating, display order, status and group details; LastOrderEditDate is nullable,
 * unlike CreateDate, so a table can have no recorded order edit.
 */
using System;

namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class TableDto
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public int ChairCount { get; set; }

        public int DisplayOrder { get; set; }

        public bool Active { get; set; }

        public DateTime CreateDate { get; set; }

        public TableStatusDto Status { get; set; }

        public TableGroupKeyValueDto TableGroup { get; set; }

        public DateTime? LastOrderEditDate { get; set; }
    }
}
