/*
 * Configures AutoMapper maps from the Organization entity to its plain, key-value and detail DTOs,
 * and from the create DTO to a new entity. Members not configured here are copied by AutoMapper's
 * same-name convention.
 */
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Entity;
using System.Linq;
using AutoMapper;

namespace Bellavex.Restaurant.Business.AutoMapper;

public class OrganizationProfile : Profile
{
    public OrganizationProfile()
    {
        // LanguageForTranslate on the entity holds link objects, so each one is projected to its
        // Language to give the DTO a plain list.
        CreateMap<Organization, OrganizationDto>().ForMember(d => d.LanguageForTranslate,
            o => o.MapFrom(s => s.LanguageForTranslate.Select(x => x.Language).ToList()));
        CreateMap<Organization, OrganizationKeyValueDto>();
        // Company is flattened to the company's Name string.
        CreateMap<Organization, OrganizationDetailDto>()
            .ForMember(d => d.Company, o => o.MapFrom(s => s.Company.Name))
            .ForMember(d => d.Address, o => o.MapFrom(s => s.Address))
            .ForMember(d => d.LanguageForTranslate,
                o => o.MapFrom(s => s.LanguageForTranslate.Select(x => x.Language).ToList()));

        CreateMap<OrganizationCreateDto, Organization>();
    }
}
