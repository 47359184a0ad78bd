/*
 * Works out an organization's record scope from two inputs: whether the organization is a branch
 * and whether this API instance is configured as central. It also returns the organization's
 * default language and currency, and answers the rule-set checks for add, clone and update. Each
 * method that reads the database creates its own PrisarelContext from the factory, queries
 * organizations without tracking, and disposes the context in a finally block or a using
 * statement. Between calls, the class holds only the injected config and factory.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using AutoMapper;
using Bellavex.Restaurant.Business.Config;
using Bellavex.Restaurant.Business.Helpers.Result;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Common.Result;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.Enums;
using Bellavex.Restaurant.Business.Result;
using System.Transactions;
using System.Linq;
using Microsoft.Extensions.Configuration;
using Bellavex.Restaurant.Utils;

namespace Bellavex.Restaurant.Business
{
    public class OrganizationBehaviorManagement
    {
        /// <summary>
        /// Creates a new PrisarelContext on every call; each method owns the context it creates and
        /// disposes it before returning.
        /// </summary>
        private DbContextFactory _factory;
        /// <summary>
        /// CentralApi is the only setting read here; it decides between the M/MS scopes and the S
        /// scope.
        /// </summary>
        private AppConfig _config;

        public OrganizationBehaviorManagement(AppConfig config, DbContextFactory factory)
        {
            _config = config;
            _factory = factory;
        }
        /// <summary>
        /// Looks up the company's organization that is both system-defined and not a branch; the
        /// context is disposed synchronously once the lookup completes.
        /// </summary>
        public async Task<Organization> GetCentralDefineForCompanyAsync(int companyId)
        {
            PrisarelContext context = _factory.CreateDbContext();
            try
            {
                return await context.GetAsync<Organization>(0, null, false, company => company.CompanyId == companyId && company.SystemDefined == true && company.IsBranch == false);
            }
            finally
            {
                context?.Dispose();
            }
        }

        /// <summary>
        /// Decision table: non-branch on a central API gives M; non-branch on a non-central API
        /// reports GlobalDefineNotBelongThisApi; branch on a central API gives MS; branch otherwise
        /// gives S.
        /// </summary>
        public async Task<RecordScopeCheckResult> RecordScopeCheck(int organizatinId)
        {
            PrisarelContext context = _factory.CreateDbContext();
            try
            {
                RecordScopeCheckResult result = new RecordScopeCheckResult();
                // Soft-deleted rows are filtered out, so a deleted organization is treated the
                // same as a missing one.
                Organization organization = await context.Organizations.Where(x => x.Deleted == false && x.Id == organizatinId).AsNoTracking().FirstOrDefaultAsync();
                if (organization == null)
                {
                    ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.OrganizationNotFound);
                }
                // The defaults are copied before the scope decision, so they are filled for branch
                // and central organizations alike.
                result.DefaultLanguageId = organization.DefaultLanguageId;
                result.DefaultCurrencyUnitId = organization.DefaultCurrencyUnitId;
                if (!organization.IsBranch)
                {
                    result.CentralOrganization = true;
                    // A central (non-branch) organization gets a scope only when this instance
                    // runs as the central API.
                    if (_config.CentralApi)
                    {
                        result.RecordScopeId = (int)RecordScopeEnum.M;
                    }
                    else
                    {
                        ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.GlobalDefineNotBelongThisApi);
                    }
                }
                else
                {
                    result.CentralOrganization = false;
                    if (_config.CentralApi)
                    {
                        result.RecordScopeId = (int)RecordScopeEnum.MS;
                    }
                    else
                    {
                        result.RecordScopeId = (int)RecordScopeEnum.S;
                    }
                }
                return result;
            }
            finally
            {
                // FirstOrDefaultAsync has completed by this point, so the context can be released
                // asynchronously without cutting off the query.
                if (context != null)
                {
                    await context.DisposeAsync();
                }
            }
        }
        /// <summary>
        /// Needs no database access and depends only on configuration: MS on a central API, S
        /// otherwise. The name comes from the enum's ToString, so renaming an enum member changes
        /// RecordScope.
        /// </summary>
        public SystemRecordScopeResult SystemRecordScope()
        {
            SystemRecordScopeResult result = new SystemRecordScopeResult();
            if (_config.CentralApi)
            {
                result.RecordScope = RecordScopeEnum.MS.ToString();
                result.RecordScopeId = (int)RecordScopeEnum.MS;
            }
            else
            {
                result.RecordScope = RecordScopeEnum.S.ToString();
                result.RecordScopeId = (int)RecordScopeEnum.S;
            }
            return result;
        }
        /// <summary>
        /// Applies the same branch and config decision as RecordScopeCheck, and also fills the
        /// scope's name and a system-wide scope id. Example: a branch on a central API gives
        /// SystemRecordScopeId M, RecordScopeId MS and RecordScope "MS".
        /// </summary>
        public async Task<RecordConfigurationResult> RecordConfigurationAsync(int organizationId)
        {
            PrisarelContext context = _factory.CreateDbContext();
            try
            {
                RecordConfigurationResult result = new RecordConfigurationResult();
                Organization organization = await context.Organizations.Where(x => x.Deleted == false && x.Id == organizationId).AsNoTracking().FirstOrDefaultAsync();
                if (organization == null)
                {
                    ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.OrganizationNotFound);
                }
                result.DefaultLanguageId = organization.DefaultLanguageId;
                result.DefaultCurrencyUnitId = organization.DefaultCurrencyUnitId;
                // SystemRecordScopeId depends only on CentralApi and is set before the branch
                // check, so it is filled even for branch organizations.
                if (_config.CentralApi)
                {
                    result.SystemRecordScopeId = (int)RecordScopeEnum.M;
                }
                else
                {
                    result.SystemRecordScopeId = (int)RecordScopeEnum.S;
                }
                if (!organization.IsBranch)
                {
                    result.CentralOrganization = true;
                    if (_config.CentralApi)
                    {
                        result.RecordScope = RecordScopeEnum.M.ToString();
                        result.RecordScopeId = (int)RecordScopeEnum.M;

                    }
                    else
                    {
                        ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.GlobalDefineNotBelongThisApi);
                    }
                }
                else
                {
                    result.CentralOrganization = false;
                    if (_config.CentralApi)
                    {
                        result.RecordScope = RecordScopeEnum.MS.ToString();
                        result.RecordScopeId = (int)RecordScopeEnum.MS;
                    }
                    else
                    {
                        result.RecordScope = RecordScopeEnum.S.ToString();
                        result.RecordScopeId = (int)RecordScopeEnum.S;
                    }
                }
                return result;
            }
            finally
            {
                if (context != null)
                {
                    await context.DisposeAsync();
                }
            }
        }
        /// <summary>
        /// Concatenates the organization id, the scope text and the record id with no separator. An
        /// organizationId of 0 is left out entirely. Example: (21, "BranchOwned", 123) gives
        /// "123BranchOwned21", and (21, "SystemDefinedForGlobal") gives "SystemDefinedForGlobal21".
        /// string.Join treats a null recordScope as empty.
        /// </summary>
        public string ReferenceKeyGenerator(int recordId, string recordScope, int organizationId = 0)
        {
            // BranchOperation : BranchOwned = 0123BranchOwned21
            // BranchOperation : CentralOwned = 0123CentralOwned21
            // BranchOperation : SystemDefinedForBranch = 0123SystemDefinedForBranch21
            // SystemDefinition : SystemDefinedForGlobal = SystemDefinedForGlobal21
            // CentralOperation : CentralOwned = 0123CentralOwned21
            // CentralOperation : SystemDefinedForGlobal = SystemDefinedForGlobal21

            return string.Join(string.Empty,
                                        organizationId != 0 ? organizationId.ToString() : string.Empty,
                                        recordScope,
                                        recordId.ToString()
                                        );
        }
        /// <summary>
        /// Succeeds only when the organization exists and is not deleted. The result is declared
        /// outside the try block so it can be returned after the context is disposed.
        /// </summary>
        public async Task<ProcessResult> AddProcessRuleSet(int organizationId)
        {
            PrisarelContext context = _factory.CreateDbContext();
            ProcessResult result;
            try
            {
                result = new ProcessResult();
                bool isCentralApi = _config.CentralApi;
                // FirstOrDefaultAsync returns null for a missing or deleted organization, which is
                // reported as OrganizationNotFound.
                var organization = await context.Organizations.Where(x => x.Deleted == false && x.Id == organizationId).AsNoTracking().FirstOrDefaultAsync();
                organization.CheckGetError(ErrorTypeEnum.OrganizationNotFound);
                bool isBranch = organization.IsBranch;
                // Status is set only after the existence check has passed.
                result.Status = true;
            }
            finally
            {
                context?.Dispose();
            }
            return result;
        }
        /// <summary>
        /// Does not touch the database and returns a successful result whatever the argument.
        /// </summary>
        public ProcessResult AddProcessRuleSet(bool centralOrganization)
        {
            ProcessResult result = new ProcessResult();
            result.Status = true;
            return result;
        }

        /// <summary>
        /// Cloning is allowed only on the central API. Otherwise the result carries
        /// CannotClonedCentralApi and Status is not set by this method.
        /// </summary>
        public ProcessResult CloneCreateRuleSet(bool centralOrganization)
        {
            ProcessResult result = new ProcessResult();
            if (_config.CentralApi)
            {
                result.Status = true; ;
                return result;
            }
            result.ErrorCode=ErrorTypeEnum.CannotClonedCentralApi;
            return result;
        }

        /// <summary>
        /// Returns a successful result for any arguments; the context is disposed by the using
        /// block when the method returns.
        /// </summary>
        public ProcessResult UpdateProcessRuleSet(bool centralOrganization, int recordScopeId)
        {
            using (var context = _factory.CreateDbContext())
            {
                ProcessResult result = new ProcessResult();
                bool isCentralApi = _config.CentralApi;
                result.Status = true;
                return result;
            }
        }
        /// <summary>
        /// Asynchronous overload that, like AddProcessRuleSet, succeeds once an undeleted
        /// organization with the id is found.
        /// </summary>
        public async Task<ProcessResult> UpdateProcessRuleSet(int organizationId, int recordScopeId)
        {
            PrisarelContext context = _factory.CreateDbContext();
            ProcessResult result;
            try
            {
                result = new ProcessResult();
                bool isCentralApi = _config.CentralApi;
                // As in AddProcessRuleSet, a missing or deleted organization is reported as
                // OrganizationNotFound.
                var organization = await context.Organizations.Where(x => x.Deleted == false && x.Id == organizationId).AsNoTracking().FirstOrDefaultAsync();
                organization.CheckGetError(ErrorTypeEnum.OrganizationNotFound);
                bool isBranch = organization.IsBranch;
                result.Status = true;
            }
            finally
            {
                context?.Dispose();
            }
            return result;
        }
        /// <summary>
        /// Reports three flags over the requested ids: some are not found, some are deleted (with
        /// their ids), or any of them is a central organization. The filter itself does not exclude
        /// deleted rows, which is why deleted ones can be flagged below.
        /// </summary>
        public async Task<OrganizationCheckResult> OrganizationCheck(params int[] organizationIds)
        {
            PrisarelContext context = _factory.CreateDbContext();
            try
            {
                OrganizationCheckResult result = new OrganizationCheckResult();
                // OR-ing onto a False seed means an empty id list matches nothing. In that case no
                // rows come back and every flag stays unset.
                Expression<Func<Organization, bool>> organizationFilter = PredicateBuilder.False<Organization>();
                Expression<Func<Organization, bool>> filter = PredicateBuilder.True<Organization>();


                foreach (var id in organizationIds)
                {
                    // Each foreach iteration has its own id variable, so every lambda compares
                    // against its own value rather than the last one.
                    organizationFilter = PredicateBuilder.Or<Organization>(organizationFilter, x => x.Id == id);
                }
                // ANDing with the True seed leaves the id predicate unchanged; the True seed only
                // gives a place to attach further conditions.
                filter = PredicateBuilder.And(filter, organizationFilter);
                var organizations = await context.GetAllAsync<Organization>(null, null, filter, true, false);
                // The check compares counts, not ids, so duplicate ids inflate the requested
                // count. Example: ids {5, 5} with organization 5 present gives 2 > 1, and
                // OrganizationsNotFound is set.
                if (organizationIds.Length > organizations.Count())
                {
                    result.OrganizationsNotFound = true;
                }
                // DeletedOrganizationIds is assigned only when at least one returned organization
                // is deleted; otherwise it keeps whatever the constructor gave it.
                var deleted = organizations.Where(x => x.Deleted == true).ToList();
                if (deleted.Count() > 0)
                {
                    result.DeletedOrganizations = true;
                    result.DeletedOrganizationIds = deleted.Select(x => x.Id).ToList();
                }
                // Any non-branch row sets CentralOrganization, including a deleted one.
                var central = organizations.Where(x => x.IsBranch == false);
                if (central.Count() > 0)
                {
                    result.CentralOrganization = true;
                }
                return result;
            }
            finally
            {
                context?.Dispose();
            }
        }
    }
}
