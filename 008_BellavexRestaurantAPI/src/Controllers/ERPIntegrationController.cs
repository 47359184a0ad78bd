using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.API.Core;
using Bellavex.Restaurant.Business.Services;

namespace Bellavex.Restaurant.API.Controllers;

/// <summary>
/// Read endpoints that expose per-period sales, material, payment and income-expense data plus
/// closed periods. Except for income-expense, each one is scoped by the organizationId header.
/// </summary>
[ApiController]
[Route("api/v1/[controller]")]
public class ErpIntegrationController : ControllerBase
{

    //  ****************************    CONSTRUCTOR    ****************************  //


    private readonly SalesTransactionService _salesTransactionService;
    private readonly MaterialTransactionService _materialTransactionService;
    private readonly PaymentTransactionService _paymentTransactionService;
    private readonly EndOfDayService _endOfDayService;
    private readonly Business.Services.IncomeExpense.IncomeExpenseService _incomeExpenseService;

    /// <summary>
    /// ResponseBuilder is accepted here but not kept. Every action answers through the static
    /// ResponseExtensions.Success.
    /// </summary>
    public ErpIntegrationController(
        SalesTransactionService salesTransactionService,
        ResponseBuilder res,
        PaymentTransactionService paymentTransactionService,
        MaterialTransactionService materialTransactionService,
        EndOfDayService endOfDayService,
        Business.Services.IncomeExpense.IncomeExpenseService incomeExpenseService)
    {
        _salesTransactionService = salesTransactionService;
        _paymentTransactionService = paymentTransactionService;
        _materialTransactionService = materialTransactionService;
        _endOfDayService = endOfDayService;
        _incomeExpenseService = incomeExpenseService;
    }

    //  ****************************    ENDPOINTS    ****************************  //
    /// <summary>
    /// لیست تراکنش پرداخت
    /// </summary>
    /// <remarks>
    /// لیست تراکنش پرداخت
    ///
    /// Get payment Transaction
    /// </remarks>
    /// <param name="endOfDayId">شناسه دوره</param>
    /// <param name="organizationId">شناسه سازمان</param>
    /// <response code="200">عملیات با موفقیت انجام شد</response>
    /// <response code="400">بدرخواست از سمت سرویس گیرنده</response>
    /// <response code="404">داده ای مطابق با مشخصات تعیین شده یافت نشد</response>
    /// <response code="500">خطای داخلی</response>

    [HttpGet("payment-transaction")]
    public async Task<IActionResult> GetPayment([FromQuery] int endOfDayId, [FromHeader(Name = "organizationId")] int organizationId)
    {
        // The organization is read from the "organizationId" request header, not the query string.
        // Callers must send it as a header, while the period id still goes in the query.
        var result = await _paymentTransactionService.GetAllAsync(endOfDayId, organizationId);
        return ResponseExtensions.Success(result);
    }


    /// <summary>
    /// لیست تراکنش فروش
    /// </summary>
    /// <remarks>
    /// لیست تراکنش فروش
    /// 
    /// Get sale transaction
    /// </remarks>
    /// <param name="endOfDayId">شناسه دوره</param>
    /// <param name="organizationId">شناسه سازمان</param>
    /// <response code="200">عملیات با موفقیت انجام شد</response>
    /// <response code="400">بدرخواست از سمت سرویس گیرنده</response>
    /// <response code="404">داده ای مطابق با مشخصات تعیین شده یافت نشد</response>
    /// <response code="500">خطای داخلی</response>
    [HttpGet("sales-transaction")]
    public async Task<IActionResult> GetSales([FromQuery] int endOfDayId, [FromHeader(Name = "organizationId")] int organizationId)
    {
        // Same binding as the payment list: the period comes from the query and the organization
        // from the header.
        var result = await _salesTransactionService.GetAllAsync(endOfDayId, organizationId);
        return ResponseExtensions.Success(result);
    }

    /// <summary>
    /// لیست تراکنش انبار
    /// 
    /// </summary>
    /// <remarks>
    /// لیست تراکنش انبار
    /// 
    /// Get Material transaction
    /// </remarks>
    /// <param name="endOfDayId">شناسه دوره</param>
    /// <param name="organizationId">شناسه سازمان</param>
    /// <response code="200">عملیات با موفقیت انجام شد</response>
    /// <response code="400">بدرخواست از سمت سرویس گیرنده</response>
    /// <response code="404">داده ای مطابق با مشخصات تعیین شده یافت نشد</response>
    /// <response code="500">خطای داخلی</response>

    [HttpGet("material-transaction")]
    public async Task<IActionResult> GetMaterial([FromQuery] int endOfDayId, [FromHeader(Name = "organizationId")] int organizationId)
    {
        // Same binding as the payment list: the period comes from the query and the organization
        // from the header.
        var result = await _materialTransactionService.GetAllAsync(endOfDayId, organizationId);
        return ResponseExtensions.Success(result);
    }

    /// <summary>
    /// لیست روز های پایان دوره
    /// </summary>
    /// <remarks>
    /// لیست روز های پایان دوره
    /// 
    /// Get End of day
    /// </remarks>
    /// <param name="startDate">زمان شروع</param>
    /// <param name="endDate">زمن خاتمه</param>
    /// <param name="organizationId">شناسه سازمان</param>
    /// <response code="200">عملیات با موفقیت انجام شد</response>
    /// <response code="400">بدرخواست از سمت سرویس گیرنده</response>
    /// <response code="404">داده ای مطابق با مشخصات تعیین شده یافت نشد</response>
    /// <response code="500">خطای داخلی</response>

    [HttpGet("endofday")]
    public async Task<IActionResult> GetEndOfDay([FromQuery] DateTime startDate, [FromQuery] DateTime endDate, [FromHeader(Name = "organizationId")] int organizationId)
    {
        // Both dates and the header organization are passed to the service unchanged. No ordering
        // or range check is made on startDate and endDate here.
        var endOfDay = await _endOfDayService.GetClosedEndOfDayBetweenDate(startDate,endDate, organizationId);
        return ResponseExtensions.Success(endOfDay);
    }
    /// <summary>
    /// لیست روز های خرج و درآمد
    /// </summary>
    /// <remarks>
    /// لیست روز های خرج و درآمد
    /// 
    /// Get IncomeExpense
    /// </remarks>
    /// <param name="endOfDayId">شناسه دوره</param>
    /// <response code="200">عملیات با موفقیت انجام شد</response>
    /// <response code="400">بدرخواست از سمت سرویس گیرنده</response>
    /// <response code="404">داده ای مطابق با مشخصات تعیین شده یافت نشد</response>
    /// <response code="500">خطای داخلی</response>
    [HttpGet("income-expense")]
    public async Task<IActionResult> GetSumAsync([FromQuery] int endOfDayId)
    {
        // Unlike the other actions in this controller, no organization is taken from the request.
        // The filter is built with only EndOfDayId set, and every other filter member keeps its
        // default.
        var result = await _incomeExpenseService.GetSumAsync(new Business.Services.IncomeExpense.Params.IncomeExpenseSumFilter
        {
            EndOfDayId = endOfDayId,
        });
        return ResponseExtensions.Success(result);
    }



}
