/*
 * Response envelope for the job query: a status flag plus the list of print jobs.
 */
using System.Collections.Generic;
using Bellavex.Restoran.PrinterService.Dto;

namespace Bellavex.Restoran.PrinterService.Results
{
    public class ApiResult
    {
        public bool Status { get; set; }
        public List<PrinterReportLogDto> Data { get; set; }
    }
}
