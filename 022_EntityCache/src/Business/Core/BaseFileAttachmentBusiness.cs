/*
 * Collects file attachments to add or remove, and persists such sets through the context's
 * file-info cache repository. The instance methods append to private lists by delegating to
 * internal static overloads that take the target list, so the same logic serves any list.
 * SaveAsync opens a transaction on the global database manager when none is named, saves the added
 * files and then saves the removed files after clearing each one. It stops at the first error, and
 * resolves the owned transaction in finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core;
using PacketParser.BusinessLayer;

namespace EntityCache.Business.Core
{
    public class BaseFileAttachmentBusiness
    {
        /// <summary>
        /// Pending additions and removals for this instance; entries are only appended, so adding
        /// the same file twice keeps both entries.
        /// </summary>
        private List<FileInfoBusiness> _addedFileList = new List<FileInfoBusiness>();
        private List<FileInfoBusiness> _removedFileList = new List<FileInfoBusiness>();
        public Task AddFileAsync(FileInfoBusiness file)
        {
            return AddFileAsync(file, _addedFileList);
        }

        internal static Task AddFileAsync(FileInfoBusiness file, List<FileInfoBusiness> addedList)
        {
            // A null list throws, carrying the parameter name as its message; a null file is
            // ignored and a completed task is returned.
            if (addedList is null) { throw new NullReferenceException(nameof(addedList)); }

            try
            {
                if (file is null) return Task.CompletedTask;

                addedList.Add(file);
                return Task.CompletedTask;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                throw;
            }
        }

        public Task RemoveFileAsync(FileInfoBusiness file)
        {
            return RemoveFileAsync(file, _removedFileList);
        }

        internal static Task RemoveFileAsync(FileInfoBusiness file, List<FileInfoBusiness> removedList)
        {
            if (removedList is null) { throw new NullReferenceException(nameof(removedList)); }

            try
            {
                // Same rule as for additions: a null file changes nothing.
                if (file is null) return Task.CompletedTask;

                removedList.Add(file);
                return Task.CompletedTask;

            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                throw;
            }
        }


        internal static async Task<ReturnedSaveFuncInfo> SaveAsync(string contextGuid, IEnumerable<FileInfoBusiness> addedFiles, IEnumerable<FileInfoBusiness> removedFiles, CancellationToken token = default, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            // An empty tranName means this call owns the transaction; a given name joins the
            // caller's and is not resolved here.
            if (autoTran) { tranName = Guid.NewGuid().ToString(); }

            var ret = new ReturnedSaveFuncInfo { };
            // Stays false when BeginTransactionAsync reports an error, because the method returns
            // before setting it; finally then has no opened transaction to resolve.
            var transactionHasBeenCreated = false;

            try
            {

                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid)
                        .GlobalDatabaseManager
                        .BeginTransactionAsync(tranName));
                }

                if (ret.HasError)
                {
                    return ret;
                }
                transactionHasBeenCreated = true;

                // A null or empty set is skipped without calling the repository.
                if (addedFiles?.Any() == true)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid)
                        .CacheRepository
                        .IFileInfo
                        .SaveRangeAsync(addedFiles, 1, token: token, tranName: tranName));
                }

                // If saving added files failed, removed files are not processed; finally still
                // resolves the owned transaction with HasError true.
                if (ret.HasError)
                {
                    return ret;
                }

                if (removedFiles?.Any() == true)
                {

                    // Removal is persisted by calling ClearFile on each passed item and saving the
                    // records again, not by deleting them, so the caller's objects are changed.
                    foreach (var item in removedFiles)
                    {
                        item.ClearFile();
                    }

                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid)
                        .CacheRepository
                        .IFileInfo
                        .SaveRangeAsync(removedFiles, 1, token: token, tranName: tranName));
                }


            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                // Both flags are needed: a caller-named transaction belongs to the caller, and a
                // transaction that failed to begin was never opened.
                if (autoTran && transactionHasBeenCreated)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, true));
                }
            }

            return ret;
        }


    }
}
