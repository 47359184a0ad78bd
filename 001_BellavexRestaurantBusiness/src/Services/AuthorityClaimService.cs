/*
 * Reads and replaces the authority claims linked to roles and users, with each method opening and
 * disposing its own database context from the injected factory. The read methods turn join rows
 * into AuthorityClaim objects that carry the claim id and the link row's Status, then pass the
 * list to ProcessCheckManager.CheckGetAllError with a not-found error type. The write methods run
 * inside a transaction wrapper. Three of the four delete every existing join row for the role or
 * user, save, then insert new rows and save again, so the whole replacement commits or rolls back
 * as one unit. Exceptions are logged with Serilog, rolled back and rethrown unchanged.
 */
using System.Linq.Expressions;
using AutoMapper;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Microsoft.Extensions.Configuration;
using Bellavex.Restaurant.Entity.Enums;
using AutoBogus;
using Bellavex.Restaurant.Entity.Common.Result;
using Serilog;

namespace Bellavex.Restaurant.Business.Services
{
    public class AuthorityClaimService
    {
        /// <summary>
        /// Each method builds a fresh context from this factory, so no tracked entities are carried
        /// from one call to the next.
        /// </summary>
        private readonly DbContextFactory _contextFactory;

        public AuthorityClaimService(DbContextFactory contextFactory)
        {
            _contextFactory = contextFactory;
        }

        /// <summary>
        /// The returned Status comes from the role link row, not from the claim itself, and Claim
        /// is left unset. This read opens no transaction.
        /// </summary>
        public async Task<ServiceResult<List<AuthorityClaim>>> GetAllRoleClaimsAsync(int roleId)
        {
            using var context = _contextFactory.CreateDbContext();
            var result = new ServiceResult<List<AuthorityClaim>>()
            {
                Data = await context
                    .RoleAuthorityClaims
                    .Include(x => x.AuthorityClaim)
                    .Where(y => y.RoleId == roleId)
                    .Select(x => new AuthorityClaim()
                    {
                        Id = x.AuthorityClaim.Id,
                        Status = x.Status
                    })
                    .AsNoTracking()
                    .ToListAsync()
            };
            ProcessCheckManager.CheckGetAllError(result.Data, ErrorTypeEnum.RoleClaimNotFound);
            return result;
        }

        /// <summary>
        /// languageId only chooses a branch; both branches run the same projection, so the result
        /// is the same for any value.
        /// </summary>
        public async Task<ServiceResult<List<AuthorityClaim>>> GetAllUserClaimsAsync(int userId, int languageId = 0)
        {
            await using var context = _contextFactory.CreateDbContext();
            {
                var result = new ServiceResult<List<AuthorityClaim>>();

                // The read runs inside a transaction. If CheckGetAllError throws, the catch logs
                // the error and rolls back before rethrowing.
                var transactionWrapper = context.BeginTransactionWrapper();
                try
                {
                    // This only composes the query; nothing runs until ToListAsync. AsNoTracking
                    // fits because the projected rows are never saved.
                    var userClaims = context.UserAuthorityClaims
                        .Where(x => x.UserId == userId)
                        .AsNoTracking()
                        .AsQueryable();

                    if (languageId > 0)
                    {
                        result.Data = await userClaims
                            .Include(x => x.AuthorityClaim)
                            .Select(x => new AuthorityClaim()
                            {
                                Status = x.Status,
                                Id = x.AuthorityClaim.Id,
                                Claim = x.AuthorityClaim.Claim,
                            })
                            .ToListAsync();
                    }
                    else
                    {
                        result.Data = await userClaims
                            .Include(x => x.AuthorityClaim)
                            .Select(x => new AuthorityClaim()
                            {
                                Status = x.Status,
                                Id = x.AuthorityClaim.Id,
                                Claim = x.AuthorityClaim.Claim,
                            })
                            .ToListAsync();
                    }
                    ProcessCheckManager.CheckGetAllError(result.Data, ErrorTypeEnum.UserClaimNotFound);
                    await transactionWrapper.CommitAsync();
                    return result;
                }
                catch (Exception e)
                {
                    Log.Error(e, "Error in AuthorityClaimService.GetAllUserClaimsAsync");
                    await transactionWrapper.RollbackAsync();
                    throw;
                }
            }
        }

