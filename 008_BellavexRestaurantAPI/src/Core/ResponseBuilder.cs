/*
 * Builds the envelope objects that API responses are serialized from. Every success shape carries
 * success = true, and those built from a ServiceResult add its data and extraData, plus pagination
 * when the result has one. The injected MapperManager is the only state: the mapping overloads
 * convert data from E to T, the plain overloads pass data through unchanged, and the language
 * overloads translate while mapping.
 */
#region

using Bellavex.Restaurant.Business.Helpers;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using Bellavex.Restaurant.Business.Core;

#endregion

namespace Bellavex.Restaurant.API.Core;

public class ResponseBuilder
{
    #region Constructor

    public ResponseBuilder(MapperManager mapper)
    {
        _mapper = mapper;
    }

    #endregion

    private readonly MapperManager _mapper;

    #region Error

    /// <summary>
    /// Returns a plain object rather than an IActionResult, so the HTTP status code is left for the
    /// caller to set; the numeric code appears only inside the body.
    /// </summary>
    public object Forbidden() =>
        new
        {
            success = false,
            statu = 40004,
            message = "Yetkilendirme Hatası"
        };

    #endregion

    #region Success-Map
    public object Success<E, T>(ServiceResult<E> result)
    {
        // Anonymous types have a fixed shape, so two branches are needed to leave the pagination
        // key out entirely when there is none, instead of writing it as null.
        if (result.Pagination == null)
            return new
            {
                success = true,
                data = _mapper.Map<E, T>(result.Data),
                extraData = result.ExtraData
            };

        return new
        {
            success = true,
            data = _mapper.Map<E, T>(result.Data),
            extraData = result.ExtraData,
            pagination = result.Pagination
        };
    }

    /// <summary>
    /// Chosen when the result wraps List&lt;E&gt;; the whole list goes to the mapper in one Map
    /// call, and the pagination, if any, is kept beside it.
    /// </summary>
    public object Success<E, T>(ServiceResult<List<E>> result)
    {
        if (result.Pagination == null)
            return new
            {
                success = true,
                data = _mapper.Map<E, T>(result.Data),
                extraData = result.ExtraData
            };

        return new
        {
            success = true,
            data = _mapper.Map<E, T>(result.Data),
            extraData = result.ExtraData,
            pagination = result.Pagination
        };
    }
    #endregion;

    #region Success

    /// <summary>
    /// A List&lt;string&gt; argument binds here rather than to the object overload because that
    /// conversion is more specific; both give the same two-key envelope.
    /// </summary>
    public object Success(List<string> data) =>
        new
        {
            success = true,
            data = data
        };

    public object Success(object data) =>
        new
        {
            success = true,
            data = data
        };

    public object Success() =>
        new
        {
            success = true
        };

    public object Success<E>(ServiceResult<List<E>> result)
    {
        if (result.Pagination == null)
            return new
            {
                success = true,
                data = result.Data,
                extraData = result.ExtraData
            };

        return new
        {
            success = true,
            data = result.Data,
            extraData = result.ExtraData,
            pagination = result.Pagination
        };
    }
    /// <summary>
    /// Same envelope as the mapping overloads, but Data is returned exactly as the service produced
    /// it, with no mapping step.
    /// </summary>
    public object Success<E>(ServiceResult<E> result)
    {
        if (result.Pagination == null)
            return new
            {
                success = true,
                data = result.Data,
                extraData = result.ExtraData
            };

        return new
        {
            success = true,
            data = result.Data,
            extraData = result.ExtraData,
            pagination = result.Pagination
        };
    }
    #endregion

    #region Success Language

    /// <summary>
    /// Like the mapping overload above, except that the conversion goes through TranslateMapper
    /// with the language id, so the caller picks the language for each response.
    /// </summary>
    public object Success<E, T>(ServiceResult<E> result, int languageId)
    {
        if (result.Pagination == null)
            return new
            {
                success = true,
                data = _mapper.TranslateMapper<E, T>(result.Data, languageId),
                extraData = result.ExtraData
            };

        return new
        {
            success = true,
            data = _mapper.TranslateMapper<E, T>(result.Data, languageId),
            extraData = result.ExtraData,
            pagination = result.Pagination
        };
    }

    public object Success<E, T>(ServiceResult<List<E>> result, int languageId)
    {
        if (result.Pagination == null)
            return new
            {
                success = true,
                data = _mapper.ListTranslateMapper<E, T>(result.Data, languageId),
                extraData = result.ExtraData
            };

        return new
        {
            success = true,
            data = _mapper.ListTranslateMapper<E, T>(result.Data, languageId),
            extraData = result.ExtraData,
            pagination = result.Pagination
        };
    }
    #endregion;
    /// <summary>
    /// Unlike the other members, this wraps the envelope in OkObjectResult, so a controller can
    /// return it directly as HTTP 200.
    /// </summary>
    public OkObjectResult OkSuccess()
    {
        return new OkObjectResult(new
        {
            success = true
        });
    }
}
