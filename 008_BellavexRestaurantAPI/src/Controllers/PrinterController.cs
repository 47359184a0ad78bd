/*
 * Exposes HTTP endpoints under api/v1/Printer that read, create, patch, replace and delete
 * printers, each scoped by an organizationId taken from the request header. Each action passes its
 * inputs to PrinterService and wraps the service result with ResponseBuilder before returning it.
 * Read actions are gated by the PrintReceipt policy, while write actions use
 * OrganizationManagement with a claim per operation. Only Add also carries
 * ManageOrganizationFilter.
 */
using Microsoft.AspNetCore.Mvc;
using Bellavex.Restaurant.API.Core;
using Bellavex.Restaurant.API.Helpers.Attributes;
using Bellavex.Restaurant.API.Helpers.Authorization;
using Bellavex.Restaurant.Business.Services;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Entity.Enums;


namespace Bellavex.Restaurant.API.Controllers;

[ApiController]
[Route("api/v1/[controller]")]
public class PrinterController : ControllerBase
{
    private readonly PrinterService _printerService;
    private readonly ResponseBuilder _res;

	public PrinterController(PrinterService printerService, ResponseBuilder res)
	{
        _printerService = printerService;
        _res = res;
    }
    [HttpGet]
    [PolicyAuthorize(PolicyEnum.PrintReceipt, AuthorityClaimEnum.OrgGetPrinter)]
    public async Task<IActionResult> GetAll([FromQuery] PrinterGetAllParams prm, [FromHeader] int organizationId)
    {
        // The KeyValue flag on the query parameters picks the response shape: true returns
        // PrinterKeyValueDto items and false returns the PrinterDto summary. Both branches pass
        // the same prm and organizationId to the service.
        if (prm.KeyValue)
        {
            var res = await _printerService.GetAllKeyValueAsync(prm, organizationId);
            return Ok(_res.Success<PrinterKeyValueDto>(res));
        }
        else
        {
            var res = await _printerService.GetAllSummaryAsync(prm, organizationId);
            return Ok(_res.Success<PrinterDto>(res));
        }
    }

    [HttpGet("{id}")]
    [PolicyAuthorize(PolicyEnum.PrintReceipt, AuthorityClaimEnum.OrgGetPrinter)]
    public async Task<IActionResult> Get(int id, [FromHeader] int organizationId)
    {
        var result = await _printerService.GetAsync(id, organizationId);
        return Ok(_res.Success<PrinterDto>(result));
    }

    [HttpPost]
    [PolicyAuthorize(PolicyEnum.OrganizationManagement, AuthorityClaimEnum.OrgAddPrinter)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> Add([FromBody] PrinterCreateDto printer, [FromHeader] int organizationId)
    {
        var createResult = await _printerService.AddAsync(printer, organizationId);
        // Creation answers with status 201 rather than 200 and carries the created printer as a
        // PrinterDto.
        return StatusCode(201, _res.Success<PrinterDto>(createResult));
    }
    [HttpPatch("{id}")]
    [PolicyAuthorize(PolicyEnum.OrganizationManagement, AuthorityClaimEnum.OrgUpdatePrinter)]
    public async Task<IActionResult> Patch(int id, [FromBody] PrinterPatchParams prm, [FromHeader] int organizationId)
    {
        var updateResult = await _printerService.PatchAsync(id, prm, organizationId);
        // The patch outcome is not sent back; the body is a bare success envelope, whereas Update
        // returns the resulting PrinterDto.
        return Ok(_res.Success());
    }
    [HttpPut("{id}")]
    [PolicyAuthorize(PolicyEnum.OrganizationManagement, AuthorityClaimEnum.OrgUpdatePrinter)]
    public async Task<IActionResult> Update(int id, [FromBody] PrinterUpdateDto printer, [FromHeader] int organizationId)
    {
        var updateResult = await _printerService.UpdateAsync(id, printer, organizationId);
        return Ok(_res.Success<PrinterDto>(updateResult));
    }
    /// <summary>
    /// Deletion requires the BellavexAuthority claim rather than a printer-specific claim, and like
    /// Patch it returns only a success envelope.
    /// </summary>
    [HttpDelete("{id}")]
    [PolicyAuthorize(PolicyEnum.OrganizationManagement, AuthorityClaimEnum.BellavexAuthority)]
    public async Task<IActionResult> Delete(int id, [FromHeader] int organizationId)
    {
        var deleteResult = await _printerService.DeleteAsync(id, organizationId);
        return Ok(_res.Success());
    }
}
