/*
 * Exposes report endpoints under api/v1/PelvetroReports. Every list, read, create, update, sync,
 * delete and Z-report action passes its route, query or body values and the organizationId request
 * header straight to PelvetroReportsService, then wraps the returned result with
 * ResponseExtensions.Success. Order and bill printing go to OrderPrintService instead and answer
 * with a data-less envelope from the injected ResponseBuilder. Two GET actions return sample
 * report JSON that they serialize themselves. Nothing is kept between requests beyond the three
 * injected services.
 */
using Bellavex.Restaurant.API.Core;
using Bellavex.Restaurant.API.Helpers;
using Bellavex.Restaurant.API.Helpers.Attributes;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Business.Services;
using Bellavex.Restaurant.Entity.Enums;
using Bellavex.Restaurant.Business.Services.Dto;
using System.Threading.Tasks;
using Bellavex.Restaurant.API.Helpers.Authorization;
using Bellavex.Restaurant.Business.Helpers;
using Microsoft.AspNetCore.Mvc;
using System.Text.Json;

namespace Bellavex.Restaurant.API.Controllers;

[ApiController]
[Route("api/v1/[controller]")]
public class PelvetroReportsController : ControllerBase
{
    /// <summary>
    /// Only the print actions use this builder; the service-backed actions use the static
    /// ResponseExtensions.Success instead.
    /// </summary>
    private readonly ResponseBuilder _res;
    private readonly PelvetroReportsService _pelvetroReportService;
    private readonly OrderPrintService _orderPrintService;
    public PelvetroReportsController(ResponseBuilder res, PelvetroReportsService pelvetroReportService, OrderPrintService orderPrintService)
    {
        _res = res;
        _pelvetroReportService = pelvetroReportService;
        _orderPrintService = orderPrintService;
    }

    [HttpGet]
    [PolicyAuthorize(PolicyEnum.ViewPelvetroReport)]
    public async Task<IActionResult> ListAllAsync([FromQuery] PelvetroReportListAllParams prm, [FromHeader] int organizationId)
    {
        var result = await _pelvetroReportService.ListAllAsync(prm, organizationId);
        return ResponseExtensions.Success(result);
    }

    [HttpGet("{id}")]
    [PolicyAuthorize(PolicyEnum.ViewPelvetroReport_Details)]
    public async Task<IActionResult> Get(int id, [FromHeader] int organizationId)
    {
        var result = await _pelvetroReportService.GetAsync(id, organizationId);
        return ResponseExtensions.Success(result);
    }

    [HttpGet("content/{id}")]
    [PolicyAuthorize(PolicyEnum.ViewPelvetroReport_Details)]
    public async Task<IActionResult> GetContent(int id, [FromHeader] int organizationId)
    {
        var result = await _pelvetroReportService.GetContentAsync(id, organizationId);
        return ResponseExtensions.Success(result);
    }

