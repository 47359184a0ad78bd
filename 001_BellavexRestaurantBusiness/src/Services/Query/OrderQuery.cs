/*
 * Builds Entity Framework Core queries over orders and their product lines: Filter narrows an
 * order query by the fields set in an OrderGetAllParams, and the Select methods project orders or
 * product lines into DTOs of differing depth. Each method only composes and returns an IQueryable,
 * so no database work happens until the caller enumerates the result. A caller would typically
 * pass Filter's output into one of the order projections. Select and SelectDetail carry every
 * order field plus status history, product lines with features, and payments; SelectSummary
 * carries the same order fields without those collections; SelectOrderProduct maps single product
 * lines along with a few fields from their parent order.
 */
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Services.Query;

/// <summary>
/// Holds no state, so one instance can build any number of queries, and each method depends only on
/// the query and parameters passed to it.
/// </summary>
public class OrderQuery
{
    /// <summary>
    /// Projects each order into a full OrderDto, copying its scalar fields and reducing status,
    /// type and source to small DTOs that hold an Id and a name field. Nullable DeliveryDate and
    /// CourierId are unwrapped with GetValueOrDefault, so an order with no courier reports
    /// CourierId 0, and an order with no delivery date reports the type's default value rather than
    /// null.
    /// </summary>
    public IQueryable<OrderDto> Select(IQueryable<Order> query, int organizationId = 0)
    {
        // EF Core translates the nested Select and ToList calls on OrderStatusHistory, Products,
        // Features and Payments into related-row loads. Each returned order therefore carries
        // materialized lists, which are empty rather than null when it has no such rows. Each
        // product's TotalPrice is its Price plus the sum of its features' AdditionalPrice, with
        // tax excluded: a product priced 50 with features of 5 and 7.5 yields 62.5, and a product
        // with no features yields its Price.
        return query
            .Include(x => x.OrderStatus)
            .Include(x => x.OrderType)
            .Include(x => x.OrderSource)
            .Include(x => x.Products)
            .ThenInclude(y => y.Features)
            .Include(x => x.Products)
            .ThenInclude(y => y.Status)
            .Select(x => new OrderDto
            {
                Id = x.Id,
                CreateDate = x.CreateDate,
                UpdateDate = x.UpdateDate,
                DeliveryDate = x.DeliveryDate.GetValueOrDefault(),
                SubTotalPrice = x.SubTotalPrice,
                SubDiscountPrice = x.SubDiscountPrice,
                TotalPaidPrice = x.TotalPaidPrice,
                TotalRound = x.TotalRound,
                TotalPrice = x.TotalPrice,
                IsBillPrinted = x.IsBillPrinted,
                ShippingPrice = x.ShippingPrice,
                TotalTaxAmount = x.TotalTaxAmount,
                Note = x.Note,
                DoEndOfDay = x.DoEndOfDay,
                EndOfDayId = x.EndOfDayId,
                ChairCount = x.ChairCount,
                OrderNo = x.OrderNo,
                EndOfDayNo = x.EndOfDay.DailyNo,
                LastEditedByClientId = x.LastEditedByClientId,
                LastEditedByClientName = x.LastEditedByClientName,
                LastEditedByClientUuid = x.LastEditedByClientUuid,
                EditDate = x.EditDate,
                TableGroupId = x.TableGroupId,
                TableGroupName = x.TableGroupName,
                OrderSource = new OrderSourceDto
                {
                    Id = x.OrderSource.Id,
                    Source = x.OrderSource.Source
                },
                OrderStatus = new OrderStatusDto
                {
                    Id = x.OrderStatus.Id,
                    Status = x.OrderStatus.Status
                }
                ,
                OrderStatusHistory = x.OrderStatusHistory
                    .Select(h => new OrderStatusHistoryDto
                    {
                        Id = h.Id,
                        CreateDate = h.CreateDate,
                        Status = h.Status
                    })
                    .ToList(),
                OrderType = new OrderTypeDto
                {
                    Id = x.OrderType.Id,
                    Type = x.OrderType.Type
                },
                TableId = x.TableId,
                TableName = x.TableName,
                CustomerId = x.CustomerId,
                CustomerName = x.CustomerName,
                CustomerLastName = x.CustomerLastName,
                CustomerPhoneNumber = x.CustomerPhoneNumber,
                EmployeeId = x.EmployeeId,
                EmployeeName = x.EmployeeName,
                EmployeeLastName = x.EmployeeLastName,
                PaymentProcessStarted = x.PaymentProcessStarted,
                CourierId = x.CourierId.GetValueOrDefault(),
                CourierName = x.CourierName,
                CourierLastName = x.CourierLastName,
                Country = x.Country,
                Province = x.Province,
                District = x.District,
                GeneralAddress = x.GeneralAddress,
                TakeAwayAreaAmount = x.TakeAwayAreaAmount,
                Latitude = x.Latitude,
                Longitude = x.Longitude,
                PaymentMethodPreference = x.PaymentMethodPreference,
                PaymentPreferenceId = x.PaymentPreferenceId,
                Products = x.Products
                    .Select(y => new OrderProductDto
                    {
                        Id = y.Id,
                        ProductId = y.ProductId,
                        ProductName = y.ProductName,
                        ServingId = y.ServingId,
                        ServingName = y.ServingName,
                        Price = y.Price,
                        TaxAmount = y.TaxAmount,
                        Selected = y.Selected,
                        TotalPrice = y.Price + y.Features.Sum(s => s.AdditionalPrice),
                        CurrencyUnit = y.CurrencyUnit,
                        Note = y.Note,
                        Status = new OrderItemStatusDto
                        {
                            Id = y.Status.Id,
                            Status = y.Status.Status
                        },
                        Features = y.Features
                            .Select(z => new OrderProductFeatureDto
                            {
                                Id = z.Id,
                                FeatureId = z.FeatureId,
                                FeatureName = z.FeatureName,
                                CurrencyUnit = z.CurrencyUnit,
                                AdditionalPrice = z.AdditionalPrice
                            })
                            .ToList()
                    })
                    .ToList(),
                Payments = x.Payments.Select(y => new PaymentDto
                {
                    Id = y.Id,
                    PaymentMethodName = y.PaymentMethodName,
                    PaymentMethodId = y.PaymentMethodId,
                    PaymentTypeId = y.PaymentTypeId,
                    PaymentTypeName = y.PaymentTypeName,
                    PaymentToolId = y.PaymentToolId,
                    PaymentToolName = y.PaymentToolName,
                    CurrencyUnit = y.CurrencyUnit,
                    Price = y.Price,
                    CreateDate = y.CreateDate
                }).ToList()
            });
    }

