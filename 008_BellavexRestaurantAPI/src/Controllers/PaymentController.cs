/*
 * Routes payment work under /api/v1/Payment to three services. PaymentService handles an order's
 * payments, the payment type list, adding and cancelling; PaymentMethodService handles the method
 * sub-routes; and PaymentToolService handles the tool sub-routes. Each action awaits one service
 * call and answers through ResponseBuilder.Success with status 200, except Add, which answers 201.
 * Every action needs the PaymentType policy. Only listing an order's payments and adding payments
 * also require a specific authority claim; the rest pass AuthorityClaimEnum.None.
 */
using Microsoft.AspNetCore.Mvc;
using Bellavex.Restaurant.API.Core;
using Bellavex.Restaurant.API.Helpers.Attributes;
using Bellavex.Restaurant.Business.Services;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.API.Controllers
{
    [ApiController]
    [Route("/api/v1/[controller]")]
    public class PaymentController : ControllerBase
    {
        public PaymentService _paymentService { get; set; }
        public PaymentMethodService _paymentMethodService { get; set; }
        public PaymentToolService _paymentToolService { get; set; }
        public ResponseBuilder _res { get; set; }

        public PaymentController(PaymentService paymentService, ResponseBuilder res, PaymentMethodService paymentMethodService, PaymentToolService paymentToolService)
        {
            _paymentService = paymentService;
            _res = res;
            _paymentMethodService = paymentMethodService;
            _paymentToolService = paymentToolService;
        }

        [PolicyAuthorize(PolicyEnum.PaymentType, AuthorityClaimEnum.PaymentTypeGetAll)]
        [HttpGet("order/{id}")]
        public async Task<IActionResult> GetAll(int id, [FromQuery] PaymentGetAllParams prm)
        {
            var res = await _paymentService.GetAllAsync(id, prm);
            return Ok(_res.Success(res));
        }


        [PolicyAuthorize(PolicyEnum.PaymentType, AuthorityClaimEnum.None)]
        [HttpGet("type")]
        public async Task<IActionResult> GetAllPaymentType()
        {
            // Takes no filters, so the contents of the list come entirely from the service.
            var res = await _paymentService.GetAllPaymentTypeAsync();
            return Ok(_res.Success(res));
        }


        [PolicyAuthorize(PolicyEnum.PaymentType, AuthorityClaimEnum.PaymentTypeAdd)]
        [HttpPost]
        public async Task<IActionResult> Add([FromBody] PaymentListCreateDto data)
        {
            // Whatever AddAsync returns is discarded, and the client receives only status 201 with
            // an empty success body.
            var res = await _paymentService.AddAsync(data);
            return StatusCode(201, _res.Success());
        }

        [PolicyAuthorize(PolicyEnum.PaymentType, AuthorityClaimEnum.None)]
        [HttpPatch("cancel/{id}")]
        public async Task<IActionResult> CancelPayment(int id)
        {
            // The cancel result is not sent back, so callers learn only that the call completed
            // without throwing.
            var res = await _paymentService.CancelPaymentAsync(id);
            return Ok(_res.Success());
        }

        [PolicyAuthorize(PolicyEnum.PaymentType, AuthorityClaimEnum.None)]
        [HttpGet("method")]
        public async Task<IActionResult> GetAllPaymentMethod([FromQuery] PaymentMethodGetAllParams prm)
        {
            // KeyValue selects the key-value listing; otherwise the summary listing is used, so a
            // default query returns the summary.
            if (prm.KeyValue)
            {
                var x = await _paymentMethodService.GetAllKeyValueAsync(prm);
                return Ok(_res.Success(x));
            }
            else
            {
                var x = await _paymentMethodService.GetAllSummaryAsync(prm);
                return Ok(_res.Success(x));
            }
        }

        [PolicyAuthorize(PolicyEnum.PaymentType, AuthorityClaimEnum.None)]
        [HttpGet("method/{id}")]
        public async Task<IActionResult> GetPaymentMethod(int id)
        {
            var res = await _paymentMethodService.GetAsync(id);
            return Ok(_res.Success(res));
        }

        [PolicyAuthorize(PolicyEnum.PaymentType, AuthorityClaimEnum.None)]
        [HttpPost("method")]
        public async Task<IActionResult> AddPaymentMethod([FromBody] PaymentMethodCreateDto data)
        {
            // Unlike Add for payments, this returns status 200 and includes the service result in
            // the body.
            var res = await _paymentMethodService.AddAsync(data);
            return Ok(_res.Success(res));
        }
        /// <summary>
        /// Shares the AddPaymentMethod name with the POST action above, but it is a separate
        /// overload bound to PUT method/{id} that calls UpdateAsync. The HTTP verb and route, not
        /// the name, decide which one runs.
        /// </summary>
        [PolicyAuthorize(PolicyEnum.PaymentType, AuthorityClaimEnum.None)]
        [HttpPut("method/{id}")]
        public async Task<IActionResult> AddPaymentMethod(int id, [FromBody] PaymentMethodUpdateDto data)
        {
            var res = await _paymentMethodService.UpdateAsync(id, data);
            return Ok(_res.Success(res));
        }
        [PolicyAuthorize(PolicyEnum.PaymentType, AuthorityClaimEnum.None)]
        [HttpDelete("method/{id}")]
        public async Task<IActionResult> DeletePaymentMethod(int id)
        {
            // Delete and patch for methods return only an empty success body, and the service
            // results are ignored.
            var res = await _paymentMethodService.DeleteAsync(id);
            return Ok(_res.Success());
        }

        [PolicyAuthorize(PolicyEnum.PaymentType, AuthorityClaimEnum.None)]
        [HttpPatch("method/{id}")]
        public async Task<IActionResult> PatchPaymentMethod(int id, [FromBody] PatchPaymentMethodDto data)
        {
            var res = await _paymentMethodService.PatchAsync(id, data);
            return Ok(_res.Success());
        }

        [PolicyAuthorize(PolicyEnum.PaymentType, AuthorityClaimEnum.None)]
        [HttpGet("tool")]
        public async Task<IActionResult> GetAllPaymentTool([FromQuery] PaymentToolGetAllParams prm)
        {
            // Tool listing has no key-value branch, unlike method listing, and all query filtering
            // is left to the service.
            var res = await _paymentToolService.GetAllAsync(prm);
            return Ok(_res.Success(res));
        }

        [PolicyAuthorize(PolicyEnum.PaymentType, AuthorityClaimEnum.None)]
        [HttpGet("tool/{id}")]
        public async Task<IActionResult> GetPaymentTool(int id)
        {
            var res = await _paymentToolService.GetAsync(id);
            return Ok(_res.Success(res));
        }

        [PolicyAuthorize(PolicyEnum.PaymentType, AuthorityClaimEnum.None)]
        [HttpPost("tool")]
        public async Task<IActionResult> AddPaymentTool([FromBody] PaymentToolCreateDto data)
        {
            var res = await _paymentToolService.AddAsync(data);
            return Ok(_res.Success(res));
        }
        /// <summary>
        /// Follows the same overload pattern as the method routes: this AddPaymentTool handles PUT
        /// tool/{id} and updates a tool rather than adding one.
        /// </summary>
        [PolicyAuthorize(PolicyEnum.PaymentType, AuthorityClaimEnum.None)]
        [HttpPut("tool/{id}")]
        public async Task<IActionResult> AddPaymentTool(int id, [FromBody] PaymentToolUpdateDto data)
        {
            var res = await _paymentToolService.UpdateAsync(id, data);
            return Ok(_res.Success(res));
        }
        [PolicyAuthorize(PolicyEnum.PaymentType, AuthorityClaimEnum.None)]
        [HttpDelete("tool/{id}")]
        public async Task<IActionResult> DeletePaymentTool(int id)
        {
            var res = await _paymentToolService.DeleteAsync(id);
            return Ok(_res.Success());
        }

        [PolicyAuthorize(PolicyEnum.PaymentType, AuthorityClaimEnum.None)]
        [HttpPatch("tool/{id}")]
        public async Task<IActionResult> PatchPaymentTool(int id, [FromBody] PatchPaymentToolDto data)
        {
            // As with the other patch and delete actions, the service result is dropped and an
            // empty success body is returned.
            var res = await _paymentToolService.PatchAsync(id, data);
            return Ok(_res.Success());
        }

    }
}
