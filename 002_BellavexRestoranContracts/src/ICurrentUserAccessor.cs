/*
 * Contract for reading and storing typed values under string keys.
 */
using System.Security.Claims;

namespace Bellavex.Restoran.Contracts;

public interface ICurrentUserAccessor
{
    T? GetValueOrDefault<T>(string key);
    bool AddOrUpdateValue(string key, object? value);
}
