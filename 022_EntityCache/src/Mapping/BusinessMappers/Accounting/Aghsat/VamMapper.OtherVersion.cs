/*
 * Copies a fixed set of fields between VamBusiness and WebVam objects in three directions:
 * business to web, business to business, and web to business. Each direction is one
 * IItemAsyncMapper implementation on a single shared instance. Each single-item MapAsync does its
 * work synchronously and returns its result in an already completed Task. It fills a destination
 * supplied by the caller or creates a new one, and it yields null for a null source. The three
 * MapListAsync overloads pass a sequence and this instance to MapperUtilities.MapListAsync.
 */
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Relations;
using EntityCache.Business.Reception;
using Serilog;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Aghsat
{
    /// <summary>
    /// The three interfaces share the method names MapAsync and MapListAsync, so the compiler picks
    /// an overload by the source and destination parameter types.
    /// </summary>
    public class VamMapper : IItemAsyncMapper<VamBusiness, WebVam>,IItemAsyncMapper<VamBusiness,VamBusiness>,IItemAsyncMapper<WebVam,VamBusiness>
    {
        #region Singleton Pattern
        /// <summary>
        /// The class has no instance fields, so sharing one instance carries no state from one call
        /// to the next. The private setter means only this class can replace the instance.
        /// </summary>
        public static VamMapper Instance { get; private set; } = new VamMapper();
        #endregion
        #region Web Mapping
        /// <summary>
        /// Business-to-web direction. When a WebVam is supplied, its fields are overwritten in
        /// place and the same reference is returned, so the caller's object is changed. WebVam
        /// members not listed below keep their old values.
        /// </summary>
        public Task<WebVam> MapAsync(string contextGuid, VamBusiness source, WebVam destination = null, string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                // A null source gives a completed task holding null and throws away any supplied
                // destination; that destination object is left untouched.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    destination = new WebVam();
                }

                // Unlike the two directions into VamBusiness, no context value is written here,
                // because the WebVam side gets no ContextGuid.
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Date1 = source.Date1;
                destination.Date2 = source.Date2;
                destination.Id2 = source.Id2;
                destination.Zarib = source.Zarib;
                destination.Description = source.Description;
                destination.DateM = source.DateM;
                destination.PardakhtGuid = source.PardakhtGuid;
                destination.VamMoeinGuid = source.VamMoeinGuid;
                destination.VamTafsilGuid = source.VamTafsilGuid;
                destination.SepordeTafsilGuid = source.SepordeTafsilGuid;
                destination.SepordeMoeinGuid = source.SepordeMoeinGuid;
                destination.Status = source.Status;
                destination.AghsatGuid = source.AghsatGuid;
                destination.Sum = source.Sum;
                destination.ZamenGuid1 = source.ZamenGuid1;
                destination.ZamenGuid2 = source.ZamenGuid2;
                destination.ZamenGuid3 = source.ZamenGuid3;
                destination.ZamenGuid4 = source.ZamenGuid4;
            }
            catch (Exception ex)
            {
                // The method is not async, so after logging, the bare throw keeps the original
                // stack trace and raises the exception straight to the caller instead of returning
                // a faulted task.
                Log.Error(ex,"");
                throw;
            }
            return Task.FromResult(destination);
        }
        #endregion
        #region Mapping Code
        /// <summary>
        /// Business-to-business direction. It copies the listed fields from one VamBusiness into
        /// another, for example to refresh an existing object from a newer one.
        /// </summary>
        public Task<VamBusiness> MapAsync(string contextGuid, VamBusiness source, VamBusiness destination = null, string tranName = "",
            CancellationToken token = default)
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
                    destination = new VamBusiness(contextGuid);
                }

                // A supplied destination may have been built with a different context, so it is
                // set to the contextGuid argument here. The source's own ContextGuid is never
                // copied, so the result always carries the caller's context.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Date1 = source.Date1;
                destination.Date2 = source.Date2;
                destination.Id2 = source.Id2;
                destination.Zarib = source.Zarib;
                destination.Description = source.Description;
                destination.DateM = source.DateM;
                destination.PardakhtGuid = source.PardakhtGuid;
                destination.VamMoeinGuid = source.VamMoeinGuid;
                destination.VamTafsilGuid = source.VamTafsilGuid;
                destination.SepordeTafsilGuid = source.SepordeTafsilGuid;
                destination.SepordeMoeinGuid = source.SepordeMoeinGuid;
                destination.Status = source.Status;
                destination.AghsatGuid = source.AghsatGuid;
                destination.Sum = source.Sum;
                destination.ZamenGuid1 = source.ZamenGuid1;
                destination.ZamenGuid2 = source.ZamenGuid2;
                destination.ZamenGuid3 = source.ZamenGuid3;
                destination.ZamenGuid4 = source.ZamenGuid4;
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                throw;
            }
            return Task.FromResult(destination);
        }
        /// <summary>
        /// Web-to-business direction. It turns a WebVam into a VamBusiness bound to the caller's
        /// context, and any supplied destination is updated in place.
        /// </summary>
        public Task<VamBusiness> MapAsync(string contextGuid, WebVam source, VamBusiness destination = null, string tranName = "",
            CancellationToken token = default)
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
                    destination = new VamBusiness(contextGuid);
                }

                // WebVam carries no context of its own, so the context always comes from the
                // argument. A new destination gets it both through the constructor and through
                // this assignment.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Date1 = source.Date1;
                destination.Date2 = source.Date2;
                destination.Id2 = source.Id2;
                destination.Zarib = source.Zarib;
                destination.Description = source.Description;
                destination.DateM = source.DateM;
                destination.PardakhtGuid = source.PardakhtGuid;
                destination.VamMoeinGuid = source.VamMoeinGuid;
                destination.VamTafsilGuid = source.VamTafsilGuid;
                destination.SepordeTafsilGuid = source.SepordeTafsilGuid;
                destination.SepordeMoeinGuid = source.SepordeMoeinGuid;
                destination.Status = source.Status;
                destination.AghsatGuid = source.AghsatGuid;
                destination.Sum = source.Sum;
                destination.ZamenGuid1 = source.ZamenGuid1;
                destination.ZamenGuid2 = source.ZamenGuid2;
                destination.ZamenGuid3 = source.ZamenGuid3;
                destination.ZamenGuid4 = source.ZamenGuid4;
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                throw;
            }
            return Task.FromResult(destination);
        }
        #endregion
        #region Mapping List

        /// <summary>
        /// Each list overload hands the sequence, the context and this instance, as the mapper, to
        /// the shared helper. The optional destination list is passed through unchanged.
        /// </summary>
        public Task<List<VamBusiness>> MapListAsync(string contextGuid, IEnumerable<VamBusiness> source, List<VamBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// This overload is chosen when a VamBusiness sequence should produce WebVam items.
        /// </summary>
        public Task<List<WebVam>> MapListAsync(string contextGuid, IEnumerable<VamBusiness> source, List<WebVam> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// This overload is chosen when a WebVam sequence should produce VamBusiness items, each
        /// bound to contextGuid.
        /// </summary>
        public Task<List<VamBusiness>> MapListAsync(string contextGuid, IEnumerable<WebVam> source, List<VamBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
        #endregion
    }
}
