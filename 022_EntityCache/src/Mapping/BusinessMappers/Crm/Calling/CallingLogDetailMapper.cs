/*
 * Copies call-log detail records field by field among several shapes. CallingLogDetailBusiness
 * maps to itself and to and from WebCallingLogDetail. The report pair, WebCallingLogDetailReport
 * and CallingLogDetailReportBusiness, maps in both directions. Each item MapAsync returns null for
 * a null source; otherwise it fills the caller's destination or a new one and hands it back
 * through Task.FromResult, so none of these methods awaits anything. Only detail-business
 * destinations receive the caller's contextGuid. The MapListAsync methods pass each pair, with
 * this instance, to MapperUtilities.MapListAsync.
 */
using EntityCache.Business.Crm.Calling;
using EntityCache.Business.Crm.Report;
using PacketParser.Entities;
using PacketParser.Entities.CRM.CallCenter;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Crm.Calling
{
    /// <summary>
    /// All five pairs share the names MapAsync and MapListAsync, so overloads differ only in
    /// parameter types. Where two pairs share a source type, as CallingLogDetailBusiness does for
    /// the business and web destinations, a call that leaves destination at its default cannot pick
    /// one and will not compile.
    /// </summary>
    public class CallingLogDetailMapper :
        IItemAsyncMapper<CallingLogDetailBusiness, CallingLogDetailBusiness>,
        IItemAsyncMapper<CallingLogDetailBusiness, WebCallingLogDetail>,
        IItemAsyncMapper<WebCallingLogDetail, CallingLogDetailBusiness>,
        IItemAsyncMapper<WebCallingLogDetailReport, CallingLogDetailReportBusiness>,
        IItemAsyncMapper<CallingLogDetailReportBusiness, WebCallingLogDetailReport>
    {
        /// <summary>
        /// Shared instance; the class declares no fields, so concurrent callers share nothing
        /// through it but this reference.
        /// </summary>
        public static CallingLogDetailMapper Instance { get; private set; } = new CallingLogDetailMapper();

        /// <summary>
        /// Business-to-business copy. The caller's contextGuid replaces the source's, so the copy
        /// belongs to the caller's context. TicketGuid is copied here, as in the web mappings.
        /// </summary>
        public Task<CallingLogDetailBusiness> MapAsync(string contextGuid, CallingLogDetailBusiness source, CallingLogDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            // Exceptions are logged with an empty message and rethrown by throw;, which keeps the
            // stack trace. Since the method is not async, the caller sees the exception thrown
            // directly, not inside a returned task.
            try
            {
                // A null source returns null and ignores any destination passed in, which keeps
                // whatever values it had.
                if (source == null) { destination = null; return Task.FromResult(destination); }
                // A new destination gets its context through the constructor; a supplied one is
                // reused and overwritten field by field, so the caller's object changes.
                if (destination == null) { destination = new CallingLogDetailBusiness(contextGuid); }

                // Written even after the constructor has set it, so a caller-supplied destination
                // that held another context is moved into the caller's.
                destination.ContextGuid = contextGuid;
                destination.CashierGuid = source.CashierGuid;
                destination.MasterGuid = source.MasterGuid;
                destination.DateInsert = source.DateInsert;
                // HangUpDateM and PickUpDateM are copied as they stand; nothing here derives or
                // checks them against each other.
                destination.HangUpDateM = source.HangUpDateM;
                destination.PickUpDateM = source.PickUpDateM;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.CallFrom_Number = source.CallFrom_Number;
                destination.CallFrom_Name = source.CallFrom_Name;
                destination.CallTo_Name = source.CallTo_Name;
                destination.CallTo_Number = source.CallTo_Number;
                destination.Description = source.Description;
                destination.Uuid = source.Uuid;
                destination.LinkedId = source.LinkedId;
                destination.Rings = source.Rings;
                // Version travels in the detail mappings but not in the report mappings, which
                // copy Duration instead.
                destination.Version = source.Version;
                destination.TicketGuid = source.TicketGuid;

                // The result is returned inside the try, so any failure while copying is logged
                // before it propagates.
                return Task.FromResult(destination);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }

        }

        /// <summary>
        /// Business to web: no context is written to the web object, so the business entity's
        /// ContextGuid does not travel with it.
        /// </summary>
        public Task<WebCallingLogDetail> MapAsync(string contextGuid, CallingLogDetailBusiness source, WebCallingLogDetail destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null) { destination = null; return Task.FromResult(destination); }
                // A web destination needs no context and is built with its parameterless
                // constructor.
                if (destination == null) { destination = new WebCallingLogDetail(); }
                destination.CashierGuid = source.CashierGuid;
                destination.MasterGuid = source.MasterGuid;
                destination.DateInsert = source.DateInsert;
                destination.HangUpDateM = source.HangUpDateM;
                destination.PickUpDateM = source.PickUpDateM;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.CallFrom_Number = source.CallFrom_Number;
                destination.CallFrom_Name = source.CallFrom_Name;
                destination.CallTo_Name = source.CallTo_Name;
                destination.CallTo_Number = source.CallTo_Number;
                destination.Description = source.Description;
                destination.Uuid = source.Uuid;
                destination.LinkedId = source.LinkedId;
                destination.Rings = source.Rings;
                destination.Version = source.Version;
                destination.TicketGuid = source.TicketGuid;

                return Task.FromResult(destination);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }

        }

        /// <summary>
        /// Web to business: the result's context comes only from contextGuid and never from the web
        /// object, mirroring the business-to-business copy.
        /// </summary>
        public Task<CallingLogDetailBusiness> MapAsync(string contextGuid, WebCallingLogDetail source, CallingLogDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null) { destination = null; return Task.FromResult(destination); }
                if (destination == null) { destination = new CallingLogDetailBusiness(contextGuid); }

                destination.ContextGuid = contextGuid;
                destination.CashierGuid = source.CashierGuid;
                destination.MasterGuid = source.MasterGuid;
                destination.DateInsert = source.DateInsert;
                destination.HangUpDateM = source.HangUpDateM;
                destination.PickUpDateM = source.PickUpDateM;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.CallFrom_Number = source.CallFrom_Number;
                destination.CallFrom_Name = source.CallFrom_Name;
                destination.CallTo_Name = source.CallTo_Name;
                destination.CallTo_Number = source.CallTo_Number;
                destination.Description = source.Description;
                destination.Uuid = source.Uuid;
                destination.LinkedId = source.LinkedId;
                destination.Rings = source.Rings;
                destination.Version = source.Version;
                destination.TicketGuid = source.TicketGuid;

                return Task.FromResult(destination);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Web report to business report: the destination is built with a parameterless constructor
        /// and receives no contextGuid, unlike the detail business mappings.
        /// </summary>
        public Task<CallingLogDetailReportBusiness> MapAsync(string contextGuid, WebCallingLogDetailReport source, CallingLogDetailReportBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null) { destination = null; return Task.FromResult(destination); }
                if (destination == null) { destination = new CallingLogDetailReportBusiness(); }
                destination.CashierGuid = source.CashierGuid;
                destination.MasterGuid = source.MasterGuid;
                destination.DateInsert = source.DateInsert;
                destination.HangUpDateM = source.HangUpDateM;
                destination.PickUpDateM = source.PickUpDateM;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.CallFrom_Number = source.CallFrom_Number;
                destination.CallFrom_Name = source.CallFrom_Name;
                destination.CallTo_Name = source.CallTo_Name;
                destination.CallTo_Number = source.CallTo_Number;
                destination.Description = source.Description;
                destination.Uuid = source.Uuid;
                destination.LinkedId = source.LinkedId;
                destination.Rings = source.Rings;
                // Duration is copied as given; it is not computed from the pick-up and hang-up
                // times in this mapper.
                destination.Duration = source.Duration;
                destination.Status = source.Status;
                destination.TicketGuid = source.TicketGuid;
                return Task.FromResult(destination);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }

        }

        /// <summary>
        /// Business report to web report, copying the same field set as the opposite direction,
        /// with Duration in place of Version.
        /// </summary>
        public Task<WebCallingLogDetailReport> MapAsync(string contextGuid, CallingLogDetailReportBusiness source, WebCallingLogDetailReport destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null) { destination = null; return Task.FromResult(destination); }
                if (destination == null) { destination = new WebCallingLogDetailReport(); }
                destination.CashierGuid = source.CashierGuid;
                destination.MasterGuid = source.MasterGuid;
                destination.DateInsert = source.DateInsert;
                destination.HangUpDateM = source.HangUpDateM;
                destination.PickUpDateM = source.PickUpDateM;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.CallFrom_Number = source.CallFrom_Number;
                destination.CallFrom_Name = source.CallFrom_Name;
                destination.CallTo_Name = source.CallTo_Name;
                destination.CallTo_Number = source.CallTo_Number;
                destination.Description = source.Description;
                destination.Uuid = source.Uuid;
                destination.LinkedId = source.LinkedId;
                destination.Rings = source.Rings;
                destination.Duration = source.Duration;
                destination.Status = source.Status;
                destination.TicketGuid = source.TicketGuid;
                return Task.FromResult(destination);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }

        }

        /// <summary>
        /// Each list method names its pair in the explicit type arguments and passes this as the
        /// item mapper, forwarding contextGuid and tranName unchanged.
        /// </summary>
        public Task<List<CallingLogDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<CallingLogDetailBusiness> source, List<CallingLogDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<CallingLogDetailBusiness, CallingLogDetailBusiness>(source, contextGuid, this, destination, tranName);
        }

        public Task<List<WebCallingLogDetail>> MapListAsync(string contextGuid, IEnumerable<CallingLogDetailBusiness> source, List<WebCallingLogDetail> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<CallingLogDetailBusiness, WebCallingLogDetail>(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Web-to-business list: each item's context comes from the same contextGuid passed here.
        /// </summary>
        public Task<List<CallingLogDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<WebCallingLogDetail> source, List<CallingLogDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<WebCallingLogDetail, CallingLogDetailBusiness>(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Report lists use the report pairs, so their items get neither Version nor a context.
        /// </summary>
        public Task<List<CallingLogDetailReportBusiness>> MapListAsync(string contextGuid, IEnumerable<WebCallingLogDetailReport> source, List<CallingLogDetailReportBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<WebCallingLogDetailReport, CallingLogDetailReportBusiness>(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Business report items are turned into web report items in the same way as the item
        /// mapping above.
        /// </summary>
        public Task<List<WebCallingLogDetailReport>> MapListAsync(string contextGuid, IEnumerable<CallingLogDetailReportBusiness> source, List<WebCallingLogDetailReport> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<CallingLogDetailReportBusiness, WebCallingLogDetailReport>(source, contextGuid, this, destination, tranName);
        }
    }
}
