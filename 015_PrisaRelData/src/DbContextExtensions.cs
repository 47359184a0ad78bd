using Microsoft.EntityFrameworkCore;
using PrisaRel.Data.Infrastructure;

namespace PrisaRel.Data
{
    public static class DbContextExtensions
    {
        public static DbContextTransactionWrapper BeginTransactionWrapper(this PrisarelContext context)
        {
            return new DbContextTransactionWrapper(context);
        }

        /// <summary>
        /// True when the save wrote at least one row.
        /// </summary>
        public static async Task<bool> AddAsyncExt<TEntity>(this PrisarelContext context, TEntity entity)
            where TEntity : class
        {
            await context.Set<TEntity>().AddAsync(entity);
            return await context.SaveChangesAsync() > 0;
        }

        /// <summary>
        /// True when the save wrote at least as many rows as the list holds.
        /// </summary>
        public static async Task<bool> AddRangeAsyncExt<TEntity>(this PrisarelContext context, List<TEntity> entities)
            where TEntity : class
        {
            await context.Set<TEntity>().AddRangeAsync(entities);
            return await context.SaveChangesAsync() >= entities.Count;
        }

        /// <summary>
        /// True when the save changed at least one row.
        /// </summary>
        public static async Task<bool> UpdateAsyncExt<TEntity>(this PrisarelContext context, TEntity entity)
            where TEntity : class
        {
            context.Set<TEntity>().Update(entity);
            return await context.SaveChangesAsync() > 0;
        }
    }
}
