/*
 * Maps TableGroup entities to full and key-value DTOs, and the create DTO to a new entity.
 */
using AutoMapper;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business.AutoMapper;

public class TableGroupProfile : Profile
{
    public TableGroupProfile()
    {
        CreateMap<TableGroup, TableGroupDto>();
        CreateMap<TableGroup, TableGroupKeyValueDto>();
        CreateMap<TableGroupCreateDto, TableGroup>();
    }
}
