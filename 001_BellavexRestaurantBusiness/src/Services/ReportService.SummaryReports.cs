/*
 * Builds summary reports for a restaurant organization: per-day sales totals, order breakdowns by
 * status and order type, a list of orders that involve ready products, and stock and stock-receipt
 * quantity summaries per product. Every method reads through this.context, and
 * ReportSummaryOrdersAsync also uses this.mapper to turn order product entities into report DTOs.
 * No method calls another, so they can be used in any order. Most methods wrap their work in a
 * ServiceResult<object> whose Data is an anonymous object, and they turn any exception into an
 * error code and messages instead of throwing. Aggregation happens partly in SQL and partly in
 * memory after ToList, so where a query is materialized decides which steps run on the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using AutoMapper;
using AutoBogus;
using Stimulsoft.Report;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Enums;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Data;

namespace Bellavex.Restaurant.Business.Services
{
    public partial class ReportService
    {
        /// <summary>
        /// Returns one row per order status type that passes the optional status filter, with order
        /// counts and payment totals split into five order type columns. Rows start from
        /// SumOrderTypePayments. The day's order products for the organization are left-joined by
        /// status type, payments by order id and payment types by payment type, so each combination
        /// becomes one row. The grouping and the per-type sums run in memory after ToListAsync.
        /// </summary>
        public async Task<List<SumOrderTypePaymentDto>> SumOrderTypePaymentAsync(ParameterExpression parameter, String filter, int organizationId, int? endOfDayId = null, int? orderStatusId = null)
        {
            // This is still an IQueryable, and nothing is read until the join below is awaited.
            // Order products are limited to the given end-of-day and organization. Each row
            // carries its order's type and status type so it can be matched to a status row.
            var orderProducts = this.context.OrderProducts
                .Where(x => x.EndOfDayId == endOfDayId && x.Order.OrganizationId == organizationId)
                .Select(x => new
                {
                    x.Order.OrderId,
                    x.Order.OrderTypeId,
                    x.Order.OrderType.OrderTypeName,
                    x.Order.OrderStatus.OrderStatusName,
                    x.Order.OrderStatus.OrderStatusType.OrderStatusTypeId,
                    x.Amount
                });

            // DefaultIfEmpty turns each join into a left join, so status type rows with no
            // matching order products are kept. When orderStatusId is null, the where clause is
            // always true and all status types come through.
            var query = await (from s in this.context.SumOrderTypePayments
                           from o in orderProducts.Where(x => x.OrderStatusTypeId == s.OrderStatusTypeId).DefaultIfEmpty()
                           from p in this.context.Payments.Where(x => o.OrderId == x.OrderId).DefaultIfEmpty()
                           from i in this.context.PaymentTypes.Where(x => x.PaymentTypeId == p.PaymentTypeId).DefaultIfEmpty()
                           where (orderStatusId != null ? s.OrderStatusTypeId == orderStatusId : true)
                           select new
                           {
                               // OrderCount takes the order product row's Amount and TotalPrice
                               // takes the joined payment's Amount, so the two columns come from
                               // different tables.
                               OrderStatusId = s.OrderStatusTypeId,
                               OrderStatusName = s.OrderStatusTypeName,
                               o.OrderTypeName,
                               o.OrderTypeId,
                               TotalPrice = p.Amount,
                               OrderCount = o.Amount,
                           }).ToListAsync();

            // Order type ids 1 to 5 feed the Serve, Packet, ComeGetIt, SelfService and
            // NamedService columns in that order. Rows with any other order type id count toward
            // no column, and a type with no rows sums to 0. For example, a status group holding
            // rows of type 2 with Amount 3 and 1 gets PacketOrderCount 4.
            return query
            .GroupBy(x => new { x.OrderStatusId, x.OrderStatusName })
            .Select(g => new SumOrderTypePaymentDto()
            {
                OrderStatusId = g.Key.OrderStatusId,
                OrderStatusName = g.Key.OrderStatusName,
                ComeGetItOrderCount = g.Where(x => x.OrderTypeId == 3).Sum(x => x.OrderCount),
                ComeGetItTotalPrice = g.Where(x => x.OrderTypeId == 3).Sum(x => x.TotalPrice),
                SelfServiceOrderCount = g.Where(x => x.OrderTypeId == 4).Sum(x => x.OrderCount),
                SelfServiceTotalPrice = g.Where(x => x.OrderTypeId == 4).Sum(x => x.TotalPrice),
                NamedServiceOrderCount = g.Where(x => x.OrderTypeId == 5).Sum(x => x.OrderCount),
                NamedServiceTotalPrice = g.Where(x => x.OrderTypeId == 5).Sum(x => x.TotalPrice),
                PacketOrderCount = g.Where(x => x.OrderTypeId == 2).Sum(x => x.OrderCount),
                PacketTotalPrice = g.Where(x => x.OrderTypeId == 2).Sum(x => x.TotalPrice),
                ServeOrderCount = g.Where(x => x.OrderTypeId == 1).Sum(x => x.OrderCount),
                ServeTotalPrice = g.Where(x => x.OrderTypeId == 1).Sum(x => x.TotalPrice),
            }).ToList();
        }

        /// <summary>
        /// Returns one page of end-of-day summaries for an organization, each with sold, discounted
        /// and cancelled totals computed from that day's order products. The whole projection is
        /// one database query. The optional dynamic filter is applied to the projected
        /// SummaryOfDaysDto, so it can test computed fields such as OrderCount.
        /// </summary>
        public async Task<ServiceResult<object>> ReportSummaryDaysAsync(int organizationId, ParameterExpression parameter, String filter, String sorting, Int32 currentPage, Int32 pageItemCount)
        {
            // Data stays unset when an exception is caught, so callers check ErrorCode first.
            var result = new ServiceResult<object>();

            // The try covers running the query as well as building it, because the query only
            // executes at Count and ToList inside this block.
            try
            {
                // Only non-deleted end-of-day records of the organization are listed.
                // sumOrderStatuses holds the day's products of orders whose status type is
                // Cancelled, and sumPayments holds those with any other status type. Both drop
                // orders whose status name is CancelledWithoutPayment, so those orders appear in
                // neither set.
                IQueryable<SummaryOfDaysDto> query =
                (from s in this.context.EndOfDays
                 where (!s.IsDeleted && s.OrganizationId == organizationId)
                 let sumOrderStatuses = this.context.OrderProducts.Where(x => x.EndOfDayId == s.EndOfDayId && x.Order.OrderStatus.OrderStatusType.OrderStatusTypeId == (short)OrderStatusTypes.Cancelled && x.Order.OrderStatus.OrderStatusName != OrderStatuses.CancelledWithoutPayment)
                 let sumPayments = this.context.OrderProducts.Where(x => x.EndOfDayId == s.EndOfDayId && x.Order.OrderStatus.OrderStatusType.OrderStatusTypeId != (short)OrderStatusTypes.Cancelled && x.Order.OrderStatus.OrderStatusName != OrderStatuses.CancelledWithoutPayment)
                 select new SummaryOfDaysDto()
                 {
                     // Example: a day with active rows of Amount 2 and 3 and SalePrice 10 and 15,
                     // plus one cancelled row of Amount 1 and SalePrice 5, gives Count 5,
                     // DiscountPrice 25, CancelledOrderCount 1, CancelledOrderTotalPrice 5,
                     // OrderCount 6 and OrderTotalPrice 30. Person comes from the order of the
                     // first order product of that day that the database returns.
                     EndOfDayId = s.EndOfDayId,
                     StartOfDay = s.StartOfDay,
                     EndOfDay = s.EndOfDay,
                     BeforeTotalPrice = sumPayments.Sum(x => x.Price),
                     Count = sumPayments.Sum(x => x.Amount),
                     Discount = sumPayments.Sum(x => x.Discount),
                     DiscountPrice = sumPayments.Sum(x => x.SalePrice),
                     CancelledOrderCount = sumOrderStatuses.Sum(x => x.Amount),
                     CancelledOrderTotalPrice = sumOrderStatuses.Sum(x => x.SalePrice),
                     OrderCount = sumPayments.Sum(x => x.Amount) + sumOrderStatuses.Sum(x => x.Amount),
                     OrderTotalPrice = sumPayments.Sum(x => x.SalePrice) + sumOrderStatuses.Sum(x => x.SalePrice),
                     Person = (from p in this.context.OrderProducts where s.EndOfDayId == p.EndOfDayId select p.Order.Person).FirstOrDefault()
                 });

                // The filter is applied only when both the parameter expression and the filter
                // text are given; otherwise all rows of the organization are paged.
                if (parameter != null && filter != null)
                {
                    // The helper builds a lambda over the parameter from the filter text. The cast
                    // requires that lambda to be a bool predicate on SummaryOfDaysDto, and a
                    // failure to build or cast it lands in the catch block.
                    Expression<Func<SummaryOfDaysDto, bool>> expression = (Expression<Func<SummaryOfDaysDto, bool>>) parameter.GetLambdaExpressionWithParameter<SummaryOfDaysDto>(filter);
                    query = query.Where(expression);
                }
                
                // Ordering by EndOfDayId gives Skip and Take a stable order. Pages are 1-based:
                // currentPage 3 with pageItemCount 20 skips 40 rows and takes the next 20.
                var items = query.OrderBy(r => r.EndOfDayId).Skip((currentPage - 1) * pageItemCount).Take(pageItemCount);

                // ItemCount and Items each run the paged query against the database, so ItemCount
                // is the number of rows on this page and is at most pageItemCount.
                object reports = new
                {
                    CurrentPage = currentPage,
                    ItemCount = items.Count(),
                    Items = items.ToList()
                };
                
                result.Data = reports;
            }
            catch(Exception exception)
            {
                
                // Every failure here, including a bad filter string or a database error, is
                // reported as "400". ErrorMessage comes from FindInnerMessage, and
                // ExceptionMessage keeps the top-level message.
                result.ErrorCode = "400";
                result.ErrorMessage = exception.FindInnerMessage();
                result.ExceptionMessage = exception.Message;
            }

            return result;
        }

        /// <summary>
        /// Summarizes one end-of-day's orders for an organization by order status and order type,
        /// and also groups the rows by product. Order products are loaded with their order, status,
        /// product, courier and attributes, then mapped to OrderProductReportDto. They are cut to
        /// one row per order and product before any totals are computed.
        /// </summary>
        public async Task<ServiceResult<object>> ReportSummaryOrdersAsync(int organizationId, int endOfDayId, int? orderStatusId = null)
        {
            var result = new ServiceResult<object>();

            try
            {
                // The organization, day and deleted-row filters run in SQL, while the optional
                // orderStatusId filter runs in memory on the loaded rows. Grouping by order and
                // then flattening with SelectMany below keeps the same rows, arranged order by
                // order.
                var report = (await this.context.OrderProducts
                    .Where(x => x.EndOfDayId == endOfDayId && x.Order.OrganizationId == organizationId && !x.IsDeleted)
                    .Include(x => x.Order)
                    .Include(x => x.Order.OrderStatus)
                    .Include(x => x.Product)
                    .Include(x => x.Courier)
                    .Include(x => x.Attributes)
                    .AsNoTracking()
                    .ToListAsync())
                .Where(x => orderStatusId != null ? x.Order.OrderStatusId == orderStatusId : true)
                .GroupBy(x => x.Order);
                
                // The AutoMapper configuration for OrderProduct to OrderProductReportDto decides
                // how fields such as OrderTypeId, OrderStatusSystemDefinedKey and Price are
                // filled.
                var orders = this.mapper.Map<List<OrderProduct>, List<OrderProductReportDto>>(report.SelectMany(x => x).ToList());
                var new_order_list = new List<OrderProductReportDto>();

                // Only the first row of each order and product pair is kept. If an order holds the
                // same product on two rows, just the first row's Price and a count of one go into
                // every total below.
                foreach (var grp in orders.GroupBy(x => new { x.OrderId,x.ProductId }))
                {
                    new_order_list.Add(grp.First());
                }
                
                if (report != null)
                {
                    // Statuses are read from the database so that each status gets a row, even one
                    // with no orders that day. With orderStatusId set, only that status is listed.
                    var orderStatuses = await this.context.OrderStatuses.Where(x => orderStatusId != null ? x.OrderStatusId == orderStatusId : true).ToListAsync();
                    var query = new List<SummaryOfOrdersDto>();
                    // totalStatusCount holds a price sum, not a count: the sum of Price over all
                    // kept rows whose status is in orderStatuses, whatever their order type.
                    var totalStatusCount = 0m;

                    foreach (var status in orderStatuses)
                    {
                        var statusPrice = new_order_list.Where(x => x.OrderStatusId == status.OrderStatusId).Sum(x => x.Price);
                        
                        // Skipping zero sums leaves the total unchanged; for example, status
                        // prices of 120, 0 and 80 give 200.
                        if (statusPrice != 0)
                        {
                            totalStatusCount += statusPrice;
                        }
                    }
                    
                    // Each status yields one SummaryOfOrdersDto holding the price sum and row
                    // count for each order type 1 to 5 under that status. Type 1 fills the Serve
                    // fields, 2 Packet, 3 ComeGetIt, 4 SelfService and 5 NamedService.
                    foreach (var status in orderStatuses)
                    {
                        var serveStatusPrice = new_order_list.Where(x => x.OrderTypeId == 1 && x.OrderStatusId == status.OrderStatusId).Sum(x => x.Price);
                        var serveStatusCount = new_order_list.Where(x => x.OrderTypeId == 1 && x.OrderStatusId == status.OrderStatusId).Count();
                        
                        var packetStatusPrice = new_order_list.Where(x => x.OrderTypeId == 2 && x.OrderStatusId == status.OrderStatusId).Sum(x => x.Price);
                        var packetStatusCount = new_order_list.Where(x => x.OrderTypeId == 2 && x.OrderStatusId == status.OrderStatusId).Count();
                        
                        var comeGetItStatusPrice = new_order_list.Where(x => x.OrderTypeId == 3 && x.OrderStatusId == status.OrderStatusId).Sum(x => x.Price);
                        var comeGetItStatusCount = new_order_list.Where(x => x.OrderTypeId == 3 && x.OrderStatusId == status.OrderStatusId).Count();
                        
                        var selfServiceStatusPrice = new_order_list.Where(x => x.OrderTypeId == 4 && x.OrderStatusId == status.OrderStatusId).Sum(x => x.Price);
                        var selfServiceStatusCount = new_order_list.Where(x => x.OrderTypeId == 4 && x.OrderStatusId == status.OrderStatusId).Count();
                        
                        var namedServiceStatusPrice = new_order_list.Where(x => x.OrderTypeId == 5 && x.OrderStatusId == status.OrderStatusId).Sum(x => x.Price);
                        var namedServiceStatusCount = new_order_list.Where(x => x.OrderTypeId == 5 && x.OrderStatusId == status.OrderStatusId).Count();
                        
                        // ProductId 2 and ProductName "Serve" are the same on every row.
                        // CalcPercent is the serve price as a percentage of the grand total, so 50
                        // of 200 gives 25, and the check skips the division when the serve price
                        // is zero. TotalPrice holds only the serve price, and Total repeats the
                        // grand total on every row.
                        query.Add(new SummaryOfOrdersDto
                        {
                            OrderStatusId = status.OrderStatusId,
                            OrderStatusName = status.OrderStatusName,
                            ProductId = 2,
                            
                            ProductName = "Serve",
                            Amount = serveStatusCount,
                            ServePrice = serveStatusPrice,
                            CalcPercent = serveStatusPrice != 0 ? (serveStatusPrice / totalStatusCount) * 100 : 0,
                            TotalPrice = serveStatusPrice,
                            
                            PacketPrice = packetStatusPrice,
                            PacketAmount = packetStatusCount,
                            
                            ComeGetItPrice = comeGetItStatusPrice,
                            ComeGetItAmount = comeGetItStatusCount,
                            
                            SelfServicePrice = selfServiceStatusPrice,
                            SelfServiceAmount = selfServiceStatusCount,
                            
                            NamedServicePrice = namedServiceStatusPrice,
                            NamedServiceAmount = namedServiceStatusCount,

                            Total = totalStatusCount
                        });
                    }     
                    
                    // With orderStatusId set, rows of that status are grouped; otherwise only rows
                    // whose OrderStatusSystemDefinedKey is 3 are grouped. Each group counts its
                    // rows and sums Price per product. CalcPercent is a plain ratio against the
                    // summed TotalPrice of the status rows, which holds serve prices only, so 30
                    // against 120 gives 0.25, not 25.
                    var productsByCost = new_order_list
                        .Where(x => orderStatusId != null ? x.OrderStatusId == orderStatusId : x.OrderStatusSystemDefinedKey == 3)
                        .GroupBy(x => new { x.ProductId, x.ProductName, x.ProductSystemDefinedKey, x.SystemDefinedKey})
                        .Select(g => new SumProductsByCostDto() 
                        { 
                            ProductId = g.Key.ProductId,
                            ProductName = g.Key.ProductName,
                            ProductSystemDefinedKey = g.Key.ProductSystemDefinedKey,
                            UnitProductName = g.Key.ProductName,
                            SystemDefinedKey = g.Key.SystemDefinedKey,
                            Count = g.Count(),
                            Price = g.Sum(x => x.Price),
                            CalcPercent = query.Sum(x => x.TotalPrice) != 0 ? (g.Sum(x => x.Price) / query.Sum(x => x.TotalPrice)) : 0
                        }).ToList();
                    
                    // For each group whose product system key is Serve, Packet, ComeGetIt,
                    // SelfService or NamedService, the matching column total across all status
                    // rows is written into the list. FindIndex never returns -1 here, because the
                    // current group itself has that key. When several groups share a key, the
                    // total lands on the first of them and the others keep their default.
                    foreach (var group in productsByCost)
                    {
                        
                    if(group.ProductSystemDefinedKey == (short)ProductSystemDefinedKeys.Serve)
                    {
                        productsByCost[productsByCost.FindIndex(ind => ind.ProductSystemDefinedKey ==(short)ProductSystemDefinedKeys.Serve)].TotalServePrice = query.Where(x => x.ServePrice != 0)
                            .Sum(y => y.ServePrice);
                    }
                    
                    if(group.ProductSystemDefinedKey == (short)ProductSystemDefinedKeys.Packet)
                    {
                        productsByCost[productsByCost.FindIndex(ind => ind.ProductSystemDefinedKey ==(short)ProductSystemDefinedKeys.Packet)].TotalPacketPrice = query.Where(x => x.PacketPrice != 0)
                            .Sum(y => y.PacketPrice);
                    }
                
                    if(group.ProductSystemDefinedKey == (short)ProductSystemDefinedKeys.ComeGetIt)
                    {
                        productsByCost[productsByCost.FindIndex(ind => ind.ProductSystemDefinedKey ==(short)ProductSystemDefinedKeys.ComeGetIt)].TotalComeGetItPrice = query.Where(x => x.ComeGetItPrice != 0)
                            .Sum(y => y.ComeGetItPrice);
                    }
                    
                    if(group.ProductSystemDefinedKey == (short)ProductSystemDefinedKeys.SelfService)
                    {
                        productsByCost[productsByCost.FindIndex(ind => ind.ProductSystemDefinedKey ==(short)ProductSystemDefinedKeys.SelfService)].TotalSelfServicePrice = query.Where(x => x.SelfServicePrice != 0)
                            .Sum(y => y.SelfServicePrice);
                    }
                    
                    
                    if(group.ProductSystemDefinedKey == (short)ProductSystemDefinedKeys.NamedService)
                    {
                        productsByCost[productsByCost.FindIndex(ind => ind.ProductSystemDefinedKey ==(short)ProductSystemDefinedKeys.NamedService)].TotalNamedServicePrice = query.Where(x => x.NamedServicePrice != 0)
                            .Sum(y => y.NamedServicePrice);
                    }
                    
                    }

                    // Items are the per-status rows and OnePaymentOrders the per-product groups.
                    // Both are built even when no order products match; in that case all sums and
                    // percentages are zero and productsByCost is empty.
                    var items = query;

                    var data = new
                    {
                        Items = items,
                        OnePaymentOrders = productsByCost
                    };
                    
                    result.Data = data;
                    
                }
                else
                {
                    result.ErrorCode = "404";
                    result.ErrorMessage = "Not found";
                }
            }
            catch(Exception exception)
            {
                
                // Failures here, including mapping errors, are reported as "500", while the other
                // ServiceResult methods in this class use "400".
                result.ErrorCode = "500";
                result.ErrorMessage = exception.FindInnerMessage();
                result.ExceptionMessage = exception.Message;
            }

            return result;
        }

        /// <summary>
        /// Lists the day's non-cancelled orders that involve a product whose SystemDefinedKey is
        /// Ready, newest order first. Ready order product rows are combined by a SQL UNION with
        /// rows built from each matching payment, so identical rows appear once. The sorting and
        /// the mapping to SumProductOrderPaymentDto happen in memory after ToList.
        /// </summary>
        public async Task<List<SumProductOrderPaymentDto>> SumProductOrderPaymentAsync(int endOfDayId)
        {

            // Each payment becomes a new OrderProduct carrying the order id, order type name, day
            // and status id, plus the id, name and Total of the order's first product. Quantity is
            // not set by this projection, so Count for payment rows is that property's default.
            // Number is the order id and Summ is Price: a payment for order 57 whose first product
            // Total is 40 gives Number 57 and Summ 40.
            var query = this.context.OrderProducts
            .Where(x => x.EndOfDayId == endOfDayId && x.Order.OrderStatus.OrderStatusType.OrderStatusTypeId != (short)OrderStatusTypes.Cancelled && x.Product.SystemDefinedKey == (short)ProductSystemDefinedKeys.Ready)
            .Union(this.context.Payments
            .Where(x => x.EndOfDayId == endOfDayId && x.Order.OrderStatus.OrderStatusType.OrderStatusTypeId != (short)OrderStatusTypes.Cancelled && x.Order.OrderProducts.Any(x => x.Product.SystemDefinedKey == (short)ProductSystemDefinedKeys.Ready))
            .Select(x => new OrderProduct
            {
                OrderId = x.OrderId,
                Order = new Order
                {
                    OrderId = x.Order.OrderId,
                    OrderType = new OrderType
                    {
                        OrderTypeName = x.Order.OrderType.OrderTypeName
                    },
                },
                EndOfDayId = x.EndOfDayId,
                Product = new Product { 
                    ProductId = x.Order.OrderProducts.First().Product.ProductId,
                    ProductName = x.Order.OrderProducts.First().Product.ProductName,
                },
                OrderStatusId = x.Order.OrderStatusId,
                Price = x.Order.OrderProducts.First().Total,
            }))
            .AsNoTracking().ToList()
            .OrderByDescending(x => x.OrderId)
            .AsEnumerable().Select(x => new SumProductOrderPaymentDto 
            {
                Number = x.OrderId, 
                Product = x.Product.ProductName,
                OrderType = x.Order.OrderType.OrderTypeName,
                OrderStatus = x.OrderStatus,
                Count = x.Quantity,
                Summ = x.Price,
            }).ToList();

            return query;

        }

        /// <summary>
        /// Returns stock movement totals for one product of an organization across all of its
        /// non-deleted stock transactions. Each movement kind is summed by its own query, which
        /// loads the matching rows and adds Quantity in memory. The product's name and default unit
        /// are then combined with those sums.
        /// </summary>
        public async Task<ServiceResult<object>> ReportSummaryStockAsync(int organizationId, int productId, StockSummaryFilterDto filter)
        {
            var result = new ServiceResult<object>();
            {
                try
                {
                    var sumStockTransactions = this.context.StockTransactions
                    .Where(x =>
                            x.OrganizationId == organizationId &&
                            x.ProductId == productId &&
                            x.StockTransactionTypeId == (short)StockTransactionTypes.Deposit &&
                            x.IsDeleted == false
                    ).ToList().Sum(x => x.Quantity);

                    // Consumption is added to outgoing transfers to give OutputQuantity.
                    var sumStockConsumption = this.context.StockTransactions
                    .Where(x =>
                            x.OrganizationId == organizationId &&
                            x.ProductId == productId &&
                            x.StockTransactionTypeId == (short)StockTransactionTypes.Consumption &&
                            x.IsDeleted == false
                    ).ToList().Sum(x => x.Quantity);

                    // Outgoing transfers are Transfer transactions with at least one transfer row
                    // to a target department. A transaction with transfer rows both with and
                    // without a target is counted here and, if its type is flagged IsNegativity,
                    // in sumStockTransferTwo as well.
                    var sumStockTransferOne = this.context.StockTransactions
                    .Where(x =>
                            x.OrganizationId == organizationId &&
                            x.ProductId == productId &&
                            x.StockTransactionTypeId == (short)StockTransactionTypes.Transfer &&
                            x.StockTransfers.Any(x => x.DepartmentTargetId != null) &&
                            x.IsDeleted == false
                    ).ToList().Sum(x => x.Quantity);

                    // Incoming transfers are Transfer transactions whose type is flagged
                    // IsNegativity and that have at least one transfer row without a target
                    // department.
                    var sumStockTransferTwo = this.context.StockTransactions
                    .Where(x =>
                            x.OrganizationId == organizationId &&
                            x.ProductId == productId &&
                            x.StockTransactionTypeId == (short)StockTransactionTypes.Transfer &&
                            x.StockTransactionType.IsNegativity == true &&
                            x.StockTransfers.Any(x => x.DepartmentTargetId == null) &&
                            x.IsDeleted == false
                    ).ToList().Sum(x => x.Quantity);

                    // Cancellations are reported on their own as CancelQuantity and are not netted
                    // against the other sums.
                    var sumStockTransactionCancel = this.context.StockTransactions
                    .Where(x =>
                            x.OrganizationId == organizationId &&
                            x.ProductId == productId &&
                            x.StockTransactionTypeId == (short)StockTransactionTypes.Cancel &&
                            x.IsDeleted == false
                    ).ToList().Sum(x => x.Quantity);

                    // A type id other than Deposit, Cancel, Transfer or Consumption is reset to
                    // null. This changes the filter object the caller passed in, so the caller
                    // sees the reset.
                    if (filter.StockTransactionTypeId != null )
                    {
                        if (filter.StockTransactionTypeId != (int)StockTransactionTypes.Deposit)
                        {
                            if (filter.StockTransactionTypeId != (int)StockTransactionTypes.Cancel)
                            {
                                if (filter.StockTransactionTypeId != (int)StockTransactionTypes.Transfer)
                                {
                                    if (filter.StockTransactionTypeId != (int)StockTransactionTypes.Consumption)
                                    {
                                        filter.StockTransactionTypeId = null;
                                    }
                                }
                            }
                        }
                    }

                    // The product is looked up by id alone, and the unit name comes from its first
                    // unit row marked IsDefault, or null if there is none. Example: deposits of
                    // 100, consumption of 30 and outgoing transfers of 20 give InputQuantity 100
                    // and OutputQuantity 50.
                    var query = (from p in this.context.Products
                    where (p.ProductId == productId)

                    select new StockProductInventoryListDto()
                    {
                        ProductId = p.ProductId,
                        ProductName = p.ProductName,
                        UnitProductName = (from y in this.context.UnitProducts where y.ProductId == p.ProductId && y.IsDefault == true select y.UnitProduct.UnitName).FirstOrDefault(),
                        InputQuantity = sumStockTransactions,
                        OutputQuantity = sumStockConsumption + sumStockTransferOne,
                        ComingProductQuantity =  sumStockTransferTwo,
                        CancelQuantity = sumStockTransactionCancel
                    }).FirstOrDefault();

                    // If no product has productId, query is null and reading its members throws,
                    // which the catch reports as "400".
                    object reports = new {
                        ProductId = query.ProductId,
                        ProductName = query.ProductName,
                        UnitProductName = query.UnitProductName,
                        InputQuantity = query.InputQuantity,
                        OutputQuantity = query.OutputQuantity,
                        ComingProductQuantity = query.ComingProductQuantity,
                        CancelQuantity = query.CancelQuantity
                    };

                    result.Data = reports;
                }
                catch (Exception exception)
                {
                    result.ErrorCode = "400";
                    result.ErrorMessage = exception.FindInnerMessage();
                    result.ExceptionMessage = exception.Message;
                }
            }
            return result;
        }

        /// <summary>
        /// Lists stock totals for each non-deleted product, optionally narrowed to one product or
        /// one category. Products are loaded first, then five sum queries run per product, so N
        /// products cost 5N further queries.
        /// </summary>
        public async Task<ServiceResult<object>> ReportSummaryStockProductAsync(int organizationId, int? productId, int? productCategoryId, StockSummaryFilterDto filter)
        {
            var result = new ServiceResult<object>();
            {
                try
                {
                    // Products are not filtered by organization; organizationId only narrows the
                    // stock transactions. With productId and productCategoryId both null, every
                    // non-deleted product matches.
                    var products = await (from p in this.context.Products
                    where(p.IsDeleted == false &&
                    (productId != null ? p.ProductId == productId : true) &&
                    (productCategoryId != null ? p.ProductCategoryId == productCategoryId : true))
                    select new {
                        p.ProductId,
                        p.ProductName,
                        UnitProductName = (from y in this.context.UnitProducts where y.ProductId == p.ProductId && y.IsDefault == true select y.UnitProduct.UnitName).FirstOrDefault(),
                        p.ProductCategory.ProductCategoryName,
                    }).AsNoTracking().ToListAsync();


                    List<StockProductInventoryListDto> query = new List<StockProductInventoryListDto>();

                    // Each sum query loads its matching transaction rows with ToList and adds
                    // Quantity in memory, so a product with no matching rows gets 0 for that sum.
                    foreach (var p in products)
                    {
                        var sumStockTransactions = this.context.StockTransactions
                        .Where(x =>
                                x.OrganizationId == organizationId &&
                                x.ProductId == p.ProductId &&
                                x.StockTransactionTypeId == (short)StockTransactionTypes.Deposit &&
                                x.IsDeleted == false
                        ).ToList().Sum(x => x.Quantity);

                        var sumStockConsumption = this.context.StockTransactions
                        .Where(x =>
                                x.OrganizationId == organizationId &&
                                x.ProductId == p.ProductId &&
                                x.StockTransactionTypeId == (short)StockTransactionTypes.Consumption &&
                                x.IsDeleted == false
                        ).ToList().Sum(x => x.Quantity);

                        var sumStockTransferOne = this.context.StockTransactions
                        .Where(x =>
                                x.OrganizationId == organizationId &&
                                x.ProductId == p.ProductId &&
                                x.StockTransactionTypeId == (short)StockTransactionTypes.Transfer &&
                                x.StockTransfers.Any(x => x.DepartmentTargetId != null) &&
                                x.IsDeleted == false
                        ).ToList().Sum(x => x.Quantity);

                        // In this method, incoming transfers do not require the transaction type
                        // to be flagged IsNegativity, which the single-product stock report does
                        // require.
                        var sumStockTransferTwo = this.context.StockTransactions
                        .Where(x =>
                                x.OrganizationId == organizationId &&
                                x.ProductId == p.ProductId &&
                                x.StockTransactionTypeId == (short)StockTransactionTypes.Transfer &&
                                x.StockTransfers.Any(x => x.DepartmentTargetId == null) &&
                                x.IsDeleted == false
                        ).ToList().Sum(x => x.Quantity);

                        var sumStockTransactionCancel = this.context.StockTransactions
                        .Where(x =>
                                x.OrganizationId == organizationId &&
                                x.ProductId == p.ProductId &&
                                x.StockTransactionTypeId == (short)StockTransactionTypes.Cancel &&
                                x.IsDeleted == false
                        ).ToList().Sum(x => x.Quantity);


                        // TotalPrice is a quantity balance: deposits plus incoming transfers minus
                        // consumption and outgoing transfers, with cancellations left out. For
                        // example, 100 + 10 - 30 - 20 gives 60.
                        query.Add( new StockProductInventoryListDto{
                        ProductId = p.ProductId,
                        ProductName = p.ProductName,
                        ProductCategoryName = p.ProductCategoryName,
                        UnitProductName = p.UnitProductName,
                        InputQuantity = sumStockTransactions,
                        OutputQuantity = sumStockConsumption + sumStockTransferOne,
                        ComingProductQuantity = sumStockTransferTwo,
                        CancelQuantity = sumStockTransactionCancel,
                        TotalPrice = sumStockTransactions + sumStockTransferTwo - sumStockConsumption - sumStockTransferOne
                    });
                    }

                    // When no product matches, Items is null rather than an empty list and
                    // ItemCount is 0.
                    var items = products.Count() > 0 ? query : null;

                    object reports = new
                    {
                        Items = items,
                        ItemCount = products.Count()
                    };

                    result.Data = reports;
                }
                catch (Exception exception)
                {
                    result.ErrorCode = "400";
                    result.ErrorMessage = exception.FindInnerMessage();
                    result.ExceptionMessage = exception.Message;
                }
            }
            return result;
        }

        /// <summary>
        /// Computes the same per-product stock sums as ReportSummaryStockProductAsync but returns
        /// only quantity totals. Total is a sequence with one entry per product, not a single
        /// aggregate, and its output figure has cancellations subtracted.
        /// </summary>
        public async Task<ServiceResult<object>> ReportSummaryStockProductTotalAsync(int organizationId, int? productId, int? productCategoryId, StockSummaryFilterDto filter)
        {
            var result = new ServiceResult<object>();
            {
                try
                {
                    var products = await (from p in this.context.Products
                                          where (p.IsDeleted == false &&
                                          (productId != null ? p.ProductId == productId : true) &&
                                          (productCategoryId != null ? p.ProductCategoryId == productCategoryId : true))
                                          select new
                                          {
                                              p.ProductId,
                                              p.ProductName,
                                              UnitProductName = (from y in this.context.UnitProducts where y.ProductId == p.ProductId && y.IsDefault == true select y.UnitProduct.UnitName).FirstOrDefault(),
                                              p.ProductCategory.ProductCategoryName,
                                          }).AsNoTracking().ToListAsync();


                    List<StockProductInventoryListDto> query = new List<StockProductInventoryListDto>();

                    // The five per-product sums match those of ReportSummaryStockProductAsync,
                    // including incoming transfers without the IsNegativity condition.
                    foreach (var p in products)
                    {
                        var sumStockTransactions = this.context.StockTransactions
                        .Where(x =>
                                x.OrganizationId == organizationId &&
                                x.ProductId == p.ProductId &&
                                x.StockTransactionTypeId == (short)StockTransactionTypes.Deposit &&
                                x.IsDeleted == false
                        ).ToList().Sum(x => x.Quantity);

                        var sumStockConsumption = this.context.StockTransactions
                        .Where(x =>
                                x.OrganizationId == organizationId &&
                                x.ProductId == p.ProductId &&
                                x.StockTransactionTypeId == (short)StockTransactionTypes.Consumption &&
                                x.IsDeleted == false
                        ).ToList().Sum(x => x.Quantity);

                        var sumStockTransferOne = this.context.StockTransactions
                        .Where(x =>
                                x.OrganizationId == organizationId &&
                                x.ProductId == p.ProductId &&
                                x.StockTransactionTypeId == (short)StockTransactionTypes.Transfer &&
                                x.StockTransfers.Any(x => x.DepartmentTargetId != null) &&
                                x.IsDeleted == false
                        ).ToList().Sum(x => x.Quantity);

                        var sumStockTransferTwo = this.context.StockTransactions
                        .Where(x =>
                                x.OrganizationId == organizationId &&
                                x.ProductId == p.ProductId &&
                                x.StockTransactionTypeId == (short)StockTransactionTypes.Transfer &&
                                x.StockTransfers.Any(x => x.DepartmentTargetId == null) &&
                                x.IsDeleted == false
                        ).ToList().Sum(x => x.Quantity);

                        var sumStockTransactionCancel = this.context.StockTransactions
                        .Where(x =>
                                x.OrganizationId == organizationId &&
                                x.ProductId == p.ProductId &&
                                x.StockTransactionTypeId == (short)StockTransactionTypes.Cancel &&
                                x.IsDeleted == false
                        ).ToList().Sum(x => x.Quantity);


                        query.Add(new StockProductInventoryListDto
                        {
                            ProductId = p.ProductId,
                            ProductName = p.ProductName,
                            ProductCategoryName = p.ProductCategoryName,
                            UnitProductName = p.UnitProductName,
                            InputQuantity = sumStockTransactions,
                            OutputQuantity = sumStockConsumption + sumStockTransferOne,
                            ComingProductQuantity = sumStockTransferTwo,
                            CancelQuantity = sumStockTransactionCancel,
                            TotalPrice = sumStockTransactions + sumStockTransferTwo - sumStockConsumption - sumStockTransferOne
                        });
                    }

                    // The Select chain is deferred over the in-memory list and runs only when
                    // Total is enumerated, for example during serialization. TotalOutputQuantity
                    // is OutputQuantity minus CancelQuantity, so an output of 50 with
                    // cancellations of 5 gives 45.
                    object reports = new
                        {
                            Total = query.Select(x => new {
                                InputQuantity = x.InputQuantity,
                                OutputQuantity = x.OutputQuantity,
                                ProductQuantity = x.ComingProductQuantity,
                                CancelQuantity = x.CancelQuantity,
                            }).Select(x => new {
                                TotalInputQuantity = x.InputQuantity,
                                TotalOutputQuantity = x.OutputQuantity - x.CancelQuantity,
                                TotalProductQuantity = x.ProductQuantity,
                                TotalCancelQuantity = x.CancelQuantity
                            })
                        };

                    result.Data = reports;
                }
                catch (Exception exception)
                {
                    result.ErrorCode = "400";
                    result.ErrorMessage = exception.FindInnerMessage();
                    result.ExceptionMessage = exception.Message;
                }
            }
            return result;
        }


        /// <summary>
        /// Summarizes stock receipts per product within a range of end-of-day ids: received
        /// quantities, debt amounts inside that range, and the product's overall debt total.
        /// StartEndOfDayId and EndEndOfDayId are inclusive bounds, and products can be narrowed by
        /// id or category.
        /// </summary>
        public async Task<ServiceResult<object>> ReportSummaryStockReceiptProductAsync
        (
            int organizationId,
            int? productId,
            int? productCategoryId,
            StockReceiptSummaryFilterDto filter
        )
        {
            var result = new ServiceResult<object>();
            {
                try
                {
                    // All non-deleted receipt debts of the organization are loaded once, for every
                    // product and day, and are used in memory below for TotalPrice.
                    var sumStockReceiptDebts = this.context.StockReceiptDebts
                    .Where(x =>
                            x.OrganizationId == organizationId &&
                            x.IsDeleted == false
                    ).ToList();

                    // InputQuantity sums Received over receipts in the range. With
                    // StockReceiptTypeId set, a receipt counts only if one of its stock transfers
                    // has that transaction type. OutputQuantity sums DebtAmount over debts whose
                    // receipt's day lies in the range. Both sums run as subqueries inside the one
                    // SQL statement.
                    var query = await
                        (from p in this.context.Products
                         where (p.IsDeleted == false &&
                         (productId != null ? p.ProductId == productId : true) &&
                         (productCategoryId != null ? p.ProductCategoryId == productCategoryId : true))
                         select new
                         {
                             p.ProductId,
                             p.ProductName,
                             UnitProductName = (from y in this.context.UnitProducts
                                                where y.ProductId == p.ProductId && y.IsDefault == true
                                                select y.UnitProduct.UnitName).FirstOrDefault(),
                             p.ProductCategory.ProductCategoryName,
                             InputQuantity = (from y in this.context.StockReceipts
                                              where
                          y.ProductId == p.ProductId
                          && y.EndOfDayId >= filter.StartEndOfDayId
                          && y.EndOfDayId <= filter.EndEndOfDayId
                          && y.OrganizationId == organizationId
                          && (filter.StockReceiptTypeId != null ? y.StockTransfers.Any(x => x.StockTransactionTypeId == filter.StockReceiptTypeId) : true)
                          && y.IsDeleted == false
                                              select y.Received).Sum(),
                             OutputQuantity = (
                                               from y in this.context.StockReceiptDebts
                                              where
                          y.ProductId == p.ProductId
                          && y.StockReceipt.EndOfDayId >= filter.StartEndOfDayId
                          && y.StockReceipt.EndOfDayId <= filter.EndEndOfDayId
                          && y.OrganizationId == organizationId
                          && y.IsDeleted == false
                                              select y.DebtAmount).Sum()
                         }
                    ).AsNoTracking().ToListAsync();
                                          
                    // TotalPrice ignores the day range: debts of 5 inside the range and 7 outside
                    // it give OutputQuantity 5 and TotalPrice 12. When no debts were loaded,
                    // TotalPrice is 0.
                    var items = from x in query select new
                    {
                        x.ProductId,
                        x.ProductName,
                        x.ProductCategoryName,
                        x.UnitProductName,
                        x.InputQuantity,
                        x.OutputQuantity,
                        TotalPrice = sumStockReceiptDebts.Count > 0 ? sumStockReceiptDebts.Where(y => y.ProductId == x.ProductId).Select(x => x.DebtAmount).Sum() : 0
                    };

                    // Items is a deferred query over the loaded list and is evaluated when Data is
                    // enumerated; ItemCount is the number of matched products.
                    object reports = new
                    {
                        Items = items,
                        ItemCount = query.Count()
                    };

                    result.Data = reports;
                }
                catch (Exception exception)
                {
                    result.ErrorCode = "400";
                    result.ErrorMessage = exception.FindInnerMessage();
                    result.ExceptionMessage = exception.Message;
                }
            }
            return result;
        }

        /// <summary>
        /// Runs the same receipt query as ReportSummaryStockReceiptProductAsync, but synchronously.
        /// It returns only a Total sequence holding input, output and debt totals per product, not
        /// a sum across products.
        /// </summary>
        public async Task<ServiceResult<object>> ReportSummaryStockReceiptProductTotalAsync
        (
            int organizationId,
            int? productId,
            int? productCategoryId,
            StockReceiptSummaryFilterDto filter
        )
        {
            var result = new ServiceResult<object>();
            {
                try
                {
                    var sumStockReceiptDebts = this.context.StockReceiptDebts
                    .Where(x =>
                            x.OrganizationId == organizationId &&
                            x.IsDeleted == false
                    ).ToList();

                    // The range and receipt type rules match the per-product receipt report. The
                    // result is materialized with ToList and then mapped to
                    // StockProductInventoryListDto in memory, with TotalPrice taken from all of
                    // the product's debts regardless of day.
                    var query = 
                        (from p in this.context.Products
                         where (p.IsDeleted == false &&
                         (productId != null ? p.ProductId == productId : true) &&
                         (productCategoryId != null ? p.ProductCategoryId == productCategoryId : true))
                         select new
                         {
                             p.ProductId,
                             p.ProductName,
                             UnitProductName = (from y in this.context.UnitProducts
                                                where y.ProductId == p.ProductId && y.IsDefault == true
                                                select y.UnitProduct.UnitName).FirstOrDefault(),
                             p.ProductCategory.ProductCategoryName,
                             InputQuantity = (from y in this.context.StockReceipts
                                              where
                          y.ProductId == p.ProductId
                          && y.EndOfDayId >= filter.StartEndOfDayId
                          && y.EndOfDayId <= filter.EndEndOfDayId
                          && y.OrganizationId == organizationId
                          && (filter.StockReceiptTypeId != null ? y.StockTransfers.Any(x => x.StockTransactionTypeId == filter.StockReceiptTypeId) : true)
                          && y.IsDeleted == false
                                              select y.Received).Sum(),
                             OutputQuantity = (
                                               from y in this.context.StockReceiptDebts
                                              where
                          y.ProductId == p.ProductId
                          && y.StockReceipt.EndOfDayId >= filter.StartEndOfDayId
                          && y.StockReceipt.EndOfDayId <= filter.EndEndOfDayId
                          && y.OrganizationId == organizationId
                          && y.IsDeleted == false
                                              select y.DebtAmount).Sum()
                         })
                                              .AsNoTracking().ToList()
                                              .Select(x => new StockProductInventoryListDto {
                                              ProductId = x.ProductId,
                                              ProductName = x.ProductName,
                                              ProductCategoryName = x.ProductCategoryName,
                                              UnitProductName = x.UnitProductName,
                                              InputQuantity = x.InputQuantity,
                                              OutputQuantity = x.OutputQuantity,
                                              TotalPrice = sumStockReceiptDebts.Count > 0 ? sumStockReceiptDebts.Where(y => y.ProductId == x.ProductId).Select(x => x.DebtAmount).Sum() : 0
                                              });


                    // Both Selects are deferred, so TotalPrice is computed against
                    // sumStockReceiptDebts only when Total is enumerated.
                    object reports = new
                        {
                            Total = query.Select(x => new {
                                TotalInputQuantity = x.InputQuantity,
                                TotalOutputQuantity = x.OutputQuantity,
                                TotalPrice = x.TotalPrice
                            })

                        };

                    result.Data = reports;
                }
                catch (Exception exception)
                {
                    result.ErrorCode = "400";
                    result.ErrorMessage = exception.FindInnerMessage();
                    result.ExceptionMessage = exception.Message;
                }
            }
            return result;
        }

    }
}
