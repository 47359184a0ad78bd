/*
 * Builds a CustomException from an ErrorTypeEnum value. It uses the reader's message and status
 * code, puts the code in HResult and puts the member name in Name.
 */
using Bellavex.Restaurant.Entity.Common.Result;
using Bellavex.Restaurant.Entity.Enums;
using Bellavex.Restaurant.Entity.Exceptions;
using System.Text;

namespace Bellavex.Restaurant.Entity.Core.ExceptionHandler;

public static class ExceptionBuilder
{
    public static CustomException Build(ErrorTypeEnum error)
    {
        var customError = ErrorTypeDescriptionReader.Read(error);

        // The enum member name becomes the exception's Name.
        var errorCode = Enum.GetName(typeof(ErrorTypeEnum), error)!;
        return new CustomException(customError!.Message!, customError.Code, customError.StatusCode, name: errorCode);
    }

    public static CustomException Build(ErrorTypeEnum error, List<ValidationErrorResult> validationError)
    {
        var customError = ErrorTypeDescriptionReader.Read(error);

        var errorCode = Enum.GetName(typeof(ErrorTypeEnum), error)!;

        StringBuilder sb = new StringBuilder();
        sb.Append(customError!.Message);
        foreach (var item in validationError)
        {
            // Validation messages are joined to the base message with no separator, so "Failed."
            // and "Name required." give "Failed.Name required."
            sb.Append(item.ValidationMessage);
        }

        return new CustomException(sb.ToString(), customError.Code, customError.StatusCode, name: errorCode);
    }
}
