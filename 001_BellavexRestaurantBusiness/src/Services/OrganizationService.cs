/*
 * Manages organization records: filtered list and single reads, creation with per-organization
 * system defaults, full update, partial patch and soft delete. Each public method builds its own
 * context from the factory and disposes it before returning, so no database state is shared
 * between calls. Reads filter the organization table, narrow it with the search text and the query
 * schema's filter, then project to a DTO shape, paged or as a full list. Creation runs in two
 * separate transactions: the organization first, then its seeded defaults, after which the detail
 * view is read back through GetAsync.
 */
#region
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Data.Common.Interfaces;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Services.Query;
using Bellavex.Restaurant.Business.Core;
using Bellavex.Restaurant.Business.Services.Validation;
using Bellavex.Restaurant.Business.Validation;
using Serilog;
using Bellavex.Restaurant.Business.Config;
using Bellavex.Restaurant.Entity;
using static Bellavex.Restaurant.Entity.Enums.ErrorTypeEnum;
using Bellavex.Restaurant.Utils;

#endregion

namespace Bellavex.Restaurant.Business.Services
{

    public class OrganizationService
    {
        /// <summary>
        /// Source of the short-lived contexts that every public method creates and disposes itself.
        /// </summary>
        private readonly DbContextFactory _factory;
        private readonly ValidatorManager _validator;
        private readonly AppConfig _config;
        /// <summary>
        /// Supplies the DTO projections and the config-aware filter that the list reads share.
        /// </summary>
        private readonly OrganizationQuery _querySchema;
        private readonly MenuService _menuService;
        private readonly ServingTypeService _servingTypeService;
        private readonly MeasureUnitService _measureUnitService;
        private readonly TextDataService _textDataService;
        private readonly PelvetroReportsService _pelvetroReportsService;
        /// <summary>
        /// Supplies the system record scope that a new organization is assigned in _AddAsync.
        /// </summary>
        private readonly OrganizationBehaviorManagement _management;
        /// <summary>
        /// Supplies the PermissionKey value given to each new organization.
        /// </summary>
        private readonly Crypto _crypto;

