/*
 * Copies material transaction rows into DTOs, one column to one property.
 */
using System.Linq;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business.Services.Query
{
    public class MaterialTransactionQuery
    {
        /// <summary>
        /// The product, material, serving type and measure unit names and ERP keys are all read
        /// from columns on the transaction row itself. The projection therefore navigates to no
        /// other entity and needs no join. The caller's query decides which rows appear and in what
        /// order.
        /// </summary>
        public IQueryable<MaterialTransactionDto> SelectSummary(IQueryable<MaterialTransaction> query, int organizationId = 0)
        {
            return query.Select(x => new MaterialTransactionDto
            {
                Id = x.Id,
                ProductId = x.ProductId,
                ProductName = x.ProductName,
                ProductErpIntegrationKey = x.ProductErpIntegrationKey,
                MaterialId = x.MaterialId,
                MaterialName = x.MaterialName,
                MaterialErpIntegrationKey = x.MaterialErpIntegrationKey,
                ServingId = x.ServingId,
                ServingTypeName = x.ServingTypeName,
                EndOfDayId = x.EndOfDayId,
                CreateDate = x.CreateDate,
                MeasureUnitId = x.MeasureUnitId,
                MeasureUnitName = x.MeasureUnitName,
                MeasureUnitErpIntegrationKey = x.MeasureUnitErpIntegrationKey,
                TotalQuantity = x.TotalQuantity,
                ItemCount = x.ItemCount,
                IsProductTran = x.IsProductTran
            });
        }
    }
}