    /// <summary>
    /// Lighter projection for list views. It fills the same order-level fields as Select, including
    /// status, type and source, but never reads product lines, features, payments or status
    /// history. Those DTO members keep whatever OrderDto gives them by default, and the query
    /// avoids the related-row loads.
    /// </summary>
    public IQueryable<OrderDto> SelectSummary(IQueryable<Order> query, int organizationId = 0)
    {
        // Only the three single-valued lookups and the EndOfDay navigation are read here, so each
        // order maps to one result row with no collection subqueries. Callers that need product
        // lines or their totals must use Select or SelectDetail instead.
        return query
            .Include(x => x.OrderStatus)
            .Include(x => x.OrderType)
            .Include(x => x.OrderSource)
            .Select(x => new OrderDto
            {
                Id = x.Id,
                CreateDate = x.CreateDate,
                UpdateDate = x.UpdateDate,
                DeliveryDate = x.DeliveryDate.GetValueOrDefault(),
                SubTotalPrice = x.SubTotalPrice,
                SubDiscountPrice = x.SubDiscountPrice,
                TotalPaidPrice = x.TotalPaidPrice,
                TotalPrice = x.TotalPrice,
                TotalRound = x.TotalRound,
                IsBillPrinted = x.IsBillPrinted,
                ShippingPrice = x.ShippingPrice,
                TotalTaxAmount = x.TotalTaxAmount,
                Note = x.Note,
                DoEndOfDay = x.DoEndOfDay,
                EndOfDayId = x.EndOfDayId,
                ChairCount = x.ChairCount,
                OrderNo = x.OrderNo,
                EndOfDayNo = x.EndOfDay.DailyNo,
                LastEditedByClientId = x.LastEditedByClientId,
                LastEditedByClientName = x.LastEditedByClientName,
                LastEditedByClientUuid = x.LastEditedByClientUuid,
                EditDate = x.EditDate,
                TableGroupId = x.TableGroupId,
                TableGroupName = x.TableGroupName,
                OrderSource = new OrderSourceDto
                {
                    Id = x.OrderSource.Id,
                    Source = x.OrderSource.Source
                },
                OrderStatus = new OrderStatusDto
                {
                    Id = x.OrderStatus.Id,
                    Status = x.OrderStatus.Status
                },
                OrderType = new OrderTypeDto
                {
                    Id = x.OrderType.Id,
                    Type = x.OrderType.Type
                },
                TableId = x.TableId,
                TableName = x.TableName,
                CustomerId = x.CustomerId,
                CustomerName = x.CustomerName,
                CustomerLastName = x.CustomerLastName,
                CustomerPhoneNumber = x.CustomerPhoneNumber,
                EmployeeId = x.EmployeeId,
                EmployeeName = x.EmployeeName,
                EmployeeLastName = x.EmployeeLastName,
                PaymentProcessStarted = x.PaymentProcessStarted,
                CourierId = x.CourierId.GetValueOrDefault(),
                CourierName = x.CourierName,
                CourierLastName = x.CourierLastName,
                Country = x.Country,
                Province = x.Province,
                District = x.District,
                GeneralAddress = x.GeneralAddress,
                TakeAwayAreaAmount = x.TakeAwayAreaAmount,
                Latitude = x.Latitude,
                Longitude = x.Longitude,
                PaymentMethodPreference = x.PaymentMethodPreference,
                PaymentPreferenceId = x.PaymentPreferenceId,
            });
    }

