/*
 * Kitchen edit input: the same name and id arrays as creation, plus the Active flag.
 */
namespace Bellavex.Restaurant.Entity.Dto.Kitchen
{
    public class KitchenUpdateDto
    {
        public string Name { get; set; }
        public int[] MonitorIds { get; set; }

        public int[] PrinterIds { get; set; }

        public int[] ProductIds { get; set; }

        public bool Active { get; set; }
    }
}
