/*
 * Four shapes for cashier configuration: create, read, patch and full update. The read shape
 * initialises the cancel-note flags and the table, packet, come-get and named modules to true, and
 * self-service to false. A fresh instance therefore reports those modules as on until something
 * assigns them. The patch shape covers only a subset of the fields. The update shape's flags,
 * other than self-service, have no initialisers and start as false.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    /// <summary>
    /// Create carries no module or cancel-note flags, only menu, caller-id, auto close, send and
    /// print, editability and drawer settings.
    /// </summary>
    public class PelvetroCashierConfigCreateDto
    {
        public int MenuId { get; set; }
        public bool CalleridStatus { get; set; }
        public string CalleridUrl { get; set; }
        public bool OrderAutoclose { get; set; }
        public bool OrderAutosend { get; set; } 
        public bool Editable { get; set; }
        public bool OrderAutoprint { get; set; } 
        public bool HideServingDrawer { get; set; }
    }
    
    public class PelvetroCashierConfigDto
    {
        public int Id { get; set; }
        /// <summary>
        /// MenuId is nullable here but a plain int in create, patch and update, so those send 0
        /// when no menu is given.
        /// </summary>
        public int? MenuId { get; set; }
        public bool Editable { get; set; }
        public bool CalleridStatus { get; set; }
        public string CalleridUrl { get; set; }
        public bool OrderAutoclose { get; set; }
        public bool OrderAutosend { get; set; }
        public bool OrderAutoprint { get; set; }
        public bool HideServingDrawer { get; set; }
        public bool KioskModeEnabled { get; set; }
        public bool SendOrderLogout { get; set; }
        public bool IsCancelNoteMandatoryForOrder { get; set; } = true;
        public bool IsCancelNoteMandatoryForOrderProduct { get; set; } = true;
        public string ClientName { get; set; }

        public int ClientId { get; set; }
        public bool IsTableOrderModuleActive { get; set; } = true;
        public bool IsPacketOrderModuleActive { get; set; } = true;
        public bool IsComeGetModuleActive { get; set; } = true;
        
        public bool IsSelfServiceModuleActive { get; set; } = false;
        public bool IsNamedModuleActive { get; set; } = true;
        
        public int OrganizationId { get; set; }
    }

    public class PelvetroCashierConfigPatchDto
    {
        public int MenuId { get; set; }
        public bool CalleridStatus { get; set; }
        public string CalleridUrl { get; set; }
        public bool OrderAutoclose { get; set; }
        public bool OrderAutosend { get; set; }
        /// <summary>
        /// In the patch shape the cancel-note flags default to true, but the three module flags
        /// below have no initialiser and default to false.
        /// </summary>
        public bool IsCancelNoteMandatoryForOrder { get; set; } = true;
        public bool IsCancelNoteMandatoryForOrderProduct { get; set; } = true;
        public bool IsTableOrderModuleActive { get; set; }
        public bool IsPacketOrderModuleActive { get; set; }
        public bool IsComeGetModuleActive { get; set; }
    }

    public class PelvetroCashierConfigUpdateDto
    {
        public int MenuId { get; set; }
        public bool CalleridStatus { get; set; }
        public string CalleridUrl { get; set; }
        public bool OrderAutoclose { get; set; }
        public bool OrderAutosend { get; set; }
        public bool Editable { get; set; }
        public bool OrderAutoprint { get; set; }
        public bool HideServingDrawer { get; set; }
        public bool KioskModeEnabled { get; set; }
        public bool SendOrderLogout { get; set; }
        /// <summary>
        /// Unlike the read and patch shapes, these cancel-note flags have no initialiser and
        /// default to false.
        /// </summary>
        public bool IsCancelNoteMandatoryForOrder { get; set; }
        public bool IsCancelNoteMandatoryForOrderProduct { get; set; }
        public bool IsTableOrderModuleActive { get; set; }
        public bool IsPacketOrderModuleActive { get; set; }
        public bool IsComeGetModuleActive { get; set; }
        
        /// <summary>
        /// The explicit false matches the bool default; it is the only initialised property in this
        /// shape.
        /// </summary>
        public bool IsSelfServiceModuleActive { get; set; } = false;
        public bool IsNamedModuleActive { get; set; }
    }
}
