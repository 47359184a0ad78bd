/*
 * Maps the app client entity to its license-facing DTO by AutoMapper's member-name convention.
 */
using AutoMapper;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business.Core.AutoMapper;

public class AppLicenseClientProfile : Profile
{
    public AppLicenseClientProfile()
    {
        CreateMap<AppClient, AppLicenseClientDto>();
    }
}
