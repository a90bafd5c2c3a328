/*
 * Queues file records for adding or removal in two per-instance lists, and saves given added and
 * removed sets through the cache repository of a context. The instance AddFileAsync and
 * RemoveFileAsync methods pass their own list to static overloads that do the work. The static
 * SaveAsync writes both sets in one transaction: added files are saved as they are, and removed
 * files have ClearFile called before the same range save. When no transaction name is given,
 * SaveAsync opens its own transaction and ends it in finally based on whether any error was
 * recorded.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Customers;
using EntityCache.Cache;
using EntityCache.Core;
using PacketParser.BusinessLayer;
using PacketParser.DataLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.ProcessJson;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Core
{
    public class BaseFileAttachmentBusiness
    {
        private List<FileInfoBusiness> _addedFileList = new List<FileInfoBusiness>();
        private List<FileInfoBusiness> _removedFileList = new List<FileInfoBusiness>();
        public Task AddFileAsync(FileInfoBusiness file)
        {
            return AddFileAsync(file, _addedFileList);
        }
        /// <summary>
        /// A null list throws, while a null file is ignored. Otherwise the file is appended, and
        /// since nothing awaits, a completed task is returned.
        /// </summary>
        internal static Task AddFileAsync(FileInfoBusiness file, List<FileInfoBusiness> addedList)
        {
            if (addedList == null)
                throw new NullReferenceException(nameof(addedList));

            try
            {
                if (file == null)
                    return Task.CompletedTask;

                addedList.Add(file);
                return Task.CompletedTask;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        public Task RemoveFileAsync(FileInfoBusiness file)
        {
            return RemoveFileAsync(file, _removedFileList);
        }
        /// <summary>
        /// Removal only records the file in the given list; nothing is deleted until SaveAsync
        /// handles the removed set.
        /// </summary>
        internal static Task RemoveFileAsync(FileInfoBusiness file, List<FileInfoBusiness> removedList)
        {
            if (removedList == null)
                throw new NullReferenceException(nameof(removedList));
            try
            {
                if (file == null)
                    return Task.CompletedTask;

                removedList.Add(file);
                return Task.CompletedTask;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// An empty tranName makes this method own a new transaction named by a fresh Guid. A
        /// supplied name joins the caller's transaction and leaves ending it to the caller.
        /// </summary>
        internal static async Task<ReturnedSaveFuncInfo> SaveAsync
(string contextGuid,
            IEnumerable<FileInfoBusiness> addedFiles,
            IEnumerable<FileInfoBusiness> removedFiles,
            CancellationToken token = default,
            string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
                // Returning here leaves transactionHasBeenCreated false, so finally does not call
                // TransactionDestiny for a transaction that failed to begin.
                if (ret.HasError)
                    return ret;

                transactionHasBeenCreated = true;
                if (addedFiles?.Any() == true)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IFileInfo.SaveRangeAsync(addedFiles, 1, token, tranName));

                if (ret.HasError)
                    return ret;

                // Removed files are not deleted. Each one is cleared and then saved through the
                // same SaveRangeAsync call used for added files.
                if (removedFiles?.Any() == true)
                {
                    foreach (var item in removedFiles)
                    {
                        item.ClearFile();
                    }

                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid)
                        .CacheRepository.IFileInfo.SaveRangeAsync(removedFiles, 1, token, tranName));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Exceptions are turned into errors on ret rather than rethrown, so finally sees
                // HasError as true.
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // The transaction is ended only when this method began it, with HasError deciding
                // its outcome for the whole batch.
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny
                        (contextGuid,
                        tranName, ret.HasError));

            }

            return ret;
        }
    }
}
