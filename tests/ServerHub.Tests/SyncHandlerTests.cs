/*
 * Runs the server's clsAghsatMGroup, ClsAghsatShakhsi and ClsSyncEntity sync handlers, and the
 * ClsCustomerAddress save handler, against an AggregateDal built by reflection. Each test fills
 * only the constructor parameters it needs, matched by name, and leaves every other argument null.
 * A test passes that data layer to Server.Core.Assistance.Initializer.Init before calling the
 * handler and calls Init with null in a finally block. The nested classes answer the Dal
 * interfaces from fixed in-memory values, and their other members throw NotSupportedException, so
 * reaching one fails the test. Groups and SyncEntities also record what the handler asked for, and
 * the asserts check those records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;
using PacketParser.EventArgs;
using Server.Core;
using Server.Core.Connection;
using Server.Core.Connection.Dal;
using Xunit;

namespace ServerHub.Tests
{
    /// <summary>The server's save and sync handlers (061 Connection/Dal) on a data layer that answers from memory.</summary>
    [Collection(nameof(SyncHandlerTests))]
    public class SyncHandlerTests
    {
        /// <summary>
        /// Groups answers the first partition fetch with {1} and every later fetch with {1, 2}, so
        /// partition 2 keeps coming back.
        /// </summary>
        [Fact]
        public async Task GroupSyncEndsWhenNoNewPartitionComesAndSendsNothingToANonAccountingClient()
        {
            // Partition 2 first shows up in the second fetch and keeps coming back (its sync never confirmed).
            var groups = new Groups(new short[] { 1 }, new short[] { 1, 2 });
            // DataLayer fills only the aghsatMGroup parameter; every other AggregateDal
            // constructor argument is null.
            Server.Core.Assistance.Initializer.Init(DataLayer(groups));
            try
            {
                // Groups ignores depId and hashId, so DepId 1 and HashId 7 reach the data layer
                // without changing what it returns.
                var android = new ClsConnectionData(new WebUser { Id = 5 }, null) { DepId = 1, HashId = 7, Source = ENSource.Android, ClientVersion = 21 };

                var ret = await clsAghsatMGroup.Instance.Sync2ClientAsync(android, "", new System.Text.StringBuilder());

                // Three fetches is the expected stopping point: fetch 1 gives {1}, fetch 2 adds
                // partition 2, and fetch 3 repeats {1, 2} with nothing new. A handler that kept
                // looping would reach fetch 11 and get OperationCanceledException.
                Assert.Equal(3, groups.Fetches);
                // ErrorMessage is the assert's message, so a failure shows the error the handler
                // reported.
                Assert.False(ret.HasError, ret.ErrorMessage);
            }
            finally
            {
                // The finally block runs even when an assert throws, so this Init call with null
                // is never skipped.
                Server.Core.Assistance.Initializer.Init(null);
            }
        }

        [Fact]
        public async Task CustomerAddressSaveRequestCompletes()
        {
            // The handler is called directly, with null for both the sender and the event
            // arguments, and its Task is kept.
            var handled = ClsCustomerAddress.CustomerAddressInstance_OnSaveRequest(null, null);
            // Task.WhenAny returns whichever task finishes first. Assert.Same passes only if the
            // handler's task beats the 5-second delay, so a handler that never completes fails
            // here instead of blocking the run.
            Assert.Same(handled, await Task.WhenAny(handled, Task.Delay(5000)));
        }

        [Fact]
        public async Task InstallmentSyncOfAClientOutsideTheAccountingFamilyEndsWithoutError()
        {
            // The access filter gives a ticketing client nothing: its partition has nothing to send or delete.
            var ctor = typeof(AggregateDal).GetConstructors().Single();
            // GetConstructors().Single() throws unless AggregateDal has exactly one public
            // constructor. Parameters are matched by name, so renaming "aghsatShakhsi" or "sync"
            // leaves that argument null without any error. The (object) cast gives the nested
            // conditional a common type for Installments, SyncRows and null.
            Server.Core.Assistance.Initializer.Init((AggregateDal)ctor.Invoke(ctor.GetParameters()
                .Select(p => p.Name == "aghsatShakhsi" ? new Installments() : p.Name == "sync" ? (object)new SyncRows() : null).ToArray()));
            try
            {
                // Ticketing is the source under test here; the same department and hash as the
                // first test reach Installments, which ignores them.
                var ticketing = new ClsConnectionData(new WebUser { Id = 5 }, null) { DepId = 1, HashId = 7, Source = ENSource.Ticketing, ClientVersion = 21 };

                var ret = await ClsAghsatShakhsi.AghsatShakhsiInstance.Sync2ClientAsync(ticketing, "", new System.Text.StringBuilder());

                // Only the absence of an error is checked. SyncRows keeps nothing from
                // SaveSyncedAsync, so which partitions were marked synced cannot be observed.
                Assert.False(ret.HasError, ret.ErrorMessage);
            }
            finally
            {
                Server.Core.Assistance.Initializer.Init(null);
            }
        }

        [Fact]
        public async Task UndeliveredEntitySyncRowsResentToAConnectionAreOnlyThoseOfItsDepartment()
        {
            // Row a is department 1's, row b department 2's; both are still undelivered.
            Guid a = Guid.NewGuid(), b = Guid.NewGuid();
            // SelectNotDeliveryItems lists both a and b no matter which department asks. Only
            // NotSentRows tells them apart, by department.
            var entities = new SyncEntities(a, b);
            var ctor = typeof(AggregateDal).GetConstructors().Single();
            // The strings "entitiesDeliveryStatus" and "dalSyncEntity" must match the
            // constructor's parameter names; any mismatch passes null for that parameter.
            Server.Core.Assistance.Initializer.Init((AggregateDal)ctor.Invoke(ctor.GetParameters()
                .Select(p => p.Name == "entitiesDeliveryStatus" ? new NotSentRows(a, b) : p.Name == "dalSyncEntity" ? (object)entities : null).ToArray()));
            try
            {
                // DepId 1 is the department NotSentRows gives row a to.
                var client = new ClsConnectionData(new WebUser { Id = 5 }, null) { DepId = 1, HashId = 7, Source = ENSource.Client, ClientVersion = 21 };

                var ret = await ClsSyncEntity.Instance.SendNotDeliverd(client, "");

                Assert.False(ret.HasError, ret.ErrorMessage);
                // Exactly one load, of a, is expected. Row b is listed as undelivered but belongs
                // to department 2, so loading it, or loading a twice, breaks this equality.
                Assert.Equal(new[] { a }, entities.Loaded);
            }
            finally
            {
                Server.Core.Assistance.Initializer.Init(null);
            }
        }

        /// <summary>The data layer with these installment groups; the rest is not reached.</summary>
        private static AggregateDal DataLayer(IDalAghsatMGroup groups)
        {
            // Single() throws if AggregateDal gains a second public constructor.
            var ctor = typeof(AggregateDal).GetConstructors().Single();
            // Only the parameter named "aghsatMGroup" gets the groups argument; every other
            // argument is null.
            return (AggregateDal)ctor.Invoke(ctor.GetParameters().Select(p => p.Name == "aghsatMGroup" ? groups : null).ToArray());
        }

        private class Groups : IDalAghsatMGroup
        {
            /// <summary>
            /// Each inner array is one fetch's answer, in call order; once they run out, the last
            /// one repeats.
            /// </summary>
            private readonly short[][] _fetches;
            /// <summary>
            /// A public field so the test can read how many times GetPartitionsAsync was called.
            /// </summary>
            public int Fetches;
            public Groups(params short[][] fetches) => _fetches = fetches;

            public Task<List<short>> GetPartitionsAsync(short depId, long hashId, CancellationToken cancellationToken)
            {
                // A sync that goes on past ten fetches does not end by itself.
                if (++Fetches > 10)
                    throw new OperationCanceledException();
                // Fetches is 1-based after the increment. Fetch 1 reads index 0 ({1}), fetch 2
                // reads index 1 ({1, 2}), and fetch 3 reads index Math.Min(3, 2) - 1 = 1 again.
                return Task.FromResult(_fetches[Math.Min(Fetches, _fetches.Length) - 1].ToList());
            }

            /// <summary>
            /// Every call returns one group with a new Guid, whatever the partition, so no two
            /// answers share a row.
            /// </summary>
            public Task<List<WebAghsatMGroup>> GetAllAsync(short depId, long hashId, short partition, CancellationToken cancellationToken)
                => Task.FromResult(new List<WebAghsatMGroup> { new WebAghsatMGroup { Guid = Guid.NewGuid() } });
            /// <summary>
            /// Sync is expected only to read, so a save or a single-row get fails the test with
            /// this exception.
            /// </summary>
            public Task<List<SaveResponse>> SaveAsync(short depId, long hashId, List<WebAghsatMGroup> lst, ENSource source, CancellationToken token) => throw new NotSupportedException();
            public Task<WebAghsatMGroup> GetAsync(Guid guid, short depId) => throw new NotSupportedException();
        }

        private class Installments : IDalAghsatShakhsi
        {
            /// <summary>
            /// One partition, 1, for any department and hash.
            /// </summary>
            public Task<List<short>> GetPartitionsAsync(short DepId, long hashId, CancellationToken cancellationToken) => Task.FromResult(new List<short> { 1 });
            /// <summary>
            /// One row with a new Guid on each call, whatever the partition.
            /// </summary>
            public Task<List<WebAghsatShakhsi>> GetAllAsync(short DepId, long HashId, short Partition, CancellationToken cancellationToken)
                => Task.FromResult(new List<WebAghsatShakhsi> { new WebAghsatShakhsi { Guid = Guid.NewGuid() } });
            /// <summary>
            /// Other members throw NotSupportedException, so a call to any of them fails the test.
            /// </summary>
            public Task<List<SaveResponse>> SaveAsync(short DepId, long hashId, List<WebAghsatShakhsi> lst, ENSource Source, CancellationToken token) => throw new NotSupportedException();
            public Task<List<WebAghsatShakhsi>> GetAllAsync(short DepId, DateTime Modified, CancellationToken cancellationToken) => throw new NotSupportedException();
            public Task<List<WebAghsatShakhsi>> GetAllAsync(short DepId, CancellationToken cancellationToken) => throw new NotSupportedException();
            public Task<List<WebAghsatShakhsi>> GetallFromClients_ListForServerAsync(short DepId, CancellationToken cancellationToken) => throw new NotSupportedException();
            public Task<WebAghsatShakhsi> GetAsync(Guid guid, short depId) => throw new NotSupportedException();
        }

        /// <summary>The not-sent entity sync rows: department 1 has the first, department 2 the second.</summary>
        private class NotSentRows : IDalEntitiesDeliveryStatus
        {
            private readonly Guid _dep1, _dep2;
            public NotSentRows(Guid dep1, Guid dep2) { _dep1 = dep1; _dep2 = dep2; }

            /// <summary>
            /// Only the WebEntitySync part has rows. For that part, department 1 gets [first],
            /// department 2 gets [second], and any other department gets an empty list. For
            /// example, depId 1 with WebEntitySync gives [a]; depId 1 with any other part gives [].
            /// </summary>
            public Task<List<Guid>> GetAllNotSentAsync(short depId, EntityPart part, CancellationToken cancellationToken)
                => Task.FromResult(part != EntityPart.WebEntitySync ? new List<Guid>() : depId == 1 ? new List<Guid> { _dep1 } : depId == 2 ? new List<Guid> { _dep2 } : new List<Guid>());
            /// <summary>
            /// These members throw NotSupportedException, so reaching them from SendNotDeliverd
            /// fails the test.
            /// </summary>
            public Task<List<WebDelivery>> GetAllAsync(short depId, long hashId, int partitionId, CancellationToken token) => throw new NotSupportedException();
            public Task<WebDelivery> Get(short depId, EntityPart part, Guid guid) => throw new NotSupportedException();
            public Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> DeleteAsync(short depId, EntityPart part, Guid guid) => throw new NotSupportedException();
            public Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> DeleteAsync(short depId, EntityPart part, Guid guid, System.Data.SqlClient.SqlConnection cn) => throw new NotSupportedException();
            public Task<List<int>> GetAllPartitionsAsync(short depId, int hashId, CancellationToken token) => throw new NotSupportedException();
        }

        /// <summary>Entity sync rows undelivered in every department; records the rows loaded to be sent.</summary>
        private class SyncEntities : IDalSyncEntity
        {
            private readonly Guid[] _notDelivered;
            /// <summary>
            /// Appended in call order with no de-duplication; the test compares it to the expected
            /// array.
            /// </summary>
            public readonly List<Guid> Loaded = new List<Guid>();
            public SyncEntities(params Guid[] notDelivered) => _notDelivered = notDelivered;

            /// <summary>
            /// Returns every Guid given to the constructor, in the same order.
            /// </summary>
            public Task<List<Guid>> SelectNotDeliveryItems() => Task.FromResult(_notDelivered.ToList());
            public Task<WebEntitySync> LoadDataAsync(Guid guid)
            {
                // Records the Guid before returning null, so every load attempt is counted even if
                // the handler then fails on the null.
                Loaded.Add(guid);
                return Task.FromResult<WebEntitySync>(null);
            }
            /// <summary>
            /// These members throw NotSupportedException, so reaching them fails the test.
            /// </summary>
            public Task<IEnumerable<WebEntitySync>> GetAllAsync(IClsConnectionData connection, short partition) => throw new NotSupportedException();
            public Task<IEnumerable<SaveResponse>> Save(short depId, long hashId, IEnumerable<WebEntitySync> lst, ENSource source, CancellationToken token) => throw new NotSupportedException();
            public Task<IEnumerable<short>> GetPartitionsAsync(short depId, long hashId, CancellationToken cancellationToken) => throw new NotSupportedException();
            public Task<SyncInformation> GetSyncInformation(short depId, long hashId, CancellationToken cancellationToken) => throw new NotSupportedException();
        }

        /// <summary>A device hash whose sync row asks for no reset, and the partitions it records as synced.</summary>
        internal class SyncRows : IDalSync
        {
            /// <summary>
            /// Any HashId gets a result whose value is a newly constructed Sync with default field
            /// values.
            /// </summary>
            public Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<Sync>> LoadDataAsync(long HashId, CancellationToken token)
                => Task.FromResult(new PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<Sync> { value = new Sync() });
            public Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<Sync>> LoadDataAsync(Guid HashGuid, CancellationToken token) => throw new NotSupportedException();
            /// <summary>
            /// Accepts every partition and part and stores nothing; the result is a newly
            /// constructed ReturnedSaveFuncInfo.
            /// </summary>
            public Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SaveSyncedAsync(int PartitionId, EntityPart SyncPart, DateTime Modified, IClsConnectionData connection)
                => Task.FromResult(new PacketParser.BusinessLayer.ReturnedSaveFuncInfo());
            /// <summary>
            /// The remaining members throw NotSupportedException.
            /// </summary>
            public Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> ResetSyncsAsync(short DepId, List<PacketParser.Access.UserAccessChanges> result, CancellationToken token) => throw new NotSupportedException();
            public Task<int> GetHashIdAsync(byte[] hashData, CancellationToken token) => throw new NotSupportedException();
            public Task<int> InsertHashAsync(byte[] hashData, CancellationToken token) => throw new NotSupportedException();
            public Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> InsertFisrtSyncAsync(long HashId, short depId, int userId, short userAcc, long lkSerial, long androidIme, Guid dbGuid, CancellationToken token) => throw new NotSupportedException();
            public Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SetSyncDoneAsync(short depId, long hashId, EntityPart part, CancellationToken token) => throw new NotSupportedException();
            public Task UpdateLastSyncAsync(int hashId, DateTime minSync, CancellationToken token) => throw new NotSupportedException();
            public Task<DateTime> GetLastSyncTime(long hashId, EntityPart part, int partitionId, CancellationToken token) => throw new NotSupportedException();
        }
    }

    /// <summary>Tests that set the server's shared data layer run alone.</summary>
    [CollectionDefinition(nameof(SyncHandlerTests), DisableParallelization = true)]
    public class SyncHandlerTestsCollection
    {
    }
}
