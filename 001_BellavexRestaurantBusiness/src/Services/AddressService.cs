/*
 * Manages addresses and the country and province lookups through Entity Framework Core. Every
 * method makes its own context from the factory and disposes it on return, so no tracked entities
 * are shared between calls. Reads filter, then project through AddressQuery selectors, then pass
 * the result to ProcessCheckManager checks tagged with a not-found error type. The three create
 * methods share a pattern inside a transaction wrapper: insert, copy the generated Id into MainId
 * and save again, commit, then reread through GetAsync. Updates, GPS changes and deletes fetch by
 * id, change the entity and save through logging helpers with no explicit transaction.
 */
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Core;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Query;
using Bellavex.Restaurant.Business.Services.Validation;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Common.Result;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Services;

public class AddressService
{
    /// <summary>
    /// Called once per method to get a fresh context, which keeps each operation's change tracking
    /// separate.
    /// </summary>
    private readonly DbContextFactory _factory;
    /// <summary>
    /// Runs validators chosen by type argument, such as OrganizationAddressCreateValidator, on
    /// incoming create or update data.
    /// </summary>
    private readonly ValidatorManager _validator;
    /// <summary>
    /// Supplies the projections that turn Address, Country and Province queries into their DTO
    /// shapes.
    /// </summary>
    private readonly AddressQuery _querySchema;
        
    public AddressService(DbContextFactory factory,
                          ValidatorManager validator,
                          AddressQuery querySchema)
    {
        _factory = factory;
        _validator = validator;
        _querySchema = querySchema;

    }

    public async Task<ServiceResult<List<AddressDto>>> GetAllUserAddressAsync(int userId)
    {
        // The id is checked before a context is opened, so a rejected id never reaches the
        // database.
        ProcessCheckManager.CheckIdError(userId);
        await using var context = _factory.CreateDbContext();

        var result = new ServiceResult<List<AddressDto>>();

        // Ownership is decided by the UserAddresses link table, and soft-deleted addresses are
        // dropped. For example, if user 7 is linked to addresses 3 and 5 and address 5 is marked
        // Deleted, only address 3 is returned.
        var filterQuery = context.Addresses
            .Join(
                context.UserAddresses,
                a => a.Id,
                ua => ua.AddressId,
                (a, ua) => new { a, ua })
            .Where(x =>
                x.ua.UserId == userId && !x.a.Deleted)
            .Select(x => x.a)
            .AsNoTracking();
        var selectQuery = _querySchema.SelectSummary(filterQuery);
        result.Data = await selectQuery.ToListAsync();
        // An empty list is passed to the check with AddressNotFound rather than returned as-is.
        ProcessCheckManager.CheckGetAllError(result.Data, ErrorTypeEnum.AddressNotFound);
        return result;
    }

    public async Task<ServiceResult<List<CountryDto>>> GetAllCountryAsync()
    {
        await using var context = _factory.CreateDbContext();

        var result = new ServiceResult<List<CountryDto>>();

        // Countries are not filtered, so every row is projected.
        var query = context.Countries.AsQueryable();
        var selectQuery = _querySchema.SelectCountrySummary(query);
        result.Data = await selectQuery.ToListAsync();
        ProcessCheckManager.CheckGetAllError(result.Data, ErrorTypeEnum.CountryNotFound);
        return result;
    }

    public async Task<ServiceResult<List<ProvinceDto>>> GetAllProvinceAsync(int countryId)
    {
        // A country id of zero or below, such as -1, is rejected with CountryIdQueryError instead
        // of the generic id check used elsewhere.
        if (countryId <= 0)
            ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.CountryIdQueryError);
        
        await using var context = _factory.CreateDbContext();

        var result = new ServiceResult<List<ProvinceDto>>();

