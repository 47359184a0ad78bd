/*
 * Projects payment methods into summary and key-value DTOs and filters them by three optional
 * flags; Filter takes and returns the entity query, so it has to be applied before either
 * projection.
 */
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Entity;
using System.Linq;

namespace Bellavex.Restaurant.Business.Services.Query
{
    public class PaymentMethodQuery
    {
        public IQueryable<PaymentMethodDto> SelectSummary(IQueryable<PaymentMethod> query)
        {
            // PaymentSource is always created as a nested DTO holding only the source's Id and
            // Name, read through the navigation inside the projection.
            return query
                .Include(y => y.PaymentSource)
                .Select(x => new PaymentMethodDto
                {
                    Id = x.Id,
                    Name = x.Name,
                    CreateDate = x.CreateDate,
                    CustomerSelect = x.CustomerSelect,
                    UpdateDate = x.UpdateDate,
                    PaymentSource = new PaymentSourceDto()
                    {
                        Id = x.PaymentSource.Id,
                        Name = x.PaymentSource.Name
                    },
                    ErpIntegrationKey = x.ErpIntegrationKey,
                    UsePayment = x.UsePayment,
                    UseTakeaway = x.UseTakeaway,
                    SystemDefined = x.SystemDefined
                });
        }

        /// <summary>
        /// Each nullable flag is applied only when it has a value, and set flags combine with AND;
        /// for example CustomerSelect true and UsePayment false returns methods with exactly those
        /// two values, whatever their UseTakeaway value is.
        /// </summary>
        public IQueryable<PaymentMethod> Filter(IQueryable<PaymentMethod> query, PaymentMethodGetAllParams prm)
        {
            if (prm.CustomerSelect.HasValue)
            {
                query = query.Where(x => x.CustomerSelect == prm.CustomerSelect);
            }
            if(prm.UsePayment.HasValue)
            {
                query = query.Where(x => x.UsePayment == prm.UsePayment);
            }
            if(prm.UseTakeaway.HasValue)
            {
                query = query.Where(x => x.UseTakeaway == prm.UseTakeaway);
            }
            return query;
        }

        /// <summary>
        /// Reads just Id and Name from the method row, with no joins.
        /// </summary>
        public IQueryable<PaymentMethodKeyValueDto> SelectKeyValue(IQueryable<PaymentMethod> query)
        {
            return query
                .Select(x => new PaymentMethodKeyValueDto
                {
                    Id = x.Id,
                    Name = x.Name
                });
        }
    }
}
