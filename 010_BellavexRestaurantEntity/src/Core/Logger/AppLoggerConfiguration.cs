/*
 * Builds the Serilog logger for AppLogger, writing compact JSON to the console and templated text
 * to debug output and a rolling file.
 */
using Serilog;

namespace Bellavex.Restaurant.Entity.Core.Logger;

public static class AppLoggerConfiguration
{
    public static Serilog.Core.Logger CreateLogger()
    {
        LoggerConfiguration logger;

        #region Constants

        // The first command-line argument is the program's path; if it has no directory, the log
        // path stays relative to the current directory.
        var directory = Path.GetDirectoryName(Environment.GetCommandLineArgs()[0]) ?? string.Empty;
        var filePath = Path.Combine(directory, @$"Logs/bellavex_restoran_api.txt");

        const string outputTemplate = "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}";

        #endregion

        // The file sink rolls to a new file at 10,485,760 bytes (10 MiB) and keeps at most 15
        // files.
        logger = new LoggerConfiguration()
            .WriteTo.Console(new Serilog.Formatting.Compact.RenderedCompactJsonFormatter())
            .WriteTo.Debug(outputTemplate: outputTemplate)
            .WriteTo.File(filePath,
                fileSizeLimitBytes: 1024 * 1024 * 10,
                outputTemplate: outputTemplate,
                retainedFileCountLimit: 15,
                rollOnFileSizeLimit: true);

        // Events from Microsoft and System sources are kept only at Error or above, and all others
        // from Information up.
        logger = logger
            .MinimumLevel.Override("Microsoft", Serilog.Events.LogEventLevel.Error)
            .MinimumLevel.Override("System", Serilog.Events.LogEventLevel.Error)
            .MinimumLevel.Information();

        return logger.CreateLogger();
    }
}
