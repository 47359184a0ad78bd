using System;

namespace Bellavex.Restaurant.Entity
{
    /// <summary>
    /// One changed field of one record, written by the data change logger.
    /// </summary>
    public class DataChangeLogEntry : IEntity
    {
        public Guid Id { get; set; }
        public string RecordTable { get; set; }
        public string RecordId { get; set; }
        public string Field { get; set; }
        public string Operation { get; set; }
        public string OldValue { get; set; }
        public string NewValue { get; set; }
        public int UserId { get; set; }
        public string UserFullName { get; set; }
        public DateTime CreateDate { get; set; }
    }
}
