namespace Bellavex.Restaurant.Business.Services.Dto {
    public class CallerCustomerUpdateDto : CallerCustomerCreateDto {
        /// <summary>
        /// The customer's address that Address overwrites; null adds Address as a new address.
        /// </summary>
        public int? AddressId { get; set; }
    }
}
