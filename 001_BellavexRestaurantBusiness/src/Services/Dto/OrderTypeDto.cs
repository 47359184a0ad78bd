/*
 * Holds an order type name with its id and list of translations.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class OrderTypeDto
    {
        public int Id { get; set; }
        public string Type { get; set; }

        public List<OrderTypeTranslateDto> Translates { get; set; }
    }
}
