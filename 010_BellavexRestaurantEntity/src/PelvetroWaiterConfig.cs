/*
 * Stores per-client waiter settings: an optional menu and waiter, a push-notification token,
 * auto-send and auto-print flags, and cancel-note and named-module flags. The record is tied to
 * one AppClient.
 */
namespace Bellavex.Restaurant.Entity
{
    public class PelvetroWaiterConfig : IEntityWithIntKey, IAppClientConfig
    {
        public int Id { get; set; }
        public int AppClientId { get; set; }
        public int? MenuId { get; set; }
        public int? WaiterId { get; set; }
        public bool Editable { get; set; }
        public bool OrderAutoSend { get; set; }
        public string PushNotificationToken { get; set; }
        public bool HideServingDrawer { get; set; }
        public bool OrderAutoPrint { get; set; }
        /// <summary>
        /// Only these three flags have a true initializer. Editable, OrderAutoSend,
        /// HideServingDrawer and OrderAutoPrint start false after a plain new.
        /// </summary>
        public bool IsCancelNoteMandatoryForOrder { get; set; } = true;
        public bool IsCancelNoteMandatoryForOrderProduct { get; set; } = true;
        public bool IsNamedModuleActive { get; set; } = true;
        public AppClient AppClient { get; set; }
        /// <summary>
        /// Sets Editable to true and restates the three true flags. OrderAutoPrint is not set here,
        /// so it stays false.
        /// </summary>
        public static PelvetroWaiterConfig Default(int appClientId) => new PelvetroWaiterConfig
        {
            AppClientId = appClientId,
            WaiterId = null,
            PushNotificationToken = null,
            OrderAutoSend = false,
            HideServingDrawer = false,
            MenuId = null,
            Editable = true,
            IsCancelNoteMandatoryForOrder = true,
            IsCancelNoteMandatoryForOrderProduct = true,
            IsNamedModuleActive = true,
        };
    }
}
