/*
 * Stores and reads cheque book leaves, one ChequeBook row per serial number of a bank, in a SQLite
 * table and returns them as ChequeBookBusiness objects. Reads run a SQLite query and pass the rows
 * through the nested mapper, which the class exposes in both directions as MapFromDatabase and
 * MapToDatabase. A numeric range is saved by first reading the serials the bank already has,
 * building business objects for the missing numbers only, and passing them to the base class
 * SaveRangeAsync. Bulk deletes hold the shared Locks.DbSemaphore while they run and retry on
 * failure. Dispose clears the mapper, so both mapping properties return null afterwards.
 */
using System.Threading;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Core.Repository.Accounting.Cheque;
using EntityCache.Entities.Accounting.Cheque;
using PacketParser;
using PacketParser.Mapping;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository.Accounting.Cheque
{
    public class ChequeBookPersistanceRepository: PersistenceRepository<ChequeBookBusiness,ChequeBook>,  IChequeBookRepository
    {
        #region Private Properties
        
        /// <summary>
        /// The same connection the constructor passes to the base class; NextSerialAsync queries
        /// through this field, while the other methods use the inherited AsyncConnection.
        /// </summary>
        SQLiteAsyncConnection connectionAync;
        #endregion

        #region Ctors
        /// <summary>
        /// Initializes a new instance of the <see cref="ChequeBookPersistanceRepository" /> class.
        /// </summary>
        /// <param name="asyncConnection">The connection.</param>
        /// <param name="context">The context.</param>
        public ChequeBookPersistanceRepository( SQLiteAsyncConnection asyncConnection, WebContextHolder context)
            : base(asyncConnection, context)
        {

            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            
            this.connectionAync = asyncConnection;
        }
        #endregion


        #region Functions Own
        public async Task<List<ChequeBookBusiness>> GetAllAsync(Guid? bankGuid, string tranName)
        {
            // The monitor is created before the try so that the finally block disposes it on every
            // path, including the error path that returns null.
            JaegerMonitor jaegerMonitoring = new JaegerMonitor(nameof(GetAllAsync));
            try
            {

                // A null or empty bankGuid makes the filter true for every row, so all leaves of
                // all banks are returned; otherwise only rows whose BankGuid equals it are
                // returned.
                var tmp = await AsyncConnection.Table<ChequeBook>().Where(x => bankGuid == null || bankGuid == Guid.Empty || x.BankGuid == bankGuid).ToListAsync();
                // Rows are mapped with the current ContextGuid. Any exception in the query or the
                // mapping is logged, and the caller gets null rather than an empty list, so
                // callers must check for null.
                return await MapFromDatabase.MapListAsync(ContextGuid, tmp);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
            finally
            {
                if (jaegerMonitoring != null)
                    jaegerMonitoring.Dispose();
            }
        }

        public async Task<ChequeBookBusiness> GetAsync(string serialNumber, Guid bankGuid, string tranName)
        {
            JaegerMonitor jaegerMonitoring = new JaegerMonitor(nameof(GetAsync));
            try
            {

                // Both the serial and the bank must match exactly. When no row does, find is null
                // and the mapper turns it into a null result.
                var find = await AsyncConnection.Table<ChequeBook>().FirstOrDefaultAsync(p => p.SerialNumber == serialNumber && p.BankGuid == bankGuid);
                return await MapFromDatabase.MapAsync(ContextGuid, find);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
            finally
            {
                if (jaegerMonitoring != null)
                    jaegerMonitoring.Dispose();
            }
        }

        public async Task<string> NextSerialAsync(Guid BankGuid, string tranName)
        {
            JaegerMonitor jaegerMonitoring = new JaegerMonitor(nameof(NextSerialAsync));
            try
            {

                // Takes the single row with the largest SerialNumber for the bank, in the order
                // SQLite sorts that column.
                var find = await connectionAync.Table<ChequeBook>().Where(p => p.BankGuid == BankGuid).OrderByDescending(p => p.SerialNumber).FirstOrDefaultAsync();
                // That serial is parsed to a long and one is added, so a highest serial of "150"
                // yields "151". For a bank with no leaves, an empty string and 0 are passed to the
                // parser.
                return (PacketParser.Utilities.ParseToLong(find?.SerialNumber ?? "", 0) + 1).ToString();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                // As in the other reads, a failure is logged and null is returned instead of a
                // serial.
                return null;
            }
            finally
            {
                if (jaegerMonitoring != null)
                    jaegerMonitoring.Dispose();
            }
        }
        #endregion

        #region Properties
        public bool IsDisposed { get; private set; }
        #endregion

        #region Methods
        public override void Dispose()
        {
            try
            {
                // A second call returns at once, so base.Dispose runs at most once.
                if (IsDisposed)
                    return;

                IsDisposed = true;
                // After this, MapFromDatabase and MapToDatabase return null, so the instance must
                // not be used for mapping once it is disposed.
                Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                // Failures during disposal are logged and swallowed, never thrown to the caller.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        #endregion


        #region Abstract Members
        /// <summary>
        /// Fixed overrides of the base class: cheque book rows are reported as carrying both a
        /// status and a modified time.
        /// </summary>
        public override bool HasStatus { get { return true; } }

        public override bool HasModified { get { return true; } }

        /// <summary>
        /// Gets the mapper.
        /// </summary>
        /// <value>The mapper.</value>
        private mapper Mapper { get; set; } = new mapper();


        /// <summary>
        /// Gets the map from database.
        /// </summary>
        /// <value>The map from database.</value>
        public override IItemAsyncMapper<ChequeBook, ChequeBookBusiness> MapFromDatabase { get { return Mapper; } }

        /// <summary>
        /// Gets the map to database.
        /// </summary>
        /// <value>The map to database.</value>
        public override IItemAsyncMapper<ChequeBookBusiness, ChequeBook> MapToDatabase { get { return Mapper; } }

       #endregion
        #region helper class

        /// <summary>
        /// One instance with no state maps in both directions between the stored ChequeBook row and
        /// ChequeBookBusiness. Both MapAsync overloads copy the same five fields: Guid, Modified,
        /// SerialNumber, BankGuid and IsSaderShode.
        /// </summary>
        class mapper : IItemAsyncMapper<ChequeBookBusiness, ChequeBook>, IItemAsyncMapper<ChequeBook, ChequeBookBusiness>
        {
            public async Task<ChequeBook> MapAsync(string contextGuid, ChequeBookBusiness source, ChequeBook destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    // A null source gives null even when a destination was supplied, and the
                    // supplied object is left unchanged.
                    if (source == null)
                        return destination = null;

                    // A supplied destination is updated in place and returned, so callers can
                    // refresh an existing row object.
                    if (destination == null)
                        destination = new ChequeBook();

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.SerialNumber = source.SerialNumber;
                    destination.BankGuid = source.BankGuid;
                    destination.IsSaderShode = source.IsSaderShode;
                }
                catch (Exception ex)
                {
                    // If a copy throws, the error is logged and the partly filled destination is
                    // still returned.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                return destination;
            }

            public async Task<ChequeBookBusiness> MapAsync(string contextGuid, ChequeBook source, ChequeBookBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                        return destination = null;

                    if (destination == null)
                        destination = new ChequeBookBusiness(contextGuid);

                   destination.ContextGuid = contextGuid;
                   destination.Guid = source.Guid;
                   destination.Modified = source.Modified;
                   destination.SerialNumber = source.SerialNumber;
                   destination.BankGuid = source.BankGuid;
                   destination.IsSaderShode = source.IsSaderShode;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                return destination;
            }

            public Task<List<ChequeBook>> MapListAsync(string contextGuid, IEnumerable<ChequeBookBusiness> source, List<ChequeBook> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                // List mapping is handed to MapperUtilities, with this instance as the mapper for
                // each item.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<ChequeBookBusiness>> MapListAsync(string contextGuid, IEnumerable<ChequeBook> source, List<ChequeBookBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
        #endregion
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<List<ChequeBookBusiness>> GetAllAsync(Guid? bankGuid, CancellationToken token, string tranName = null) => GetAllAsync(bankGuid, tranName);
        public Task<ChequeBookBusiness> GetAsync(string serialNumber, Guid bankGuid, CancellationToken token, string tranName = null) => GetAsync(serialNumber, bankGuid, tranName);
        public Task<string> NextSerialAsync(Guid BankGuid, CancellationToken token, string tranName = null) => NextSerialAsync(BankGuid, tranName);

        /// <summary>
        /// Deletes the leaves of one bank, or of every bank when bankGuid is null or empty.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAllAsync(Guid? bankGuid, short tryCount, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            try
            {
                // The wait honours the token. The inner try begins only after the semaphore is
                // acquired, so Release runs only after a wait that succeeded.
                await Locks.DbSemaphore.WaitAsync(token);
                try
                {
                    // A null or empty bankGuid deletes every ChequeBook row; otherwise only that
                    // bank's rows are deleted.
                    if (bankGuid == null || bankGuid == Guid.Empty)
                        await AsyncConnection.DeleteAllAsync<ChequeBook>();
                    else
                        await AsyncConnection.Table<ChequeBook>().DeleteAsync(x => x.BankGuid == bankGuid.Value);
                }
                finally
                {
                    // The semaphore is released before the outer catch runs, so a retry can
                    // acquire it again.
                    Locks.DbSemaphore.Release();
                }
                return new ReturnedSaveFuncInfo();
            }
            catch (OperationCanceledException)
            {
                // Cancellation from the wait or the retry delay goes straight to the caller and is
                // not retried.
                throw;
            }
            catch (Exception ex)
            {
                // Each failure waits one second and retries with one fewer try. A tryCount of 2
                // gives at most three attempts; zero or a negative count gives a single attempt.
                if (tryCount > 0)
                {
                    await Task.Delay(1000, token);
                    return await RemoveAllAsync(bankGuid, (short)(tryCount - 1), token, tranName);
                }
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                // After the last attempt the error is logged and returned inside the result
                // instead of being thrown.
                return new ReturnedSaveFuncInfo(ex: ex);
            }
        }

        /// <summary>
        /// Saves one leaf per number from number1 to number2 for the bank; numbers the bank already
        /// has are left as they are.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(long number1, long number2, Guid bankGuid, bool isSadershode, short tryCount, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            // Bounds may come in either order: (120, 100) becomes 100 to 120, with both ends
            // included.
            if (number2 < number1)
                (number1, number2) = (number2, number1);
            // All serials the bank already has are loaded once into a set, so each number in the
            // loop is checked without another query. This read has no catch, so its errors reach
            // the caller rather than being retried.
            var existing = new HashSet<string>((await AsyncConnection.Table<ChequeBook>().Where(x => x.BankGuid == bankGuid).ToListAsync()).Select(q => q.SerialNumber));
            var items = new List<ChequeBookBusiness>();
            for (var n = number1; n <= number2; n++)
            {
                // Numbers are compared as plain decimal text, so a stored serial must match that
                // text exactly to be skipped. For 100 to 102 with "101" already stored, only 100
                // and 102 are added.
                var serial = n.ToString();
                if (existing.Contains(serial))
                    continue;
                // Each new leaf gets a fresh Guid, the current local time as Modified, and Status
                // true.
                items.Add(new ChequeBookBusiness(ContextGuid)
                {
                    Guid = Guid.NewGuid(),
                    Modified = DateTime.Now,
                    SerialNumber = serial,
                    BankGuid = bankGuid,
                    Status = true,
                    IsSaderShode = isSadershode
                });
            }
            // When every number in the range already exists, success is returned without calling
            // the save.
            if (items.Count == 0)
                return new ReturnedSaveFuncInfo();
            // The new leaves go to the base SaveRangeAsync together with tryCount and tranName.
            return await SaveRangeAsync(items, tryCount, tranName);
        }

    }
}
