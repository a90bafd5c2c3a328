/*
 * Represents an advertising department that can serialize itself, with chat settings kept as JSON
 * strings and a visitor list that is loaded lazily. Reads, name checks, status changes and saves
 * go to the department repository from `ClsCache.GetCache`. `SaveAsync(categories)` writes the
 * department's categories, then its visitors, then the department itself. All three share one
 * transaction and stop at the first error. A search overload filters the cached list by title
 * words and sorts it by `Title`.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Advertise;
using PacketParser.Settings.Advertise;
using Serilog;
// ReSharper disable MemberCanBePrivate.Global

namespace EntityCache.Business.Advertise
{
    public class AdvDepartmentBusiness : Serializable<AdvDepartmentBusiness>, IAdvDepartment, IHasContext, IHasJustGuid
    {
        private string _chatData;
        private string _chatCityData;
        private AdvDepartmentChatList _chatInfo;
        private AdvDepartmentChatCity _chatCityInfo;

        private List<VisitorBusiness> _visitorList;

        public Guid    Guid                      { get; set; }
        public string  Title                     { get; set; }
        public AdvDepartmentChatList  ChatList
        {
            get
            {
                // The JSON is parsed on first read and kept in `_chatInfo`. A later change to
                // `ChatData` does not clear it, so the earlier parsed object is still returned. An
                // empty `ChatData` gives null.
                return string.IsNullOrEmpty(ChatData) ? null :
                    _chatInfo ?? (_chatInfo = Json.FromJson<AdvDepartmentChatList>(ChatData));
            }
            // The setter discards values, so `ChatList` can only change through `ChatData`.
            set { }
        }
        public string  ChatData
        {
            get => _chatData;
            set => _chatData = value.FixString();
        }
        public bool    IsSendChat                { get; set; }
        public string  Description               { get; set; }
        public int     ChatCount                 { get; set; }

        public AdvDepartmentChatCity  ChatCity
        {
            get
            {
                // Works like `ChatList`: parsed once into `_chatCityInfo` from `ChatCityData`,
                // with null for empty data.
                return string.IsNullOrEmpty(ChatCityData) ? null :
                    _chatCityInfo ?? (_chatCityInfo = Json.FromJson<AdvDepartmentChatCity>(ChatCityData));
            }
            set { }
        }

        public string  ChatCityData
        {
            get => _chatCityData;
            set => _chatCityData = value.FixString();
        }


        public async Task<List<VisitorBusiness>> GetVisitorListAsync(string tranName)
        {
            // The list is reloaded when it is null or empty. A department with no visitors
            // therefore queries `VisitorBusiness.GetAllAsync` with this department's `Guid` on
            // every call.
            if (_visitorList == null || _visitorList.Count <= 0)
                _visitorList = await VisitorBusiness.GetAllAsync(ContextGuid, Guid, tranName );
            return _visitorList;
        }

        public void SetVisitList(List<VisitorBusiness> value)
        {
            // Replaces the cached list. Passing null or an empty list makes the next
            // `GetVisitorListAsync` reload it.
            _visitorList = value;
        }

        public string ContextGuid { get; set; }
        /// <summary>
        /// Defaults to the time the object was constructed.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;

        public AdvDepartmentBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        
        public static Task<IEnumerable<AdvDepartmentBusiness>> GetAllAsync(string contextGuid, bool? status = true
            , CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IAdvDepartment.GetAllAsync(status, token, tranName);
        }

        public static async Task<AdvDepartmentBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default
            , string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.IAdvDepartment.GetAsync(
                guid, token, tranName);
        }

        // ------------------------------------------------------
        public static async Task<List<AdvDepartmentBusiness>> GetAllAsync(string contextGuid, string search, CancellationToken token
            , bool? status = true)
        {
            try
            {
                if (string.IsNullOrEmpty(search))
                    search = "";
                //----------------------
                var fList = await GetAllAsync(contextGuid, status, token);
                // The search is split on spaces and a set of punctuation marks, including
                // Arabic-script question mark and comma. Each non-blank word adds its own `Where`,
                // so a title must contain every word. For example, "red car" keeps "red car sale"
                // but drops "car". If no words result, every row from the status-filtered list is
                // returned.
                var words = search.SplitString(" /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:");
                if (words?.Count > 0)
                    foreach (var item in words)
                        if (!string.IsNullOrEmpty(item) && item.Trim() != "")
                            fList = fList?.Where(x =>
                                (x.Title.Contains(item)));
                //-------------
                fList = fList?.OrderBy(o => o.Title)?.ToList();

                // Cancellation yields null, both when the token is found set here and when an
                // `OperationCanceledException` is thrown. Other exceptions are logged and
                // rethrown.
                return token.IsCancellationRequested ? null : fList?.ToList();
            }
            catch (OperationCanceledException)
            {
                return null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public static Task<bool> CheckNameAsync(string contextGuid, string name, Guid guid, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IAdvDepartment.CheckNameAsync(name, guid, tranName);
        }

        public static async Task<ReturnedSaveFuncInfo>  ChangeStatusAsync(string contextGuid, EnSystem system, Guid guid,
            bool status, short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            //--------------------------------
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AdvDatabaseManager.BeginTransactionAsync(tranName));
                // The row is looked up without the transaction name.
                var row = await GetAsync(contextGuid, guid, token);
                // A missing row adds an error and returns, and `finally` then settles an owned
                // transaction as failed.
                if (row == null)
                {
                    ret.AddError(system, "Object is Null", "obj");
                    return ret;
                }
                
                // The status is changed on the loaded row, not on a fresh object, so the other
                // field values are kept when it is saved.
                row.Status = status;
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IAdvDepartment.SaveAsync(row, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
            }
            return ret;
        }
        /// <summary>
        /// Saves in a fixed order: categories, visitors, then the department. Each early return on
        /// error still passes through `finally`, so an owned transaction is settled with `HasError`
        /// true.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(List<DepartmentCategoryBusiness> categories, 
            short tryCount = 10, CancellationToken token = default
            , string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            //-------------------------------
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AdvDatabaseManager.BeginTransactionAsync(tranName));
                transactionHasBeenCreated = true;
                // Categories are saved with this department's `Guid`, which links them to it.
                ret.AddReturnedValue( await DepartmentCategoryBusiness.SaveRangeAsync(ContextGuid, 
                    categories, this.Guid, tryCount, token, tranName) );
                if (ret.HasError)
                    return ret;
                
                // The visitor save runs in the same transaction, and tryCount is fixed at 10 rather
                // than the caller's value.
                ret.AddReturnedValue(await SaveRangeAsync(ContextGuid, await GetVisitorListAsync(tranName), false, 10, token, tranName));
                if (ret.HasError)
                    return ret;
                
                // The department row is written only after both dependent saves have succeeded.
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IAdvDepartment.SaveAsync(this, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }
        
        /// <summary>
        /// Null or empty input returns an empty result. This method begins no transaction of its
        /// own and does not stop at a failing item: every visitor is tried, and all results are
        /// merged into `ret`.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(string contextGuid, List<VisitorBusiness> Lst, 
            bool awit4Send = false, short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (Lst == null || !Lst.Any())
                    return ret;
                foreach (var item in Lst)
                    ret.AddReturnedValue(await item.SaveAsync(true, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Looks a department up by its name instead of its `Guid`.
        /// </summary>
        public static Task<AdvDepartmentBusiness> GetAsync(string contextGuid, string depName, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IAdvDepartment.GetAsync(depName, tranName);
        }
    }
}
