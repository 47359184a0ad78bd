/*
 * Loads non-deleted languages through a per-call database context, optionally narrowed to one
 * organization's links, and returns them mapped to DTOs in a service result.
 */
using AutoMapper;

using Microsoft.EntityFrameworkCore;

using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.Enums;

using Task = System.Threading.Tasks.Task;


namespace Bellavex.Restaurant.Business.Services;

public class LanguageService
{
    private readonly DbContextFactory _factory;
    private readonly IMapper _mapper;

    public LanguageService(DbContextFactory factory, IMapper mapper)
    {
        _factory = factory;
        _mapper = mapper;
    }
    
    public async Task<ServiceResult<List<LanguageDto>>> GetAllAsync(int organizationId = 0)
    {
        ServiceResult<List<LanguageDto>> result = new ServiceResult<List<LanguageDto>>();
        // Each call creates its own context and disposes it in the finally block, even when the
        // query throws.
        PrisarelContext context = _factory.CreateDbContext();
        try
        {
            
            var query = context.Languages.Where(x => !x.Deleted).AsQueryable();

            // Zero or a negative id skips filtering, so every non-deleted language is returned; a
            // positive id keeps only languages linked to that organization.
            if (organizationId > 0)
            {
                query = query.Include(x => x.LanguageForOrganization)
                    .Where(y => y.LanguageForOrganization.Any(o => o.OrganizationId == organizationId));
            }

           
            var localizeResult = await query.ToListAsync();

            // The fetched list goes through the shared error check before mapping.
            ProcessCheckManager.CheckGetAllError(localizeResult);

            result.Data = _mapper.Map<List<LanguageDto>>(localizeResult);
            return result;
        }
        finally
        {
            if (context != null)
                await context.DisposeAsync();
        }
    }
    }
