/*
 * Records the outcome of processing one item by id, switched between success and failure through
 * SetError and SetSuccess.
 */
using Bellavex.Restaurant.Entity.Core;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Entity.Common.Result;

public class ItemProcessResult
{
    public int Id { get; set; } = 0;
    public bool Success { get; set; }
    public string? Message { get; set; }
    public ErrorTypeEnum ErrorType { get; set; }

    public ItemProcessResult()
    {
        Success = true;
        Message = string.Empty;
        ErrorType = ErrorTypeEnum.None;
    }

    /// <summary>
    /// Does not run the parameterless constructor, so Success stays false and Message null until
    /// SetSuccess or SetError is called.
    /// </summary>
    public ItemProcessResult(int id)
    {
        Id = id;
    }

    public void SetError(ErrorTypeEnum errorType)
    {
        Success = false;
        ErrorType = errorType;
        // Null when the reader finds no description for the value.
        Message = ErrorTypeDescriptionReader.Read(errorType)?.Message;
    }

    public void SetError(Exception ex)
    {
        Success = false;
        ErrorType = ErrorTypeEnum.ItemProcessError;
        Message = ex.Message;
    }

    public void SetSuccess()
    {
        Success = true;
        ErrorType = ErrorTypeEnum.None;
        Message = string.Empty;
    }
}
