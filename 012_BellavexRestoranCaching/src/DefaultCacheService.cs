/*
 * Stores values in a distributed cache as JSON strings and reads them back by key; the
 * read-through overload fills the cache from a caller-supplied loader on a miss.
 */
using Microsoft.Extensions.Caching.Distributed;
using Bellavex.Restoran.Contracts;
using System.Text.Json;

namespace Bellavex.Restoran.Caching;

public class DefaultCacheService : ICacheService
{
    private readonly IDistributedCache _cache;
    public DefaultCacheService(IDistributedCache cache)
    {
        _cache = cache;
    }

    public async Task PutAsync<T>(string key, T item, int expirationInMinutes)
    {
        var serializedItem = JsonSerializer.Serialize(item);
        // The expiry counts from this write and is not extended by reads, so 30 drops the entry 30
        // minutes later.
        await _cache.SetStringAsync(key, serializedItem, new DistributedCacheEntryOptions
        {
            AbsoluteExpirationRelativeToNow = TimeSpan.FromMinutes(expirationInMinutes)
        });
    }

    public async Task<T> GetAsync<T>(string key)
    {
        var result = await _cache.GetStringAsync(key);
        // A missing entry yields default(T) instead of throwing.
        return string.IsNullOrWhiteSpace(result) ?
            default :
            JsonSerializer.Deserialize<T>(result);
    }

    public async Task<T> GetAsync<T>(string key, int expirationInMinutes, Func<Task<T>> onCacheMiss = null)
    {
        var result = await _cache.GetStringAsync(key);
        if (!string.IsNullOrWhiteSpace(result))
        {
            return JsonSerializer.Deserialize<T>(result);
        }

        if (onCacheMiss == null)
        {
            return default;
        }

        // A loader result of null is still cached, as the JSON text "null".
        var item = await onCacheMiss();
        await PutAsync(key, item, expirationInMinutes);
        return item;
    }

    public async Task RemoveAsync(string key)
    {
        await _cache.RemoveAsync(key);
    }

}
