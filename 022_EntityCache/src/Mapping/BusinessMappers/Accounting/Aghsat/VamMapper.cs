/*
 * Copies loan-style records between three shapes: a business object to its web form, a business
 * object to another business object, and a web form back to a business object. Each item-level
 * MapAsync does a plain synchronous property copy and returns it through a completed task. Each
 * list-level MapListAsync hands its work to MapperUtilities. All three item overloads copy the
 * same set of properties, so a round trip from business to web and back keeps every mapped value.
 * The one shared state is the static Instance.
 */
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Aghsat
{
    /// <summary>
    /// One class serves three source/destination pairs, and C# picks the overload from the static
    /// types of the source and destination arguments. A call with an untyped null destination can
    /// therefore be ambiguous between overloads that share a source type.
    /// </summary>
    public class VamMapper :
        IItemAsyncMapper<Business.Accounting.VamBusiness, WebVam>,
        IItemAsyncMapper<Business.Accounting.VamBusiness, Business.Accounting.VamBusiness>,
        IItemAsyncMapper<WebVam, Business.Accounting.VamBusiness>
    {
        /// <summary>
        /// A single shared instance is created when the type is initialised. The private setter
        /// keeps outside code from swapping it, and the mapper holds no fields of its own.
        /// </summary>
        public static VamMapper Instance { get; private set; } = new VamMapper();

        #region WebVam <=>  VamBusiness
        /// <summary>
        /// Business to web. When the caller passes a destination, that same object is filled in
        /// place and returned; otherwise a new WebVam is built. No context is written to the web
        /// object.
        /// </summary>
        public Task<WebVam> MapAsync(string contextGuid, Business.Accounting.VamBusiness source, WebVam destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source yields a completed task holding null. Assigning null here only
                // changes the local parameter, so an object the caller passed as destination is
                // left untouched, not cleared.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // Reusing a passed-in destination means properties that this method does not copy
                // keep whatever values they already had.
                if (destination == null)
                    destination = new WebVam();

                // The copy order carries no meaning, because each property is read from the source
                // and written once. A property added to the entities must be added to all three
                // overloads, or it is dropped on the crossing that lacks it.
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
                destination.Average = source.Average;
                destination.AverageSum = source.AverageSum;
                destination.AverageType = source.AverageType;
                destination.ProfitPercent = source.ProfitPercent;

                // The work is synchronous, so the result is wrapped in an already-completed task
                // rather than awaited.
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                // Serilog records the exception with an empty message template. The bare throw
                // rethrows it with its original stack, so callers still see the failure. Because
                // the method is not async, the exception escapes from the call itself and not
                // through the returned task.
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Business to business, used to clone or refresh one business object from another under a
        /// given context.
        /// </summary>
        public Task<Business.Accounting.VamBusiness> MapAsync(string contextGuid, Business.Accounting.VamBusiness source, Business.Accounting.VamBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // A new object receives contextGuid through its constructor. A reused one does
                // not, which is why ContextGuid is assigned again just below.
                if (destination == null)
                    destination = new Business.Accounting.VamBusiness(contextGuid);

                // This stamps the target with the caller's context, whatever context the source
                // carried. For example, a source in context "A" mapped with contextGuid "B" yields
                // a destination whose ContextGuid is "B".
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
                destination.Average = source.Average;
                destination.AverageSum = source.AverageSum;
                destination.AverageType = source.AverageType;
                destination.ProfitPercent = source.ProfitPercent;

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Web to business. This is the inverse of the first overload, plus stamping ContextGuid,
        /// because the web object brings no context along.
        /// </summary>
        public Task<Business.Accounting.VamBusiness> MapAsync(string contextGuid, WebVam source, Business.Accounting.VamBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                    destination = new Business.Accounting.VamBusiness(contextGuid);

                // The context always comes from the parameter, since nothing on the web side is
                // read for it.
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
                destination.Average = source.Average;
                destination.AverageSum = source.AverageSum;
                destination.AverageType = source.AverageType;
                destination.ProfitPercent = source.ProfitPercent;

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// The list overloads pass this instance as the mapper along with the source, context,
        /// destination list and tranName. The explicit type arguments fix the source and
        /// destination types, because the class implements the mapper interface for three pairs.
        /// </summary>
        public Task<List<Business.Accounting.VamBusiness>> MapListAsync(string contextGuid, IEnumerable<Business.Accounting.VamBusiness> source, List<Business.Accounting.VamBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<Business.Accounting.VamBusiness, Business.Accounting.VamBusiness>
                 (source, contextGuid, this, destination, tranName);
        }
        /// <summary>
        /// Web list to business list. The type arguments select the WebVam to VamBusiness pairing.
        /// </summary>
        public Task<List<Business.Accounting.VamBusiness>> MapListAsync(string contextGuid, IEnumerable<WebVam> source, List<Business.Accounting.VamBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<WebVam, Business.Accounting.VamBusiness>
                 (source, contextGuid, this, destination, tranName);
        }
        /// <summary>
        /// Business list to web list. This is the counterpart of the first item overload.
        /// </summary>
        public Task<List<WebVam>> MapListAsync(string contextGuid, IEnumerable<Business.Accounting.VamBusiness> source, List<WebVam> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<Business.Accounting.VamBusiness, WebVam>
                 (source, contextGuid, this, destination, tranName);
        }
        #endregion
    }
}
