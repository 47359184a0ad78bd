/*
 * Pairs a user id with the user's name and last name.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class UserKeyValueDto
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string LastName { get; set; }
    }
}
