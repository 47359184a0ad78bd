// Stand-in for System.Management (WMI, Windows only; shared/DESIGN.md): answers the two queries that the printer
// service (011 Utils/HardwareInformation.cs) makes, from this machine: Win32_Processor's processor id from
// /etc/machine-id, and Win32_Printer's names from the printer stand-in's folders (PRINTERS_ROOT, see stubs/Stimulsoft).
namespace System.Management;

public class ManagementBaseObject
{
    private readonly Dictionary<string, object?> _properties;

    internal ManagementBaseObject(Dictionary<string, object?> properties)
    {
        _properties = new Dictionary<string, object?>(properties, StringComparer.OrdinalIgnoreCase);
    }

    public object? this[string propertyName] =>
        _properties.TryGetValue(propertyName, out var value) ? value : throw new ManagementException("Not found: " + propertyName);
}

public class ManagementObject : ManagementBaseObject
{
    internal ManagementObject(Dictionary<string, object?> properties) : base(properties)
    {
    }
}

public class ManagementObjectCollection : List<ManagementBaseObject>
{
}

public class ManagementException : Exception
{
    public ManagementException(string message) : base(message)
    {
    }
}

public class ManagementObjectSearcher
{
    private readonly string _queryString;

    public ManagementObjectSearcher(string queryString)
    {
        _queryString = queryString;
    }

    public ManagementObjectCollection Get()
    {
        // Only the query's last word is read as the class, so a WHERE clause or other trailing
        // text makes Get throw here, whereas WMI filters by it; the selected property list is
        // ignored and each object carries one property.
        var wmiClass = _queryString.Split(' ', StringSplitOptions.RemoveEmptyEntries).Last();
        var result = new ManagementObjectCollection();
        if (wmiClass.Equals("Win32_Processor", StringComparison.OrdinalIgnoreCase))
        {
            var machineId = File.ReadAllText("/etc/machine-id").Trim();
            result.Add(new ManagementObject(new() { ["ProcessorId"] = machineId[..16].ToUpperInvariant() }));
        }
        else if (wmiClass.Equals("Win32_Printer", StringComparison.OrdinalIgnoreCase))
        {
            var root = Environment.GetEnvironmentVariable("PRINTERS_ROOT") ?? Path.Combine(Path.GetTempPath(), "printers");
            foreach (var printer in Directory.Exists(root) ? Directory.GetDirectories(root) : Array.Empty<string>())
            {
                result.Add(new ManagementObject(new() { ["Name"] = Path.GetFileName(printer) }));
            }
        }
        else
        {
            throw new ManagementException("Invalid class: " + wmiClass);
        }

        return result;
    }
}
