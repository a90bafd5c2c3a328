/*
 * Wraps an Entity Framework Core DbContext with caller tracking, a dispose watchdog and raw
 * ADO.NET command helpers. The constructor records the caller's file, member and line, turns off
 * automatic change tracking and starts CheckDisposeAsync. That watchdog waits TimeOut milliseconds
 * and disposes the context itself if no caller has done so. All dispose paths share the
 * _isDisposed flag and _isDisposedTask, so the first one to run completes the work, wakes the
 * watchdog and raises OnDisposed. Adds and updates pass through one single-permit semaphore. The
 * stored-procedure helpers run on the context's own connection and join its current transaction
 * when a transaction name is given.
 */
namespace JallaLio.Model
{
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.ChangeTracking;
    using Microsoft.EntityFrameworkCore.Internal;
    using Microsoft.EntityFrameworkCore.Metadata;
    using Microsoft.EntityFrameworkCore.Storage;
    using PacketParser;
    using PacketParser.BusinessLayer;
    using PacketParser.Entities;
    using PacketParser.Entities.Interfaces;
    using Serilog;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Data.SqlClient;
    using System.Diagnostics;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Threading.Tasks;



    /// <summary>
    /// Make for dynamically refrencable
    /// </summary>
    public class BaseModelContext : DbContext, IAsyncDisposable
    {

        #region Logger
        /// <summary>
        /// Resolves through a null-conditional chain, so it yields null when the log cache instance
        /// or its value is not set.
        /// </summary>
        public Serilog.ILogger ContextLogger => PacketParser.LogCache.Instance?.Value?.GetContextLogger();
        #endregion

        public string TranName => _tranName;
        /// <summary>
        /// Context lifetime in milliseconds. CheckDisposeAsync waits this long before forcing
        /// disposal, and CheckTimeOut compares each command timeout against it.
        /// </summary>
        public int TimeOut { get; private set; }
        private bool _isDisposed = false;
        /// <summary>
        /// Completed by whichever dispose path runs first; the watchdog races it against the
        /// TimeOut delay. The field is set to null right after completion.
        /// </summary>
        private TaskCompletionSource<bool> _isDisposedTask = new TaskCompletionSource<bool>();
        /// <summary>
        /// Has one permit, so adds and updates on this context run one at a time; a DbContext does
        /// not support concurrent operations.
        /// </summary>
        private readonly SemaphoreSlim _addUpdateSemaphore;
        private readonly SemaphoreSlim saveChangeSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Created in the constructor and disposed together with the context, so it spans the
        /// context's whole lifetime.
        /// </summary>
        private JaegerMonitor _JaegerMonitor;
        private readonly string _tranName;

        /// <summary>
        /// Raised after the base context has been disposed, with this context and its transaction
        /// name.
        /// </summary>
        public event Func<object, string, Task> OnDisposed;
        private readonly string _memberName;
        private readonly int _sourceLineNumber;
        private readonly string _sourceFilePath;

        /// <summary>
        /// Builds a tag from the constructor's caller info, for example
        /// "&lt;Orders.cs&gt;&lt;Load&gt;&lt;Line:42&gt;"; with the default arguments it gives
        /// "&lt;&gt;&lt;&gt;&lt;Line:0&gt;".
        /// </summary>
        public string GetCallerName()
        {
            return $"<{_sourceFilePath}><{_memberName}><Line:{_sourceLineNumber}>";
        }

        public BaseModelContext(string connectionString, string tranName, int timeOut, string debugInfo, string memberName = "", string sourceFilePath = "", int sourceLineNumber = 0)
        {



            try
            {



                this.TimeOut = timeOut;
                this._tranName = tranName;

                #region parameters
                this._memberName = memberName;
                this._sourceLineNumber = sourceLineNumber;
                this._sourceFilePath = sourceFilePath;
                #endregion

                this.ConnectionString = connectionString;

                this._JaegerMonitor = new JaegerMonitor(memberName, sourceFilePath);

                _addUpdateSemaphore = new SemaphoreSlim(1, 1);

                this.SetConfiguration();
                // Fire-and-forget: the discarded task runs the watchdog in the background, and its
                // own try/catch logs any error because nothing awaits it.
                _ = CheckDisposeAsync();
            }
            catch (System.Threading.ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Any failure other than a thread abort is only logged, so the caller still
                // receives an instance even when setup stopped part-way.
                Log.Error(ex, "");
            }
        }


