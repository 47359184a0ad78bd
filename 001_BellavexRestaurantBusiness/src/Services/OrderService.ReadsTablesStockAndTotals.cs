using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Business.Services.Query;
using Bellavex.Restaurant.Business.Services.Stock;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity.Common.Result;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.Enums;
using Serilog;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Common;
using Bellavex.Restaurant.Utils;
#if FOREIGN_CODE
using Bellavex.Restaurant.Business.ProxyServices.Transaction;
using Bellavex.Restaurant.Business.Services.Params.Delete;
using Bellavex.Restaurant.Business.Shared.Services.Validation;
using Bellavex.Restaurant.Data.Dto.Transaction;
using Bellavex.Restaurants.Utils;
using Bellavex.Restaurant.Data.Common.Exceptions;
using Bellavex.Restaurant.Entity.Resources;
using Bellavex.Restaurant.Entity.Schema;
using BellavexCore.PriceEngine;
#endif

namespace Bellavex.Restaurant.Business.Services
{
    /// <summary>
    /// Reads orders, keeps table status and stock movements in step with order contents, and
    /// recalculates stored order totals. Each public method opens its own context from the factory.
    /// The private helpers work on a context the caller passes in.
    /// </summary>
    public partial class OrderService
    {


        public async Task<ServiceResult<List<OrderDto>>> GetAllPacketAsync(OrderGetAllParams prm)
        {
            using var context = _factory.CreateDbContext();
            var result = new ServiceResult<List<OrderDto>>();

            // Soft-deleted orders are always excluded before the caller's filters are applied.
            var query = context.Orders.Where(x => x.Deleted == false).AsQueryable();

            query = _querySchema.Filter(query, prm);

            // This is applied after the shared filter, so a type filter in the params cannot widen
            // the result beyond Packet orders.
            query = query.Where(y => y.OrderTypeId == (int)OrderTypeEnums.Packet);



            var queryOrder = _querySchema.Select(query);
            // The paged path returns its result without the empty-list check. Only the full list
            // goes through CheckGetAllError.
            if (prm.Pagination == true)
            {
                var queryResult = context.GetAllPaginedAsync(queryOrder, prm);
                return result.LoadFromPaginationResult(await queryResult);
            }
            else
            {
                result.Data = await queryOrder.ToListAsync();
                // The full, unpaged list is passed to CheckGetAllError with OrderNotFound.
                ProcessCheckManager.CheckGetAllError(result.Data, ErrorTypeEnum.OrderNotFound);
                return result;
            }
        }

        public async Task<ServiceResult<List<OrderDto>>> GetOrderWithProductsAsync(OrderGetAllParams prm,OrderTypeEnums orderType)
        {
            using var context = _factory.CreateDbContext();
            var result = new ServiceResult<List<OrderDto>>();

            var query = context.Orders.Where(x => x.Deleted == false).AsQueryable();

            query = _querySchema.Filter(query, prm);

            // The type filter from the argument is applied on top of whatever the params already
            // filter.
            query = query.Where(y => y.OrderTypeId == (int)orderType);



            var queryOrder = _querySchema.Select(query);
            if (prm.Pagination == true)
            {
                var queryResult = context.GetAllPaginedAsync(queryOrder, prm);
                return result.LoadFromPaginationResult(await queryResult);
            }
            else
            {
                result.Data = await queryOrder.ToListAsync();
                ProcessCheckManager.CheckGetAllError(result.Data, ErrorTypeEnum.OrderNotFound);
                return result;
            }
        }


        public async Task<ServiceResult<List<OrderDetailDto>>> GetAllDetailAsync(OrderGetAllParams prm)
        {
            using var context = _factory.CreateDbContext();
            var result = new ServiceResult<List<OrderDetailDto>>();

            var query = context.Orders.Where(x => x.Deleted == false).AsQueryable();

            query = _querySchema.Filter(query, prm);

             

            var queryOrder = _querySchema.SelectDetail(query);
            if (prm.Pagination == true)
            {
                var queryResult = context.GetAllPaginedAsync(queryOrder, prm);
                return result.LoadFromPaginationResult(await queryResult);
            }
            else
            {
                result.Data = await queryOrder.ToListAsync();
                ProcessCheckManager.CheckGetAllError(result.Data, ErrorTypeEnum.OrderNotFound);
                return result;
            }
        }

