/*
 * Serves printer report logs through three POST endpoints under api/v1/PrinterReportLog. Each
 * endpoint forwards its body parameters to PrinterReportLogService and wraps the result with
 * ResponseBuilder. None of them reads an organization header. The get and getwinservice routes
 * share PrinterReportLogGetParams but call different service methods, and only getwinservice is
 * marked SkipLicenceCheck.
 */
using Microsoft.AspNetCore.Mvc;
using Bellavex.Restaurant.API.Authorization;
using Bellavex.Restaurant.API.Core;
using Bellavex.Restaurant.API.Helpers.Attributes;
using Bellavex.Restaurant.Business;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Entity.Enums;


namespace Bellavex.Restaurant.API.Controllers;

[ApiController]
[Route("api/v1/[controller]")]
public class PrinterReportLogController : ControllerBase
{
    private readonly PrinterReportLogService _printerReportLogService;
    private readonly ResponseBuilder _res;

	public PrinterReportLogController(PrinterReportLogService printerReportLogService, ResponseBuilder res)
	{
        _printerReportLogService = printerReportLogService;
        _res = res;
    }

    /// <summary>
    /// The read uses POST so that the filter object can travel in the request body. It is gated by
    /// PrintReceipt with the BellavexAuthority claim.
    /// </summary>
    [PolicyAuthorize(PolicyEnum.PrintReceipt, AuthorityClaimEnum.BellavexAuthority)]
    [HttpPost("get")]
    public async Task<IActionResult> GetPrinterReportLog([FromBody] PrinterReportLogGetParams prm)
    {
        var getresult = await _printerReportLogService.GetPrinterReportLog(prm);
        return Ok(_res.Success<PrinterReportLogDto>(getresult));
    }

    [HttpPost("getwinservice")]
    [SkipLicenceCheck]
    public async Task<IActionResult> GetPrinterReportLogWinService([FromBody] PrinterReportLogGetParams prm)
    {
        var getresult = await _printerReportLogService.GetPrinterReportLogWinService(prm);
        return Ok(_res.Success<PrinterReportLogDto>(getresult));
    }


    /// <summary>
    /// Returns 200 with the service result passed untyped to Success, rather than 201 as the Add
    /// actions of the printer and product controllers do.
    /// </summary>
    [HttpPost("clonereportlog")]
    public async Task<IActionResult> ClonePrinterReportLog([FromBody] PrinterReportLogCloneParams prm)
    {
        var createResult = await _printerReportLogService.AddAsync(prm);
        return Ok(_res.Success(createResult));
    }
}
