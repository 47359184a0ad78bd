/*
 * Exposes HTTP endpoints under api/v1/Product for listing, reading, creating, patching, replacing
 * and deleting products. It also offers a cashier-app listing and a bulk display-order update.
 * Each action forwards its route, query, body and header inputs to ProductService and wraps the
 * result with ResponseBuilder; the only logic in the controller is choosing which service method
 * to call. Reads use the RestaurantManagement policy and writes use OrganizationManagement, each
 * with its own product claim. Every action except PatchOrderDisplay also carries
 * ManageOrganizationFilter.
 */
using Microsoft.AspNetCore.Mvc;
using Bellavex.Restaurant.API.Core;
using Bellavex.Restaurant.API.Helpers.Attributes;
using Bellavex.Restaurant.API.Helpers.Authorization;
using Bellavex.Restaurant.Business.Common.Dto.Predicate;
using Bellavex.Restaurant.Business.Services;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Entity.Enums;


namespace Bellavex.Restaurant.API.Controllers;

[ApiController]
[Route("api/v1/[controller]")]
public class ProductController : ControllerBase
{
    private readonly ProductService _productService;
    private readonly ResponseBuilder _res;

	public ProductController(ProductService productService, ResponseBuilder res)
	{
        _productService = productService;
        _res = res;
    }
    [HttpGet]
    [PolicyAuthorize(PolicyEnum.RestaurantManagement, AuthorityClaimEnum.PrdGetProduct)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> GetAll([FromQuery] ProductGetAllParams prm, [FromHeader] int organizationId)
    {
        // The flags are tested in a fixed order, ProductWithMenu, then KeyValue, then Purchase, so
        // the first true one wins. For example, a query with both KeyValue and Purchase set to
        // true returns ProductKeyValueDto items and Purchase is ignored. With all three false, the
        // ProductDto summary is returned.
        if (prm.ProductWithMenu)
        {
            var resProductWithMenu = await _productService.GetAllProductWithMenuAsync(prm, organizationId);
            return Ok(_res.Success<ProductWithMenuDto>(resProductWithMenu));
        }
        else if (prm.KeyValue)
        {
            var resKeyValue = await _productService.GetAllKeyValueAsync(prm, organizationId);
            return Ok(_res.Success<ProductKeyValueDto>(resKeyValue));
        }

        else if (prm.Purchase)
        {
            var resPurchase = await _productService.GetAllPurchaseAsync(prm, organizationId);
            return Ok(_res.Success<ProductPurchaseDto>(resPurchase));
        }
        else
        {
            var res = await _productService.GetAllSummaryAsync(prm, organizationId);
            return Ok(_res.Success<ProductDto>(res));
        }
    }

    /// <summary>
    /// ASP.NET Core routing gives the literal cashierapp segment precedence over the {id} template,
    /// so Get does not capture this path.
    /// </summary>
    [HttpGet("cashierapp")]
    [PolicyAuthorize(PolicyEnum.RestaurantManagement, AuthorityClaimEnum.PrdGetProduct)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> GetAllForCashier([FromQuery] ProductGetAllCashierParams prm, [FromHeader] int organizationId)
    {
        var res = await _productService.GetAllForCashierAppAsync(prm, organizationId);
        return Ok(_res.Success<ProductCaseDto>(res));
    }


    [HttpGet("{id}")]
    [PolicyAuthorize(PolicyEnum.RestaurantManagement, AuthorityClaimEnum.PrdGetProduct)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> Get(int id, [FromQuery] ProductGetParams prm, [FromHeader] int organizationId)
    {
        // Unlike the other calls, the query parameters go last, after organizationId.
        var result = await _productService.GetAsync(id, organizationId, prm);
        return Ok(_res.Success<ProductDetailDto>(result));
    }
    [HttpPatch("{id}")]
    [PolicyAuthorize(PolicyEnum.OrganizationManagement, AuthorityClaimEnum.PrdUpdateProduct)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> Patch(int id, [FromBody] ProductPatchParams prm, [FromHeader] int organizationId)
    {
        var updateResult = await _productService.PatchAsync(id, prm, organizationId);

        return Ok(_res.Success());
    }


    /// <summary>
    /// The literal order-display segment takes precedence over the PATCH {id} route. Only the body
    /// drives this update, and no organization header is bound.
    /// </summary>
    [HttpPatch("order-display")]
    [PolicyAuthorize(PolicyEnum.OrganizationManagement, AuthorityClaimEnum.PrdUpdateProduct)]
    public async Task<IActionResult> PatchOrderDisplay( [FromBody] OrderDisplayPatchDto prm)
    {
        await _productService.PatchOrderDisplay(prm);

        return Ok(_res.Success());
    }


    [HttpPost]
    [PolicyAuthorize(PolicyEnum.OrganizationManagement, AuthorityClaimEnum.PrdAddProduct)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> Add([FromBody] ProductCreateDto product, [FromHeader] int OrganizationId)
    {
        // The header parameter is spelled OrganizationId here. Header lookup in ASP.NET Core is
        // case-insensitive, so it binds the same header as the other actions.
        var createResult = await _productService.AddAsync(product, OrganizationId);
        return StatusCode(201, _res.Success<ProductDetailDto>(createResult));
    }
    [HttpPut("{id}")]
    [PolicyAuthorize(PolicyEnum.OrganizationManagement, AuthorityClaimEnum.PrdUpdateProduct)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> Update(int id, [FromBody]ProductUpdateDto product, [FromHeader] int organizationId)
    {
        var updateResult = await _productService.UpdateAsync(id,product,organizationId);
        return Ok(_res.Success<ProductDetailDto>(updateResult));
    }
    [HttpDelete("{id}")]
    [PolicyAuthorize(PolicyEnum.OrganizationManagement, AuthorityClaimEnum.PrdDeleteProduct)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> Delete(int id)
    {
        // Only the id reaches DeleteAsync, because this action binds no organizationId.
        var deleteResult = await _productService.DeleteAsync(id);

        return Ok(_res.Success());
    }
}
