/*
 * Stores per-client cashier settings: caller-id use, an optional menu, and flags for auto-send,
 * auto-print and auto-close, kiosk mode, mandatory cancel notes and which order modules are
 * active. The record is tied to one AppClient by AppClientId.
 */
namespace Bellavex.Restaurant.Entity
{
    public class PelvetroCashierConfig : IEntityWithIntKey, IAppClientConfig
    {
        public int Id { get; set; }
        public int AppClientId { get; set; }
        public AppClient AppClient { get; set; }
        public bool CallerIdStatus { get; set; }
        public string CallerIdUrl { get; set; }
        public int? MenuId { get; set; }
        /// <summary>
        /// Every flag with an initializer starts true after a plain constructor call. Default
        /// overrides only some of them, so the two ways of building the object give different
        /// settings.
        /// </summary>
        public bool OrderAutoClose { get; set; } = true;

        public bool OrderAutoSend { get; set; } = true;

        public bool Editable { get; set; } = true;

        public bool HideServingDrawer { get; set; } = true;

        public bool OrderAutoPrint { get; set; } = true;

        public bool KioskModeEnabled { get; set; } = true;

        public bool SendOrderLogout { get; set; } = true;

        public bool IsCancelNoteMandatoryForOrder { get; set; } = true;

        public bool IsCancelNoteMandatoryForOrderProduct { get; set; } = true;

        public bool IsTableOrderModuleActive { get; set; } = true;

        public bool IsPacketOrderModuleActive { get; set; } = true;

        public bool IsComeGetModuleActive { get; set; } = true;

        public bool IsSelfServiceModuleActive { get; set; } = true;

        public bool IsNamedModuleActive { get; set; } = true;
        /// <summary>
        /// Builds the starting config for a client. It turns the auto-close, auto-send, auto-print,
        /// drawer-hiding, kiosk and logout flags to false and leaves the cancel-note and module
        /// flags at their true initializers. For example, OrderAutoClose is true after new but
        /// false after Default(5).
        /// </summary>
        public static PelvetroCashierConfig Default(int appClientId) => new PelvetroCashierConfig
        {
            AppClientId = appClientId,
            MenuId = null,
            Editable = true,
            CallerIdStatus = false,
            CallerIdUrl = null,
            OrderAutoClose = false,
            OrderAutoSend = false,
            OrderAutoPrint = false,
            HideServingDrawer = false,
            KioskModeEnabled = false,
            SendOrderLogout = false
        };
    }
}
