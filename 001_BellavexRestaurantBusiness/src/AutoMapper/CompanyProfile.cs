/*
 * Registers AutoMapper maps from Company to CompanyDto and from CompanyCreateDto onto a Company,
 * both by member name.
 */
using AutoMapper;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.AutoMapper
{
    public class CompanyProfile : Profile
    {
        public CompanyProfile()
        {
            CreateMap<Company, CompanyDto>();

            CreateMap<CompanyCreateDto, Company>();
        }
    }
}
