/*
 * Describes one change to one field of a record: the operation, old and new values as strings,
 * table, record id and creation time.
 */
using System;

namespace Bellavex.Restaurant.Entity.Dto.AuditHistory
{
    public class DataChangeLogEntryDto
    {
        public Guid Id { get; set; }
        public string Field { get; set; }
        public string Operation { get; set; }
        public string NewValue { get; set; }
        public string OldValue { get; set; }
        public string RecordId { get; set; }
        public string RecordTable { get; set; }
        public DateTime CreateDate { get; set; }
    }
}
