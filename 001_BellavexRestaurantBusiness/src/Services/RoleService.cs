/*
 * Creates roles, adds claims through ASP.NET Core Identity's RoleManager, and lists roles as DTOs.
 * Listing reads from a context made by the factory. When the app is not the central API, the list
 * holds only branch roles. RoleQuery then applies the group filter and the summary projection in
 * that order, and the result is checked before it is mapped.
 */
using AutoMapper;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Config;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Business.Services.Query;
using System.Security.Claims;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Services;

public class RoleService
{
    private readonly RoleManager<Role> _roleManager;
    private readonly DbContextFactory _factory;
    private readonly AppConfig _config;
    private readonly RoleQuery _querySchema;
    private readonly IMapper _mapper;

    public RoleService(RoleManager<Role> roleManager, RoleQuery querySchema, DbContextFactory factory, AppConfig config, IMapper mapper)
    {
        _factory = factory;
        _roleManager = roleManager;
        _config = config;
        _querySchema = querySchema;
        _mapper = mapper;
    }
    
    public async Task<bool> CreateRoleAsync(Role role)
    {
        var result = await _roleManager.CreateAsync(role);
        // The IdentityResult errors are dropped, so callers see only false on failure.
        return result.Succeeded;
    }
    
    public async Task AddRoleClaimsAsync(Role role, string claimName)
    {
        // The claim type is the fixed authorization-decision URI and claimName becomes its value.
        // Each call adds one claim.
        var claim = new Claim( "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/authorizationdecision", claimName);
        await _roleManager.AddClaimAsync(role, claim);
    }

    public async Task<ServiceResult<List<RoleDto>>> GetAllAsync(RoleParams prm)
    {
        // The context is disposed when the method returns, so the query must run inside this
        // method, as ToListAsync does.
        using var context = _factory.CreateDbContext();
        var result = new ServiceResult<List<RoleDto>>();

        var query = context.Roles.AsQueryable();

        if (!_config.CentralApi)
            query = query.Where(x => x.BranchRole == true);
        
        // Filtering comes before the summary projection, so the filter still sees the full role
        // entities.
        query = _querySchema.RoleGroupFilter(query, prm);
        
        query = _querySchema.SelectSummary(query);

        var queryResult = await query.ToListAsync();
        
        // The empty-result check uses the UserRoleNotFound error type before any mapping takes
        // place.
        ProcessCheckManager.CheckGetAllError(queryResult, ErrorTypeEnum.UserRoleNotFound);
      
        result.Data =  _mapper.Map<List<RoleDto>>(queryResult);


        return result;
    }
}
