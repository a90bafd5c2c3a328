/*
 * Loads calling-line records from a SQLite table and converts between the stored row type and the
 * business object through one private mapper that serves both directions. A lookup finds a row
 * either by the computer name, device number and line number together or by the number alone,
 * takes the first match and maps it into a business object stamped with the repository's context
 * guid. Any exception in a lookup is logged and becomes a null result, so a failure looks the same
 * to callers as a missing row. Dispose marks the repository disposed, drops the mapper and then
 * runs the base dispose.
 */
using System.Threading;
using EntityCache.Core.Repository.Accounting.Crm;
using EntityCache.Business.Crm;
using EntityCache.Entities.Crm;
using PacketParser.Entities;
using PacketParser.Mapping;
using SQLite;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository.Crm
{
    internal class CallingLinePersistenceRepository : PersistenceRepository<CallingLineBusiness, CallingLine>, ICallingLineRepository
    {
        /// <summary>
        /// One instance implements both mapping interfaces, so MapFromDatabase and MapToDatabase
        /// hand out the same object; Dispose sets it to null, after which both properties return
        /// null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public CallingLinePersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
        }
        /// <summary>
        /// Both flags are true for this row type, in line with the Status and Modified fields that
        /// the mapper copies in each direction.
        /// </summary>
        public override bool HasStatus { get { return true; } }
        public override bool HasModified { get { return true; } }
        /// <summary>
        /// All three fields must match; if several rows match, FirstOrDefaultAsync yields whichever
        /// row the query returns first.
        /// </summary>
        public async Task<CallingLineBusiness> GetAsync(string ComputerName,Int16 DeviceNumber,Int16 LineNumber,string tranName)
        {
            try
            {
                if (IsDisposed)
                {
                    // The exception is thrown inside the try, so the catch below logs it and the
                    // caller receives null rather than an exception.
                    throw new ObjectDisposedException(this.GetType().Name);
                }

                var entity = await AsyncConnection
                .Table<CallingLine>()
                .FirstOrDefaultAsync(q => q.ComputerName == ComputerName && q.DeviceNumber == DeviceNumber && q.LineNumber == LineNumber);
                if(entity != null)
                {
                    // Passing a null destination makes the mapper build a fresh business object
                    // through FactoryAsync with this repository's context guid.
                    return await MapFromDatabase.MapAsync(ContextGuid, entity, null, "");
                }

                return null;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
            
        }
        public async Task<CallingLineBusiness> GetAsync(string number, string tranName)
        {
            try
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(this.GetType().Name);
                }
                // Matches on the number alone; if several rows share a number, only the first
                // returned row is mapped.
                var entity = await AsyncConnection
                .Table<CallingLine>()
                .FirstOrDefaultAsync(q => q.Number == number);
                if (entity != null)
                {
                    return await MapFromDatabase.MapAsync(ContextGuid, entity, null, "");
                }

                return null;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
            
        }
        public bool IsDisposed { get; private set; }
        public override void Dispose()
        {
            try
            {
                // A repeated call returns here, so the mapper is cleared and base.Dispose runs
                // only once.
                if (IsDisposed) return;
                // Free managed resources
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        public override IItemAsyncMapper<CallingLine, CallingLineBusiness> MapFromDatabase
        {
            get
            {
                return Mapper;
            }
        }
        public override IItemAsyncMapper<CallingLineBusiness, CallingLine> MapToDatabase
        {
            get
            {
                return Mapper;
            }
        }

        /// <summary>
        /// Copies the same nine fields in both directions, and the row-to-business direction also
        /// sets ContextGuid.
        /// </summary>
        private class mapper : IItemAsyncMapper<CallingLineBusiness, CallingLine>, IItemAsyncMapper<CallingLine, CallingLineBusiness>
        {
            public async Task<CallingLine> MapAsync(string contextGuid, CallingLineBusiness source, CallingLine destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    //Check if source is null.  exits if null
                    if (source == null)
                    {
                        // A null source gives a null result even when the caller supplied a
                        // destination.
                        destination = null;
                        return destination;
                    }
                    if (destination == null)
                    {
                        // When the caller passes an existing row, it is filled in place instead of
                        // being replaced.
                        destination = new CallingLine();
                    }
                    destination.Guid = source.Guid;
                    destination.ComputerName = source.ComputerName;
                    destination.DeviceNumber = source.DeviceNumber;
                    destination.LineNumber = source.LineNumber;
                    destination.Number = source.Number;
                    destination.IsCo = source.IsCo;
                    destination.CashierGuid = source.CashierGuid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                // If a copy step throws, the error is logged and the partly filled destination is
                // still returned.
                return destination;
            }
            public async Task<CallingLineBusiness> MapAsync(string contextGuid, CallingLine source, CallingLineBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    //Check if source is null.  exits if null
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    if (destination == null)
                    {
                        destination = await CallingLineBusiness.FactoryAsync(contextGuid);
                    }
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.ComputerName = source.ComputerName;
                    destination.DeviceNumber = source.DeviceNumber;
                    destination.LineNumber = source.LineNumber;
                    destination.Number = source.Number;
                    destination.IsCo = source.IsCo;
                    destination.CashierGuid = source.CashierGuid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;

                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return destination;
            }

            public Task<List<CallingLine>> MapListAsync(string contextGuid, IEnumerable<CallingLineBusiness> source, List<CallingLine> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                // Each list mapping hands the work to MapperUtilities and passes this mapper as
                // the per-item converter for the matching direction.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<CallingLineBusiness>> MapListAsync(string contextGuid, IEnumerable<CallingLine> source, List<CallingLineBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<CallingLineBusiness> GetAsync(string number, CancellationToken token, string tranName = null) => GetAsync(number, tranName);
        public Task<CallingLineBusiness> GetAsync(string ComputerName, Int16 DeviceNumber, Int16 LineNumber, CancellationToken token, string tranName) => GetAsync(ComputerName, DeviceNumber, LineNumber, tranName);

    }
}
