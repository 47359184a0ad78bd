using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Bellavex.Restaurant.API.Authorization;
using Bellavex.Restaurant.API.Core;
using Bellavex.Restaurant.API.Helpers.Attributes;
using Bellavex.Restaurant.Business.Services;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.API.Controllers;

/// <summary>
/// Controller for opening, closing and listing periods. Every action requires the EndOfDay policy.
/// At controller level the leading slash in the route gives the same "api/v1/EndOfDay" prefix as
/// the other controllers.
/// </summary>
[ApiController]
[Route("/api/v1/[controller]")]
public class EndOfDayController : ControllerBase
{

    //  ****************************    CONSTRUCTOR    ****************************  //

    private readonly EndOfDayService _endOfDayService;
    private readonly ResponseBuilder _res;
    public EndOfDayController(
        EndOfDayService endOfDayService,
        ResponseBuilder res)
    {
        _endOfDayService = endOfDayService;
        _res = res;
    }
    

    //  ****************************    ENDPOINTS    ****************************  //
    /// <summary>
    /// دریافت لیست روزهای پایان دوره
    /// </summary>
    /// <remarks>
    /// دریافت لیست روز های پایان دوره
    /// 
    /// Get  end of day list
    /// </remarks>
    /// <param name="prm">پارامتر های ورودی</param>
    /// <response code="200">عملیات با موفقیت انجام شد</response>
    /// <response code="400">بدرخواست از سمت سرویس گیرنده</response>
    /// <response code="404">داده ای مطابق با مشخصات تعیین شده یافت نشد</response>
    /// <response code="500">خطای داخلی</response>

    [PolicyAuthorize(PolicyEnum.EndOfDay)]
    [HttpGet]
    public async Task<IActionResult> GetAll([FromQuery] EndOfDayGetAllParams prm)
    {
        // Paging and filtering come entirely from the query-bound params object. The service
        // result is wrapped as is.
        var model = await _endOfDayService.GetAllAsync(prm);
        return Ok(_res.Success(model));
    }

    /// <summary>
    /// بسته یا باز بودن دوره
    /// </summary>
    /// <remarks>
    /// بسته یا باز بودن دوره
    /// 
    /// Get GetStartDay list
    /// </remarks>
    /// <param name="organizationId">شناسه سازمان</param>
    /// <response code="200">عملیات با موفقیت انجام شد</response>
    /// <response code="400">بدرخواست از سمت سرویس گیرنده</response>
    /// <response code="404">داده ای مطابق با مشخصات تعیین شده یافت نشد</response>
    /// <response code="500">خطای داخلی</response>

    [PolicyAuthorize(PolicyEnum.EndOfDay)]
    [HttpGet("open")]
    public async Task<IActionResult> GetStartDay([FromHeader(Name = "organizationId")] int organizationId)
    {
        // The organization comes from the "organizationId" header. This read answers with status
        // 201, not 200, so clients must accept 201 here.
        var model = await _endOfDayService.GetStartDay(organizationId);
        return StatusCode(201, _res.Success(model));
    }

    /// <summary>
    /// دریافت دوره
    /// </summary>
    /// <remarks>
    /// دریافت دوره 
    /// 
    /// end of day
    /// </remarks>
    /// <param name="id">شناسه دوره</param>
    /// <response code="200">عملیات با موفقیت انجام شد</response>
    /// <response code="400">بدرخواست از سمت سرویس گیرنده</response>
    /// <response code="404">داده ای مطابق با مشخصات تعیین شده یافت نشد</response>
    /// <response code="500">خطای داخلی</response>

    [PolicyAuthorize(PolicyEnum.EndOfDay)]
    [HttpGet("{id}")]
    public async Task<IActionResult> GetEndOfDay(int id)
    {
        // The period is fetched by id alone, with no organization header involved.
        var result = await _endOfDayService.GetAsync(id);
        return Ok(_res.Success(result));
    }

    /// <summary>
    /// آغاز دوره
    /// </summary>
    /// <remarks>
    /// آغاز دوره 
    /// 
    /// start day
    /// </remarks>
    /// <param name="data">بدنه دوره</param>
    /// <param name="organizationId">شناسه سازمان</param>
    /// <response code="201">عملیات با موفقیت انجام شد</response>
    /// <response code="400">بدرخواست از سمت سرویس گیرنده</response>
    /// <response code="404">داده ای مطابق با مشخصات تعیین شده یافت نشد</response>
    /// <response code="500">خطای داخلی</response>

    [PolicyAuthorize(PolicyEnum.EndOfDay)]
    [HttpPost("start")]
    public async Task<IActionResult> StartDay([FromBody] EndOfDayStartDto data, [FromHeader(Name = "organizationId")] int organizationId)
    {
        // The body carries the start data, while the organization it belongs to comes only from
        // the header. The two are passed separately to the service, which receives both.
        var result = await _endOfDayService.StartDayAsync(data, organizationId);
        return StatusCode(201, _res.Success(result));
    }

    /// <summary>
    /// پایان یک دوره
    /// </summary>
    /// <remarks>
    /// پایان یک دوره 
    /// 
    /// end day
    /// </remarks>
    /// <param name="data">بدنه پراپرتیهای دوره</param>
    /// <param name="organizationId">شناسه سازمان</param>
    /// <response code="201">عملیات با موفقیت انجام شد</response>
    /// <response code="400">بدرخواست از سمت سرویس گیرنده</response>
    /// <response code="404">داده ای مطابق با مشخصات تعیین شده یافت نشد</response>
    /// <response code="500">خطای داخلی</response>

    [PolicyAuthorize(PolicyEnum.EndOfDay)]
    [HttpPost("end")]
    public async Task<IActionResult> EndDay([FromBody] EndOfDayEndDto data, [FromHeader(Name = "organizationId")] int organizationId)
    {
        // Closing mirrors starting: the body holds the end data, the organization comes from the
        // header, and the response is status 201.
        var result = await _endOfDayService.EndDayAsync(data, organizationId);
        return StatusCode(201, _res.Success(result)); 
    }
}
