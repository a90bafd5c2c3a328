/*
 * Maps a fourteen-field description record three ways: cached business to web, business to
 * business, and web to business. Each item method copies synchronously into a given or new
 * destination and returns a completed task; business results are also tagged with the caller's
 * context id. The list methods are one-line forwards to MapperUtilities.MapListAsync, which
 * receives this mapper as the item mapper. Nothing is kept between calls, so they can run in any
 * order.
 */
using PacketParser.Entities;
using EntityCache.Business;
using System.Collections.Generic;
using System;
using PacketParser.Mapping;
using System.Threading.Tasks;
using System.Threading;
using Serilog;

namespace EntityCache.Mapping.BusinessMappers
{
    public class DescMapper : IItemAsyncMapper<DescBusiness, WebDesc>, IItemAsyncMapper<DescBusiness, DescBusiness>, IItemAsyncMapper<WebDesc, DescBusiness>
        {


            /// <summary>
            /// One shared instance; no fields exist, so sharing it carries nothing from one call to
            /// the next.
            /// </summary>
            public static DescMapper Instance { get; private set; } = new DescMapper();

            #region DescBusiness -> WebDesc
            /// <summary>
            /// Business-to-web copy. The destination default is null for this reference type. The
            /// business-to-business overload takes the same source type, so a direct call that
            /// omits destination is ambiguous; pass a typed destination or call through
            /// IItemAsyncMapper.
            /// </summary>
            public Task<WebDesc> MapAsync(string contextGuid, DescBusiness source, WebDesc destination = default, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // The destination assignment has no effect on the result; the task completes
                    // with default(WebDesc), which is null for this class.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(default(WebDesc));
                    }
                    // A supplied destination is changed in place and returned as the same
                    // reference; its properties not set below are left as they were.
                    if (destination == null)
                    {
                        destination = new WebDesc();
                    }

                    // These fourteen assignments repeat in all three item methods, so a new
                    // description property must be added to each one to be copied in that
                    // direction.
                    destination.ServerStatus = source.ServerStatus;
                    destination.Guid = source.Guid;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.Section = source.Section;
                    destination.Description = source.Description;
                    destination.SourceType = source.SourceType;
                    destination.Source = source.Source;
                    destination.DestinationType = source.DestinationType;
                    destination.Destination = source.Destination;
                    destination.Modified = source.Modified;



                }
                catch (Exception exc)
                {
                    Log.Error(exc, "");
                    // Rethrowing with a bare throw keeps the stack trace. The method is not async,
                    // so the exception is raised when it is called, not stored in a task.
                    throw;
                }
                return Task.FromResult(destination);



            }





            /// <summary>
            /// Unlike the CheckedSave and ContactUs list methods, no trailing numeric argument is
            /// passed, so whatever the helper uses when it is omitted applies. The helper takes
            /// source before contextGuid.
            /// </summary>
            public Task<List<WebDesc>> MapListAsync(string contextGuid, IEnumerable<DescBusiness> source, List<WebDesc> destination = default, string tranName = "", CancellationToken token = default) =>
      MapperUtilities.MapListAsync<DescBusiness, WebDesc>(source, contextGuid, this, destination, tranName);

            #endregion
            #region DescBusiness -> DescBusiness
            /// <summary>
            /// Business-to-business copy; the copy's context comes from the argument, not from the
            /// source object.
            /// </summary>
            public Task<DescBusiness> MapAsync(string contextGuid, DescBusiness source, DescBusiness destination = default, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(default(DescBusiness));
                    }
                    if (destination == null)
                    {
                        // The constructor already receives contextGuid, yet ContextGuid is set
                        // again below, so a reused destination is re-tagged too.
                        destination = new DescBusiness(contextGuid);
                    }

                    // Example: an existing destination tagged C, filled from a source tagged A
                    // with contextGuid B, ends tagged B.
                    destination.ContextGuid = contextGuid;
                    destination.ServerStatus = source.ServerStatus;
                    destination.Guid = source.Guid;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.Section = source.Section;
                    destination.Description = source.Description;
                    destination.SourceType = source.SourceType;
                    destination.Source = source.Source;
                    destination.DestinationType = source.DestinationType;
                    destination.Destination = source.Destination;
                    destination.Modified = source.Modified;



                }
                catch (Exception exc)
                {
                    Log.Error(exc, "");
                    throw;
                }
                return Task.FromResult(destination);



            }





            /// <summary>
            /// Shares its source type with the business-to-web list method, so leaving out
            /// destination makes a direct call ambiguous.
            /// </summary>
            public Task<List<DescBusiness>> MapListAsync(string contextGuid, IEnumerable<DescBusiness> source, List<DescBusiness> destination = default, string tranName = "", CancellationToken token = default) =>
      MapperUtilities.MapListAsync<DescBusiness, DescBusiness>(source, contextGuid, this, destination, tranName);

            #endregion
            #region WebDesc -> DescBusiness
            /// <summary>
            /// Web-to-business copy. The context id comes only from the argument, so one web record
            /// mapped under two contexts gives two cached objects that differ only in ContextGuid.
            /// </summary>
            public Task<DescBusiness> MapAsync(string contextGuid, WebDesc source, DescBusiness destination = default, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(default(DescBusiness));
                    }
                    if (destination == null)
                    {
                        destination = new DescBusiness(contextGuid);
                    }

                    destination.ContextGuid = contextGuid;
                    destination.ServerStatus = source.ServerStatus;
                    destination.Guid = source.Guid;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.Section = source.Section;
                    destination.Description = source.Description;
                    destination.SourceType = source.SourceType;
                    destination.Source = source.Source;
                    destination.DestinationType = source.DestinationType;
                    destination.Destination = source.Destination;
                    destination.Modified = source.Modified;



                }
                catch (Exception exc)
                {
                    Log.Error(exc, "");
                    // If an assignment throws part way, a supplied destination keeps the values
                    // already copied; nothing is undone.
                    throw;
                }
                return Task.FromResult(destination);



            }





            /// <summary>
            /// Forwards the web sequence to the helper with this mapper, leaving out the trailing
            /// numeric argument as the other two list methods here do.
            /// </summary>
            public Task<List<DescBusiness>> MapListAsync(string contextGuid, IEnumerable<WebDesc> source, List<DescBusiness> destination = default, string tranName = "", CancellationToken token = default) =>
      MapperUtilities.MapListAsync<WebDesc, DescBusiness>(source, contextGuid, this, destination, tranName);

            #endregion
        }
}