    /// <summary>
    /// Builds the same mapping as Select, but into OrderDetailDto, for callers that want an order
    /// with everything attached. The field set matches Select line for line. A field added to one
    /// of the three order projections appears only in the DTO whose projection was changed, so it
    /// must be added to each of them to show up everywhere.
    /// </summary>
    public IQueryable<OrderDetailDto> SelectDetail(IQueryable<Order> query, int organizationId = 0)
    {
        // As in Select, the per-product TotalPrice adds feature surcharges to the base Price and
        // keeps TaxAmount as a separate figure. The nested ToList calls give each order its own
        // lists of history entries, products, features and payments.
        return query
            .Include(x => x.OrderStatus)
            .Include(x => x.OrderType)
            .Include(x => x.OrderSource)
            .Include(x => x.Table)
            .Include(x => x.Products)
            .ThenInclude(y => y.Features)
            .Include(x => x.Products)
            .ThenInclude(y => y.Status)
            .Include(x => x.Payments)
            .Select(x => new OrderDetailDto
            {   
                Id = x.Id,
                CreateDate = x.CreateDate,
                UpdateDate = x.UpdateDate,
                DeliveryDate = x.DeliveryDate.GetValueOrDefault(),
                SubTotalPrice = x.SubTotalPrice,
                SubDiscountPrice = x.SubDiscountPrice,
                TotalPaidPrice = x.TotalPaidPrice,
                TotalRound = x.TotalRound,
                TotalPrice = x.TotalPrice,
                IsBillPrinted = x.IsBillPrinted,
                ShippingPrice = x.ShippingPrice,
                TotalTaxAmount = x.TotalTaxAmount,
                Note = x.Note,
                DoEndOfDay = x.DoEndOfDay,
                EndOfDayId = x.EndOfDayId,
                ChairCount = x.ChairCount,
                OrderNo = x.OrderNo,
                EndOfDayNo = x.EndOfDay.DailyNo,
                LastEditedByClientId = x.LastEditedByClientId,
                LastEditedByClientName = x.LastEditedByClientName,
                LastEditedByClientUuid = x.LastEditedByClientUuid,
                EditDate = x.EditDate,
                TableGroupId = x.TableGroupId,
                TableGroupName = x.TableGroupName,
                OrderSource = new OrderSourceDto
                {
                    Id = x.OrderSource.Id,
                    Source = x.OrderSource.Source
                },
                OrderStatus = new OrderStatusDto
                {
                    Id = x.OrderStatus.Id,
                    Status = x.OrderStatus.Status
                }
                ,
                OrderStatusHistory = x.OrderStatusHistory
                    .Select(h => new OrderStatusHistoryDto
                    {
                        Id = h.Id,
                        CreateDate = h.CreateDate,
                        Status = h.Status
                    })
                    .ToList(),
                OrderType = new OrderTypeDto
                {
                    Id = x.OrderType.Id,
                    Type = x.OrderType.Type
                },
                TableId = x.TableId,
                TableName = x.TableName,
                CustomerId = x.CustomerId,
                CustomerName = x.CustomerName,
                CustomerLastName = x.CustomerLastName,
                CustomerPhoneNumber = x.CustomerPhoneNumber,
                EmployeeId = x.EmployeeId,
                EmployeeName = x.EmployeeName,
                EmployeeLastName = x.EmployeeLastName,
                PaymentProcessStarted = x.PaymentProcessStarted,
                CourierId = x.CourierId.GetValueOrDefault(),
                CourierName = x.CourierName,
                CourierLastName = x.CourierLastName,
                Country = x.Country,
                Province = x.Province,
                District = x.District,
                GeneralAddress = x.GeneralAddress,
                TakeAwayAreaAmount = x.TakeAwayAreaAmount,
                Latitude = x.Latitude,
                Longitude = x.Longitude,
                PaymentMethodPreference = x.PaymentMethodPreference,
                PaymentPreferenceId = x.PaymentPreferenceId,
                Products = x.Products
                    .Select(y => new OrderProductDto
                    {
                        Id = y.Id,
                        ProductId = y.ProductId,
                        ProductName = y.ProductName,
                        ServingId = y.ServingId,
                        ServingName = y.ServingName,
                        Price = y.Price,
                        Selected = y.Selected,
                        TotalPrice = y.Price + y.Features.Sum(s => s.AdditionalPrice),
                        TaxAmount = y.TaxAmount,
                        CurrencyUnit = y.CurrencyUnit,
                        Note = y.Note,
                        Status = new OrderItemStatusDto
                        {
                            Id = y.Status.Id,
                            Status = y.Status.Status
                        },
                        Features = y.Features
                            .Select(z => new OrderProductFeatureDto
                            {
                                Id = z.Id,
                                FeatureId = z.FeatureId,
                                FeatureName = z.FeatureName,
                                CurrencyUnit = z.CurrencyUnit,
                                AdditionalPrice = z.AdditionalPrice
                            })
                            .ToList()
                    })
                    .ToList(),
                Payments = x.Payments.Select(y => new PaymentDto
                {
                    Id = y.Id,
                    PaymentMethodName = y.PaymentMethodName,
                    PaymentMethodId = y.PaymentMethodId,
                    PaymentTypeId = y.PaymentTypeId,
                    PaymentTypeName = y.PaymentTypeName,
                    PaymentToolId = y.PaymentToolId,
                    PaymentToolName = y.PaymentToolName,
                    CurrencyUnit = y.CurrencyUnit,
                    Price = y.Price,
                    CreateDate = y.CreateDate
                }).ToList()
            });
    }

