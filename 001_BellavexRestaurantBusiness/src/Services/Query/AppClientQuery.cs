/*
 * Holds Entity Framework Core projections for client records and for the configuration and license
 * rows tied to them. Every method appends a Select to the query it is given and returns it without
 * running it, so filtering, paging and execution stay with the caller. Values from related rows,
 * such as the client name and organization on the config DTOs, are read through navigation
 * properties inside the projection, which EF Core turns into joins. SelectDetail and SelectSummary
 * give two shapes of the same client record, and both nest the client's license under the property
 * named ActivationKey.
 */
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business.Services.Query
{
    public class AppClientQuery
    {
        /// <summary>
        /// Detail shape of a client. It adds the organization as an id and name pair, the Activate
        /// flag and the application's id and name to the fields SelectSummary maps. UpdateDate is
        /// never set here, so it stays at its default.
        /// </summary>
        public IQueryable<AppClientDetailDto> SelectDetail(IQueryable<AppClient> query)
        {
            // The license is copied field by field into an ApplicationLicenceDto with its own
            // create, update and end dates. These dates are separate from the client's EndDate and
            // CreateDate mapped beside it.
            var finalQuery = query
                .Include(x => x.Organization)
                .Include(x => x.Application)
                .Include(x => x.License)
                .Select(x => new AppClientDetailDto
                {
                    Id = x.Id,
                    Organization = new OrganizationKeyValueDto
                    {
                        Id = x.Organization.Id,
                        Name = x.Organization.Name
                    },
                    ClientName = x.ClientName,
                    UUID = x.UUID,
                    Activate = x.Activate,
                    IdentityStamp = x.IdentityStamp,
                    OrganizationId = x.OrganizationId,
                    ApplicationId = x.ApplicationId,
                    ActivationKey = new ApplicationLicenceDto
                    {
                        Id = x.License.Id,
                        ActivationKey = x.License.ActivationKey,
                        CreateDate = x.License.CreateDate,
                        UpdateDate = x.License.UpdateDate,
                        EndDate = x.License.EndDate,
                        Active = x.License.Active
                    },
                    EndDate = x.EndDate,
                    CreateDate = x.CreateDate,
                    Application = new ApplicationDto
                    {
                        Id = x.Application.Id,
                        Name = x.Application.Name
                    }
                });
            return finalQuery;
        }

        /// <summary>
        /// Summary shape of a client: the same license nesting as SelectDetail plus the client's
        /// UpdateDate, without organization or application objects.
        /// ApplicationQuery.SelectAppClient builds the same set of fields, so both need the same
        /// edit when AppClientDto changes.
        /// </summary>
        public IQueryable<AppClientDto> SelectSummary(IQueryable<AppClient> query)
        {
            return query.Select(x => new AppClientDto
            {
                Id = x.Id,
                ClientName = x.ClientName,
                OrganizationId = x.OrganizationId,
                ApplicationId = x.ApplicationId,
                UUID = x.UUID,
                IdentityStamp = x.IdentityStamp,
                ActivationKey = new ApplicationLicenceDto
                {
                    Id = x.License.Id,
                    ActivationKey = x.License.ActivationKey,
                    CreateDate = x.License.CreateDate,
                    UpdateDate = x.License.UpdateDate,
                    EndDate = x.License.EndDate,
                    Active = x.License.Active
                },
                EndDate = x.EndDate,
                CreateDate = x.CreateDate,
                UpdateDate = x.UpdateDate
            });
        }

        /// <summary>
        /// Maps a cashier config row, renaming properties whose casing differs between entity and
        /// DTO, for example CallerIdStatus to CalleridStatus and OrderAutoClose to OrderAutoclose.
        /// ClientName and OrganizationId come from the linked AppClient, and ClientId comes from
        /// the AppClientId key column.
        /// </summary>
        public IQueryable<PelvetroCashierConfigDto> SelectPelvetroCashierConfig(IQueryable<PelvetroCashierConfig> query)
        {
            var finalQuery = query
                .Select(x => new PelvetroCashierConfigDto
                {
                    Id = x.Id,
                    MenuId = x.MenuId,
                    CalleridStatus = x.CallerIdStatus,
                    CalleridUrl = x.CallerIdUrl,
                    OrderAutoclose = x.OrderAutoClose,
                    OrderAutosend = x.OrderAutoSend,
                    Editable = x.Editable,
                    HideServingDrawer = x.HideServingDrawer,
                    OrderAutoprint = x.OrderAutoPrint,
                    KioskModeEnabled = x.KioskModeEnabled,
                    SendOrderLogout = x.SendOrderLogout,
                    IsCancelNoteMandatoryForOrder = x.IsCancelNoteMandatoryForOrder,
                    IsCancelNoteMandatoryForOrderProduct = x.IsCancelNoteMandatoryForOrderProduct,
                    IsTableOrderModuleActive = x.IsTableOrderModuleActive,
                    IsPacketOrderModuleActive = x.IsPacketOrderModuleActive,
                    IsComeGetModuleActive = x.IsComeGetModuleActive,
                    ClientName = x.AppClient.ClientName,
                    OrganizationId = x.AppClient.OrganizationId,
                    ClientId = x.AppClientId,
                    IsSelfServiceModuleActive = x.IsSelfServiceModuleActive,
                    IsNamedModuleActive = x.IsNamedModuleActive
                });
            return finalQuery;
        }

        /// <summary>
        /// Projects license rows on their own, with the same six fields the client methods nest
        /// under ActivationKey.
        /// </summary>
        public IQueryable<ApplicationLicenceDto> SelectApplicationLicence(IQueryable<ApplicationLicence> query)
        {
            var finalQuery = query
                .Select(x => new ApplicationLicenceDto
                {
                    Id = x.Id,
                    ActivationKey = x.ActivationKey,
                    EndDate = x.EndDate,
                    CreateDate = x.CreateDate,
                    UpdateDate = x.UpdateDate,
                    Active = x.Active
                });
            return finalQuery;
        }

        /// <summary>
        /// Waiter config mapping: a subset of the cashier config fields plus WaiterId and
        /// PushNotificationToken. It takes ClientName and OrganizationId from AppClient in the same
        /// way and uses the same casing renames, such as OrderAutoSend to OrderAutosend.
        /// </summary>
        public IQueryable<PelvetroWaiterConfigDto> SelectPelvetroWaiterConfig(IQueryable<PelvetroWaiterConfig> query)
        {
            var finalQuery = query
                .Select(x => new PelvetroWaiterConfigDto
                {
                    Id = x.Id,
                    MenuId = x.MenuId,
                    PushNotificationToken = x.PushNotificationToken,
                    WaiterId = x.WaiterId,
                    OrderAutosend = x.OrderAutoSend,
                    HideServingDrawer = x.HideServingDrawer,
                    Editable = x.Editable,
                    IsCancelNoteMandatoryForOrder = x.IsCancelNoteMandatoryForOrder,
                    IsCancelNoteMandatoryForOrderProduct = x.IsCancelNoteMandatoryForOrderProduct,
                    IsNamedModuleActive = x.IsNamedModuleActive,
                    ClientName = x.AppClient.ClientName,
                    OrganizationId = x.AppClient.OrganizationId,
                    ClientId = x.AppClientId
                });
            return finalQuery;
        }

        /// <summary>
        /// Numerator config carries only its id, the Editable flag and three flags choosing which
        /// order kinds it includes. Unlike the other config mappings, it reads nothing from
        /// AppClient.
        /// </summary>
        public IQueryable<PelvetroNumeratorConfigDto> SelectPelvetroNumeratorConfig(IQueryable<PelvetroNumeratorConfig> query)
        {
            var finalQuery = query.Select(x => new PelvetroNumeratorConfigDto
            {
                Id = x.Id,
                IsIncludeComeGetItOrder = x.IsIncludeComeGetItOrder,
                IsIncludePacketOrder = x.IsIncludePacketOrder,
                IsIncludeServeOrder = x.IsIncludeServeOrder,
                Editable = x.Editable
            });
            return finalQuery;
        }
    }
}
