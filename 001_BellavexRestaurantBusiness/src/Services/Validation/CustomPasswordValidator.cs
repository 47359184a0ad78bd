using Microsoft.AspNetCore.Identity;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business.Services.Validation
{
    /// <summary>
    /// Rules on top of Identity's password options. It is not in Identity's validator list, so
    /// UserManager does not run it; UserService runs it where a user chooses a password (password
    /// change, reset by an admin, customer sign-up), not for the accounts set up by the seeder.
    /// </summary>
    public class CustomPasswordValidator : IPasswordValidator<User>
    {
        public Task<IdentityResult> ValidateAsync(UserManager<User> manager, User user, string? password)
        {
            var errors = new List<IdentityError>();
            if (string.IsNullOrEmpty(password))
            {
                // An empty password is left to Identity's length rule.
                return Task.FromResult(IdentityResult.Success);
            }

            // The comparison ignores case, so user "Ali" cannot pick "ali1234".
            if (!string.IsNullOrWhiteSpace(user.UserName) &&
                password.Contains(user.UserName, StringComparison.OrdinalIgnoreCase))
            {
                errors.Add(new IdentityError
                {
                    Code = "PasswordContainsUserName",
                    Description = "The password must not contain the user name."
                });
            }

            // Only a user who already has a password can reuse it; the hash is checked without
            // UserManager.CheckPasswordAsync, so nothing is written back.
            if (!string.IsNullOrEmpty(user.PasswordHash) &&
                manager.PasswordHasher.VerifyHashedPassword(user, user.PasswordHash, password) != PasswordVerificationResult.Failed)
            {
                errors.Add(new IdentityError
                {
                    Code = "PasswordNotChanged",
                    Description = "The new password must differ from the current one."
                });
            }

            return Task.FromResult(errors.Count == 0 ? IdentityResult.Success : IdentityResult.Failed(errors.ToArray()));
        }
    }
}
