/*
 * Translates CallingLogDetail records between the business object and the persistence entity. Both
 * directions return null for a null source, reuse a supplied destination or build a new one, and
 * copy the same call fields: the insert, pick-up and hang-up dates, Modified, Status, the from and
 * to numbers and names, Description, LinkedId, Uuid, Rings and Version. No Guid field is copied in
 * either direction. Writing to the entity turns an empty CashierGuid into null; reading copies it
 * back as stored. The write direction sorts cancellations from real errors and logs only the
 * latter, while the read direction logs every failure; both rethrow.
 */
using EntityCache.Business.Crm.Calling;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Accounting.Crm;
using EntityCache.Entities;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Mapping;
using PacketParser.Parsers;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Crm;
using SharedAccEntityFramworkPersistence.Persistence;
using System;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core.Repository.Accounting.Coding;
using EntityCache.Core.Repository.Accounting.Result;
using EntityCache.Core.Repository.Accounting.Master;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Coding;
using JallaLio.Persistence;
using EntityCache.Business.Accounting.Coding;
using PacketParser.Entities.Interfaces.Accounting;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Crm
{
    internal class CallingLogDetailPersistenceRepository : JallaLio.Persistence.PersistenceNoGuidRepository<CallingLogDetailBusiness, CallingLogDetail>, ICallingLogDetailRepository
    {
        #region Mapping
        public class mapper : IItemAsyncMapper<CallingLogDetailBusiness, CallingLogDetail>,
                              IItemAsyncMapper<CallingLogDetail, CallingLogDetailBusiness>
        {
            /// <summary>
            /// Business to entity. The work runs synchronously and returns a completed task.
            /// </summary>
            public Task<CallingLogDetail> MapAsync(string contextGuid, CallingLogDetailBusiness source, CallingLogDetail destination = default, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        // A supplied destination is ignored for a null source, and null comes
                        // back.
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                    {
                        destination = new CallingLogDetail();
                    }
                    // Guid.Empty is written as null. Any other value, such as an actual cashier
                    // guid, is copied unchanged.
                    if (source.CashierGuid == Guid.Empty) destination.CashierGuid = null;
                    else destination.CashierGuid = source.CashierGuid;

                    // Every remaining field is copied one to one onto the new or reused entity.
                    destination.DateInsert = source.DateInsert;
                    destination.PickUpDateM = source.PickUpDateM;
                    destination.HangUpDateM = source.HangUpDateM;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.CallFrom_Number = source.CallFrom_Number;
                    destination.CallTo_Number = source.CallTo_Number;
                    destination.CallFrom_Name = source.CallFrom_Name;
                    destination.CallTo_Name = source.CallTo_Name;
                    destination.Description = source.Description;
                    destination.LinkedId = source.LinkedId;
                    destination.Uuid = source.Uuid;
                    destination.Rings = source.Rings;
                    destination.Version = source.Version;
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    // Cancellations pass straight through, unlogged and unwrapped.
                    throw;
                }
                catch (Exception exp)
                {
                    // An exception whose message contains this text is replaced by a plain
                    // OperationCanceledException without logging, so callers see a cancellation.
                    // The original exception and its stack trace are dropped.
                    if (exp.Message.Contains("Operation cancelled by user."))
                    {
                        throw new OperationCanceledException();
                    }
                    else
                    {
                        WebErrorLog.Instance.StartLog(exp);
                    }
                    // Every other exception is logged first and then rethrown by a bare throw,
                    // which keeps its original stack trace.
                    throw;
                }
            }

            /// <summary>
            /// Entity to business. This direction has no separate cancellation handling, so a
            /// cancellation is logged like any other error before it is rethrown.
            /// </summary>
            public Task<CallingLogDetailBusiness> MapAsync(string contextGuid, CallingLogDetail source, CallingLogDetailBusiness destination = default, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                    {
                        // New objects get contextGuid through the constructor, and the assignment
                        // below sets it on a supplied destination too.
                        destination = new CallingLogDetailBusiness(contextGuid);
                    }
                    destination.ContextGuid = contextGuid;
                    // Copied as is, with no conversion back from null; this is the reverse of the
                    // write direction.
                    destination.CashierGuid = source.CashierGuid;
                    destination.DateInsert = source.DateInsert;
                    destination.PickUpDateM = source.PickUpDateM;
                    destination.HangUpDateM = source.HangUpDateM;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.CallFrom_Number = source.CallFrom_Number;
                    destination.CallTo_Number = source.CallTo_Number;
                    destination.CallFrom_Name = source.CallFrom_Name;
                    destination.CallTo_Name = source.CallTo_Name;
                    destination.Description = source.Description;
                    destination.LinkedId = source.LinkedId;
                    destination.Uuid = source.Uuid;
                    destination.Rings = source.Rings;
                    destination.Version = source.Version;
                }
                catch (Exception exp)
                {
                    // Logged and rethrown unchanged, so the caller still sees the failure.
                    WebErrorLog.Instance.StartLog(exp);
                    throw;
                }
                return Task.FromResult(destination);

            }




        }

        #endregion


    }
}
