/*
 * Maps tables and table statuses to their DTOs, and the table create DTO to a new entity.
 */
using AutoMapper;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business.AutoMapper;

public class TableProfile : Profile
{
    public TableProfile()
    {
        CreateMap<Table, TableDto>();
        CreateMap<Table, TableKeyValueDto>();
        CreateMap<TableCreateDto, Table>();
        CreateMap<TableStatus, TableStatusDto>();
    }
}
