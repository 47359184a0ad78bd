/*
 * Builds filtered and projected queries over measure units. Filter narrows the entity query, then
 * SelectDetail or SelectKeyValue shapes the result. None of these methods executes the query.
 */
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business.Services.Query
{
    public class MeasureUnitQuery
    {
        /// <summary>
        /// The detail shape holds the ERP key, both dates, the SystemDefined flag and the language.
        /// Because the projection reads x.Language, the query brings the language row along with
        /// each unit.
        /// </summary>
        public IQueryable<MeasureUnitDetailDto> SelectDetail(IQueryable<MeasureUnit> query)
        {
            return query
                .Include(x => x.Language)
                .Select(x => new MeasureUnitDetailDto
                {
                    Id = x.Id,
                    Name = x.Name,
                    ErpIntegrationKey = x.ErpIntegrationKey,
                    CreateDate = x.CreateDate,
                    UpdateDate = x.UpdateDate,
                    SystemDefined = x.SystemDefined,
                    Language = new LanguageDto
                    {
                        Id = x.Language.Id,
                        Name = x.Language.Name,
                        NativeName = x.Language.NativeName,
                        Code = x.Language.Code,
                    }
                });
        }

        /// <summary>
        /// Returns only id and name, reading just the unit's own columns.
        /// </summary>
        public IQueryable<MeasureUnitKeyValueDto> SelectKeyValue(IQueryable<MeasureUnit> query)
        {
            return query.Select(x => new MeasureUnitKeyValueDto
            {
                Id = x.Id,
                Name = x.Name
            });
        }

        /// <summary>
        /// Adds one Where for each parameter that is set. Chained Where calls must all hold for a
        /// row to pass, and the query is returned unexecuted.
        /// </summary>
        public IQueryable<MeasureUnit> Filter(IQueryable<MeasureUnit> query, MeasureUnitGetAllParams prm)
        {
            // Matches Search as a substring of Name; a null or empty Search adds no condition.
            if (!string.IsNullOrEmpty(prm.Search))
            {
                query = query.Where(x => x.Name.Contains(prm.Search));
            }
            if (prm.LanguageId > 0)
            {
                query = query.Where(x => x.LanguageId == prm.LanguageId);
            }
            if (prm.LanguageId > 0)
            {
                query = query.Where(x => x.LanguageId == prm.LanguageId);
            }
            // SystemDefined and UserDefined each keep one side of the flag. With both set, the two
            // conditions together exclude every row; with neither set, both kinds pass.
            if (prm.SystemDefined)
            {
                query = query.Where(x => x.SystemDefined == true);
            }
            if (prm.UserDefined)
            {
                query = query.Where(x => x.SystemDefined == false);
            }
            // A RecordScopeId of zero means no scope filter; any other value, negatives included,
            // must match exactly.
            if (prm.RecordScopeId != 0)
            {
                query = query.Where(x => x.RecordScopeId == prm.RecordScopeId);
            }

            return query;
        }
    }
}
