/*
 * Manages measure units: reads them as detail or key-value lists, creates, updates, patches and
 * soft-deletes them, and seeds the system-defined set. Every public method opens its own
 * short-lived context from the factory and uses the shared query schema to filter and project
 * rows. Failures are reported through ProcessCheckManager checks. Writes that return a detail view
 * end by calling GetAsync, so the caller gets the same projection as a read. Records flagged
 * SystemDefined cannot be patched or deleted and are only partly updatable; seeding creates or
 * refreshes them and then links units to their base units.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using Microsoft.EntityFrameworkCore;
using Serilog;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Business.Services.Query;
using Bellavex.Restaurant.Business.Services.Validation;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Enums;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Microsoft.AspNetCore.Authorization;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Bellavex.Restaurant.Business.Config;
using Bellavex.Restaurant.Business.Core;
using Bellavex.Restaurant.Data.Seed.Source;

namespace Bellavex.Restaurant.Business.Services
{
    public class MeasureUnitService
    {
        /// <summary>
        /// Shared query schema that supplies Filter and the SelectDetail and SelectKeyValue
        /// projections used by the list methods and GetAsync.
        /// </summary>
        private readonly MeasureUnitQuery _querySchema;
        /// <summary>
        /// Each method creates and disposes its own context from this factory instead of holding
        /// one, so no tracked entities carry over between calls.
        /// </summary>
        private readonly DbContextFactory _factory;
        private readonly ValidatorManager _validator;
        private readonly AppConfig _config;

        public MeasureUnitService(DbContextFactory factory, MeasureUnitQuery querySchema, ValidatorManager validator, AppConfig config)
        {
            _factory = factory;
            _querySchema = querySchema;
            _validator = validator;
            _config = config;
        }

        /// <summary>
        /// Only rows whose Deleted flag equals prm.Deleted are considered, so passing true lists
        /// soft-deleted units instead of active ones. The schema filter narrows the rows further
        /// before they are projected to detail DTOs, and the resulting list, even when empty, goes
        /// to CheckGetAllError with MeasureUnitNotFound.
        /// </summary>
        public async Task<ServiceResult<List<MeasureUnitDetailDto>>> GetAllDetailAsync(MeasureUnitGetAllParams prm)
        {
            await using var context = _factory.CreateDbContext();

            var result = new ServiceResult<List<MeasureUnitDetailDto>>();

            var data = context.MeasureUnits
                .Where(x => x.Deleted == prm.Deleted)
                .AsNoTracking()
                .AsQueryable();

            data = _querySchema.Filter(data, prm);
            var query = _querySchema.SelectDetail(data);

            result.Data = await query.ToListAsync();

            ProcessCheckManager.CheckGetAllError(result.Data, ErrorTypeEnum.MeasureUnitNotFound);

            return result;
        }

        /// <summary>
        /// Raises NameAlreadyExists when another unit already has this name, compared
        /// case-insensitively, so "KG" clashes with "kg". With the default id of 0 the first filter
        /// passes every row, which suits creation. With id 5, row 5 is excluded so an update can
        /// keep its own name. Soft-deleted rows are not filtered out, so their names also count.
        /// </summary>
        private async Task CheckNameAlreadyAsync(string name, int id = 0)
        {
            await using var context = _factory.CreateDbContext();

            var rec = await context.MeasureUnits
                .Where(x => id == 0 || x.Id != id)
                .Where(x => x.Name.ToLower().Equals(name.ToLower()))
                .FirstOrDefaultAsync();

            if (rec != null)
            {
                ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.NameAlreadyExists);

            }

        }

        /// <summary>
        /// Follows the same path as GetAllDetailAsync and differs only in using the key-value
        /// projection.
        /// </summary>
        public async Task<ServiceResult<List<MeasureUnitKeyValueDto>>> GetAllKeyValueAsync(MeasureUnitGetAllParams prm)
        {
            await using var context = _factory.CreateDbContext();

            var result = new ServiceResult<List<MeasureUnitKeyValueDto>>();

            var data = context.MeasureUnits
                .Where(x => x.Deleted == prm.Deleted)
                .AsNoTracking()
                .AsQueryable();

            data = _querySchema.Filter(data, prm);
            var query = _querySchema.SelectKeyValue(data);

            result.Data = await query.ToListAsync();

            ProcessCheckManager.CheckGetAllError(result.Data, ErrorTypeEnum.MeasureUnitNotFound);

            return result;
        }

        /// <summary>
        /// Looks up one active unit; soft-deleted rows are excluded whatever the caller passes. The
        /// id is checked before a context is opened, and a missing row goes to CheckGetError with
        /// MeasureUnitNotFound.
        /// </summary>
        public async Task<ServiceResult<MeasureUnitDetailDto>> GetAsync(int id, MeasureUnitGetParams prm = null)
        {
            ProcessCheckManager.CheckIdError(id);
            await using var context = _factory.CreateDbContext();

            var result = new ServiceResult<MeasureUnitDetailDto>();

            var data = context.MeasureUnits
                .Where(x => !x.Deleted && x.Id == id)
                .AsNoTracking()
                .AsQueryable();

            var query = _querySchema.SelectDetail(data);
            result.Data = await query.FirstOrDefaultAsync();

            ProcessCheckManager.CheckGetError(result.Data, ErrorTypeEnum.MeasureUnitNotFound);

            return result;

        }

        /// <summary>
        /// Runs the insert inside a transaction wrapper so both saves in _AddAsync commit or roll
        /// back together. Any exception is logged, rolled back and rethrown. The detail DTO is read
        /// through GetAsync only after the commit, on a fresh context.
        /// </summary>
        public async Task<ServiceResult<MeasureUnitDetailDto>> AddAsync(MeasureUnitCreateDto data)
        {
            await using var context = _factory.CreateDbContext();

            var transactionWrapper = context.BeginTransactionWrapper();

            ServiceResult<MeasureUnit> result;
            try
            {
                result = await _AddAsync(data, context);
                await transactionWrapper.CommitAsync();

            }
            catch (Exception exception)
            {
                Log.Error(exception, "Can not create measure unit");
                await transactionWrapper.RollbackAsync();
                throw;
            }

            return await GetAsync(result.Data.Id);
        }

        /// <summary>
        /// Requires the caller's context, which is checked first, so its writes join the caller's
        /// transaction. Validation and the name check run before anything is built. A new unit gets
        /// the system language, record scope 1 and non-system, non-clone flags.
        /// </summary>
        private async Task<ServiceResult<MeasureUnit>> _AddAsync(MeasureUnitCreateDto data, PrisarelContext context = null)
        {
            ProcessCheckManager.CheckContextError(context);

            var result = new ServiceResult<MeasureUnit>();

            var validationResult = _validator.Validate<MeasureUnitCreateValidator>(data);
            ProcessCheckManager.CheckValidation(validationResult);

            await CheckNameAlreadyAsync(data.Name);

            var measureUnit = new MeasureUnit
            {
                Name = data.Name,
                ErpIntegrationKey = data.ErpIntegrationKey,

                LanguageId = AppConfig.SystemLanguageId,
                Deleted = false,
                CreateDate = DateTime.Now,
                UpdateDate = DateTime.Now,
                RecordScopeId = 1,
                Clone = false,
                SystemDefined = false,

            };

            result.Data = await context.AddAsyncExt(measureUnit);
            ProcessCheckManager.CheckSaveError(result.Data);

            // MainId points at the record's own Id, which is known only after the first save, so a
            // second update is needed.
            measureUnit.MainId = measureUnit.Id;
            result.Data = await context.UpdateAsyncExt(measureUnit);
            ProcessCheckManager.CheckUpdateError(result.Data);

            result.Data = measureUnit;

            return result;
        }

        /// <summary>
        /// Only the Deleted flag can be patched. A null prm.Deleted leaves the flag unchanged, but
        /// the update and change log still run. System-defined units are rejected before any change
        /// is made.
        /// </summary>
        public async Task<ServiceResult<MeasureUnit>> PatchAsync(int id, MeasureUnitPatchParams prm)
        {
            ProcessCheckManager.CheckIdError(id);
            
            await using var context = _factory.CreateDbContext();
            var result = new ServiceResult<MeasureUnit>();

            var data = await context.GetAsync<MeasureUnit>(id, null, true);

            ProcessCheckManager.CheckGetError(data, ErrorTypeEnum.MeasureUnitNotFound);

            if (data.SystemDefined)
            {
                ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.MeasureUnitCannotOperation);
            }

            if (prm.Deleted != null) data.Deleted = (bool)prm.Deleted;

            result.Data = await context.UpdateAndLogChangesAsync(data);
            ProcessCheckManager.CheckUpdateError(result.Data);
            return result;
        }

        /// <summary>
        /// Validation and the name check, which excludes this id, both run before the record is
        /// loaded. For a system-defined unit only ErpIntegrationKey changes, while name, language
        /// and update date keep their seeded values. The result is the re-read detail view.
        /// </summary>
        public async Task<ServiceResult<MeasureUnitDetailDto>> UpdateAsync(int id, MeasureUnitUpdateDto data)
        {
            ProcessCheckManager.CheckIdError(id);

            await using var context = _factory.CreateDbContext();

            var result = new ServiceResult<MeasureUnit>();

            ProcessCheckManager.CheckValidation(_validator.Validate<MeasureUnitUpdateValidator>(data));

            await CheckNameAlreadyAsync(data.Name, id);

            var rec = await context.GetAsync<MeasureUnit>(id);

            ProcessCheckManager.CheckGetError(rec, ErrorTypeEnum.MeasureUnitNotFound);

            if (!rec.SystemDefined)
            {
                rec.Name = data.Name;
                rec.LanguageId = data.LanguageId;
                rec.UpdateDate = DateTime.Now;
            }
            rec.ErpIntegrationKey = data.ErpIntegrationKey;

            result.Data = await context.UpdateAndLogChangesAsync(rec);
            ProcessCheckManager.CheckUpdateError(result.Data);

            return await GetAsync(result.Data.Id);
        }

        /// <summary>
        /// Soft-deletes through the context helper, which also logs the changes, and refuses
        /// system-defined units. The returned result carries no Data.
        /// </summary>
        public async Task<ServiceResult<MeasureUnit>> DeleteAsync(int id)
        {
            ProcessCheckManager.CheckIdError(id);

            await using var context = _factory.CreateDbContext();
            var result = new ServiceResult<MeasureUnit>();

            var rec = await context.GetAsync<MeasureUnit>(id);

            ProcessCheckManager.CheckGetError(rec, ErrorTypeEnum.MeasureUnitNotFound);

            if (rec.SystemDefined)
            {
                ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.MeasureUnitCannotOperation);
            }

            ProcessCheckManager.CheckDeleteError(
                await context.SoftDeleteAndLogChangesAsync(rec));

            return result;

        }

        /// <summary>
        /// Public entry point for seeding. It wraps the private overload in a database transaction
        /// so that inserts, updates and base-unit links commit together or not at all.
        /// </summary>
        public async Task SeedSystemDefinedAsync(bool seedDataUpdate)
        {
            await using var ctx = _factory.CreateDbContext();

            var tx = await ctx.Database.BeginTransactionAsync();

            try
            {
                await SeedSystemDefinedAsync(ctx, seedDataUpdate);
                await tx.CommitAsync();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "Can not seed system defined measure units");
                await tx.RollbackAsync();
                throw;
            }
        }
        /// <summary>
        /// Matches each seed item to a stored row by SystemDefinedKey. Missing items are inserted
        /// as given. Existing rows are overwritten from the seed only when seedDataUpdate is true
        /// and are left alone otherwise. Base-unit links are applied after every seed item has been
        /// handled.
        /// </summary>
        private async Task SeedSystemDefinedAsync(PrisarelContext ctx, bool seedDataUpdate)
        {
            ProcessCheckManager.RaiseConditionalError(ctx == null, ErrorTypeEnum.DbContextIsRequired);

            IList<MeasureUnit> systemItems = new MeasureUnitDataSet().DataSet;

            foreach (var item in systemItems)
            {
                var existingUnit = await ctx.MeasureUnits
                    .Where(x => x.SystemDefinedKey == item.SystemDefinedKey)
                    .AsNoTracking()
                    .FirstOrDefaultAsync();

                if (existingUnit == null)
                {
                    existingUnit = item;
                    await ctx.AddAsyncExt(existingUnit);
                }
                else
                {
                    if (seedDataUpdate)
                    {
                        existingUnit.Name = item.Name;
                        existingUnit.LanguageId = item.LanguageId;
                        existingUnit.Deleted = item.Deleted;
                        existingUnit.CreateDate = DateTime.Now;
                        existingUnit.UpdateDate = DateTime.Now;
                        existingUnit.RecordScopeId = item.RecordScopeId;
                        existingUnit.SystemDefined = item.SystemDefined;
                        existingUnit.SystemDefinedKey = item.SystemDefinedKey;
                        existingUnit.Clone = item.Clone;
                        await ctx.UpdateAsyncExt(existingUnit);
                    }
                }
            }

            await UpdateBaseUnitsFromPredefinedMap(ctx);


        }

        /// <summary>
        /// For each unit name that has a base in the data set, loads the unit by exact name and
        /// sets its base unit id and multiplier from the map. Item1 of the map is the base unit's
        /// name and Item2 is the multiplier. If the base name matches no row, the id becomes null
        /// but the multiplier is still set. Units not found by name are skipped. All changed units
        /// are saved in one range update, which is skipped when none changed.
        /// </summary>
        private async Task UpdateBaseUnitsFromPredefinedMap(PrisarelContext ctx)
        {
            var sourceUnitNames = MeasureUnitDataSet.GetMeasureUnitNamesWithBase;
            var unitsWithMap = new List<MeasureUnit>();
            foreach (var mu in sourceUnitNames)
            {
                var baseUnitMap = MeasureUnitDataSet.GetBaseMeasureUnit(mu);

                var unit = await ctx.MeasureUnits.FirstOrDefaultAsync(x => x.Name == mu);
                if (unit != null)
                {
                    var baseUnit = await ctx.MeasureUnits.FirstOrDefaultAsync(x => x.Name == baseUnitMap.Item1);

                    unit.BaseMeasureUnitId = baseUnit?.Id;
                    unit.BaseMeasureUnitMultiplier = baseUnitMap.Item2;

                    unitsWithMap.Add(unit);
                }
            }
            if (unitsWithMap.Count > 0)
            {
                await ctx.UpdateRangeAsyncExt(unitsWithMap);
            }
        }
    }
}
