/*
 * Registers AutoMapper maps from Monitor entities to three DTO shapes.
 */
using System.Linq;
using AutoMapper;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business.AutoMapper
{
    
    public class MonitorProfile : Profile
    {
        public MonitorProfile()
        {
            CreateMap<Monitor, MonitorDto>();
            CreateMap<Monitor, MonitorKeyValueDto>();
            // The detail map replaces each Products item with its Product, so the DTO lists
            // products directly.
            CreateMap<Monitor, MonitorDetailDto>()
                .ForMember(d=>d.Products,
                    opt=>opt.MapFrom(s=>s.Products.Select(y=>y.Product).ToList()));
        }
    }
}
