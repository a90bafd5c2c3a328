/*
 * Returns the BeforeAccount amount of the order found by context, guid and document type; it
 * returns 0 when no order is found or when the lookup throws, and the exception is logged.
 */
using System;
using PacketParser.Entities;
using System.Threading.Tasks;
using EntityCache.Business;

namespace AccountingDal.Sanad
{
    public class AccountManagment
    {
        public async static Task<decimal> BeforeAccountAsync(string contextGuid,Guid guid, Document type)
        { using var monitor=new JaegerMonitor();
            try
            {
                var order = await OrderBusiness.GetAsync(contextGuid, guid, type);
                return order?.BeforeAccount??0;
            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex);
                return default(decimal);
            }
            finally
            {
            }
        }       
    }
}
