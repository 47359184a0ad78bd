/*
 * Registers AutoMapper maps from FeatureGroup to several output DTOs, and from
 * FeatureGroupCreateDto onto the entity. The detail and product views flatten the group's join
 * rows into the linked Feature objects.
 */
using System.Linq;
using AutoMapper;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.AutoMapper
{
    public class FeatureGroupProfile : Profile
    {
        public FeatureGroupProfile()
        {
            CreateMap<FeatureGroup, FeatureGroupPurchaseDto>();

            CreateMap<FeatureGroup, FeatureGroupDto>();

            // Features holds join rows; selecting x.Feature builds the DTO list from the linked
            // Feature entities rather than the rows themselves.
            CreateMap<FeatureGroup, FeatureGroupDetailDto>()
                .ForMember(d => d.Features, o => o.MapFrom(s => s.Features.Select(x => x.Feature).ToList()));

            CreateMap<FeatureGroup, FeatureGroupForProductDto>();
                      
            CreateMap<FeatureGroup, FeatureGroupKeyValueDto>();

            CreateMap<FeatureGroupCreateDto, FeatureGroup>();

            // Applies the same join-row flattening as the detail map to the product-facing DTO.
            CreateMap<FeatureGroup, FeatureGroupForProductDto>()
               .ForMember(d => d.Features, o => o.MapFrom(s => s.Features.Select(x => x.Feature).ToList()));
        }
    }
}
