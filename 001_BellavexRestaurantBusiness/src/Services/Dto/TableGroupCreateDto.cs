/*
 * Creates a table group from a name and an active flag.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class TableGroupCreateDto
    {
        public string Name { get; set; }

        public bool Active { get; set; }

    }
}
