/*
 * Maps payment transactions to DTOs, copying the method, tool and source names and integration
 * keys stored on each transaction row, so no joins are needed.
 */
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Enums;
using System.Linq;

namespace Bellavex.Restaurant.Business.Services.Query
{
    public class PaymentTransactionQuery
    {
        public IQueryable<PaymentTransactionDto> SelectSummary(IQueryable<PaymentTransaction> query, int organizationId = 0)
        {
            // PaymentTypeName stays null when PaymentTypeId is null; otherwise the id is cast to
            // PaymentTypeEnum and its member name is used, or the number as text if no member has
            // that value.
            return query.Select(g => new PaymentTransactionDto
            {
                Id = g.Id,
                EndOfDayId = g.EndOfDayId,
                PaymentMethodErpIntegrationKey = g.PaymentMethodErpIntegrationKey,
                PaymentMethodName = g.PaymentMethodName,
                PaymentMethodId = g.PaymentMethodId,
                PaymentToolErpIntegrationKey = g.PaymentToolErpIntegrationKey,
                PaymentToolName = g.PaymentToolName,
                PaymentToolId = g.PaymentToolId,
                PaymentSourceId = g.PaymentSourceId,
                PaymentSourceName = g.PaymentSourceName,
                TotalPrice = g.TotalPrice,
                PaymentTypeId = g.PaymentTypeId,
                PaymentTypeName = g.PaymentTypeId == null ? null : ((PaymentTypeEnum)g.PaymentTypeId).ToString()
            });
        }
    }
}
