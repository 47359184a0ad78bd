/*
 * Projects sales transaction rows into SalesTransactionDto, copying the product, serving,
 * end-of-day and price fields and deriving a status name.
 */
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business.Services.Query
{
    public class SalesTransactionQuery
    {
        public IQueryable<SalesTransactionDto> SelectSummary(IQueryable<SalesTransaction> query, int organizationId = 0)
        {
            // OrderProductStatusName comes from OrderStatusEnum, not OrderProductStatusId. A null
            // enum stays null; otherwise the enum member's name is used, not its number. The three
            // totals are copied as stored and nothing is recomputed from ProductCount.
            return query.Select(x => new SalesTransactionDto
            {
                Id = x.Id,
                CreateDate = x.CreateDate,
                ProductErpIntegrationKey = x.ProductErpIntegrationKey,
                ProductId = x.ProductId,
                ProductName = x.ProductName,
                EndOfDayId = x.EndOfDayId,
                ProductCount = x.ProductCount,
                ServingId = x.ServingId,
                ServingTypeName = x.ServingTypeName,
                TotalFeaturePrice = x.TotalFeaturePrice,
                TotalProductPrice = x.TotalProductPrice,
                TotalPrice = x.TotalPrice,
                OrderProductStatusId = x.OrderProductStatusId,
                OrderProductStatusName = x.OrderStatusEnum == null ? null : x.OrderStatusEnum.Value.ToString(),

            });
        }
    }
}
