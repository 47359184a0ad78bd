/*
 * Maps Product entities to the list, menu, purchase, key-value and detail DTOs, and maps the
 * create DTO back to an entity.
 */
using AutoMapper;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Entity;
using System.Linq;

namespace Bellavex.Restaurant.Business.AutoMapper;

public class ProductProfile : Profile
{
    public ProductProfile()
    {
        CreateMap<Product, ProductDto>();
        CreateMap<Product, ProductKeyValueDto>();
        CreateMap<Product, ProductForMenuDto>();
        CreateMap<Product, ProductPurchaseDto>();
        // Feature groups and menu groups are reached through link rows, so each row is replaced by
        // the group it links to.
        CreateMap<Product, ProductDetailDto>()
            .ForMember(d => d.FeatureGroups, o => o.MapFrom(s => s.FeatureGroups.Select(c => c.FeatureGroup)))
            .ForMember(d => d.MenuGroups, o => o.MapFrom(s => s.MenuGroups.Select(c => c.MenuGroup)));

        CreateMap<ProductCreateDto, Product>();
    }
}
