/*
 * Maps call-log records between cached business objects and web transfer objects, and maps
 * call-log report rows the same way. Business to web is the only direction that does more than
 * copy fields. It awaits lookups on the source for the caller's name, the extension line and the
 * Co line, and it fetches the detail rows that share the call's Uuid. It then maps those through
 * CallingLineMapper and CallingLogDetailMapper. The other overloads copy scalar fields and wrap
 * the result in a Task. Every overload returns null for a null source, and logs and then rethrows
 * any exception.
 */
using EntityCache.Business;
using EntityCache.Business.Crm;
using EntityCache.Business.Crm.Calling;
using EntityCache.Business.Crm.Report;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PacketParser.Filters.Crm;

namespace EntityCache.Mapping.BusinessMappers.Crm.Calling
{
    public class CallingLogMapper : IItemAsyncMapper<CallingLogBusiness, WebCallingLog>
                                    , IItemAsyncMapper<CallingLogBusiness, CallingLogBusiness>
                                    , IItemAsyncMapper<WebCallingLog, CallingLogBusiness>
                                    , IItemAsyncMapper<CallingLogReportBusiness, WebCallingLogReport>
                                    , IItemAsyncMapper<WebCallingLogReport, CallingLogReportBusiness>
    {
        /// <summary>
        /// A single shared instance. The class has no fields, so concurrent callers do not
        /// interfere with each other through it.
        /// </summary>
        public static CallingLogMapper Instance { get; private set; } = new CallingLogMapper();

        /// <summary>
        /// Builds the full web view of one call. The scalar fields are copied first, then the
        /// related data is awaited one piece after another: name lookup, extension, Co line, and
        /// detail rows. The web object's existing Extension, Co and ListCallingLogDetail are passed
        /// to the nested mappers as their destination argument.
        /// </summary>
        public async Task<WebCallingLog> MapAsync(string contextGuid, CallingLogBusiness source, WebCallingLog destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                if (destination == null)
                    destination = new WebCallingLog();

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.CallerIdNumber = source.CallerIdNumber;
                destination.Rings = source.Rings;
                destination.DialedNumber = source.DialedNumber;
                destination.PickUpDateM = source.PickUpDateM;
                destination.HangUpDateM = source.HangUpDateM;
                destination.DateM = source.DateM;
                destination.CoGuid = source.CoGuid;
                destination.ExGuid = source.ExGuid;
                destination.Status = source.Status;
                destination.IsIncoming = source.IsIncoming;
                destination.IsCompleteCall = source.IsCompleteCall;
                destination.Description = source.Description;
                destination.DateSh = source.DateSh;
                destination.Version = source.Version;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.CalcedNumber = source.CalcedNumber;
                destination.Uuid = source.Uuid;
                // The name lookup runs under the CRM system with the caller's transaction name and
                // token. Its result is counted and then read again on the next line, so the
                // sequence is enumerated twice.
                var cuses = await source.GetTafsilNumberAsync(EnSystem.CRM, tranName, token);
                // With no match, the fixed placeholder name is used. When more than one record
                // matches, the first record's name is used.
                destination.FullName = cuses.Count() == 0 ? "ناشناس" : cuses.FirstOrDefault().FullName;

                // GetExtentionAsync is awaited first. Its result goes to CallingLineMapper
                // together with the current Extension, and whatever that mapper returns replaces
                // Extension.
                destination.Extension = await CallingLineMapper.Instance.MapAsync(contextGuid, await source.GetExtentionAsync(token), destination.Extension, tranName, token);

                // With no Co reference, no lookup is made and Co gets an empty line object. For
                // example, CoGuid null becomes Guid.Empty through ??, the test is true, and a new
                // WebCallingLine is assigned. Only a non-empty Guid triggers GetCoAsync.
                if ((source.CoGuid ?? Guid.Empty) == Guid.Empty)
                    destination.Co = new WebCallingLine();
                else
                    destination.Co = await CallingLineMapper.Instance.MapAsync(contextGuid, await source.GetCoAsync(tranName, token), destination.Co, tranName, token);

                // The details are the rows whose linkedId equals this call's Uuid. If Uuid is null
                // or unmatched, the resulting list depends on what GetAllAsync returns.
                // GetAllAsync takes the token before tranName, which is the reverse of the order
                // the mappers use.
                var e = await CallingLogDetailBusiness.GetAllAsync(contextGuid, new CallingLogDetailFilter()
                {
                    linkedId = source.Uuid,
                }, token, tranName);

                // The fetched rows are mapped into the existing detail list, if any, and the
                // result replaces ListCallingLogDetail.
                destination.ListCallingLogDetail = await CallingLogDetailMapper.Instance.MapListAsync(contextGuid, e, destination.ListCallingLogDetail, tranName, token);

                // DateUtc is set after all the awaited lookups. If any of them throws, the
                // exception is rethrown and this line never runs.
                destination.DateUtc = source.DateUtc;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // throw; rethrows the original exception with its stack trace, so callers of this
                // mapper never receive a partly built object.
                throw;
            }

            return destination;
        }

