/*
 * Minimal id-and-name pair for referring to a kitchen.
 */
namespace Bellavex.Restaurant.Entity.Dto.Kitchen
{
    public class KitchenKeyValueDto
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }
}
