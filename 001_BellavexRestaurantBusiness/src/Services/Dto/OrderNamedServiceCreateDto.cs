/*
 * Adds an optional table group id to the fields inherited from OrderComeGetCreateDto.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class OrderNamedServiceCreateDto:OrderComeGetCreateDto
    {
        public int? TableGroupId { get; set; }
    }
}
