/*
 * Holds a hotel receipt's customer reference: the receipt and customer Guids plus the name and
 * family strings. The context id is set at construction and exposed through IHasContext.
 */
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Hotel;
using Serilog;
using System;

namespace EntityCache.Business.Accounting.Hotel
{
    public class CustomerReciptBusiness : ICustomerRecipt, PacketParser.Entities.Interfaces.IHasContext
    {
        public System.Guid ReciptGuid { get; set; }
        public System.Guid CustomerGuid { get; set; }
        public string CustomerName { get; set; }
        public string CustomerFamily { get; set; }

        public string ContextGuid { get; set; }

        public CustomerReciptBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
    }
}
