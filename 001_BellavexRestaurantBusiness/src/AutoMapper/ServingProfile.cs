/*
 * Maps Serving entities to product, list and detail DTOs, and turns create requests into Serving
 * entities.
 */
using AutoMapper;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business.AutoMapper;

public class ServingProfile : Profile
{
    public ServingProfile()
    {
        CreateMap<Serving, ServingForProductDto>();
        CreateMap<ServingCreateDto, Serving>();
        // A default create request becomes a regular create DTO, which the map from
        // ServingCreateDto can then turn into an entity.
        CreateMap<ServingDefaultCreateDto, ServingCreateDto>();
        CreateMap<Serving, ServingDto>();
        CreateMap<Serving, ServingDetailDto>();
        CreateMap<Serving, ServingForProductDto>();
    }
}
