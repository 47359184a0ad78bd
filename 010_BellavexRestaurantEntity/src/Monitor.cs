using System;
using System.Collections.Generic;

namespace Bellavex.Restaurant.Entity
{
    /// <summary>
    /// Kitchen display showing the orders of the products assigned to it; soft deleted through Deleted.
    /// </summary>
    public class Monitor : ISoftDeleteEntityWithIntKey
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool Deleted { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }
        public int OrganizationId { get; set; }
        public int? TableGroupId { get; set; }
        public List<ProductMonitor> Products { get; set; }
    }
}