        /// <summary>
        /// Replaces the role's full claim set. Every existing row for roleId is removed, then one
        /// row is added per id in auditClaims with Status true, so duplicate ids produce duplicate
        /// rows.
        /// </summary>
        public async Task<bool> AddRoleClaimsAsync(int roleId, List<int> auditClaims)
        {
            using var context = _contextFactory.CreateDbContext();
            var transactionWrapper = context.BeginTransactionWrapper();
            try
            {
                var roleClaims = await context.RoleAuthorityClaims.AsNoTracking().Where(x => x.RoleId == roleId).ToListAsync();
                // ToListAsync returns a list, possibly empty, rather than null, so this branch
                // always runs. RemoveRange attaches the untracked rows as Deleted, and an empty
                // list marks nothing.
                if (roleClaims != null)
                {
                    context.RoleAuthorityClaims.RemoveRange(roleClaims);
                    // Deletes are saved before the inserts. Both saves share the transaction, so a
                    // later failure rolls the deletes back too.
                    await context.SaveChangesAsync();
                }

                var auditRoles = new List<RoleAuthorityClaim>();
                foreach (var claim in auditClaims)
                {
                    auditRoles.Add(new RoleAuthorityClaim()
                    {
                        AuthorityClaimId = claim,
                        RoleId = roleId,
                        Status = true
                    });
                }
                await context.RoleAuthorityClaims.AddRangeAsync(auditRoles);
                // saveResult counts only the rows inserted by this second save, not the earlier
                // deletes.
                int saveResult = await context.SaveChangesAsync();


                // The commit comes before the count check. For example, a role with 3 claims and
                // an empty auditClaims has all 3 rows deleted and committed, saveResult is 0, and
                // the method returns false.
                await transactionWrapper.CommitAsync();
                if (saveResult <= 0)
                    return false;
                return true;
            }
            catch (Exception e)
            {
                Log.Error(e, "Error in AuthorityClaimService.AddRoleClaimsAsync");
                await transactionWrapper.RollbackAsync();
                throw;
            }
        }

        /// <summary>
        /// Same replace pattern for a user's claims. The incoming Status is ignored, because every
        /// new row gets Status true and Deleted false. The input list is returned as Data
        /// unchanged, so callers see the Status values they sent rather than true.
        /// </summary>
        public async Task<ServiceResult<List<AuthorityClaim>>> AddUserClaimsAsync(int userId, List<AuthorityClaim> authorityClaims)
        {
            using var context = _contextFactory.CreateDbContext();
            var transactionWrapper = context.BeginTransactionWrapper();
            try
            {

                var result = new ServiceResult<List<AuthorityClaim>>();
                var userClaims = new List<UserAuthorityClaim>();

                var roleClaims = await context.UserAuthorityClaims.AsNoTracking().Where(x => x.UserId == userId).ToListAsync();
                if (roleClaims != null)
                {
                    context.UserAuthorityClaims.RemoveRange(roleClaims);
                    await context.SaveChangesAsync();
                }

                foreach (var selectedClaim in authorityClaims)
                {
                    userClaims.Add(new UserAuthorityClaim()
                    {
                        AuthorityClaimId = selectedClaim.Id,
                        UserId = userId,
                        Status = true,
                        Deleted = false
                    });
                }

                await context.UserAuthorityClaims.AddRangeAsync(userClaims);
                int saveResult = await context.SaveChangesAsync();

                // Unlike the role version, this check happens before the commit. An empty
                // authorityClaims gives saveResult 0 and goes to ProcessCheckManager with
                // DataSaveFailed. If that throws, the catch also undoes the deletes.
                if (saveResult <= 0)
                    ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.DataSaveFailed);

                await transactionWrapper.CommitAsync();
                result.Data = authorityClaims;
                return result;
            }
            catch (Exception e)
            {
                Log.Error(e, "Error in AuthorityClaimService.AddUserClaimsAsync");
                await transactionWrapper.RollbackAsync();
                throw;
            }
        }

