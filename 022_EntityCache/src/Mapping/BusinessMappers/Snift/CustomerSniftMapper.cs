/*
 * Turns a CusCompactBusiness into a WebCustomerSnifts, which is a different type. It takes Name
 * and Guid, TitleName as Title and GroupName as Group, and joins the two address lines into one
 * Address. MapListAsync applies the same conversion to a sequence through
 * MapperUtilities.MapListAsync with this mapper.
 */
using PacketParser.Entities.Snifts;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;


namespace EntityCache.Mapping.BusinessMappers.Snift
{
    public class CustomerSniftMapper : PacketParser.Mapping.IItemAsyncMapper<EntityCache.Business.CusCompactBusiness, WebCustomerSnifts>
    {
        public static CustomerSniftMapper Instance { get; private set; } = new CustomerSniftMapper();
        public Task<WebCustomerSnifts> MapAsync(string contextGuid, EntityCache.Business.CusCompactBusiness source, WebCustomerSnifts destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {

                if (source == null) { destination = null; return Task.FromResult(destination); }
                // WebCustomerSnifts is built without a context argument, and no ContextGuid is set
                // on it here.
                if (destination == null) { destination = new WebCustomerSnifts(); }
                destination.Name = source.Name;
                // The two lines are joined with a spaced line break: Address1 "A" and Address2 "B"
                // give "A \r\n B". C# treats a null part as empty, so two null lines give " \r\n "
                // rather than null or an empty string.
                destination.Address = source.Address1 + " \r\n " + source.Address2; 
                destination.Guid = source.Guid;
                destination.Title = source.TitleName;
                destination.Group = source.GroupName;

            }
            catch (Exception ex)
            { Log.Error(ex, ""); throw; }
            return Task.FromResult(destination);
        }
        public Task<List<WebCustomerSnifts>> MapListAsync(string contextGuid, IEnumerable<EntityCache.Business.CusCompactBusiness> source, List<WebCustomerSnifts> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