        public async Task<ServiceResult<List<OrderDto>>> GetAllSummaryAsync(OrderGetAllParams prm)
        {
            using var context = _factory.CreateDbContext();
            var result = new ServiceResult<List<OrderDto>>();

            var query = context.Orders.Where(x => x.Deleted == false).AsQueryable();

            query = _querySchema.Filter(query, prm);

            var queryOrder = _querySchema.SelectSummary(query);
            if (prm.Pagination == true)
            {
                var queryResult = context.GetAllPaginedAsync(queryOrder, prm);
                return result.LoadFromPaginationResult(await queryResult);
            }
            else
            {
                result.Data = await queryOrder.ToListAsync();
                ProcessCheckManager.CheckGetAllError(result.Data, ErrorTypeEnum.OrderNotFound);
                return result;
            }
        }

        public async Task<ServiceResult<OrderDetailDto>> GetAsync(int id, OrderGetParams prm = null)
        {
            // The id is checked before any context is opened.
            ProcessCheckManager.CheckIdError(id);
            
            using var context = _factory.CreateDbContext();
            var result = new ServiceResult<OrderDetailDto>();

            
           

            // Soft-deleted orders are not found, and CheckGetError reports them as OrderNotFound.
            var query = context.Orders.Where(x => x.Deleted == false && x.Id == id).AsQueryable();

            

            var queryOrder = _querySchema.SelectDetail(query);
            result.Data = await queryOrder.FirstOrDefaultAsync();

            ProcessCheckManager.CheckGetError(result.Data, ErrorTypeEnum.OrderNotFound);

            return result;
        }


        /// <summary>
        /// This overload never touches LastOrderEditDate. It returns null when the table is missing
        /// or its status is unchanged.
        /// </summary>
        private async Task<TableStatusEnums?> _UpdateTableStatusAsync(PrisarelContext ctx, int? tableId)
        {
            return await _UpdateTableStatusAsync(ctx, tableId, null, false);
        }

        private async Task<TableStatusEnums?> _UpdateTableStatusAsync(PrisarelContext ctx, int? tableId,
            DateTime? lastOrderEditDate, bool updateLastOrderEditDate = true, bool logChanges = false)
        {
            TableStatusEnums? updatedTableStatus = null;
            if (tableId != null)
            {
                var table = await ctx.Tables
                    .Where(t => t.Id == tableId)
                    .FirstOrDefaultAsync();
                if (table != null)
                {
                    // The latest order is the one with the highest Id, not the newest date, and
                    // cancelled, closed and deleted orders are skipped, so closing the last order
                    // frees the table. FirstOrDefaultAsync on an int projection yields 0 when no
                    // order matches.
                    var lastOrderId = await ctx
                        .Orders
                        .Where(o => o.TableId == tableId && o.OrderStatusId != (int)OrderStatusEnums.Canceled
                                    && o.OrderStatusId != (int)OrderStatusEnums.OrderClosed && o.OrderStatusId != (int)OrderStatusEnums.Deleted)
                        .OrderByDescending(o => o.Id)
                        .Select(o => o.Id)
                        .FirstOrDefaultAsync();

                    // Only items of that single latest order count. Cancelled items are left out,
                    // so an order whose items are all cancelled leaves the table Prepared.
                    var orderProds = await ctx.OrderProducts
                        .Where(op => op.OrderId == lastOrderId && op.StatusId != (int)OrderItemStatusEnum.Canceled)
                        .ToListAsync();

                    // Local function, so it is evaluated again at each use. A lastOrderId of 0
                    // means the table has no open order, and the table is Empty. A latest
                    // order with at least one non-cancelled item is Occupied. A latest order with
                    // no such items is Prepared.
                    TableStatusEnums tableStatus() =>
                        lastOrderId == 0
                            ? TableStatusEnums.Empty
                            : orderProds.Count > 0
                                ? TableStatusEnums.Full
                                : TableStatusEnums.OrderTaken;
                    
                    if (table.StatusEnum != tableStatus())
                    {
                        table.StatusId = (int)tableStatus();
                        updatedTableStatus = tableStatus();
                    }

                    // When the edit date is written, the current status is returned even if it did
                    // not change. Callers then get a non-null value whenever the date was updated.
                    if (updateLastOrderEditDate)
                    {
                        table.LastOrderEditDate = lastOrderEditDate;
                        updatedTableStatus = tableStatus();
                    }

                    // The table is saved even when neither status nor date changed. Update marks
                    // the entity modified, and a save that affects no row is treated as an error.
                    // With logChanges the changed columns also go to the data change log.
                    int tableUpdated;
                    if (logChanges)
                    {
                        tableUpdated = await ctx.UpdateAndLogChangesAsync(table) != null ? 1 : 0;
                    }
                    else
                    {
                        ctx.Update(table);
                        tableUpdated = await ctx.SaveChangesAsync();
                    }
                    if (tableUpdated == 0)
                    {
                        throw new Exception("Masa güncellenirken beklenmeyen hata.");
                    }
                }
            }
            return updatedTableStatus;
        } 
        
