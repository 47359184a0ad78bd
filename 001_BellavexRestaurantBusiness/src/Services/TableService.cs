/*
 * Manages restaurant tables: listing, fetching, creating, editing, reordering and soft-deleting
 * them. Every public method opens its own database context from the factory and disposes it on
 * return, so no entity or tracking state is shared between calls. Reads narrow the table set (the
 * deleted flag, the Show flag, a name search and TableQuery's filter) before TableQuery projects
 * rows into DTOs. Writes first run name-uniqueness and existence checks through
 * ProcessCheckManager, then save through the context's extension methods. Add and UpdateAsync
 * re-read the saved row through GetAsync so that callers get the same projection as single reads.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Common.Dto.Predicate;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Business.Services.Query;
using Bellavex.Restaurant.Business.Services.Validation;
using Bellavex.Restaurant.Business.Core;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Data.Common;
using Bellavex.Restaurant.Data.Common.Interfaces;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Bellavex.Restaurant.Business.Services
{
    public class TableService
    {
        /// <summary>
        /// Each call creates its own short-lived context from this factory instead of holding one
        /// for the service's lifetime.
        /// </summary>
        private readonly DbContextFactory _factory;
        /// <summary>
        /// Supplies the filter and the summary and key-value projections that the list methods and
        /// GetAsync share.
        /// </summary>
        private readonly TableQuery _querySchema;
        /// <summary>
        /// Only UpdateRangeAsync uses the validator.
        /// </summary>
        private readonly ValidatorManager _validator;
        /// <summary>
        /// Only AddRangeAsync uses AutoMapper; the other reads project through _querySchema
        /// instead.
        /// </summary>
        private readonly IMapper _mapper;
        
        public TableService(DbContextFactory factory, TableQuery querySchema, ValidatorManager validator, IMapper mapper)
        {
            _factory = factory;
            _querySchema = querySchema;
            _validator = validator;
            _mapper = mapper;
        }

        /// <summary>
        /// Lists tables whose Deleted flag equals prm.Deleted and whose Show flag is true,
        /// projected to the summary DTO, with optional pagination.
        /// </summary>
        public async Task<ServiceResult<List<TableDto>>> GetAllSummaryAsync(TableParams prm)
        {
            using var context = _factory.CreateDbContext();
            var result = new ServiceResult<List<TableDto>>();

            // Rows with Show false never appear here, even when prm.Deleted selects deleted
            // tables; AsNoTracking suits this read-only query.
            var query = context.Tables.Where(x => x.Deleted == prm.Deleted && x.Show == true).AsNoTracking().AsQueryable();
            // Filters are applied to the entity query before projection, so they can use any Table
            // column and still run as one database query.
            query = CheckParameter(prm, query);
            var projectedQuery = _querySchema.SelectSummary(query);

            // The paginated branch returns early, so CheckGetAllError runs only on the unpaginated
            // path.
            if (prm.Pagination)
            {
                var queryResult = await context.GetAllPaginedAsync(projectedQuery, prm);
                return result.LoadFromPaginationResult(queryResult);
            }
            result.Data = await projectedQuery.ToListAsync();

            ProcessCheckManager.CheckGetAllError(result.Data, ErrorTypeEnum.TableNotFound);

            return result;
        }

        /// <summary>
        /// Uses the same pipeline as GetAllSummaryAsync and differs only in the key-value
        /// projection, so filter changes belong in both or in CheckParameter.
        /// </summary>
        public async Task<ServiceResult<List<TableKeyValueDto>>> GetAllKeyValueAsync(TableParams prm)
        {
            using var context = _factory.CreateDbContext();
            var result = new ServiceResult<List<TableKeyValueDto>>();

            var query = context.Tables.Where(x => x.Deleted == prm.Deleted && x.Show == true).AsNoTracking().AsQueryable();
            query = CheckParameter(prm, query);
            var projectedQuery = _querySchema.SelectKeyValue(query);

            if (prm.Pagination)
            {
                var queryResult = await context.GetAllPaginedAsync(projectedQuery, prm);
                return result.LoadFromPaginationResult(queryResult);
            }
            result.Data = await projectedQuery.ToListAsync();

            ProcessCheckManager.CheckGetAllError(result.Data, ErrorTypeEnum.TableNotFound);

            return result;
        }
        /// <summary>
        /// Search is a substring match on Name, so "A1" matches both "A10" and "TA1"; a null or
        /// empty Search adds no condition, and TableQuery.Filter then applies the remaining
        /// parameters.
        /// </summary>
        private IQueryable<Table> CheckParameter(TableParams prm, IQueryable<Table> query)
        {
            if (!string.IsNullOrEmpty(prm.Search))
            {
                query = query.Where(x =>
                    x.Name.Contains(prm.Search)
                );

            }
            query = _querySchema.Filter(query, prm);
            return query;
        }

        /// <summary>
        /// Returns one table only if it is not deleted and has Show set; a hidden or deleted id
        /// gives null, which goes to CheckGetError as TableNotFound.
        /// </summary>
        public async Task<ServiceResult<TableDto>> GetAsync(int id)
        {
            // The id is checked before any context is opened.
            ProcessCheckManager.CheckIdError(id);
            using var context = _factory.CreateDbContext();
            var result = new ServiceResult<TableDto>();
            
            var query = context.Tables.Where(x => !x.Deleted && x.Id == id && x.Show == true).AsNoTracking().AsQueryable();
            var projectedQuery = _querySchema.SelectSummary(query);
            result.Data = await projectedQuery.FirstOrDefaultAsync();

            ProcessCheckManager.CheckGetError(result.Data, ErrorTypeEnum.TableNotFound);

            return result;
        }

        /// <summary>
        /// Compares names case-insensitively across all rows, including deleted and hidden ones,
        /// because there is no Deleted or Show condition. An id of 0 means a new table; any other
        /// id excludes that row, so renaming table 5 from "patio" to "Patio" does not clash with
        /// itself.
        /// </summary>
        public  async Task CheckNameAlreadyAsync(string name, int id = 0)
        {
            using var context = _factory.CreateDbContext();

            var query = await context.Tables.Where(x => (id == 0 || x.Id != id) && x.Name.ToLower().Equals(name.ToLower()))
                                                            .FirstOrDefaultAsync();
            if (query != null)
                ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.NameAlreadyExists);
        }
        /// <summary>
        /// Loads each listed table tracked and sets its DisplayOrder, one query per item. All rows
        /// are written together only after the loop, so a check that fails inside the loop leaves
        /// nothing saved.
        /// </summary>
        public async Task PatchOrderDisplay(OrderDisplayPatchDto data)
        {
            using var context = _factory.CreateDbContext();

            var items = new List<Table>();
            foreach (var item in data.Items)
            {
                var data_p = await context.Tables.Where(x => x.Id == item.ItemId).FirstOrDefaultAsync();
                ProcessCheckManager.CheckGetError(data_p);
                data_p.DisplayOrder = item.OrderDisplay;
                items.Add(data_p);
            }
            await context.UpdateRangeAsyncExt(items);
        }

        /// <summary>
        /// Checks the name, inserts the table, then re-reads it through GetAsync to return the
        /// summary DTO.
        /// </summary>
        public async Task<ServiceResult<TableDto>> Add(TableCreateDto data)
        {
            using var context = _factory.CreateDbContext();
            var result = new ServiceResult<Table>();

            //check table name already exist and delete flag
            await CheckNameAlreadyAsync(data.Name);
            // New tables start visible, not deleted, not combined and in the Empty status, with
            // creation and update set to the same time.
            Table table = new Table {
                Name = data.Name, 
                ChairCount = data.ChairCount, 
                TableGroupId = data.TableGroupId, 
                Deleted = false,
                CreateDate = DateTime.Now,
                UpdateDate = DateTime.Now,
                Active = data.Active,
                CombinedLog = null,
                CombinedId = null,
                Show = true,
                Combining = false,
                StatusEnum = TableStatusEnums.Empty
            };
            // The saved entity supplies the generated Id that the re-read needs.
            result.Data = await context.AddAsyncExt(table);
            ProcessCheckManager.CheckSaveError(result.Data);

            // The new row has Show true and Deleted false, so GetAsync's filter finds it.
            return await GetAsync(result.Data.Id);
        }

        /// <summary>
        /// Creates several tables in one save after checking every name against the database and
        /// against the other names in the same request.
        /// </summary>
        public async Task<ServiceResult<List<TableDto>>> AddRangeAsync(TableMultipleCreateDto data)
        {
            using var context = _factory.CreateDbContext();
            var result = new ServiceResult<List<TableDto>>();

            var tables = new List<Table>();
            foreach (var table in data.Tables)
            {
                //check table name already exist
                await CheckNameAlreadyAsync(table.Name);
                // Each entry matches itself, so a count above 1 means a duplicate inside the
                // batch; "T1" and "t1" together give 2 and raise NameAlreadyExists.
                if (data.Tables.Where(x => x.Name.ToLower().Equals(table.Name.ToLower())).ToList().Count > 1)
                {
                    ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.NameAlreadyExists);
                }
                tables.Add(new Table
                {
                    Name = table.Name,
                    ChairCount = table.ChairCount,
                    TableGroupId = table.TableGroupId,
                    Deleted = false,
                    CreateDate = DateTime.Now,
                    UpdateDate = DateTime.Now,
                    Active = table.Active,
                    Show = true,
                    Combining = false,
                    StatusId = TableStatusEnums.Empty.GetHashCode(),
                    CombinedLog = null,
                    CombinedId = null
                });
            }
            
            
            // The insert happens only after every name has passed, so a duplicate anywhere in the
            // batch stops all of the inserts.
            ProcessCheckManager.CheckSaveError(await context.AddRangeAsyncExt(tables));
            // The returned list comes from GetAllAsync<Table>, whatever set that returns, and is
            // not built from the tables list just added.
            var addedTables = await context.GetAllAsync<Table>();
            result.Data = _mapper.Map<List<TableDto>>(addedTables);

            return result;
        }

        /// <summary>
        /// Changes only the Deleted and Active flags that are non-null in prm; a null flag keeps
        /// its stored value, and UpdateDate is left unchanged.
        /// </summary>
        public async Task<ServiceResult<Table>> PatchAsync(int id, TablePatchParams prm)
        {
            ProcessCheckManager.CheckIdError(id);
            using var context = _factory.CreateDbContext();
            var result = new ServiceResult<Table>();
            
            var _table = await context.GetAsync<Table>(id, null, true);
            ProcessCheckManager.CheckGetError(_table, ErrorTypeEnum.TableNotFound);

            if (prm.Deleted != null)
                _table.Deleted = (bool)prm.Deleted;

            if (prm.Active != null)
                _table.Active = (bool)prm.Active;

            result.Data = await context.UpdateAndLogChangesAsync(_table);
            ProcessCheckManager.CheckUpdateError(result.Data);

            return result;
        }

        /// <summary>
        /// Replaces name, chair count, group and Active, and stamps UpdateDate. The existence check
        /// comes before the name check, so a missing id reports TableNotFound rather than a name
        /// clash.
        /// </summary>
        public async Task<ServiceResult<TableDto>> UpdateAsync(int id, TableUpdateDto data)
        {
            ProcessCheckManager.CheckIdError(id);
            using var context = _factory.CreateDbContext();
            var result = new ServiceResult<Table>();
            
            var table = await context.GetAsync<Table>(id);
            ProcessCheckManager.CheckGetError(table, ErrorTypeEnum.TableNotFound);
            //check table name already exist
            await CheckNameAlreadyAsync(data.Name, id);

            table.Name = data.Name;
            table.UpdateDate = DateTime.Now;
            table.Active = data.Active;
            table.ChairCount = data.ChairCount;
            table.TableGroupId = data.TableGroupId;

            result.Data = await context.UpdateAndLogChangesAsync(table);
            ProcessCheckManager.CheckUpdateError(result.Data);

            // The re-read uses GetAsync's filter, so a table that is hidden or deleted is saved
            // but then reported as not found.
            return await GetAsync(result.Data.Id);
        }

        /// <summary>
        /// Validates the whole request first, then loads and edits each table with one query per
        /// row, and saves them all at once.
        /// </summary>
        public async Task<ServiceResult<List<Table>>> UpdateRangeAsync(TableMultipleUpdateDto data)
        {
            var result = new ServiceResult<List<Table>>(); 
            using var context = _factory.CreateDbContext();

            ProcessCheckManager.CheckValidation(_validator.Validate<TableMultipleUpdateValidator>(data));

            var updatedTables = new List<Table>();
            foreach (var table in data.Tables)
            {
                // Each row is loaded first and only the listed fields are changed; every other
                // column keeps its stored value when the range update is written.
                var updatedTable = await context.Tables.Where(x => x.Id == table.Id).FirstOrDefaultAsync();
                ProcessCheckManager.CheckGetError(updatedTable, ErrorTypeEnum.TableNotFound);
                updatedTable.Name = table.Name;
                updatedTable.ChairCount = table.ChairCount;
                updatedTable.TableGroupId = table.TableGroupId;
                updatedTable.UpdateDate = DateTime.Now;
                updatedTable.Active = table.Active;
                updatedTables.Add(updatedTable);
            }
            // The result holds the output of GetAllAsync<Table> instead of only the edited rows.
            ProcessCheckManager.CheckUpdateError(await context.UpdateRangeAsyncExt(updatedTables));
            result.Data = await context.GetAllAsync<Table>();
            return result;
        }

        /// <summary>
        /// Soft-deletes one table after checking the id and its existence; the returned result
        /// carries no Data.
        /// </summary>
        public async Task<ServiceResult<Table>> DeleteAsync(int id)
        {
            ProcessCheckManager.CheckIdError(id);
            var result = new ServiceResult<Table>();
            using var context = _factory.CreateDbContext();

            var table = await context.GetAsync<Table>(id);
            ProcessCheckManager.CheckGetError(table, ErrorTypeEnum.TableNotFound);
            ProcessCheckManager.CheckDeleteError(await context.SoftDeleteAndLogChangesAsync(table));

            return result;
        }
        /// <summary>
        /// Loads and soft-deletes each id in turn, calling the soft-delete inside the loop rather
        /// than batching it afterwards; the returned result carries no Data.
        /// </summary>
        public async Task<ServiceResult<Table>> DeleteRangeAsync(TableMultipleDeleteDto data)
        {
            var result = new ServiceResult<Table>();
            using var context = _factory.CreateDbContext();
            
            foreach (var tableId in data.TableIds)
            {
                var table = await context.GetAsync<Table>(tableId);
                ProcessCheckManager.CheckDeleteError(await context.SoftDeleteAndLogChangesAsync(table));
            }

            return result;
        }
    }
}
