namespace Bellavex.Restaurant.Entity
{
    /// <summary>
    /// Custom claim types of the access and refresh tokens (Business TokenBuilder). Not in the global
    /// namespace, so it does not shadow System.Security.Claims.ClaimTypes.
    /// </summary>
    public static class ClaimTypes
    {
        public const string Id = "Id";
        public const string Authority = "Authority";
        public const string SecurityStamp = "SecurityStamp";
        public const string RefreshToken = "RefreshToken";
    }
}
