/*
 * Create, read, patch and update shapes for waiter configuration, each tying a menu and waiter to
 * a push-notification token. Read, patch and update default both cancel-note flags and the named
 * module to true, while create carries none of those fields. Nullability of the ids differs: read
 * makes MenuId and WaiterId nullable, patch makes neither nullable, and update makes only WaiterId
 * nullable.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class PelvetroWaiterConfigCreateDto
    {
        public string PushNotificationToken { get; set; }
        /// <summary>
        /// Only the create shape takes AppClientId; the read shape returns ClientId and ClientName
        /// instead.
        /// </summary>
        public int AppClientId { get; set; }
        public int MenuId { get; set; }
        public int WaiterId { get; set; }
        
        public bool Editable { get; set; }
        
        /// <summary>
        /// The create shape has no OrderAutosend field.
        /// </summary>
        public bool HideServingDrawer { get; set; }
    }
    
    public class PelvetroWaiterConfigDto
    {
        public int Id { get; set; }
        public int? WaiterId { get; set; }
        public string PushNotificationToken { get; set; }
        public int? MenuId { get; set; }
        public bool OrderAutosend { get; set; }
        public bool Editable { get; set; }
        public bool HideServingDrawer { get; set; }
        public string ClientName { get; set; }
        public bool IsCancelNoteMandatoryForOrder { get; set; } = true;
        public bool IsCancelNoteMandatoryForOrderProduct { get; set; } = true;
        
        public bool IsNamedModuleActive { get; set; } = true;

        public int ClientId { get; set; }

        public int OrganizationId { get; set; }
    }

    public class PelvetroWaiterConfigPatchDto
    {
        public int MenuId { get; set; }
        public int WaiterId { get; set; }
        public bool OrderAutosend { get; set; }
        public string PushNotificationToken { get; set; }
        public bool IsCancelNoteMandatoryForOrder { get; set; } = true;
        public bool IsCancelNoteMandatoryForOrderProduct { get; set; } = true;
        
        public bool IsNamedModuleActive { get; set; } = true;
    }

    public class PelvetroWaiterConfigUpdateDto
    {
        public int MenuId { get; set; }
        public int? WaiterId { get; set; }
        public bool Editable { get; set; }
        public bool OrderAutosend { get; set; }
        public string PushNotificationToken { get; set; }
        public bool HideServingDrawer { get; set; }
        public bool IsCancelNoteMandatoryForOrder { get; set; } = true;
        public bool IsCancelNoteMandatoryForOrderProduct { get; set; } = true;
        
        public bool IsNamedModuleActive { get; set; } = true;
    }
}
