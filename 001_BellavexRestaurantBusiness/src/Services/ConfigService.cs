/*
 * Stores and reads key/value configuration records, either for a whole application or for users,
 * organizations or companies, and also returns lookup items. Every method creates its own database
 * context from the factory and disposes it when it returns. Results go through ProcessCheckManager
 * checks and are mapped to DTOs with AutoMapper. Application-wide records carry
 * ApplicationSpesific set to true and are queried directly; scoped records are reached through the
 * ApplicationConfigUsers, ApplicationConfigOrganizations and ApplicationConfigCompanies link sets.
 * Every config read filters out rows whose Deleted flag is true, so soft-deleted records vanish
 * from lookups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Core;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Validation;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Services;

/// <summary>
/// The injected factory, validator and mapper are the class's only state, so calls share no context
/// or tracked entities with each other.
/// </summary>
public class ConfigService(DbContextFactory factory, ValidatorManager validator, IMapper mapper)
{
    private readonly DbContextFactory _factory = factory;
    private readonly ValidatorManager _validator = validator;
    private readonly IMapper _mapper = mapper;

    /// <summary>
    /// Only rows flagged ApplicationSpesific for this appId are returned, so user, organization and
    /// company configs of the same application never appear here.
    /// </summary>
    public async Task<ServiceResult<List<ApplicationConfigDto>>> GetAllApplicationConfigAsync(int appId)
    {
       
        using var context = _factory.CreateDbContext();
        var applicationConfigs = await context.ApplicationConfigs
                                              .Where(x => x.ApplicationSpesific == true && x.ApplicationId == appId && x.Deleted == false)
                                              .ToListAsync();


        var result = new ServiceResult<List<ApplicationConfigDto>>
        {
            Data = _mapper.Map<List<ApplicationConfigDto>>(applicationConfigs)
        };

        // The check runs on the mapped DTO list rather than on the entities, and
        // ApplicationConfigNotFound is the error type passed for the empty case.
        ProcessCheckManager.CheckGetAllError(result.Data, ErrorTypeEnum.ApplicationConfigNotFound);

        return result;
    }

    public async Task<ServiceResult<ApplicationConfigDto>> GetApplicationConfigAsync(int appId, string key)
    {
        // Only appId is checked before the query; key is passed through as given and matched
        // exactly.
        ProcessCheckManager.CheckIdError(appId);

       

        using var context = _factory.CreateDbContext();
        // FirstOrDefaultAsync yields null when no live application-wide row has this key, and that
        // null reaches CheckGetError before any mapping.
        var applicationConfig =
            await context.ApplicationConfigs.FirstOrDefaultAsync(x => x.ApplicationId == appId && x.ApplicationSpesific == true && x.Key == key && x.Deleted == false);

        ProcessCheckManager.CheckGetError(applicationConfig);


        return new ServiceResult<ApplicationConfigDto>
        {
            Data = _mapper.Map<ApplicationConfigDto>(applicationConfig)
        };
    }


    /// <summary>
    /// Validation runs on the caller's object, but only selected fields are copied into a fresh
    /// entity, so any Id, Shared flag or Users, Organizations or Companies links on the input are
    /// not saved.
    /// </summary>
    public async Task<ServiceResult<ApplicationConfigDto>> AddConfigAsync(ApplicationConfig data)
    {
        using var context = _factory.CreateDbContext();
        var result = new ServiceResult<ApplicationConfigDto>();

        ProcessCheckManager.CheckValidation(_validator.Validate<ApplicationConfigValidator>(data));


        // ApplicationSpesific is forced to true and Deleted to false regardless of the input,
        // which is what makes the record visible to the application-level getters.
        var applicationConfig = new ApplicationConfig
        {
            Key = data.Key,
            Value = data.Value,
            ApplicationSpesific = true,
            Indelible = data.Indelible,
            CreateDate = DateTime.Now.ToLocalTime(),
            UpdateDate = DateTime.Now.ToLocalTime(),
            ApplicationId = data.ApplicationId,
            Deleted = false
        };

        // The DTO is mapped from this in-memory entity after the save, not from a fresh read of
        // the database.
        ProcessCheckManager.CheckSaveError(await context.AddAsyncExt(applicationConfig));


        result.Data = _mapper.Map<ApplicationConfigDto>(applicationConfig);

        return result;
    }

    /// <summary>
    /// Creates a config that is not application-wide and links it to the users listed in
    /// data.Users.
    /// </summary>
    public async Task<ServiceResult<ApplicationConfigDto>> AddUserConfigAsync(ApplicationConfig data)
    {
        using var context = _factory.CreateDbContext();

        var result = new ServiceResult<ApplicationConfigDto>();

        ProcessCheckManager.CheckValidation(_validator.Validate<ApplicationConfigValidator>(data));


        var applicationConfig = new ApplicationConfig
        {
            Key = data.Key,
            Value = data.Value,
            ApplicationSpesific = false,
            Indelible = data.Indelible,
            CreateDate = DateTime.Now.ToLocalTime(),
            UpdateDate = DateTime.Now.ToLocalTime(),
            ApplicationId = data.ApplicationId,
            Deleted = false
        };


        // Each incoming link row is pointed at the new entity so that saving the config also saves
        // its links; the caller's collection object itself is attached, not a copy.
        foreach (var item in data.Users)
            item.ApplicationConfig = applicationConfig;


        applicationConfig.Users = data.Users;

        // Shared follows the number of links: no users reports DataValidationFailed, one user
        // gives Shared false, and three users give Shared true. The linking above has already
        // happened before this count is taken.
        if (data.Users.Count() <= 0)
            ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.DataValidationFailed);
        else if (data.Users.Count() == 1)
            applicationConfig.Shared = false;
        else
            applicationConfig.Shared = true;

        ProcessCheckManager.CheckSaveError(await context.AddAsyncExt(applicationConfig));


        result.Data = _mapper.Map<ApplicationConfigDto>(applicationConfig);

        return result;
    }

    /// <summary>
    /// Same flow as AddUserConfigAsync, but the links come from data.Organizations.
    /// </summary>
    public async Task<ServiceResult<ApplicationConfigDto>> AddOrganizationConfigAsync(ApplicationConfig data)
    {
        using var context = _factory.CreateDbContext();
        var result = new ServiceResult<ApplicationConfigDto>();

        ProcessCheckManager.CheckValidation(_validator.Validate<ApplicationConfigValidator>(data));


        var applicationConfig = new ApplicationConfig
        {
            Key = data.Key,
            Value = data.Value,
            ApplicationSpesific = false,
            CreateDate = DateTime.Now.ToLocalTime(),
            UpdateDate = DateTime.Now.ToLocalTime(),
            Indelible = data.Indelible,
            ApplicationId = data.ApplicationId,
            Deleted = false
        };


        foreach (var item in data.Organizations)
            item.ApplicationConfig = applicationConfig;
        applicationConfig.Organizations = data.Organizations;


        // Zero organizations reports DataValidationFailed, one gives Shared false, and two or more
        // give Shared true.
        if (data.Organizations.Count() <= 0)
            ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.DataValidationFailed);
        else if (data.Organizations.Count() == 1)
            applicationConfig.Shared = false;
        else
            applicationConfig.Shared = true;

        ProcessCheckManager.CheckSaveError(await context.AddAsyncExt(applicationConfig));


        result.Data = _mapper.Map<ApplicationConfigDto>(applicationConfig);

        return result;
    }


    /// <summary>
    /// Same flow again, with the links taken from data.Companies.
    /// </summary>
    public async Task<ServiceResult<ApplicationConfigDto>> AddCompanyConfigAsync(ApplicationConfig data)
    {
        using var context = _factory.CreateDbContext();
        var result = new ServiceResult<ApplicationConfigDto>();

        ProcessCheckManager.CheckValidation(_validator.Validate<ApplicationConfigValidator>(data));


        var applicationConfig = new ApplicationConfig
        {
            Key = data.Key,
            Value = data.Value,
            ApplicationSpesific = false,
            CreateDate = DateTime.Now.ToLocalTime(),
            UpdateDate = DateTime.Now.ToLocalTime(),
            Indelible = data.Indelible,
            ApplicationId = data.ApplicationId,
            Deleted = false
        };


        foreach (var item in data.Companies)
            item.ApplicationConfig = applicationConfig;
        applicationConfig.Companies = data.Companies;


        // Zero companies reports DataValidationFailed, one gives Shared false, and more than one
        // gives Shared true.
        if (data.Companies.Count() <= 0)
            ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.DataValidationFailed);
        else if (data.Companies.Count() == 1)
            applicationConfig.Shared = false;
        else
            applicationConfig.Shared = true;

        ProcessCheckManager.CheckSaveError(await context.AddAsyncExt(applicationConfig));


        result.Data = _mapper.Map<ApplicationConfigDto>(applicationConfig);

        return result;
    }

    /// <summary>
    /// Starts from the organization link rows, filters on the linked config's application and
    /// Deleted flag, then projects to the configs. ApplicationSpesific is not filtered here.
    /// </summary>
    public async Task<ServiceResult<List<ApplicationConfigDto>>> GetAllOrganizationConfigAsync(int appId,
        int organizationId)
    {
       

        using var context = _factory.CreateDbContext();
        var applicationConfigs = await context.ApplicationConfigOrganizations
                                              .Include(x => x.ApplicationConfig)
                                              .Where(x => x.OrganizationId == organizationId && x.ApplicationConfig.ApplicationId == appId && x.ApplicationConfig.Deleted == false)
                                              .Select(x => x.ApplicationConfig)
                                              .ToListAsync();

        ProcessCheckManager.CheckGetAllError(applicationConfigs, ErrorTypeEnum.ApplicationConfigNotFound);


        return new ServiceResult<List<ApplicationConfigDto>>
        {
            Data = _mapper.Map<List<ApplicationConfigDto>>(applicationConfigs)
        };
    }


    public async Task<ServiceResult<ApplicationConfigDto>> GetOrganizationConfigAsync(int appId, int organizationId,
        string key)
    {
        // Both ids are checked before a context is opened; the user variant below does no such
        // checks.
        ProcessCheckManager.CheckOrganizationIdError(organizationId);
        ProcessCheckManager.CheckIdError(appId);

     

        using var context = _factory.CreateDbContext();
        // If several link rows match, only the first config returned by the query is used.
        var applicationConfig =
            await context.ApplicationConfigOrganizations.Where(y => y.OrganizationId == organizationId && y.ApplicationConfig.ApplicationId == appId &&
                                                            y.ApplicationConfig.Key == key && y.ApplicationConfig.Deleted == false)
                         .Select(y => y.ApplicationConfig)
                         .FirstOrDefaultAsync();

        ProcessCheckManager.CheckGetError(applicationConfig);


        return new ServiceResult<ApplicationConfigDto>
        {
            Data = _mapper.Map<ApplicationConfigDto>(applicationConfig)
        };
    }

    /// <summary>
    /// Mirrors GetAllOrganizationConfigAsync over the user link rows, keyed by userId.
    /// </summary>
    public async Task<ServiceResult<List<ApplicationConfigDto>>> GetAllUserConfigAsync(int appId, int userId)
    {
       
        using var context = _factory.CreateDbContext();
        var applicationConfigs = await context.ApplicationConfigUsers
                                              .Include(x => x.ApplicationConfig)
                                              .Where(x => x.UserId == userId && x.ApplicationConfig.ApplicationId == appId && x.ApplicationConfig.Deleted == false)
                                              .Select(x => x.ApplicationConfig)
                                              .ToListAsync();

        ProcessCheckManager.CheckGetAllError(applicationConfigs, ErrorTypeEnum.ApplicationConfigNotFound);


        return new ServiceResult<List<ApplicationConfigDto>>
        {
            Data = _mapper.Map<List<ApplicationConfigDto>>(applicationConfigs)
        };
    }

    /// <summary>
    /// Unlike GetOrganizationConfigAsync, neither appId nor userId is checked before querying.
    /// </summary>
    public async Task<ServiceResult<ApplicationConfigDto>> GetUserConfigAsync(int appId, int userId, string key)
    {
       

        using var context = _factory.CreateDbContext();
        var applicationConfig =
            await context.ApplicationConfigUsers.Where(y => y.UserId == userId && y.ApplicationConfig.ApplicationId == appId &&
                                                            y.ApplicationConfig.Key == key && y.ApplicationConfig.Deleted == false)
                         .Select(x => x.ApplicationConfig)
                         .FirstOrDefaultAsync();

        ProcessCheckManager.CheckGetError(applicationConfig);


        return new ServiceResult<ApplicationConfigDto>
        {
            Data = _mapper.Map<ApplicationConfigDto>(applicationConfig)
        };
    }

    /// <summary>
    /// Mirrors the organization and user list queries over the company link rows.
    /// </summary>
    public async Task<ServiceResult<List<ApplicationConfigDto>>> GetAllCompanyConfigAsync(int appId, int companyId)
    {
        using var context = _factory.CreateDbContext();
        var applicationConfigs = await context.ApplicationConfigCompanies
                                              .Include(x => x.ApplicationConfig)
                                              .Where(x => x.CompanyId == companyId && x.ApplicationConfig.ApplicationId == appId && x.ApplicationConfig.Deleted == false)
                                              .Select(x => x.ApplicationConfig)
                                              .ToListAsync();

        ProcessCheckManager.CheckGetAllError(applicationConfigs, ErrorTypeEnum.ApplicationConfigNotFound);


        return new ServiceResult<List<ApplicationConfigDto>>
        {
            Data = _mapper.Map<List<ApplicationConfigDto>>(applicationConfigs)
        };
    }

    /// <summary>
    /// The entity is mapped before the check, so CheckGetError receives the DTO. AutoMapper by
    /// default maps a null source to null, so a missing row still arrives at the check as null.
    /// </summary>
    public async Task<ServiceResult<ApplicationConfigDto>> GetCompanyConfigAsync(int appId, int companyId, string key)
    {
        using var context = _factory.CreateDbContext();
        var applicationConfig =
            await context.ApplicationConfigCompanies.Where(y => y.CompanyId == companyId && y.ApplicationConfig.ApplicationId == appId &&
                                                                y.ApplicationConfig.Key == key && y.ApplicationConfig.Deleted == false)
                         .Select(y => y.ApplicationConfig)
                         .FirstOrDefaultAsync();

        var result = new ServiceResult<ApplicationConfigDto>
        {
            Data = _mapper.Map<ApplicationConfigDto>(applicationConfig)
        };
        ProcessCheckManager.CheckGetError(result.Data);

        return result;
    }

    /// <summary>
    /// Loads the stored record by id, then overwrites only Key, Value and UpdateDate. Indelible,
    /// ApplicationId, Shared, ApplicationSpesific and all links keep their stored values.
    /// </summary>
    public async Task<ServiceResult<ApplicationConfigDto>> UpdateConfigAsync(int configId, ApplicationConfig data)
    {
        ProcessCheckManager.CheckIdError(configId);
      
        using var context = _factory.CreateDbContext();
        var applicationConfig = await context.GetAsync<ApplicationConfig>(configId);


        ProcessCheckManager.CheckGetError(applicationConfig);

        // The caller's object is given the target id before validation, so the validator sees
        // which record is being changed; this mutates the argument.
        data.Id = configId;

        ProcessCheckManager.CheckValidation(_validator.Validate<ApplicationConfigValidator>(data));

        applicationConfig.Key = data.Key;
        applicationConfig.Value = data.Value;
        applicationConfig.UpdateDate = DateTime.Now.ToLocalTime();

        // The object returned by UpdateAsyncExt is what gets checked and mapped, not the locally
        // modified entity.
        var result = await context.UpdateAsyncExt(applicationConfig);

        ProcessCheckManager.CheckUpdateError(result);


        return new ServiceResult<ApplicationConfigDto>
        {
            Data = _mapper.Map<ApplicationConfigDto>(result)
        };
    }

    /// <summary>
    /// Performs a soft delete. The returned ServiceResult never has Data set, so callers can only
    /// tell success from the absence of an error.
    /// </summary>
    public async Task<ServiceResult<ApplicationConfig>> DeleteConfigAsync(int id)
    {
        ProcessCheckManager.CheckIdError(id);

        using var context = _factory.CreateDbContext();
        var result = new ServiceResult<ApplicationConfig>();

        // Despite its name, the variable description holds the ApplicationConfig being deleted.
        var description = await context.GetAsync<ApplicationConfig>(id);

        ProcessCheckManager.CheckGetError(description);

        // Records marked Indelible are refused with ApplicationConfigIsIndelible before any delete
        // is attempted.
        if (description.Indelible)
            ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.ApplicationConfigIsIndelible);


        // A false result from SoftDeleteAndLogChangesAsync is reported as
        // ApplicationConfigNotDeleted; after a success the getters above stop returning the
        // record, because they filter on Deleted.
        if (!await context.SoftDeleteAndLogChangesAsync(description))
            ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.ApplicationConfigNotDeleted);
        


        return result;
    }

    /// <summary>
    /// A null, empty or whitespace category returns every lookup item. Any other value returns only
    /// rows whose Category equals it exactly; for example, "  " returns everything, while "X"
    /// returns only the X rows.
    /// </summary>
    public async Task<ServiceListResult<LookupItem>> GetLookupItems(string category = null)
    {
        await using var ctx = _factory.CreateDbContext();
        // The flag is computed once, outside the query, so the Where clause only compares Category
        // when a real category was supplied.
        var discardCategory = string.IsNullOrWhiteSpace(category);
        return new ServiceListResult<LookupItem>(
            await ctx.LookupItems
                     .Where(x => discardCategory || x.Category == category)
                     .ToListAsync()
        );
    }
}
