/*
 * Exposes read-only HTTP GET report endpoints under api/v1/Report, each a thin pass-through that
 * binds query or header values, awaits one service call and turns the returned result into a
 * response through its Success extension. Order, table, table-group, employee, courier, payment
 * and payment-method summaries go to the report service with a SumReportParams filter. Order-type,
 * product, report-group and order-product summaries take only an end-of-day id. Most actions also
 * read the organization id from a request header and pass it on, while the two income-expense sums
 * take only their filter object.
 */
using Microsoft.AspNetCore.Mvc;
using Bellavex.Restaurant.API.Core;
using Bellavex.Restaurant.API.Helpers.Attributes;
using Bellavex.Restaurant.API.Helpers.Authorization;
using Bellavex.Restaurant.Business.Services;
using Bellavex.Restaurant.Business.Services.IncomeExpense;
using Bellavex.Restaurant.Business.Services.IncomeExpense.Params;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Business.Services.Stock;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.API.Controllers
{
    /// <summary>
    /// These class-level attributes apply to every action below: access is gated by the
    /// AdminAndCashier policy, and each request also goes through ManageOrganizationFilter.
    /// </summary>
    [ApiController]
    [Route("api/v1/[controller]")]
    [PolicyAuthorize(PolicyEnum.AdminAndCashier)]
    [ManageOrganizationFilter]
    public class ReportController : ControllerBase
    {
        /// <summary>
        /// Services arrive through constructor injection, and the controller keeps no per-request
        /// state of its own.
        /// </summary>
        private readonly ReportService _reportService;
        private readonly ResponseBuilder _res;
        private readonly IncomeExpenseService _incomeExpenseService;
        private readonly StockService _stockService;

        public ReportController(ReportService reportService, ResponseBuilder res, IncomeExpenseService incomeExpenseService, StockService stockService)
        {
            _reportService = reportService;
            _res = res;
            _incomeExpenseService = incomeExpenseService;
            _stockService = stockService;
        }

        /// <summary>
        /// The route is relative to the class route, so with the controller token this resolves to
        /// api/v1/Report/order/sum. The organizationId argument is bound from a header of that
        /// name, not from the query string.
        /// </summary>
        [HttpGet("order/sum")]
        public async Task<IActionResult> SumOrderPaymentSummary([FromQuery] SumReportParams prm, [FromHeader] int organizationId)
        {
            var s = await _reportService.SumOrderPaymentSummary(prm, organizationId);
            return s.Success();
        }
        /// <summary>
        /// This endpoint is scoped by a single endOfDayId query value instead of a SumReportParams
        /// filter. Because the parameter is a non-nullable int, a request that omits it binds 0
        /// rather than null.
        /// </summary>
        [HttpGet("order-type/sum")]
        public async Task<IActionResult> SumOrderTypePayment([FromQuery] int endOfDayId, [FromHeader] int organizationId)
        {
            var s = await _reportService.SumOrderTypePayment(endOfDayId, organizationId);
            return s.Success();
        }
        /// <summary>
        /// The table and table-group endpoints take the same parameter shape and differ only in the
        /// report-service method they call.
        /// </summary>
        [HttpGet("table/sum")]
        public async Task<IActionResult> TableSumOrderPaymentSummary([FromQuery] SumReportParams prm, [FromHeader] int organizationId)
        {
            var s = await _reportService.SumTableOrderPaymentSummary(prm, organizationId);
            return s.Success();
        }
        [HttpGet("table-group/sum")]
        public async Task<IActionResult> TableGroupSumOrderPaymentSummary([FromQuery] SumReportParams prm, [FromHeader] int organizationId)
        {
            var s = await _reportService.SumTableGroupOrderPaymentSummary(prm, organizationId);
            return s.Success();
        }
        [HttpGet("employee/sum")]
        public async Task<IActionResult> EmployeeSumOrderPaymentSummary([FromQuery] SumReportParams prm, [FromHeader] int organizationId)
        {
            var s = await _reportService.SumEmployeeOrderPaymentSummary(prm, organizationId);
            return s.Success();
        }
        [HttpGet("courier/sum")]
        public async Task<IActionResult> CourierSumOrderPaymentSummary([FromQuery] SumReportParams prm, [FromHeader] int organizationId)
        {
            var s = await _reportService.SumCourierOrderPaymentSummary(prm, organizationId);
            return s.Success();
        }
        /// <summary>
        /// Product, report-group and order-product summaries follow the order-type pattern and are
        /// keyed by one end-of-day id.
        /// </summary>
        [HttpGet("product/sum")]
        public async Task<IActionResult> ProductSumOrderPaymentSummary([FromQuery] int endOfDayId, [FromHeader] int organizationId)
        {
            var s = await _reportService.SumProductOrderPaymentSummary(endOfDayId, organizationId);
            return s.Success();
        }
        [HttpGet("report-group/sum")]
        public async Task<IActionResult> MenuGroupSumOrderPaymentSummary([FromQuery] int endOfDayId, [FromHeader] int organizationId)
        {
            var s = await _reportService.SumReportGroupOrderPaymentSummary(endOfDayId, organizationId);
            return s.Success();
        }

        /// <summary>
        /// Payment and payment-method summaries take the full SumReportParams filter rather than a
        /// single end-of-day id.
        /// </summary>
        [HttpGet("payment/sum")]
        public async Task<IActionResult> SumPaymentSummary([FromQuery] SumReportParams prm, [FromHeader] int organizationId)
        {
            var s = await _reportService.SumPaymentSummary(prm, organizationId);
            return s.Success();
        }

        [HttpGet("payment-method/sum")]
        public async Task<IActionResult> SumPaymentMethodSummary([FromQuery] SumReportParams prm, [FromHeader] int organizationId)
        {
            var s = await _reportService.SumPaymentMethodSummary(prm, organizationId);
            return s.Success();
        }

        [HttpGet("order-product/sum")]
        public async Task<IActionResult> SumOrderProductSummary([FromQuery] int endOfDayId, [FromHeader] int organizationId)
        {
            var s = await _reportService.SumOrderProductSummary(endOfDayId, organizationId);
            return s.Success();
        }

        /// <summary>
        /// This action and the next one call IncomeExpenseService rather than ReportService. They
        /// pass only the filter bound from the query string and have no organizationId header
        /// parameter.
        /// </summary>
        [HttpGet("income-expense/sum")]
        public async Task<IActionResult> GetSumAsync([FromQuery] IncomeExpenseTransGetFilter filter)
        {
            var s = await _incomeExpenseService.GetSumAsync(filter);
            return s.Success();
        }

        /// <summary>
        /// This uses the same filter type as the total above but calls the per-employee method of
        /// the service.
        /// </summary>
        [HttpGet("income-expense/sum-by-employee")]
        public async Task<IActionResult> GetSumByEmployeeAsync([FromQuery] IncomeExpenseTransGetFilter filter)
        {
            var s = await _incomeExpenseService.GetSumByEmployeeAsync(filter);
            return s.Success();
        }

        [HttpGet("stock/summary")]
        public async Task<IActionResult> GetStockSummary([FromQuery] Business.Services.Dto.StockSummaryFilterDto filter, [FromHeader] int organizationId)
        {
            // The result is typed explicitly as ServiceResult of object. The stock summary filter
            // DTO is bound from the query string, and the header organization id is passed
            // alongside it.
            Business.Helpers.ServiceResult<object> s = await _reportService.GetStockSummary(filter, organizationId);
            return s.Success();
        }

        [HttpGet("stock/receipt")]
        public async Task<IActionResult> GetStockReceiptSummary([FromQuery] Business.Services.Dto.StockReceiptSummaryFilterDto filter, [FromHeader] int organizationId)
        {
            Business.Helpers.ServiceResult<object> s = await _reportService.GetStockReceiptSummary(filter, organizationId);
            return s.Success();
        }

        [HttpGet("stock/material-unit-prices")]
        public async Task<IActionResult> GetMaterialUnitPrices([FromHeader] int organizationId)
        {
            var s = await _stockService.GetMaterialUnitPrices(organizationId);
            // The value returned by StockService is wrapped in a ServiceListResult of
            // MaterialUnitPrice here, so the same Success conversion used by the other actions can
            // build the response.
            return new Business.Helpers.ServiceListResult<Entity.MaterialUnitPrice>(s).Success();
        }
    }
}
