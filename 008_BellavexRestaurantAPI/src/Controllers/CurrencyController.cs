using Microsoft.AspNetCore.Mvc;
using Bellavex.Restaurant.API.Core;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Params;
using Bellavex.Restaurant.Business.Services;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.API.Controllers;

/// <summary>
/// Read-only listing of currency units. No policy attribute is applied on the class or the action.
/// </summary>
[ApiController]
[Route("api/v1/[controller]")]
public class CurrencyController : ControllerBase
{

    //  ****************************    CONSTRUCTOR    ****************************  //


    private readonly CurrencyService _currencyService;
    private readonly ResponseBuilder _res;
    public CurrencyController(
        CurrencyService currencyService,
        ResponseBuilder res)
    {
        _currencyService = currencyService;
        _res = res;
    }


    //  ****************************    ENDPOINTS    ****************************  //
    /// <summary>
    /// دریافت لیست واحد های ارزی
    /// </summary>
    /// <remarks>
    /// دریافت لیست واحد های ارزی
    /// 
    /// Get list of currency unit
    /// </remarks>
    /// <param name="prm">پارامتر های ورودی</param>
    /// <response code="200">عملیات با موفقیت انجام شد</response>
    /// <response code="400">بدرخواست از سمت سرویس گیرنده</response>
    /// <response code="404">داده ای مطابق با مشخصات تعیین شده یافت نشد</response>
    /// <response code="500">خطای داخلی</response>

    [HttpGet]
    public async Task<IActionResult> GetAll([FromQuery] CurrencyUnitParams prm)
    {
        // The same params drive both the fetch and a second in-memory filter over model.Data. Only
        // the filtered data is returned, so anything else on model is not sent.
        var model = await _currencyService.GetAllAsync(prm);
        var result = _currencyService.Filters(model.Data, prm);
        return Ok(_res.Success(result));
    }


}
