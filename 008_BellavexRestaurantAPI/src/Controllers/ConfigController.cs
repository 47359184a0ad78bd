using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Bellavex.Restaurant.API.Authorization;
using Bellavex.Restaurant.API.Core;
using Bellavex.Restaurant.API.Helpers.Attributes;
using Bellavex.Restaurant.Business.Services;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.API.Controllers;

/// <summary>
/// Configuration endpoints at four scopes: application, organization, company and user. Every
/// action except Ping requires the DgrConfig policy. Each scope has a GET that lists entries or
/// returns one by key, and a POST that creates an entry. Update and delete work by config id alone.
/// </summary>
[ApiController]
[Route("api/v1/[controller]")]
public class ConfigController : ControllerBase
{

    //  ****************************    CONSTRUCTOR    ****************************  //

    private readonly IMapper _mapper;
    private readonly ConfigService _configService;
    private readonly ResponseBuilder _res;
    public ConfigController(
        IMapper mapper,
        ConfigService configService,
        ResponseBuilder res)
    {
        _mapper = mapper;
        _configService = configService;
        _res = res;
    }

    //  ****************************    ENDPOINTS    ****************************  //

    /// <summary>
    /// بررسی در دسترس بودن سرویس
    /// </summary>
    /// <remarks>
    /// بررسی در دسترس بودن سرویس 
    /// 
    /// Check service availability
    /// </remarks>

    [AllowAnonymous]
    [HttpGet("ping")]
    [SkipLicenceCheck]
    public IActionResult Ping()
    {
        // Ping is anonymous and skips the licence check, so it answers even when those checks
        // would reject a request. The time is the server's local clock, not UTC. The port field is
        // always the literal 1.
        return new OkObjectResult(new
        {
            message = "pong",
            time = DateTime.Now,
            port = 1
        });
    }

    /// <summary>
    /// دریافت لیست تنظیمات
    /// </summary>
    /// <remarks>
    /// دریافت لیست تنظیمات 
    /// 
    /// Get config list
    /// </remarks>
    /// <param name="appId">شناسه نرم افزار</param>
    /// <param name="key">شناسه کانفیگ</param>
    /// <response code="200">عملیات با موفقیت انجام شد</response>
    /// <response code="400">بدرخواست از سمت سرویس گیرنده</response>
    /// <response code="404">داده ای مطابق با مشخصات تعیین شده یافت نشد</response>
    /// <response code="500">خطای داخلی</response>

    [HttpGet("{appId}")]
    [PolicyAuthorize(PolicyEnum.DgrConfig)]
    public async Task<IActionResult> GetAllConfig(int appId, string? key)
    {
        // The key comes from the query string. When it is absent it binds as null and the whole
        // application list is returned. Any non-null key asks the service for that single entry
        // instead. Both branches wrap the result in the same success envelope.
        if (key != null)
        {
            var result = await _configService.GetApplicationConfigAsync(appId, key);
            return Ok(_res.Success(result));
        }
        else
        {
            var result = await _configService.GetAllApplicationConfigAsync(appId);
            return Ok(_res.Success(result));
        }
    }

    /// <summary>
    /// دریافت لیست تنظیمات سازمان
    /// </summary>
    /// <remarks>
    /// دریافت لیست تنظیمات سازمان 
    /// 
    /// Get config list
    /// </remarks>
    /// <param name="appId">شناسه نرم افزار</param>
    /// <param name="organizationId">شناسه سازمان</param>
    /// <param name="key">شناسه کانفیگ</param>
    /// <response code="200">عملیات با موفقیت انجام شد</response>
    /// <response code="400">بدرخواست از سمت سرویس گیرنده</response>
    /// <response code="404">داده ای مطابق با مشخصات تعیین شده یافت نشد</response>
    /// <response code="500">خطای داخلی</response>

    [HttpGet("{appId}/organization/{organizationId}")]
    [PolicyAuthorize(PolicyEnum.DgrConfig)]
    public async Task<IActionResult> GetAllOrganizationConfig(int appId, int organizationId, string? key)
    {
        // Same rule as the application-level GET: a null key lists all entries for the
        // organization, and a non-null key fetches one.
        if (key != null)
        {
            var result = await _configService.GetOrganizationConfigAsync(appId, organizationId, key);
            return Ok(_res.Success(result));
        }
        else
        {
            var result = await _configService.GetAllOrganizationConfigAsync(appId, organizationId);
            return Ok(_res.Success(result));
        }
    }


