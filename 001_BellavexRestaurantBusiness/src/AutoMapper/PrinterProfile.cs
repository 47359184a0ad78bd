/*
 * Maps Printer entities to a full DTO and to a key-value DTO.
 */
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Entity;
using System.Linq;
using AutoMapper;

namespace Bellavex.Restaurant.Business.AutoMapper;

public class PrinterProfile : Profile
{
    public PrinterProfile()
    {
        // Products on the entity are link rows, so each row is replaced by the product it points
        // to.
        CreateMap<Printer, PrinterDto>()
            .ForMember(d => d.Products, o => o.MapFrom(s => s.Products.Select(y => y.Product).ToList()));

        CreateMap<Printer, PrinterKeyValueDto>();
    }
}
