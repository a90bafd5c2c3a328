/*
 * Keeps database contexts under transaction names so that several calls can share one transaction,
 * and hands out separate short-lived contexts when no name is given. Named contexts live in _dic,
 * from BeginTransactionAsync through GetContext or GetContextAsync until CommitTransactionAsync or
 * RollBackTransactionAsync. Unnamed ones live in _dicContextsWithoutTransaction under a generated
 * GUID. The first request for each name records its caller in _dicActiveContextsCallerNames and
 * increments _totalactiveContexts. Model_OnDisposed, subscribed on every context created here,
 * undoes all three map entries and decrements the counter. SendDebugInfo tallies callers for the
 * overflow messages raised once more than 100 transactions or active contexts pile up.
 */
using EntityCache.Business;
using EntityCache.Core;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Exceptions;
using Serilog;
using SignalRCoreConnectionCore;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;
using JallaLio.Model;
using System.Reflection.Emit;
using System.Text.Json.Nodes;
using JallaLio;
using System.Collections.Concurrent;
using PacketParser.Settings.Accounting;

namespace JallaLio;

public class ContextHolder : IDatabaseManager, IDisposable, INpDisposable
{
    /// <summary>
    /// Set once by Dispose(bool), so a second dispose call returns at once.
    /// </summary>
    private bool _isDisposed;
    /// <summary>
    /// Lets only one FreeContextsAsync run at a time, so two overflow clean-ups cannot dispose the
    /// same unnamed contexts together.
    /// </summary>
    private SemaphoreSlim _freeContextSemaphore = new SemaphoreSlim(1, 1);
    /// <summary>
    /// Maps each transaction name to the context that carries its transaction. An entry is removed
    /// by commit with disposal, by rollback, or by the context's OnDisposed event.
    /// </summary>
    private readonly ConcurrentDictionary<string, BaseModelContext> _dic = new ConcurrentDictionary<string, BaseModelContext>();

    /// <summary>
    /// Contexts returned for an empty transaction name, keyed by a GUID made at creation. They are
    /// disposed by whoever received them, or all at once by FreeContextsAsync.
    /// </summary>
    private readonly ConcurrentDictionary<string, BaseModelContext> _dicContextsWithoutTransaction =
        new ConcurrentDictionary<string, BaseModelContext>();

    /// <summary>
    /// Held only by GetContextAsync around its lookup or creation step, with a 30-second wait
    /// limit.
    /// </summary>
    private readonly SemaphoreSlim _getSemaphore = new SemaphoreSlim(1, 1);
    /// <summary>
    /// Maps a name to "{file}.{member} #Line_n" of its first caller. The presence of a key means
    /// that name has already been counted in _totalactiveContexts.
    /// </summary>
    internal readonly ConcurrentDictionary<string, string> _dicActiveContextsCallerNames = new ConcurrentDictionary<string, string>();

    public EnCacheConfig Config { get; private set; }

    public WebContextHolder Context { get; set; }

    public string ConnectionString { get; private set; }

    public short MaxLen { get; private set; }

    public bool IsDisposed
    {
        get
        {
            return _isDisposed;
        }

    }

    /// <summary>
    /// Only stores the settings; no context or connection is opened until the first request.
    /// </summary>
    public ContextHolder(EnCacheConfig config, string connectionString, WebContextHolder context)
    {
        Config = config;
        ConnectionString = connectionString;
        Context = context;
    }

