/*
 * Immutable outcome types: Success and Message are set once in the constructor; SuccessResult pins
 * Success to true, DataResult adds a Data payload, and SuccessDataResult does both, so each can
 * stand where a Result is expected.
 */
namespace SharedConfig.Results
{
    public class Result
    {
        public Result(bool success, string message = null)
        {
            Success = success;
            Message = message;
        }

        public bool Success { get; }
        public string Message { get; }
    }

    public class SuccessResult : Result
    {
        public SuccessResult(string message = null) : base(true, message)
        {
        }
    }

    public class DataResult<T> : Result
    {
        public DataResult(T data, bool success, string message = null) : base(success, message)
        {
            Data = data;
        }

        public T Data { get; }
    }

    public class SuccessDataResult<T> : DataResult<T>
    {
        public SuccessDataResult(T data, string message = null) : base(data, true, message)
        {
        }
    }
}
