/*
 * Declares no members of its own, so it carries exactly the fields of OrderComeGetCreateDto.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class OrderSelfServiceCreateDto:OrderComeGetCreateDto
    {
    }
}
