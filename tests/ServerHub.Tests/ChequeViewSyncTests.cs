/*
 * Tests that the two cheque view syncs end, without error, when one partition keeps coming back on
 * every fetch. ChequeViews serves both views from memory: each GetPartitions call returns the next
 * scripted partition list and counts itself in Fetches, and every partition holds no rows. The
 * test builds AggregateDal with only these views and the sync rows set, installs it through
 * Initializer.Init, runs each sync for a desktop connection and clears the layer afterwards.
 * Sharing the SyncHandlerTests collection keeps these tests from running alongside the ones that
 * also install a global data layer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using Server.Core;
using Server.Core.Connection;
using Server.Core.Connection.Dal;
using Xunit;

namespace ServerHub.Tests
{
    /// <summary>The cheque view syncs (044 ClsViewCheckM, ClsViewCheckSh, built in Server.Core) on a data layer that answers from memory.</summary>
    [Collection(nameof(SyncHandlerTests))]
    public class ChequeViewSyncTests
    {
        [Fact]
        public async Task ChequeViewSyncsEndWhenAPartitionKeepsComingBack()
        {
            // Partition 2 first shows up in the second fetch and keeps coming back (its sync never confirmed).
            var views = new ChequeViews(new short[] { 1 }, new short[] { 1, 2 });
            var ctor = typeof(AggregateDal).GetConstructors().Single();
            // Each constructor parameter is filled by name: both cheque views get the fake, sync
            // gets SyncRows, and every other data class is null.
            Server.Core.Assistance.Initializer.Init((AggregateDal)ctor.Invoke(ctor.GetParameters().Select(p =>
                p.Name is "dalViewCheckM" or "dalViewCheckSh" ? views : p.Name == "sync" ? (object)new SyncHandlerTests.SyncRows() : null).ToArray()));
            try
            {
                var desktop = new ClsConnectionData(new WebUser { Id = 5 }, null) { DepId = 1, HashId = 7, Source = ENSource.Windows, ClientVersion = 21 };

                Assert.False((await ClsViewCheckM.ViewCheckMInstance.Sync2ClientAsync(desktop, "", new System.Text.StringBuilder())).HasError);
                // Three fetches: {1}, then {1,2}, then {1,2} again, where partition 2 comes back a
                // second time and the sync stops.
                Assert.Equal(3, views.Fetches);
                // Resetting restarts the script at its first list and counts the second sync from
                // zero.
                views.Fetches = 0;
                Assert.False((await ClsViewCheckSh.ViewCheckShInstance.Sync2ClientAsync(desktop, "", new System.Text.StringBuilder())).HasError);
                Assert.Equal(3, views.Fetches);
            }
            finally
            {
                // Clears the global data layer so later tests do not reach this fake.
                Server.Core.Assistance.Initializer.Init(null);
            }
        }

        /// <summary>Both cheque views, with no rows in any partition.</summary>
        private class ChequeViews : IDalViewCheckM, IDalViewCheckSh
        {
            private readonly short[][] _fetches;
            /// <summary>
            /// Public so the test can read and reset it between the two syncs.
            /// </summary>
            public int Fetches;
            public ChequeViews(params short[][] fetches) => _fetches = fetches;

            public List<short> GetPartitions(short DepId, long hashId, CancellationToken cancellationToken)
            {
                // A sync that goes on past ten fetches does not end by itself.
                if (++Fetches > 10)
                    throw new OperationCanceledException();
                // Fetch 1 takes list 0, fetch 2 takes list 1, and every later fetch repeats the
                // last list, so partition 2 never goes away.
                return _fetches[Math.Min(Fetches, _fetches.Length) - 1].ToList();
            }

            /// <summary>
            /// Every partition is empty, so the sync only walks partitions and sends no rows.
            /// </summary>
            List<WebViewCheckM> IDalViewCheckM.GetAll(short DepId, long HashId, short Partition, CancellationToken cancellationToken) => new List<WebViewCheckM>();
            List<WebViewCheckSh> IDalViewCheckSh.GetAll(short DepId, long HashId, short Partition, CancellationToken cancellationToken) => new List<WebViewCheckSh>();
            /// <summary>
            /// Members the sync is not expected to call throw, so any call to one shows up as a
            /// failure.
            /// </summary>
            Task<List<SaveResponse>> IDalViewCheckM.SaveAsync(short DepId, List<WebViewCheckM> lst, ENSource Source, CancellationToken token) => throw new NotSupportedException();
            Task<IEnumerable<WebViewCheckM>> IDalViewCheckM.GetAllAsync(short DepId, CancellationToken cancellationToken) => throw new NotSupportedException();
            Task<List<WebViewCheckM>> IDalViewCheckM.GetAllAsync(short DepId, long HashId, short Partition, CancellationToken cancellationToken) => throw new NotSupportedException();
            IEnumerable<WebViewCheckM> IDalViewCheckM.GetAll(short DepId, CancellationToken cancellationToken) => throw new NotSupportedException();
            Task<List<SaveResponse>> IDalViewCheckSh.SaveAsync(short DepId, List<WebViewCheckSh> lst, ENSource Source, CancellationToken token) => throw new NotSupportedException();
            Task<List<WebViewCheckSh>> IDalViewCheckSh.GetAllAsync(short DepId, CancellationToken cancellationToken) => throw new NotSupportedException();
            Task<List<WebViewCheckSh>> IDalViewCheckSh.GetAllAsync(short DepId, long HashId, short Partition, CancellationToken cancellationToken) => throw new NotSupportedException();
            List<WebViewCheckSh> IDalViewCheckSh.GetAll(short DepId, CancellationToken cancellationToken) => throw new NotSupportedException();
            public Task<List<short>> GetPartitionsAsync(short DepId, long hashId, CancellationToken cancellationToken) => throw new NotSupportedException();
        }
    }
}
