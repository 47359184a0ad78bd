/*
 * Wraps an injected AutoMapper IMapper so that single objects and lists are mapped with a
 * "languageid" entry in the per-call context items, where mapping profiles can read it.
 */
using AutoMapper;

namespace Bellavex.Restaurant.Business.Core;

public class MapperManager
{
    public IMapper _mapper { get; set; }
    public int _config = 1;

    public MapperManager(IMapper mapper)
    {
        _mapper = mapper;
    }

    public T TranslateMapper<E, T>(E data, int languageId = 0)
    {
        // languageId defaults to 0, so this item always holds an int, while the plain Map
        // overloads store null under the same key.
        return _mapper.Map<T>(data, opts => { opts.Items["languageid"] = languageId; });
    }


    public List<T> ListTranslateMapper<E, T>(List<E> data, int languageId = 0)
    {
        return _mapper.Map<List<T>>(data, opts => { opts.Items["languageid"] = languageId; });
    }

    public T Map<E, T>(E data)
    {
        return _mapper.Map<T>(data, opts =>
        {
            opts.Items["languageid"] = null;
        });
    }

    public List<T> Map<E, T>(List<E> data)
    {
        return _mapper.Map<List<T>>(data, opts =>
        {
            opts.Items["languageid"] = null;
        });
    }
}
