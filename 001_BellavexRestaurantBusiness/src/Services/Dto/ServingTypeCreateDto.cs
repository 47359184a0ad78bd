/*
 * Creates a serving type from a single name string.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class ServingTypeCreateDto
    {
        public string Name { get; set; }
    }
}
