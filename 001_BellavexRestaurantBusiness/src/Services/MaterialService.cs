using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Core;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Business.Services.Query;
using Bellavex.Restaurant.Business.Services.Validation;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.Enums;
using Log = Serilog.Log;

namespace Bellavex.Restaurant.Business.Services;

public class MaterialService
{
    private readonly DbContextFactory _factory;
    private readonly MaterialQuery _querySchema;
    private readonly ValidatorManager _validator;

    public MaterialService(DbContextFactory factory, MaterialQuery querySchema, ValidatorManager validator)
    {
        _factory = factory;
        _querySchema = querySchema;
        _validator = validator;
    }

    /// <summary>
    /// Organizasyonun materyallerini getirir
    /// </summary>
    /// <param name="organizationId">Organizasyon ID</param>
    /// <param name="prm">Get materyalleri method parametreleri</param>
    /// <returns>Materyaller</returns>
    /// <exception cref="BusinessException">Get business hataları</exception>
    public async Task<ServiceResult<List<MaterialDto>>> GetAllSummaryAsync(int organizationId, MaterialGetAllParams prm)
    {
        // Each call creates and disposes its own context, so no tracked state is shared between
        // service calls.
        await using var context = _factory.CreateDbContext();
        try
        {
            var result = new ServiceResult<List<MaterialDto>>();

            // Both filters are optional. A null prm, a null Deleted, or a blank Search skips the
            // matching filter, and only the organization filter is always applied.
            var query = context.Materials
                .WhereIf(prm?.Deleted.HasValue == true, x => x.Deleted == prm.Deleted)
                .WhereIf(!string.IsNullOrWhiteSpace(prm?.Search), x => x.Name.Contains(prm.Search))
                .Where(x => x.OrganizationId == organizationId);

            var customSelect = _querySchema.SelectSummary(query);

            result.Data = await customSelect.ToListAsync();
            // An empty result list is treated as an error (NoMaterialFound), not returned as an
            // empty success.
            ProcessCheckManager.CheckGetAllError(result.Data, ErrorTypeEnum.MaterialNotFound);
            return result;
        }
        catch (Exception)
        {
            throw;
        }
    }

    /// <summary>
    /// Organizasyonun tek bir materyal bilgisini getirir
    /// </summary>
    /// <param name="organizationId">Organizasyon ID</param>
    /// <param name="id">Materyal ID</param>
    /// <returns>Materyal model dönüşlü sonuç</returns>
    /// <exception cref="BusinessException">Get business hataları</exception>
    public async Task<ServiceResult<MaterialDto>> GetAsync(int organizationId, int id)
    {
        // The id is checked before a context is created, so a bad id fails without opening a
        // connection.
        ProcessCheckManager.CheckIdError(id);
        await using var context = _factory.CreateDbContext();
        try
        {
            var result = new ServiceResult<MaterialDto>();
            // Both the id and the organization must match, so an id from another organization
            // returns nothing and fails as NoMaterialFound.
            var baseQuery = context.Materials.Where(x => x.Id == id).Where(x => x.OrganizationId == organizationId);

            var customSelect = _querySchema.SelectSummary(baseQuery);

            result.Data = await customSelect.FirstOrDefaultAsync();

            ProcessCheckManager.CheckGetError(result.Data, ErrorTypeEnum.MaterialNotFound);
            return result;
        }
        catch (Exception)
        {
            throw;
        }
    }

    /// <summary>
    /// Yeni materyal ekler
    /// </summary>
    /// <param name="data">Model</param>
    /// <param name="organizationId">Organizasyon ID</param>
    /// <returns>Materyal model dönüşlü sonuç</returns>
    /// <exception cref="BusinessException">Validation ve add business hataları</exception>
    public async Task<ServiceResult<MaterialDto>> AddAsync(int organizationId, MaterialCreateDto data)
    {
        await using var context = _factory.CreateDbContext();
        // Everything done through this context between here and the commit is rolled back together
        // if any step throws. That includes the insert in _AddAsync.
        var transactionWrapper = context.BeginTransactionWrapper();
        ServiceResult<Material> result;
        try
        {
            result = await _AddAsync(organizationId, data, context);

            // Try to commit, if exception then rollback
            await transactionWrapper.CommitAsync();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "Can not add material");
            await transactionWrapper.RollbackAsync();
            throw;
        }

