/*
 * Carries a single Active flag for setting a user's active state.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class UserActiveDto
    {
        public bool Active { get; set; }
    }
}
