/*
 * Backs attendance person repositories with a JallaLio.ContextHolder that is passed to the
 * constructor and kept in dbContext. Context and ContextGuid are read through that holder on every
 * access. Each overload that takes a tryCount calls the matching overload without it, so the retry
 * count is dropped. Dispose is guarded by a flag, so this repository disposes the holder only on
 * its first call.
 */
using EntityCache.Business.Attendance;
using EntityCache.Core;
using EntityCache.Core.Repository.Attendance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Runtime;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Attendance
{
    internal abstract class AttPersonPersistenceRepositoryBase : IAttPersonRepository
    {
        bool _isDisposed;
        /// <summary>
        /// Read through the holder each time, so it reflects whatever context the holder currently
        /// has; a null dbContext would raise a NullReferenceException here.
        /// </summary>
        public WebContextHolder Context => dbContext.Context;
        /// <summary>
        /// Yields null instead of throwing when the holder has no Context.
        /// </summary>
        public string ContextGuid => Context?.Guid;

        /// <summary>
        /// Assigned only by the constructor, which does not check it for null.
        /// </summary>
        public JallaLio.ContextHolder dbContext { get; private set; }

        public bool IsDisposed => _isDisposed;

        internal AttPersonPersistenceRepositoryBase(JallaLio.ContextHolder db)
        {
            dbContext = db;
        }


        /// <summary>
        /// Virtual so a derived repository can supply its own count; this base version throws
        /// NotImplementedException.
        /// </summary>
        public virtual Task<int> CountInDepartmentAsync(Guid departmentGuid, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public void Dispose()
        {
            try
            {
                if (_isDisposed) return;
                // The flag is set before the holder is disposed, so a later call returns early
                // even if that dispose threw.
                _isDisposed = true;
                // The holder is disposed as the other repositories dispose theirs; an exception
                // is logged and never propagated out of Dispose.
                dbContext?.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// tryCount is not used; the call goes straight to the overload below.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName) => DeleteRangeAsync(items, token, tranName);
        public Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public AttPersonBusiness Get(Guid guid, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<IEnumerable<AttPersonBusiness>> GetAllAsync(bool? status, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }
        public Task<IEnumerable<AttPersonBusiness>> GetAllAsync(CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Virtual, like CountInDepartmentAsync, so a derived class can replace this throwing
        /// lookup.
        /// </summary>
        public virtual Task<AttPersonBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<AttPersonBusiness> GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// As with DeleteRangeAsync, this overload ignores tryCount.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName) => KeepRangeAsync(items, token, tranName);
        public Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, short tryCount, CancellationToken token, string tranName) => RemoveAsync(guid, token, tranName);
        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> SaveAsync(AttPersonBusiness item, short tryCount, CancellationToken token, string tranName) => SaveAsync(item, token, tranName);
        public Task<ReturnedSaveFuncInfo> SaveAsync(AttPersonBusiness item, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<AttPersonBusiness> items, short tryCount, CancellationToken token, string tranName) => SaveRangeAsync(items, token, tranName);
        public Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<AttPersonBusiness> items, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public void ResetCache()
        {
            throw new NotImplementedException();
        }
    }
}
