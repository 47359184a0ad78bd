/*
 * Registers one AutoMapper map that projects EndOfDay to EndOfDayDto by matching member names.
 */
using AutoMapper;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business.AutoMapper
{
    public class EndOfDayProfile : Profile
    {
        public EndOfDayProfile()
        {
            CreateMap<EndOfDay, EndOfDayDto>();
        }
    }
}