        /// <summary>
        /// Same as AddUserClaimsAsync except that each new row keeps the incoming Status. It works
        /// on user claim rows only.
        /// </summary>
        public async Task<ServiceResult<List<AuthorityClaim>>> UpdateUserRoleClaimsAsync(int userId, List<AuthorityClaim> authorityClaims)
        {
            await using var context = _contextFactory.CreateDbContext();
            var transactionWrapper = context.BeginTransactionWrapper();
            try
            {

                var result = new ServiceResult<List<AuthorityClaim>>();
                var userClaims = new List<UserAuthorityClaim>();

                var roleClaims = await context.UserAuthorityClaims.AsNoTracking().Where(x => x.UserId == userId).ToListAsync();
                if (roleClaims != null)
                {
                    context.UserAuthorityClaims.RemoveRange(roleClaims);
                    await context.SaveChangesAsync();
                }

                foreach (var selectedClaim in authorityClaims)
                {
                    userClaims.Add(new UserAuthorityClaim()
                    {
                        AuthorityClaimId = selectedClaim.Id,
                        UserId = userId,
                        Status = selectedClaim.Status,
                        Deleted = false,
                    });
                }

                await context.UserAuthorityClaims.AddRangeAsync(userClaims);
                int saveResult = await context.SaveChangesAsync();

                if (saveResult <= 0)
                    ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.DataSaveFailed);

                await transactionWrapper.CommitAsync();
                result.Data = authorityClaims;
                return result;
            }
            catch (Exception e)			
            {
                Log.Error(e, "Error in AuthorityClaimService.UpdateUserRoleClaimsAsync");
                await transactionWrapper.RollbackAsync();
                throw;
            }
        }

        /// <summary>
        /// Updates the listed claim rows in place without deleting anything first. Rows for claims
        /// that are not in the list stay as they are.
        /// </summary>
        public async Task<ProcessResult> UpdateUserClaimsAsync(int userId, List<AuthorityClaimUpdateDto> authorityClaims)
        {
            await using var context = _contextFactory.CreateDbContext();
            var transactionWrapper = context.BeginTransactionWrapper();
            try
            {

                var result = new ProcessResult();
                var userClaims = new List<UserAuthorityClaim>();

                foreach (var selectedClaim in authorityClaims)
                {
                    // These are new instances, so only AuthorityClaimId, UserId, Status and
                    // Deleted carry values. UpdateRange marks them Modified, and any other mapped
                    // column is written with its default.
                    userClaims.Add(new UserAuthorityClaim()
                    {
                        AuthorityClaimId = selectedClaim.Id,
                        UserId = userId,
                        Status = selectedClaim.Status,
                        Deleted = false,
                    });
                }

                context.UserAuthorityClaims.UpdateRange(userClaims);
                // EF Core matches rows by the entity's key values as set here. If an update
                // affects no row, SaveChangesAsync throws a concurrency exception, which the catch
                // logs, rolls back and rethrows.
                int saveResult = await context.SaveChangesAsync();
                if (saveResult <= 0)
                    ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.DataSaveFailed);

                await transactionWrapper.CommitAsync();
                // On success the caller gets a ProcessResult created fresh at the start with
                // nothing set on it.
                return result;
            }
            catch (Exception e)
            {
                Log.Error(e, "Error in AuthorityClaimService.UpdateUserClaimsAsync");
                await transactionWrapper.RollbackAsync();
                throw;
            }
        }
    }
}
