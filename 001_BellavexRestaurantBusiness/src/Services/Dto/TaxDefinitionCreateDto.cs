/*
 * Creates a tax definition from a name and an integer Tax value.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class TaxDefinitionCreateDto
    {
        public string Name { get; set; }

        public int Tax { get; set; }

    }
}
