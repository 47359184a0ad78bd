/*
 * Builds a small DI container with configuration, the print service and IHttpClientFactory, points
 * Serilog at a log file in the application folder, then hands control to Topshelf, which hosts
 * Service until shutdown. The two services are resolved once here and passed into every Service
 * instance Topshelf constructs.
 */
using System;
using SharedConfig;
using Bellavex.Restoran.PrinterService.Services;
using Microsoft.Extensions.DependencyInjection;
using Serilog;
using Topshelf;

namespace Bellavex.Restoran.PrinterService
{
    internal class Program
    {
        private static void Main(string[] args)
        {
            var services = new ServiceCollection()
                .AddScoped<ConfigManagement>()
                .AddScoped<PrintService>()
                .AddHttpClient().BuildServiceProvider();

            #region Logger Settings
            var logPath = AppDomain.CurrentDomain.BaseDirectory + "//logs.txt";
            Log.Logger = new LoggerConfiguration()
                .WriteTo.File(logPath)
                .CreateLogger();
            #endregion

            var servicePrint = services.GetRequiredService<PrintService>();
            var configManagement = services.GetRequiredService<ConfigManagement>();

            var exitCode = HostFactory.Run(x =>
            {
                x.Service<Service>(s =>
                {
                    s.ConstructUsing(name => new Service(servicePrint,configManagement));
                    s.WhenStarted((tc, hostControl) => tc.Start(hostControl));
                    s.WhenStopped((tc, hostControl) => tc.Stop(hostControl));
                });
                // If the Windows service fails, the service control manager restarts it after 60
                // seconds.
                x.EnableServiceRecovery(r => r.RestartService(TimeSpan.FromSeconds(60)));
                x.SetServiceName("Bellavex.Restaurant.PrinterService");
                x.StartAutomatically();
            });

            // Run returns a TopshelfExitCode enum; converting it through its own type code yields
            // the underlying integer, which becomes the process exit code.
            var exitCodeValue = (int) Convert.ChangeType(exitCode, exitCode.GetTypeCode());
            Environment.ExitCode = exitCodeValue;
        }
    }
}
