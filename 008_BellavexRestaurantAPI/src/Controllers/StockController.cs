/*
 * Exposes stock endpoints under api/v1/Stock for searching and reading receipts and their items,
 * creating, updating and deleting receipts, adding and removing items, and processing a receipt or
 * undoing that, plus product and material lookups by name. Each action hands its inputs to
 * StockService together with the organization id, which is bound from the organizationId request
 * header. It then returns the result through Success(). The controller keeps no state of its own,
 * so any sequencing between steps such as create, add items and process is left to the service.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Bellavex.Restaurant.API.Helpers.Attributes;
using Bellavex.Restaurant.API.Helpers.Authorization;
using Bellavex.Restaurant.Business.Services.Stock;
using Bellavex.Restaurant.Entity.Common;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.API.Controllers;
[ApiController]
[Route("api/v1/[controller]")]
public class StockController : ControllerBase
{
    private readonly StockService _stockService;

    public StockController(StockService stockService)
    {
        _stockService = stockService;
    }

    #region StockReceipt

    /// <summary>
    /// Every action in this region passes PolicyEnum.Stock with AuthorityClaimEnum.None, so they
    /// are all gated alike, and giving one endpoint a distinct claim means changing its own
    /// attribute. The literal search segment outranks the {id} parameter in receipt/{id}, so GET
    /// receipt/search reaches this action and not the by-id lookup.
    /// </summary>
    [HttpGet("receipt/search")]
    [PolicyAuthorize(PolicyEnum.Stock, AuthorityClaimEnum.None)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> GetStockReceiptsAsync([FromQuery] GetStockReceiptsFilter filter,[FromHeader] int organizationId)
    {
        var x = await _stockService.GetStockReceiptsAsync(filter,organizationId);
        return x.Success();
    }
    
    /// <summary>
    /// The id is bound as a Guid with no route constraint. Under ApiController, a value that does
    /// not parse, such as receipt/abc, fails model binding and gets an automatic 400 before the
    /// service is called.
    /// </summary>
    [HttpGet("receipt/{id}")]
    [PolicyAuthorize(PolicyEnum.Stock, AuthorityClaimEnum.None)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> GetStockReceiptByIdAsync(Guid id,[FromHeader] int organizationId)
    {
        var x = await _stockService.GetStockReceiptByIdAsync(id,organizationId);
        return x.Success();
    }
    
    [HttpGet("receipt/{id}/items")]
    [PolicyAuthorize(PolicyEnum.Stock, AuthorityClaimEnum.None)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> GetStockReceiptItemsAsync(Guid id,[FromHeader] int organizationId)
    {
        var x = await _stockService.GetStockReceiptItemsAsync(id,organizationId);
        return x.Success();
    }
    
    /// <summary>
    /// Shares the receipt/{id}/items route with the GET above and differs only by verb. It targets
    /// all items of one receipt, whereas DeleteReceiptItem below removes a single item by the
    /// item's own id.
    /// </summary>
    [HttpDelete("receipt/{id}/items")]
    [PolicyAuthorize(PolicyEnum.Stock, AuthorityClaimEnum.None)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> ClearStockReceiptItemsAsync(Guid id,[FromHeader] int organizationId)
    {
        var x = await _stockService.ClearStockReceiptItemsAsync(id,organizationId);
        return x.Success();
    }
    
    
    [HttpGet("receipt/item/{id}")]
    [PolicyAuthorize(PolicyEnum.Stock, AuthorityClaimEnum.None)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> GetStockReceiptItemByIdAsync(Guid id,[FromHeader] int organizationId)
    {
        var x = await _stockService.GetStockReceiptItemByIdAsync(id,organizationId);
        return x.Success();
    }


    [HttpDelete("receipt/item/{id}")]
    [PolicyAuthorize(PolicyEnum.Stock, AuthorityClaimEnum.None)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> DeleteReceiptItem(Guid id,[FromHeader] int organizationId)
    {
        var x = await _stockService.DeleteReceiptItem(id,organizationId);
        return x.Success();
    }

    
    

    [HttpPost("receipt")]
    [PolicyAuthorize(PolicyEnum.Stock, AuthorityClaimEnum.None)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> CreateReceiptAsync([FromBody] StockReceiptCreateDto dto,[FromHeader] int organizationId)
    {
        var x = await _stockService.CreateReceiptAsync(dto,organizationId);
        return x.Success();
    }

    /// <summary>
    /// Unlike the other single-receipt routes, this one takes no id from the route or query; only
    /// the body DTO and the organization id reach the service.
    /// </summary>
    [HttpPut("receipt")]
    [PolicyAuthorize(PolicyEnum.Stock, AuthorityClaimEnum.None)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> UpdateReceiptAsync([FromBody] StockReceiptUpdateDto dto,[FromHeader] int organizationId)
    {
        var x = await _stockService.UpdateReceiptAsync(dto,organizationId);
        return x.Success();
    }
    
    [HttpDelete("receipt/{id}")]
    [PolicyAuthorize(PolicyEnum.Stock, AuthorityClaimEnum.None)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> DeleteReceipt(Guid id,[FromHeader] int organizationId)
    {
        var x = await _stockService.DeleteReceipt(id,organizationId);
        return x.Success();
    }
    
    
    /// <summary>
    /// The receipt id comes from the query string, e.g. receipt/add?id=..., not from the route. The
    /// service receives the arguments as id, organizationId, dto, which is a different order from
    /// this method's parameters.
    /// </summary>
    [HttpPost("receipt/add")]
    [PolicyAuthorize(PolicyEnum.Stock, AuthorityClaimEnum.None)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> AddReceiptItem([FromQuery]Guid id,[FromBody] StockReceiptItemAddDto dto,[FromHeader] int organizationId)
    {
        var x = await _stockService.AddReceiptItem(id,organizationId,dto);
        return x.Success();
    }
    
    /// <summary>
    /// Process and its undo both take the receipt id from the query and share nothing in this
    /// controller, so any pairing between the two calls is kept by StockService.
    /// </summary>
    [HttpPost("receipt/process")]
    [PolicyAuthorize(PolicyEnum.Stock, AuthorityClaimEnum.None)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> ProcessStockReceipt([FromQuery]Guid id,[FromHeader] int organizationId)
    {
        var x = await _stockService.ProcessStockReceiptAsync(id,organizationId);
        return x.Success();
    }
    
    [HttpPost("receipt/process/undo")]
    [PolicyAuthorize(PolicyEnum.Stock, AuthorityClaimEnum.None)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> UndoProcessStockReceipt([FromQuery]Guid id,[FromHeader] int organizationId)
    {
        var x = await _stockService.UndoProcessStockReceiptAsync(id,organizationId);
        return x.Success();
    }


    [HttpGet("product/by-name")]
    [PolicyAuthorize(PolicyEnum.Stock, AuthorityClaimEnum.None)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> SearchProductByName([FromQuery] string name,[FromHeader] int organizationId)
    {
        var x = await _stockService.SearchProductByName(name,organizationId);
        return x.Success();
    }

    
    [HttpGet("material/by-name")]
    [PolicyAuthorize(PolicyEnum.Stock, AuthorityClaimEnum.None)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> SearchMaterialByNameAsync([FromQuery] string name,[FromHeader] int organizationId)
    {
        var x = await _stockService.SearchMaterialByNameAsync(name,organizationId);
        return x.Success();
    }
    
    #endregion


}
