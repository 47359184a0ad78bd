/*
 * Registers AutoMapper maps from CurrencyUnit to its summary and detail DTOs, both relying on
 * member names matching.
 */
using AutoMapper;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.AutoMapper
{
    public class CurrencyProfile : Profile
    {
        public CurrencyProfile()
        {
            CreateMap<CurrencyUnit, CurrencyUnitDto>();

            CreateMap<CurrencyUnit, CurrencyUnitDetailDto>();
        }
    }
}
