/*
 * Extension methods over PrisarelContext and DbContext that query, page, add, update, delete and
 * soft-delete entities, with each write method calling SaveChangesAsync at once. Reads on
 * soft-delete entities leave out rows whose Deleted flag is set, unless the caller asks for them.
 * Several writes detach the entity after saving, so the context stops tracking it. The logging
 * methods use a static DataChangeLogger that InitDataChangeLogger must set first: they collect
 * change records from the change tracker before saving and store them only if the save wrote rows.
 */
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;
using Bellavex.Restaurant.Data.Common;
using Bellavex.Restaurant.Data.Common.Interfaces;
using Bellavex.Restaurant.Entity;
using System.Data;
using System.Linq.Expressions;
using System.Reflection;

namespace Bellavex.Restaurant.Data;

public static class DbContextExtensions
{
    /// <summary>
    /// Static, so one logger is shared by every caller in the process; it stays null until
    /// InitDataChangeLogger runs, which the log writers and log readers below rely on.
    /// </summary>
    private static DataChangeLogger _dataChangeLogger { get; set; }

    public static void InitDataChangeLogger(this DataChangeLogger dataChangeLogger)
    {
        // Null is rejected, so the field is only ever set to a real instance.
        _dataChangeLogger = dataChangeLogger ?? throw new ArgumentNullException(nameof(dataChangeLogger));
    }

    /// <summary>
    /// Builds the query in steps: tracking switch, Deleted filter, includes by navigation path
    /// string, caller predicate, then an optional projection. Because fields maps TEntity to
    /// TEntity, the result is still a list of entities, holding whatever values the expression
    /// sets.
    /// </summary>
    public static async Task<List<TEntity>> GetAllAsync<TEntity>(this PrisarelContext context, string[] includes = null,
        Expression<Func<TEntity, TEntity>> fields = null, Expression<Func<TEntity, bool>> predicate = null,
        bool deletedRecord = false,
        bool noTracking = false) where TEntity : class, ISoftDeleteEntityWithIntKey
    {
        // Tracking is turned off only when noTracking is set; otherwise the returned entities
        // are tracked by the context.
        var query = context.Set<TEntity>().AsQueryable();

        if (noTracking) query = query.AsNoTracking();

        // With the default deletedRecord of false, soft-deleted rows are excluded; true returns
        // them as well.
        if (!deletedRecord)
            query = query.Where(x => !x.Deleted);

        if (includes is not null)
            foreach (var queryInclude in includes)
                query = query.Include(queryInclude);

        if (predicate is not null) query = query.Where(predicate);

        if (fields is not null) return await query.Select(fields).ToListAsync();

        return await query.ToListAsync();
    }

    /// <summary>
    /// Returns the first match or null. Note that isTracking defaults to true, the opposite sense
    /// of GetAllAsync's noTracking flag.
    /// </summary>
    public static async Task<TEntity> GetAsync<TEntity>(this PrisarelContext context, int id = 0,
        string[] includes = null, bool softDelete = false, Expression<Func<TEntity, bool>> whereExp = null,
        bool isTracking = true)
        where TEntity : class, ISoftDeleteEntityWithIntKey
    {
        var query = context.Set<TEntity>().AsQueryable();

        if (!isTracking) query = query.AsNoTracking();

        if (!softDelete) query = query.Where(x => !x.Deleted);

        if (whereExp is not null)
            query = query.Where(whereExp);

        if (includes is not null)
            foreach (var include in includes)
                query = query.Include(include);

        // An id of 0 or less skips the key filter, so with no whereExp the first non-deleted row
        // in database order comes back.
        if (id > 0) query = query.Where(x => x.Id == id);

        return await query.FirstOrDefaultAsync();
    }

    public static async Task<TEntity> AddAsyncExt<TEntity>(this PrisarelContext context, TEntity entity)
        where TEntity : class
    {
        await context.Set<TEntity>().AddAsync(entity);
        // SaveChangesAsync also writes any other pending changes in the context, so a positive
        // count shows that something was saved, not this entity alone; a count of zero returns
        // null.
        return await context.SaveChangesAsync() > 0 ? entity : null;
    }

    public static async Task<PaginationResult<List<TEntity>>> GetAllPaginedAsync<TEntity>(this DbContext context,
        IQueryable<TEntity> query,
        IPaginationParams prm) where TEntity : class
    {
        // Pass-through; neither method uses the context, only the query given.
        return await GetPaginatedAsync(context, query, prm);
    }

    public static async Task<PaginationResult<List<TEntity>>> GetPaginatedAsync<TEntity>(this DbContext context,
        IQueryable<TEntity> query,
        IPaginationParams prm) where TEntity : class
    {
        // Counted before paging, so the metadata holds the full total, not the size of the page.
        var totalDataSize = await query.CountAsync();


        var result = new PaginationResult<List<TEntity>>
        {
            Pagination = new PaginationMeta(totalDataSize, prm.Page, prm.PerPage)
        };
        // Page is 1-based: Page 3 with PerPage 10 gives skip 20 and returns rows 21 to 30.
        var skipCount = (prm.Page - 1) * prm.PerPage;
        result.Data = await query.Skip(skipCount).Take(prm.PerPage).ToListAsync();

        return result;
    }

