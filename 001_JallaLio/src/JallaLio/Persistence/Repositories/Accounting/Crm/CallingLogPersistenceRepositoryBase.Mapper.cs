/*
 * Nested mapper class that converts call-log data between the business object, the stored entity
 * and the report row. Each single-item MapAsync runs synchronously, fills the given destination or
 * a fresh one, and returns an already completed task. The list overloads hand each collection to
 * the PacketParser MapListAsync extension along with this mapper. Saving normalizes the record and
 * reading does not undo it, so a saved-then-read item need not equal the original; for example, a
 * Uuid of "" comes back null. All single-item paths share one error policy: cancellation passes
 * through, two connection-related messages become cancellation, and anything else is logged and
 * rethrown.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Mapping;
using EntityCache.Business.Crm;
using EntityCache.Business.Core;
using JallaLio.Entities.Accounting.Crm;
using EntityCache.Business.Crm.Report;
using PacketParser;
using System;
using PacketParser.Entities;
using JallaLio.Persistence.Repositories.Accounting.Crm;

namespace JallaLio.Persistence.Repositories.Accounting.Crm
{
    internal partial class CallingLogPersistenceRepositoryBase
    {
        /// <summary>
        /// Maps in three directions: business to entity, entity to business, and entity to report.
        /// Each returns null for a null source.
        /// </summary>
        class mapper :
            IItemAsyncMapper<CallingLog, CallingLogBusiness>,
            IItemAsyncMapper<CallingLogBusiness, CallingLog>,
            IItemAsyncMapper<CallingLog, CallingLogReportBusiness>
        {
            #region Mapper

            /// <summary>
            /// Business to entity, used before saving. When an existing entity is passed in, each
            /// field assigned below is overwritten in place. The method returns the same instance
            /// it filled.
            /// </summary>
            public Task<CallingLog> MapAsync(
                string contextGuid,
                CallingLogBusiness source,
                CallingLog destination = null, string tranName = "", CancellationToken token = default)
            {
                // The monitor is created before the mapping and disposed on every way out of the
                // block, including the early null return and rethrown exceptions.
                using (new JaegerMonitor())
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }

                        // On a supplied destination, any entity member not assigned below keeps
                        // its earlier value. On a new one, it keeps its default.
                        if (destination == null)
                            destination = new CallingLog();

                        destination.Modified = source.Modified;
                        // Null text fields are saved as empty strings; Message is copied as it is
                        // and can stay null.
                        destination.CallerIdNumber = source.CallerIdNumber ?? "";
                        destination.Rings = source.Rings;
                        destination.DialedNumber = source.DialedNumber ?? "";
                        destination.PickUpDateM = source.PickUpDateM;
                        destination.HangUpDateM = source.HangUpDateM;
                        destination.DateM = source.DateM;
                        // A null CoGuid stays null, and any other value, including Guid.Empty, is
                        // copied as is. The reverse mapping is what turns Guid.Empty into null.
                        destination.CoGuid = source.CoGuid == null ? (Guid?)null : source.CoGuid;
                        destination.ExGuid = source.ExGuid == null ? (Guid?)null : source.ExGuid;
                        destination.Status = source.Status;
                        destination.IsIncoming = source.IsIncoming;
                        destination.IsCompleteCall = source.IsCompleteCall;
                        destination.Description = source.Description ?? "";
                        destination.ServerStatus = source.ServerStatus;
                        destination.DeliveryDate = source.DeliveryDate;
                        destination.DeliveryId = source.DeliveryId;
                        destination.DeliveryMessage = source.DeliveryMessage ?? "";
                        destination.DeliveryShortMessage = source.DeliveryShortMessage ?? "";
                        destination.HostRefrenced = source.HostRefrenced ?? "";
                        destination.Version = source.Version;
                        destination.Message = source.Message;
                        
                        destination.StatusId = source.StatusId;
                        destination.CalcedCallerIdNumber = source.CalcedCallerIdNumber;
                        destination.CalcedDialedNumber= source.CalcedDialedNumber;
                        // The entity holds Duration as a short, so the value is narrowed here.
                        // Only durations in the range -32768 to 32767 are kept as given.
                        destination.Duration = (short)source.Duration;
                        destination.TafsilGuid = source.TafsilGuid;
                        // An empty Uuid becomes null so the key is not stored as an empty string.
                        destination.Uuid = string.IsNullOrEmpty(source.Uuid) ? null : source.Uuid;
                        
                        
                        // When no calculated number is given, the parsed dialed number is used,
                        // and failing that the parsed caller number. For example, CalcedNumber 0,
                        // dialed "abc" and caller "912" give 912.
                        destination.CalcedNumber = source.CalcedNumber;
                        // A zero or negative CalcedNumber counts as missing. The dialed number is
                        // tried first, so when both parse it wins: dialed "100" and caller "912"
                        // give 100.
                        if (destination.CalcedNumber <= 0 && source.DialedNumber.ParseToLong(0) > 0)
                        {
                            destination.CalcedNumber = source.DialedNumber.ParseToLong(0);
                        }
                        // This runs only if the dialed number did not give a positive value. If
                        // neither number parses above zero, CalcedNumber keeps the source's value,
                        // which may be 0 or negative.
                        if (destination.CalcedNumber <= 0 && source.CallerIdNumber.ParseToLong(0) > 0)
                        {
                            destination.CalcedNumber = source.CallerIdNumber.ParseToLong(0);
                        }

                        // DateUtc is always derived from DateM when saving, so any DateUtc value
                        // on the source is ignored.
                        destination.DateUtc = destination.DateM.ToUniversalTime();

                    }
                    catch (OperationCanceledException)
                    {
                        // Cancellation is caught first so that it reaches the caller without being
                        // logged.
                        throw;
                    }
                    catch (Exception e)
                    {
                        // Failures whose messages show a user cancel or a closed connection are
                        // turned into cancellation, so callers handle them like a cancel. Any
                        // other exception is logged and rethrown with its original stack by the
                        // bare throw.
                        if (e.Message.Contains("Operation cancelled by user.") ||
                            e.Message.Contains("Invalid operation. The connection is closed."))
                            throw new OperationCanceledException();
                        WebErrorLog.Instance.StartLog(e);
                        throw;
                    }
                    // Reached only when the source was not null, since the null case has already
                    // returned.
                    return Task.FromResult(destination);
                }
            }

            /// <summary>
            /// Entity to business, used after reading. ContextGuid is set through the BaseBusiness
            /// cast even on a supplied destination, so a reused object is bound to the caller's
            /// context.
            /// </summary>
            public Task<CallingLogBusiness> MapAsync(
                string contextGuid,
                CallingLog source,
                CallingLogBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using (new JaegerMonitor())
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }

                        if (destination == null)
                            destination = new CallingLogBusiness(contextGuid)

                            ;
                        ((BaseBusiness<CallingLogBusiness>)destination).ContextGuid = contextGuid;
                        // Duration and CalcedNumber are not copied back to the business item.
                        destination.Modified = source.Modified;
                        // Text fields are copied without any null handling. Since saving stores
                        // null text as "", a null CallerIdNumber comes back as "".
                        destination.CallerIdNumber = source.CallerIdNumber;
                        destination.Rings = source.Rings;
                        destination.DialedNumber = source.DialedNumber;
                        destination.PickUpDateM = source.PickUpDateM;
                        destination.HangUpDateM = source.HangUpDateM;
                        destination.DateM = source.DateM;
                        // Guid.Empty from the database becomes null on the business side.
                        destination.CoGuid = source.CoGuid == Guid.Empty ? (Guid?)null : source.CoGuid;
                        // ExGuid follows the same rule as CoGuid just above.
                        destination.ExGuid = source.ExGuid == Guid.Empty ? (Guid?)null : source.ExGuid;
                        destination.Status = source.Status;
                        destination.IsIncoming = source.IsIncoming;
                        destination.IsCompleteCall = source.IsCompleteCall;
                        destination.Description = source.Description;
                        destination.ServerStatus = source.ServerStatus;
                        destination.DeliveryDate = source.DeliveryDate;
                        destination.DeliveryId = source.DeliveryId;
                        destination.DeliveryMessage = source.DeliveryMessage;
                        destination.DeliveryShortMessage = source.DeliveryShortMessage;
                        destination.HostRefrenced = source.HostRefrenced;
                        destination.Version = source.Version;
                        // The Uuid stays null when the entity has none. Saving stores an empty
                        // Uuid as null, so "" does not survive a round trip.
                        destination.Uuid = source.Uuid;
                        // The stored DateUtc was computed from DateM with ToUniversalTime when the
                        // row was saved. ToUniversalTime treats a DateM of unspecified kind as
                        // local time.
                        destination.DateUtc = source.DateUtc;
                        destination.Message = source.Message;
                        destination.StatusId = source.StatusId;
                        destination.CalcedCallerIdNumber = source.CalcedCallerIdNumber;
                        destination.CalcedDialedNumber = source.CalcedDialedNumber;
                        destination.TafsilGuid = source.TafsilGuid;

                        
                        
                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception e)
                    {
                        if (e.Message.Contains("Operation cancelled by user.") ||
                            e.Message.Contains("Invalid operation. The connection is closed."))
                            throw new OperationCanceledException();
                        WebErrorLog.Instance.StartLog(e);
                        throw;
                    }
                    return Task.FromResult(destination);
                }
            }

            /// <summary>
            /// Entity to report row. Only the fields a call listing shows are copied; guids,
            /// Description and delivery data are left out. The result is returned from inside the
            /// try.
            /// </summary>
            public Task<CallingLogReportBusiness> MapAsync(
                string contextGuid,
                CallingLog source,
                CallingLogReportBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using (new JaegerMonitor())
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }

                        if (destination == null)
                            destination = new CallingLogReportBusiness()

                            ;
                        destination.Status = source.Status;
                        destination.IsIncoming = source.IsIncoming;
                        destination.IsCompleteCall = source.IsCompleteCall;
                        destination.Uuid = source.Uuid;
                        // This is the number that saving filled in from the dialed or caller
                        // number when none was given.
                        destination.CalcedNumber = source.CalcedNumber;
                        destination.CallerIdNumber = source.CallerIdNumber;
                        destination.DateM = source.DateM;
                        destination.DialedNumber = source.DialedNumber;
                        destination.PickUpDateM = source.PickUpDateM;
                        destination.HangUpDateM = source.HangUpDateM;
                        // Only the time of day is kept, so a call that crosses midnight loses its
                        // date part.
                        destination.HangUpTime = source.HangUpDateM == null
                            ? (TimeSpan?)null
                            : (TimeSpan?)source.HangUpDateM.Value.TimeOfDay;
                        // Pick-up time is cut down to time of day the same way. A pick-up at 23:58
                        // and a hang-up at 00:03 the next day give 23:58:00 and 00:03:00.
                        destination.PickUpTime = source.PickUpDateM == null
                            ? (TimeSpan?)null
                            : (TimeSpan?)source.PickUpDateM.Value.TimeOfDay;
                        destination.Version = source.Version;
                        destination.Rings = source.Rings;
                        destination.Message = source.Message;
                        destination.StatusId = source.StatusId;
                        // Starts with the translated "unknown" caller label until names are
                        // resolved.
                        destination.CallFromName = "ناشناس".GetTranslate();
                        // Returning inside the try means any failure building the label goes
                        // through the same error policy.
                        return Task.FromResult(destination);
                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception e)
                    {
                        // This uses the same message checks as the other two MapAsync methods:
                        // those two texts become cancellation, and anything else is logged and
                        // rethrown.
                        if (e.Message.Contains("Operation cancelled by user.") ||
                            e.Message.Contains("Invalid operation. The connection is closed."))
                            throw new OperationCanceledException();
                        WebErrorLog.Instance.StartLog(e);
                        throw;
                    }
                }
            }

            public Task<List<CallingLog>> MapListAsync(
                string contextGuid, IEnumerable<CallingLogBusiness> source, List<CallingLog> destination = null, string tranName = "", CancellationToken token = default)
            {
                // The token is not passed on to the list mapping, so cancellation is not checked
                // per item.
                return
                    source.MapListAsync(contextGuid, this, destination, tranName:tranName);
            }

            /// <summary>
            /// Passing this mapper lets the element types select which of its three mapper
            /// interfaces the extension uses, here entity to business.
            /// </summary>
            public Task<List<CallingLogBusiness>> MapListAsync(
                string contextGuid,  IEnumerable<CallingLog> source, List<CallingLogBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return
                    source.MapListAsync(contextGuid, this, destination, tranName:tranName);
            }

            /// <summary>
            /// Entity to report rows. As with the other two list overloads, contextGuid and
            /// tranName are forwarded to the extension.
            /// </summary>
            public Task<List<CallingLogReportBusiness>> MapListAsync(
                string contextGuid, IEnumerable<CallingLog> source, List<CallingLogReportBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return
                    source.MapListAsync(contextGuid, this, destination, tranName:tranName);
            }

            #endregion

        }
    }
}
