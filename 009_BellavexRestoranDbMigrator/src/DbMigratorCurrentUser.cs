/*
 * Supplies a fixed ICurrentUser identity for database migration work, using -1 for the user,
 * client and organization ids and an empty IP address.
 */
using Bellavex.Restoran.Contracts;

namespace Bellavex.Restoran.DbMigrator;

public class DbMigratorCurrentUser : ICurrentUser
{
    public int Id => -1;
    public string FullName => "Db Migrator";
    public string Email => "dbmigrator@vendor.example";
    public string AppClientName => "Db Migrator";
    public string AppClientUuid => "DA4F8DCD-8929-46E4-99A5-12F62E926447";
    public int AppClientId => -1;
    public string IpAddress => "";

    public int OrganizationId => -1;
}
