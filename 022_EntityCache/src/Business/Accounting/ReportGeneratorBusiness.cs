#nullable enable


using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.EventArgs;
using PacketParser.Exceptions;
using PacketParser.Filters;
using EntityCache.Core;
using Serilog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
#if NETSTANDARD2_0_OR_GREATER
using System.Text.Json.Serialization;
#endif
using System.IO;
using System.Xml.Schema;

namespace EntityCache.Business.Accounting
{
    public class ReportGeneratorBusiness : Serializable<ReportGeneratorBusiness>, IReportGenerator, IHasContext
    {
#pragma warning disable CS8618 // Non-nullable field must contain a non-null value when exiting constructor. Consider adding the 'required' modifier or declaring as nullable.

#if NETSTANDARD2_0_OR_GREATER || NET50_OR_GREATER
        [System.Text.Json.Serialization.JsonIgnore]
#endif
        [Newtonsoft.Json.JsonIgnore]
        [XmlIgnore]
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(initialCount: 1, maxCount: 1);

#if NETSTANDARD2_0_OR_GREATER || NET50_OR_GREATER
        [System.Text.Json.Serialization.JsonIgnore]
#endif
        [Newtonsoft.Json.JsonIgnore]
        [XmlIgnore]
        public Guid Guid { get; set; }




        public string Title { get; set; }
        public string Description { get; set; } = "";
        public string Rpt { get; set; } = "";
        public StiType? Type { get; set; }
        public int Version { get; set; } = 100;
        public Document? Document { get; set; }
        public DateTime LastUpdate { get; set; } = DateTime.Now;

        private List<ReportGeneratorDetBusiness>? _detList;
        public List<ReportGeneratorDetBusiness>? DetList
        {
            get { return _detList; }
            set
            {
                _detList = value;

            }
        }



#if NETSTANDARD2_0_OR_GREATER || NET50_OR_GREATER
        [System.Text.Json.Serialization.JsonIgnore]
#endif
        [Newtonsoft.Json.JsonIgnore]
        [XmlIgnore]
#pragma warning restore CS8618 // Non-nullable field must contain a non-null value when exiting constructor. Consider adding the 'required' modifier or declaring as nullable.
        public string? ContextGuid { get; set; }




        public bool IsChecked { get; set; } = false;
        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;

        public ReportGeneratorBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #region Get

        /// <returns>
        /// Returns:
        ///     The task object representing the asynchronous operation.
        /// </returns>
        public static async Task<ReportGeneratorBusiness?> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.ReportGenerator.GetAsync(guid, token, tranName);
        }
        #endregion Get

