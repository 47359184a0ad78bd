/*
 * Checks the ProcessCheckManager guards one rule at a time. Each named case either passes or
 * throws a CustomException whose Name is the expected ErrorTypeEnum member and whose StatusCode is
 * the one GetErrorDescription gives that member. The cases are lambdas in a static dictionary, and
 * the theory looks them up by the name in each InlineData. A separate test checks that validation
 * messages are appended to the end of the raised message.
 */
using Bellavex.Restaurant.Entity.Common.Config;
using Bellavex.Restaurant.Entity.Common.Result;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.Enums;
using Bellavex.Restaurant.Entity.Exceptions;
using Microsoft.AspNetCore.Identity;

namespace Bellavex.Tests.Entity;

// The checks the services rest on: which error each one raises for which input.
public class ProcessCheckManagerTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so the Turkish error message language is set
    /// before every case.
    /// </summary>
    public ProcessCheckManagerTests() => ErrorConfig.ErrorMessageLanguageCodeInit("tr");

    /// <summary>
    /// Attribute arguments must be constants and cannot hold lambdas, so the actions are stored
    /// here and InlineData refers to them by name.
    /// </summary>
    private static readonly Dictionary<string, Action> Cases = new()
    {
        ["get null"] = () => ((string?)null).CheckGetError(),
        ["get null with code"] = () => ((string?)null).CheckGetError(ErrorTypeEnum.OrderNotFound),
        ["get found"] = () => "x".CheckGetError(ErrorTypeEnum.OrderNotFound),
        ["get all empty"] = () => new List<string>().CheckGetAllError(),
        ["get all null with code"] = () => ((List<string>?)null).CheckGetAllError(ErrorTypeEnum.PaymentNotFound),
        ["get all filled"] = () => new List<string> { "x" }.CheckGetAllError(),
        ["save count 0"] = () => ProcessCheckManager.CheckSaveError(0),
        ["save false"] = () => false.CheckRangeSaveError(),
        ["delete count -1"] = () => ProcessCheckManager.CheckDeleteError(-1),
        ["delete count 0"] = () => ProcessCheckManager.CheckDeleteError(0),
        ["update result not ok"] = () => new ProcessResult { Status = false }.CheckUpdateError(),
        ["id 0"] = () => 0.CheckIdError(),
        ["id blank"] = () => ProcessCheckManager.CheckIdError("  "),
        ["validations null"] = () => ((List<ValidationErrorResult>?)null).CheckValidation(),
        ["validations filled"] = () => new List<ValidationErrorResult> { new() }.CheckValidation(),
        ["result with code"] = () => ProcessCheckManager.CheckProcessResult(new ProcessResult { ErrorCode = ErrorTypeEnum.TableNotFound }),
        ["start after end"] = () => ProcessCheckManager.CheckBetweenDateTimeError(new DateTime(2024, 1, 2), new DateTime(2024, 1, 1)),
        ["start equals end"] = () => ProcessCheckManager.CheckBetweenDateTimeError(new DateTime(2024, 1, 1), new DateTime(2024, 1, 1)),
        ["identity failed"] = () => ProcessCheckManager.CheckIdentityValidation(IdentityResult.Failed(new IdentityError { Code = "PasswordTooShort" })),
        ["identity failed with code"] = () => ProcessCheckManager.CheckIdentityValidation(IdentityResult.Failed(new IdentityError { Code = "x" }), ErrorTypeEnum.RoleSaveForUserFailed),
    };

    /// <summary>
    /// A null expected error means the case must not throw. For example, a delete count of −1
    /// passes while 0 gives DataDeleteFailed, and equal start and end dates pass while a start
    /// after the end gives IncorrectInterval.
    /// </summary>
    [Theory]
    [InlineData("get null", ErrorTypeEnum.DataNotFound)]
    [InlineData("get null with code", ErrorTypeEnum.OrderNotFound)]
    [InlineData("get found", null)]
    [InlineData("get all empty", ErrorTypeEnum.DataNotFound)]
    [InlineData("get all null with code", ErrorTypeEnum.PaymentNotFound)]
    [InlineData("get all filled", null)]
    [InlineData("save count 0", ErrorTypeEnum.DataSaveFailed)]
    [InlineData("save false", ErrorTypeEnum.DataSaveFailed)]
    [InlineData("delete count -1", null)]
    [InlineData("delete count 0", ErrorTypeEnum.DataDeleteFailed)]
    [InlineData("update result not ok", ErrorTypeEnum.DataUpdateFailed)]
    [InlineData("id 0", ErrorTypeEnum.IncorrectId)]
    [InlineData("id blank", ErrorTypeEnum.IncorrectId)]
    [InlineData("validations null", null)]
    [InlineData("validations filled", ErrorTypeEnum.DataValidationFailed)]
    [InlineData("result with code", ErrorTypeEnum.TableNotFound)]
    [InlineData("start after end", ErrorTypeEnum.IncorrectInterval)]
    [InlineData("start equals end", null)]
    [InlineData("identity failed", ErrorTypeEnum.DataSaveFailed)]
    [InlineData("identity failed with code", ErrorTypeEnum.RoleSaveForUserFailed)]
    public void Check_raises_the_error_of_its_rule(string name, ErrorTypeEnum? expected)
    {
        // Record.Exception returns null when the action does not throw.
        var ex = Record.Exception(Cases[name]);
        if (expected is null)
        {
            Assert.Null(ex);
            return;
        }
        // IsType demands exactly CustomException; a derived type would fail here.
        var custom = Assert.IsType<CustomException>(ex);
        Assert.Equal(expected.ToString(), custom.Name);
        // The status code must be the one listed for that error type.
        Assert.Equal(ErrorTypeEnumExtensions.GetErrorDescription(expected.Value).httpStatusCode, custom.StatusCode);
    }

    [Fact]
    public void Validation_messages_are_appended_to_the_error_message()
    {
        // A true condition with no error code and a filled validation list raises
        // DataValidationFailed.
        var ex = Assert.Throws<CustomException>(() => ProcessCheckManager.RaiseConditionalError(true, null,
            new List<ValidationErrorResult> { new() { ValidationMessage = "[Ad zorunlu]" } }));
        Assert.Equal(nameof(ErrorTypeEnum.DataValidationFailed), ex.Name);
        Assert.EndsWith("[Ad zorunlu]", ex.Message);
    }
}
