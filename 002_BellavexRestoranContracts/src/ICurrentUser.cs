/*
 * Read-only view of the current user's identity, client application, IP address and organization.
 */
namespace Bellavex.Restoran.Contracts;

public interface ICurrentUser
{
    int Id { get; }
    string? FullName { get; }
    string? Email { get; }
    string? AppClientName { get; }
    int AppClientId { get; }
    string? AppClientUuid { get; }
    string IpAddress { get; }
    public int OrganizationId { get; }

}
