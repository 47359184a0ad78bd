/*
 * Flat summary of a kitchen: id, name, active flag and its create and update times.
 */
using System;

namespace Bellavex.Restaurant.Entity.Dto.Kitchen
{
    public class KitchenDto
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }
        public bool Active { get; set; }
    }
}
