/*
 * Exposes company endpoints under api/v1/Company for listing with query filters, reading one
 * company by id, and adding, updating and deleting. Each action delegates to CompanyService and
 * returns the result wrapped by ResponseBuilder.Success. Reads need ReadAuthority with the Company
 * claim, while writes need ReadUpdateAuthority, and update also names the CompanyManagement claim.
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
    [Route("api/v1/[controller]")]
    public class CompanyController : ControllerBase
    {
        private readonly CompanyService _companyService;
        private readonly ResponseBuilder _res;
        public CompanyController(CompanyService companyService, ResponseBuilder res)
        {
            _companyService = companyService;
            _res = res;
        }

        [HttpGet]
        [PolicyAuthorize(PolicyEnum.ReadAuthority, AuthorityClaimEnum.Company)]
        public async Task<IActionResult> GetAll([FromQuery] CompanyGetAllParams prm)
        {
            // The params object is bound from the query string, so filters arrive as URL
            // parameters on a GET.
            return Ok(_res.Success(await _companyService.GetAllSummaryAsync(prm)));
        }

        [HttpGet("{id}")]
        [PolicyAuthorize(PolicyEnum.ReadAuthority, AuthorityClaimEnum.Company)]
        public async Task<IActionResult> Get(int id)
        {
            return Ok(_res.Success(await _companyService.GetAsync(id)));
        }

        [PolicyAuthorize(PolicyEnum.ReadUpdateAuthority, AuthorityClaimEnum.CompanyManagement)]
        [HttpPut("{id}")]
        public async Task<IActionResult> Update(int id, [FromBody] CompanyUpdateDto company)
        {
            var res = await _companyService.UpdateAsync(id, company);
            return Ok(_res.Success(res));
        }

        [PolicyAuthorize(PolicyEnum.ReadUpdateAuthority)]
        [HttpPost]
        public async Task<IActionResult> Add([FromBody] CompanyCreateDto company)
        {
            // The literal true is passed as the service's second argument, and its meaning is
            // defined by AddAsync.
            var res = await _companyService.AddAsync(company, true);
            return Ok(_res.Success(res));
        }

        [PolicyAuthorize(PolicyEnum.ReadUpdateAuthority)]
        [HttpDelete("{id}")]
        public async Task<IActionResult> Delete(int id)
        {
            var res = await _companyService.DeleteAsync(id);
            // The service result is awaited but not returned, so a successful delete answers with
            // an empty success envelope.
            return Ok(_res.Success());
        }
    }
}
