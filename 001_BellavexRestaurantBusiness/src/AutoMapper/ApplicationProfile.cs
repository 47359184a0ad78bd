/*
 * Registers AutoMapper maps from the Application entity to its summary and detail DTOs, both
 * filled by matching member names.
 */
using AutoMapper;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business.AutoMapper
{
    public class ApplicationProfile : Profile
    {
        public ApplicationProfile()
        {
            CreateMap<Application, ApplicationDto>();

            CreateMap<Application, ApplicationDetailDto>();
        }
    }
}
