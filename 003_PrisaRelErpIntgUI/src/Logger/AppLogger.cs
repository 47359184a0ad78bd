/*
 * Builds one Serilog file logger at construction and writes error entries through it, putting the
 * message after a MESSAGE: header with blank lines around it.
 */
using Serilog;
using Serilog.Core;
using System.Text;

namespace PrisaRel.ErpIntg.UI.Logger
{
    public class AppLogger
    {

        public Serilog.Core.Logger _logger = null!;

        public AppLogger()
        {
            _logger = AppLoggerConfiguration.CreateLogger();
        }

        public void ErrorLog(string message, string stackTrace = "None", string path = "None")
        {
            var sb = new StringBuilder();
            sb.AppendLine();
            sb.AppendLine("MESSAGE:");
            sb.AppendLine(message);
            sb.AppendLine();
            sb.AppendLine();

            _logger.Error(sb.ToString());
        }
    }



    public class AppLoggerConfiguration
    {
        public static Serilog.Core.Logger CreateLogger()
        {
            // Takes the parent of the executable's folder, so an exe in app/bin logs to
            // app/Logs/Prisarel.log.
            string path = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(Environment.GetCommandLineArgs()[0]))!, "Logs/Prisarel.log");

            // Rolls to a new dated file each day, keeps 31 files, and logs Information and above,
            // but only Fatal from Microsoft and System sources.
            var log = new LoggerConfiguration()
               .WriteTo.File(path,
               outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}",
               rollingInterval: RollingInterval.Day, retainedFileCountLimit: 31)
               .MinimumLevel.Override("Microsoft", Serilog.Events.LogEventLevel.Fatal)
               .MinimumLevel.Override("System", Serilog.Events.LogEventLevel.Fatal)
               .MinimumLevel.Information()
               .CreateLogger();

            return log;
        }
    }
}
