/*
 * Builds Entity Framework queries over Feature rows without running them. Filter narrows an
 * incoming query by whichever search parameters are set. The three Select methods then shape the
 * rows into detail, summary or key-value DTOs, each holding fewer fields than the one before.
 * Every method takes and returns an IQueryable, so a caller can chain Filter and then a Select,
 * and the database is only queried when the caller enumerates the result. No state is kept between
 * calls.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business.Services
{
    /// <summary>
    /// Feature bilen baglanyshykly querynin hemmesi
    /// </summary>
    public class FeatureQuery
    {
        /// <summary>
        /// Detail ynformasiyny SELECT eder
        /// </summary>
        /// <param name="query">Gelen query</param>
        /// <param name="context">DB contexti gerek bolsada bilmek gelmez</param>
        /// <returns></returns>
        public IQueryable<FeatureDetailDto> SelectDetail(IQueryable<Feature> query, PrisarelContext context = null)
        {
            // Copies the language and the currency unit field by field into new DTOs instead of
            // returning the entities. A null AdditionalPrice becomes the default of its type, so
            // the DTO field is never null. Group links whose FeatureGroup is soft-deleted are
            // dropped: a feature linked to two groups, one of them deleted, gets a one-item
            // FeatureGroups list.
            return query.Include(x => x.Language)
                .Include(x => x.FeatureGroups).ThenInclude(x => x.FeatureGroup)
                .Include(x=>x.CurrencyUnit)
                .Select(x => new FeatureDetailDto
                {
                    Id = x.Id,
                    Name = x.Name,
                    CreateDate = x.CreateDate,
                    UpdateDate = x.UpdateDate,
                    DisplayOrder = x.DisplayOrder,
                    Active = x.Active,
                    AdditionalPrice = x.AdditionalPrice.GetValueOrDefault(),
                    CurrencyUnit = new CurrencyUnitDto
                    {
                        Id = x.CurrencyUnit.Id,
                        Name = x.CurrencyUnit.Name,
                        Code = x.CurrencyUnit.Code
                    },
                    Language = new LanguageDto
                    {
                        Id = x.Language.Id,
                        Name = x.Language.Name,
                        NativeName = x.Language.NativeName,
                        Code = x.Language.Code
                    },

                    FeatureGroups = x.FeatureGroups
                        .Where(y=>y.FeatureGroup.Deleted==false)
                        .Select(z => new FeatureGroupKeyValueDto
                        {
                            Id = z.FeatureGroup.Id, Name = z.FeatureGroup.Name,
                            DisplayOrder = z.FeatureGroup.DisplayOrder
                        }).ToList()
                });
        }

        /// <summary>
        /// Summary ynformasiyny SELECT eder
        /// </summary>
        /// <param name="query">Gelen query</param>
        /// <returns></returns>
        public IQueryable<FeatureDto> SelectSummary(IQueryable<Feature> query)
        {
            // Same fields as the detail projection except the group list, so the link rows in
            // FeatureGroups are not read.
            return query.Include(x => x.Language).Include(x=>x.CurrencyUnit).Select(x => new FeatureDto
            {
                Id = x.Id,
                Name = x.Name,
                CreateDate = x.CreateDate,
                UpdateDate = x.UpdateDate,
                DisplayOrder = x.DisplayOrder,
                CurrencyUnit = new CurrencyUnitDto
                {
                    Id = x.CurrencyUnit.Id,
                    Name = x.CurrencyUnit.Name,
                    Code = x.CurrencyUnit.Code
                },
                AdditionalPrice = x.AdditionalPrice.GetValueOrDefault(),
                Active = x.Active,
                Language = new LanguageDto
                {
                    Id = x.Language.Id,
                    Name = x.Language.Name,
                    NativeName = x.Language.NativeName,
                    Code = x.Language.Code
                }
            });
        }

        /// <summary>
        /// KeyValue ynformasiyny SELECT eder
        /// </summary>
        /// <param name="query">Gelen query</param>
        /// <returns></returns>
        public IQueryable<FeatureKeyValueDto> SelectKeyValue(IQueryable<Feature> query)
        {
            // The smallest projection: only Id, Name and DisplayOrder, with no related rows read.
            return query.Select(x => new FeatureKeyValueDto
            {
                Id = x.Id,
                Name = x.Name,
                DisplayOrder = x.DisplayOrder,
            });
        }

        /// <summary>
        /// Feature query-ni gelen parametrlere gora filterleyar
        /// </summary>
        /// <param name="query">Gelen feature query-si</param>
        /// <param name="prm">Getter method senin gonderen parameter degeri</param>
        /// <returns></returns>
        public IQueryable<Feature> Filter(IQueryable<Feature> query, FeatureGetAllParams prm)
        {
            // Each set parameter adds another Where, so the conditions combine with AND. For
            // example, Search "" with LanguageId 3 and Active null adds only the language
            // condition.
            if (!string.IsNullOrEmpty(prm.Search))
            {
                // Matches names that contain the search text anywhere, not only at the start.
                query = query.Where(x => x.Name.Contains(prm.Search));
            }
            // Only a positive id filters; zero or a negative value means any language.
            if (prm.LanguageId > 0)
            {
                query = query.Where(x => x.LanguageId == prm.LanguageId);
            }
            // Active is nullable, and null lets both active and inactive features pass.
            if (prm.Active!=null)
            {
                query = query.Where(x => x.Active == prm.Active);
            }
            if (prm.FeatureGroupId > 0)
            {
                // A feature linked to several groups passes if any one of its link rows matches
                // the group id.
                query = query.Where(x => x.FeatureGroups.Any(y=>y.FeatureGroupId==prm.FeatureGroupId));
            }
            if (prm.Clone != null)
            {
                query = query.Where(x => x.Clone == prm.Clone);
            }
            // Unlike the id checks above, this check and the OriginId check compare against zero,
            // so a negative value still adds a filter.
            if (prm.RecordScopeId != 0)
            {
                query = query.Where(x => x.RecordScopeId == prm.RecordScopeId);
            }
            if (prm.OriginId != 0)
            {
                query = query.Where(x => x.OriginId == prm.OriginId);
            }
            return query;
        }
    }
}
