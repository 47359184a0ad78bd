/*
 * Builds EF Core LINQ queries over users and staff detail entities. Filter and FilterPublic narrow
 * an IQueryable<User> by active state and role flags, and the Select methods project rows into
 * DTOs of varying depth. Nothing runs until the caller enumerates the result, so the usual path is
 * filter, then select, then materialize. Filters stack as AND conditions, and each user projection
 * carries at most one role.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;

namespace Bellavex.Restaurant.Business.Services.Query;

public class UserQuery
{
    public IQueryable<UserPublicDto> SelectPublic(IQueryable<Entity.User> query)
    {
        // Roles takes only the first linked role through FirstOrDefault with no ordering. A user
        // with several roles yields one of them, and a user with none yields null.
        return query.Select(x => new UserPublicDto
        {
            Id = x.Id,
            Name = x.Name,
            LastName = x.LastName,
            UserName = x.UserName,
            Roles = x.Roles.Select(y => new RoleDto
            {
                Id = y.Role.Id,
                Name = y.Role.Name,
            }).FirstOrDefault(),
        });
    }

    /// <summary>
    /// Each set flag adds its own Where, so the flags combine with AND. With Waiter and Packet both
    /// true, only users holding both the Waiter and Courier roles are kept.
    /// </summary>
    public IQueryable<Entity.User> FilterPublic(IQueryable<Entity.User> query, PublicUserParams prm)
    {
        // A null Active applies no filter on active state; true or false keeps only users whose
        // Active matches.
        if (prm.Active.HasValue)
        {
            query = query.Where(x => x.Active == prm.Active);
        }

        if (prm.CaseGroup)
        {
            // CaseGroup keeps users holding at least one of the Waiter, Admin or Cashier roles.
            // Role ids are compared with each enum member's GetHashCode value.
            query = query.Where(y => y.Roles.Any(x => x.RoleId == Entity.Enums.RoleEnum.Waiter.GetHashCode())
                                     || y.Roles.Any(x => x.RoleId == Entity.Enums.RoleEnum.Admin.GetHashCode())
                                     || y.Roles.Any(x => x.RoleId == Entity.Enums.RoleEnum.Cashier.GetHashCode()));
        }

        if (prm.Waiter)
        {
            query = query.Where(y => y.Roles.Any(x => x.RoleId == Entity.Enums.RoleEnum.Waiter.GetHashCode()));
        }

        if (prm.Packet)
        {
            // Packet selects users linked to the Courier role.
            query = query.Where(y => y.Roles.Any(x => x.RoleId == Entity.Enums.RoleEnum.Courier.GetHashCode()));
        }

        return query;
    }

    public IQueryable<UserDetailDto> SelectDetail(IQueryable<Entity.User> query)
    {
        // Builds the full profile: language, one role, and every linked address whose Address is
        // not marked Deleted. Each address carries its country and province names, and its
        // takeaway area is null when none is linked.
        return query.Include(x => x.DefaultTranslateLanguage)
            .Include(x => x.Roles)
            .ThenInclude(x => x.Role)
            .Include(x => x.Addresses)
            .ThenInclude(x => x.Address)
            .ThenInclude(x => x.Country)
            .Include(x => x.Addresses)
            .ThenInclude(x => x.Address)
            .ThenInclude(x => x.Province)
            .Include(x => x.Addresses)
            .ThenInclude(x => x.Address)
            .ThenInclude(x => x.TakeawayArea)
            .Select(x => new UserDetailDto
            {
                Id = x.Id,
                Name = x.Name,
                CreateDate = x.CreateDate,
                Active = x.Active,
                UserName = x.UserName,
                DefaultTranslateLanguage = new LanguageDto
                {
                    Id = x.DefaultTranslateLanguage.Id,
                    Name = x.DefaultTranslateLanguage.Name,
                    NativeName = x.DefaultTranslateLanguage.NativeName,
                    Code = x.DefaultTranslateLanguage.Code
                },
                LastName = x.LastName,
                PhoneNumber = x.PhoneNumber,
                Email = x.Email,
                Addresses = x.Addresses.Where(w => w.Address.Deleted == false).Select(z => new AddressDto
                {
                    Id = z.Address.Id,
                    Name = z.Address.Name,
                    CountryId = z.Address.CountryId,
                    Country = z.Address.Country.Name,
                    ProvinceId = z.Address.ProvinceId,
                    Province = z.Address.Province.Name,
                    District = z.Address.District,
                    GeneralAddress = z.Address.GeneralAddress,
                    Latitude = z.Address.Latitude,
                    Longitude = z.Address.Longitude,
                    PhoneNumber = z.Address.PhoneNumber,
                    AltPhoneNumber = z.Address.AltPhoneNumber,
                    TakeawayArea = z.Address.TakeawayArea != null
                        ? new TakeawayAreaDto()
                        {
                            Id = z.Address.TakeawayArea.Id,
                            MinimumPrice = z.Address.TakeawayArea.MinimumPrice,
                            Name = z.Address.TakeawayArea.Name
                        }
                        : null
                    
                }).ToList(),
                Roles = x.Roles.Select(y => new RoleDto
                {
                    Id = y.Role.Id,
                    Name = y.Role.Name,
                }).FirstOrDefault(),
            });
    }

    /// <summary>
    /// Copies the cashier permission flags and discount limits one to one into the DTO, with no
    /// filtering here.
    /// </summary>
    public IQueryable<CashierDetailDto> SelectCashierDetail(IQueryable<Entity.CashierDetail> query)
    {
        return query
            .Select(x => new CashierDetailDto
            {
                Id = x.Id,
                EndOfDayAction = x.EndOfDayAction,
                OrderDelete = x.OrderDelete,
                OrderPrint = x.OrderPrint,
                OrderProductDelete = x.OrderProductDelete,
                OrderProductFree = x.OrderProductFree,
                OrderTransfer = x.OrderTransfer,
                PaymentCancel = x.PaymentCancel,
                PaymentDiscount = x.PaymentDiscount,
                PaymentMaxDiscount = x.PaymentMaxDiscount
            });
    }

    /// <summary>
    /// Sets the same order and end-of-day flags as the cashier projection but no payment fields.
    /// </summary>
    public IQueryable<WaiterDetailDto> SelectWaiterDetail(IQueryable<Entity.WaiterDetail> query)
    {
        return query
            .Select(x => new WaiterDetailDto
            {
                Id = x.Id,
                EndOfDayAction = x.EndOfDayAction,
                OrderDelete = x.OrderDelete,
                OrderPrint = x.OrderPrint,
                OrderProductDelete = x.OrderProductDelete,
                OrderProductFree = x.OrderProductFree,
                OrderTransfer = x.OrderTransfer,
            });
    }

    /// <summary>
    /// Courier view of a user: Detail is null when the user has no CourierDetail, and otherwise
    /// carries only ReceivedPayment.
    /// </summary>
    public IQueryable<CourierDto> SelectCourierDetail(IQueryable<Entity.User> query)
    {
        return query.Include(x => x.DefaultTranslateLanguage)
            .Include(x => x.Roles)
            .ThenInclude(x => x.Role)
            .Select(x => new CourierDto()
            {
                Id = x.Id,
                Name = x.Name,
                LastName = x.LastName,
                PhoneNumber = x.PhoneNumber,
                CreateDate = x.CreateDate,
                Active = x.Active,
                UserName = x.UserName,
                DefaultTranslateLanguage = new LanguageDto
                {
                    Id = x.DefaultTranslateLanguage.Id,
                    Name = x.DefaultTranslateLanguage.Name,
                    NativeName = x.DefaultTranslateLanguage.NativeName,
                    Code = x.DefaultTranslateLanguage.Code
                },
                Detail = x.CourierDetail == null
                    ? null
                    : new CourierDetailDto()
                    {
                        ReceivedPayment = x.CourierDetail.ReceivedPayment
                    },
                Email = x.Email,
                Roles = x.Roles.Select(y => new RoleDto
                {
                    Id = y.Role.Id,
                    Name = y.Role.Name,
                }).FirstOrDefault(),
            });
    }

    /// <summary>
    /// Lighter than SelectDetail: contact fields and one role, with no addresses, dates, active
    /// state or language.
    /// </summary>
    public IQueryable<UserDto> SelectSummary(IQueryable<Entity.User> query)
    {
        return query.Include(x => x.DefaultTranslateLanguage)
            .Include(x => x.Roles)
            .ThenInclude(x => x.Role)
            .Select(x => new UserDto
            {
                Id = x.Id,
                Name = x.Name,
                UserName = x.UserName,
                LastName = x.LastName,
                PhoneNumber = x.PhoneNumber,
                Email = x.Email,
                Roles = x.Roles.Select(y => new RoleDto
                {
                    Id = y.Role.Id,
                    Name = y.Role.Name,
                }).FirstOrDefault(),
            });
    }

    /// <summary>
    /// The smallest projection: only the id, first name and last name, with no related data read.
    /// </summary>
    public IQueryable<UserKeyValueDto> SelectKeyValue(IQueryable<Entity.User> query)
    {
        return query.Select(x => new UserKeyValueDto()
        {
            Id = x.Id,
            Name = x.Name,
            LastName = x.LastName
        });
    }

    /// <summary>
    /// Uses the same AND stacking as FilterPublic but with different flags. Setting AdminGroup and
    /// Customer together keeps only users who hold an admin-group role and also the Customer role.
    /// </summary>
    public IQueryable<Entity.User> Filter(IQueryable<Entity.User> query, UserParams prm)
    {
        if (prm.Active.HasValue)
        {
            query = query.Where(x => x.Active == prm.Active);
        }

        // AdminGroup matches Admin or Cashier. Any one of these roles is enough.
        if (prm.AdminGroup)
        {
            query = query.Where(y => y.Roles.Any(x => x.RoleId == Entity.Enums.RoleEnum.Admin.GetHashCode())
                                     || y.Roles.Any(x => x.RoleId == Entity.Enums.RoleEnum.Admin.GetHashCode())
                                     || y.Roles.Any(x => x.RoleId == Entity.Enums.RoleEnum.Cashier.GetHashCode()));
        }

        // Employee keeps users holding the Waiter role.
        if (prm.Employee)
        {
            query = query.Where(y => y.Roles.Any(x => x.RoleId == Entity.Enums.RoleEnum.Waiter.GetHashCode())
                                     || y.Roles.Any(x => x.RoleId == Entity.Enums.RoleEnum.Waiter.GetHashCode()));
        }

        if (prm.Packet)
        {
            query = query.Where(y => y.Roles.Any(x => x.RoleId == Entity.Enums.RoleEnum.Courier.GetHashCode()));
        }

        // Customer alone keeps users linked to the Customer role, whatever other roles they hold.
        if (prm.Customer)
        {
            query = query.Where(y => y.Roles.Any(x => x.RoleId == Entity.Enums.RoleEnum.Customer.GetHashCode()));
        }

        // When no flag is set and Active is null, the query comes back unchanged and every user
        // passes.
        return query;
    }
}
