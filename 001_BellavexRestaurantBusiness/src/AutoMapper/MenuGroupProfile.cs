/*
 * Registers AutoMapper maps between MenuGroup and its list, detail, tree and menu-facing DTOs,
 * plus create and update DTOs onto the entity. Several maps flatten join rows or copy the
 * hierarchy.
 */
using System.Linq;
using AutoMapper;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.AutoMapper
{
    public class MenuGroupProfile : Profile
    {
        public MenuGroupProfile()
        {
            CreateMap<MenuGroup, MenuGroupKeyValueDto>();

            CreateMap<MenuGroup, MenuGroupDto>();
            
            CreateMap<MenuGroup, SubMenuGroupDto>();

            // Menus holds join rows; each row's Menu is what the detail DTO lists.
            CreateMap<MenuGroup, MenuGroupDetailDto>()
                .ForMember(d => d.Menus, o => o.MapFrom(s => s.Menus.Select(x => x.Menu).ToList()));

            // There is no ToList here, so AutoMapper converts the projected Product sequence into
            // the destination member's collection type.
            CreateMap<MenuGroup, MenuGroupForMenuDto>()
              .ForMember(d => d.Products, o => o.MapFrom(s => s.Products.Select(p => p.Product)));

            CreateMap<MenuGroupCreateDto, MenuGroup>();

            CreateMap<MenuGroupUpdateDto, MenuGroup>();

            CreateMap<MenuGroup, MenuGroupTreeModelDto>();

            // Hierarchy is materialized with ToArray before AutoMapper assigns it, so three
            // entries yield a three-element array.
            CreateMap<MenuGroup, MenuGroupTreeModelKeyValueDto>()
                .ForMember(d => d.Hierarchy, o => o.MapFrom(s => s.Hierarchy.ToArray()));
        }
    }
}
