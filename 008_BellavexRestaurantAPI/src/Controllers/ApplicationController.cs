/*
 * Exposes HTTP endpoints under api/v1/Application for listing applications, managing application
 * clients with their activation keys and licences, and reading, registering and patching the
 * settings of the waiter, cashier and numerator clients. Each action binds its route, query, body
 * or organizationId header values and awaits exactly one ApplicationService or AppClientService
 * call. Most actions wrap the result with ResponseBuilder.Success inside a 200 or 201 response.
 * All actions except the symapi config GET declare either the Manager or the UpdateSettings policy
 * through PolicyAuthorize.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Bellavex.Restaurant.API.Authorization;
using Bellavex.Restaurant.API.Core;
using Bellavex.Restaurant.API.Helpers.Attributes;
using Bellavex.Restaurant.Business.Services;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.API.Controllers
{
    /// <summary>
    /// ApiController makes body and query binding implicit for complex types and returns 400
    /// automatically when model validation fails, before the action runs.
    /// </summary>
    [ApiController]
    [Route("api/v1/[controller]")]
    public class ApplicationController : ControllerBase
    {
        /// <summary>
        /// The injected services hold all the logic; the controller keeps nothing between requests
        /// beyond these references.
        /// </summary>
        private readonly ApplicationService _applicationService;
        private readonly AppClientService _appClientService;
        /// <summary>
        /// Wraps every payload in the common success envelope, so clients see the same response
        /// shape across actions.
        /// </summary>
        private readonly ResponseBuilder _res;

        public ApplicationController(
            AppClientService appClientService,
            ResponseBuilder res,
            ApplicationService applicationService)
        {
            _applicationService = applicationService;
            _res = res;
            _appClientService = appClientService;
        }

        [HttpGet]
        [PolicyAuthorize(PolicyEnum.Manager)]
        public async Task<IActionResult> GetAll([FromHeader] int organizationId)
        {
            var r = await _applicationService.GetAllAsync(organizationId);
            return Ok(_res.Success(r));
        }

        [HttpGet("client/{clientId}")]
        [PolicyAuthorize(PolicyEnum.Manager)]
        public async Task<IActionResult> Get(int clientId)
        {
            var r = await _appClientService.GetClientAsync(clientId);
            return Ok(_res.Success(r));
        }

        [HttpDelete("client/{clientId}")]
        [PolicyAuthorize(PolicyEnum.UpdateSettings)]
        public async Task<IActionResult> ClearClient(int clientId)
        {
            var r = await _appClientService.ClearClientAsync(clientId);
            return Ok(_res.Success(r));
        }

        [HttpPatch("client/{clientId}")]
        [PolicyAuthorize(PolicyEnum.UpdateSettings)]
        public async Task<IActionResult> PatchClient(int clientId, [FromBody]AppClientPatchDto data, [FromHeader] int organizationId)
        {
            await _appClientService.PatchAppClient(clientId, data, organizationId);
            return Ok(_res.Success());
        }

        [HttpGet("client")]
        [PolicyAuthorize(PolicyEnum.Manager)]
        public async Task<IActionResult> GetAllClient([FromQuery]AppClientGetAllParams prm, [FromHeader] int organizationId)
        {
            var r = await _appClientService.GetAllClientAsync(organizationId, prm);
            return Ok(_res.Success(r));
        }

        [HttpGet("activationkey")]
        [PolicyAuthorize(PolicyEnum.UpdateSettings)]
        public async Task<IActionResult> GetActivationKey([FromHeader] int organizationId)
        {
            var r = await _appClientService.GetActivationKey(organizationId);
            return StatusCode(200, _res.Success(r));
        }

        [HttpDelete("client")]
        [PolicyAuthorize(PolicyEnum.UpdateSettings)]
        public async Task<IActionResult> DeleteLicence([FromBody] AppClientDeleteDto data, [FromHeader] int organizationId)
        {
            await _appClientService.DeleteLicence(organizationId, data);
            return Ok(_res.Success());
        }

        [HttpPost("client")]
        [PolicyAuthorize(PolicyEnum.UpdateSettings)]
        public async Task<IActionResult> AddActivationKey([FromBody] AppClientCreateDto data, [FromHeader]int organizationId)
        {
            var r = await _appClientService.AddAppClients(data, organizationId);
            return StatusCode(201, _res.Success(r));
        }

        [HttpPut("client")]
        [PolicyAuthorize(PolicyEnum.UpdateSettings)]
        public async Task<IActionResult> UpdateLicenceAsync([FromBody] AppClientCreateDto data, [FromHeader] int organizationId)
        {
            var r = await _appClientService.UpdateLicenceAsync(data, organizationId);
            return StatusCode(200, _res.Success(r));
        }

        [SkipLicenceCheck]
        [HttpGet("symapi/config")]
        public async Task<IActionResult> GetPelvetroApiConfig()
        {
            var c = await _appClientService.GetSystemDefinedApiConfigAsync();
            return Ok(_res.Success(c));
        }

        [SkipLicenceCheck]
        [HttpPut("symapi/config")]
        [PolicyAuthorize(PolicyEnum.Manager)]
        public async Task<IActionResult> UpdatePelvetroApiConfig([FromBody] PelvetroApiConfigUpdateDto config)
        {
            var res = await _appClientService.UpdateSystemDefinedApiConfigAsync(config);
            return Ok(_res.Success(res));
        }

        [HttpGet("symwaiter/config/{id}")]
        [PolicyAuthorize(PolicyEnum.UpdateSettings)]
        public async Task<IActionResult> GetPelvetroWaiterConfig(int id)
        {
            var r = await _appClientService.GetWaiterConfigAsync(id);
            return Ok(_res.Success(r));
        }

        [HttpPut("symwaiter/config/{id}")]
        [PolicyAuthorize(PolicyEnum.UpdateSettings)]
        public async Task<IActionResult> UpdatePelvetroWaiterConfig(int id, [FromBody] PelvetroWaiterConfigUpdateDto config)
        {
            var r = await _appClientService.UpdateWaiterConfigAsync(id, config);
            return Ok(_res.Success(r));
        }

        [HttpPost("symwaiter/register")]
        [PolicyAuthorize(PolicyEnum.Manager)]
        public async Task<IActionResult> RegisterPelvetroWaiter([FromBody]AppClientRegistrationDto data, [FromHeader] int organizationId)
        {
            var r = await _appClientService.RegisterWaiterAsync(data, organizationId);
            return Ok(_res.Success(r));
        }

        [HttpPatch("symwaiter/config/{uuid}")]
        [PolicyAuthorize(PolicyEnum.Manager)]
        public async Task<IActionResult> PatchPelvetroWaiterConfig(string uuid, [FromBody] PelvetroWaiterConfigPatchDto config)
        {
            var r = await _appClientService.PatchWaiterConfigAsync(uuid, config);
            return Ok(_res.Success(r));
        }

        [HttpPatch("symwaiter/register/{id}")]
        [PolicyAuthorize(PolicyEnum.Manager)]
        public async Task<IActionResult> PatchRegisterPelvetroWaiterConfig(int id, [FromBody] AppClientRegistrationPatchDto data)
        {
            var r = await _appClientService.PatchWaiterRegistrationAsync(id, data);
            return Ok(_res.Success(r));
        }

        [HttpGet("symwaiter/check/{uuid}")]
        [PolicyAuthorize(PolicyEnum.Manager)]
        public async Task<IActionResult> CheckPelvetroWaiter([FromRoute] string uuid)
        {
            var r = await _appClientService.GetWaiterConfig(uuid);
            return r.Success();
        }

        [HttpPut("symcashier/config/{id}")]
        [PolicyAuthorize(PolicyEnum.UpdateSettings)]
        public async Task<IActionResult> UpdatePelvetroCashierConfig(int id, [FromBody] PelvetroCashierConfigUpdateDto config)
        {
            var r = await _appClientService.UpdateCashierConfigAsync(id, config);
            return Ok(_res.Success(r));
        }

        [HttpGet("symcashier/config/{clientId}")]
        [PolicyAuthorize(PolicyEnum.UpdateSettings)]
        public async Task<IActionResult> GetPelvetroCashierConfig([FromRoute] int clientId)
        {
            var r = await _appClientService.GetCashierConfigAsync(clientId);
            return Ok(_res.Success(r));
        }

        [HttpGet("symcashier/check/{uuid}")]
        [PolicyAuthorize(PolicyEnum.Manager)]
        public async Task<IActionResult> CheckPelvetroCashier([FromRoute] string uuid)
        {
            var r = await _appClientService.GetCashierConfigAsync(uuid);
            return r.Success();
        }

        [HttpPost("symcashier/register")]
        [PolicyAuthorize(PolicyEnum.Manager)]
        public async Task<IActionResult> RegisterPelvetroCashier([FromBody] AppClientRegistrationDto data, [FromHeader] int organizationId)
        {
            var r = await _appClientService.RegisterCashierAsync(data, organizationId);
            return Ok(_res.Success(r));
        }

        [HttpPatch("symcashier/config/{uuid}")]
        [PolicyAuthorize(PolicyEnum.Manager)]
        public async Task<IActionResult> PatchPelvetroCashierConfig(string uuid, [FromBody] PelvetroCashierConfigPatchDto config)
        {
            var r = await _appClientService.PatchCashierConfigAsync(uuid, config);
            return Ok(_res.Success(r));
        }

        [HttpPatch("symcashier/register/{id}")]
        [PolicyAuthorize(PolicyEnum.Manager)]
        public async Task<IActionResult> PatchRegisterPelvetroCashierConfig(int id, [FromBody] AppClientRegistrationPatchDto data)
        {
            var r = await _appClientService.PatchCashierRegistrationAsync(id, data);
            return Ok(_res.Success(r));
        }

        [HttpPut("symnumerator/config/{id}")]
        [PolicyAuthorize(PolicyEnum.UpdateSettings)]
        public async Task<IActionResult> UpdatePelvetroNumeratorConfig(int id, [FromBody] PelvetroNumeratorConfigUpdateDto config)
        {
            var r = await _appClientService.UpdateNumeratorConfigAsync(id, config);
            return Ok(_res.Success(r));
        }

        [HttpGet("symnumerator/config/{clientId}")]
        [PolicyAuthorize(PolicyEnum.UpdateSettings)]
        public async Task<IActionResult> GetPelvetroNumeratorConfig([FromRoute] int clientId)
        {
            var r = await _appClientService.GetPelvetroNumeratorConfigAsync(clientId);
            return Ok(_res.Success(r));
        }

        [HttpGet("symnumerator/check/{uuid}")]
        [PolicyAuthorize(PolicyEnum.Manager)]
        public async Task<IActionResult> CheckPelvetroNumerator([FromRoute] string uuid)
        {
            var r = await _appClientService.GetPelvetroNumeratorConfigAsync(uuid);
            return Ok(_res.Success(r));
        }

        [HttpPost("symnumerator/register")]
        [PolicyAuthorize(PolicyEnum.Manager)]
        public async Task<IActionResult> RegisterPelvetroNumerator([FromBody] AppClientRegistrationDto data, [FromHeader] int organizationId)
        {
            var r = await _appClientService.RegisterNumeratorAsync(data, organizationId);
            return Ok(_res.Success(r));
        }

        [HttpPatch("symnumerator/config/{uuid}")]
        [PolicyAuthorize(PolicyEnum.Manager)]
        public async Task<IActionResult> PatchPelvetroNumeratorConfig(string uuid, [FromBody] PelvetroNumeratorConfigPatchDto config)
        {
            var r = await _appClientService.PatchNumeratorConfigAsync(uuid, config);
            return Ok(_res.Success(r));
        }

        [HttpPatch("symnumerator/register/{id}")]
        [PolicyAuthorize(PolicyEnum.Manager)]
        public async Task<IActionResult> PatchRegisterPelvetroNumeratorConfig(int id, [FromBody] AppClientRegistrationPatchDto data)
        {
            var r = await _appClientService.PatchNumeratorRegistrationAsync(id, data);
            return Ok(_res.Success(r));
        }
    }
}
