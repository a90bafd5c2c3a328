/*
 * Declares a single save of one WebCustomerSnifts item together with a WebLkInfo.
 */
using PacketParser.Entities.Department;
using PacketParser.Entities.Snifts;


namespace Server.Core;

public interface IDalCustomerSnifts
{


    Task<BusinessLayer.ReturnedSaveFuncInfo> SaveAsync(WebLkInfo lk, WebCustomerSnifts item);

}
