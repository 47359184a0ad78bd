/*
 * Declares an AutoMapper profile whose constructor registers no mappings, so adding it to
 * configuration maps nothing.
 */
using AutoMapper;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Common;
using Bellavex.Restoran.Guids;

namespace Bellavex.Restaurant.Business.Core.AutoMapper;

public class IncomeExpenseTransactionProfile : Profile
{
    public IncomeExpenseTransactionProfile()
    {
    }
}
