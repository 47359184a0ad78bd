/*
 * Topshelf-controlled worker that, once started with a configured API URL and a readable CPU id,
 * polls the print service every three seconds. Each tick pauses the timer, runs one
 * fetch-and-print pass and then restarts it, to keep passes from overlapping. Failures are only
 * logged and polling continues.
 */
using System;
using System.Threading;
using System.Timers;
using Bellavex.Restoran.PrinterService.Services;
using Serilog;
using Timer = System.Timers.Timer;
using Topshelf;
using SharedConfig;
using System.Threading.Tasks;
using Bellavex.Restoran.PrinterService.Utils;

namespace Bellavex.Restoran.PrinterService
{
    internal class Service : ServiceControl
    {
        private readonly ILogger _log = Log.ForContext<Service>();

        private readonly PrintService _printerService;
        private readonly ConfigManagement _configManagement;
        private string _apiUrl;
        private string _cpuId;

        private Timer _timer;

        public Service(PrintService printService, ConfigManagement configManagement)
        {
            _printerService = printService;
            _configManagement = configManagement;
        }

        public bool Start(HostControl hostControl)
        {
            _log.Information("Service Started");

            // ApiUrl is read on each start, so a changed value takes effect after a restart; a
            // blank value makes Start return false, which Topshelf treats as a failed start.
            _apiUrl = _configManagement.GetConfig("ApiUrl").Data;
            if (string.IsNullOrWhiteSpace(_apiUrl))
            {
                _log.Warning("Api Url Error! Service stopped.");
                return false;
            }

            // Cpu returns null only when the WMI query throws; an empty string passes this check
            // and is sent as the client id.
            _cpuId = HardwareInformation.Cpu();
            if (_cpuId is null)
            {
                _log.Warning("Hardware read error! Service stopped.");
                return false;
            }

            #region Init_and_Start_Timer
            // Stop disposes the timer, so every Start makes a new one with one Elapsed handler.
            if (_timer is null)
            {
                _timer = new Timer();
            }

            // The 3000 ms count from when the handler restarts the timer, since it stops the timer
            // while a pass runs.
            _timer.Interval = 3000;
            _timer.Elapsed += Timer_Elapsed;
            _timer.Start();
            #endregion

            return true;
        }

        public bool Stop(HostControl hostControl)
        {
            _log.Information("Service Stopped.");
            _timer?.Dispose();
            _timer = null;
            return true;
        }

        private async void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // The null checks matter because Stop may dispose and clear the timer while a pass is
            // still awaited; in that case no restart happens.
            _timer?.Stop(); //Pause
            await PrintReportAndUpdateProcessId();
            _timer?.Start(); //Continuation
        }

        private async Task PrintReportAndUpdateProcessId()
        {
            #region Print_Report 

            var printReportResult = await _printerService.PrintReports(_apiUrl, _cpuId);
            if (!printReportResult.Success)
            {
                _log.Warning("Time:" + DateTime.UtcNow.ToLocalTime() + " - Message: " + printReportResult.Message);
            }
            #endregion
        }
    }
}