        private async Task CheckDisposeAsync()
        {
            try
            {
                // Keeps a local reference because a dispose path sets the field to null while the
                // wait is pending; the comparison after the await uses this local.
                var completedDisposeTask = _isDisposedTask;
                // Whichever task finishes first wins; if the delay wins, nobody disposed the
                // context within TimeOut milliseconds. With TimeOut 0 the delay is already
                // complete, so the context is disposed at once. With -1 the delay never ends, and
                // only a real dispose stops the wait.
                if (await Task.WhenAny(Task.Delay(TimeOut), _isDisposedTask.Task) != completedDisposeTask.Task)
                {
                    string txt = $"context has not been disposed!\r\n" +
                                 $"Class:{_sourceFilePath}/Func:{_memberName}/Line:{_sourceLineNumber}";

                    // The logging task is discarded, so the forced dispose below does not wait for
                    // the error log to finish.
                    _ = WebErrorLog.Instance.StartLog(txt, "");

                    // Goes through the synchronous path, which sets the flag, completes the source
                    // and raises OnDisposed just as a caller's dispose would.
                    Dispose(true, $"CheckDisposeAsync({TimeOut}(ms))");
                }



            }
            catch (System.Threading.ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }




        public string ConnectionString { get; private set; }
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {

            Stopwatch stw = Stopwatch.StartNew();

            try
            {

                // Entities that have no schema of their own are mapped into the "Dbo" schema.
                base.OnModelCreating(modelBuilder); modelBuilder.HasDefaultSchema("Dbo");

                // Covers every decimal property, nullable or not, among the entity types
                // registered at this point, and replaces any column type set earlier. decimal(18,
                // 3) keeps three fractional digits and up to fifteen integer digits.
                foreach (var property in modelBuilder.Model.GetEntityTypes()
          .SelectMany(t => t.GetProperties())
          .Where(p => p.ClrType == typeof(decimal) || p.ClrType == typeof(decimal?)))
                {
                    property.SetColumnType("decimal(18, 3)");
                }

                foreach (var property in modelBuilder.Model.GetEntityTypes()
                                                           .SelectMany(t => t.GetProperties())
                                                           .Where(p => p.ClrType == typeof(DateTime) || p.ClrType == typeof(DateTime?)))
                {
                    // SQL Server datetime covers years 1753 to 9999 with about 3 ms resolution, so
                    // DateTime values outside that range, or finer than that resolution, are not
                    // stored exactly as given.
                    property.SetColumnType("datetime");
                }
            }
            catch (Exception ex)
            {
                // Logs the error and rethrows it, so model building still fails for the caller.
                Log.Error(ex, "");
                throw;
            }






        }


        #region Dispose 

        public bool IsDisposed => _isDisposed;

        /// <summary>
        /// Caller-info overload: the compiler fills in methodName and sourceFilePath, and the call
        /// is passed on to DisposeAsync(bool, ...). Returns a completed default ValueTask when the
        /// context is already disposed.
        /// </summary>
        public ValueTask DisposeAsync([CallerMemberName] string methodName = "", [CallerFilePath] string sourceFilePath = "")
        {
            ValueTask res;

            using (new JaegerMonitor("DisposeAsync"))
            {
                if (_isDisposed) { return res = default; }
                res = DisposeAsync(true, methodName, sourceFilePath);
            }
            return res;
        }


        /// <summary>
        /// Standard async dispose. It first runs the synchronous Dispose(true), which sets the flag
        /// and raises OnDisposed, then returns the base DisposeAsync task.
        /// </summary>
        public override ValueTask DisposeAsync()
        {
            ValueTask res;

            using (new JaegerMonitor("DisposeAsync"))
            {
                if (_isDisposed) { return res = default; }
                Dispose(true);

                res = base.DisposeAsync();
            }
            return res;
        }

        /// <summary>
        /// Caller-info overload of the synchronous dispose; it does nothing when the flag is
        /// already set.
        /// </summary>
        public void Dispose([CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "")
        {
            if (_isDisposed) { return; }
            Dispose(true, memberName, sourceFilePath);
        }


        /// <summary>
        /// call base.Dispose()
        /// </summary>
        public override void Dispose()
        {
            if (_isDisposed) { return; }
            Dispose(true, "withoutParams");
            base.Dispose();
        }

        /// <summary>
        /// Lazy loading, automatic change detection and query tracking are all off. Entities read
        /// through this context are therefore not tracked, and edits must be marked explicitly, as
        /// AddOrUpdateAsync does with Update.
        /// </summary>
        private void SetConfiguration()
        {
            ChangeTracker.LazyLoadingEnabled = false;
            ChangeTracker.AutoDetectChangesEnabled = false;
            ChangeTracker.QueryTrackingBehavior = QueryTrackingBehavior.NoTracking;
        }


        /// <summary>
        /// Asynchronous counterpart of Dispose(bool, ...). The flag is set before anything else, so
        /// a second call or the watchdog returns at once. The completion source is completed before
        /// it is cleared so that CheckDisposeAsync stops waiting.
        /// </summary>
        public async ValueTask DisposeAsync(bool disposing, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "")
        {
            try
            {

                if (_isDisposed) { return; }
                _isDisposed = true;

                _isDisposedTask.TrySetResult(true);
                _isDisposedTask = null;
                _JaegerMonitor?.Dispose();
                _JaegerMonitor = null;

                await base.DisposeAsync();


                if (OnDisposed != null)
                {
                    // The string argument tells the two dispose paths apart: "DisposeAsync" here,
                    // "Dispose" in the synchronous one.
                    OnDisposed.RaiseEvent(this, _tranName, CancellationToken.None, 60, "DisposeAsync");
                }



            }
            catch (Exception ex)
            {
                // Errors are logged with the constructor's caller info and are not rethrown to the
                // disposing caller.
                Log.Error(ex, $"Class:{_sourceFilePath}/Func:{_memberName}/Line:{_sourceLineNumber}");
            }


        }





        /// <summary>
        /// Synchronous dispose shared by the synchronous entry points and the watchdog. Because
        /// _isDisposed is set first, repeated calls do nothing, and this still holds if a later
        /// step throws.
        /// </summary>
        public void Dispose(bool disposing, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "")
        {
            try
            {


                if (_isDisposed) { return; }
                _isDisposed = true;
                _isDisposedTask.TrySetResult(true);
                _isDisposedTask = null;



                _JaegerMonitor?.Dispose();
                _JaegerMonitor = null;

                base.Dispose();


                if (OnDisposed != null)
                {
                    OnDisposed.RaiseEvent(this, _tranName, CancellationToken.None, 60, "Dispose");
                }


            }
            catch (Exception ex)
            {
                Log.Error(ex, $"Class:{_sourceFilePath}/Func:{_memberName}/Line:{_sourceLineNumber}");
            }

        }

        #endregion


        #region Key Base 
        /// <summary>
        /// Upserts by primary key. It looks the entity up with FindAsync, passing keyValues in key
        /// order, then either copies item's values onto the found entity or adds item when nothing
        /// is found. Nothing is written until SaveChangesAsync. Errors other than the missing-key
        /// one are returned inside ReturnedSaveFuncInfo rather than thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> AddOrUpdateAsync<T>(T item, CancellationToken token,params object[] keyValues) where T : class
        {

            var ret = new ReturnedSaveFuncInfo();
            bool semaphoreHasBeenTaken = false;
            try
            {
                if (item is IHasModified modifiedEntity)
                {
                    // Stamped on item before the copy, so a found entity receives the new Modified
                    // value as well.
                    modifiedEntity.Modified = DateTime.Now;
                }

                // A null or empty key array throws this NotImplementedException, which the
                // dedicated catch below rethrows instead of folding it into the result.
                if (keyValues == null || !keyValues.Any()) { throw new NotImplementedException("داداش داری اشتباه میزنی کلید نمیتونه نال باشه"); }
                var found = await FindAsync<T>(keyValues);
                if (found != null)
                {
                    // SetValues copies the scalar property values from item onto the tracked entry
                    // of the found entity.
                    this.Entry<T>(found).CurrentValues.SetValues(item);

                    // An entity still in Added state, for example one added earlier in this
                    // context and not yet saved, is left as it is.
                    if (this.Entry<T>(found).State != EntityState.Added)
                    {
                        try
                        {
                            // Waits up to 30000 ms or until token is cancelled. A cancellation
                            // throws before the flag is set, so nothing is released, and the
                            // general catch returns it in the result.
                            await _addUpdateSemaphore.WaitAsync(30000, token); semaphoreHasBeenTaken = true;
                            Update<T>(found);
                        }
                        finally { if (semaphoreHasBeenTaken) _addUpdateSemaphore.Release(); }
                    }
                }
                else { await AddAsync<T>(item,token); }

            }
            catch (NotImplementedException) { throw; }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// Convenience overload without a cancellation token.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> AddOrUpdateAsync<T>(T item, params object[] keyValues) where T : class
        {
            return AddOrUpdateAsync<T>(item, default,keyValues);
        }


        /// <summary>
        /// Serializes bulk adds through the same semaphore as AddOrUpdateAsync; the flag makes sure
        /// Release only follows a wait that did not throw.
        /// </summary>
        public async override Task AddRangeAsync(IEnumerable<object> entities, CancellationToken token = default)
        {
            bool semaphoreHasBeenTaken = false;
            try
            {
                await _addUpdateSemaphore.WaitAsync(30000, token); semaphoreHasBeenTaken = true;
                await base.AddRangeAsync(entities, token);
            }
            finally { if (semaphoreHasBeenTaken) _addUpdateSemaphore.Release(); }

        }

        /// <summary>
        /// Applies the same semaphore guard to single-entity adds and returns the entry the base
        /// context creates.
        /// </summary>
        public async override ValueTask<EntityEntry> AddAsync(object entity, CancellationToken token = default)
        {

            bool semaphoreHasBeenTaken = false;

            try
            {

                await _addUpdateSemaphore.WaitAsync(30000, token); semaphoreHasBeenTaken = true;
                return await base.AddAsync(entity, token);
            }
            finally { if (semaphoreHasBeenTaken) _addUpdateSemaphore.Release(); }

        }

        /// <summary>
        /// Saves through the standard override go to the overload below with an empty debug string.
        /// </summary>
        public override Task<int> SaveChangesAsync(CancellationToken cancellationToken = new CancellationToken())
        {

            return SaveChangesAsync(cancellationToken, "");

        }
        /// <summary>
        /// Refuses to save once disposed, then delegates to the base save. Because line is set to
        /// 10000 before anything can throw, the general catch never logs, and non-SQL errors such
        /// as ObjectDisposedException are only rethrown. SQL errors are logged unless the message
        /// contains "Operation cancelled by user", and are always rethrown.
        /// </summary>
        public async Task<int> SaveChangesAsync(CancellationToken cancellationToken, string debugInfo)
        {

            using (JaegerMonitor monitor = new JaegerMonitor())
            {

                int line = 0;
                try
                {
                    line = 10000;
                    if (IsDisposed) { throw new ObjectDisposedException("baseModelContext is disposed!!!"); }
                    return await base.SaveChangesAsync(cancellationToken);


                }
                catch (Microsoft.Data.SqlClient.SqlException myex)
                {
                    if (!myex.Message.Contains("Operation cancelled by user")) { Log.Error(myex, ""); }
                    throw;
                }
                catch (System.Data.SqlClient.SqlException myex1)
                {
                    if (!myex1.Message.Contains("Operation cancelled by user")) { Log.Error(myex1, ""); }
                    throw;
                }
                catch (Exception ex)
                {
                    if (line != 10000) { Log.Error(ex, ""); }
                    throw;
                }

            }
        }


        #endregion


        #region Database
        /// <summary>
        /// Runs commandText, a stored procedure by default, on the context's own connection and
        /// returns the open reader, which the caller then owns. timeOut is in seconds:
        /// CommandTimeout takes it directly, and CheckTimeOut receives it as milliseconds. The
        /// connection is opened if it is closed and is left open for the reader.
        /// </summary>
        public async Task<DbDataReader> ExecuteReaderAsync(string commandText, List<SqlParameter> parameters, string tranName, CancellationToken token = new CancellationToken(), CommandType commandType = CommandType.StoredProcedure, int timeOut = 30, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "")
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    CheckTimeOut(timeOut * 1000, memberName, sourceFilePath);

                    using (var cmd = this.Database.GetDbConnection().CreateCommand())
                    {

                        cmd.CommandText = commandText;
                        cmd.CommandType = commandType;
                        cmd.CommandTimeout = timeOut;

                        token.ThrowIfCancellationRequested();

                        if (cmd.Connection.State == ConnectionState.Closed)
                        {
                            await cmd.Connection.OpenAsync(token);
                        }


                        if (parameters != null)
                        {
                            cmd.Parameters.AddRange(parameters?.CastToMicrosoft());
                        }

                        // A non-empty tranName makes the command join the transaction already
                        // begun on this context. Without such a transaction, CurrentTransaction is
                        // null and this line throws.
                        if (!string.IsNullOrEmpty(tranName))
                        {
                            cmd.Transaction = this.Database.CurrentTransaction.GetDbTransaction();
                        }
                        token.ThrowIfCancellationRequested();


                        if (token.IsCancellationRequested) { throw new OperationCanceledException(); }
                        return await cmd.ExecuteReaderAsync(token);





                    }
                }
                catch (System.OperationCanceledException)
                {
                    // Cancellation is rethrown without logging.
                    throw;
                }
                catch (Microsoft.Data.SqlClient.SqlException myex)
                {
                    if (!myex.Message.Contains("Operation cancelled by user")) { Log.Error(myex, "لاگ جدید"); }
                    
                    throw;
                }
                catch (System.Data.SqlClient.SqlException myex1)
                {
                    if (!myex1.Message.Contains("Operation cancelled by user")) { Log.Error(myex1, ""); }
                    throw;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }
        }


        public async Task<ReturnedSaveFuncInfoWithValue<object>> ExecuteNoneQueryAsync(string spName, List<SqlParameter> parameters, string tranName, CancellationToken token = new CancellationToken(), string outPutName = "", CommandType commandType = CommandType.StoredProcedure, int timeout = 30, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "")
        {

            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                var res = new ReturnedSaveFuncInfoWithValue<object>();

                string parametersForDebug = "";
                try
                {
                    if (parameters?.Any() == true)
                    {
                        parametersForDebug = string.Join(",", parameters?.Select(p => $"{p?.ParameterName}='{p?.Value}'"));
                    }
                    CheckTimeOut(timeout * 1000, memberName, sourceFilePath);

                    var cmd = this.Database.GetDbConnection().CreateCommand();

                    cmd.CommandText = spName;
                    cmd.CommandType = commandType;
                    cmd.CommandTimeout = timeout;

                    if (cmd.Connection.State == ConnectionState.Closed)
                    {
                        await cmd.Connection.OpenAsync(token);
                    }


                    if (parameters != null)
                    {
                        cmd.Parameters.AddRange(parameters?.CastToMicrosoft());

                    }

                    if (!string.IsNullOrEmpty(tranName))
                    {
                        cmd.Transaction = this.Database.CurrentTransaction.GetDbTransaction();
                    }

                    await cmd.ExecuteNonQueryAsync(token);
                    if (!string.IsNullOrEmpty(outPutName))
                    {
                        res.value = cmd.Parameters[outPutName ?? ""].Value;
                    }

                    return res;
                }
                catch (Microsoft.Data.SqlClient.SqlException myex)
                {
                    if (!myex.Message.Contains("Operation cancelled by user")) { Log.Error(myex, $"spName:{spName} parameters:{parametersForDebug}"); }
                    throw;
                }
                catch (System.Data.SqlClient.SqlException myex1)
                {
                    if (!myex1.Message.Contains("Operation cancelled by user")) { Log.Error(myex1, $"spName:{spName} parameters:{parametersForDebug}"); }
                    throw;
                }
                catch (Exception ex)
                {
                    // Non-SQL errors are always logged, with the argument list or a NULL marker,
                    // recorded in res and rethrown.
                    if (parameters?.Any() == true)
                    {
                        Log.Error(ex, $"spName:{spName} parameters:{parametersForDebug}");
                    }
                    else
                    {
                        Log.Error(ex, $"spName:{spName} parameters : NULL !!!");
                    }
                    res.AddReturnedValue(ex);
                    throw;
                }
            }
        }


