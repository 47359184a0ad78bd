/*
 * Shapes and filters ServingType queries. Filter narrows rows from ServingTypeGetAllParams, and
 * SelectDetail or SelectKeyValue then chooses how much of each row to return, with SelectDetail
 * adding the linked language.
 */
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business.Services.Query
{
    public class ServingTypeQuery
    {
        public IQueryable<ServingTypeDetailDto> SelectDetail(IQueryable<ServingType> query, int organizationId = 0)
        {
            // Reading x.Language inside the projection is what brings the language fields into the
            // result. Its Id, Name, NativeName and Code are nested as a LanguageDto.
            return query.Include(x => x.Language).Select(x => new ServingTypeDetailDto
            {
                Id = x.Id,
                CreateDate = x.CreateDate,
                UpdateDate = x.UpdateDate,
                SystemDefined = x.SystemDefined,
                Name = x.Name,
                Language = new LanguageDto
                {
                    Id = x.Language.Id,
                    Name = x.Language.Name,
                    NativeName = x.Language.NativeName,
                    Code = x.Language.Code,
                }
            });
        }

        public IQueryable<ServingTypeKeyValueDto> SelectKeyValue(IQueryable<ServingType> query, int organizationId = 0)
        {
            // Returns only Id, Name and SystemDefined, a lighter shape than SelectDetail with no
            // language data.
            return query.Select(x => new ServingTypeKeyValueDto
            {
                Id = x.Id,
                Name = x.Name,
                SystemDefined = x.SystemDefined
            });
        }

        public IQueryable<ServingType> Filter(IQueryable<ServingType> query, ServingTypeGetAllParams prm)
        {
            // Each WhereIf is given a condition along with its predicate. An empty Search, a
            // LanguageId of zero or less, or a RecordScopeId of 0 is passed as false. Setting both
            // SystemDefined and UserDefined passes two opposite predicates.
            query = query.WhereIf(!string.IsNullOrEmpty(prm.Search), x => x.Name.Contains(prm.Search))
                .WhereIf(prm.LanguageId > 0, x => x.LanguageId == prm.LanguageId)
                .WhereIf(prm.RecordScopeId != 0, x => x.RecordScopeId == prm.RecordScopeId)
                .WhereIf(prm.SystemDefined, x => x.SystemDefined)
                .WhereIf(prm.UserDefined, x => !x.SystemDefined);

            // Returns the composed query for a Select method to finish.
            return query;
        }
    }
}
