/*
 * Maps the Role entity to RoleDto by matching member names.
 */
using AutoMapper;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.AutoMapper;

public class RoleProfile : Profile
{
    public RoleProfile()
    {
        CreateMap<Entity.Role, RoleDto>();
    }
}
