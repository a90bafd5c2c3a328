using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;

namespace SharedWpApi
{
    /// <summary>
    /// Waits for the accounting program's answer to a customer the shop sync sent it. Written from its callers: the
    /// answers that reach the server as customer packets are handed to OnSaveRespose (WooCustomer), which completes
    /// the waiters of those customers.
    /// </summary>
    public class CustomerSaveWaiter : CustomerWaiter
    {
        private static readonly ConcurrentDictionary<CustomerSaveWaiter, byte> Waiting = new ConcurrentDictionary<CustomerSaveWaiter, byte>();

        public CustomerSaveWaiter(WebContextHolder instance, Guid guid, CancellationToken token, int timeOutMiliSeconds)
            : base(instance, guid, token, timeOutMiliSeconds)
        {
            Waiting.TryAdd(this, 0);
        }

        public static void OnSaveRespose(IEnumerable<SaveResponse> responses)
        {
            foreach (var waiter in Waiting.Keys)
            {
                var response = responses?.FirstOrDefault(x => x.Guid == waiter.EntityGuid);
                if (response != null)
                    waiter.Waiter.TrySetResult(response);
            }
        }

        public new async Task<ReturnedSaveFuncInfoWithValue<SaveResponse>> WaitForSaveResponse(string description)
        {
            try
            {
                return await base.WaitForSaveResponse(description);
            }
            finally
            {
                Waiting.TryRemove(this, out _);
            }
        }
    }
}
