/*
 * Stores and reads account log rows through the shared persistence base class, which receives a
 * ContextHolder and uses the nested mapper in both directions. MapToDatabase and MapFromDatabase
 * both return the same mapper instance, which copies the log fields one by one between
 * AccountLogBusiness and AccountLog. Disposal clears that mapper before disposing the base, so
 * both mapping properties return null afterwards.
 */
using SharedAccEntityFramworkPersistence.Model;
using SharedAccEntityFramworkPersistence.Entities;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Coding;
using SharedAccEntityFramworkPersistence;
using System;
using System.Collections.Generic;
using PacketParser.Classes;
using PacketParser.Mapping;
using Microsoft.EntityFrameworkCore;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Coding;
using EntityCache.Core.Repository.Accounting.Coding;
using JallaLio.Persistence;
using Microsoft.Data.SqlClient;
using JallaLio;
using System.Threading;
using JallaLio.Model;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Microsoft.EntityFrameworkCore.Storage;
using Serilog;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Coding
{
    internal class AccountLogPersistenceRepository : PersistenceRepository<AccountLogBusiness, AccountLog>, IAccountLogRepository,
        IDisposable
    {
        #region Injected Properties

        /// <summary>
        /// Set on the first Dispose call so later calls return at once instead of disposing the
        /// base a second time.
        /// </summary>
        private bool _isDisposed = false;

        #endregion Injected Properties

        public override IItemAsyncMapper<AccountLog, AccountLogBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<AccountLogBusiness, AccountLog> MapToDatabase => Mapper;

        public override bool HasStatus => false; 

        public override bool HasModified => true;

        #region Constructor 

        /// <summary>
        /// One instance serves both directions because the nested class implements both mapper
        /// interfaces; it is the only state this repository adds to its base.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public AccountLogPersistenceRepository(ContextHolder db) : base(db)
        {

        }

        #endregion Constructor 

        /// <summary>
        /// Any exception during disposal is logged and swallowed, so callers never see it;
        /// _isDisposed is already true by then, so calling Dispose again does nothing.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (_isDisposed)
                {
                    return;
                }

                _isDisposed = true;
                Mapper = null;
                base.Dispose();

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #region Mapper

        /// <summary>
        /// Copies fields member by member with no lookups or I/O, so each single-item method
        /// finishes synchronously and wraps its result with Task.FromResult.
        /// </summary>
        private class mapper : PacketParser.Mapping.IItemAsyncMapper<AccountLogBusiness, AccountLog>,
            PacketParser.Mapping.IItemAsyncMapper<AccountLog, AccountLogBusiness>
        {
            public Task<AccountLog> MapAsync(string contextGuid, AccountLogBusiness source, AccountLog destination = null,
                string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source always maps to null, even when the caller passed a destination
                    // object.
                    if (source == null) {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // A supplied destination is filled in place and returned, so the caller's
                    // object is reused rather than replaced.
                    if (destination == null)
                        destination = new AccountLog();

                    destination.Guid = source.Guid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.Date = source.Date;
                    destination.NewAccount = source.NewAccount;
                    destination.OldAccount = source.OldAccount;
                    destination.DebuggerInfo = source.DebuggerInfo;
                    destination.Action = source.Action;
                    destination.Modified = source.Modified;
                    destination.AsGuid = source.AsGuid;
                    destination.AsType = source.AsType;
                }
                catch (Exception ex) 
                {
                    // Errors are logged and not rethrown; the destination comes back with whatever
                    // fields were copied before the failure.
                    Log.Error(ex, "");
                }

                return Task.FromResult(destination);
            }

            public Task<AccountLogBusiness> MapAsync(string contextGuid, AccountLog source, AccountLogBusiness destination = null,
                string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // A new business object is built with the context id, and ContextGuid is still
                    // assigned below so that a caller-supplied destination also takes the current
                    // context.
                    if (destination == null)
                        destination = new AccountLogBusiness(contextGuid);

                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.Date = source.Date;
                    destination.NewAccount = source.NewAccount;
                    destination.OldAccount = source.OldAccount;
                    destination.DebuggerInfo = source.DebuggerInfo;
                    destination.Action = source.Action;
                    destination.Modified = source.Modified;
                    destination.AsGuid = source.AsGuid;
                    destination.AsType = source.AsType;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }

                return Task.FromResult(destination);
            }

            /// <summary>
            /// List mapping is delegated to MapperUtilities, passing this mapper so each element
            /// goes through the matching MapAsync overload above.
            /// </summary>
            public Task<List<AccountLog>> MapListAsync(string contextGuid, IEnumerable<AccountLogBusiness> source,
                List<AccountLog> destination = null, string tranName = "", CancellationToken token = default)
            {
                return PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination,
                    tranName);
            }

            /// <summary>
            /// Same delegation for the database-to-business direction, with contextGuid handed on
            /// to every element.
            /// </summary>
            public Task<List<AccountLogBusiness>> MapListAsync(string contextGuid, IEnumerable<AccountLog> source,
                List<AccountLogBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination,
                    tranName);
            }
        }

        #endregion Mapper
    }
}
