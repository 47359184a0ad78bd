/*
 * Registers one AutoMapper map that projects DataChangeLogEntry to the audit-history
 * DataChangeLogEntryDto by matching member names.
 */
using AutoMapper;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Dto.AuditHistory;

namespace Bellavex.Restaurant.Business.AutoMapper
{
    public class DataChangeLogProfile : Profile
    {
        public DataChangeLogProfile()
        {
            CreateMap<DataChangeLogEntry, DataChangeLogEntryDto>();
        }
    }
}
