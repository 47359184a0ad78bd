using System;
using System.Security.Cryptography;
using Bellavex.Restoran.Contracts;

namespace Bellavex.Restoran.Guids;

/// <summary>
/// Makes GUIDs that grow with time in SQL Server's uniqueidentifier order (it compares the last six bytes first),
/// so new keys go to the end of an index: ten random bytes, then the time in milliseconds in the last six bytes.
/// </summary>
public class SequentialGuidGenerator : IGuidGenerator
{
    public Guid Create()
    {
        var bytes = new byte[16];
        RandomNumberGenerator.Fill(bytes.AsSpan(0, 10));
        var timestamp = BitConverter.GetBytes(DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond);
        if (BitConverter.IsLittleEndian)
        {
            Array.Reverse(timestamp);
        }

        Array.Copy(timestamp, 2, bytes, 10, 6);
        return new Guid(bytes);
    }
}
