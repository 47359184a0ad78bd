using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Entity.Common.Result;
using Bellavex.Restaurant.Entity.Enums;
using System.Diagnostics.CodeAnalysis;

namespace Bellavex.Restaurant.Entity.Core.ExceptionHandler;

/// <summary>
/// Exception'ları yönetmekle görevli belli koşullara uyduğumuzda hata fırlatan yardımcı Metotlar
/// </summary>
public static class ProcessCheckManager
{
    /// <summary>
    /// IdentityResult Sonuca yönelik hata denetleyicisi(Generic)
    /// </summary>
    /// <param name="identityResult"></param>
    /// <param name="code"></param>
    /// <returns></returns>
    /// <exception cref="ExceptionBuilder.Build(ErrorTypeEnum.DataSaveFailed)"></exception>

    public static bool CheckIdentityValidation([NotNullWhen(true)] IdentityResult identityResult, ErrorTypeEnum code = default)
    {
        // All errors are collected into validationError and passed on with the thrown exception.
        if (!identityResult.Succeeded)
        {
            List<ValidationErrorResult> validationError = new List<ValidationErrorResult>();
            foreach (var error in identityResult.Errors)
            {
                // Concurrency Failure Exception
                if (error.Code == "ConcurrencyFailure" || error.Code == "DefaultError")
                {
                    // GetHashCode of an int-backed enum is its numeric value, so 0 means no code
                    // was given and DataSaveFailed is used.
                    if (code.GetHashCode() == 0)
                        throw ExceptionBuilder.Build(ErrorTypeEnum.DataSaveFailed);

                    throw ExceptionBuilder.Build(code);
                }

                validationError.Add(new ValidationErrorResult()
                {
                    ValidationType = error.Code,
                    ValidationMessage = error.Description
                });
            }
            if (code.GetHashCode() == 0)
                throw ExceptionBuilder.Build(ErrorTypeEnum.DataSaveFailed, validationError);

            throw ExceptionBuilder.Build(code, validationError);
        }

        return true;
    }

    /// <summary>
    /// Generic Save Methodu ile gelen Veri Hata Denetleyicisi
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="data"></param>
    /// <exception cref="ExceptionBuilder.Build(ErrorTypeEnum.DataSaveFailed)"></exception>
    public static bool CheckSaveError<T>([NotNullWhen(true)] this T? data) where T : class
    {
        return RaiseConditionalError(data == null, errorType: ErrorTypeEnum.DataSaveFailed);
    }
    /// <summary>
    /// Generic Save Methodu ile gelen Veri Hata Denetleyicisi
    /// </summary>
    /// <param name="data"></param>
    /// <exception cref="ExceptionBuilder.Build(ErrorTypeEnum.DataSaveFailed)"></exception>
    public static void CheckSaveError(bool data)
    {
        RaiseConditionalError(data == false, errorType: ErrorTypeEnum.DataSaveFailed);
    }

    public static void CheckSaveError(int data)
    {
        // Any count of zero or less is treated as a failed save.
        RaiseConditionalError(data <= 0, errorType: ErrorTypeEnum.DataSaveFailed);
    }

    /// <summary>
    /// Generic Save Methodu ile gelen Veri Hata Denetleyicisi
    /// </summary>
    /// <param name="data"></param>
    /// <exception cref="ExceptionBuilder.Build(ErrorTypeEnum.DataSaveFailed)"></exception>
    public static void CheckRangeSaveError(this bool data)
    {
        RaiseConditionalError(data == false, errorType: ErrorTypeEnum.DataSaveFailed);
    }

    /// <summary>
    /// Generic Update Methodu ile gelen Veri Hata Denetleyicisi
    /// </summary>
    /// <param name="data"></param>
    /// <exception cref="ExceptionBuilder.Build(ErrorTypeEnum.DataUpdateFailed)"></exception>
    public static bool CheckUpdateError([NotNullWhen(true)] this IEntityWithIntKey? data)
    {
        return RaiseConditionalError(data == null, errorType: ErrorTypeEnum.DataUpdateFailed);
    }

    public static void CheckUpdateError(bool data)
    {
        RaiseConditionalError(data == false, errorType: ErrorTypeEnum.DataUpdateFailed);
    }

