/*
 * Maps ServingType entities to key-value and detail DTOs, and maps the create DTO to a new entity.
 */
using AutoMapper;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.AutoMapper;

public class ServingTypeProfile : Profile
{
    public ServingTypeProfile()
    {
        CreateMap<Entity.ServingType, ServingTypeKeyValueDto>();
        CreateMap<Entity.ServingType, ServingTypeDetailDto>();
        CreateMap<ServingTypeCreateDto, Entity.ServingType>();
    }
}
