/*
 * Carries a monitor's editable name and its active flag.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class MonitorUpdateDto
    {
        public string Name { get; set; }
        public bool Active { get; set; }
    }
}