        public OrganizationService(Crypto crypto, ValidatorManager validator, DbContextFactory factory, AppConfig config, OrganizationBehaviorManagement management, 
            OrganizationQuery querySchema, MenuService menuService, ServingTypeService servingTypeService, MeasureUnitService measureUnitService, 
            TextDataService textDataService, PelvetroReportsService pelvetroReportsService)
        {
            _validator = validator;
            _crypto = crypto;
            _factory = factory;
            _querySchema = querySchema;
            _management = management;
            _config = config;
            _menuService = menuService;
            _servingTypeService = servingTypeService;
            _measureUnitService = measureUnitService;
            _textDataService = textDataService;
            _pelvetroReportsService = pelvetroReportsService;

        }
        /// <summary>
        /// Rows must have a Deleted flag equal to prm.Deleted, so passing true lists only deleted
        /// organizations. When Pagination is set, GetAllPaginedAsync builds the paged result.
        /// Otherwise the whole projected list is loaded and passed to CheckGetAllError.
        /// </summary>
        public async Task<ServiceResult<List<OrganizationDetailDto>>> GetAllDetailAsync(OrganizationGetAllParams prm)
        {
            PrisarelContext context = _factory.CreateDbContext();
            try
            {
                ServiceResult<List<OrganizationDetailDto>> result = new();
                
                IQueryable<Organization> query = context.Organizations.Where(x => x.Deleted == prm.Deleted);
                query = CheckParameter(prm,query);
                IQueryable<OrganizationDetailDto> data = _querySchema.SelectDetail(query);
                if (prm.Pagination)
                {
                    // Returning from inside try still runs the finally block, so the context is
                    // disposed only after the paged query has been awaited.
                    return result.LoadFromPaginationResult(await context.GetAllPaginedAsync(data, prm));
                }

                result.Data = await data.ToListAsync();
                result.Data.CheckGetAllError();
                return result;               
            }
            finally
            {
                await  context.DisposeAsync();
            }           
        }
        /// <summary>
        /// Same filter pipeline as GetAllDetailAsync, but with the key-value projection, which
        /// suits pickers and drop-downs.
        /// </summary>
        public async Task<ServiceResult<List<OrganizationKeyValueDto>>> GetAllKeyValueAsync(OrganizationGetAllParams prm)
        {
            PrisarelContext context = _factory.CreateDbContext();
            try
            {
                ServiceResult<List<OrganizationKeyValueDto>> result = new();
                
                IQueryable<Organization> query = context.Organizations.Where(x => x.Deleted == prm.Deleted).AsQueryable();
                query = CheckParameter(prm,query);
                IQueryable<OrganizationKeyValueDto> data = _querySchema.SelectKeyValue(query);
                if (prm.Pagination)
                {
                    return result.LoadFromPaginationResult(await context.GetAllPaginedAsync(data, prm));
                }

                result.Data = await data.ToListAsync();
                result.Data.CheckGetAllError();
                return result;               
            }
            finally
            {
                await  context.DisposeAsync();
            }           
        }
        /// <summary>
        /// Same filter pipeline as GetAllDetailAsync, but with the summary projection.
        /// </summary>
        public async Task<ServiceResult<List<OrganizationDto>>> GetAllSummaryAsync(OrganizationGetAllParams prm)
        {
            PrisarelContext context = _factory.CreateDbContext();
            try
            {
                ServiceResult<List<OrganizationDto>> result = new();
                
                IQueryable<Organization> query = context.Organizations.Where(x => x.Deleted == prm.Deleted).AsQueryable();
                query = CheckParameter(prm,query);
                IQueryable<OrganizationDto> data = _querySchema.SelectSummary(query);
                if (prm.Pagination)
                {
                    return result.LoadFromPaginationResult(await context.GetAllPaginedAsync(data, prm));
                }

                result.Data = await data.ToListAsync();
                result.Data.CheckGetAllError();
                return result;               
            }
            finally
            {
                await  context.DisposeAsync();
            }           
        }
        
        /// <summary>
        /// Both filters compose into one deferred query. The name substring filter applies only
        /// when Search is non-empty, so null and "" both skip it. After that the schema filter adds
        /// whatever prm and the config require.
        /// </summary>
        private IQueryable<Organization> CheckParameter(OrganizationGetAllParams prm, IQueryable<Organization> query)
        {
            
            if (!string.IsNullOrEmpty(prm.Search))
                query = query.Where(x => x.Name.Contains(prm.Search));

            query = _querySchema.Filter(query, prm, _config);
            
            return query;
        }
        
        
        /// <summary>
        /// Unlike the list reads, the Deleted flag is fixed to false here, so a soft-deleted
        /// organization is not found. FirstOrDefaultAsync yields null when no row matches, and
        /// CheckGetError deals with that null.
        /// </summary>
        public async Task<ServiceResult<OrganizationDetailDto>> GetAsync(int id)
        {
            PrisarelContext context = _factory.CreateDbContext();
            try
            {
                ServiceResult<OrganizationDetailDto> result = new();
                id.CheckIdError();
                
                IQueryable<Organization> query = context.Organizations.Where(x => x.Deleted == false && x.Id == id).AsQueryable();
                IQueryable<OrganizationDetailDto> data = _querySchema.SelectDetail(query);
                result.Data = await data.FirstOrDefaultAsync();
                result.Data.CheckGetError();
                return result;
            }
            finally
            {
                await context.DisposeAsync();
            }
        }
        /// <summary>
        /// validate is passed on to _AddAsync. The first transaction holds only the organization
        /// and its report group, and any failure there is logged, rolled back and rethrown. Seeding
        /// runs after that commit in its own context and transaction, so a seeding failure leaves
        /// the organization saved without its defaults.
        /// </summary>
        public async Task<ServiceResult<OrganizationDetailDto>> AddAsync(OrganizationCreateDto data, bool validate = true, bool systemDefined = false, bool seeding = false)
        {
            // Unlike the read methods, this context is released by await using when the method
            // exits, on both the normal and the exception path.
            await using PrisarelContext ctx = _factory.CreateDbContext();
            var transactionWrapper = ctx.BeginTransactionWrapper();

            ServiceResult<Organization> result;
            try
            {
                // save organization with rest behavior management
                result = await _AddAsync(ctx,data, validate, systemDefined);

                // commit
                await transactionWrapper.CommitAsync();
            }
            catch (System.Exception e)
            {
                // an error occurred while adding organization, rollback any changes
                Log.Error(e,"Can not add organization");
                await transactionWrapper.RollbackAsync();
                throw;
            }
            
            // organization saved, now add any system defaults which this organization requires;
            // the setup seeding run (seeding) adds them itself in its own later steps.
            if (!seeding)
                await SeedSystemDefinedDataAsync(result.Data.Id);
            // The result comes from a fresh context as a detail projection, not from the tracked
            // entity. This works because a new organization has Deleted false.
            return await GetAsync(result.Data.Id);
        }
        
