/*
 * Starts the desktop app: hooks global exception handlers, requires a successful login dialog,
 * then builds a generic host that reads appsettings.json and registers the configuration, two
 * database contexts, the services and the logger. From one service scope it migrates the database,
 * checks the user configuration and, if that is valid, runs the main form with services taken from
 * that scope. Startup failures are logged and shown in an error box.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using PrisaRel.Data;
using PrisaRel.ErpIntg.Business;
using PrisaRel.ErpIntg.Business.Params;
using PrisaRel.ErpIntg.Business.Validation;
using GalvaTia.Data;
using PrisaRel.ErpIntg.UI.Logger;
using System;
using System.Windows.Forms;
using PrisaRel.Client;
using System.IO;
using System.Threading;

namespace PrisaRel.ErpIntg.UI
{
    internal static class Program
    {
        public static string AppDirectory { get; private set; } = null!;

        [STAThread]
        static void Main()
        {
            // Attached first, so exceptions raised on the UI thread's message loop are shown in a
            // box instead of ending the app.
            Application.ThreadException += Application_ThreadException;
            // Covers exceptions on other threads; these still end the process after the box is
            // shown.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            AppDirectory = Path.GetDirectoryName(Environment.GetCommandLineArgs()[0])!;

            ApplicationConfiguration.Initialize();
            using (var f = new frmLogin())
            {
                // Any result but OK, such as closing the dialog, exits with code 1 before the host
                // is built.
                if (f.ShowDialog() != DialogResult.OK)
                    Environment.Exit(1);
            }

            var host = new HostBuilder()
                .ConfigureAppConfiguration((context, builder) =>
                {
                    // optional: true lets the host build when the file is absent.
                    builder.AddJsonFile(Path.Combine(AppDirectory, "appsettings.json"), optional: true);
                })
                .ConfigureServices((hostContext, services) =>
                {
                    // get user config params from configurations
                    services.AddSingleton<UserConfigParams>(sp => hostContext.Configuration.GetSection("UserConfig").Get<UserConfigParams>()!);

                    // register erp db context
                    services.AddDbContextFactory<GalvaTiaContext>(x => x.UseSqlServer(hostContext.Configuration.GetSection("UserConfig").Get<UserConfigParams>()!.GalvaTiaCon), ServiceLifetime.Transient);

                    // register db context
                    services.AddDbContext<PrisarelContext>(x => x.UseSqlServer(hostContext.Configuration.GetSection("UserConfig").Get<UserConfigParams>()!.PrisaRelCon, b => b.MigrationsAssembly("PrisaRel.Data")), ServiceLifetime.Transient, ServiceLifetime.Scoped);

                    services.AddScoped<PrisaRelTransactionService>();
                    services.AddScoped<GalvaTiaService>();
                    services.AddScoped<ClientService>();
                    services.AddTransient<PrisaRelDbContextFactory>();

                    services.AddSingleton<AppLogger>();

                })
                .Build();

            // One scope spans all of Main, so scoped services handed to frmMain live until the
            // form closes and are disposed on return.
            using var scope = host.Services.CreateScope();
            var services = scope.ServiceProvider;

            AppLogger _logger = services.GetRequiredService<AppLogger>();

            try
            {
                var context = services.GetRequiredService<PrisarelContext>();
                // Applies pending EF Core migrations before any other code touches the database.
                context.Database.Migrate();

                var prisaRelTransactionService = services.GetRequiredService<PrisaRelTransactionService>();

                var galvaTiaService = services.GetRequiredService<GalvaTiaService>();

                var userConfig = services.GetRequiredService<UserConfigParams>();

                // On invalid config the error is logged and shown, and Main returns without
                // opening the main form.
                if (!UserConfigValidation.UserConfigIsValid(userConfig))
                {
                    _logger.ErrorLog("UserConfig Validation Error!");
                    "UserConfig Validation Error!".ShowError();

                    Application.Exit();
                    return;
                }

                // Blocks until frmMain closes.
                Application.Run(new frmMain(prisaRelTransactionService, _logger, galvaTiaService));

                Console.WriteLine("Success");

            }
            catch (Exception ex)
            {
                Console.WriteLine("Error Occured");
                // Only the message is logged, not the stack trace.
                _logger.ErrorLog(ex.Message);
                ex.Message.ShowError();
                return;
            }

        }

        static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            string errorMessage = e.Exception.Message;
            // StackTrace can be null; concatenation then adds an empty string, and the ! only
            // silences the compiler.
            string errorStc = e.Exception.StackTrace!;

            MessageBoxService.ShowError(errorMessage + "\r\n\r\n--- Stack Trace ---\r\n" + errorStc);
        }
        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject need not be an Exception; the created ApplicationException was never
            // thrown, so its trace part is empty.
            var exInfo = e.ExceptionObject as Exception ?? new ApplicationException("Uknown application exception occured!");
            string errorMessage = exInfo.Message;
            string errorStc = exInfo.StackTrace!;
            MessageBoxService.ShowError(errorMessage + "\r\n\r\n--- Stack Trace ---\r\n" + errorStc);
        }
    }
}
