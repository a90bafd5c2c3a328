/*
 * Bundles the inputs of one transfer as plain settable properties with no logic: two context
 * strings, an EnSystem value, an account-update flag, two aggregators and a cancellation token.
 */
using PacketParser.Entities;
using System;
using System.Threading;

namespace SolraTix
{
    public class TransferParameter
    {
        public String ContextGuid { set; get; }
        public String ContextGuidVersion5 { set; get; }
        public EnSystem System { set; get; }
        public Boolean IsUpdateAccount { set; get; }
        public EntityCache.TransferSqquestAggregator TransferWaiter { get; set; }
        public EntityCache.Interfaces.Sync.IUserInterfaceAggregator PersistenceAggregator { set; get; }
        public CancellationToken Token { set; get; }

    }
}
