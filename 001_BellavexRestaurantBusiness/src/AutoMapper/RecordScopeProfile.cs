/*
 * Maps RecordScope entities to the common RecordScopeDto by matching member names.
 */
using AutoMapper;
using Bellavex.Restaurant.Business.Common.Dto;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business.AutoMapper;

public class RecordScopeProfile : Profile
{
    public RecordScopeProfile()
    {
        CreateMap<RecordScope, RecordScopeDto>();
    }
}
