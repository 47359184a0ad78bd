/*
 * Changes a tax definition's name and integer Tax value; it holds no id.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class TaxDefinitionUpdateDto
    {

        public string Name { get; set; }

        public int Tax { get; set; }

    }
}