        /// <summary>
        /// Add system defaults which will be limited by organization. It can not perform with standard system defaults.
        /// </summary>
        /// <param name="organizationId">Organization ID</param>
        /// <exception cref="System.Exception"> System defaults can't be added </exception>
        private async Task SeedSystemDefinedDataAsync(int organizationId)
        {
            // An id of 0 means there is no saved organization to seed for, so it is reported as
            // DataNotFound before any context is opened.
            ProcessCheckManager.RaiseConditionalError(organizationId == 0, DataNotFound, null);

            await using PrisarelContext ctx = _factory.CreateDbContext();
            var transactionWrapper = ctx.BeginTransactionWrapper();
            try
            {
                // system reports
                await _pelvetroReportsService.SeedForOrganizationAsync(ctx, organizationId);
                
                // Reports, menus, text data and serving types all share one context and
                // transaction, so if any one of them throws, all four roll back together.
                await _menuService.SeedSystemDefinedAsync(ctx, organizationId);
                await _textDataService.SeedSystemDefinedAsync(ctx, organizationId, false);
                await _servingTypeService.SeedSystemDefinedAsync(ctx, organizationId, false);
                
                // all others are saved, commit everything
                await transactionWrapper.CommitAsync();
            }
            catch (System.Exception e)
            {
                Log.Error(e,"Can not seed one or more organization related system defaults");
                await transactionWrapper.RollbackAsync();
                throw;
            }
        }
        
        
        /// <summary>
        /// Expects a caller-owned context and transaction, because it saves several times without
        /// committing. When validate is false, null goes to CheckValidation in place of a
        /// validation result. Every new organization gets IsBranch true and Deleted false, plus two
        /// fresh GUIDs: PermissionKey from the crypto helper and Key from Guid.NewGuid.
        /// </summary>
        private async Task<ServiceResult<Organization>> _AddAsync(PrisarelContext context,OrganizationCreateDto data, bool validate = true, bool systemDefined = false)
        {
	        ServiceResult<Organization> result = new();
	        context.CheckContextError();
            ProcessCheckManager.CheckValidation(validate ? this._validator.Validate<OrganizationCreateValidator>(data) : null);
            #region Create
            // CreateDate and UpdateDate come from two separate DateTime.Now calls in local time,
            // so they may differ by a few ticks.
            Organization organization = new()
            {
               Name = data.Name,
               CompanyId = data.CompanyId,
               Info = data.Info,
               WarehouseCode = data.WarehouseCode,
               DefaultLanguageId = data.DefaultLanguageId,
               DefaultCurrencyUnitId = data.DefaultCurrencyUnitId,
               Deleted = false,
               CreateDate = DateTime.Now,
               UpdateDate = DateTime.Now,
               SystemDefined = systemDefined,
               PermissionKey = _crypto.GetGuid(), 
               IsBranch = true,
               MovedOrderReprintMode = data.MovedOrderReprintMode,
               GenerateServeOrderNo = data.GenerateServeOrderNo,
               GeneratePacketOrderNo = data.GeneratePacketOrderNo,
               GenerateComeGetOrderNo = data.GenerateComeGetOrderNo,
               GenerateSelfServiceOrderNo = data.GenerateSelfServiceOrderNo,
               GenerateNamedServiceOrderNo = data.GenerateNamedServiceOrderNo,
               MaxOrderNoStart = data.MaxOrderNoStart,
               ServeMaxOrderNoStart = data.ServeMaxOrderNoStart,
               PacketMaxOrderNoStart = data.PacketMaxOrderNoStart,
               ComeGetMaxOrderNoStart = data.ComeGetMaxOrderNoStart,
               SelfServiceMaxOrderNoStart = data.SelfServiceMaxOrderNoStart,
               NamedServiceMaxOrderNoStart = data.NamedServiceMaxOrderNoStart,              
               LanguageForTranslate = new List<OrganizationLanguage>(),
               TrackStocks = data.TrackStocks,
               Key = Guid.NewGuid(),
            };
            
            // A null id list simply adds no translation languages. A duplicated id adds one
            // OrganizationLanguage row per occurrence.
            if (data.LanguageForTranslateIds != null)
                foreach (var id in data.LanguageForTranslateIds)
                    organization.LanguageForTranslate.Add(new OrganizationLanguage { LanguageId = id });            
            
            // The organization is added before the report group because the group reads
            // result.Data.Id, and it is checked with CheckSaveError first.
            result.Data = await context.AddAsyncExt(organization);
            result.Data.CheckSaveError();

            // A default report group is created for every new organization, keyed by the new
            // organization's Id.
            ReportGroup mainReportGroup = new ReportGroup
            {
                Name = "Genel",
                OrganizationId = result.Data.Id,
                Deleted = false
            };
            
            // The result of adding the report group is not checked the way the organization's is.
            await context.AddAsyncExt(mainReportGroup);

            var scope = this._management.SystemRecordScope();
            organization.Id = organization.Id;
            // The record scope is set after the insert, so a second write through UpdateAsyncExt
            // is needed to store it.
            organization.RecordScopeId = scope.RecordScopeId;

            result.Data = await context.UpdateAsyncExt(organization);
            result.Data.CheckUpdateError();

            // After CheckUpdateError passes on UpdateAsyncExt's return value, the caller receives
            // the local organization instance.
            result.Data = organization;
            return  result;
            #endregion
        }
        
