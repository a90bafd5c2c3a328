/*
 * Converts call log records and call log report records between business objects and web objects.
 * Business to web also gathers related data while it runs: it awaits a name lookup, the extension
 * line, the co line and the call's detail rows, and maps the lines and details with
 * CallingLineMapper and CallingLogDetailMapper. The other directions only copy fields and finish
 * at once. Every item map returns null for a null source and fills either the given destination or
 * a new one. Exceptions are logged and then rethrown. Each list overload hands its work to
 * MapperUtilities.MapListAsync, and a shared Instance serves callers.
 */
using EntityCache.Business.Crm;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Mapping;
using static PacketParser.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using System.Transactions;
using EntityCache.Business;
using System.Collections;
using EntityCache.Business.Crm.Calling;
using EntityCache.Business.Crm.Report;

namespace EntityCache.Mapping.BusinessMappers.Crm.Calling
{
    /// <summary>
    /// Implements five IItemAsyncMapper pairings: three for call logs and two for call log reports.
    /// There is no business-to-business report mapping.
    /// </summary>
    public class CallingLogMapper
        : IItemAsyncMapper<CallingLogBusiness, WebCallingLog>
        , IItemAsyncMapper<CallingLogBusiness, CallingLogBusiness>
        , IItemAsyncMapper<WebCallingLog, CallingLogBusiness>
        , IItemAsyncMapper<CallingLogReportBusiness, WebCallingLogReport>
        , IItemAsyncMapper<WebCallingLogReport, CallingLogReportBusiness>
    {

        /// <summary>
        /// Only this map is truly async. The awaits run in order, name lookup first and detail list
        /// last, and each uses the caller's tranName and token. Any failure in one of them ends the
        /// whole map with an exception.
        /// </summary>
        public async Task<WebCallingLog> MapAsync(string contextGuid, CallingLogBusiness source, WebCallingLog destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source returns null and ignores any destination that was passed in.
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                if (destination == null)
                {
                    destination = new WebCallingLog();
                }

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



                // The name comes from the source's own number lookup in the Crm system. If the
                // lookup returns no entries, a fixed placeholder text is used. If it returns, say,
                // two entries, the FullName of the first one is used.
                var fullName = await source.GetTafsilNumberAsync(EnSystem.Crm, tranName, token);
                destination.FullName = fullName.Count() == 0 ? "ناشناس" : fullName.FirstOrDefault().FullName;



                // The extension line is fetched through the source and mapped into the existing
                // destination.Extension, so that object is reused if it is already there.
                destination.Extension = await CallingLineMapper.Instance.MapAsync(contextGuid, await source.GetExtentionAsync(token), destination.Extension, tranName, token);
                // A null or empty CoGuid skips the lookup and gives an empty WebCallingLine, so Co
                // is never left null by this branch.
                if (source.CoGuid == null || source.CoGuid == Guid.Empty)
                {
                    destination.Co = new WebCallingLine();
                }
                else
                {
                    destination.Co = await CallingLineMapper.Instance.MapAsync(contextGuid, await source.GetCoAsync(tranName, token), destination.Co, tranName, token);
                }



                // Detail rows are found by matching their linkedId to this log's Uuid. This call
                // goes through the static GetAllAsync and not through the source object.
                var callingLogDetailList = await EntityCache.Business.Crm.Calling.CallingLogDetailBusiness.GetAllAsync(contextGuid,
                    new PacketParser.Filters.Crm.CallingLogDetailFilter()
                    {
                        linkedId = source.Uuid,
                    },
                    token,
                    tranName
                );


                // The existing ListCallingLogDetail is passed as the destination list, so
                // MapperUtilities can fill it instead of starting a new one.
                destination.ListCallingLogDetail =  
                    await CallingLogDetailMapper.Instance.MapListAsync(contextGuid, callingLogDetailList, destination.ListCallingLogDetail, tranName, token);

                destination.DateUtc = source.DateUtc;

                return destination;
            }
            catch (Exception ex)
            {
                // Unlike the attendance mapper, the exception is rethrown after logging, so
                // callers never receive a half-filled result.
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Copies one business call log into another. DateSh, CalcedNumber and the related-data
        /// fields are not copied here.
        /// </summary>
        public Task<CallingLogBusiness> MapAsync(string contextGuid, CallingLogBusiness source, CallingLogBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                    destination = new CallingLogBusiness(contextGuid);
                }
                // ContextGuid is reset even on a reused destination, which binds the copy to the
                // caller's context.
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
                {
                    // Logs both objects as JSON so the two states can be compared.
                    Log.Error("لاگ جدید رینگ \r\n شیء Business: \r\n "
                        + Json.ToStringJson(destination, false)
                        + "\r\n شیء Web: \r\n"
                        + Json.ToStringJson(source, false)
                        + "\r\nاین داده از سرور اومده");
                }

                destination.DateUtc = source.DateUtc;

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Turns a web call log back into a business object. It copies the same stored fields as
        /// the business-to-business map. FullName, Extension, Co, ListCallingLogDetail, DateSh and
        /// CalcedNumber from the web form are not carried back.
        /// </summary>
        public Task<CallingLogBusiness> MapAsync(string contextGuid, WebCallingLog source, CallingLogBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                    destination = new CallingLogBusiness(contextGuid);
                }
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


                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Maps a web report row into a business report row. StatusConversation is not copied in
        /// this direction, though the reverse map copies it.
        /// </summary>
        public Task<CallingLogReportBusiness> MapAsync(string contextGuid, WebCallingLogReport source, CallingLogReportBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                    // The report business object is built without a context, and no ContextGuid is
                    // set anywhere in the report maps.
                    destination = new CallingLogReportBusiness();
                }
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
                destination.PickUpTime = source.PickUpTime;
                destination.CallToName = source.CallToName;

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Maps a business report row to its web form. It is a plain field copy that includes
        /// StatusConversation and finishes without awaiting.
        /// </summary>
        public Task<WebCallingLogReport> MapAsync(string contextGuid, CallingLogReportBusiness source, WebCallingLogReport destination = null, string tranName = "", CancellationToken token = default)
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
                    destination = new WebCallingLogReport();
                }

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
                destination.PickUpTime = source.PickUpTime;
                destination.CallToName = source.CallToName;

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }


        /// <summary>
        /// Each overload forwards source, context, this mapper, destination and tranName.
        /// MapperUtilities then picks the item map that matches the element types. The token is not
        /// forwarded.
        /// </summary>
        public Task<List<WebCallingLog>> MapListAsync(string contextGuid, IEnumerable<CallingLogBusiness> source, List<WebCallingLog> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        public Task<List<CallingLogBusiness>> MapListAsync(string contextGuid, IEnumerable<CallingLogBusiness> source, List<CallingLogBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        public Task<List<WebCallingLogReport>> MapListAsync(string contextGuid, IEnumerable<CallingLogReportBusiness> source, List<WebCallingLogReport> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        public Task<List<CallingLogBusiness>> MapListAsync(string contextGuid, IEnumerable<WebCallingLog> source, List<CallingLogBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        public Task<List<CallingLogReportBusiness>> MapListAsync(string contextGuid, IEnumerable<WebCallingLogReport> source, List<CallingLogReportBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }


        /// <summary>
        /// Created once at type initialisation and shared, so mapper state must not be kept per
        /// call.
        /// </summary>
        public static CallingLogMapper Instance { get; private set; } = new CallingLogMapper();
    }
}
