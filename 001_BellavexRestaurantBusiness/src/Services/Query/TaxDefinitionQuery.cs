/*
 * Projects tax-definition queries into DTOs holding the id, name, tax value and system-defined
 * flag. The projection is deferred and runs only when the caller enumerates the returned query.
 */
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business.Services.Query;

public class TaxDefinitionQuery
{
    public IQueryable<TaxDefinitionDto> SelectSummary(IQueryable<TaxDefinition> query, int organizationId = 0)
    {
        var result = query.Select(x => new TaxDefinitionDto()
        {
            Id = x.Id,
            Name = x.Name,
            Tax = x.Tax,
            SystemDefined = x.SystemDefined
        });
        return result;
    }
}