    /// <summary>
    /// A null result, or one whose Status is not true, counts as a failed update.
    /// </summary>
    public static bool CheckUpdateError([NotNullWhen(true)] this ProcessResult data)
    {
        return RaiseConditionalError(data?.Status != true, errorType: ErrorTypeEnum.DataUpdateFailed);
    }

    /// <summary>
    /// Generic Update Methodu ile gelen Veri Hata Denetleyicisi
    /// </summary>
    /// <param name="data"></param>
    /// <exception cref="ExceptionBuilder.Build(ErrorTypeEnum.DataUpdateFailed)"></exception>
    public static void CheckRangeUpdateError(this bool data)
    {
        RaiseConditionalError(data == false, errorType: ErrorTypeEnum.DataUpdateFailed);
    }

    /// <summary>
    /// Data Sonucuna yönelik Koşul sonucuna göre hata denetleyicisi
    /// false için hata vermiyor true için belirtilen hatayı veriyor.
    /// </summary>
    /// <param name="condition"></param>
    /// <param name="errorType"></param>
    /// <exception cref="ExceptionBuilder.Build(errorType ?? ErrorTypeEnum.DataValidationFailed)"></exception>
    /// <exception cref="ExceptionBuilder.Build(errorType ?? ErrorTypeEnum.DataValidationFailed,validationError)"></exception>
    public static bool RaiseConditionalError(bool condition, ErrorTypeEnum? errorType, List<ValidationErrorResult>? validationError = null)
    {
        if (condition == false)
        {
            return true;
        }

        if (validationError?.Count > 0)
            throw ExceptionBuilder.Build(errorType ?? ErrorTypeEnum.DataValidationFailed, validationError);

        throw ExceptionBuilder.Build(errorType ?? ErrorTypeEnum.DataValidationFailed);
    }

    /// <summary>
    /// Same rule as the bool overload, but the condition is evaluated lazily here.
    /// </summary>
    public static bool RaiseConditionalError(Func<bool> condition, ErrorTypeEnum? errorType, List<ValidationErrorResult>? validationError = null)
    {
        if (!condition.Invoke())
        {
            return true;
        }

        if (validationError?.Count > 0)
            throw ExceptionBuilder.Build(errorType ?? ErrorTypeEnum.DataValidationFailed, validationError);

        throw ExceptionBuilder.Build(errorType ?? ErrorTypeEnum.DataValidationFailed);

    }

    /// <summary>
    /// Extension form: the predicate gets the value, and a true result throws errorType.
    /// </summary>
    public static bool RaiseConditionalError<T>([NotNullWhen(true)] this T data, Func<T, bool> condition, ErrorTypeEnum errorType)
    {
        bool result = condition(data);
        if (result == false)
        {
            return true;
        }


        throw ExceptionBuilder.Build(errorType);
    }

    /// <summary>
    /// Generic Get Methodu ile gelen Veri Hata Denetleyicisi
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="data"></param>
    /// <param name="code"></param>
    /// <exception cref="ExceptionBuilder.Build(code)"></exception>
    /// <exception cref="ExceptionBuilder.Build(ErrorTypeEnum.DataNotFound)"></exception>
    public static bool CheckGetError<T>([NotNullWhen(true)] this T? data, ErrorTypeEnum code = ErrorTypeEnum.None) where T : class
    {
        // Without an explicit code, a missing value raises DataNotFound.
        if (data != null) return true;
        if (code == ErrorTypeEnum.None)
            throw ExceptionBuilder.Build(ErrorTypeEnum.DataNotFound);

        throw ExceptionBuilder.Build(code);
    }

    /// <summary>
    /// Hataların istenilen koşulda fırlatılması için gereklidir.
    /// code gönderilmez ise varsayılan olarak DataNotFound hatası fırlatılır.
    /// </summary>
    /// <param name="code"></param>
    /// <exception cref="ExceptionBuilder.Build(code)"></exception>
    /// <exception cref="ExceptionBuilder.Build(ErrorTypeEnum.DataNotFound)"></exception>
    public static void BuildExceptionAndThrow(ErrorTypeEnum code = ErrorTypeEnum.None)
    {
        if (code == ErrorTypeEnum.None)
            throw ExceptionBuilder.Build(ErrorTypeEnum.DataNotFound);

        throw ExceptionBuilder.Build(code);
    }