        private async Task 
            _CreateOrderProductStockTransactionsAsync(PrisarelContext ctx, List<OrderProduct> products, int endOfDayId, int organizationId)
        {
            var stockTransactions = new List<StockTransaction>();
            if (products?.Count > 0)
            {
                // Unit prices are loaded once and shared by every product in the list. A null or
                // empty list does nothing.
                var materialUnitPrices = await _stockService.GetMaterialUnitPrices(organizationId);
                foreach (var orderProduct in products)
                {
                    var orderProdStockTransactions = await _CreateOrderProductStockTransactionsAsync(
                        ctx,
                        orderProduct,
                        endOfDayId,
                        organizationId,
                        materialUnitPrices
                    );
                    stockTransactions.SafeAddRange(orderProdStockTransactions);
                }
                if (stockTransactions.Count > 0)
                {
                    // The movements are saved here, inside the caller's transaction.
                    await ctx.AddRangeAsyncExt(stockTransactions);
                }
            }
        }

        /// <summary>
        /// Stock movements of one sold line, built from the recipes of its serving and of its
        /// chosen features, the same recipes the end-of-day material totals read. The materials of
        /// the serving recipe and of each feature's recipe for that serving are booked as
        /// Consumption. A serving without a recipe books the product itself as Sales, by the
        /// serving's value. Every movement takes stock out, so its Quantity is negative.
        /// </summary>
        private async Task<List<StockTransaction>>
            _CreateOrderProductStockTransactionsAsync(PrisarelContext ctx, OrderProduct orderProduct, int endOfDayId, int organizationId, List<MaterialUnitPrice> materialUnitPrices = null)
        {
            var stockTransactions = new List<StockTransaction>();

            // Unit prices are loaded again for each product when the caller did not pass them
            // in.
            var materialUnitPrices2 = materialUnitPrices ?? await _stockService.GetMaterialUnitPrices(organizationId);
            var now = DateTime.Now;

            var addStockTransaction = (
                StockTransactionTypes transactionType,
                int? productId,
                int? materialId,
                int stockMeasureUnitId,
                decimal quantity) =>
            {
                // The price is matched on both material and unit. With no match, and for products,
                // the movement is booked without a price rather than failing.
                var materialUnitPrice = materialUnitPrices2
                    .FirstOrDefault(x => materialId != null && x.MaterialId == materialId && x.StockMeasureUnitId == stockMeasureUnitId);
                var exchangeRate = materialUnitPrice?.OrganizationCurrencyExchangeRate ?? 1m;
                return new StockTransaction
                {
                    Id = _guidGenerator.Create(),
                    StockTransactionType = transactionType,
                    ProductId = productId,
                    MaterialId = materialId,
                    OrderProductId = orderProduct.Id,
                    StockMeasureUnitId = stockMeasureUnitId,
                    UnitPrice = materialUnitPrice?.UnitPrice,
                    QuantityReceipt = quantity,
                    Quantity = -quantity,
                    TotalPrice = materialUnitPrice?.UnitPrice * quantity,
                    CurrencyTotalPrice = materialUnitPrice?.UnitPrice * quantity * exchangeRate,
                    OrganizationCurrencyExchangeRate = exchangeRate,
                    Description = $"Sipariş {orderProduct.OrderId}: {orderProduct.ProductName} {orderProduct.ServingName}",
                    EndOfDayId = endOfDayId,
                    TranDate = now,
                    CreatedByUserId = _currentUser.Id,
                    CreatedOn = now,
                    OrganizationId = organizationId
                };
            };

            var servingRecipeItems = await ctx.ServingRecipeItems
                .Include(x => x.Material)
                .Where(x => x.ServingRecipe.ServingId == orderProduct.ServingId && !x.ServingRecipe.Deleted && !x.Deleted)
                .AsNoTracking()
                .ToListAsync();

            foreach (var item in servingRecipeItems)
            {
                stockTransactions.Add(addStockTransaction(StockTransactionTypes.Consumption, null, item.MaterialId,
                    item.Material.StockMeasureUnitId, item.Quantity));
            }

            if (servingRecipeItems.Count == 0)
            {
                var serving = await ctx.Servings
                    .Include(x => x.Product)
                    .Where(x => x.Id == orderProduct.ServingId)
                    .AsNoTracking()
                    .FirstOrDefaultAsync();
                if (serving?.Product != null)
                {
                    stockTransactions.Add(addStockTransaction(StockTransactionTypes.Sales, serving.ProductId, null,
                        serving.Product.StockMeasureUnitId, serving.Value));
                }
            }

            // Only the recipe of a feature for this line's serving counts; a feature chosen
            // without a recipe for the serving consumes nothing.
            var featureIds = orderProduct.Features?.Select(x => x.FeatureId).ToList() ?? new List<int>();
            if (featureIds.Count > 0)
            {
                var featureRecipeItems = await ctx.FeatureServingRecipeItems
                    .Include(x => x.Material)
                    .Include(x => x.FeatureServingRecipe)
                    .Where(x => featureIds.Contains(x.FeatureServingRecipe.FeatureId)
                                && x.FeatureServingRecipe.ServingId == orderProduct.ServingId
                                && !x.FeatureServingRecipe.Deleted && !x.Deleted)
                    .AsNoTracking()
                    .ToListAsync();

                foreach (var item in featureRecipeItems)
                {
                    // A feature chosen twice on the line consumes its recipe twice.
                    var times = featureIds.Count(x => x == item.FeatureServingRecipe.FeatureId);
                    stockTransactions.Add(addStockTransaction(StockTransactionTypes.Consumption, null, item.MaterialId,
                        item.Material.StockMeasureUnitId, item.Quantity * times));
                }
            }

            return stockTransactions;
        }

