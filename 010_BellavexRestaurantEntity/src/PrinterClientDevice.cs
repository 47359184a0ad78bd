/*
 * Pairs a printer name with one app client, identified by both AppClientId and ClientUuid, plus a
 * creation time and a soft-delete flag.
 */
using System;
using Bellavex.Restaurant.Entity.EntityInterface;

namespace Bellavex.Restaurant.Entity
{
    public class PrinterClientDevice : ISoftDeleteEntityWithIntKey
    {
        public int Id { get; set; }
        
        public DateTime CreateDate { get; set; }

        public bool Deleted { get; set; }
        
        public string PrinterName { get; set; }
        
        public int AppClientId { get; set; }
        
        public string ClientUuid { get; set; }
    }
}
