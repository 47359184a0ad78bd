/*
 * Shapes payment tool queries into a summary carrying its payment method's Id and Name, or into a
 * bare key-value pair, and can restrict them to one payment method before projection.
 */
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Entity;
using System.Linq;

namespace Bellavex.Restaurant.Business.Services.Query
{
    public class PaymentToolQuery
    {
        public IQueryable<PaymentToolDto> SelectSummary(IQueryable<PaymentTool> query)
        {
            // The nested PaymentMethod DTO is always built, filled from the navigation inside the
            // projection rather than from a loaded entity.
            return query
                .Include(x => x.PaymentMethod)
                .Select(x => new PaymentToolDto
                {
                    Id = x.Id,
                    Name = x.Name,
                    ErpIntegrationKey = x.ErpIntegrationKey,
                    CreateDate = x.CreateDate,
                    UpdateDate = x.UpdateDate,
                    PaymentMethod = new PaymentMethodKeyValueDto
                    {
                        Id = x.PaymentMethod.Id,
                        Name = x.PaymentMethod.Name
                    }
                });
        }

        public IQueryable<PaymentToolKeyValueDto> SelectKeyValue(IQueryable<PaymentTool> query)
        {
            return query
                .Select(x => new PaymentToolKeyValueDto
                {
                    Id = x.Id,
                    Name = x.Name
                });
        }

        public IQueryable<PaymentTool> Filter(IQueryable<PaymentTool> query, PaymentToolGetAllParams prm)
        {
            // A PaymentMethodId of zero or below means no filter, so all tools are returned; a
            // positive id keeps only tools linked to that method.
            if(prm.PaymentMethodId > 0)
            {
                query = query.Where(x => x.PaymentMethodId == prm.PaymentMethodId);
            }
            return query;
        }
    }
}
