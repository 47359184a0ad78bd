/*
 * Join row linking one configuration entry to one user, with both ids and references and no Id of
 * its own.
 */
namespace Bellavex.Restaurant.Entity
{
    public class ApplicationConfigUser
    {
        public int UserId { get; set; }
        public int ApplicationConfigId { get; set; }
        public User User { get; set; }
        public ApplicationConfig ApplicationConfig { get; set; }
    }
}
