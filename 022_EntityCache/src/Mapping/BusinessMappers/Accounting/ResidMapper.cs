/*
 * Converts Resid records from ResidBusiness to WebResid, from WebResid to ResidBusiness, and from
 * one ResidBusiness into another. Its list variants send every element through MapperUtilities and
 * back into the matching single-item overload. Most fields are copied by plain assignment. In both
 * directions that end in a business object, however, GuidVahed, PrdGuid and TafsilGuid are set
 * through awaited setter methods on the destination, and the last two are passed
 * EnSystem.Accounting. Those awaits are why the two business-bound overloads are async, while the
 * business-to-web overload returns a completed task.
 */
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting
{
    /// <summary>
    /// As with the other mappers here, a ResidBusiness source fits two overloads, so the
    /// destination argument must be typed for the call to resolve.
    /// </summary>
    public class ResidMapper : IItemAsyncMapper<ResidBusiness, WebResid>
                                , IItemAsyncMapper<ResidBusiness, ResidBusiness>
                                , IItemAsyncMapper<WebResid, ResidBusiness>
    {
        /// <summary>
        /// Shared, stateless instance used by callers and by MapperUtilities callbacks.
        /// </summary>
        public static ResidMapper Instance { get; private set; } = new ResidMapper();

        #region IMapper<ResidBusiness, WebResid>

        /// <summary>
        /// A null source is tested with ==, so any equality operator the type defines takes part;
        /// it gives a completed task holding null. Otherwise the given or new WebResid is
        /// overwritten field by field and returned.
        /// </summary>
        public Task<WebResid> MapAsync(string contextGuid, ResidBusiness source, WebResid destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination is null)
                {
                    destination = new WebResid();
                }

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.ID2 = source.ID2;
                destination.DateM = source.DateM;
                destination.Description = source.Description;
                destination.Date1 = source.Date1;
                destination.Date2 = source.Date2;
                destination.GuidVahed = source.GuidVahed;
                destination.Price = source.Price;
                destination.Qt = source.Qt;
                destination.Mandeh = source.Mandeh;

                // The product key is read through GetPrdGuid() rather than a property, so the web
                // form receives whatever that method returns for this source.
                destination.PrdGuid = source.GetPrdGuid();
                destination.PrdModel = source.PrdModel;
                destination.PrdColor = source.PrdColor;
                destination.PrdSerial = source.PrdSerial;
                destination.TafsilGuid = source.TafsilGuid;
                destination.Problems = source.Problems;
                destination.Darkhast = source.Darkhast;
                destination.StatusId = source.StatusId;
                destination.CashierGuid = source.CashierGuid;
                destination.ReceptionGuid = source.ReceptionGuid;
                destination.OrderGuid = source.OrderGuid;
                destination.Reserve = source.Reserve;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }

            return Task.FromResult(destination);
        }
        #endregion

        #region IMapper<ResidBusiness, ResidBusiness>

        /// <summary>
        /// The setters are awaited one at a time in the listed order. If any of them throws, the
        /// copy stops partway: the destination keeps only the fields assigned before that point,
        /// and the exception is logged and rethrown.
        /// </summary>
        public async Task<ResidBusiness> MapAsync(string contextGuid, ResidBusiness source, ResidBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            try
            {
                if (source == null)
                {
                    destination = default;
                    return destination;
                }

                if (destination == null)
                {
                    destination = new ResidBusiness(contextGuid);
                }

                // ContextGuid is assigned before any awaited setter runs, so it already holds the
                // caller's value when they are called.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.ID2 = source.ID2;
                destination.DateM = source.DateM;
                destination.Description = source.Description;
                destination.Date1 = source.Date1;
                destination.Date2 = source.Date2;
                // GuidVahed goes through SetGuidVahedAsync instead of the plain property used in
                // the web direction, and it is awaited before Price is copied.
                await destination.SetGuidVahedAsync(source.GuidVahed);
                destination.Price = source.Price;
                destination.Qt = source.Qt;
                destination.Mandeh = source.Mandeh;

                // The product and tafsil setters also receive EnSystem.Accounting, while the vahed
                // setter receives only the key. The product key here comes from GetPrdGuid() on
                // the business source.
                await destination.SetPrdGuidAsync(source.GetPrdGuid(), EnSystem.Accounting);
                destination.PrdModel = source.PrdModel;
                destination.PrdColor = source.PrdColor;
                destination.PrdSerial = source.PrdSerial;
                await destination.SetTafsilGuidAsync(source.TafsilGuid, EnSystem.Accounting);
                destination.Problems = source.Problems;
                destination.Darkhast = source.Darkhast;
                destination.StatusId = source.StatusId;
                destination.CashierGuid = source.CashierGuid;
                destination.ReceptionGuid = source.ReceptionGuid;
                destination.OrderGuid = source.OrderGuid;
                destination.Reserve = source.Reserve;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }

            return destination;
        }
        #endregion

        #region IMapper<WebResid, ResidBusiness>

        /// <summary>
        /// Mirrors the business-to-business overload field for field and in the same order. The one
        /// difference is that the product key comes from the web PrdGuid property rather than from
        /// GetPrdGuid().
        /// </summary>
        public async Task<ResidBusiness> MapAsync(string contextGuid, WebResid source, ResidBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            try
            {
                if (source is null)
                {
                    // default for a reference type is null. A null source therefore returns null,
                    // and any destination the caller passed is left unchanged.
                    destination = default;
                    return destination;
                }

                if (destination is null)
                {
                    destination = new ResidBusiness(contextGuid);
                }

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.ID2 = source.ID2;
                destination.DateM = source.DateM;
                destination.Description = source.Description;
                destination.Date1 = source.Date1;
                destination.Date2 = source.Date2;
                await destination.SetGuidVahedAsync(source.GuidVahed);
                destination.Price = source.Price;
                destination.Qt = source.Qt;
                destination.Mandeh = source.Mandeh;

                await destination.SetPrdGuidAsync(source.PrdGuid, EnSystem.Accounting);
                destination.PrdModel = source.PrdModel;
                destination.PrdColor = source.PrdColor;
                destination.PrdSerial = source.PrdSerial;
                await destination.SetTafsilGuidAsync(source.TafsilGuid, EnSystem.Accounting);
                destination.Problems = source.Problems;
                destination.Darkhast = source.Darkhast;
                destination.StatusId = source.StatusId;
                destination.CashierGuid = source.CashierGuid;
                destination.ReceptionGuid = source.ReceptionGuid;
                destination.OrderGuid = source.OrderGuid;
                destination.Reserve = source.Reserve;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }

            return destination;
        }
        #endregion

        #region IMapperList<ResidBusiness, WebResid>

        /// <summary>
        /// Each element is mapped through the synchronous business-to-web overload.
        /// </summary>
        public Task<List<WebResid>> MapListAsync(string contextGuid, IEnumerable<ResidBusiness> source, List<WebResid> destination = null, string tranName = "", CancellationToken token = new CancellationToken()) => MapperUtilities.MapListAsync<ResidBusiness, WebResid>(source, contextGuid, this, destination, tranName);
        #endregion

        #region IMapperList<ResidBusiness, ResidBusiness>

        /// <summary>
        /// Each element goes through the async business-to-business overload, including its awaited
        /// setters.
        /// </summary>
        public Task<List<ResidBusiness>> MapListAsync(string contextGuid, IEnumerable<ResidBusiness> source, List<ResidBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken()) => MapperUtilities.MapListAsync<ResidBusiness, ResidBusiness>(source, contextGuid, this, destination, tranName);
        #endregion

        #region IMapperList<WebResid, ResidBusiness>

        /// <summary>
        /// Web records are mapped one by one through the web-to-business overload above.
        /// </summary>
        public Task<List<ResidBusiness>> MapListAsync(string contextGuid, IEnumerable<WebResid> source, List<ResidBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken()) => MapperUtilities.MapListAsync<WebResid, ResidBusiness>(source, contextGuid, this, destination, tranName);
        #endregion

    }
}
