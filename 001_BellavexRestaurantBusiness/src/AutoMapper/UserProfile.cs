/*
 * Sets up AutoMapper maps between user DTOs and the User entity in both directions. Incoming
 * create, register and update DTOs become entities, while a User becomes one of four outgoing DTO
 * shapes. Members not configured here are matched by name under AutoMapper's conventions.
 */
using AutoMapper;
using Bellavex.Restaurant.Business.Services.Dto;
using System.Linq;

namespace Bellavex.Restaurant.Business.AutoMapper
{
    public class UserProfile : Profile
    {
        public UserProfile()
        {
            // The map copies the Password value into PasswordHash unchanged; no transformation
            // happens in this map.
            CreateMap<UserCreateDto, Bellavex.Restaurant.Entity.User>().ForMember(d => d.PasswordHash, o => o.MapFrom(s => s.Password)); ;
            CreateMap<CustomerRegisterDto, Bellavex.Restaurant.Entity.User>().ForMember(d => d.PasswordHash, o => o.MapFrom(s => s.Password)); ;
            // Roles receives only the first linked Role, or the default when the user has none.
            // For example, roles Admin and Waiter yield Admin.
            CreateMap<Bellavex.Restaurant.Entity.User, UserDto>()
                .ForMember(d => d.Roles, o => o.MapFrom(s => s.Roles.Select(x => x.Role).FirstOrDefault())); ;
            // Addresses is flattened from the link entries to their Address objects.
            CreateMap<Bellavex.Restaurant.Entity.User, UserDetailDto>()
                .ForMember(d => d.Roles, o => o.MapFrom(s => s.Roles.Select(x => x.Role).FirstOrDefault()))
                .ForMember(d => d.Addresses, o => o.MapFrom(s => s.Addresses.Select(x => x.Address).ToList())); ;
            CreateMap<Bellavex.Restaurant.Entity.User, UserKeyValueDto>();
            CreateMap<Bellavex.Restaurant.Entity.User, UserPublicDto>().ForMember(d => d.Roles, o => o.MapFrom(s => s.Roles.Select(x => x.Role).FirstOrDefault())); 
            CreateMap<UserUpdateDto,Bellavex.Restaurant.Entity.User>();
        }
    }
}
