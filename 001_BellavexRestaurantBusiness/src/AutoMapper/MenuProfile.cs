/*
 * Registers AutoMapper maps from Menu to four DTO shapes, and from MenuCreateDto back to Menu.
 */
using System.Linq;
using AutoMapper;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business.AutoMapper
{
    public class MenuProfile : Profile
    {
        public MenuProfile()
        {
            CreateMap<Menu, MenuKeyValueDto>();
            CreateMap<Menu, MenuDto>();
            // The detail map pulls out each MenuGroups item's MenuGroup, so the DTO lists the
            // groups themselves rather than the items that hold them.
            CreateMap<Menu, MenuDetailDto>()
                .ForMember(d=>d.MenuGroups,
                    opt =>opt.MapFrom(s=>s.MenuGroups.Select(x=>x.MenuGroup).ToList()));
            CreateMap<Menu, MenuPurchaseDto>();
             CreateMap<MenuCreateDto, Menu>();
        }
    }
}
