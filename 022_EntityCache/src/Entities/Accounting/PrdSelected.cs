/*
 * Holds a Code, Title and optional Type for the user in UserGuid.
 */
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using System;

namespace EntityCache.Entities.Accounting
{
    public class PrdSelected : IPrdSelected
    {
        public string Code { get; set; }
        public string Title { get; set; }
        public short? Type { get; set; }
        public Guid UserGuid { get; set; }
        public string Description { get; set; }
        public DateTime Modified { get; set; }
        public Guid Guid { get; set; }
        /// <summary>
        /// Status is a field, not a property. The explicit IHasStatus.Status below reads it, so
        /// setting the field changes what interface callers see.
        /// </summary>
        public bool Status;
        bool IHasStatus.Status
        {
            get { return Status; }
        }
    }
}
