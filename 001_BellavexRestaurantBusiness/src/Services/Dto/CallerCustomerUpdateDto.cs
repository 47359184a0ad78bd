namespace Bellavex.Restaurant.Business.Services.Dto {
    public class CallerCustomerUpdateDto : CallerCustomerCreateDto {
    }
}
