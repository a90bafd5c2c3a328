/*
 * Converts production material lines between TolidFormulaMavadBusiness, TolidMavadBusiness and
 * OrderDetailBusiness. Each MapAsync copies fields from the source onto a destination, either one
 * the caller supplies or one it creates, and awaits the destination's async setters one after
 * another before returning that destination. A null source yields null. Each MapListAsync passes
 * its sequence, the context and this mapper to MapperUtilities.MapListAsync. Failures are logged
 * through Serilog and rethrown, and the class keeps no fields of its own, so the shared Instance
 * serves every call.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting.Tolid;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace EntityCache.Mapping.BusinessMappers.Accounting.Tolid
{
    /// <summary>
    /// Five IItemAsyncMapper pairs live on one class. For a TolidFormulaMavadBusiness source, two
    /// overloads differ only in destination type, and the same holds for an OrderDetailBusiness
    /// source. A direct call must therefore pass a typed destination, or a cast null, or the
    /// compiler cannot pick between them.
    /// </summary>
    public class TolidMavadMapper : 
        IItemAsyncMapper<TolidFormulaMavadBusiness, TolidMavadBusiness>,
        IItemAsyncMapper<TolidFormulaMavadBusiness, OrderDetailBusiness>,
        IItemAsyncMapper<OrderDetailBusiness, TolidFormulaMavadBusiness>,
        IItemAsyncMapper<TolidMavadBusiness, OrderDetailBusiness>,
        IItemAsyncMapper<OrderDetailBusiness, TolidMavadBusiness>

    {
        /// <summary>
        /// Created once when the type is initialised; the private setter means only this class can
        /// replace it.
        /// </summary>
        static public TolidMavadMapper Instance { get; private set; } = new TolidMavadMapper();

        #region صورت و قالب ماد

        /// <summary>
        /// Formula material to production material. A supplied destination is overwritten in place
        /// and the same reference is returned. For example, a destination whose Guid is A mapped
        /// from a source whose Guid is B comes back as that same object with Guid B.
        /// </summary>
        public async Task<TolidMavadBusiness> MapAsync(string contextGuid, TolidFormulaMavadBusiness source, TolidMavadBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source returns before any destination is created, so the result is null
                // even when a destination was passed in, and that object is left untouched.
                if (source == null)
                {
                    destination = null;
                    return destination;
                }
                if (destination == null)
                {
                    destination = new TolidMavadBusiness(contextGuid);
                }
                // Modified is stamped with the local clock, not copied from the source.
                destination.Modified = DateTime.Now;
                destination.Guid = source.Guid;
                // Product and depot go through awaited setters tagged with EnSystem.Optima and the
                // transaction name, not plain assignment. Each completes before the next field is
                // written.
                await destination.SetProductGuid(source.GetProductGuid(), EnSystem.Optima, tranName);
                await destination.SetDepotGuid(source.GetDepotGuid(), EnSystem.Optima, tranName);
                destination.Quantity = source.Quantity;
                destination.Serial = source.Serial;
                destination.Description = source.Description;
                destination.V2Guid = source.V2Guid;
                destination.Price = source.Price;
                // ContextGuid comes from the argument, not the source, so a reused destination is
                // moved into the caller's context.
                destination.ContextGuid = contextGuid;
                return destination;
            }
            catch (Exception e)
            {
                // Logged with an empty message template. The bare throw keeps the original stack
                // trace, and the exception reaches the caller through the returned task.
                Log.Error(e, "");
                throw;
            }

        }
        /// <summary>
        /// List form of the overload above; the destination list and transaction name go to the
        /// helper along with this mapper.
        /// </summary>
        public Task<List<TolidMavadBusiness>> MapListAsync(string contextGuid, IEnumerable<TolidFormulaMavadBusiness> source, List<TolidMavadBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination,tranName);
        }
        /// <summary>
        /// Formula material to an order detail. Unlike the production material targets, Modified
        /// here is copied from the source.
        /// </summary>
        public async Task<OrderDetailBusiness> MapAsync(string contextGuid, TolidFormulaMavadBusiness source, OrderDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }
                // With no destination, a new order detail is built by
                // OrderDetailBusiness.OrderDetailFactoryAsync around a fresh OrderBusiness whose
                // FactorType is Document.Tolid. A supplied destination is used as is, and no order
                // is attached to it here.
                if (destination == null)
                {
                    var o = new OrderBusiness(contextGuid)
                    {
                        FactorType = Document.Tolid
                    };
                    destination = await OrderDetailBusiness.OrderDetailFactoryAsync(contextGuid, o, token, tranName);

                }
                // Guid, Modified, ContextGuid and Status are plain assignments made before any
                // awaited setter runs.
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.ContextGuid = contextGuid;
                destination.Status = source.Status;
                await destination.SetProductGuidAsync(EnSystem.Optima, source.GetProductGuid(), true, tranName, token);
                // The depot setter receives only the depot guid, with no system tag, transaction
                // name or token.
                await destination.SetDepotGuidAsync(source.GetDepotGuid());
                destination.Description = source.Description;
                // Quantity, V-guid and price each pass through their own awaited setter with
                // EnSystem.Optima, the token and the transaction name, after product and depot.
                await destination.SetQuantityAsync(EnSystem.Optima, source.Quantity, token, tranName);
                await destination.SetVGuidAsync(EnSystem.Optima, source.V2Guid, token, tranName);
                await destination.SetPriceAsync(EnSystem.Optima, source.Price, token, tranName);
                return destination;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
        public Task<List<OrderDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<TolidFormulaMavadBusiness> source, List<OrderDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination,tranName);
        }
        /// <summary>
        /// Order detail back to formula material. Status, Price and Serial are not copied on this
        /// path. A supplied destination keeps its own values for them, and a new one keeps what its
        /// constructor gives.
        /// </summary>
        public async Task<TolidFormulaMavadBusiness> MapAsync(string contextGuid, OrderDetailBusiness source, TolidFormulaMavadBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }
                if (destination == null)
                {
                    destination = new TolidFormulaMavadBusiness(contextGuid);
                }
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.ContextGuid = contextGuid;
                await destination.SetProductGuid(source.ProductGuid, EnSystem.Optima, tranName);
                // The depot is first read asynchronously from the order detail and then handed to
                // the destination's setter.
                await destination.SetDepotGuid(await source.GetDepotGuidAsync(), EnSystem.Optima, tranName);
                destination.Description = source.Description;
                destination.Quantity = source.Quantity;
                // The order detail's VGuid is stored in V2Guid.
                destination.V2Guid = source.VGuid;
                return destination;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
        public Task<List<TolidFormulaMavadBusiness>> MapListAsync(string contextGuid, IEnumerable<OrderDetailBusiness> source, List<TolidFormulaMavadBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination,tranName);
        }

        #endregion

        #region تولید

        /// <summary>
        /// Production material to an order detail. The steps match the formula overload, with
        /// ChangeInPrice and the TolidFormulaGuid and TolidFormulaIndex link added.
        /// </summary>
        public async Task<OrderDetailBusiness> MapAsync(string contextGuid, TolidMavadBusiness source, OrderDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }
                if (destination == null)
                {
                    var o = new OrderBusiness(contextGuid)
                    {
                        FactorType = Document.Tolid
                    };
                    destination = await OrderDetailBusiness.OrderDetailFactoryAsync(contextGuid, o, token, tranName);

                }
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.ContextGuid = contextGuid;
                destination.Status = source.Status;
                // ChangeInPrice is raised before the product and price setters run; within this
                // class only this overload sets it.
                destination.ChangeInPrice = true;
                await destination.SetProductGuidAsync(EnSystem.Optima, source.GetProductGuid(), true, tranName, token);
                await destination.SetDepotGuidAsync(source.GetDepotGuid());
                destination.Description = source.Description;
                await destination.SetQuantityAsync(EnSystem.Optima, source.Quantity, token, tranName);
                await destination.SetVGuidAsync(EnSystem.Optima, source.V2Guid, token, tranName);
                await destination.SetPriceAsync(EnSystem.Optima, source.Price, token, tranName);
                // The formula guid and index are assigned after all awaited setters, so they end
                // up holding the source's values whatever those setters did.
                destination.TolidFormulaGuid = source.TolidFormulaGuid;
                destination.TolidFormulaIndex = source.TolidFormulaIndex;
                return destination;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
        public Task<List<OrderDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<TolidMavadBusiness> source, List<OrderDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination,tranName);
        }
        /// <summary>
        /// Order detail back to production material. Price, formula guid and index are copied, but
        /// Serial and Status are not.
        /// </summary>
        public async Task<TolidMavadBusiness> MapAsync(string contextGuid, OrderDetailBusiness source, TolidMavadBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }
                if (destination == null)
                {
                    destination = new TolidMavadBusiness(contextGuid);
                }
                destination.ContextGuid = contextGuid;
                // As in the formula-to-production overload, Modified takes the current local time
                // rather than the order detail's value.
                destination.Modified = DateTime.Now;
                destination.Guid = source.Guid;
                await destination.SetProductGuid(source.ProductGuid, EnSystem.Optima, tranName);
                // The depot guid is awaited from the order detail before the destination's own
                // async setter runs.
                await destination.SetDepotGuid(await source.GetDepotGuidAsync(), EnSystem.Optima, tranName);
                destination.Quantity = source.Quantity;
                destination.Description = source.Description;
                destination.V2Guid = source.VGuid;
                destination.Price = source.Price;
                destination.TolidFormulaGuid = source.TolidFormulaGuid;
                destination.TolidFormulaIndex = source.TolidFormulaIndex;
                return destination;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }

        }
        public Task<List<TolidMavadBusiness>> MapListAsync(string contextGuid, IEnumerable<OrderDetailBusiness> source, List<TolidMavadBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination,tranName);
        }

        #endregion

    }
    
}
