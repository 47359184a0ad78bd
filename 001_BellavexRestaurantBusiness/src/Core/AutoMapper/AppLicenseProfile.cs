/*
 * Maps the application licence entity to its license DTO by AutoMapper's member-name convention.
 */
using AutoMapper;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business.Core.AutoMapper;

public class AppLicenseProfile : Profile
{
    public AppLicenseProfile()
    {
        CreateMap<ApplicationLicence, AppLicenseDto>();
    }
}
