/*
 * Short serving reference whose Value is a double, while the other serving DTOs use decimal.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class ServingKeyValueDto
    {
        public int Id { get; set; }

        public ServingTypeKeyValueDto ServingType { get; set; }

        public double Value { get; set; }

        public string Barcode { get; set; }
    }
}