    /// <summary>
    /// دریافت لیست تنظیمات شرکت
    /// </summary>
    /// <remarks>
    /// دریافت لیست تنظیمات شرکت
    /// 
    /// Get config list
    /// </remarks>
    /// <param name="appId">شناسه نرم افزار</param>
    /// <param name="companyId">شناسه شرکت</param>
    /// <param name="key">شناسه کانفیگ</param>
    /// <response code="200">عملیات با موفقیت انجام شد</response>
    /// <response code="400">بدرخواست از سمت سرویس گیرنده</response>
    /// <response code="404">داده ای مطابق با مشخصات تعیین شده یافت نشد</response>
    /// <response code="500">خطای داخلی</response>

    [HttpGet("{appId}/company/{companyId}")]
    [PolicyAuthorize(PolicyEnum.DgrConfig)]
    public async Task<IActionResult> GetAllCompanyConfig(int appId, int companyId, string? key)
    {
        // Same rule: a null key lists all entries for the company, and a non-null key fetches one.
        if (key != null)
        {
            var result = await _configService.GetCompanyConfigAsync(appId, companyId, key);
            return Ok(_res.Success(result));
        }
        else
        {
            var result = await _configService.GetAllCompanyConfigAsync(appId, companyId);
            return Ok(_res.Success(result));
        }
    }

    /// <summary>
    /// دریافت لیست تنظیمات کاربر
    /// </summary>
    /// <remarks>
    /// دریافت لیست تنظیمات کاربر
    /// 
    /// Get config list
    /// </remarks>
    /// <param name="appId">شناسه نرم افزار</param>
    /// <param name="userId">شناسه کاربر</param>
    /// <param name="key">شناسه کانفیگ</param>
    /// <response code="200">عملیات با موفقیت انجام شد</response>
    /// <response code="400">بدرخواست از سمت سرویس گیرنده</response>
    /// <response code="404">داده ای مطابق با مشخصات تعیین شده یافت نشد</response>
    /// <response code="500">خطای داخلی</response>

    [HttpGet("{appId}/user/{userId}")]
    [PolicyAuthorize(PolicyEnum.DgrConfig)]
    public async Task<IActionResult> GetAllUserConfig(int appId, int userId, string? key)
    {
        // Same rule: a null key lists all entries for the user, and a non-null key fetches one.
        if (key != null)
        {
            var result = await _configService.GetUserConfigAsync(appId, userId, key);
            return Ok(_res.Success(result));
        }
        else
        {
            var result = await _configService.GetAllUserConfigAsync(appId, userId);
            return Ok(_res.Success(result));
        }
    }

    /// <summary>
    /// ایجاد تنظیم جدید 
    /// </summary>
    /// <remarks>
    /// ایجاد تنظیم جدید 
    /// 
    /// Insert a new config
    /// </remarks>
    /// <response code="201">عملیات با موفقیت انجام شد</response>
    /// <response code="400">بدرخواست از سمت سرویس گیرنده</response>
    /// <response code="404">داده ای مطابق با مشخصات تعیین شده یافت نشد</response>
    /// <response code="500">خطای داخلی</response>

    [HttpPost]
    [PolicyAuthorize(PolicyEnum.DgrConfig)]
    public async Task<IActionResult> AddConfig([FromBody] ApplicationConfigCreateDto config)
    {
        // All four create actions map their DTO onto the same ApplicationConfig entity type. The
        // scope of the new row is carried by the DTO type and by which service method is called,
        // so they have to stay paired.
        var entityModel = _mapper.Map<ApplicationConfig>(config);
        var result = await _configService.AddConfigAsync(entityModel);
        // Status 201 is set by hand with the wrapped result as the body. No Location header is
        // added.
        return StatusCode(201, _res.Success(result));
    }

    /// <summary>
    /// ایجاد تنظیم جدید سازمانی
    /// </summary>
    /// <remarks>
    /// ایجاد تنظیم جدید سازمانی 
    /// 
    /// Insert a new config
    /// </remarks>
    /// <response code="201">عملیات با موفقیت انجام شد</response>
    /// <response code="400">بدرخواست از سمت سرویس گیرنده</response>
    /// <response code="404">داده ای مطابق با مشخصات تعیین شده یافت نشد</response>
    /// <response code="500">خطای داخلی</response>

    [HttpPost("organization")]
    [PolicyAuthorize(PolicyEnum.DgrConfig)]
    public async Task<IActionResult> AddOrganizationConfig([FromBody] OrganizationApplicationConfigCreateDto config)
    {
        var entityModel = _mapper.Map<ApplicationConfig>(config);
        var result = await _configService.AddOrganizationConfigAsync(entityModel);
        return StatusCode(201, _res.Success(result));
    }

