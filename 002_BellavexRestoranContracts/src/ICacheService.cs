/*
 * Contract for an asynchronous key-value cache with expiry in minutes and an optional cache-miss
 * callback.
 */
using System;
using System.Threading.Tasks;

namespace Bellavex.Restoran.Contracts;

public interface ICacheService
{
    Task PutAsync<T>(string key, T item, int expirationInMinutes);
    Task<T?> GetAsync<T>(string key);
    Task<T?> GetAsync<T>(string key, int expirationInMinutes, Func<Task<T?>>? onCacheMiss = null);
    Task RemoveAsync(string key);
}