        var filterQuery = context.Provinces.Where(x => x.CountryId == countryId).AsQueryable();
        var selectQuery = _querySchema.SelectProvinceSummary(filterQuery);
        result.Data = await selectQuery.ToListAsync();
        ProcessCheckManager.CheckGetAllError(result.Data, ErrorTypeEnum.ProvinceNotFound);
        return result;
    }

    public async Task<ServiceResult<AddressDto>> GetAsync(int id)
    {
        ProcessCheckManager.CheckIdError(id);
        await using var context = _factory.CreateDbContext();

        var result = new ServiceResult<AddressDto>();

        // Soft-deleted rows are excluded here, and every create and update method returns its DTO
        // through this query.
        var filterQuery = context.Addresses.Where(x => x.Id == id && !x.Deleted).AsQueryable();
        var selectQuery = _querySchema.SelectSummary(filterQuery);
        // FirstOrDefaultAsync yields null when nothing matches, and that null goes to
        // CheckGetError with AddressNotFound.
        result.Data = await selectQuery.FirstOrDefaultAsync();
        ProcessCheckManager.CheckGetError(result.Data, ErrorTypeEnum.AddressNotFound);

        return result;

    }

    public async Task<ServiceResult<AddressDto>> AddOrganizationAddressAsync(
        OrganizationAddressCreateDto data)
    {
        await using var context = _factory.CreateDbContext();
        // The transaction starts before the try block so that the catch can roll back any step
        // that throws, including validation.
        var transactionWrapper = context.BeginTransactionWrapper();

        // This holds the tracked entity internally; the caller gets the DTO from GetAsync instead.
        var result = new ServiceResult<Address>();
        try
        {
            ProcessCheckManager.CheckValidation(_validator.Validate<OrganizationAddressCreateValidator>(data));

            var entityToAdd = new Address()
            {
                Name = data.Name,
                Deleted = false,
                CountryId = data.CountryId,
                ProvinceId = data.ProvinceId,
                District = data.District,
                GeneralAddress = data.GeneralAddress,
                OrganizationId = data.OrganizationId,
                Latitude = data.Latitude,
                Longitude = data.Longitude,
                PhoneNumber = data.PhoneNumber,
                AltPhoneNumber = data.AltPhoneNumber
            };
            // The generated Id is read from the returned entity in the next steps, so this insert
            // must complete first.
            var addedEntity = await context.AddAsyncExt(entityToAdd);
            ProcessCheckManager.CheckSaveError(addedEntity);

            // MainId points at the row's own Id, which exists only after the insert, so a second
            // save is needed. For example, a new row with Id 42 gets MainId 42.
            addedEntity.MainId = addedEntity.Id;
            result.Data = await context.UpdateAndLogChangesAsync(addedEntity);
            ProcessCheckManager.CheckUpdateError(result.Data);

            // The organization is loaded after the address is written. If it is missing, the
            // exception rolls back the address insert as well.
            var organization =
                await context.GetAsync<Organization>(data.OrganizationId);
            ProcessCheckManager.CheckGetError(organization, ErrorTypeEnum.OrganizationNotFound);
            organization.AddressId = addedEntity.Id;
            // The organization is linked to the new address inside the same transaction, so the
            // address and the link commit or roll back together.
            ProcessCheckManager.CheckUpdateError(await context.UpdateAndLogChangesAsync(organization));

            // GetAsync opens its own context outside this transaction, so the commit has to come
            // before the reread.
            await transactionWrapper.CommitAsync();

            return await GetAsync(result.Data.Id);
        }
        catch
        {
            await transactionWrapper.RollbackAsync();
            // A bare throw rethrows the original exception with its stack trace after the
            // rollback.
            throw;
        }

    }

    public async Task<ServiceResult<AddressDto>> AddUserAddressAsync(
                        UserAddressCreateDto data)
    {
        await using var context = _factory.CreateDbContext();
        var transactionWrapper = context.BeginTransactionWrapper();

        var result = new ServiceResult<Address>();
        try
        {
            ProcessCheckManager.CheckValidation(_validator.Validate<UserAddressCreateValidator>(data));

            var entityToAdd = new Address()
            {
                Name = data.Name,
                Deleted = false,
                CountryId = data.CountryId,
                ProvinceId = data.ProvinceId,
                District = data.District,
                GeneralAddress = data.GeneralAddress,
                Latitude = data.Latitude,
                Longitude = data.Longitude,
                TakeawayAreaId = data.TakeawayAreaId,
                PhoneNumber = data.PhoneNumber,
                AltPhoneNumber = data.AltPhoneNumber,
                Users = new List<UserAddress>()
                {
                    new ()
                    {
                        UserId = data.UserId
                    }
                }
            };
            var addedEntity = await context.AddAsyncExt(entityToAdd);
            ProcessCheckManager.CheckSaveError(addedEntity);

            addedEntity.MainId = addedEntity.Id;
            result.Data = await context.UpdateAsyncExt(addedEntity);
            ProcessCheckManager.CheckUpdateError(result.Data);


            await transactionWrapper.CommitAsync();

            return await GetAsync(result.Data.Id);
        }
        catch
        {
            await transactionWrapper.RollbackAsync();
            throw;
        }


    }

    /// <summary>
    /// Only the listed fields are copied from the incoming entity into a new Address, so its Id,
    /// MainId, Deleted, OrganizationId and user links are not carried over.
    /// </summary>
    public async Task<ServiceResult<AddressDto>> AddAsync(Address data)
    {
        await using var context = _factory.CreateDbContext();
        var transactionWrapper = context.BeginTransactionWrapper();

        var result = new ServiceResult<Address>();
        try
        {
            ProcessCheckManager.CheckValidation(_validator.Validate<AddressCreateValidator>(data));

            var entityToAdd = new Address()
            {
                Name = data.Name,
                Deleted = false,
                CountryId = data.CountryId,
                ProvinceId = data.ProvinceId,
                District = data.District,
                GeneralAddress = data.GeneralAddress,
                Latitude = data.Latitude,
                Longitude = data.Longitude,
                PhoneNumber = data.PhoneNumber,
                AltPhoneNumber = data.AltPhoneNumber
            };
            var addedEntity = await context.AddAsyncExt(entityToAdd);
            ProcessCheckManager.CheckSaveError(addedEntity);

            addedEntity.MainId = addedEntity.Id;
            result.Data = await context.UpdateAsyncExt(addedEntity);
            ProcessCheckManager.CheckUpdateError(result.Data);


            await transactionWrapper.CommitAsync();

            return await GetAsync(result.Data.Id);
        }
        catch
        {
            await transactionWrapper.RollbackAsync();
            throw;
        }


    }

    public async Task<ServiceResult<AddressDto>> UpdateAsync(
        int id, AddressCreateDto data)
    {
        ProcessCheckManager.CheckIdError(id);
        await using var context = _factory.CreateDbContext();

        // Validation runs before the entity is fetched, so invalid data never loads a row.
        ProcessCheckManager.CheckValidation(_validator.Validate<AddressCreateValidator>(data));

        // This is the context's generic GetAsync by primary key, not this class's DTO method, and
        // it has no visible Deleted filter.
        var entityToUpdate = await context.GetAsync<Address>(id);
        ProcessCheckManager.CheckGetError(entityToUpdate, ErrorTypeEnum.AddressNotFound);
        entityToUpdate.Name = data.Name;
        entityToUpdate.CountryId = data.CountryId;
        entityToUpdate.ProvinceId = data.ProvinceId;
        entityToUpdate.District = data.District;
        entityToUpdate.GeneralAddress = data.GeneralAddress;
        entityToUpdate.Latitude = data.Latitude;
        entityToUpdate.Longitude = data.Longitude;
        // TakeawayAreaId is overwritten from the data along with the other fields, while
        // OrganizationId and MainId are left as stored.
        entityToUpdate.TakeawayAreaId = data.TakeawayAreaId;
        entityToUpdate.PhoneNumber = data.PhoneNumber;
        entityToUpdate.AltPhoneNumber = data.AltPhoneNumber;

        var updatedEntity = await context.UpdateAndLogChangesAsync(entityToUpdate);

        ProcessCheckManager.CheckUpdateError(updatedEntity);

        return await GetAsync(updatedEntity.Id);

    }

    /// <summary>
    /// Null coordinates are accepted and written as they are, which clears the stored position.
    /// </summary>
    public async Task<ProcessResult> UpdateGPSAsync(int id
        , decimal? latitude, decimal? longitude)
    {
        ProcessCheckManager.CheckIdError(id);
        var result = new ProcessResult();
        await using var context = _factory.CreateDbContext();

        var entityToUpdate = await context.GetAsync<Address>(id);
        ProcessCheckManager.CheckGetError(entityToUpdate, ErrorTypeEnum.AddressNotFound);
        entityToUpdate.Latitude = latitude;
        entityToUpdate.Longitude = longitude;
        var updatedEntity = await context.UpdateAndLogChangesAsync(entityToUpdate);
        ProcessCheckManager.CheckUpdateError(updatedEntity);

        // The result is returned as it was constructed, carrying no data of its own.
        return result;

    }

    public async Task<ServiceResult<Address>> DeleteAsync(int id)
    {
        ProcessCheckManager.CheckIdError(id);
        await using var context = _factory.CreateDbContext();

        var result = new ServiceResult<Address>();

        var entityToDelete = await context.GetAsync<Address>(id);
        ProcessCheckManager.CheckGetError(entityToDelete, ErrorTypeEnum.AddressNotFound);
        // The row is kept, and the read methods above filter on Deleted.
        var deletedEntity = await context.SoftDeleteAndLogChangesAsync(entityToDelete);
        ProcessCheckManager.CheckDeleteError(deletedEntity);

        // The returned result has no Data set; deletedEntity is used only by the check.
        return result;
    }
}
