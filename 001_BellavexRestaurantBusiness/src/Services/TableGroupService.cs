/*
 * Manages table groups: it lists them as summaries or key-value pairs, fetches one, creates,
 * renames, patches the Deleted and Active flags, reorders and soft-deletes them. Each public
 * method opens its own context from the factory and disposes it when it returns. The list methods
 * share one flow: filter on the Deleted flag, narrow with CheckParameter, project through the
 * query schema, then either paginate or load everything. Create and rename first check that the
 * name is unique among non-deleted groups, then re-read the saved row through GetAsync to return
 * the summary DTO.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Common.Dto.Predicate;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Business.Services.Query;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Common.Result;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Services
{
    public class TableGroupService
    {
        /// <summary>
        /// Creates a new context per call, so no tracked entities are shared between method calls.
        /// </summary>
        private readonly DbContextFactory _factory;
        private readonly TableGroupQuery _querySchema;

        public TableGroupService(DbContextFactory factory, TableGroupQuery querySchema)
        {
            _factory = factory;
            _querySchema = querySchema;
        }

        public async Task<ServiceResult<List<TableGroupDto>>> GetAllSummaryAsync(TableGroupParams prm)
        {
            await using var context = _factory.CreateDbContext();
            var result = new ServiceResult<List<TableGroupDto>>();
            // Deleted must equal prm.Deleted exactly, so a listing holds only deleted groups or
            // only live ones, never both.
            var data = context.TableGroups.Where(x => x.Deleted == prm.Deleted).AsQueryable();
            data = CheckParameter(prm, data);
            var query = _querySchema.SelectSummary(data);

            // The paged branch returns early, so CheckGetAllError runs only on the unpaged result.
            if (prm.Pagination)
            {
                var pagingResult = await context.GetAllPaginedAsync(query, prm);
                return result.LoadFromPaginationResult(pagingResult);
            }

            result.Data = await query.ToListAsync();
            ProcessCheckManager.CheckGetAllError(result.Data);

            return result;
        }
        
        /// <summary>
        /// Same flow as GetAllSummaryAsync but with the lighter key-value projection, for pickers
        /// and dropdowns.
        /// </summary>
        public async Task<ServiceResult<List<TableGroupKeyValueDto>>> GetAllKeyValueAsync(TableGroupParams prm)
        {
            await using var context = _factory.CreateDbContext();
            var result = new ServiceResult<List<TableGroupKeyValueDto>>();
            var data = context.TableGroups.Where(x => x.Deleted == prm.Deleted).AsQueryable();
            data = CheckParameter(prm, data);
            var query = _querySchema.SelectKeyValue(data);

            if (prm.Pagination)
            {
                var pagingResult = await context.GetAllPaginedAsync(query, prm);
                return result.LoadFromPaginationResult(pagingResult);
            }

            result.Data = await query.ToListAsync();
            ProcessCheckManager.CheckGetAllError(result.Data);

            return result;
        }

        /// <summary>
        /// A null or empty Search adds no name filter. Case sensitivity of the Contains match
        /// depends on how the database provider translates it. The schema's own Filter always runs
        /// afterwards.
        /// </summary>
        private IQueryable<TableGroup> CheckParameter(TableGroupParams prm, IQueryable<TableGroup> query)
        {
            if (!string.IsNullOrEmpty(prm.Search))
                query = query.Where(x => x.Name.Contains(prm.Search));

            query = _querySchema.Filter(query, prm);

            return query;
        }

        public async Task<ServiceResult<TableGroupDto>> GetAsync(int id)
        {
            ProcessCheckManager.CheckIdError(id);
            await using var context = _factory.CreateDbContext();
            var result = new ServiceResult<TableGroupDto>();

            // Soft-deleted groups are excluded, so an id that exists but is marked deleted comes
            // back as no data.
            var query = context.TableGroups.Where(x => x.Deleted == false && x.Id == id);
            var schema = _querySchema.SelectSummary(query);

            result.Data = await schema.FirstOrDefaultAsync();
            ProcessCheckManager.CheckGetError(result.Data);

            return result;
        }

        
        /// <summary>
        /// Loads each listed group with its own query, then saves all of them in one
        /// UpdateRangeAsyncExt call after the loop. Deleted groups are not filtered out and can be
        /// reordered. If an ItemId appears twice, the context returns the same tracked instance, so
        /// the later OrderDisplay wins.
        /// </summary>
        public async Task PatchOrderDisplay(OrderDisplayPatchDto data)
        {
            await using var context = _factory.CreateDbContext();
            var items = new List<TableGroup>();

            foreach (var item in data.Items)
            {
                var groupDb = await context.TableGroups.Where(x => x.Id == item.ItemId).FirstOrDefaultAsync();
                ProcessCheckManager.CheckGetError(groupDb, default(ErrorTypeEnum));
                groupDb.DisplayOrder = item.OrderDisplay;
                items.Add(groupDb);
            }

            await context.UpdateRangeAsyncExt(items);
        }

        /// <summary>
        /// The caller passes in its context so the check runs in the same unit of work. The
        /// comparison lowercases both sides and so ignores case, and only non-deleted groups count.
        /// A positive id excludes that group itself. Example: if group 5 is named "Terrace",
        /// renaming group 5 to "terrace" passes, but adding "TERRACE" raises
        /// TableGroupNameConflict.
        /// </summary>
        public async Task<ProcessResult> CheckNameAlreadyAsync(string name, PrisarelContext context, int id = 0)
        {
            var result = new ProcessResult();

            var query = context.TableGroups.Where(x => x.Deleted == false && x.Name.ToLower() == name.ToLower())
                .AsQueryable();
            if (id > 0)
                query = query.Where(x => x.Id != id);

            var exist = await query.FirstOrDefaultAsync();

            if (exist != null)
                ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.TableGroupNameConflict);

            return result;
        }

        public async Task<ServiceResult<TableGroupDto>> AddAsync(TableGroupCreateDto data)
        {
            await using var context = _factory.CreateDbContext();
            var result = new ServiceResult<TableGroup>();
            // No id is passed (default 0), so every live group, including any with the same name,
            // counts as a conflict.
            await CheckNameAlreadyAsync(data.Name, context);
            var model = new TableGroup
            {
                Name = data.Name,
                Deleted = false,
                CreateDate = DateTime.Now,
                UpdateDate = DateTime.Now,
                Active = data.Active
            };

            result.Data = await context.AddAsyncExt(model);
            ProcessCheckManager.CheckSaveError(result.Data);

            // Re-reads through GetAsync, which uses a separate context, to return the summary
            // projection rather than the entity.
            return await GetAsync(result.Data.Id);
        }

        public async Task<ServiceResult<TableGroup>> PatchAsync(int id, TableGroupPatchParams prm)
        {
            ProcessCheckManager.CheckIdError(id);
            await using var context = _factory.CreateDbContext();
            var result = new ServiceResult<TableGroup>();

            var tempTableGroup = await context.GetAsync<TableGroup>(id, null, true);
            ProcessCheckManager.CheckGetError(tempTableGroup);

            // Only supplied flags change and null leaves a field as it is; this can also restore a
            // deleted group. UpdateDate is not touched here, unlike in UpdateAsync.
            if (prm.Deleted.HasValue)
                tempTableGroup.Deleted = prm.Deleted.Value;

            if (prm.Active.HasValue)
                tempTableGroup.Active = prm.Active.Value;

            result.Data = await context.UpdateAndLogChangesAsync(tempTableGroup);
            ProcessCheckManager.CheckUpdateError(result.Data);

            return result;
        }

        public async Task<ServiceResult<TableGroupDto>> UpdateAsync(int id, TableGroupCreateDto data)
        {
            ProcessCheckManager.CheckIdError(id);
            await using var context = _factory.CreateDbContext();
            var result = new ServiceResult<TableGroup>();

            var tableGroup = await context.GetAsync<TableGroup>(id);
            ProcessCheckManager.CheckGetError(tableGroup);

            // Passing id lets the group keep its current name without conflicting with itself.
            await CheckNameAlreadyAsync(data.Name, context, id);

            tableGroup.Name = data.Name;
            tableGroup.UpdateDate = DateTime.Now;
            tableGroup.Active = data.Active;

            result.Data = await context.UpdateAndLogChangesAsync(tableGroup);
            ProcessCheckManager.CheckUpdateError(result.Data);

            return await GetAsync(result.Data.Id);
        }

        public async Task<ServiceResult<TableGroup>> Delete(int id)
        {
            ProcessCheckManager.CheckIdError(id);
            var result = new ServiceResult<TableGroup>();
            await using var context = _factory.CreateDbContext();

            var tableGroup = await context.GetAsync<TableGroup>(id);
            ProcessCheckManager.CheckGetError(tableGroup);

            // Marks the row deleted instead of removing it. The returned result has no Data set.
            var temp = await context.SoftDeleteAndLogChangesAsync(tableGroup);
            ProcessCheckManager.CheckDeleteError(temp);

            return result;
        }
    }
}
