/*
 * Requires Editable and the three order-type inclusion flags to be non-null. Each failing property
 * is reported as its own error.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class PelvetroNumeratorConfigUpdateValidator : AbstractValidator<PelvetroNumeratorConfigUpdateDto>
{
    public PelvetroNumeratorConfigUpdateValidator()
    {
        RuleFor(x => x.Editable).NotNull();
        RuleFor(x => x.IsIncludeComeGetItOrder).NotNull();
        RuleFor(x => x.IsIncludePacketOrder).NotNull();
        RuleFor(x => x.IsIncludeServeOrder).NotNull();
    }
}