        // The first commit's body, written for another code base's model (Product.UnitId, product types, FeatureProducts); replaced by the one above.
#if FOREIGN_CODE
        private async Task<List<StockTransaction>>
            _CreateOrderProductStockTransactionsAsync(PrisarelContext ctx, OrderProduct orderProduct, int endOfDayId, int organizationId, List<MaterialUnitPrice> materialUnitPrices = null)
        {
            return await Task.Run(async () =>
            {
                var stockTransactions = new List<StockTransaction>();

                // Unit prices are loaded again for each product when the caller did not pass them
                // in.
                var materialUnitPrices2 = materialUnitPrices ?? await _stockService.GetMaterialUnitPrices(organizationId);

                var addStockTransaction = (
                    StockTransactionTypeEnum transactionType,
                    Product product,
                    decimal quantity) => 
                {
                    // The price is matched on both material and unit. With no match the movement
                    // is booked at price 0 rather than failing.
                    var materialUnitPrice = materialUnitPrices2
                        .FirstOrDefault(x => x.MaterialId == product.Id && x.UnitId == product.UnitId);
                    return new StockTransaction
                    {
                        TransactionTypeEnum = transactionType,
                        MaterialId = product.Id,
                        OrganizationId = organizationId,
                        Quantity = quantity,
                        Price = materialUnitPrice?.Price ?? 0m,
                        OrderId = orderProduct.OrderId,
                        OrderProductId = orderProduct.Id,
                        RowIndex = orderProduct.RowIndex,
                        EndOfDayId = endOfDayId,
                        Date = DateTimeUtil.Now()
                    };
                };

                // Create StockTransaction for sold Product
                var product = orderProduct.Product;
                // Only Standard products book themselves. A Container books its Standard features
                // instead, and other types book nothing here.
                if (product.ProductTypeId == (int)ProductTypeEnum.Standard)
                {
                    var stockTransaction = addStockTransaction(
                        StockTransactionTypeEnum.Sales,
                        product,
                        orderProduct.Quantity
                    );
                    stockTransactions.Add(stockTransaction);
                }
                // Create StockTransaction for Standard SubProducts
                else if (product.ProductTypeId == (int)ProductTypeEnum.Container)
                {
                    orderProduct.Features.Where(x => x.Feature.ProductTypeId == (int)ProductTypeEnum.Standard)
                        .ForEach(x =>
                        {
                            var feaProd = x.Feature.ChildProduct;
                            // The stock quantity is the child's own quantity times the feature
                            // quantity. Example: a child quantity of 0.5 chosen twice books 1
                            // unit.
                            var quantity = feaProd.Quantity * x.Quantity;
                            var stockTransaction = addStockTransaction(
                                StockTransactionTypeEnum.Sales,
                                feaProd,
                                quantity
                            );
                            stockTransactions.Add(stockTransaction);
                        });
                }

                // Create StockTransaction for Standard Parents
                var parents = await ctx.FeatureProducts
                    .Include(x => x.Product)
                    .Where(x => x.ChildId == orderProduct.ProductId)
                    .ToListAsync();

                parents.Where(x => x.Product.ProductTypeId == (int)ProductTypeEnum.Standard)
                    .ForEach(x =>
                    {
                        var parentProduct = x.Product;
                        // A missing link quantity counts as 0. Example: a parent linked with
                        // quantity 2, on an order line of quantity 3, books 6 units of the parent.
                        var quantity = (x.Quantity ?? 0m) * orderProduct.Quantity;
                        var stockTransaction = addStockTransaction(
                            StockTransactionTypeEnum.Sales,
                            parentProduct,
                            quantity);
                        stockTransactions.Add(stockTransaction);
                    });

                return stockTransactions;
            });
        }
#endif