    /// <summary>
    /// Projects product lines on their own, for callers that query OrderProduct directly rather
    /// than through an order. Alongside the product fields, it copies the parent order's
    /// last-edited client id, name, uuid and edit date, so a caller can see who last changed the
    /// order without a second query.
    /// </summary>
    public IQueryable<OrderProductDto> SelectOrderProduct(IQueryable<OrderProduct> query, int organizationId = 0,
        int languageId = 0)
    {
        // Unlike the product mapping inside Select and SelectDetail, this one does not set
        // TotalPrice. Feature surcharges are present only as the individual AdditionalPrice values
        // in Features, and a caller needing the combined figure must add them to Price itself.
        return query.Include(x => x.Order)
            .Include(x => x.Features)
            .Include(x => x.Status)
            .Select(y => new OrderProductDto
            {
                Id = y.Id,
                ProductId = y.ProductId,
                ProductName = y.ProductName,
                ServingId = y.ServingId,
                ServingName = y.ServingName,
                Price = y.Price,
                TaxAmount = y.TaxAmount,
                Selected = y.Selected,
                CurrencyUnit = y.CurrencyUnit,
                Note = y.Note,
                OrderLastEditedByClientId = y.Order.LastEditedByClientId,
                OrderLastEditedByClientName = y.Order.LastEditedByClientName,
                OrderLastEditedByClientUuid = y.Order.LastEditedByClientUuid,
                OrderEditDate = y.Order.EditDate,
                Status = new OrderItemStatusDto
                {
                    Id = y.Status.Id,
                    Status = y.Status.Status
                },
                Features = y.Features
                    .Select(z => new OrderProductFeatureDto
                    {
                        Id = z.Id,
                        FeatureId = z.FeatureId,
                        FeatureName = z.FeatureName,
                        CurrencyUnit = z.CurrencyUnit,
                        AdditionalPrice = z.AdditionalPrice
                    })
                    .ToList()
            });
    }

