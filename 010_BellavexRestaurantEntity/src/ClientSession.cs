/*
 * Tracks one client session of a user: the client stamp, separate security stamps for refresh and
 * token use, the client IP and a Deleted flag.
 */
namespace Bellavex.Restaurant.Entity
{
    public class ClientSession : ISoftDeleteEntityWithIntKey
    {
        public int Id { get; set; }
        public int UserId { get; set; }
        public string ClientStamp { get; set; }
        public string RefreshSecurityStamp { get; set; }
        public string TokenSecurityStamp { get; set; }
        public string Ip { get; set; }
        public bool Deleted { get; set; }
        public User User { get; set; }
    }
}
