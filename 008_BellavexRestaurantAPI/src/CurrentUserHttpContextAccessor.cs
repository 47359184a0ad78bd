/*
 * Stores and reads per-request values in HttpContext.Items, so a value lives only as long as the
 * current request. A read turns the stored object into its string form and converts it back to the
 * requested type with a TypeDescriptor converter. It yields the type default when there is no
 * context, no key, a blank string or no suitable converter.
 */
using System.ComponentModel;
using Microsoft.AspNetCore.Http;
using Bellavex.Restoran.Contracts;

namespace Bellavex.Restaurant.API;

/// <summary>
/// Dependency injection container. Gets API user contents due to request lifecycle
/// </summary>
public class CurrentUserHttpContextAccessor : ICurrentUserAccessor
{
    private readonly IHttpContextAccessor _httpContextAccessor;

    public CurrentUserHttpContextAccessor(IHttpContextAccessor httpContextAccessor)
    {
        _httpContextAccessor = httpContextAccessor;
    }

    public T GetValueOrDefault<T>(string key)
    {
        object? httpContextItemsValue = null;
        _httpContextAccessor?.HttpContext?.Items
            .TryGetValue(key, out httpContextItemsValue);
        // Values round-trip through ToString: a stored int 42 becomes "42" and is converted back
        // to 42 for GetValueOrDefault<int>.
        TryParse(httpContextItemsValue?.ToString(), out T parsedValue);

        return parsedValue;
    }

    public bool AddOrUpdateValue(string key, object value)
    {
        var items = _httpContextAccessor?.HttpContext?.Items;

        // Outside a request there are no Items, so nothing is stored and the caller gets false.
        if (items is null)
            return false;

        items[key] = value;

        return true;
    }

    private bool TryParse<T>(string? source, out T value)
    {
        // Null, empty and whitespace-only strings all end here with the default value.
        if (string.IsNullOrWhiteSpace(source))
        {
            value = default;

            return false;
        }

        var converter = TypeDescriptor.GetConverter(typeof(T));

        if (converter.CanConvertTo(typeof(T))
            && converter.CanConvertFrom(typeof(string)))
        {
            value = (T) converter.ConvertFromString(source);

            return true;
        }

        value = default;

        return false;
    }
}
