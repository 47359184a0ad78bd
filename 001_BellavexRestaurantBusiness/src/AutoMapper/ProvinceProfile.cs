/*
 * Maps the Province entity to its DTO purely by matching member names.
 */
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Entity;
using AutoMapper;

namespace Bellavex.Restaurant.Business.AutoMapper;

public class ProvinceProfile : Profile
{
    public ProvinceProfile()
    {
        CreateMap<Province, ProvinceDto>();
    }
}
