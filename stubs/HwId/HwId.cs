// Stand-in for the libc.hwid package (not served; shared/DESIGN.md): HwId.Generate() gives this machine's hardware id,
// made from /etc/machine-id (the machine name where that file is missing), so it stays the same across starts.
using System.Security.Cryptography;
using System.Text;

namespace libc.hwid;

public static class HwId
{
    public static string Generate()
    {
        var source = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
        return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(source)));
    }
}
