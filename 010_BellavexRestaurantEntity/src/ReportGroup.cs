using System.Collections.Generic;

namespace Bellavex.Restaurant.Entity
{
    /// <summary>
    /// Group that products are reported under; soft deleted through Deleted.
    /// </summary>
    public class ReportGroup : ISoftDeleteEntityWithIntKey
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool Deleted { get; set; }
        public int OrganizationId { get; set; }
        public List<Product> Products { get; set; }
    }
}