    /// <summary>
    /// Writes carry ManageOrganizationFilter as well as the policy, which the read and print
    /// actions do not.
    /// </summary>
    [HttpPost]
    [PolicyAuthorize(PolicyEnum.ViewPelvetroReport)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> Create([FromBody] PelvetroReportCreateDto dto, [FromHeader] int organizationId)
    {
        var result = await _pelvetroReportService.Create(dto, organizationId);
        return ResponseExtensions.Success(result);
    }

    [HttpPatch("content")]
    [PolicyAuthorize(PolicyEnum.ViewPelvetroReport)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> UpdateContent([FromBody] PelvetroReportUpdateContentDto dto, [FromHeader] int organizationId)
    {
        var result = await _pelvetroReportService.UpdateContent(dto, organizationId);
        return ResponseExtensions.Success(result);
    }

    /// <summary>
    /// This overloads the UpdateContent name above in C#; the two are told apart by route (content
    /// versus content/sync), and this one takes only the report id from the query string and leaves
    /// the work to SyncContent.
    /// </summary>
    [HttpPatch("content/sync")]
    [PolicyAuthorize(PolicyEnum.ViewPelvetroReport)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> UpdateContent([FromQuery] int id, [FromHeader] int organizationId)
    {
        var result = await _pelvetroReportService.SyncContent(id, organizationId);
        return ResponseExtensions.Success(result);
    }

    [HttpPatch]
    [PolicyAuthorize(PolicyEnum.ViewPelvetroReport)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> UpdateDetails([FromBody] PelvetroReportUpdateDetailsDto dto, [FromHeader] int organizationId)
    {
        ServiceResult<object> result = await _pelvetroReportService.UpdateDetails(dto, organizationId);
        return ResponseExtensions.Success(result);
    }

    /// <summary>
    /// The report id comes from the query string here, not from the route as in Get.
    /// </summary>
    [HttpDelete]
    [PolicyAuthorize(PolicyEnum.ViewPelvetroReport)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> Delete([FromQuery] int id, [FromHeader] int organizationId)
    {
        var result = await _pelvetroReportService.DeleteAsync(id, organizationId);
        return ResponseExtensions.Success(result);
    }

    /// <summary>
    /// Z-report printing is gated by the details policy and, unlike the writes, has no
    /// ManageOrganizationFilter.
    /// </summary>
    [HttpPost("print/zreport")]
    [PolicyAuthorize(PolicyEnum.ViewPelvetroReport_Details)]
    public async Task<IActionResult> Print_ZReport([FromBody] PelvetroReportPrintZReportDto dto, [FromHeader] int organizationId)
    {
        var result = await _pelvetroReportService.Print_ZReport(dto, organizationId);
        return ResponseExtensions.Success(result);
    }

    /// <summary>
    /// id and specificPrinterId have no binding attribute, so with ApiController on the class these
    /// simple parameters bind from the query string. An omitted specificPrinterId stays null and is
    /// passed on that way to OrderPrintService.
    /// </summary>
    [PolicyAuthorize(PolicyEnum.ViewPelvetroReport_Details)]
    [HttpPost("print/order")]
    public async Task<IActionResult> PrintOrderReport(int id, [FromHeader] int organizationId, int? specificPrinterId = null)
    {
        await _orderPrintService.PrintOrderReportAsync(id, organizationId, specificPrinterId: specificPrinterId);
        return Ok(_res.Success());
    }

    /// <summary>
    /// Binding works as in the order print. The call is awaited, so an exception thrown by
    /// OrderPrintService propagates instead of reaching the success envelope.
    /// </summary>
    [PolicyAuthorize(PolicyEnum.ViewPelvetroReport_Details)]
    [HttpPost("print/bill")]
    public async Task<IActionResult> PrintBillReport(int id, [FromHeader] int organizationId, int? specificPrinterId = null)
    {
        await _orderPrintService.PrintBillReport(id, organizationId, specificPrinterId);
        return Ok(_res.Success());
    }

    [PolicyAuthorize(PolicyEnum.ViewPelvetroReport_Details)]
    [HttpGet("bill/fake")]
    public IActionResult CreateFakeBillReport()
    {
        // The payload is serialized here with a fresh JsonSerializerOptions, which keeps property
        // names as declared. The ContentResult writes that string directly, skipping both the MVC
        // output formatters and the ResponseBuilder envelope.
        var json = _orderPrintService.CreateFakeBillReport();
        var options = new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = true
        };
        return new ContentResult
        {
            StatusCode = 200,
            ContentType = "application/json",
            Content = JsonSerializer.Serialize(json, options)
        };
    }

    [PolicyAuthorize(PolicyEnum.ViewPelvetroReport_Details)]
    [HttpGet("order/fake")]
    public IActionResult CreateFakeOrderReport()
    {
        // Mirrors the fake bill action, but for an order report sample.
        var json = _orderPrintService.CreateFakeOrderReport();
        var options = new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = true
        };
        return new ContentResult
        {
            StatusCode = 200,
            ContentType = "application/json",
            Content = JsonSerializer.Serialize(json, options)
        };
    }
}
