/*
 * Builds and reads an organization's end-of-day material consumption rows. AddAsync works on the
 * caller's context and gathers totals for the day's non-cancelled lines on end-of-day orders.
 * These come in three kinds: serving-recipe materials, the product itself for product and serving
 * pairs with no serving-recipe rows, and option (feature) recipe materials. Option totals are
 * either added onto a matching serving-recipe row or stored as rows of their own, and every row
 * becomes a MaterialTransaction. The two read methods each create their own context from the
 * factory and project through MaterialTransactionQuery.SelectSummary. The private queries filter
 * and join in the database, then group in memory after ToListAsync.
 */
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Business.Services.Query;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Services
{
    /// <summary>
    /// Holds only its two injected, read-only dependencies, so calls carry no state from one to the
    /// next.
    /// </summary>
    public class MaterialTransactionService
    {

        /// <summary>
        /// Used only by the two read methods; AddAsync works on the context it is given instead.
        /// </summary>
        private readonly DbContextFactory _factory;

        /// <summary>
        /// Supplies SelectSummary, the projection from MaterialTransaction entities to
        /// MaterialTransactionDto that both read methods use.
        /// </summary>
        private readonly MaterialTransactionQuery _querySchema;
        public MaterialTransactionService(DbContextFactory factory, MaterialTransactionQuery querySchema)
        {
            _factory = factory;
            _querySchema = querySchema;
        }

        // public method  
        public async Task<ServiceResult<List<MaterialTransactionDto>>> GetAllSummaryAsync(int organizationId, MaterialTransactionGetAllParams prm)
        {
            using PrisarelContext context = _factory.CreateDbContext();
            ServiceResult<List<MaterialTransactionDto>> result = new();
            // Only the organization is filtered here, so rows of every end-of-day for that
            // organization come back.
            var query = context.MaterialTransactions.Where(x => x.OrganizationId == organizationId).AsQueryable();

            var queryDto = _querySchema.SelectSummary(query);

            result.Data = await queryDto.ToListAsync();

            // The list goes to CheckGetAllError with the not-found error type; GetAllAsync has no
            // such step and returns an empty list as plain data.
            ProcessCheckManager.CheckGetAllError(result.Data, ErrorTypeEnum.MaterialTransactionNotFound);
            return result;
        }

        public async Task<ServiceResult<List<MaterialTransactionDto>>> GetAllAsync(int endOfDayId, int organizationId)
        {
            // The id is checked before any context is created.
            ProcessCheckManager.CheckIdError(endOfDayId);
            await using PrisarelContext context = _factory.CreateDbContext();
            ServiceResult<List<MaterialTransactionDto>> result = new();
            // Both ids must match, so an end-of-day id that belongs to another organization yields
            // an empty list.
            var query = context.MaterialTransactions.Where(x => x.EndOfDayId == endOfDayId && x.OrganizationId == organizationId).AsQueryable();
            var queryDto = _querySchema.SelectSummary(query);
            result.Data = await queryDto.ToListAsync();
            return result;
        }

        /// <summary>
        /// Serving-recipe rows are added first, then product-as-itself rows for any product and
        /// serving pair those rows do not cover. Both lists come from the same context, and a null
        /// or empty part is simply skipped.
        /// </summary>
        private async Task<List<OrderProductRecipes>?> GetOrderProductRecipe(int endOfDayId, int organizationId, PrisarelContext ctx)
        {
            List<OrderProductRecipes> result = new();

            var recipeItems = await GetMaterialRecipes(endOfDayId, organizationId, ctx);
            if (recipeItems?.Count > 0)
            {
                result.AddRange(recipeItems);
            }

            //ürün içerisinde bir servis seçilmiş ancak seçilmiş servisin içeriğinde bir reçete bulunmuyor ise, ürünün reçetesi getirilecektir.
            var productRecipes = await GetProductRecipes(endOfDayId, organizationId, ctx);
            // Matching uses ProductId and ServingId only. Example: if product 5 with serving 2 has
            // any recipe row, its product row is dropped; if product 5 with serving 3 has none,
            // that product row is kept.
            productRecipes = productRecipes?.Where(im => !(recipeItems?.Any(pi => pi.ProductId == im.ProductId && pi.ServingId == im.ServingId) ?? false))?.ToList();
            if (productRecipes?.Count > 0)
            {
                result.AddRange(productRecipes);
            }
            return result;
        }

        /// <summary>
        /// Pairs each non-cancelled line of an order in this end-of-day and organization, whose
        /// order has DoEndOfDay set, with every live recipe item of the line's serving. A line
        /// whose serving has no live items yields no rows here. Each pair contributes the item's
        /// Quantity once.
        /// </summary>
        private async Task<List<OrderProductRecipes>?> GetMaterialRecipes(int endOfDayId, int organizationId, PrisarelContext ctx)
        {
            // A join of the lines with the recipe items of their serving, rather than a nested
            // SelectMany, so the query needs no APPLY (which SQLite lacks); deleted recipes and
            // items consume nothing.
            var orderProductRecipes = await ctx.OrderProducts
                            .Where(x => x.Order.EndOfDayId == endOfDayId && x.Order.OrganizationId == organizationId && x.Order.DoEndOfDay && x.StatusId != (int)OrderItemStatusEnum.Canceled)
                            .Join(ctx.ServingRecipeItems.Where(i => !i.Deleted && !i.ServingRecipe.Deleted),
                                w => w.ServingId, i => i.ServingRecipe.ServingId, (w, i) => new
                            {
                                ProductId = w.ProductId,
                                ProductName = w.ProductName,
                                ProductErpIntegrationKey = w.Product.ErpIntegrationKey,
                                ServingId = w.ServingId,
                                ServingTypeName = w.ServingName,
                                MaterialId = i.MaterialId,
                                MaterialName = i.Material.Name,
                                MaterialErpIntegrationKey = i.Material.ErpIntegrationKey,
                                MeasureUnitId = i.Material.StockMeasureUnit.Id,
                                MeasureUnitName = i.Material.StockMeasureUnit.Name,
                                MeasureUnitErpIntegrationKey = i.Material.StockMeasureUnit.ErpIntegrationKey,
                                Quantity = i.Quantity
                            }).ToListAsync();

            // The group key holds every descriptive field, including the product and serving names
            // copied onto the order line, so differing names split one material into separate
            // rows. Example: two lines of product 7, serving 1, each with a 0.20 item of material
            // 3, give TotalQuantity 0.40 and ItemCount 2.
            return orderProductRecipes?
                .GroupBy(g =>
                new
                {
                    ProductId = g.ProductId,
                    ProductName = g.ProductName,
                    ProductErpIntegrationKey = g.ProductErpIntegrationKey,
                    ServingId = g.ServingId,
                    ServingTypeName = g.ServingTypeName,
                    MaterialId = g.MaterialId,
                    MaterialName = g.MaterialName,
                    MaterialErpIntegrationKey = g.MaterialErpIntegrationKey,
                    MeasureUnitId = g.MeasureUnitId,
                    MeasureUnitName = g.MeasureUnitName,
                    MeasureUnitErpIntegrationKey = g.MeasureUnitErpIntegrationKey

                })?
                .Select(y => new OrderProductRecipes
                {
                    ProductId = y.Key.ProductId,
                    ProductName = y.Key.ProductName,
                    ProductErpIntegrationKey = y.Key.ProductErpIntegrationKey,
                    ServingId = y.Key.ServingId,
                    ServingTypeName = y.Key.ServingTypeName,
                    MaterialId = y.Key.MaterialId,
                    MaterialName = y.Key.MaterialName,
                    MaterialErpIntegrationKey = y.Key.MaterialErpIntegrationKey,
                    MeasureUnitId = y.Key.MeasureUnitId,
                    MeasureUnitName = y.Key.MeasureUnitName,
                    MeasureUnitErpIntegrationKey = y.Key.MeasureUnitErpIntegrationKey,
                    TotalQuantity = y.Sum(q => q.Quantity),
                    ItemCount = y.Count(),
                    IsProductTran = false
                }).ToList();
        }

        /// <summary>
        /// Produces one row per line in which the product stands as its own material. MaterialId
        /// and the material names are the product's own, the unit is the stock unit of the
        /// serving's product, and the quantity is the serving's Value converted to decimal.
        /// </summary>
        private async Task<List<OrderProductRecipes>?> GetProductRecipes(int endOfDayId, int organizationId, PrisarelContext ctx)
        {
            var orderProductRecipes = await ctx.OrderProducts
                            .Include(x => x.Order)
                            .Include(x => x.Product)
                            .Include(x => x.Serving)
                            .Where(x => x.Order.EndOfDayId == endOfDayId && x.Order.OrganizationId == organizationId && x.Order.DoEndOfDay && x.StatusId != (int)OrderItemStatusEnum.Canceled)
                            .Select(z => new
                            {
                                ProductId = z.ProductId,
                                ProductName = z.ProductName,
                                ProductErpIntegrationKey = z.Product.ErpIntegrationKey,
                                ServingId = z.ServingId,
                                ServingTypeName = z.ServingName,
                                MaterialId = z.ProductId,
                                MaterialName = z.ProductName,
                                MaterialErpIntegrationKey = z.Product.ErpIntegrationKey,
                                MeasureUnitId = z.Serving.Product.StockMeasureUnit.Id,
                                MeasureUnitName = z.Serving.Product.StockMeasureUnit.Name,
                                MeasureUnitErpIntegrationKey = z.Serving.Product.StockMeasureUnit.ErpIntegrationKey,
                                Quantity = (decimal)z.Serving.Value,
                                IsProductTran = true
                            }).ToListAsync();
            // IsProductTran is true for every row here, so including it in the key splits nothing.
            // Example: three lines of one product and serving with Value 0.5 give TotalQuantity
            // 1.5 and ItemCount 3.
            return orderProductRecipes?
                    .GroupBy(g =>
                    new
                    {
                        ProductId = g.ProductId,
                        ProductName = g.ProductName,
                        ProductErpIntegrationKey = g.ProductErpIntegrationKey,
                        ServingId = g.ServingId,
                        ServingTypeName = g.ServingTypeName,
                        MaterialId = g.MaterialId,
                        MaterialName = g.MaterialName,
                        MaterialErpIntegrationKey = g.MaterialErpIntegrationKey,
                        MeasureUnitId = g.MeasureUnitId,
                        MeasureUnitName = g.MeasureUnitName,
                        MeasureUnitErpIntegrationKey = g.MeasureUnitErpIntegrationKey,
                        IsProductTran = g.IsProductTran
                    })?
                    .Select(y => new OrderProductRecipes
                    {
                        ProductId = y.Key.ProductId,
                        ProductName = y.Key.ProductName,
                        ProductErpIntegrationKey = y.Key.ProductErpIntegrationKey,
                        ServingId = y.Key.ServingId,
                        ServingTypeName = y.Key.ServingTypeName,
                        MaterialId = y.Key.MaterialId,
                        MaterialName = y.Key.MaterialName,
                        MaterialErpIntegrationKey = y.Key.MaterialErpIntegrationKey,
                        MeasureUnitId = y.Key.MeasureUnitId,
                        MeasureUnitName = y.Key.MeasureUnitName,
                        MeasureUnitErpIntegrationKey = y.Key.MeasureUnitErpIntegrationKey,
                        TotalQuantity = y.Sum(q => q.Quantity),
                        ItemCount = y.Count(),
                        IsProductTran = y.Key.IsProductTran
                    }).ToList();
        }


        /// <summary>
        /// Option totals are kept per product, serving, material and unit so they can be added onto
        /// matching serving-recipe rows, or stand as rows of their own where none matches.
        /// </summary>
        private async Task<List<OrderProductRecipes>?> GetOrderProductFeatureRecipe(int endOfDayId, int organizationId, PrisarelContext context)
        {
            // Joined on feature and serving rather than through nested SelectMany, so no APPLY
            // is needed; deleted recipes and items consume nothing.
            var orderProductTypeValueRecipes = await context.OrderProductFeatures
                                .Where(x => x.Products.Order.EndOfDayId == endOfDayId && x.Products.Order.OrganizationId == organizationId && x.Products.Order.DoEndOfDay && x.Products.StatusId != (int)OrderItemStatusEnum.Canceled)
                                .Join(context.FeatureServingRecipeItems.Where(i => !i.Deleted && !i.FeatureServingRecipe.Deleted),
                                     z => new { z.FeatureId, z.Products.ServingId },
                                     i => new { i.FeatureServingRecipe.FeatureId, i.FeatureServingRecipe.ServingId },
                                     (z, i) => new
                                     {
                                         ProductId = z.Products.ProductId,
                                         ProductName = z.Products.ProductName,
                                         ProductErpIntegrationKey = z.Products.Product.ErpIntegrationKey,
                                         ServingId = i.FeatureServingRecipe.ServingId,
                                         ServingTypeName = z.Products.ServingName,
                                         FeatureId = i.FeatureServingRecipe.FeatureId,
                                         MaterialId = i.MaterialId,
                                         MaterialName = i.Material.Name,
                                         MaterialErpIntegrationKey = i.Material.ErpIntegrationKey,
                                         MeasureUnitId = i.Material.StockMeasureUnit.Id,
                                         MeasureUnitName = i.Material.StockMeasureUnit.Name,
                                         MeasureUnitErpIntegrationKey = i.Material.StockMeasureUnit.ErpIntegrationKey,
                                         Quantity = i.Quantity
                                     }
                                ).ToListAsync();


            // Only product, serving, material and unit form the key, so quantities from different
            // options that use the same material are summed together. The names come from the
            // first row of each group. Example: two options each adding 0.05 of material 3 give
            // 0.10 with ItemCount 2. IsProductTran keeps its default of false.
            return orderProductTypeValueRecipes?
                .GroupBy(g => new
                {
                    ProductId = g.ProductId,
                    ServingId = g.ServingId,
                    MaterialId = g.MaterialId,
                    MeasureUnitId = g.MeasureUnitId
                })?
                .Select(y => new OrderProductRecipes
                {
                    ProductId = y.Key.ProductId,
                    ProductName = y.First().ProductName,
                    ProductErpIntegrationKey = y.First().ProductErpIntegrationKey,
                    ServingId = y.Key.ServingId,
                    ServingTypeName = y.First().ServingTypeName,
                    MaterialId = y.Key.MaterialId,
                    MaterialName = y.First().MaterialName,
                    MaterialErpIntegrationKey = y.First().MaterialErpIntegrationKey,
                    MeasureUnitId = y.Key.MeasureUnitId,
                    MeasureUnitName = y.First().MeasureUnitName,
                    MeasureUnitErpIntegrationKey = y.First().MeasureUnitErpIntegrationKey,
                    TotalQuantity = y.Sum(q => q.Quantity),
                    ItemCount = y.Count(),
                }).ToList();
        }



        /// <summary>
        /// Checks the context, then reads every recipe and option total through that same context
        /// before building any entity. Nothing here looks for rows already stored for the
        /// end-of-day, so each call builds a full new set.
        /// </summary>
        public async Task AddAsync(PrisarelContext context, int endOfDayId, int organizationId)
        {
            ProcessCheckManager.CheckContextError(context);
            // Run one after the other on the shared context rather than concurrently, since both
            // use the same context.
            var productRecipes = await GetOrderProductRecipe(endOfDayId, organizationId, context);
            // This call must finish before the filter below, which compares option rows against
            // the serving-recipe rows.
            var featureRecipes = await GetOrderProductFeatureRecipe(endOfDayId, organizationId, context);


            // An option's material that the serving recipe does not use is consumed on a row of its own.
            var featureOnlyRecipes = featureRecipes.Where(x => !productRecipes.Any(p => !p.IsProductTran && p.ProductId == x.ProductId && p.ServingId == x.ServingId &&
                p.MaterialId == x.MaterialId && p.MeasureUnitId == x.MeasureUnitId)).ToList();

            // Ends up with one entity per serving-recipe row, per product-as-itself row and per
            // option-only row.
            List<MaterialTransaction> materials = new();
            // Option-only rows are visited after all product rows. Through record value equality,
            // featureOnlyRecipes.Contains is true for them, so they take no second option total.
            foreach (var productItem in productRecipes.Concat(featureOnlyRecipes))
            {
                // Only the first matching option total is added. Option rows are grouped by
                // product, serving, material and unit, so at most one matches. Example: serving
                // recipe gives 0.30 of a material, options add 0.05, the stored total is 0.35.
                // A product counted as itself (its MaterialId is the product's id) takes none.
                var featureItem = productItem.IsProductTran || featureOnlyRecipes.Contains(productItem) ? null
                : featureRecipes.FirstOrDefault(x => x.ProductId == productItem.ProductId && x.ServingId == productItem.ServingId &&
                x.MaterialId == productItem.MaterialId && x.MeasureUnitId == productItem.MeasureUnitId);

                // Product-as-itself rows store a null MaterialId because their MaterialId field
                // holds the product id. ItemCount is taken from the product row only, so option
                // counts are not added to it, and CreateDate uses local time.
                materials.Add(new MaterialTransaction
                {
                    ProductId = productItem.ProductId,
                    ProductName = productItem.ProductName,
                    ProductErpIntegrationKey = productItem.ProductErpIntegrationKey,
                    MaterialId = productItem.IsProductTran ? null : productItem.MaterialId,
                    MaterialName = productItem.MaterialName,
                    MaterialErpIntegrationKey = productItem.MaterialErpIntegrationKey,
                    MeasureUnitId = productItem.MeasureUnitId,
                    MeasureUnitName = productItem.MeasureUnitName,
                    MeasureUnitErpIntegrationKey = productItem.MeasureUnitErpIntegrationKey,
                    ServingId = productItem.ServingId,
                    ServingTypeName = productItem.ServingTypeName,
                    EndOfDayId = endOfDayId,
                    OrganizationId = organizationId,
                    CreateDate = DateTime.Now,
                    TotalQuantity = (productItem.TotalQuantity) + (featureItem != null ? featureItem.TotalQuantity : 0),
                    ItemCount = productItem.ItemCount,
                    IsProductTran = productItem.IsProductTran
                });
            }

            // The whole list is handed to AddRangeAsyncExt on the caller's context in a single
            // call, and only after every row has been built.
            await context.AddRangeAsyncExt(materials);
        }



        #region MyRegion

        /// <summary>
        /// Declared as a record, so Equals and Contains compare every field by value; AddAsync
        /// relies on this when it checks featureOnlyRecipes.
        /// </summary>
        record OrderProductRecipes
        {
            public int ProductId;
            public string ProductName;
            public string ProductErpIntegrationKey;
            public int ServingId;
            public string ServingTypeName;
            /// <summary>
            /// For IsProductTran rows this holds the product id, which AddAsync replaces with null
            /// when it stores the row.
            /// </summary>
            public int MaterialId;
            public string MaterialName;
            public string MaterialErpIntegrationKey;
            public int MeasureUnitId;
            public string MeasureUnitName;
            public string MeasureUnitErpIntegrationKey;
            /// <summary>
            /// Sum of the recipe, serving or option quantities over the rows of the group.
            /// </summary>
            public decimal TotalQuantity;
            /// <summary>
            /// Counts joined rows in the group, which can exceed the number of order lines when a
            /// recipe lists the same material more than once.
            /// </summary>
            public int ItemCount;
            /// <summary>
            /// True only for rows from GetProductRecipes. It blocks any option addition and nulls
            /// MaterialId in AddAsync.
            /// </summary>
            public bool IsProductTran;
        }

        /// <summary>
        /// Holds just the product, serving, material and unit ids with a summed quantity, with no
        /// names or integration keys.
        /// </summary>
        record OrderProductFeatureRecipes
        {
            public int ProductId;
            public int ServingId;
            public int MaterialId;
            public int MeasureUnitId;
            public decimal TotalQuantity;
        }
        #endregion
    }
}
