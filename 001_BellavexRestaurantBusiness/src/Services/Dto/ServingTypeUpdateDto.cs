/*
 * Renames a serving type and sends a LanguageId along with the name.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class ServingTypeUpdateDto
    {
        public string Name { get; set; }

        public int LanguageId { get; set; }
    }
}
