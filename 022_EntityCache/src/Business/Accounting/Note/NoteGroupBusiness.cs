/*
 * Business object for note groups, which form a tree where each group names its parent through
 * ParentGuid and is stored per context in the repository reached through ClsCache.GetCache. The
 * static readers pass straight through to that repository. SaveAsync and RemoveAsync share one
 * static semaphore. When the caller gives no transaction name, each opens its own transaction and
 * hands the final error state to ClsCache.TransactionDestiny. Removal is soft: groups get Status
 * false and are saved again, not deleted. Failures are collected in a ReturnedSaveFuncInfo rather
 * than thrown, except for a null group passed to RemoveAsync.
 */
using EntityCache.Core;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Entities.Interfaces.Accounting.Note;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Note
{
    public class NoteGroupBusiness : Serializable<NoteGroupBusiness>, INoteGroup, PacketParser.Entities.Interfaces.IHasContext, PacketParser.Entities.Interfaces.IHasJustGuid
    {
        #region Prop
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public Guid ParentGuid { get; set; }
        public string Name { get; set; }
        public bool Status { get; set; }
        /// <summary>
        /// Set by the constructor and used by the instance methods to pick the cache; the static
        /// methods take the context as a parameter instead.
        /// </summary>
        public string ContextGuid { get; set; }
        #endregion

        #region  Cnstr
        public NoteGroupBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        #endregion

        #region Static
        /// <summary>
        /// Static, so it is shared by every instance and every context. With a count of 1, at most
        /// one SaveAsync or RemoveAsync body holds it at a time in the process.
        /// </summary>
        static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// The cast to INoGuidRepository selects the GetAllAsync overload that takes no parent
        /// filter.
        /// </summary>
        public static Task<IEnumerable<NoteGroupBusiness>> GetAllAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            return ((INoGuidRepository<NoteGroupBusiness>)ClsCache.GetCache(contextGuid).CacheRepository.NoteGroupRepository).GetAllAsync(token, tranName);
        }

        /// <summary>
        /// Returns the groups whose ParentGuid equals parentGuid. RemoveAsync uses it to find the
        /// direct children of a group.
        /// </summary>
        public static Task<List<NoteGroupBusiness>> GetAllAsync(string contextGuid, Guid parentGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.NoteGroupRepository.GetAllAsync(parentGuid, token, tranName);
            
        }

        public static Task<NoteGroupBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.NoteGroupRepository.GetAsync(guid, token, tranName);
            
        }

        /// <summary>
        /// CheckValidationAsync treats any non-null result as a duplicate name.
        /// </summary>
        public static Task<NoteGroupBusiness> CheckNameAsync(string contextGuid, Guid guid, string Name, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.NoteGroupRepository.CheckNameAsync(guid, Name, token, tranName);
            
        }
        #endregion

        #region Business
        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token = default, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            // An empty tranName means this call owns the transaction: it makes a fresh Guid name,
            // begins the transaction, and ends it in finally. A caller-supplied name joins that
            // transaction and leaves it open.
            bool autoTran = string.IsNullOrEmpty(tranName);

            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;

            try
            {
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "NoteGroupBusiness/SaveAsync", 60000, token))
                {
                    // if operation cannciled
                    if (dis.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }

                    // create transaction if not exist
                    if (autoTran)
                    {
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, 60000));
                    }
                    // This flag is set only after the guard was passed and the token was not
                    // cancelled. An early cancel or an exception from GaurdAsync therefore skips
                    // TransactionDestiny, since no transaction was begun.
                    transactionHasBeenCreated = true;

                    ret.AddReturnedValue(await CheckValidationAsync(token, tranName));

                    // On validation errors the repository save is skipped, but finally still runs
                    // and passes HasError true for the owned transaction.
                    if (ret.HasError)
                    {
                        return ret;
                    }

                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.NoteGroupRepository.SaveAsync(this, tryCount, token, tranName));
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                // Recording the exception makes HasError true, so finally ends the transaction in
                // its error state.
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                }
            }



            return ret;
        }

        /// <summary>
        /// Soft-deletes a group and its direct children inside one guarded transaction. For
        /// example, with three children where the second save fails, the loop returns after the
        /// second, so the third child and the master are never saved. TransactionDestiny then
        /// receives HasError true.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> RemoveAsync(string contextGuid, NoteGroupBusiness masterNote, CancellationToken token = default, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            if (masterNote == null)
            {
                // This is the only input failure that is thrown instead of reported in the result.
                throw new ArgumentNullException(nameof(masterNote));
            }

            bool autoTran = string.IsNullOrEmpty(tranName);

            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;

            try
            {
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "NoteGroupBusiness/RemoveAsync", 60000, token))
                {
                    // if operation cannciled
                    if (dis.Token.IsCancellationRequested)
                    {
                        return res.AddErrorTokenIsCancelled();
                    }

                    // create transaction if not exist
                    if (autoTran)
                    {
                        res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, 60000));
                    }
                    transactionHasBeenCreated = true;

                    // Only direct children are loaded. Deeper descendants are left unchanged by
                    // this method.
                    var lst = await GetAllAsync(contextGuid, masterNote.Guid, token, tranName);

                    if (lst != null && lst.Any())
                    {
                        foreach (var item in lst)
                        {
                            if (item != null)
                            {
                                item.Status = false;
                                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.NoteGroupRepository.SaveAsync(item, tryCount, token, tranName));

                            }
                            // The error state is checked after every child, so the first failing
                            // save stops the loop.
                            if (res.HasError)
                            {
                                return res;
                            }
                        }
                    }
                    if (res.HasError)
                    {
                        return res;
                    }
                    // The master is saved last, and only when every child save succeeded.
                    masterNote.Status = false;
                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.NoteGroupRepository.SaveAsync(masterNote, tryCount, token, tranName));
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                {
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError));
                }
            }



            return res;
        }

        /// <summary>
        /// Unlike SaveAsync and RemoveAsync, this takes no semaphore and opens no transaction; it
        /// works inside whatever tranName the caller passes. Each item is reloaded by Guid, so the
        /// stored copy is changed rather than the object in lst. A missing item stops the run, and
        /// items saved before it keep their new status. A null lst throws inside the try, and the
        /// exception is recorded in the result.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ChangeChildsStatusAsync(string contextGuid, EnSystem system, List<NoteGroupBusiness> lst, bool status, short tryCount = 10, CancellationToken token = default, string tranName = null)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            try
            {
                foreach (var item in lst)
                {

                    // tranName defaults to null here, so it is turned into an empty string for the
                    // lookup. SaveAsync below still receives the original value.
                    var res = await GetAsync(contextGuid, item.Guid, token, tranName ?? "");
                    if (res == null)
                    {
                        // This error is tagged with the caller's system and returned at once, so
                        // later items in lst are never read.
                        ret.AddError(system, "Object is Null", "obj");
                        return ret;
                    }

                    res.Status = status;
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.NoteGroupRepository.SaveAsync(res, tryCount, token, tranName));
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// Passes straight through to the repository's child count for groupGuid.
        /// </summary>
        public static Task<int> CountGroupChildsAsync(string contextGuid, Guid groupGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.NoteGroupRepository.CountGroupChildsAsync(groupGuid, token, tranName);
        }
        #endregion

        #region Privates
        /// <summary>
        /// An inactive group skips every check, which lets soft-deleted groups save even with an
        /// empty or duplicate name. For active groups, all checks run and every error is collected
        /// rather than stopping at the first. For example, an empty Name with Guid equal to
        /// ParentGuid yields two errors.
        /// </summary>
        async Task<ReturnedSaveFuncInfo> CheckValidationAsync(CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                if (Status == false)
                {
                    return res;
                }

                if (string.IsNullOrEmpty(Name))
                {
                    await res.AddErrorAsync("عنوان گروه را وارد نمایید", "");
                }

                // The duplicate check runs only for a non-empty name, so an empty Name produces
                // just the one error above.
                if (!string.IsNullOrEmpty(Name))
                {
                    if ((await CheckNameAsync(ContextGuid, Guid, Name, token, tranName)) != null)
                    {
                        await res.AddErrorAsync("عنوان گروه تکراری می باشد", "");
                    }
                }

                // The Guid.Empty test lets a new group whose Guid and ParentGuid are both still
                // empty pass. A saved group that names itself as its parent is rejected.
                if (Guid != Guid.Empty && Guid == ParentGuid)
                {
                    await res.AddErrorAsync("گروه و زیرگروه نمی توانند یکسان باشند", "");
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                // An exception, such as a failing name lookup, is recorded as an error so
                // SaveAsync stops before the repository save.
                res.AddReturnedValue(ex);
            }
            return res;
        }
        #endregion
    }
}
