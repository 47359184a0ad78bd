/*
 * Creates and removes per-client default configuration rows for app clients. Each Add method loads
 * one organization's app clients whose license matches the activation key and is active and not
 * deleted, keeps one application type, and may narrow them to given client ids. It builds one
 * default config per client and hands the list to AddRangeAsyncExt, whose result goes to
 * ProcessCheckManager. The Delete methods load rows of a config entity type and remove them with
 * one SaveChangesAsync. Every operation has an overload that makes its own context and one that
 * uses the caller's context.
 */
using System.Runtime.CompilerServices;
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Data.Seed.Source;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Common.Result;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;

namespace Bellavex.Restaurant.Business.Services
{
    public class AppClientConfigService
    {
        /// <summary>
        /// Every overload without a context parameter creates a new context from this factory and
        /// disposes it before returning.
        /// </summary>
        private readonly DbContextFactory _factory;

        public AppClientConfigService(DbContextFactory factory)
        {
            _factory = factory;
        }

        // Garson varsayılan Ayarları ekler.
        // clientIds null ise tüm appClientlara garson config default
        // Eklenecek
        public async Task AddWaiterDefaultConfigsAsync(int organizationId, string activationKey, List<int> clientIds = null)
        {
            await using var ctx = _factory.CreateDbContext();
            // The overloads that take a context let a caller run several of these steps on one
            // shared PrisarelContext. This overload creates its own context and disposes it when
            // done.
            await AddWaiterDefaultConfigsAsync(organizationId, activationKey, ctx, clientIds);
        }

        /// <summary>
        /// An empty clientIds list does not mean no clients: like null, it adds defaults for every
        /// matching waiter client. Only a non-empty list narrows the set.
        /// </summary>
        public async Task AddWaiterDefaultConfigsAsync(int organizationId, string activationKey, PrisarelContext ctx, List<int> clientIds = null)
        {
            var defaultConfigs = (await ctx.AppClients
                .Where(x=>x.License.ActivationKey == activationKey)
                .Where(x=>!x.License.Deleted && x.License.Active && x.OrganizationId == organizationId)
                .Where(x=>x.OrganizationId == organizationId)
                .Where(x => x.ApplicationId == ApplicationDataSet.Ids.Waiter)
                .Where(x => !x.Deleted)
                .WhereIf(clientIds!=null && clientIds.Count > 0, x => clientIds.Contains(x.Id))
                .ToListAsync()).Select(client => PelvetroWaiterConfig.Default(client.Id)).ToList();

            ProcessCheckManager.CheckRangeSaveError(await ctx.AddRangeAsyncExt(defaultConfigs));
        }

        // Kasiyer varsayılan Ayarları ekler.
        // clientIds null ise tüm appClientlara kasiyer config default
        // Eklenecek
        public async Task AddCashierDefaultConfigsAsync(int organizationId, string activationKey, List<int> clientIds = null)
        {
            await using var ctx = _factory.CreateDbContext();
            await AddCashierDefaultConfigsAsync(organizationId, activationKey, ctx, clientIds);
        }

        /// <summary>
        /// Works like the waiter overload, but keeps only Cashier clients and builds
        /// PelvetroCashierConfig defaults.
        /// </summary>
        public async Task AddCashierDefaultConfigsAsync(int organizationId, string activationKey, PrisarelContext ctx, List<int> clientIds = null)
        {
            var defaultConfigs = (await ctx.AppClients
                .Where(x=>x.License.ActivationKey == activationKey)
                .Where(x=>!x.License.Deleted && x.License.Active && x.OrganizationId == organizationId)
                .Where(x=>x.OrganizationId == organizationId)
                .Where(x => x.ApplicationId == ApplicationDataSet.Ids.Cashier)
                .Where(x => !x.Deleted)
                .WhereIf(clientIds!=null && clientIds.Count > 0, x => clientIds.Contains(x.Id))
                .ToListAsync()).Select(client => PelvetroCashierConfig.Default(client.Id)).ToList();
            
            ProcessCheckManager.CheckRangeSaveError(await ctx.AddRangeAsyncExt(defaultConfigs));
        }