        private async Task<bool> _DeleteStockTransactionsOfOrderProductAsync(PrisarelContext ctx, int orderProductId)
        {
            var stockTransactions =
                await ctx.StockTransactions.Where(x => x.OrderProductId == orderProductId).ToListAsync();
            ctx.StockTransactions.RemoveRange(stockTransactions);
            // Returns false when there was nothing to delete, not only when the save fails.
            return (await ctx.SaveChangesAsync() > 0);
        }

        private async Task<bool> _DeleteStockTransactionsOfOrderAsync(PrisarelContext ctx, int orderId)
        {
            var orderProductIds = await ctx.OrderProducts
                .Where(x => x.OrderId == orderId)
                .Select(x => x.Id)
                .ToListAsync();
            // This covers every item of the order, cancelled ones included, and ignores movements
            // without an item.
            var stockTransactions =
                await ctx.StockTransactions
                .Where(x => x.OrderProductId != null)
                .Where(x => orderProductIds.Contains(x.OrderProductId.Value))
                .ToListAsync();
            ctx.StockTransactions.RemoveRange(stockTransactions);
            // As above, false also means the order had no stock movements.
            return (await ctx.SaveChangesAsync() > 0);
        }
        
        public async Task RecalculateOrderPricesAsync(int orderId)
        {
            using var ctx = _factory.CreateDbContext();
            // Any failure rolls back every change made during the recalculation. The exception is
            // then rethrown to the caller.
            var tx = ctx.BeginTransactionWrapper();
            try
            {
                await _RecalculateOrderPricesAsync(ctx, orderId);
                await tx.CommitAsync();
            }
            catch(Exception e)
            {
                Log.Error(e, "Error in _RecalculateOrderPricesAsync");
                await tx.RollbackAsync();
                throw;
            }
        }
        
        /// <summary>
        /// Recomputes the stored totals of the order from its lines and payments on the caller's
        /// context (see CalcOrderTotal); a missing order throws OrderNotFound.
        /// </summary>
        private async Task _RecalculateOrderPricesAsync(PrisarelContext ctx, int orderId)
        {
            await CalcOrderTotal(ctx, orderId);
        }