    /// <summary>
    /// Removes the context from _dic before rolling back, so a missing or already disposed entry
    /// surfaces as ArgumentException and is rethrown, while any other failure is logged and
    /// returned inside the result, and the context is disposed.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> RollBackTransactionAsync(string tranName, bool disposeContext, string memberName, string sourceFilePath,
        int sourceLineNumber)
    {
        // Checked before the tracing monitor is created, so an empty name throws without producing
        // a result.
        if (string.IsNullOrEmpty(tranName))
        {
            throw new NullReferenceException("tranName is null!!");
        }

        JaegerMonitor jaegerMonitor = new JaegerMonitor(nameof(RollBackTransactionAsync));
        try
        {
            var ret = new ReturnedSaveFuncInfo();
            BaseModelContext model = null;

            try
            {
                if (_dic.TryRemove(tranName, out model))
                {
                    // The expression is true both when the stored model is null and when it is
                    // already disposed.
                    if (model?.IsDisposed != false)
                    {
                        throw new ArgumentException(
                            $"Model is null or disposed!! \r\n" +
                            $"sourceFilePath: {sourceFilePath} \r\n" +
                            $"memberName: {memberName} \r\n" +
                            $"LineNumber: {sourceLineNumber}");
                    }

                    model.Database.RollbackTransaction();
                    // Disposal raises OnDisposed, so Model_OnDisposed also clears this name from
                    // the other two maps and decrements the counter.
                    await model.DisposeAsync("RollBackTransactionAsync");

                }
                else
                {
                    throw new ArgumentException("RllbackContext not exists!!('" + tranName + "')");
                }
            }
            catch (ArgumentException exp)
            {
                ret.AddReturnedValue(exp);
                Log.Error(exp, "");
                throw;
            }
            catch (Exception exp)
            {
                ret.AddReturnedValue(exp);
                Log.Error(exp, $"File:{sourceFilePath}////memberName:{memberName}////Line:{sourceLineNumber}");
                // Disposes only if the context is still live, for example when RollbackTransaction
                // itself threw.
                if (model?.IsDisposed == false)
                {
                    await model.DisposeAsync("RollBackTransactionAsync");
                }
            }

            return ret;
        }
        finally
        {
            ((IDisposable)jaegerMonitor).Dispose();
        }
    }

    /// <summary>
    /// Registers the caller, reuses or creates the context under tranName, and starts a database
    /// transaction on it. Failures after registration are logged and returned in the result instead
    /// of being thrown; the overflow case is the exception.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> BeginTransactionAsync(string tranName, int timeout = 60000,
        [CallerMemberName] string memberName = "",
        [CallerFilePath] string sourceFilePath = "",
        [CallerLineNumber] int sourceLineNumber = 0)
    {
        // Only the first call for a name is counted, so calling Begin twice with the same name
        // registers it once.
        if (!_dicActiveContextsCallerNames.ContainsKey(tranName))
        {
            var exceptionMessage = "";
            // The overflow text is built before registration but thrown after it, so the name
            // stays recorded even when this call throws.
            if (_dic.Count > 100)
            {
                exceptionMessage = $"Transactions Has Been Overflow \r\n" +
                                   $" TransactionCount:{_dic.Count} \r\n" +
                                   $"✅DebugInfo: {SendDebugInfo(_totalactiveContexts)}";
            }

            await UpdateContextSemaphoreAsync(tranName, sourceFilePath, memberName, sourceLineNumber,
                SendDebugInfo(_totalactiveContexts));
            if (!string.IsNullOrEmpty(exceptionMessage))
            {
                throw new Exception(exceptionMessage);
            }
        }

        ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
        JaegerMonitor jaegerMonitor = new JaegerMonitor(nameof(BeginTransactionAsync));
        try
        {
            try
            {
                // An existing context under the same name is reused, and BeginTransactionAsync is
                // called on it again.
                if (!_dic.TryGetValue(tranName, out var model))
                {
                    string debugInfo = SendDebugInfo(_totalactiveContexts);
                    model = ContextFactory.GetInstance(Config, ConnectionString, tranName, timeout,
                        debugInfo, memberName, sourceFilePath, sourceLineNumber);
                    // Subscribing here ties the context's disposal to removal from every map in
                    // this class.
                    model.OnDisposed += Model_OnDisposed;
                    _dic.TryAdd(tranName, model);
                }

                await model.Database.BeginTransactionAsync();
            }
            catch (Exception exp)
            {
                // Matches the pool-exhaustion message case-insensitively and empties every
                // SqlClient connection pool, so later opens get fresh connections.
                if (exp.Message.ToLower().Contains("max pool size was reached".ToLower()))
                {
                    SqlConnection.ClearAllPools();
                }
                Log.Error(exp, "");
                ret.AddReturnedValue(exp);
            }

            return ret;
        }
        finally
        {
            ((IDisposable)jaegerMonitor).Dispose();
        }
    }

    /// <summary>
    /// Builds one text line per caller with how many contexts it holds, counted across _dic, the
    /// unnamed contexts and the caller map. For example, two open transactions from caller A plus
    /// one map entry whose value equals A's text give "#Caller (A) - #Count =&gt;3".
    /// </summary>
    private string SendDebugInfo(int contextCount)
    {
        string info = "";
        try
        {
            Dictionary<string, short> dic = new Dictionary<string, short>();
            if (_dic?.Keys?.Any() == true)
            {
                foreach (var item in _dic.Keys)
                {
                    if (_dic.TryGetValue(item, out var model))
                    {
                        var callerMemberName = model?.GetCallerName() ?? "Context is null";
                        // A missing key leaves count at 0, so the remove-then-add rewrites the
                        // tally as count+1.
                        dic.TryGetValue(callerMemberName, out var count);
                        dic.Remove(callerMemberName);
                        count++;
                        dic.Add(callerMemberName, count);
                    }
                }
            }

            // This fixed text starts every result, and the caller lines are appended after it.
            info = "هیچ تراکنش بازی درحال حاضر موجود نیست \r\n لطفا در Persistence های Get دنبال Dispose نشدن Context بگردید";

            if (_dicContextsWithoutTransaction?.Keys?.Any() == true)
            {
                foreach (var item in _dicContextsWithoutTransaction.Keys)
                {
                    if (_dicContextsWithoutTransaction.TryGetValue(item, out var model))
                    {
                        var callerMemberName = model.GetCallerName();
                        dic.TryGetValue(callerMemberName, out var count);
                        dic.Remove(callerMemberName);
                        count++;
                        dic.Add(callerMemberName, count);
                    }
                }
            }


            if (_dicActiveContextsCallerNames?.Keys?.Any() == true)
            {
                foreach (var item in _dicActiveContextsCallerNames.Keys)
                {
                    if (_dicActiveContextsCallerNames.TryGetValue(item, out var callerMemberName))
                    {

                        dic.TryGetValue(callerMemberName, out var count);
                        dic.Remove(callerMemberName);
                        count++;
                        dic.Add(callerMemberName, count);

                    }
                }
            }

            foreach (var item in dic.Keys)
            {
                dic.TryGetValue(item, out var count);
                info += $"📌 #Caller ({item}) - #Count =>{count}\r\n";
            }
        }
        catch (Exception exp)
        {
            // On failure the text built so far is returned, and the error is logged.
            Log.Error(exp, "");
        }

        return info;
    }

    /// <summary>
    /// Saves pending changes on the named context. When disposeContext is true it also commits,
    /// closes the connection and disposes the context. Any error turns into a rollback of the same
    /// name.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> CommitTransactionAsync(string tranName, bool disposeContext, string memberName, string sourceFilePath,
        int sourceLineNumber, string debugInfo = "")
    {
        JaegerMonitor jaegerMonitor = new JaegerMonitor(nameof(CommitTransactionAsync));
        try
        {
            var ret = new ReturnedSaveFuncInfo();
            BaseModelContext context = null;

            // An empty name is thrown before the inner try, so it is not turned into a returned
            // error.
            if (string.IsNullOrEmpty(tranName))
            {
                throw new NullReferenceException($"Transaction has been Empty !!!\r\n" +
                                                 $"#memberName:{memberName}\r\n" +
                                                 $"#sourceFilePath:{sourceFilePath}\r\n" +
                                                 $"#sourceLineNumber:{sourceLineNumber}");
            }

            try
            {
                if (_dic.TryRemove(tranName, out context))
                {
                    // When the context is kept, it goes back into _dic so that later GetContext
                    // calls with this name still find it.
                    if (!disposeContext)
                    {
                        _dic.TryAdd(tranName, context);
                    }

                    try
                    {
                        // The save failure is caught here so that the rollback in finally can
                        // still run.
                        await context.SaveChangesAsync(CancellationToken.None, debugInfo);
                    }
                    catch (Exception exp)
                    {
                        ret.AddReturnedValue(exp);
                        Log.Error(exp, "ClassName:" + sourceFilePath + "//FuncName:" + memberName);
                    }

                    // The commit happens only for a disposing, error-free call with an open
                    // transaction. With disposeContext false the changes are saved but the
                    // transaction stays open for more work.
                    if (disposeContext && !ret.HasError && context.Database.CurrentTransaction != null)
                    {
                        context.Database.CommitTransaction();
                        context.Database.CloseConnection();
                    }
                }
                else
                {
                    // A missing name falls into the catch below and ends up as an error in ret,
                    // which leads to the rollback path.
                    throw new Exception($"CommitContext!!!!!! error context not exists('{tranName}" +
                                        $"//ClassName:{sourceFilePath}" +
                                        $"//FuncName:{memberName})");
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp, $"File:{sourceFilePath}////memberName:{memberName}////Line:{sourceLineNumber}");
                ret.AddReturnedValue(exp);
            }
            finally
            {
                if (ret.HasError)
                {
                    // The context is put back first, because RollBackTransactionAsync looks the
                    // name up in _dic and removes it itself.
                    _dic.TryAdd(tranName, context);
                    // The rollback's result is merged into ret, so the caller sees both the commit
                    // and the rollback errors.
                    ret.AddReturnedValue(await RollBackTransactionAsync(tranName, disposeContext, memberName, sourceFilePath, sourceLineNumber));
                    if (ret.HasError)
                    {
                        Log.Error("RolBackTran:\r\n" + ret);
                    }
                }
                else if (disposeContext && context != null)
                {
                    // Disposal fires Model_OnDisposed, which removes the name from the remaining
                    // maps.
                    await context.DisposeAsync("CommitTransactionAsync");
                }
            }

            return ret;
        }
        finally
        {
            ((IDisposable)jaegerMonitor).Dispose();
        }


    }

    /// <summary>
    /// An empty or null name yields a new context with an open connection, stored under a GUID
    /// among the unnamed contexts. A non-empty name must already have been begun, or
    /// ArgumentException is thrown.
    /// </summary>
    public BaseModelContext GetContext(string tranName, int timeout = 60000, [CallerMemberName] string memberName = "",
        [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
    {
        // Records how far the try block got, for the WebErrorLog entry written by the general
        // catch.
        var line = 0;
        var exceptionMessage = "";
        // Null becomes "", so an unnamed request is registered once under the key "" and later
        // unnamed requests skip the counting block.
        tranName ??= "";
        if (!_dicActiveContextsCallerNames.ContainsKey(tranName))
        {
            if (_dic.Count > 100)
            {
                exceptionMessage = $"Transactions Has Been Overflow \r\n" +
                                   $" TransactionCount:{_dic.Count} \r\n" +
                                   $"✅DebugInfo: {SendDebugInfo(_totalactiveContexts)}";
            }

            UpdateContextSemaphoreAsync(tranName, sourceFilePath, memberName, sourceLineNumber,
                SendDebugInfo(_totalactiveContexts));
            if (!string.IsNullOrEmpty(exceptionMessage))
            {
                throw new Exception(exceptionMessage);
            }
        }

        try
        {
            line = 1;
            if (string.IsNullOrEmpty(tranName))
            {
                line = 2;
                string transactionName = Guid.NewGuid().ToString();
                var model = ContextFactory.GetInstance(Config, ConnectionString, transactionName, timeout,
                    SendDebugInfo(_totalactiveContexts), memberName, sourceFilePath, sourceLineNumber: sourceLineNumber);
                model.OnDisposed += Model_OnDisposed;
                _dicContextsWithoutTransaction.TryAdd(transactionName, model);

                line = 3;
                model.Database.OpenConnection();

                line = 4;
                return model;
            }

            line = 5;
            if (_dic.TryGetValue(tranName, out var wModel))
            {
                return wModel;
            }

            line = 7;
            throw new ArgumentException("TranName(" + tranName + ") doese not exists on dictionary!");

        }
        catch (ThreadAbortException)
        {
            throw;
        }
        catch (ArgumentException)
        {
            throw;
        }
        catch (Exception exp)

        {
            WebErrorLog.Instance.StartLog(exp, "Line:" + line);
            throw;
        }
    }




    /// <summary>
    /// Same behaviour as GetContext, but it awaits the caller registration and does the lookup or
    /// creation while holding _getSemaphore.
    /// </summary>
    public async Task<BaseModelContext> GetContextAsync(string tranName, int timeout = 60000, [CallerMemberName] string memberName = "",
        [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
    {
        tranName ??= "";
        if (!_dicActiveContextsCallerNames.ContainsKey(tranName))
        {
            var exceptionMessage = "";
            if (_dic.Count > 100)
            {
                exceptionMessage = $"Transactions Has Been Overflow \r\n" +
                                   $" TransactionCount:{_dic.Count} \r\n" +
                                   $"✅DebugInfo: {SendDebugInfo(_totalactiveContexts)}";
            }

            await UpdateContextSemaphoreAsync(tranName, sourceFilePath, memberName, sourceLineNumber,
                SendDebugInfo(_totalactiveContexts));
            if (!string.IsNullOrEmpty(exceptionMessage))
            {
                throw new Exception(exceptionMessage);
            }
        }

        var line = 0;
        // The guard object is disposed when the method ends. A cancelled token on it is treated as
        // a failure to get the semaphore within 30 seconds.
        using var _ = await Utilities.GaurdAsync(_getSemaphore, false, sourceFilePath + "/" + memberName, 30000, default(CancellationToken));
        if (_.Token.IsCancellationRequested)
        {
            throw new TimeoutException($"take async contextHolder semaphore timed out after 30 seconds");
        }

        try
        {
            line = 1;
            if (string.IsNullOrEmpty(tranName))
            {
                line = 2;
                string transactionName = Guid.NewGuid().ToString();
                var model = ContextFactory.GetInstance(Config, ConnectionString, transactionName, timeout,
                    SendDebugInfo(_totalactiveContexts), memberName, sourceFilePath, sourceLineNumber: sourceLineNumber);
                model.OnDisposed += Model_OnDisposed;
                _dicContextsWithoutTransaction.TryAdd(transactionName, model);

                line = 3;
                await model.Database.OpenConnectionAsync();
                line = 4;
                return model;
            }

            line = 5;
            if (_dic.TryGetValue(tranName, out var wModel))
            {
                return wModel;
            }

            line = 7;
            throw new ArgumentException("TranName(" + tranName + ") doese not exists on dictionary!");

        }
        catch (ThreadAbortException)
        {
            throw;
        }
        catch (ArgumentException)
        {
            throw;
        }
        catch (Exception exp)

        {
            WebErrorLog.Instance.StartLog(exp, "Line:" + line);
            throw;
        }
    }

    /// <summary>
    /// Plain int that is incremented once per newly registered name, decremented once per disposed
    /// context, and reset to 0 by FreeContextsAsync.
    /// </summary>
    public int _totalactiveContexts;
    /// <summary>
    /// Records a new name with its caller location and counts it. Past 100 active contexts it frees
    /// all unnamed contexts and resets the tracking. For example, the 101st distinct name triggers
    /// the clean-up.
    /// </summary>
    private async Task UpdateContextSemaphoreAsync(string tranName, string sourceFilePath, string memberName,
        int sourceLineNumber, string debugInfo)
    {
        try
        {
            // A name already present is neither counted nor recorded again.
            if (_dicActiveContextsCallerNames.ContainsKey(tranName)) return;

            _totalactiveContexts++;
            _dicActiveContextsCallerNames.TryAdd(tranName,
                $"{{{sourceFilePath}}}.{{{memberName}}} #Line_{sourceLineNumber}");
            if (_totalactiveContexts > 100)
            {
                var exceptionMessage = $"#ActiveContext_Has_Been_Overflow \r\n #ActiveContextCount:{_totalactiveContexts}" +
                                       $"\r\n #MemberName: {memberName} \r\n #ClassName: {sourceFilePath} \r\n" +
                                       $" #DebugInfo: {debugInfo}";

                // The exception thrown after this clean-up is caught by the catch below and only
                // logged.
                await FreeContextsAsync();
                throw new InvalidOperationException(exceptionMessage);
            }
        }
        catch (Exception exp)
        {
            Log.Error(exp, "");
        }
    }

    /// <summary>
    /// Disposes every unnamed context, then clears the caller map and zeroes the counter.
    /// Transaction contexts in _dic are left untouched.
    /// </summary>
    private async Task FreeContextsAsync()
    {
        try
        {
            await _freeContextSemaphore.WaitAsync();
            foreach (var item in _dicContextsWithoutTransaction.Keys)
            {
                if (_dicContextsWithoutTransaction.TryRemove(item, out var value))
                {
                    if (value != null)
                    {
                        // Each disposal raises Model_OnDisposed, which decrements the counter, but
                        // the counter is set to 0 right after the loop anyway.
                        await value.DisposeAsync("FreeContextsAsync");
                    }
                }
            }

            _totalactiveContexts = 0;
            _dicActiveContextsCallerNames.Clear();
        }
        catch (Exception exp)
        {
            Log.Error(exp, "");
        }
        finally
        {
            _freeContextSemaphore.Release();
        }

    }

    /// <summary>
    /// Runs when any context created here is disposed. It removes the transaction name from all
    /// three maps, because the name may live in either context map.
    /// </summary>
    private Task Model_OnDisposed(object sender, string transactionName)
    {
        try
        {
            var model = (BaseModelContext)sender;
            _totalactiveContexts--;
            _dic.TryRemove(transactionName, out _);
            _dicContextsWithoutTransaction.TryRemove(transactionName, out _);
            _dicActiveContextsCallerNames.TryRemove(transactionName, out _);
            // Unsubscribing keeps a later dispose of the same object from reaching this handler
            // again.
            model.OnDisposed -= Model_OnDisposed;
        }
        catch (Exception exp)
        {
            Log.Error(exp, "");
        }

        return Task.CompletedTask;
    }

    public void Dispose()
    {
        Dispose(true);
    }



    /// <summary>
    /// Only named transaction contexts count; unnamed ones in the other map are never reported.
    /// </summary>
    public bool Exists(string tranName)
    {
        if (_dic.TryGetValue(tranName, out var model))
        {
            return true;
        }
        else
        {
            return false;
        }
    }


    public AccGlobalSettings GetLocalSetting(string contextGuid)
    {
        return LocalSettingBusiness.GetSetting(contextGuid);
    }

    /// <summary>
    /// Wraps the synchronous lookup in a completed task; no asynchronous work takes place.
    /// </summary>
    public Task<bool> ExistsAsync(string tranName) => Task.FromResult(Exists(tranName));

    public Task<AccGlobalSettings> GetLocalSettingAsync(string contextGuid) => Task.FromResult(GetLocalSetting(contextGuid));

    /// <summary>
    /// Marks the holder disposed and starts disposing every transaction context without awaiting
    /// the returned tasks. Unnamed contexts are not touched here.
    /// </summary>
    public void Dispose(bool disposing)
    {
        try
        {
            if (IsDisposed) return;
            _isDisposed = true;
            foreach (var item in _dic?.Values ??
                                 new List<BaseModelContext>())
            {
                if (item != null)
                {
                    _ = item?.DisposeAsync("Dispose");
                }
            }

            Context = null;
            ConnectionString = "";
        }
        catch (Exception exp)
        {
            Log.Error(exp, "");
        }
    }
}