        // Numerator varsayılan Ayarları ekler.
        // clientIds null ise tüm appClientlara numerator config default
        // Eklenecek
        public async Task AddNumeratorDefaultConfigsAsync(int organizationId, string activationKey, List<int> clientIds = null)
        {
            await using var ctx = _factory.CreateDbContext();
            await AddNumeratorDefaultConfigsAsync(organizationId, activationKey, ctx, clientIds);
        }

        /// <summary>
        /// Works like the waiter overload, but keeps only Numerator clients and builds
        /// PelvetroNumeratorConfig defaults.
        /// </summary>
        public async Task AddNumeratorDefaultConfigsAsync(int organizationId, string activationKey, PrisarelContext ctx, List<int> clientIds = null)
        {
            var defaultConfigs = (await ctx.AppClients
                .Where(x=>x.License.ActivationKey == activationKey)
                .Where(x=>!x.License.Deleted && x.License.Active && x.OrganizationId == organizationId)
                .Where(x=>x.OrganizationId == organizationId)
                .Where(x => x.ApplicationId == ApplicationDataSet.Ids.Numerator)
                .Where(x => !x.Deleted)
                .WhereIf(clientIds!=null && clientIds.Count > 0, x => clientIds.Contains(x.Id))
                .ToListAsync()).Select(client => PelvetroNumeratorConfig.Default(client.Id)).ToList();

            ProcessCheckManager.CheckRangeSaveError(await ctx.AddRangeAsyncExt(defaultConfigs));
        }

        /// <summary>
        /// Varsayılan Ayarları sil.
        /// </summary>
        public async Task<ProcessResult> DeleteAppClientConfigAsync<TEntity>(List<int> clientIds) where TEntity : class, IAppClientConfig
        {
            await using var ctx = _factory.CreateDbContext();
            return await DeleteAppClientConfigAsync<TEntity>(clientIds, ctx);
        }

        /// <summary>
        /// Deletes the TEntity config rows of the given clients. When a caller passes a shared
        /// context, the SaveChangesAsync here also writes any other changes already pending on that
        /// context.
        /// </summary>
        public async Task<ProcessResult> DeleteAppClientConfigAsync<TEntity>(List<int> clientIds, PrisarelContext ctx)
            where TEntity : class, IAppClientConfig
        {
            // An empty list returns success without querying, so here empty means delete nothing,
            // the opposite of the Add methods.
            if (clientIds is { Count: 0 })
                return ProcessResult.Success();

            // RemoveRange needs the entities, so matching rows are loaded first, then deleted in
            // one save.
            var entities = await ctx.Set<TEntity>().Where(x => clientIds.Contains(x.AppClientId)).ToListAsync();
            // SaveChangesAsync runs only when rows were found, so CheckDeleteError never sees a
            // count from an empty delete.
            if (entities.Count > 0)
            {
                ctx.RemoveRange(entities);
                ProcessCheckManager.CheckDeleteError(
                    await ctx.SaveChangesAsync());
            }

            return ProcessResult.Success();
        }
        
        /// <summary>
        /// Varsayılan Ayarları sil.
        /// </summary>
        public async Task<ProcessResult> DeleteAllAppClientConfigs<TEntity>() where TEntity : class, IAppClientConfig
        {
            await using var ctx = _factory.CreateDbContext();
            return await DeleteAllAppClientConfigs<TEntity>(ctx);
        }
        /// <summary>
        /// Removes every TEntity row in the table, for all clients and organizations, because the
        /// query has no filter.
        /// </summary>
        public async Task<ProcessResult> DeleteAllAppClientConfigs<TEntity>(PrisarelContext context) where TEntity : class, IAppClientConfig
        {
            // A new ProcessResult is returned whether or not any rows were deleted.
            var result = new ProcessResult();
            var entities = await context.Set<TEntity>().ToListAsync();
            if (entities.Count > 0)
            {
                context.RemoveRange(entities);
                ProcessCheckManager.CheckDeleteError(
                    await context.SaveChangesAsync());
            }

            return result;
        }
    }
}
