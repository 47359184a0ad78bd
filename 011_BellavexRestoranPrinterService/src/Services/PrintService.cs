/*
 * Fetches the print jobs for this machine from the API and prints each one through Stimulsoft.
 * PrintReports is the entry point: it builds the endpoint URL, posts the client id, and passes any
 * returned jobs to PrintReportLog, which loads each Base64 report into one shared StiReport and
 * prints it to the named printer. A job counts as printed only if the report's Printed event fires
 * during Print, which sets a shared flag. Any fetch or print failure comes back as a failed Result
 * with a message.
 */
using Newtonsoft.Json;
using Stimulsoft.Report;
using Bellavex.Restoran.PrinterService.Dto;
using Bellavex.Restoran.PrinterService.Results;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Stimulsoft.Base;

namespace Bellavex.Restoran.PrinterService.Services
{
    public class PrintService
    {
        private readonly IHttpClientFactory _httpClientFactory;
        /// <summary>
        /// Written by Report_Printed, reset before each Print and read right after it.
        /// </summary>
        private bool _printedControl;

        #region API_Url
        private const string API_SEGMENT_WINSVC = "/PrinterReportLog/getwinservice";
        #endregion
        public PrintService(IHttpClientFactory httpClientFactory)
        {
            _httpClientFactory = httpClientFactory;
            #region Stimulsoft_License

            StiLicense.Key = "YOUR_STIMULSOFT_LICENSE_KEY";

            #endregion
        }

        #region Get_Printer_Model

        private async Task<Result<List<PrinterReportLogDto>>> GetPrinterReportLog(Uri uri, string cpuId)
        {
            var result = new Result<List<PrinterReportLogDto>>();

            // Sent as a JSON body such as {"client_uuid":"..."}, the name the API's PrinterReportLogGetParams binds.
            var requestJson = JsonConvert.SerializeObject(new { client_uuid = cpuId });

            // Each call takes a fresh client from the factory and disposes it when the request
            // completes.
            using (var client = _httpClientFactory.CreateClient())
            {
                var apiResult = await client.SendApiRequest<ApiResult>(HttpMethod.Post, uri, requestJson);
                if (!apiResult.Success)
                {
                    result.Success = false;
                    result.Message = apiResult.Message;
                    return result;
                }

                if (apiResult.Data != null)
                {
                    // The outer Data is the deserialized envelope, the inner Data its job list; a
                    // 404 leaves both null.
                    result.Data = apiResult.Data.Data;
                }

                return result;
            }
        }
        #endregion

        #region Print_Report

        private Result<PrinterReportLogUpdateProcessDto> PrintReportLog(List<PrinterReportLogDto> printerReportLogList, string clientUuid)
        {
            var result = new Result<PrinterReportLogUpdateProcessDto>
            {
                Data = new PrinterReportLogUpdateProcessDto { ClientUuid = clientUuid }
            };
            // One StiReport is reused for every job; the Printed handler is attached once and
            // detached in finally so the report does not keep it after the pass.
            var report = new StiReport();
            report.Printed += Report_Printed;

            try
            {
                foreach (var item in printerReportLogList)
                {
                    // A malformed job (e.g. non-Base64 MrtContent) fails alone: it is reported in
                    // the result and the later jobs are still printed.
                    try
                    {
                        var reportBytes = Convert.FromBase64String(item.MrtContent);

                        report.PrinterSettings.PrinterName = item.PrinterName;
                        report.LoadDocument(reportBytes);
                        #region Printed_Control
                        // Cleared before printing so a Printed event from an earlier job cannot
                        // mark this one as done.
                        _printedControl = false;
                        #endregion
                        report.Print(false);

                        #region Printed_Control2
                        if (_printedControl is true)
                        {
                            result.Data.ProcessedIds.Add(new PrinterReportLogUpdateProcessSubDto()
                            {
                                ProcessedId = item.Id
                            });
                        }
                        #endregion
                    }
                    catch (Exception e)
                    {
                        result.Success = false;
                        // Messages accumulate, e.g. jobs 4 and 7 failing give "Job 4: ... Job 7:
                        // ... ", and Success stays false even though ProcessedIds still holds the
                        // jobs that printed.
                        result.Message += $"Job {item.Id}: {e.Message} ";
                    }
                }
            }
            finally
            {
                report.Printed -= Report_Printed;
            }

            return result;
        }
        #endregion
        #region API_Send_And_Print(The_function_to_be_used)
        public async Task<Result<bool>> PrintReports(string baseUrl, string cpuId)
        {
            var result = new Result<bool>();
            // The segment is appended as plain text, so a base ending in /api yields
            // .../api/PrinterReportLog/getwinservice.
            var uri = new Uri(baseUrl + API_SEGMENT_WINSVC);


            var getPrinterReportLog = await GetPrinterReportLog(uri, cpuId);
            if (!getPrinterReportLog.Success)
            {
                result.Success = false;
                result.Message = getPrinterReportLog.Message;
                return result;
            }

            // Data is null, for example after a 404, so the pass ends successfully with nothing
            // printed.
            if (getPrinterReportLog.Data is null)
            {
                return result;
            }


            #region Print_Report

            var printReportResult = PrintReportLog(getPrinterReportLog.Data, cpuId);

            if (!printReportResult.Success)
            {
                result.Success = false;
                result.Message = printReportResult.Message;
                return result;
            }
            #endregion
            return result;
        }
        #endregion

        private void Report_Printed(object sender, EventArgs e)
        {
            _printedControl = true;
        }
    }
}
