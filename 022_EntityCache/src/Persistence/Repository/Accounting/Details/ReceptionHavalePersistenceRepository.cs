/*
 * Stores and reads transfer receipt rows (ReceptionHavale) in a SQLite table, converting each row
 * to and from its ReceptionHavaleBusiness object. One nested mapper handles both directions and is
 * exposed through the overriding MapFromDatabase and MapToDatabase properties until Dispose clears
 * it. Two overloads report whether a tracking number is already used by another row, and one of
 * them can be limited to a bank account. Failures in lookups and mapping are logged through
 * WebErrorLog and come back as false or a partly filled object instead of an exception.
 */
using EntityCache.Business;
using EntityCache.Core.Repository.Accounting.Details;
using EntityCache.Entities.Details;
using PacketParser.Mapping;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;
using EntityCache.Core;

namespace EntityCache.Persistence.Repository.Accounting.Details
{
    /// <summary>
    /// Repository for ReceptionHavale rows whose business-side type is ReceptionHavaleBusiness; on
    /// top of the base repository members it adds the duplicate tracking-number checks of
    /// IReceptionHavaleRepository.
    /// </summary>
    internal class ReceptionHavalePersistenceRepository : PersistenceMasterRepository<
        ReceptionHavaleBusiness,
        ReceptionHavale>, IReceptionHavaleRepository
    {


        /// <summary>
        /// A single instance serves both mapping directions; Dispose sets it to null, after which
        /// both mapping properties return null.
        /// </summary>
        private mapper Mapper { set; get; } = new mapper();

        /// <summary>
        /// Only forwards the connection and context to the base repository; the mapper is already
        /// created by its initializer.
        /// </summary>
        public ReceptionHavalePersistenceRepository(
            SQLiteAsyncConnection asyncConnection,
            PacketParser.Entities.WebContextHolder context)
            : base(asyncConnection, context)
        {

        }

        /// <summary>
        /// Refuses to run once disposed, then answers inside a monitor scope. A thread abort is
        /// rethrown rather than turned into a false result, while any other exception is logged and
        /// reported as no repeat.
        /// </summary>
        public async Task<bool> IsPeygiriNumberTekrariAsync(
            string number,
            Guid guid,
            string tranName)
        {

            if (IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }


            // The using declaration keeps the monitor open until the method returns, so it covers
            // the awaited count as well.
            using var monitor = new JaegerMonitor(
                nameof(IsPeygiriNumberTekrariAsync),
                "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Persistence\\Repository\\Accounting\\Details\\ReceptionHavalePersistenceRepository.cs",
                60_000);

            try
            {
                // A null or empty number returns false before any query runs, whatever guid is
                // passed.
                if (string.IsNullOrEmpty(number))
                {
                    return false;
                }

                // Only a count above zero counts as a repeat, so the caller gets a yes/no answer.
                // The match is exact on Number, excluding the record with the given guid, so a
                // record's own stored Number does not report as a repeat; tranName does not narrow it.
                return await AsyncConnection
                     .Table<ReceptionHavale>()
                     .Where(x => x.Number == number && x.Guid != guid)
                     .CountAsync() > 0;


            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception exx)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exx);
                return false;
            }
        }

        /// <summary>
        /// Whether another transfer (not the row with this guid) of the same bank account
        /// (TafsilGuid; an empty bankGuid means any bank) already carries this tracking number.
        /// An empty number is never a repeat; a failure is logged and reported as no repeat.
        /// </summary>
        public async Task<bool> IsPeygiriNumberTekrariAsync(string number, Guid guid, Guid bankGuid, CancellationToken token, string tranName = "")
        {
            if (string.IsNullOrEmpty(number))
            {
                return false;
            }
            try
            {
                var query = AsyncConnection.Table<ReceptionHavale>().Where(x => x.Number == number && x.Guid != guid);
                // The second Where combines with the first as an AND, so a match needs the same
                // number, a different guid and the same TafsilGuid. Example: a row with Number
                // "55" and TafsilGuid X gives false when bankGuid is Y, and true when bankGuid is
                // X or empty.
                if (bankGuid != Guid.Empty)
                {
                    query = query.Where(x => x.TafsilGuid == bankGuid);
                }
                return await query.CountAsync() > 0;
            }
            catch (Exception exx)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exx);
                return false;
            }
        }

        /// <summary>
        /// Set by Dispose and checked by the first IsPeygiriNumberTekrariAsync overload before it
        /// queries.
        /// </summary>
        public bool IsDisposed
        {
            set; get;
        }


        /// <summary>
        /// Calling it again after the first time does nothing. The flag is set before the mapper is
        /// cleared and the base is disposed, so if base.Dispose throws, the exception is only
        /// logged and the object still counts as disposed.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                IsDisposed = true;

                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Both properties return the same mapper, seen through the interface for the direction
        /// each one needs.
        /// </summary>
        public override IItemAsyncMapper<ReceptionHavale, ReceptionHavaleBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<ReceptionHavaleBusiness, ReceptionHavale> MapToDatabase => Mapper;

        /// <summary>
        /// Implements both mapper interfaces, so each direction has its own MapAsync and
        /// MapListAsync overload, chosen by the source type.
        /// </summary>
        private class mapper : IItemAsyncMapper<ReceptionHavaleBusiness, ReceptionHavale>, IItemAsyncMapper<ReceptionHavale, ReceptionHavaleBusiness>
        {
            public async Task<ReceptionHavale> MapAsync(
                string contextGuid,
                ReceptionHavaleBusiness source,
                ReceptionHavale destination = null,
                string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source yields null even when a destination object was passed in.
                    if (source == null)
                    {
                        return destination = null;
                    }

                    // A destination that was passed in is overwritten field by field, not
                    // replaced.
                    if (destination == null)
                    {
                        destination = new ReceptionHavale();
                    }


                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Date = source.Date;
                    destination.MasterGuid = source.MasterGuid;
                    destination.Description = source.Description;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.Number = source.Number;
                    destination.Price = source.Price;
                    // The business object's HavaleType is stored in the row's Type column.
                    destination.Type = source.HavaleType;
                    destination.TerminalId = source.TerminalId;
                    destination.PAN = source.PAN;
                    destination.STAN = source.STAN;
                    destination.RRN = source.RRN;
                    destination.MerchantId = source.MerchantId;
                    destination.MessageId = source.MessageId;
                    destination.DateTasviye = source.DateTasviye;
                    destination.Qt = source.Qt;
                    destination.DecimalGuid = source.DecimalGuid;



                }
                catch (Exception exx)
                {
                    // After a logged failure the destination is still returned, carrying whatever
                    // fields were copied before the exception.
                    WebErrorLog.ErrorLogInstance.StartLog(exx);
                }
                return destination;
            }

            public async Task<ReceptionHavaleBusiness> MapAsync(
                string contextGuid,
                ReceptionHavale source,
                ReceptionHavaleBusiness destination = null,
                string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        return destination = null;
                    }

                    if (destination == null)
                    {
                        // The business constructor takes contextGuid, and the next line sets
                        // ContextGuid again so that a destination passed in by the caller also
                        // gets the current context.
                        destination = new ReceptionHavaleBusiness(contextGuid);
                    }

                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Date = source.Date;
                    destination.MasterGuid = source.MasterGuid;
                    destination.Description = source.Description;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.Number = source.Number;
                    destination.Price = source.Price;
                    // The row's Type column goes back into HavaleType, which mirrors the mapping
                    // in the other direction.
                    destination.HavaleType = source.Type;
                    destination.TerminalId = source.TerminalId;
                    destination.PAN = source.PAN;
                    destination.STAN = source.STAN;
                    destination.RRN = source.RRN;
                    destination.MerchantId = source.MerchantId;
                    destination.MessageId = source.MessageId;
                    destination.DateTasviye = source.DateTasviye;
                    destination.Qt = source.Qt;
                    destination.DecimalGuid = source.DecimalGuid;
                }
                catch (Exception exx)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(exx);
                }
                return destination;

            }

            public Task<List<ReceptionHavale>> MapListAsync(string contextGuid, IEnumerable<ReceptionHavaleBusiness> source, List<ReceptionHavale> destination = null, string tranName = "", CancellationToken token = default)
            {
                // Hands list mapping to MapperUtilities, passing this mapper as the item mapper
                // together with the destination list and tranName.
                return MapperUtilities.MapListAsync(
                    source,
                    contextGuid,
                    this,
                    destination,
                    tranName,
                    20);

            }

            public Task<List<ReceptionHavaleBusiness>> MapListAsync(string contextGuid, IEnumerable<ReceptionHavale> source, List<ReceptionHavaleBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                // Same delegation for the opposite direction, from stored rows to business
                // objects.
                return MapperUtilities.MapListAsync(
                    source,
                    contextGuid,
                    this,
                    destination,
                    tranName,
                    20);
            }
        }
    }



}