        // This reread runs after the transaction is committed and on a new context, so the
        // returned DTO comes from the saved row through the same summary projection used by
        // GetAsync.
        return await GetAsync(organizationId, result.Data.Id);
    }

    /// <summary>
    /// Materyal isminin daha öne kullanılıp kullanılmadığını kontrol eder, eğer kullanıldıysa business exception fırlatır
    /// </summary>
    /// <param name="name">Materyal ismi</param>
    /// <param name="organizationId">Organizasyon ID</param>
    /// <param name="id">Materyal ID</param>
    /// <exception cref="BusinessException">Benzer model bulunması halinde fırlatılır</exception>
    private async Task CheckNameAlreadyAsync(string name, int organizationId = 0, int id = 0)
    {
        ProcessCheckManager.CheckOrganizationIdError(organizationId);
        await using var context = _factory.CreateDbContext();
        try
        {
            // The lookup uses a separate context from the one the caller holds. Inside AddAsync,
            // rows not yet committed in the caller's transaction are therefore not part of this
            // check.
            var query = context.Materials
                .Where(x => id == 0 || x.Id != id)
                .Where(x => x.OrganizationId == organizationId)
                .Where(x => x.Name.ToLower().Equals(name.ToLower()));
            if (await query.FirstOrDefaultAsync() != null)
            {
                ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.NameAlreadyExists);
            }
        }
        catch (Exception)
        {
            throw;
        }
    }

    /// <summary>
    /// Yeni materyal ekler, bu method endpointlerden çağrılmaz
    /// </summary>
    /// <param name="organizationId">Organizasyon ID</param>
    /// <param name="data">Create model</param>
    /// <param name="context">Database context</param>
    /// <returns>Eklenen materyal</returns>
    /// <exception cref="BusinessException">Validation ve add business hataları</exception>
    private async Task<ServiceResult<Material>> _AddAsync(int organizationId, MaterialCreateDto data, PrisarelContext context = null)
    {
        // The context must come from the caller because the insert has to run inside the caller's
        // transaction.
        ProcessCheckManager.CheckContextError(context);

        ProcessCheckManager.CheckOrganizationIdError(organizationId);

        var result = new ServiceResult<Material>();
        var material = new Material();

        // Validate (check request data is valid or not)
        ProcessCheckManager.CheckValidation(_validator.Validate<MaterialCreateValidator>(data));

        // Check if there is any record with given Material name
        await CheckNameAlreadyAsync(data.Name, organizationId);

        material.Name = data.Name;
        material.CreateDate = DateTime.Now;
        material.UpdateDate = DateTime.Now;
        material.Deleted = false;
        material.ErpIntegrationKey = data.ErpIntegrationKey;
        material.OrganizationId = organizationId;
        material.StockMeasureUnitId = data.StockMeasureUnitId;

        result.Data = await context.AddAsyncExt(material);
        ProcessCheckManager.CheckSaveError(result.Data);
        // The tracked entity replaces the value returned by AddAsyncExt, so the caller reads the
        // generated Id from the entity that was actually added.
        result.Data = material;

        return result;
    }

    /// <summary>
    /// Materyali günceller
    /// </summary>
    /// <param name="id">Güncellenecek materyalın IDsi</param>
    /// <param name="organizationId">Organizasyon ID</param>
    /// <param name="data">Materyal modeli</param>
    /// <returns>Materyal model dönüşlü sonuç</returns>
    /// <exception cref="BusinessException">Validation ve update business hataları</exception>
    public async Task<ServiceResult<MaterialDto>> UpdateAsync(int id, int organizationId, MaterialUpdateDto data)
    {
        ProcessCheckManager.CheckIdError(id);
        ProcessCheckManager.CheckOrganizationIdError(organizationId);
        await using var context = _factory.CreateDbContext();
        try
        {
            var result = new ServiceResult<Material>();

            // Check if the material exists or not
            var material = await context.Materials
                .Where(x => x.Id == id)
                .Where(x => x.OrganizationId == organizationId)
                .FirstOrDefaultAsync();

            // The existence check comes before validation and the name check, so an unknown or
            // foreign id reports NoMaterialFound even when the body is also invalid.
            ProcessCheckManager.CheckGetError(material, ErrorTypeEnum.MaterialNotFound);

            // Validate (check request data is valid or not)
            ProcessCheckManager.CheckValidation(_validator.Validate<MaterialUpdateValidator>(data));

            // Check if there is any record with given Material name
            await CheckNameAlreadyAsync(data.Name, organizationId, id);

            // Update
            material.Name = data.Name;
            material.ErpIntegrationKey = data.ErpIntegrationKey;
            material.UpdateDate = DateTime.Now;
            material.StockMeasureUnitId = data.StockMeasureUnitId;

            result.Data = await context.UpdateAsyncExt(material);
            ProcessCheckManager.CheckUpdateError(result.Data);
            // The response is reread through the summary projection instead of returning the
            // tracked entity.
            return await GetAsync(organizationId, material.Id);
        }
        catch (Exception)
        {
            throw;
        }
    }

    /// <summary>
    /// Materyali patch metodu ile günceller
    /// </summary>
    /// <param name="id">Güncellenecek materyalın IDsi</param>
    /// <param name="organizationId">Organizasyon ID</param>
    /// <param name="prm">Patch model</param>
    /// <returns>Güncellenen materyal</returns>
    /// <exception cref="BusinessException">Validation ve update business hataları</exception>
    public async Task<ServiceResult<Material>> PatchAsync(int id, int organizationId, MaterialPatchDto prm)
    {
        ProcessCheckManager.CheckIdError(id);
        ProcessCheckManager.CheckOrganizationIdError(organizationId);
        await using var context = _factory.CreateDbContext();
        try
        {
            var result = new ServiceResult<Material>();

            // Check if the material exists or not
            var material = await context.Materials
                .Where(x => x.Id == id)
                .Where(x => x.OrganizationId == organizationId)
                .FirstOrDefaultAsync();
            ProcessCheckManager.CheckGetError(material, ErrorTypeEnum.MaterialNotFound);

            // Update material
            if (prm.Deleted.HasValue)
            {
                material.Deleted = prm.Deleted.Value;
                material.UpdateDate = DateTime.Now;
            }

            // Unlike UpdateAsync, this returns the raw entity, not a summary DTO.
            result.Data = await context.UpdateAndLogChangesAsync(material);
            ProcessCheckManager.CheckUpdateError(result.Data);
            return result;
        }
        catch (Exception)
        {
            throw;
        }
    }

    /// <summary>
    /// Materyali materyal ID ile siler
    /// </summary>
    /// <param name="id">Materyal ID</param>
    /// <param name="organizationId">Organizasyon ID</param>
    /// <returns>Boş cevap</returns>
    /// <exception cref="BusinessException">Business hataları</exception>
    public async Task<ServiceResult<Material>> DeleteAsync(int id, int organizationId)
    {
        ProcessCheckManager.CheckIdError(id);
        await using var context = _factory.CreateDbContext();
        try
        {
            var result = new ServiceResult<Material>();

            // Check if the material exists or not
            var material = await context.Materials
                .Where(x => x.Id == id)
                .Where(x => x.Deleted == false)
                .Where(x => x.OrganizationId == organizationId)
                .FirstOrDefaultAsync();
            ProcessCheckManager.CheckGetError(material, ErrorTypeEnum.MaterialNotFound);

            // This is a soft delete, so the row stays in place and still counts in the
            // name-uniqueness check.
            ProcessCheckManager.CheckDeleteError(await context.SoftDeleteAsync(material));

            // The returned result never has Data set; only success or an exception is signalled.
            return result;
        }
        catch (Exception)
        {
            throw;
        }
    }
}