        /// <summary>
        /// The id is checked before any context is created. The lookup has no Deleted filter, and
        /// validation runs only after the row has been found. DefaultLanguageId,
        /// DefaultCurrencyUnitId, SystemDefined and both keys are left as they were at creation.
        /// </summary>
        public async Task<ServiceResult<OrganizationDetailDto>> UpdateAsync(int id, OrganizationUpdateDto data)
        {
            id.CheckIdError();                
            PrisarelContext context = _factory.CreateDbContext();
            try
            {
                ServiceResult<Organization> result = new();
                // The Include loads the current translation languages, so the Clear below acts on
                // the tracked collection.
                IQueryable<Organization> query = context.Organizations
                    .Where(x => x.Id == id)
                    .Include(x => x.LanguageForTranslate);
                Organization organization = await query.FirstOrDefaultAsync();
                organization.CheckGetError();
                                
                ProcessCheckManager.CheckValidation(this._validator.Validate<OrganizationUpdateValidator>(data));
                
                #region Update
                organization.Name = data.Name;
                organization.CompanyId = data.CompanyId;
                organization.Info = data.Info;
                organization.WarehouseCode = data.WarehouseCode;
                organization.UpdateDate = DateTime.Now;
                
                // The translation languages are replaced as a whole: cleared here and rebuilt from
                // the ids below. A null id list therefore leaves the organization with no
                // languages at all.
                organization.LanguageForTranslate.Clear();
                organization.MovedOrderReprintMode = data.MovedOrderReprintMode;
                organization.GenerateServeOrderNo = data.GenerateServeOrderNo;
                organization.GeneratePacketOrderNo = data.GeneratePacketOrderNo;
                organization.GenerateComeGetOrderNo = data.GenerateComeGetOrderNo;
                organization.GenerateSelfServiceOrderNo = data.GenerateSelfServiceOrderNo;
                organization.GenerateNamedServiceOrderNo = data.GenerateNamedServiceOrderNo;
                organization.MaxOrderNoStart = data.MaxOrderNoStart;
                organization.ServeMaxOrderNoStart = data.ServeMaxOrderNoStart;
                organization.PacketMaxOrderNoStart = data.PacketMaxOrderNoStart;
                organization.ComeGetMaxOrderNoStart = data.ComeGetMaxOrderNoStart;
                organization.SelfServiceMaxOrderNoStart = data.SelfServiceMaxOrderNoStart;
                organization.NamedServiceMaxOrderNoStart = data.NamedServiceMaxOrderNoStart;
                organization.TrackStocks = data.TrackStocks;
                
                if (data.LanguageForTranslateIds != null)
                    foreach (var lid in data.LanguageForTranslateIds)
                        organization.LanguageForTranslate.Add(new OrganizationLanguage { LanguageId = lid });
                
                // UpdateAndLogChangesAsync both saves and logs the changes. The response is then
                // read back through GetAsync, which opens its own context.
                result.Data = await context.UpdateAndLogChangesAsync(organization);
                result.Data.CheckUpdateError();
                #endregion
                
                ServiceResult<OrganizationDetailDto> response = await GetAsync(organization.Id);
                return response;
            }
            finally
            {
                await  context.DisposeAsync();              
            }          
        }
            
