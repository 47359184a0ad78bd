/*
 * Handles printer client devices under api/v1/PrinterClientDevice: listing all devices, fetching
 * by client UUID, and adding or updating a device. Each action is delegated to
 * PrinterClientDeviceService and returned through ResponseBuilder.Success. Only the add-or-update
 * route is marked SkipLicenceCheck.
 */
using Microsoft.AspNetCore.Mvc;
using Bellavex.Restaurant.API.Authorization;
using Bellavex.Restaurant.API.Core;
using Bellavex.Restaurant.Business.Services;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;

namespace Bellavex.Restaurant.API.Controllers
{
    [ApiController]
    [Route("api/v1/[controller]")]
    public class PrinterClientDeviceController : ControllerBase
    {
        private readonly PrinterClientDeviceService _printerClientDeviceService;
        private readonly ResponseBuilder _res;

        public PrinterClientDeviceController(PrinterClientDeviceService reportService, ResponseBuilder res)
        {
            _printerClientDeviceService = reportService;
            _res = res;
        }


        [HttpGet("getall")]
        public async Task<IActionResult> GetAllPrinterClientDevice()
        {
            var list = await _printerClientDeviceService.GetAllPrinterClientDevice();
            return Ok(_res.Success(list));
        }


        [HttpGet("get")]
        public async Task<IActionResult> GetPrinterClientDevice([FromBody] PrinterClientDeviceGetParams prm)
        {
            var list = await _printerClientDeviceService.GetPrinterClientDevice(prm.ClientUuid);
            return Ok(_res.Success(list));
        }



        [HttpPost("addorupdate"), SkipLicenceCheck]
        public async Task<IActionResult> PrinterClientDeviceAddOrUpdate([FromBody] PrinterClientDeviceCreateDto data)
        {
            // The addorupdate route relies on a single UpdateAsync call, and its result is
            // returned in the success body.
            var x = await _printerClientDeviceService.UpdateAsync(data);
            return Ok(_res.Success(x));
        }
    }
}
