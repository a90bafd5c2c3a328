/*
 * Copies calling-line data field by field between the web entity WebCallingLine and the business
 * entity CallingLineBusiness in three directions: business to web, business to business, and web
 * to business. Each item mapping fills the destination the caller passes, or a new one, and
 * returns it. Each list mapping hands its source and destination pair, together with this
 * instance, to MapperUtilities.MapListAsync. Business destinations are stamped with the caller's
 * contextGuid, while web destinations are given no context.
 */
using EntityCache.Business.Crm;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Crm.Calling
{
    /// <summary>
    /// The three directions share the names MapAsync and MapListAsync and differ only in parameter
    /// types, so a call such as MapAsync(ctx, business) that leaves destination at its default is
    /// ambiguous between the web and business overloads and needs a typed destination argument to
    /// compile.
    /// </summary>
    public class CallingLineMapper :
        IItemAsyncMapper<CallingLineBusiness, WebCallingLine>,
        IItemAsyncMapper<CallingLineBusiness, CallingLineBusiness>,
        IItemAsyncMapper<WebCallingLine, CallingLineBusiness>
    {
        /// <summary>
        /// Shared instance; the class declares no fields, so callers using it concurrently share
        /// nothing through it but this reference.
        /// </summary>
        public static CallingLineMapper Instance { get; private set; } = new CallingLineMapper();

        public Task<WebCallingLine> MapAsync(string contextGuid, CallingLineBusiness source, WebCallingLine destination = null, string tranName = "", CancellationToken token = default)
        {
            // Exceptions are logged with an empty message and rethrown by throw;, which keeps the
            // original stack trace. This overload is not async, so the caller gets the exception
            // directly rather than inside the returned task.
            try
            {
                // A null source yields null even when a destination was passed, and that
                // destination is left as it was.
                if (source == null) { destination = null; return Task.FromResult(destination); }
                // A caller-supplied destination is overwritten in place and returned, so the
                // caller's object is changed.
                if (destination == null) { destination = new WebCallingLine(); }
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.ComputerName = source.ComputerName;
                destination.DeviceNumber = source.DeviceNumber;
                destination.LineNumber = source.LineNumber;
                destination.Number = source.Number;
                destination.IsCo = source.IsCo;
                destination.CashierGuid = source.CashierGuid;
                destination.Status = source.Status;

            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        public Task<List<WebCallingLine>> MapListAsync(string contextGuid, IEnumerable<CallingLineBusiness> source, List<WebCallingLine> destination = null, string tranName = "", CancellationToken token = default)
        {
            // The explicit type arguments name the business-to-web pair, so the utility works with
            // this class as that particular mapper.
            return MapperUtilities.MapListAsync<CallingLineBusiness, WebCallingLine>(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Unlike the web overload this one is async, because a missing destination is built by
        /// awaiting CallingLineBusiness.FactoryAsync.
        /// </summary>
        public async Task<CallingLineBusiness> MapAsync(string contextGuid, CallingLineBusiness source, CallingLineBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null) { destination = null; return destination; }
                if (destination == null) { destination = await CallingLineBusiness.FactoryAsync(contextGuid); }
                // Assigned even when the caller supplied the destination, so a reused object is
                // moved into the caller's context instead of keeping its old one.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.ComputerName = source.ComputerName;
                destination.DeviceNumber = source.DeviceNumber;
                destination.LineNumber = source.LineNumber;
                destination.Number = source.Number;
                destination.IsCo = source.IsCo;
                destination.CashierGuid = source.CashierGuid;
                destination.Status = source.Status;

            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            return destination;
        }

        public Task<List<CallingLineBusiness>> MapListAsync(string contextGuid, IEnumerable<CallingLineBusiness> source, List<CallingLineBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<CallingLineBusiness, CallingLineBusiness>(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// The web object supplies no context here; the result's context comes only from
        /// contextGuid.
        /// </summary>
        public async Task<CallingLineBusiness> MapAsync(string contextGuid, WebCallingLine source, CallingLineBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null) { destination = null; return destination; }
                if (destination == null) { destination = await CallingLineBusiness.FactoryAsync(contextGuid); }
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.ComputerName = source.ComputerName;
                destination.DeviceNumber = source.DeviceNumber;
                destination.LineNumber = source.LineNumber;
                destination.Number = source.Number;
                destination.IsCo = source.IsCo;
                destination.CashierGuid = source.CashierGuid;
                destination.Status = source.Status;

            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            return destination;
        }

        /// <summary>
        /// contextGuid and tranName are forwarded unchanged to the utility, together with this
        /// instance.
        /// </summary>
        public Task<List<CallingLineBusiness>> MapListAsync(string contextGuid, IEnumerable<WebCallingLine> source, List<CallingLineBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<WebCallingLine, CallingLineBusiness>(source, contextGuid, this, destination, tranName);
        }
    }
}