        /// <returns>
        /// Returns:
        ///     The task object representing the asynchronous operation.
        /// </returns>
        #region Save
        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            JaegerMonitor monitor = new(timeout: 60000);
            try
            {
                ReturnedSaveFuncInfo ret = new();
                ret.AddReturnedValue(await CheckValidationAsync());

                bool autoCommit = string.IsNullOrEmpty(tranName);
                if (autoCommit)
                {
                    tranName = Guid.NewGuid().ToString();
                }
                bool transactionHasBeenCreated = false;

                try
                {
                    using (SemaphoreUtil _ = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "ReportGeneratorBusiness/SaveAsync", 60000, token))
                    {
                        if (_.Token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }


                        if (autoCommit)
                        {
                            ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid!).GlobalDatabaseManager.BeginTransactionAsync(tranName));
                        }
                        transactionHasBeenCreated = true;
                        if (ret.HasError)
                        {
                            return ret;
                        }
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid!).CacheRepository.ReportGenerator.SaveAsync(this, tryCount, token, tranName));
                    }
                }
                catch (Exception ex)
                {

                    Log.Error(ex, "");
                    ret.AddReturnedValue(new ReturnedSaveFuncInfo(ex));
                }
                finally
                {
                    if (autoCommit && transactionHasBeenCreated)
                    {
                        ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid!, tranName, ret.HasError));

                    }
                }
                return ret;
            }
            finally
            {
                monitor?.Dispose();
            }

        }
        #endregion Save

        /// <returns>
        /// Returns:
        ///     The task object representing the asynchronous operation.
        /// </returns>
        #region SaveRange
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(CancellationToken token, IEnumerable<ReportGeneratorBusiness> lst, bool send2Server, Action<PercenteCompletedEventArgs>? percentCompleted = null)
        {
            ReturnedSaveFuncInfo ret = new();
            CancellationTokenSource invokeToken = new();
            CancellationToken invokeTkn;
            try
            {

                if (!(lst?.Any() ?? false))
                {
                    return ret;
                }
                int current = 0;
                foreach (var item in lst!)
                {
                    current++;
                    if (token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    ret.AddReturnedValue(await item.SaveAsync(token));

                    if (percentCompleted != null)
                    {
                        invokeToken?.Cancel();
                        invokeToken = new CancellationTokenSource(60000);
                        invokeTkn = invokeToken.Token;
                        percentCompleted(new PercenteCompletedEventArgs(lst.Count(), current, "", invokeTkn));
                    }

                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (percentCompleted != null)
                {
                    invokeToken?.Cancel();
                    invokeToken = new CancellationTokenSource(60000);
                    invokeTkn = invokeToken.Token;
                    Task.Run(() => { percentCompleted(new(lst?.Count() ?? 0, lst?.Count() ?? 0, "", invokeTkn)); });
                }
            }
            return ret;
        }

        #endregion SaveRange

        /// <returns>
        /// Returns:
        ///     The task object representing the asynchronous operation.
        /// </returns>
        #region Get


        public static async Task<IEnumerable<ReportGeneratorBusiness>?> GetAllAsync(
            string contextGuid, bool? status = true, CancellationToken token = default, string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.ReportGenerator.GetAllAsync(status, token, tranName);
        }

        /// <returns>
        /// Returns:
        ///     The task object representing the asynchronous operation.
        /// </returns>
        public static Task<List<ReportGeneratorBusiness>?> GetAllAsync(string contextGuid, ReportGeneratorFilter filter, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ReportGenerator.GetAllAsync(filter, token, tranName);

        }
        #endregion Get

        /// <exception cref="InvalidCastException"></exception>
        public static ReportGeneratorBusiness? Deserialize(string contextGuid, string data)
        {
            try
            {
                return (ReportGeneratorBusiness?)new XmlSerializer(new ReportGeneratorBusiness(contextGuid).GetType()).Deserialize(new StringReader(data));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }



        /// <returns>
        /// Returns:
        ///     The task object representing the asynchronous operation.
        /// </returns>
        #region Search
        public static async Task<List<ReportGeneratorBusiness>?> GetAllAsync(string contextGuid, string search, CancellationToken token, bool? status = true)
        {
            JaegerMonitor monitor = new(timeout: 60000);
            try
            {


                if (string.IsNullOrEmpty(search))
                {
                    search = "";
                }
                var lst = await GetAllAsync(contextGuid, status, token);
                if (status.HasValue)
                {
                    lst = lst?.Where(i => i.Status == status.Value);
                }

                var searchWords = Text.SplitString(search);
                if (searchWords?.Count > 0)
                {
                    foreach (var item in searchWords)
                    {
                        if (!string.IsNullOrEmpty(item) && item.Trim() != "")
                        {
                            lst = lst!.Where(x =>
                            x.Title.Contains(item) ||
                            (x.Description?.Contains(item) ?? false) ||
                            x.Rpt.Contains(item)
                            );
                        }
                    }
                }

                lst = lst?.OrderBy(o => o.Title)?.ToList();
                return token.IsCancellationRequested ? null : (lst?.ToList());

            }

            #region catch

            catch (OperationCanceledException e)
            {
                Log.Error(e, "");
                throw;
            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
                return new List<ReportGeneratorBusiness>() { };
            }

            #endregion catch
            finally
            {
                monitor?.Dispose();
            }
        }
        #endregion Search



        #region Remove
        /// <returns>
        /// Returns:
        ///     The task object representing the asynchronous operation.
        /// </returns>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(
            short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            JaegerMonitor monitor = new(timeout: 60000);
            try
            {
                ReturnedSaveFuncInfo ret = new();
                bool autoCommit = string.IsNullOrEmpty(tranName);
                if (autoCommit)
                {
                    tranName = Guid.NewGuid().ToString();
                }
                try
                {
                    if (autoCommit)
                    {
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid!).GlobalDatabaseManager.BeginTransactionAsync(tranName));
                    }
                    if (ret.HasError)
                    {
                        return ret;
                    }
                    Status = false;
                    ret.AddReturnedValue(await SaveAsync(token, tryCount: tryCount, tranName: tranName));
                }
                catch (Exception ex)
                {

                    Log.Error(ex, "");
                    ret.AddReturnedValue(new ReturnedSaveFuncInfo(ex));
                }
                finally
                {
                    if (autoCommit)
                    {
                        ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid!, tranName, ret.HasError));

                    }
                }
                return ret;
            }
            finally
            {
                monitor?.Dispose();
            }
        }
        #endregion Remove

        #region CheckValidation
        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync()
        {

            ReturnedSaveFuncInfo ret = new();
            try
            {
                if ((this?.Guid ?? Guid.Empty) == Guid.Empty)
                {
                    ret.AddError("شناسه تهی");
                }
                if (string.IsNullOrEmpty(this?.Title ?? ""))
                {
                    ret.AddError("عنوان گزارش را مشخص کنید");
                }
            }


            #region catch

            catch (Exception ex)
            {

                Log.Error(ex, "");
                ret.AddReturnedValue(new ReturnedSaveFuncInfo(ex));
            }

            #endregion catch

            return ret;

        }

        #endregion CheckValidation

#pragma warning restore IDE1006 // Naming Styles
#nullable disable
    }
}
