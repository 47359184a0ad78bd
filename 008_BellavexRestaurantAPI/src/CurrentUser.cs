/*
 * Exposes the caller's identity and client details as read-only properties. Each property is read
 * from the accessor by a fixed key on every access, so a missing or unparsable value comes back as
 * the type default, such as 0 or null.
 */
using Bellavex.Restoran.Contracts;

namespace Bellavex.Restaurant.API;

public class CurrentUser : ICurrentUser
{
    private readonly ICurrentUserAccessor _accessor;

    public CurrentUser(ICurrentUserAccessor accessor)
    {
        _accessor = accessor;
    }

    public int Id => _accessor.GetValueOrDefault<int>("Id");
    public string FullName => _accessor.GetValueOrDefault<string>("FullName");
    public string Email => _accessor.GetValueOrDefault<string>("Email");
    public string AppClientName => _accessor.GetValueOrDefault<string>("AppClientName");
    public int AppClientId => _accessor.GetValueOrDefault<int>("AppClientId");
    public string AppClientUuid => _accessor.GetValueOrDefault<string>("AppClientUuid");
    /// <summary>
    /// Reads the key ClientIp, not IpAddress, so whatever stores the address must use that key.
    /// </summary>
    public string IpAddress => _accessor.GetValueOrDefault<string>("ClientIp");

    public int OrganizationId => _accessor.GetValueOrDefault<int>("OrganizationId");
}
