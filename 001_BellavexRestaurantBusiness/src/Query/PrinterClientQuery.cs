/*
 * Maps printer client device and printer report log queries onto their DTO shapes as IQueryable
 * projections, so callers can still filter, sort or page before anything runs against the data
 * source.
 */
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business.Query
{
    public class PrinterClientQuery
    {
        public IQueryable<PrinterClientDeviceDto> SelectPrinterClientDevice(IQueryable<PrinterClientDevice> query, int organizationId = 0, int languageId = 0)
        {
            // The projection is deferred: only the four mapped fields are read when the caller
            // enumerates, and any other DTO properties keep their defaults.
            return query.Select(x => new PrinterClientDeviceDto
            {
                Id = x.Id,
                CreateDate = x.CreateDate,
                PrinterName = x.PrinterName,
                ClientUuid = x.ClientUuid
            });
        }

        public IQueryable<PrinterReportLogDto> SelectPrinterReportLog(IQueryable<PrinterReportLog> query)
        {
            return query.Select(x => new PrinterReportLogDto
            {
                Id = x.Id,
                CreateDate = x.CreateDate,
                PrinterName = x.PrinterName,
                ClientUuid = x.ClientUuid,
                MrtContent = x.MrtContent,
                ReportTypeId = x.ReportTypeId,
                MrtName = x.MrtName,
                AppClientId = x.AppClientId,
                IsProcess = x.IsProcess,
                MainId = x.MainId,
                OrderId = x.OrderId,
                RePrint = x.RePrint,
            });
        }
    }
}
