/*
 * Immutable record of one server instance's details, compared by value.
 */
using System;

namespace PrisaRel.ErpIntg.UI.SqlBrowserClient
{
    public record SqlInstance(string ServerName, string InstanceName, bool IsClustered, string Version, int TcpPort, string NamedPipe);
}
