/*
 * Serves income and expense transactions under api/v1/IncomeExpense by handing each request to
 * IncomeExpenseService and turning the service's response into an HTTP result through its Success
 * method. It takes no organization header and uses no ResponseBuilder, unlike the menu
 * controllers. The list endpoint and both sum endpoints share one query filter type,
 * IncomeExpenseTransGetFilter. Every action is guarded by the IncomeExpense policy with the Read
 * claim.
 */
using Microsoft.AspNetCore.Mvc;
using Bellavex.Restaurant.API.Helpers.Attributes;
using Bellavex.Restaurant.Business.Services.IncomeExpense;
using Bellavex.Restaurant.Business.Services.IncomeExpense.Params;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.API.Controllers
{
    [ApiController]
    [Route("api/v1/[controller]")]
    public class IncomeExpenseController : ControllerBase
    {
        private readonly IncomeExpenseService _incomeExpenseService;

        public IncomeExpenseController(IncomeExpenseService incomeExpenseService)
        {
            _incomeExpenseService = incomeExpenseService;
        }

        [PolicyAuthorize(PolicyEnum.IncomeExpense, AuthorityClaimEnum.Read)]
        [HttpGet()]
        public async Task<IActionResult> GetAll([FromQuery] IncomeExpenseTransGetFilter filter)
        {
            var response = await _incomeExpenseService.GetAsync(filter);
            return response.Success();
        }

        [PolicyAuthorize(PolicyEnum.IncomeExpense, AuthorityClaimEnum.Read)]
        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(int id)
        {
            var response = await _incomeExpenseService.GetByIdAsync(id);
            return response.Success();
        }

        [PolicyAuthorize(PolicyEnum.IncomeExpense, AuthorityClaimEnum.Read)]
        [HttpGet("sum")]
        public async Task<IActionResult> GetSumAsync([FromQuery] IncomeExpenseTransGetFilter filter)
        {
            var response = await _incomeExpenseService.GetSumAsync(filter);
            return response.Success();
        }

        /// <summary>
        /// The full path is api/v1/IncomeExpense/sum/emplyee, and clients must send that exact
        /// segment to reach this action.
        /// </summary>
        [PolicyAuthorize(PolicyEnum.IncomeExpense, AuthorityClaimEnum.Read)]
        [HttpGet("sum/emplyee")]
        public async Task<IActionResult> GetSumByEmployeeAsync([FromQuery] IncomeExpenseTransGetFilter filter)
        {
            var response = await _incomeExpenseService.GetSumByEmployeeAsync(filter);
            return response.Success();
        }

        [PolicyAuthorize(PolicyEnum.IncomeExpense, AuthorityClaimEnum.Read)]
        [HttpPost]
        public async Task<IActionResult> Create([FromBody] CreateIncomeExpenseTransDto dto)
        {
            var response = await _incomeExpenseService.CreateAsync(dto);
            // Passing HttpStatusCode.Created makes a successful create answer 201, where the other
            // actions call Success with no status argument.
            return response.Success(System.Net.HttpStatusCode.Created);
        }

        /// <summary>
        /// This route checks IncomeExpense, so users need income/expense rights to
        /// reach it.
        /// </summary>
        [PolicyAuthorize(PolicyEnum.IncomeExpense, AuthorityClaimEnum.Read)]
        [HttpDelete()]
        public async Task<IActionResult> Delete([FromQuery] int id)
        {
            // The id comes from the query string, not the route, so a caller sends DELETE
            // api/v1/IncomeExpense?id=5.
            var response = await _incomeExpenseService.DeleteAsync(id);
            return response.Success();
        }

        [PolicyAuthorize(PolicyEnum.IncomeExpense, AuthorityClaimEnum.Read)]
        [HttpPatch()]
        public async Task<IActionResult> DeleteTransaction([FromQuery] int id)
        {
            // A PATCH to the bare route with ?id= reaches DeleteTransaction. This is a separate
            // service method from the DeleteAsync used by the DELETE verb.
            var response = await _incomeExpenseService.DeleteTransaction(id);
            return response.Success();
        }
    }
}
