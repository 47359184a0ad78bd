/*
 * Writes exceptions and error codes to a Serilog logger as multi-line text at Error level. Each
 * instance builds its own logger from AppLoggerConfiguration. The three ErrorLog overloads format
 * an explicit code and message, any Exception, or a CustomException.
 */
using System.Text;
using Bellavex.Restaurant.Entity.Exceptions;
using Serilog;
using Serilog.Core;

namespace Bellavex.Restaurant.Entity.Core.Logger;

public class AppLogger
{
    public Serilog.Core.Logger? _logger;

    public AppLogger()
    {
        _logger = AppLoggerConfiguration.CreateLogger();
    }

    // Control exception
    public void ErrorLog(int errorCode, string message, string stackTrace = "None", string path = "None")
    {
        StringBuilder sb = new StringBuilder();

        // Two leading blank lines separate the block from the log entry's header.
        sb.AppendLine();
        sb.AppendLine();

        sb.AppendLine("CODE:");
        sb.AppendLine(errorCode.ToString());

        sb.AppendLine("PATH:");
        sb.AppendLine(path);

        sb.AppendLine("MESSAGE:");
        sb.AppendLine(message);

        sb.AppendLine("STACK TRACE:");
        sb.AppendLine(stackTrace);

        // Throws if _logger has been set to null, since the field is public.
        _logger!.Error(sb.ToString());
    }

    // General Exception
    public void ErrorLog(Exception error)
    {
        StringBuilder sb = new StringBuilder();

        sb.AppendLine();
        sb.AppendLine();

        sb.AppendLine($"ERROR: {error.GetType().Name}");
        sb.AppendLine($"MESSAGE:{error.Message}");
        // HResult is printed as hex, so -1 appears as 0xFFFFFFFF.
        sb.AppendLine(@$"CODE: {"0x" + error.HResult.ToString("X")}");
        sb.AppendLine("STACK TRACE:");
        sb.AppendLine(error.StackTrace);
        sb.AppendLine($"HELPLINK: {error.HelpLink}");

        _logger!.Error(sb.ToString());
    }

    // Custom Exception
    public void ErrorLog(CustomException error)
    {
        StringBuilder sb = new StringBuilder();

        sb.AppendLine();
        sb.AppendLine();

        sb.AppendLine($"ERROR: {error.Name}");
        sb.AppendLine($"MESSAGE: {error.Message}");
        // Here HResult holds the error code given to the CustomException constructor and is
        // printed in decimal.
        sb.AppendLine($"CODE: {error.HResult.ToString()}");
        sb.AppendLine("STACK TRACE:");
        sb.AppendLine(error.StackTrace);

        _logger!.Error(sb.ToString());
    }
}
