namespace Bellavex.Restaurant.Business.Services.Dto {
    /// <summary>
    /// A customer known by the phone number they call from (caller id), with the delivery address.
    /// </summary>
    public class CallerCustomerCreateDto {
        public string Name { get; set; }
        public string LastName { get; set; }
        public string PhoneNumber { get; set; }
        public string AltPhoneNumber { get; set; }
        /// <summary>
        /// Optional; when given it is saved as one of the customer's addresses.
        /// </summary>
        public AddressCreateDto Address { get; set; }
    }
}
