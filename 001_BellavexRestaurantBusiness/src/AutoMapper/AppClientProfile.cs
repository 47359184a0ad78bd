/*
 * Registers AutoMapper mappings from the app client entity and its cashier and waiter
 * configuration entities to their DTOs, all by matching member names.
 */
using AutoMapper;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business.AutoMapper
{
    public class AppClientProfile : Profile
    {
		public AppClientProfile()
		{
			CreateMap<AppClient, AppClientDto>();
			CreateMap<AppClient, AppClientDetailDto>();
			CreateMap<PelvetroCashierConfig, PelvetroCashierConfigDto>();
			CreateMap<PelvetroWaiterConfig, PelvetroWaiterConfigDto>();
		}
    }
}
