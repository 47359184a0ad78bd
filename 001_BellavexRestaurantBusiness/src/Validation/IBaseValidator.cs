/*
 * Contract that returns a list of validation errors for a T.
 */
using Bellavex.Restaurant.Entity.Common.Result;

namespace Bellavex.Restaurant.Business.Validation;

internal interface IBaseValidator<T>
{
  List<ValidationErrorResult> CheckValidation(T data);
}
