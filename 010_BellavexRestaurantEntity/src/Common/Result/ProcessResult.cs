/*
 * A success flag plus an optional error code, where assigning any error code marks the result as
 * failed.
 */
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Entity.Common.Result;

public class ProcessResult
{
    private ErrorTypeEnum? _errorCode = null;

    public bool Status { get; set; } = true;

    public ProcessResult()
    {

    }
    public ProcessResult(bool status)
    {
        Status = status;
    }

    public ProcessResult(ErrorTypeEnum errorCode)
    {
        ErrorCode = errorCode;
    }

    public static ProcessResult Success()
    {
        return new ProcessResult(true);
    }

    public static ProcessResult Error(ErrorTypeEnum errorCode)
    {
        return new ProcessResult(errorCode);
    }

    public ErrorTypeEnum? ErrorCode
    {
        get => _errorCode;
        set
        {
            // Runs even when null is assigned, so Status becomes false without an error code.
            Status = false;
            _errorCode = value;
        }
    }

}
