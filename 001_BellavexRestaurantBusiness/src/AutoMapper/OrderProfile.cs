/*
 * Registers AutoMapper maps for orders and their lookup entities, so that services can turn
 * entities into DTOs and business objects. The create DTOs for each way of ordering all collapse
 * into one common OrderCreateDto. The Order and OrderProduct maps to business objects rename
 * fields, format dates and compute display prices.
 */
using System;
using System.Globalization;
using System.Linq;
using AutoMapper;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Bo;

namespace Bellavex.Restaurant.Business.AutoMapper
{
    public class OrderProfile : Profile
    {
        public OrderProfile()
        {
            CreateMap<OrderStatus, OrderStatusDto>();
            CreateMap<OrderStatusHistory, OrderStatusHistoryDto>();
            CreateMap<OrderItemStatus, OrderItemStatusDto>();
            CreateMap<OrderType, OrderTypeDto>();
            CreateMap<OrderSource, OrderSourceDto>();


            // Each order-kind create DTO maps by matching property names, so properties that
            // OrderCreateDto has but the source lacks stay at their defaults.
            CreateMap<OrderPacketCreateDto, OrderCreateDto>();
            CreateMap<OrderServeCreateDto, OrderCreateDto>();
            CreateMap<OrderComeGetCreateDto, OrderCreateDto>();
            CreateMap<OrderSelfServiceCreateDto, OrderCreateDto>();
            CreateMap<OrderNamedServiceCreateDto, OrderCreateDto>();


            CreateMap<Order, OrderDetailDto>();
            CreateMap<Order, OrderDto>();
            CreateMap<OrderDetailDto, OrderDto>();
            CreateMap<OrderProduct, OrderProductDto>();
            CreateMap<OrderProductFeature, OrderProductFeatureDto>();

            // Order to OrderBo renames fields and flattens related lookups to their text; Date is
            // UpdateDate formatted day-first with the invariant culture.
            CreateMap<Order, OrderBo>()
                .ForMember(s => s.Type, o => o.MapFrom(d => d.OrderType.Type))
                .ForMember(s => s.Date,
                    o => {
                        o.MapFrom(d => d.UpdateDate.ToString("dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture));
                    })
                .ForMember(s => s.OrderSource, o => o.MapFrom(d => d.OrderSource.Source))
                .ForMember(s => s.PaymentType, o => o.MapFrom(d => d.PaymentMethodPreference))
                .ForMember(s => s.OrderStatus, o => o.MapFrom(d => d.OrderStatus.Status))
                .ForMember(s => s.EndOfDayId, o => o.MapFrom(d => d.EndOfDay.Id))
                .ForMember(s => s.ClientName, o => o.MapFrom(d => d.LastEditedByClientName))
                .ForMember(s => s.ClientId, o => o.MapFrom(d => d.LastEditedByClientId))
                .ForMember(s => s.ClientUuid, o => o.MapFrom(d => d.LastEditedByClientUuid))
                .ForMember(
                    s => s.EndOfDayNo,
                    o => o.MapFrom(d => d.EndOfDay == null ? (int?)null : (int?)d.EndOfDay.DailyNo))
                .ForMember(s => s.TableName, o => o.MapFrom(d => d.OrderTypeId != (int)Entity.Enums.OrderTypeEnums.Serve ? d.OrderType.Type : d.TableName))
                .ForMember(s => s.OriginalSubTotalPrice, o => o.MapFrom(d => d.SubTotalPrice))
                .ForMember(s => s.SubTotalPrice, o => o.MapFrom(d => d.TotalPrice))
                .ForMember(s => s.Remainder, o => o.MapFrom(d => d.TotalPrice - d.TotalPaidPrice))
                .ForMember(s => s.TotalPayment, o => o.MapFrom(d => d.TotalPaidPrice))
                .ForMember(s => s.TotalTax, o => o.MapFrom(d => d.TotalTaxAmount))
                .ForMember(s => s.EndOfDay,
                    o => o.MapFrom(d =>
                        d.EndOfDay.EndDate != null ? ((DateTime)d.EndOfDay.EndDate).ToString("dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture) : ""));

            CreateMap<OrderProduct, OrderProductBo>()

                .ForMember(s => s.Price,
                    o => o.MapFrom(d => d.StatusId == (int)Entity.Enums.OrderItemStatusEnum.Canceled
                        ? 0
                        : d.Price + d.Features.Sum(f => f.AdditionalPrice)))
                .ForMember(s => s.Features, o =>
                    o.MapFrom(d => string.Join(Environment.NewLine, d.Features.Select(x => "-" + x.FeatureName).ToList())))
                .ForMember(s => s.ClientName, o => o.MapFrom(d => d.LastEditedByClientName))
                ;
        }
    }
}