        /// <summary>
        /// Business-to-business copy, done synchronously. CalcedNumber and DateSh are copied by the
        /// web mapping but not assigned here, so a reused destination keeps its own values for
        /// them.
        /// </summary>
        public Task<CallingLogBusiness> MapAsync(string contextGuid, CallingLogBusiness source, CallingLogBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new CallingLogBusiness(contextGuid);

                // ContextGuid is reassigned so that a reused destination takes the caller's
                // context.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.CallerIdNumber = source.CallerIdNumber;
                destination.Rings = source.Rings;
                destination.DialedNumber = source.DialedNumber;
                destination.PickUpDateM = source.PickUpDateM;
                destination.HangUpDateM = source.HangUpDateM;
                destination.DateM = source.DateM;
                destination.CoGuid = source.CoGuid;
                destination.ExGuid = source.ExGuid;
                destination.Status = source.Status;
                destination.IsIncoming = source.IsIncoming;
                destination.IsCompleteCall = source.IsCompleteCall;
                destination.Description = source.Description;
                destination.Version = source.Version;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.Uuid = source.Uuid;

                if (source.Rings < destination.Rings)
                    Log.Error("لاگ جدید رینگ \r\n شیء Business: \r\n " + destination.ToStringJson(false) + "\r\n شیء Web: \r\n" + source.ToStringJson(false) + "\r\nاین داده از سرور اومده");

                destination.DateUtc = source.DateUtc;

            }
            catch (Exception ex)
            {
                // Logged and rethrown, the same as the other overloads.
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Web to business copies only the stored call fields and awaits nothing. FullName,
        /// Extension, Co, CalcedNumber, DateSh and ListCallingLogDetail on the web object are not
        /// carried back. The async signature only matches the interface.
        /// </summary>
        public async Task<CallingLogBusiness> MapAsync(string contextGuid, WebCallingLog source, CallingLogBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                if (destination == null)
                    destination = new CallingLogBusiness(contextGuid);

                // A newly constructed object already receives contextGuid through its constructor.
                // Assigning it again covers a reused destination.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.CallerIdNumber = source.CallerIdNumber;
                destination.Rings = source.Rings;
                destination.DialedNumber = source.DialedNumber;
                destination.PickUpDateM = source.PickUpDateM;
                destination.HangUpDateM = source.HangUpDateM;
                destination.DateM = source.DateM;
                destination.CoGuid = source.CoGuid;
                destination.ExGuid = source.ExGuid;
                destination.Status = source.Status;
                destination.IsIncoming = source.IsIncoming;
                destination.IsCompleteCall = source.IsCompleteCall;
                destination.Description = source.Description;
                destination.Version = source.Version;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.Uuid = source.Uuid;

                destination.DateUtc = source.DateUtc;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return destination;
        }

        /// <summary>
        /// Report row to web object. StatusConversation is copied only in this direction. The
        /// reverse overload does not set it, so it does not survive a round trip back to the
        /// business object.
        /// </summary>
        public Task<WebCallingLogReport> MapAsync(string contextGuid, CallingLogReportBusiness source, WebCallingLogReport destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new WebCallingLogReport();

                destination.Guid = source.Guid;
                destination.TicketGuid = source.TicketGuid;
                destination.CallerIdNumber = source.CallerIdNumber;
                destination.DialedNumber = source.DialedNumber;
                destination.Status = source.Status;
                destination.IsIncoming = source.IsIncoming;
                destination.IsCompleteCall = source.IsCompleteCall;
                destination.CalcedNumber = source.CalcedNumber;
                destination.Uuid = source.Uuid;
                destination.Status = source.Status;
                destination.NumberForDisplay = source.NumberForDisplay;
                destination.StatusConversation = source.StatusConversation;
                destination.CashierList = source.CashierList;
                destination.DateM = source.DateM;
                destination.HangUpTime = source.HangUpTime;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// The business report is created with its parameterless constructor. Unlike
        /// CallingLogBusiness, it does not receive contextGuid, and this overload does not use that
        /// argument at all.
        /// </summary>
        public Task<CallingLogReportBusiness> MapAsync(string contextGuid, WebCallingLogReport source, CallingLogReportBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new CallingLogReportBusiness();

                destination.Guid = source.Guid;
                destination.TicketGuid = source.TicketGuid;
                destination.CallerIdNumber = source.CallerIdNumber;
                destination.DialedNumber = source.DialedNumber;
                destination.Status = source.Status;
                destination.IsIncoming = source.IsIncoming;
                destination.IsCompleteCall = source.IsCompleteCall;
                destination.CalcedNumber = source.CalcedNumber;
                destination.Uuid = source.Uuid;
                destination.Status = source.Status;
                destination.NumberForDisplay = source.NumberForDisplay;
                destination.CashierList = source.CashierList;
                destination.DateM = source.DateM;
                destination.HangUpTime = source.HangUpTime;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Each list overload hands the sequence and this mapper to the MapListAsync extension,
        /// choosing the item and result types through its signature. The token parameter is not
        /// passed on.
        /// </summary>
        public Task<List<WebCallingLog>> MapListAsync(string contextGuid, IEnumerable<CallingLogBusiness> source, List<WebCallingLog> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }

        public Task<List<CallingLogBusiness>> MapListAsync(string contextGuid, IEnumerable<CallingLogBusiness> source, List<CallingLogBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }

        public Task<List<WebCallingLogReport>> MapListAsync(string contextGuid, IEnumerable<CallingLogReportBusiness> source, List<WebCallingLogReport> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Web calls to business objects. Any per-item mapping that reaches the web-to-business
        /// overload copies only the stored fields.
        /// </summary>
        public Task<List<CallingLogBusiness>> MapListAsync(string contextGuid, IEnumerable<WebCallingLog> source, List<CallingLogBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }

        public Task<List<CallingLogReportBusiness>> MapListAsync(string contextGuid, IEnumerable<WebCallingLogReport> source, List<CallingLogReportBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            // Report rows from web to business. A StatusConversation value on the web rows is not
            // carried into the results.
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }
    }
}