    /// <summary>
    /// Generic GetAll Methodu ile gelen Veri Hata Denetleyicisi
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="data"></param>
    /// <exception cref="ExceptionBuilder.Build(ErrorTypeEnum.DataNotFound)"></exception>
    public static bool CheckGetAllError<T>([NotNullWhen(true)] this List<T>? data, ErrorTypeEnum code = ErrorTypeEnum.None) where T : class
    {
        // Null and empty lists both throw, so callers never get back an empty list through this
        // check.
        if (data is null || data?.Count <= 0)
        {
            if (code == ErrorTypeEnum.None)
                throw ExceptionBuilder.Build(ErrorTypeEnum.DataNotFound);
            else
                throw ExceptionBuilder.Build(code);
        }
        return true;
    }

    public static bool CheckHistoryError([NotNullWhen(true)] List<DataChangeLogEntry>? data)
    {
        if (data is null || data?.Count <= 0)
        {
            throw ExceptionBuilder.Build(ErrorTypeEnum.HistoryNotFound);
        }
        return true;
    }


    /// <summary>
    /// Generic Delete Methodu ile gelen Veri Hata Denetleyicisi
    /// </summary>
    /// <param name="data"></param>
    /// <exception cref="ExceptionBuilder.Build(ErrorTypeEnum.DataDeleteFailed)"></exception>
    public static void CheckDeleteError(this bool data)
    {
        RaiseConditionalError(data == false, errorType: ErrorTypeEnum.DataDeleteFailed);
    }

    public static void CheckDeleteError(int data)
    {
        // Only exactly zero fails here; a negative count passes, unlike CheckSaveError(int).
        RaiseConditionalError(data == 0, errorType: ErrorTypeEnum.DataDeleteFailed);
    }

    public static void CheckIdError(this int id)
    {
        RaiseConditionalError(id <= 0, errorType: ErrorTypeEnum.IncorrectId);
    }

    public static bool CheckIdError([NotNullWhen(true)] string? id)
    {
        // Whitespace-only ids count as missing.
        return RaiseConditionalError(string.IsNullOrWhiteSpace(id), errorType: ErrorTypeEnum.IncorrectId);
    }

    public static void CheckOrganizationIdError(int id)
    {
        RaiseConditionalError(id <= 0, errorType: ErrorTypeEnum.RequirementOrganizationId);
    }

    public static bool CheckContextError([NotNullWhen(true)] this DbContext? data)
    {
        return RaiseConditionalError(data == null, errorType: ErrorTypeEnum.DbContextIsRequired);
    }

    public static bool CheckValidation([NotNullWhen(true)] this List<ValidationErrorResult>? validations)
    {
        // A null list passes; only a non-empty list throws.
        return RaiseConditionalError(validations?.Count > 0, errorType: ErrorTypeEnum.DataValidationFailed, validationError: validations);
    }

    public static bool CheckProcessResult([NotNullWhen(true)] ProcessResult? result)
    {
        // Throws with the result's own error code. A null result or a null code passes.
        return RaiseConditionalError(result?.ErrorCode != null, errorType: result?.ErrorCode);
    }

    public static void ThrowCustomException(ErrorTypeEnum err)
    {
        throw ExceptionBuilder.Build(err);
    }

    public static void ThrowUpdateException()
    {
        throw ExceptionBuilder.Build(ErrorTypeEnum.DataUpdateFailed);
    }

    public static void ThrowSaveException()
    {
        throw ExceptionBuilder.Build(ErrorTypeEnum.DataSaveFailed);
    }

    public static void ThrowNotFoundException()
    {
        throw ExceptionBuilder.Build(ErrorTypeEnum.DataNotFound);
    }

    /// <summary>
    /// Start ve End Tarihleri verilmiş ve Start Tarihi End Tarihinden büyük ise hata fırlatır
    /// </summary>
    /// <param name="start"></param>
    /// <param name="end"></param>
    public static void CheckBetweenDateTimeError(DateTime? start, DateTime? end)
    {
        // Throws only when both dates are given and start is after end. Equal dates or a missing
        // bound pass.
        RaiseConditionalError(start.HasValue && end.HasValue && start.Value > end.Value, errorType: ErrorTypeEnum.IncorrectInterval);
    }
}
