/*
 * Tax definition view with an integer Tax value and a SystemDefined flag beside the name.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class TaxDefinitionDto
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public int Tax { get; set; }

        public bool SystemDefined { get; set; }
    }
}
