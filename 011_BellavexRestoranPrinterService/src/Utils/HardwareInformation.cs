/*
 * Queries WMI for hardware identity: Cpu concatenates the processor ID of every processor into one
 * string, and Printer lists installed printer names. Both return null if the query throws; Cpu
 * returns an empty string when no processor reports an ID, while Printer returns null when no
 * names are found.
 */
using System.Text;
using System.Management;
using System.Collections.Generic;

namespace Bellavex.Restoran.PrinterService.Utils
{
    public class HardwareInformation
    {
        public static string Cpu()
        {
            StringBuilder cpuInfo = new StringBuilder();

            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from Win32_Processor");
                // IDs are joined with no separator, so two processors reporting "AB" and "CD" give
                // "ABCD".
                foreach (ManagementBaseObject share in searcher.Get())
                {
                    string processorId = share["processorID"]?.ToString();

                    if (!string.IsNullOrWhiteSpace(processorId))
                    {
                        cpuInfo.Append(processorId);
                    }
                }
            }
            catch
            {
                return null;
            }

            return cpuInfo.ToString();
        }

        public static List<string> Printer()
        {
            List<string> ss = new List<string>();

            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from Win32_Printer");
                foreach (ManagementBaseObject item in searcher.Get())
                {
                    // Only ManagementObject instances are read; other results are skipped.
                    if (item is ManagementObject share)
                    {
                        string name = share["Name"]?.ToString();

                        if (!string.IsNullOrWhiteSpace(name))
                        {
                            ss.Add(name);
                        }
                    }
                }
            }
            catch
            {
                return null;
            }

            return ss.Count > 0 ? ss : null;
        }
    }
}