    public static async Task<bool> AddRangeAsyncExt<TEntity>(this PrisarelContext context, List<TEntity> entity)
        where TEntity : class
    {
        await context.Set<TEntity>().AddRangeAsync(entity);
        // Success means the saved row count is at least the list size; related rows saved
        // alongside can raise the count, and an empty list gives 0 >= 0, which is true.
        return await context.SaveChangesAsync() >= entity.Count;
    }

    /// <summary>
    /// Lets callers chain optional filters without if-blocks; when condition is false the source is
    /// returned unchanged.
    /// </summary>
    public static IQueryable<TSource> WhereIf<TSource>(this IQueryable<TSource> source, bool condition,
        Expression<Func<TSource, bool>> predicate)
    {
        if (condition)
            return source.Where(predicate);
        return source;
    }

    public static async Task<List<TEntity>> AddRangeWithReturnEntityAsyncExt<TEntity>(this PrisarelContext context,
        List<TEntity> entities)
        where TEntity : class
    {
        await context.Set<TEntity>().AddRangeAsync(entities);
        var saves = await context.SaveChangesAsync();
        // Each entity is detached after saving, so later calls on this context can attach other
        // instances with the same keys; the same list objects are returned.
        entities.ForEach(x => { context.Entry(x).State = EntityState.Detached; });


        // Returns null when fewer rows were saved than entities were passed.
        return saves >= entities.Count ? entities : null;
    }

    public static async Task<TEntity> UpdateAsyncExt<TEntity>(this PrisarelContext context, TEntity entity)
        where TEntity : class
    {
        // Update marks the entity as Modified, so all of its columns are written, not only the
        // ones that changed.
        context.Set<TEntity>().Update(entity);
        var saves = await context.SaveChangesAsync();
        // The entity is detached whether or not the save wrote rows.
        context.EntityDetached(entity);
        return saves <= 0 ? null : entity;
    }

    public static async Task<bool> UpdateRangeAsyncExt<TEntity>(this PrisarelContext context,
        List<TEntity> entities)
        where TEntity : class
    {
        context.Set<TEntity>().UpdateRange(entities);
        var result = await context.SaveChangesAsync();
        entities.ForEach(i => { context.Entry(i).State = EntityState.Detached; });

        // Unlike AddRangeAsyncExt, any nonzero count counts as success.
        return result > 0;
    }

    public static async Task<bool> UpdateRangeAsyncExt<TEntity>(this PrisarelContext context,
        params TEntity[] entities)
        where TEntity : class
    {
        // A null array becomes a null list and is passed on as it is.
        return await context.UpdateRangeAsyncExt(entities?.ToList());
    }

    /// <summary>
    ///     Soft delete entity by updating Deleted column
    /// </summary>
    /// <param name="context"></param>
    /// <param name="entity"></param>
    /// <typeparam name="TEntity"></typeparam>
    public static async Task<bool> SoftDeleteAsync<TEntity>(this PrisarelContext context, TEntity entity)
        where TEntity : class, ISoftDeleteEntityWithIntKey
    {
        // Looks up a public property named Deleted on the runtime type; if there is none, it
        // returns false without saving.
        var p = entity.GetType().GetProperty("Deleted");
        if (p is null) return false;
        entity.Deleted = true;
        // Setting the state to Modified attaches an untracked entity and marks every property as
        // changed, so the whole row is written, not only Deleted.
        context.Entry(entity).State = EntityState.Modified;
        var rows = await context.SaveChangesAsync();
        context.EntityDetached(entity);
        return rows > 0;
    }

    public static async Task<bool> DeleteAsync<TEntity>(this PrisarelContext context, int id)
        where TEntity : class, IEntityWithIntKey
    {
        // FindAsync checks tracked entities first, then queries the database; this overload
        // removes the row outright, with no soft delete.
        var item = await context.Set<TEntity>().FindAsync(id);
        if (item is null) return false;
        context.Set<TEntity>().Remove(item);
        return await context.SaveChangesAsync() > 0;
    }

    public static async Task<bool> DeleteAsync<TEntity>(this PrisarelContext context, object id)
        where TEntity : class, IEntity
    {
        // Same removal, but the key can be of any type the entity uses.
        var item = await context.Set<TEntity>().FindAsync(id);
        if (item is null) return false;
        context.Set<TEntity>().Remove(item);
        return await context.SaveChangesAsync() > 0;
    }