    /// <summary>
    /// ایجاد تنظیم جدید شرکتی
    /// </summary>
    /// <remarks>
    /// ایجاد تنظیم جدید شرکتی 
    /// 
    /// Insert a new config
    /// </remarks>
    /// <response code="201">عملیات با موفقیت انجام شد</response>
    /// <response code="400">بدرخواست از سمت سرویس گیرنده</response>
    /// <response code="404">داده ای مطابق با مشخصات تعیین شده یافت نشد</response>
    /// <response code="500">خطای داخلی</response>

    [HttpPost("company")]
    [PolicyAuthorize(PolicyEnum.DgrConfig)]
    public async Task<IActionResult> AddCompanyConfig([FromBody] CompanyApplicationConfigCreateDto config)
    {
        var entityModel = _mapper.Map<ApplicationConfig>(config);
        var result = await _configService.AddCompanyConfigAsync(entityModel);
        return StatusCode(201, _res.Success(result));
    }

    /// <summary>
    /// ایجاد تنظیم جدید کاربر
    /// </summary>
    /// <remarks>
    /// ایجاد تنظیم جدید کاربر 
    /// 
    /// Insert a new config
    /// </remarks>
    /// <response code="201">عملیات با موفقیت انجام شد</response>
    /// <response code="400">بدرخواست از سمت سرویس گیرنده</response>
    /// <response code="404">داده ای مطابق با مشخصات تعیین شده یافت نشد</response>
    /// <response code="500">خطای داخلی</response>

    [HttpPost("user")]
    [PolicyAuthorize(PolicyEnum.DgrConfig)]
    public async Task<IActionResult> AddUserConfig([FromBody] UserApplicationConfigCreateDto config)
    {
        var entityModel = _mapper.Map<ApplicationConfig>(config);
        var result = await _configService.AddUserConfigAsync(entityModel);
        return StatusCode(201, _res.Success(result));
    }

    /// <summary>
    /// ویرایش تنظمیات
    /// </summary>
    /// <remarks>
    /// ویرایش تنظمیات 
    /// 
    /// Update a config
    /// </remarks>
    /// <response code="200">عملیات با موفقیت انجام شد</response>
    /// <response code="400">بدرخواست از سمت سرویس گیرنده</response>
    /// <response code="404">داده ای مطابق با مشخصات تعیین شده یافت نشد</response>
    /// <response code="500">خطای داخلی</response>

    [HttpPut("{configId}")]
    [PolicyAuthorize(PolicyEnum.DgrConfig)]
    public async Task<IActionResult> UpdateConfig(int configId, [FromBody] ApplicationConfigUpdateDto config)
    {
        // The row to change is identified by the configId route value passed alongside the mapped
        // entity, not by anything in the body.
        var entityModel = _mapper.Map<ApplicationConfig>(config);
        var result = await _configService.UpdateConfigAsync(configId, entityModel);
        return StatusCode(200, _res.Success(result));
    }

    /// <summary>
    /// حذف تنظیم
    /// </summary>
    /// <remarks>
    /// حذف تنظیمات 
    /// 
    /// Delete a config
    /// </remarks>
    /// <response code="200">عملیات با موفقیت انجام شد</response>
    /// <response code="400">بدرخواست از سمت سرویس گیرنده</response>
    /// <response code="404">داده ای مطابق با مشخصات تعیین شده یافت نشد</response>
    /// <response code="500">خطای داخلی</response>

    [HttpDelete("{configId}")]
    [PolicyAuthorize(PolicyEnum.DgrConfig)]
    public async Task<IActionResult> DeleteConfig(int configId)
    {
        // The value returned by the delete is discarded. The response is an empty success envelope
        // with status 200.
        var result = await _configService.DeleteConfigAsync(configId);
        return StatusCode(200, _res.Success());
    }

    /// <summary>
    /// دریافت لیست آیتم های جدول کد گذاری
    /// 
    /// </summary>
    /// <remarks>
    /// دریافت لیست  آیتم های جدول کد گذاری
    /// 
    /// Get a lookup Items Enity
    /// </remarks>
    /// <param name="category">دسته بندی</param>
    /// <response code="200">عملیات با موفقیت انجام شد</response>
    /// <response code="400">بدرخواست از سمت سرویس گیرنده</response>
    /// <response code="404">داده ای مطابق با مشخصات تعیین شده یافت نشد</response>
    /// <response code="500">خطای داخلی</response>

    [HttpGet("lookup-items")]
    [PolicyAuthorize(PolicyEnum.DgrConfig)]
    public async Task<IActionResult> GetLookupItems (string category)
    {
        // This action returns through the static ResponseExtensions.Success rather than the
        // injected ResponseBuilder. Its response shape therefore follows that helper, not the
        // other actions in this controller.
        var result = await _configService.GetLookupItems(category);
        return ResponseExtensions.Success(result);
    }

}
