/*
 * Configures AutoMapper maps for application configuration. The entity maps outward to
 * ApplicationConfigDto, and the update and create DTOs map onto ApplicationConfig. The scoped
 * create DTOs also turn their id lists into link records on the entity.
 */
using System.Linq;
using AutoMapper;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.AutoMapper
{
    public class ApplicationConfigProfile : Profile
    {
        public ApplicationConfigProfile()
        {
            CreateMap<ApplicationConfig, ApplicationConfigDto>();

            CreateMap<ApplicationConfigUpdateDto, ApplicationConfig>();

            CreateMap<ApplicationConfigCreateDto, ApplicationConfig>();

            // Each id in OrganizationIds becomes one ApplicationConfigOrganization with only
            // OrganizationId set, so ids [3, 7] give two links; the company and user maps below
            // follow the same pattern.
            CreateMap<OrganizationApplicationConfigCreateDto, ApplicationConfig>()
                 .ForMember(d => d.Organizations, o => o.MapFrom(s => s.OrganizationIds.Select(y => new ApplicationConfigOrganization() { OrganizationId = y }).ToList()));

            CreateMap<CompanyApplicationConfigCreateDto, ApplicationConfig>()
                .ForMember(d => d.Companies, o => o.MapFrom(s => s.CompanyIds.Select(y => new ApplicationConfigCompany() { CompanyId = y }).ToList()));

            CreateMap<UserApplicationConfigCreateDto, ApplicationConfig>()
                .ForMember(d => d.Users, o => o.MapFrom(s => s.UserIds.Select(y => new ApplicationConfigUser() { UserId = y }).ToList()));
               
        }
    }
}
