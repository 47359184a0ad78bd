/*
 * Registers AutoMapper maps from Feature to its list, detail, key-value, product and purchase
 * DTOs, plus the create DTO onto Feature. Only the detail map needs custom member configuration.
 */
using System.Linq;
using AutoMapper;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.AutoMapper
{
    public class FeatureProfile : Profile
    {
        public FeatureProfile()
        {

            CreateMap<Feature, FeatureDto>();

            // FeatureGroups holds join rows; selecting each row's FeatureGroup fills the DTO list
            // with the groups themselves.
            CreateMap<Feature, FeatureDetailDto>()
                .ForMember(d => d.FeatureGroups, o => o.MapFrom(s => s.FeatureGroups.Select(x => x.FeatureGroup).ToList()));

            CreateMap<Feature, FeatureKeyValueDto>();
            
            CreateMap<Feature, FeatureForProductDto>();

            CreateMap<FeatureCreateDto, Feature>();

            CreateMap<Feature, FeaturePurchaseDto>();

            CreateMap<Feature, FeatureForProductDto>();
        }
    }
}
