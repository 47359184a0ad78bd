/*
 * Defines AutoMapper mappings between address entities and their DTOs, flattening country and
 * province to their names and linking a user-created address to its user.
 */
using System.Collections.Generic;
using AutoMapper;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business.AutoMapper;

public class AddressProfile : Profile
{
    public AddressProfile()
    {
        CreateMap<Address, AddressDto>()
            .ForMember(d => d.Country, o => o.MapFrom(s => s.Country.Name))
            .ForMember(d => d.Province, o => o.MapFrom(s => s.Province.Name));

        CreateMap<AddressCreateDto, Address>();

        CreateMap<OrganizationAddressCreateDto, Address>();

        // Each mapped address gets one new UserAddress join row that carries only the creating
        // user's id.
        CreateMap<UserAddressCreateDto, Address>()
            .ForMember(d => d.Users, o => o.MapFrom(s => new List<UserAddress> { new() { UserId = s.UserId } }));
    }
}
