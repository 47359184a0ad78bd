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

/// <summary>
/// Every action carries ManageOrganizationFilter and reads the organization from the request
/// header, except Delete, which takes no header parameter.
/// </summary>
[ApiController]
[Route("api/v1/[controller]")]
public class MenuGroupController : ControllerBase
{
    private readonly MenuGroupService _menuGroupService;
    private readonly ResponseBuilder _res;

    public MenuGroupController(MenuGroupService menuGroupService, ResponseBuilder res) {
        _menuGroupService = menuGroupService;
        _res = res;
    }

    /// <summary>
    /// Get all menu groups as a specific organization
    /// </summary>
    /// <param name="prm">Parameters for advanced filtering and GetAll</param>
    /// <param name="organizationId">Organization ID</param>
    [HttpGet]
    [PolicyAuthorize(PolicyEnum.AllOrganization, AuthorityClaimEnum.CanViewMenuGroups)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> GetAll([FromQuery] MenuGroupGetAllParams prm, [FromHeader] int organizationId) {
        // KeyValue switches to the lightweight id and name projection; otherwise the summary list
        // is returned, and there is no detailed listing for menu groups.
        if(prm.KeyValue) {
            var keyValueMenuGroups = await _menuGroupService.GetAllKeyValueAsync(prm, organizationId);
            return Ok(_res.Success(keyValueMenuGroups));            
        }           

        var menuGroups = await _menuGroupService.GetAllSummaryAsync(prm, organizationId);
        return Ok(_res.Success(menuGroups));
    }

    /// <summary>
    /// Get all menu groups in a tree model as a specific organization
    /// </summary>
    /// <param name="prm">Parameters for advanced filtering and GetAll</param>
    /// <param name="organizationId">Organization ID</param>
    [HttpGet("treemodel")]
    [PolicyAuthorize(PolicyEnum.AllOrganization, AuthorityClaimEnum.CanViewMenuGroups)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> GetAllTreeModel([FromQuery] MenuGroupTreeParams prm, [FromHeader] int organizationId) {
        // The tree endpoint follows the same switch as the flat listing: KeyValue yields a tree of
        // key-value nodes, otherwise summary nodes.
        if(prm.KeyValue) {
            var menuGroups = await _menuGroupService.GetAllTreeModelKeyValueAsync(prm, organizationId);
            return Ok(_res.Success(menuGroups));
        }

        var menuGroupsDto = await _menuGroupService.GetAllTreeModelSummaryAsync(prm, organizationId);
        return Ok(_res.Success(menuGroupsDto));
    }


    /// <summary>
    /// Get a specific menu group as a specific organization
    /// </summary>
    /// <param name="id">Menu group ID</param>
    /// <param name="prm">Parameters for advanced filtering and GetAll</param>
    /// <param name="organizationId">Organization ID</param>
    [HttpGet("{id}")]
    [PolicyAuthorize(PolicyEnum.AllOrganization, AuthorityClaimEnum.CanViewMenuGroups)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> Get(int id, [FromQuery] MenuGroupGetParams prm, [FromHeader] int organizationId) {
        var menuGroup = await _menuGroupService.GetAsync(id, organizationId, prm);
        return Ok(_res.Success(menuGroup));
    }
    
    /// <summary>
    /// Add a new menu group as a specific organization
    /// </summary>
    /// <param name="menuGroup">Menu group information</param>
    /// <param name="organizationId">Organization ID</param>
    [HttpPost]
    [PolicyAuthorize(PolicyEnum.OrganizationAdmin, AuthorityClaimEnum.CanAddMenuGroup)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> Add([FromBody] MenuGroupCreateDto menuGroup, [FromHeader] int organizationId) {
        var addedMenuGroup = await _menuGroupService.AddAsync(menuGroup, organizationId);
        return StatusCode(StatusCodes.Status201Created, _res.Success(addedMenuGroup));
    }

    /// <summary>
    /// Update specific columns of a menu group as a specific organization
    /// </summary>
    /// <param name="id">Menu group ID</param>
    /// <param name="prm">Fields that will change after Update</param>
    /// <param name="organizationId">Organization ID</param>
    [HttpPatch("{id}")]
    [PolicyAuthorize(PolicyEnum.OrganizationAdmin, AuthorityClaimEnum.CanEditMenuGroups)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> Patch(int id, [FromBody] MenuGroupPatchParams prm, [FromHeader] int organizationId) {
        // Patch returns an empty success body; clients must re-read the group to see the new
        // values.
        await _menuGroupService.PatchAsync(id, prm, organizationId);
        return Ok(_res.Success());
    }

    /// <summary>
    /// Update an existing menu group as a specific organization
    /// </summary>
    /// <param name="id">Menu group ID</param>
    /// <param name="menuGroup">The menu group information to be updated after the update</param>
    /// <param name="organizationId">Organization ID</param>
    [HttpPut("{id}")]
    [PolicyAuthorize(PolicyEnum.OrganizationAdmin, AuthorityClaimEnum.CanEditMenuGroups)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> Update(int id, [FromBody] MenuGroupUpdateDto menuGroup, [FromHeader] int organizationId) {
        var updatedMenuGroup = await _menuGroupService.UpdateAsync(id, menuGroup, organizationId);
        return Ok(_res.Success(updatedMenuGroup));
    }

    /// <summary>
    /// Updates the display order of menu groups by their children
    /// </summary>
    /// <param name="prm">Fields that will change after Update</param>
    /// <param name="organizationId">Organization ID</param>
    [HttpPatch("order-display")]
    [PolicyAuthorize(PolicyEnum.OrganizationAdmin, AuthorityClaimEnum.CanEditMenuGroups)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> PatchOrderDisplay([FromBody] OrderDisplayPatchDto prm, [FromHeader] int organizationId) {
        // Only success or an exception comes back; the new order is not echoed to the client.
        await _menuGroupService.PatchOrderDisplay(prm, organizationId);
        return Ok(_res.Success());
    }

    /// <summary>
    /// Delete a specific menu group as a specific organization
    /// </summary>
    /// <param name="id">Menu group ID</param>
    /// <param name="organizationId">Organization ID</param>
    [HttpDelete("{id}")]
    [PolicyAuthorize(PolicyEnum.OrganizationAdmin, AuthorityClaimEnum.CanDeleteMenuGroup)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> Delete(int id, [FromHeader] int organizationId) {
        await _menuGroupService.DeleteAsync(id, organizationId);
        return Ok(_res.Success());
    }
}