    public static async Task<int> CountAsyncExt<TEntity>(this PrisarelContext context,
        Expression<Func<TEntity, bool>> predicate = null, bool deletedRecord = false)
        where TEntity : class, ISoftDeleteEntityWithIntKey
    {
        var query = context.Set<TEntity>().AsQueryable();

        // Deleted rows are filtered out unless deletedRecord is true.
        if (!deletedRecord) query = query.Where(x => !x.Deleted);
        if (predicate is not null) query = query.Where(predicate);
        return await query.AsNoTracking().CountAsync();
    }

    /// <summary>
    /// Returns null when TEntity is not part of the model.
    /// </summary>
    public static string GetTableName<TEntity>(this PrisarelContext context) where TEntity : class
    {
        var entityType = context.Model.FindEntityType(typeof(TEntity));
        return entityType?.GetTableName();
    }

    private static void EntityAttach<TEntity>(this PrisarelContext context, TEntity entity)
        where TEntity : class, ISoftDeleteEntityWithIntKey
    {
        context.Attach(entity);
    }


    /// <summary>
    ///     Update and log changes
    /// </summary>
    /// <param name="context"></param>
    /// <param name="entity"></param>
    /// <typeparam name="TEntity"></typeparam>
    public static async Task<TEntity> UpdateAndLogChangesAsync<TEntity>(this PrisarelContext context, TEntity entity)
        where TEntity : class
    {
        // Order matters: the entity must be marked Modified before the logger reads the change
        // tracker, and the records are built before SaveChangesAsync, after which the tracked
        // entries become Unchanged.
        context.Set<TEntity>().Update(entity);
        var tableName = context.GetTableName<TEntity>();
        var changeTracker = context.ChangeTracker;

        var records = _dataChangeLogger
            .LogUpdateAsync(changeTracker, tableName);
        var rows = await context.SaveChangesAsync();

        // When no rows were saved, it returns null without logging, and the entity stays tracked.
        if (rows <= 0) return default;

        await _dataChangeLogger.AddAsync(records, context);
        context.EntityDetached(entity);

        return entity;
    }

    public static async Task<bool> SoftDeleteAndLogChangesAsync<TEntity>(this PrisarelContext context, TEntity entity)
        where TEntity : class, ISoftDeleteEntityWithIntKey
    {
        // Deleted is set before Update, so the change tracker shows the flag among the modified
        // values when the logger reads it.
        entity.Deleted = true;
        var tableName = context.GetTableName<TEntity>();

        context.Set<TEntity>().Update(entity);

        var changeTracker = context.ChangeTracker;

        var records = _dataChangeLogger
            .LogDeleteAsync(changeTracker, tableName);
        var rows = await context.SaveChangesAsync();

        // On a save of zero rows, nothing is logged and the entity is left attached.
        if (rows <= 0)
            return false;

        await _dataChangeLogger.AddAsync(records, context);
        context.EntityDetached(entity);

        return true;
    }

    public static TEntity DetachedClone<TEntity>(this PrisarelContext context, TEntity entity)
        where TEntity : class
    {
        // Copies the tracked current values into a new instance that the context does not track;
        // only the property values held in CurrentValues are copied, not navigations.
        return context.Entry(entity)
            .CurrentValues
            .Clone()
            .ToObject() as TEntity;
    }

    public static void EntityDetached<TEntity>(this PrisarelContext context, TEntity entity)
        where TEntity : class
    {
        context.Entry(entity).State = EntityState.Detached;
    }

    /// <summary>
    /// Lets the context join a transaction opened elsewhere; null returns false and changes
    /// nothing.
    /// </summary>
    public static bool UseTransaction(this PrisarelContext context, IDbContextTransaction transaction)
    {
        if (transaction == null)
            return false;

        context.Database.UseTransaction(transaction.GetDbTransaction());

        return true;
    }

    public static DbContextTransactionWrapper BeginTransactionWrapper(this PrisarelContext context)
    {
        // Creating the wrapper is the whole step here; what it does with the context is defined in
        // DbContextTransactionWrapper.
        var result = new DbContextTransactionWrapper(context);

        return result;
    }

    public static DbContextTransactionWrapper BeginTransactionWrapper(this PrisarelContext context,
        IsolationLevel isolationLevel)
    {
        var result = new DbContextTransactionWrapper(context, isolationLevel);

        return result;
    }

    public static async Task<List<DataChangeLogEntry>> GetDataChangeLogsAsync(this PrisarelContext context,
        string recordTable, string id)
    {
        // Reads through the static logger, so InitDataChangeLogger must have run; the context
        // argument is not used.
        var result = await _dataChangeLogger.Get(recordTable, id);

        return result;
    }

    public static async Task<List<DataChangeLogEntry>> GetAllDataChangeLogsAsync(this PrisarelContext context,
        string recordTable)
    {
        // Same as above, for every log entry of the given table.
        var result = await _dataChangeLogger.GetAll(recordTable);

        return result;
    }
}
