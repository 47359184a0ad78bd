namespace Bellavex.Restaurant.Entity
{
    /// <summary>
    /// Join row linking users and addresses; the pair of ids is its key.
    /// </summary>
    public class UserAddress
    {
        public int AddressId { get; set; }
        public int UserId { get; set; }
        public Address Address { get; set; }
        public User User { get; set; }
    }
}
