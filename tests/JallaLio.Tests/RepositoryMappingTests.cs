/*
 * Tests that the accounting aggregator's repository mappers carry fields between business objects
 * and database rows, in both directions. Aggregator builds the aggregator that every test here and
 * in RepositoryMendsTests uses. Mapper then reads a repository's MapToDatabase or MapFromDatabase
 * property by reflection, typed as the item mapper for that entity pair. Each test maps a
 * hand-built object one way, or one way and back, and checks the fields that must survive. The
 * tests call only the mappers, never a repository's SaveAsync or load methods.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Crm;
using EntityCache.Core;
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Accounting.Crm;
using JallaLio.Persistence.Aggregator;
using PacketParser.Entities;
using PacketParser.Mapping;
using Xunit;

namespace JallaLio.Tests
{
    /// <summary>
    /// The mappers the accounting program's repositories save and load through (SaveAsync hands
    /// the business object to MapToDatabase before the row reaches SQL Server).
    /// </summary>
    public class RepositoryMappingTests
    {
        internal static PersistenceAggregatorAccountingVersion6 Aggregator()
        {
            // One WebContextHolder is shared by the two context holders and the aggregator, so all
            // of them see the same web context.
            var web = new WebContextHolder();
            var holders = new List<IDatabaseManager>();
            foreach (var config in new[] { EnCacheConfig.Accounting, EnCacheConfig.Global })
                holders.Add(new ContextHolder(config, ModelTests.ConnectionString, web));
            // The aggregator gets the same connection string as its holders, and SetAggregator
            // must be called with them before any repository property is read.
            var aggregator = new PersistenceAggregatorAccountingVersion6(ModelTests.ConnectionString, web);
            aggregator.SetAggregator(holders);
            return aggregator;
        }

        /// <summary>
        /// GetProperty looks the name up on the repository's runtime type, so a wrong name makes
        /// GetValue throw a NullReferenceException, and a wrong T fails the cast with an
        /// InvalidCastException.
        /// </summary>
        internal static T Mapper<T>(object repository, string name) =>
            (T)repository.GetType().GetProperty(name).GetValue(repository);

        [Fact]
        public async Task Saved_rows_keep_the_ring_count_and_the_status()
        {
            var aggregator = Aggregator();
            const string context = "test";

            // Rings = 4 must come through as row.Rings == 4.
            var call = new CallingLogBusiness(context) { Uuid = "1", Rings = 4, DialedNumber = "912", DateM = DateTime.Now };
            var row = await Mapper<IItemAsyncMapper<CallingLogBusiness, CallingLog>>(aggregator.ICallingLog, "MapToDatabase")
                .MapAsync(context, call);
            Assert.Equal(4, row.Rings);

            var update = new DecimalUpdatesBusiness(context) { Guid = Guid.NewGuid(), Status = false, Price = 5 };
            var updateRow = await Mapper<IItemAsyncMapper<DecimalUpdatesBusiness, DecimalUpdates>>(aggregator.DecimalUpdatesRepository, "MapToDatabase")
                .MapAsync(context, update);
            Assert.False(updateRow.Status);
            // The row mapped above is fed back through MapFromDatabase, so Status = false must
            // survive the full round trip.
            var read = await Mapper<IItemAsyncMapper<DecimalUpdates, DecimalUpdatesBusiness>>(aggregator.DecimalUpdatesRepository, "MapFromDatabase")
                .MapAsync(context, updateRow);
            Assert.False(read.Status);
        }

        [Fact]
        public async Task Saving_a_stored_user_keeps_its_password_and_writes_its_data()
        {
            var user = new UserInformationBusiness("test") { UserName = "u" };
            var stored = new UserInformation { Username = "u", Password = "p", UserData = "" };

            // This overload also takes the stored row: the business object sets no password, so
            // the stored "p" must be kept while UserData is rewritten from user.ToString(false).
            var row = await Mapper<IItemAsyncMapper<UserInformationBusiness, UserInformation>>(Aggregator().IUserInformation, "MapToDatabase")
                .MapAsync("test", user, stored);

            Assert.Equal("p", row.Password);
            Assert.Equal(user.ToString(false), row.UserData);
        }

        [Fact]
        public async Task A_loaded_visit_keeps_its_tickets()
        {
            var repository = Aggregator().IVisit;
            var ticket = Guid.NewGuid();
            // A visit with one ticket Guid is mapped to a row and back, and must come back with
            // exactly that one Guid.
            var row = await Mapper<IItemAsyncMapper<VisitBusiness, Visit>>(repository, "MapToDatabase")
                .MapAsync("test", new VisitBusiness("test") { TicketGuids = new List<Guid> { ticket } });

            var visit = await Mapper<IItemAsyncMapper<Visit, VisitBusiness>>(repository, "MapFromDatabase")
                .MapAsync("test", row);

            Assert.Equal(new[] { ticket }, visit.TicketGuids);
        }
    }
}