    /// <summary>
    /// Narrows an order query by each criterion set in prm and returns the composed query
    /// unexecuted. Every applied condition is ANDed with the others, so a row must satisfy all of
    /// them. With no criteria set, only the status rules at the end can apply, and only when All is
    /// false.
    /// </summary>
    public IQueryable<Order> Filter(IQueryable<Order> query, OrderGetAllParams prm)
    {
        // EndOfDayId is tested for non-zero rather than positive, so a negative value still
        // filters, matching only orders that carry that id. The numeric ids below treat zero or
        // any negative value as unset.
        if (prm.EndOfDayId != 0)
            query = query.Where(x => x.EndOfDayId == prm.EndOfDayId);

        // TableId, OrderSourceId, OrderTypeId and OrderStatusId are each compared with the order's
        // own id column, so filtering by them needs no join to the lookup rows.
        if (prm.TableId > 0)
            query = query.Where(x => x.TableId == prm.TableId);

        if (prm.OrderSourceId > 0)
            query = query.Where(x => x.OrderSourceId == prm.OrderSourceId);

        if (prm.OrderTypeId > 0)
            query = query.Where(x => x.OrderTypeId == prm.OrderTypeId);

        // This filter combines with HideCanceled and OpenOrder below. Asking for the Canceled
        // status while HideCanceled is on and All is off yields no rows, because the two
        // conditions contradict each other.
        if (prm.OrderStatusId > 0)
            query = query.Where(x => x.OrderStatusId == prm.OrderStatusId);

        if (prm.CustomerId > 0)
            query = query.Where(x => x.CustomerId == prm.CustomerId);

        // Orders with no courier assigned never match a positive CourierId, since their CourierId
        // is null in the comparison.
        if (prm.CourierId > 0)
            query = query.Where(x => x.CourierId == prm.CourierId);

        if (prm.EmployeeId > 0)
            query = query.Where(x => x.EmployeeId == prm.EmployeeId);

        // DoEndOfDay and LastEditedByClientId are checked only against null, so any non-null
        // value, including a default one, filters to orders holding exactly that value.
        if (prm.DoEndOfDay != null)
            query = query.Where(x => x.DoEndOfDay == prm.DoEndOfDay);

        if (prm.LastEditedByClientId != null)
            query = query.Where(x => x.LastEditedByClientId == prm.LastEditedByClientId);

        // The client name and uuid filters are skipped when the value is null, empty or
        // whitespace. Otherwise they require exact equality with the stored value, and case
        // handling follows the database's comparison rules.
        if (!string.IsNullOrWhiteSpace(prm.LastEditedByClientName))
            query = query.Where(x => x.LastEditedByClientName == prm.LastEditedByClientName);

        if (!string.IsNullOrWhiteSpace(prm.LastEditedByClientUuid))
            query = query.Where(x => x.LastEditedByClientUuid == prm.LastEditedByClientUuid);

        // All overrides the two status rules. When it is true, canceled and closed orders both
        // remain, whatever HideCanceled and OpenOrder say.
        if (!prm.All)
        {
            // HideCanceled removes only orders whose status is Canceled; closed orders stay unless
            // OpenOrder is also set.
            if (prm.HideCanceled)
                query = query.Where(x => x.OrderStatusId != (int)OrderStatusEnums.Canceled);

            // OpenOrder removes only orders whose status is OrderClosed, so canceled orders stay
            // unless HideCanceled is also set. With All false and both flags true, both statuses
            // are excluded.
            if (prm.OpenOrder)
                query = query.Where(x => x.OrderStatusId != (int)OrderStatusEnums.OrderClosed);
        }

        // The returned query can be passed straight into Select, SelectSummary or SelectDetail,
        // which accept any IQueryable<Order>, and paging or ordering can still be added before it
        // runs.
        return query;
    }
}
