using Microsoft.AspNetCore.Identity;

namespace Bellavex.Restaurant.Entity
{
    /// <summary>
    /// Identity user-role row with navigations to both sides.
    /// </summary>
    public class UserRole : IdentityUserRole<int>
    {
        public User User { get; set; }
        public Role Role { get; set; }
    }
}
