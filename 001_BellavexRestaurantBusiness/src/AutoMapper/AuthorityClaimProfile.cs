/*
 * Registers AutoMapper maps that project AuthorityClaim to AuthorityClaimDto and copy an
 * AuthorityClaimUpdateDto back onto the entity by matching member names.
 */
using AutoMapper;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business.AutoMapper
{
    public class AuthorityClaimProfile : Profile
    {
        public AuthorityClaimProfile()
        {
            CreateMap<AuthorityClaim, AuthorityClaimDto>();

            CreateMap<AuthorityClaimUpdateDto, AuthorityClaim>();
        }
    }
}
