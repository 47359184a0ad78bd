/*
 * Turns FeatureGroup queries into three read shapes of growing size and narrows them by request
 * parameters. Filter takes and returns entity queries, while the Select methods return DTO
 * queries, so filtering has to happen before projection. No method runs SQL itself: each one adds
 * to an IQueryable, and the database is reached only when the caller enumerates the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business.Services.Query
{
    public class FeatureGroupQuery
    {
        /// <summary>
        /// Projects each group with its language and with the features reached through its Features
        /// join rows. The nested feature list is part of the same expression tree, so EF Core
        /// builds it within this query rather than loading features group by group.
        /// </summary>
        public IQueryable<FeatureGroupDetailDto> SelectDetail(IQueryable<FeatureGroup> query, int organizationId = 0)
        {
            // When MultipleSelect, MaxSelectCount, MaxElementSelectCount or AdditionalPrice is
            // null, it comes out as its type's default, so a group with no MaxSelectCount reports
            // 0. Features whose Deleted flag is true are dropped. A group whose features are all
            // deleted therefore gets an empty list, not null.
            return query
                .Include(x => x.Language)
                .Include(x => x.Features).ThenInclude(x => x.Feature).ThenInclude(x => x.CurrencyUnit)
                .Include(x => x.Features).ThenInclude(x => x.Feature).ThenInclude(x => x.Language)
                .Select(x => new FeatureGroupDetailDto
                {
                    Id = x.Id,
                    Name = x.Name,
                    CreateDate = x.CreateDate,
                    UpdateDate = x.UpdateDate,
                    Language = new LanguageDto
                    {
                        Id = x.Language.Id,
                        Name = x.Language.Name,
                        NativeName = x.Language.NativeName,
                        Code = x.Language.Code
                    },
                    Active = x.Active,
                    SystemDefinedDefault = x.SystemDefinedDefault,
                    DisplayOrder = x.DisplayOrder,
                    MultipleSelect = x.MultipleSelect.GetValueOrDefault(),
                    MaxSelectCount = x.MaxSelectCount.GetValueOrDefault(),
                    MaxElementSelectCount = x.MaxElementSelectCount.GetValueOrDefault(),
                    Features = x.Features
                        .Where(z => z.Feature.Deleted == false)
                        .Select(y => new FeatureDto
                        {
                            Id = y.Feature.Id,
                            Name = y.Feature.Name,
                            AdditionalPrice = y.Feature.AdditionalPrice.GetValueOrDefault(),
                            CreateDate = y.Feature.CreateDate,
                            UpdateDate = y.Feature.UpdateDate,
                            DisplayOrder = y.Feature.DisplayOrder,
                            Active = y.Feature.Active,
                            Language = new LanguageDto
                            {
                                Id = y.Feature.Language.Id,
                                Name = y.Feature.Language.Name,
                                NativeName = y.Feature.Language.NativeName,
                                Code = y.Feature.Language.Code,
                            },
                            CurrencyUnit = new CurrencyUnitDto()
                            {
                                Id = y.Feature.CurrencyUnit.Id,
                                Name = y.Feature.CurrencyUnit.Name,
                                Code = y.Feature.CurrencyUnit.Code
                            }
                        }).ToList()
                });
        }

        /// <summary>
        /// Has the same group fields and language as SelectDetail but no feature list, so no
        /// feature rows are joined. The nullable settings are flattened to defaults in the same
        /// way.
        /// </summary>
        public IQueryable<FeatureGroupDto> SelectSummary(IQueryable<FeatureGroup> query, int organizationId = 0)
        {
            return query
                .Include(y => y.Language)
                .Select(x => new FeatureGroupDto
                {
                    Id = x.Id,
                    Name = x.Name,
                    DisplayOrder = x.DisplayOrder,
                    Language = new LanguageDto
                    {
                        Id = x.Language.Id,
                        Name = x.Language.Name,
                        NativeName = x.Language.NativeName,
                        Code = x.Language.Code,
                    },
                    Active = x.Active,
                    SystemDefinedDefault = x.SystemDefinedDefault,
                    MultipleSelect = x.MultipleSelect.GetValueOrDefault(),
                    MaxSelectCount = x.MaxSelectCount.GetValueOrDefault(),
                    MaxElementSelectCount = x.MaxElementSelectCount.GetValueOrDefault(),
                });
        }

        /// <summary>
        /// The smallest shape: id, name, the system default flag and display order. It reads only
        /// the group row's own columns and touches no navigation.
        /// </summary>
        public IQueryable<FeatureGroupKeyValueDto> SelectKeyValue(IQueryable<FeatureGroup> query, int organizationId = 0)
        {
            return query
                .Select(x => new FeatureGroupKeyValueDto
                {
                    Id = x.Id,
                    Name = x.Name,
                    SystemDefinedDefault = x.SystemDefinedDefault,
                    DisplayOrder = x.DisplayOrder
                });
        }

        /// <summary>
        /// Narrows the entity query by the values in prm and returns it still unexecuted.
        /// </summary>
        public IQueryable<FeatureGroup> Filter(IQueryable<FeatureGroup> query, FeatureGroupGetAllParams prm)
        {
            // Each WhereIf call pairs a guard built from prm with a predicate. The guard is false
            // for a null or empty Search, a LanguageId of zero or less, a null Active or Clone,
            // and a zero RecordScopeId or OriginId. Search is matched as a substring of Name, so
            // "ize" matches a group named "Sizes".
            query = query
            .WhereIf(!string.IsNullOrEmpty(prm.Search), x => x.Name.Contains(prm.Search))
            .WhereIf(prm.LanguageId > 0, x => x.LanguageId == prm.LanguageId)
            .WhereIf(prm.Active.HasValue, x => x.Active == prm.Active)
            .WhereIf(prm.Clone.HasValue, x => x.Clone == prm.Clone)
            .WhereIf(prm.RecordScopeId != 0, x => x.RecordScopeId == prm.RecordScopeId)
            .WhereIf(prm.OriginId != 0, x => x.OriginId == prm.OriginId)
            ;

            return query;
        }
    }
}
