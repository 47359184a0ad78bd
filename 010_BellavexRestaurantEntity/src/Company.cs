using System;
using System.Collections.Generic;

namespace Bellavex.Restaurant.Entity
{
    /// <summary>
    /// Company that owns organizations; soft deleted through Deleted.
    /// </summary>
    public class Company : ISoftDeleteEntityWithIntKey
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool Deleted { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }
        public List<Organization> Organizations { get; set; }
    }
}
