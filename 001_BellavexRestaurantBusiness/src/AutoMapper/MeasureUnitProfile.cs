/*
 * Registers AutoMapper maps from MeasureUnit to its key-value and detail DTOs, and from
 * MeasureUnitCreateDto onto a MeasureUnit by member name.
 */
using AutoMapper;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.AutoMapper
{
    public class MeasureUnitProfile : Profile
    {
        public MeasureUnitProfile()
        {
            CreateMap<MeasureUnit, MeasureUnitKeyValueDto>();

            CreateMap<MeasureUnit, MeasureUnitDetailDto>();

            CreateMap<MeasureUnitCreateDto, MeasureUnit>();
        }
    }
}
