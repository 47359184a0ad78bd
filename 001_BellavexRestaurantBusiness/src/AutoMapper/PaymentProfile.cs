/*
 * Maps payments, payment types and payment methods to their DTOs, plus payments to a business
 * object carrying a formatted time.
 */
using AutoMapper;
using Bellavex.Restaurant.Entity.Bo;

namespace Bellavex.Restaurant.Business.AutoMapper;

public class PaymentProfile : Profile
{
    public PaymentProfile()
    {
        CreateMap<Entity.Payment, Services.Dto.PaymentDto>();
        CreateMap<Entity.PaymentType, Services.Dto.PaymentTypeDto>();
        CreateMap<Entity.PaymentMethod, Services.Dto.PaymentMethodDto>();
        CreateMap<Entity.PaymentMethod, Services.Dto.PaymentMethodKeyValueDto>();

        // Time is the entity's UpdateDate in 24-hour hours:minutes form, so an update at 2:05 PM
        // yields "14:05".
        CreateMap<Entity.Payment, PaymentBo>().ForMember(s => s.Time, o => o.MapFrom(d => d.UpdateDate.ToString("HH:mm")));
    }
}
