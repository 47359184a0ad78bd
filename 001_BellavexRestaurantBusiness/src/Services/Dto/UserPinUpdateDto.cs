/*
 * Carries a user PIN as an int, so leading zeros are not kept.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class UserPinUpdateDto
    {
        public int Pin { get; set; }
    }
}