        /// <summary>
        /// Returns the first column of the first row, cast to T. A null result fails the cast when
        /// T is a value type, and DBNull fails for any T other than object. Either error is logged
        /// and rethrown by the general catch.
        /// </summary>
        public async Task<T> ExecuteScalarAsync<T>(string spName, List<SqlParameter> parameters, string tranName, CancellationToken token = new CancellationToken(), int timeout = 30, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", CommandType cmdType = CommandType.StoredProcedure)
        {

            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                var res = new ReturnedSaveFuncInfo();

                try
                {
                    CheckTimeOut(timeout * 1000, memberName, sourceFilePath);

                    var cmd = this.Database.GetDbConnection().CreateCommand();
                    cmd.CommandText = spName;
                    cmd.CommandType = cmdType;
                    cmd.CommandTimeout = timeout;
                    if (cmd.Connection.State == ConnectionState.Closed)
                    {
                        await cmd.Connection.OpenAsync(token);
                    }
                    if (parameters != null)
                        cmd.Parameters.AddRange(parameters?.CastToMicrosoft());

                    if (!string.IsNullOrEmpty(tranName))
                    {
                        cmd.Transaction = this.Database.CurrentTransaction.GetDbTransaction();
                    }

                    return (T)(await cmd.ExecuteScalarAsync(token));


                }
                catch (Microsoft.Data.SqlClient.SqlException myex)
                {
                    if (!myex.Message.Contains("Operation cancelled by user")) { Log.Error(myex, ""); }
                    throw;
                }
                catch (System.Data.SqlClient.SqlException myex1)
                {
                    if (!myex1.Message.Contains("Operation cancelled by user")) { Log.Error(myex1, ""); }
                    throw;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    res.AddReturnedValue(ex);
                    throw;
                }
            }
        }

        #endregion



        #region CheckTimeOut
        /// <summary>
        /// timeOut is in milliseconds here, because callers pass seconds times 1000. For example, a
        /// 30 s command gives 30000, which is logged when the context TimeOut is 20000 ms. The
        /// method only logs, and the command still runs with its own timeout.
        /// </summary>
        private void CheckTimeOut(int timeOut, string memberName, string sourceFilePath)
        {
            if (timeOut > TimeOut)
            {
                Log.Error($"Master TimeOut:{TimeOut}(Ms) \r\n Execute TimeOut:{timeOut}(Ms) \r\n MemberName:{memberName} \r\n Path:{Text.GetClassName(sourceFilePath)}");
            }
        }
        #endregion


    }

}
