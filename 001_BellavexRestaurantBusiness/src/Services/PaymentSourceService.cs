/*
 * Lists the id and name of every payment source not marked deleted, using a context created per
 * call from the factory.
 */
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Services;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity.Enums;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;

namespace Bellavex.Restaurant.Business.Services
{
    public class PaymentSourceService
    {
        private readonly DbContextFactory _factory;
        public PaymentSourceService(DbContextFactory factory)
        {
            _factory = factory;
        }
        public async Task<ServiceResult<List<PaymentSourceDto>>> GetAllAsync(PaymentSourceParams prm)
        {
            using PrisarelContext context = _factory.CreateDbContext();
            ServiceResult<List<PaymentSourceDto>> result = new ServiceResult<List<PaymentSourceDto>>();
            result.Data = new List<PaymentSourceDto>();

            // This query result replaces the empty list assigned just above. The
            // PaymentSourceNotFound error type is handed to CheckGetError for its check on the
            // list.
            result.Data = await context.PaymentSources.Where(w => w.Deleted == false).Select(x => new PaymentSourceDto()
            { Id = x.Id, Name = x.Name }).ToListAsync();
            ProcessCheckManager.CheckGetError(result.Data, ErrorTypeEnum.PaymentSourceNotFound);
            return result;
        }
    }
}