        /// <summary>
        /// Only the nullable fields that carry a value are changed, so Deleted can be set to either
        /// value here, which also restores a deleted organization. If both fields are null, the
        /// update call still runs. The method returns nothing, and failures come only from the
        /// check helpers.
        /// </summary>
        public async Task PatchAsync(int id, OrganizationPatchParams prm)
        {
            PrisarelContext context = _factory.CreateDbContext();
            try
            {
                ServiceResult<Organization> result = new();
                id.CheckIdError();
                
                Organization organization = await context.GetAsync<Organization>(id);
                organization.CheckGetError();

                if (prm.Deleted.HasValue)
                {
                    organization.Deleted = prm.Deleted.Value;
                }
                if (prm.TrackStocks.HasValue)
                {
                    organization.TrackStocks = prm.TrackStocks.Value;
                }

                result.Data = await context.UpdateAndLogChangesAsync(organization);
                result.Data.CheckUpdateError();

            }
            finally
            {
                await  context.DisposeAsync();
            }           
        }
        
        /// <summary>
        /// The organization is loaded with softDelete: false and passed to SoftDeleteAsync, whose
        /// result is checked with CheckDeleteError. The returned result is the empty one created at
        /// the start, so its Data is never set.
        /// </summary>
        public async Task<ServiceResult<Organization>> DeleteAsync(int id)
        {
            PrisarelContext context = _factory.CreateDbContext();
            try
            {
                ServiceResult<Organization> result = new();
                id.CheckIdError();
                
                Organization organization = await context.GetAsync<Organization>(id,softDelete: false);
                organization.CheckGetError();

                (await context.SoftDeleteAsync(organization)).CheckDeleteError();

                return result;
            }
            finally
            {
                await  context.DisposeAsync();
            }           
        }
        
    }
}