        // The first commit's body, written for another code base's model (its price engine, order and item totals); replaced by the one above.
#if FOREIGN_CODE
        private async Task _RecalculateOrderPricesAsync(PrisarelContext ctx, int orderId)
        {
            // Items and their features must be loaded here. The loop below reads Features for the
            // option price, and the missing order throws NotFoundException.
            var order = await ctx.Orders
                .Include(x => x.Priority)
                .Include(x => x.OrderProduct)
                .ThenInclude(x => x.Features).ThenInclude(x => x.Feature)
                .FirstOrDefaultAsync(x => x.Id == orderId)
                ?? throw new NotFoundException($"Order not found with ID {orderId}");
            
            // Tax key 0 matches the TaxTypeId of 0 set on every item. Prices are treated as
            // already including tax.
            var priceEngine = new OrderPriceEngine(new OrderConfig
            {
                TaxRates = new Dictionary<int, decimal> { {0, 0.18m} },
                IsTaxInclusive = true,
            });

            // Add product items
            foreach (var orderProduct in order.OrderProduct)
            {
                var productItem = new ProductItem
                {
                    Id = orderProduct.Id,
                    Name = orderProduct.Product.Name,
                    ItemTypeEnum = ItemTypeEnum.Product,
                    Quantity = orderProduct.Quantity,
                    BasePrice = orderProduct.Price,
                    OptionPrice = orderProduct.Features.Sum(x => x.AdditionalPrice),
                    TaxTypeId = 0,
                    TaxAmount = orderProduct.TaxAmount
                };
                priceEngine.AddItem(productItem);
            }

            // Apply discount
            if (order.Priority != null)
            {
                // A failure while building the discount is logged and swallowed. The totals are
                // then calculated and saved without that discount.
                try
                {
                    var discountId = 1;
                    var ruleId = 1;
                    // A percentage rate takes precedence. A fixed amount applies only when the
                    // rate is not positive, so at most one order-level discount is added.
                    if (order.Priority.Rate > 0)
                    {
                        // Rate is stored in percent and divided by 100 before being passed as
                        // Percentage.
                        var rate = order.Priority.Rate / 100;
                        priceEngine.AddDiscount(new Discount
                        {
                            Id = discountId++,
                            RuleId = ruleId++,
                            Name = order.Priority.Comment,
                            Percentage = rate,
                            Scope = DiscountScopeEnum.Order,
                        });
                    }
                    else if (order.Priority.Amount > 0)
                    {
                        var rule = new DiscountRule(order.Priority.Amount);
                        priceEngine.AddDiscount(new Discount
                        {
                            Id = discountId++,
                            RuleId = rule.Id,
                            Name = order.Priority.Comment,
                            Amount = rule.Amount,
                            Scope = DiscountScopeEnum.Order,
                        });
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, $"Indirim uygulanırken hata oluştu. OrderId: {order.Id}");
                }
            }

            // Calculate totals
            var totals = priceEngine.CalculateOrderTotals();
            // The discount total is taken from the order-level discount list. The tax total is the
            // sum over items.
            var discountTotal = totals.Discounts.Sum(x=>x.DiscountAmount);
            var taxTotal = totals.Items.Sum(x=>x.TaxAmount);
            var total = totals.FinalTotal;

            order.Total = total;
            order.DiscountTotal = discountTotal;
            order.TaxTotal = taxTotal;

            // Update order items
            foreach (var itemTotal in totals.Items)
            {
                if (itemTotal.ItemType == ItemTypeEnum.Product)
                {
                    // Items are matched back by Id, because ItemId comes from the OrderProduct Id
                    // set above. Items with no matching line are skipped.
                    var orderProduct = order.OrderProduct.FirstOrDefault(x => x.Id == itemTotal.ItemId);
                    if (orderProduct != null)
                    {
                        orderProduct.Total = itemTotal.FinalTotal;
                        orderProduct.DiscountTotal = itemTotal.DiscountAmount;
                        orderProduct.TaxTotal = itemTotal.TaxAmount;
                    }
                }
            }

            // Save changes
            await ctx.SaveChangesAsync();
        }
#endif
    }
}
