/*
 * Maps production material lines among TolidFormulaMavadBusiness, TolidMavadBusiness and
 * OrderDetailBusiness, tagging each system-aware setter with EnSystem.Accounting. Each MapAsync
 * returns null for a null source. Otherwise it fills the supplied destination, or a new one, and
 * returns it, awaiting async setters in sequence. List overloads go through the MapListAsync
 * extension on the source sequence, passing this mapper and the transaction name. Exceptions are
 * logged and rethrown, and the class has no instance state, so the static Instance is shared.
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
    /// Because two overloads share each of the TolidFormulaMavadBusiness and OrderDetailBusiness
    /// source types, direct calls need a typed destination argument to resolve. Calls made through
    /// the generic interface are unambiguous.
    /// </summary>
    public class TolidMavadMapper: IItemAsyncMapper<TolidFormulaMavadBusiness, TolidMavadBusiness>,
        IItemAsyncMapper<TolidFormulaMavadBusiness, OrderDetailBusiness>,
        IItemAsyncMapper<OrderDetailBusiness, TolidFormulaMavadBusiness>,
        //Mavad Tolid
        IItemAsyncMapper<TolidMavadBusiness, OrderDetailBusiness>,
        IItemAsyncMapper<OrderDetailBusiness, TolidMavadBusiness>

    {
        /// <summary>
        /// Single shared instance, built at type initialisation; only this class can reassign it.
        /// </summary>
        public static TolidMavadMapper Instance { get; private set; } = new();
        
        
        
        /// <summary>
        /// Formula material to production material, returning the same destination reference it
        /// filled.
        /// </summary>
        public async Task<TolidMavadBusiness?> MapAsync(string contextGuid, TolidFormulaMavadBusiness? source, TolidMavadBusiness? destination=null,
            string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source returns null at once, discarding any supplied destination without
                // modifying it.
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                // Creates a destination only when none was supplied, bound to the given context.
                destination ??= new TolidMavadBusiness(contextGuid);

                // The local clock sets Modified instead of the source's timestamp.
                destination.Modified = DateTime.Now;
                destination.Guid = source.Guid;
                // Product and depot are written through awaited setters with EnSystem.Accounting
                // and the transaction name; the token is not used by them.
                await destination.SetProductGuid(source.GetProductGuid(), EnSystem.Accounting, tranName);
                await destination.SetDepotGuid(source.GetDepotGuid(), EnSystem.Accounting, tranName);
                destination.Quantity = source.Quantity;
                destination.Serial = source.Serial;
                destination.Description = source.Description;
                destination.V2Guid = source.V2Guid;
                destination.Price = source.Price;
                // The caller's context is written last, overriding whatever the destination held.
                destination.ContextGuid = contextGuid;
            }
            catch (Exception exception)
            {
                // Empty message template; the bare throw keeps the stack trace, and the fault
                // surfaces through the returned task.
                Log.Error(exception, "");
                throw;
            }

            // Reached only for a non-null source, so the returned destination is never null on
            // this path.
            return destination;
        }

        /// <summary>
        /// Delegates to the sequence extension with tranName passed by name.
        /// </summary>
        public Task<List<TolidMavadBusiness>> MapListAsync(string contextGuid, IEnumerable<TolidFormulaMavadBusiness>? source,
            List<TolidMavadBusiness>? destination = null, string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName: tranName);
        }
        

        /// <summary>
        /// Formula material to an order detail. Modified and Status are copied from the source.
        /// </summary>
        public async Task<OrderDetailBusiness?> MapAsync(string contextGuid, TolidFormulaMavadBusiness? source, OrderDetailBusiness? destination=null,
            string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                // A missing destination is built by the order detail factory around a new
                // OrderBusiness with FactorType Document.Tolid; a supplied one gets no order set
                // here.
                if (destination == null)
                {
                    var orderBusiness = new OrderBusiness(contextGuid)
                    {
                        FactorType = Document.Tolid
                    };
                    destination = await OrderDetailBusiness.OrderDetailFactoryAsync(contextGuid, orderBusiness, token,tranName);
                }

                // Plain fields are assigned before the first await.
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.ContextGuid=contextGuid;
                destination.Status = source.Status;
                // The product setter receives the guid, EnSystem.Accounting, a true flag, the
                // token and the transaction name, in that argument order.
                await destination.SetProductGuidAsync(source.GetProductGuid(), EnSystem.Accounting, true, token, tranName);
                // Only the depot guid is passed here, with no system tag, token or transaction
                // name.
                await destination.SetDepotGuidAsync(source.GetDepotGuid());
                destination.Description = source.Description;
                // Quantity, V-guid and price follow in that order, each awaited with the token and
                // transaction name.
                await destination.SetQuantityAsync(EnSystem.Accounting, source.Quantity,token,tranName);
                await destination.SetVGuidAsync(EnSystem.Accounting, source.V2Guid,token,tranName);
                await destination.SetPriceAsync(EnSystem.Accounting, source.Price,token,tranName);
                
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                throw;
            }

            return destination;
        }
        
        public Task<List<OrderDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<TolidFormulaMavadBusiness>? source,
            List<OrderDetailBusiness>? destination = null, string tranName = "", CancellationToken token = default)
        {
             
            return source.MapListAsync(contextGuid, this, destination, tranName:tranName);
        }
        /// <summary>
        /// Order detail back to formula material. Status, Price and Serial are not transferred.
        /// </summary>
        public async Task<TolidFormulaMavadBusiness?> MapAsync(string contextGuid, OrderDetailBusiness? source, TolidFormulaMavadBusiness? destination=null,
            string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }


                // A new formula material row is bound to the given context when no destination is
                // supplied.
                destination ??= new TolidFormulaMavadBusiness(contextGuid);


                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.ContextGuid = contextGuid;
                await destination.SetProductGuid(source.ProductGuid, EnSystem.Accounting, tranName);
                // The order detail's depot is awaited first, and the result is then set on the
                // destination.
                await destination.SetDepotGuid(await source.GetDepotGuidAsync(), EnSystem.Accounting, tranName);
                destination.Description = source.Description;
                destination.Quantity = source.Quantity;
                // The VGuid of the order detail becomes V2Guid.
                destination.V2Guid=source.VGuid;
                
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                throw;
            }

            return destination;
        }
        
        public Task<List<TolidFormulaMavadBusiness>> MapListAsync(string contextGuid, IEnumerable<OrderDetailBusiness>? source,
            List<TolidFormulaMavadBusiness>? destination = null, string tranName = "", CancellationToken token = default)
        {
         return  source.MapListAsync(contextGuid, this, destination, tranName: tranName);
        }
        //=================Mavad Tolid

        public async Task<OrderDetailBusiness?> MapAsync(string contextGuid, TolidMavadBusiness? source, OrderDetailBusiness? destination=null,
            string tranName = "", CancellationToken token = default)
        {
            // Production material to order detail. This mirrors the formula overload and also
            // copies the formula guid and index once all setters finish.
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                // Same factory path as the formula overload: a new order of type Document.Tolid
                // wraps the created detail.
                if (destination == null)
                {
                    var orderBusiness = new OrderBusiness(contextGuid)
                    {
                        FactorType = Document.Tolid
                    };
                    destination = await OrderDetailBusiness.OrderDetailFactoryAsync(contextGuid, orderBusiness, token,tranName);
                }

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.ContextGuid=contextGuid;
                destination.Status = source.Status;
                // Product, then depot, quantity, V-guid and price, each awaited before the next
                // starts.
                await destination.SetProductGuidAsync(source.GetProductGuid(), EnSystem.Accounting, true, token, tranName);
                await destination.SetDepotGuidAsync(source.GetDepotGuid());
                destination.Description = source.Description;
                await destination.SetQuantityAsync(EnSystem.Accounting, source.Quantity,token,tranName);
                await destination.SetVGuidAsync(EnSystem.Accounting, source.V2Guid,token,tranName);
                await destination.SetPriceAsync(EnSystem.Accounting, source.Price,token,tranName);
                // Assigned after the awaited setters, so these two fields always hold the source's
                // values on return.
                destination.TolidFormulaGuid=source.TolidFormulaGuid;
                destination.TolidFormulaIndex=source.TolidFormulaIndex;
                
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                throw;
            }

            return destination;
        }
        
        public Task<List<OrderDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<TolidMavadBusiness>? source,
            List<OrderDetailBusiness>? destination = null, string tranName = "", CancellationToken token = default)
        {
   
            return source.MapListAsync(contextGuid, this, destination, tranName:tranName);
        }
        /// <summary>
        /// Order detail back to production material. It copies Price and the formula link but not
        /// Serial or Status.
        /// </summary>
        public async Task<TolidMavadBusiness?> MapAsync(string contextGuid, OrderDetailBusiness? source, TolidMavadBusiness? destination=null,
            string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }



                // Only a null destination is replaced with a new one for the given context.
                destination ??= new TolidMavadBusiness(contextGuid);

                destination.ContextGuid=contextGuid;
                // Modified is the current local time, not the order detail's.
                destination.Modified = DateTime.Now;
                destination.Guid = source.Guid;
                await destination.SetProductGuid(source.ProductGuid, EnSystem.Accounting,tranName);
                // The depot guid is awaited from the source before being set asynchronously on the
                // destination.
                await destination.SetDepotGuid(await source.GetDepotGuidAsync(), EnSystem.Accounting, tranName);
                destination.Quantity = source.Quantity;
                destination.Description = source.Description;
                // VGuid maps to V2Guid, matching the reverse direction.
                destination.V2Guid=source.VGuid;
                destination.Price = source.Price;
                destination.TolidFormulaGuid=source.TolidFormulaGuid;
                destination.TolidFormulaIndex=source.TolidFormulaIndex;

            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                throw;
            }

            return destination;
        }
        
        public Task<List<TolidMavadBusiness>> MapListAsync(string contextGuid, IEnumerable<OrderDetailBusiness>? source,
            List<TolidMavadBusiness>? destination = null, string tranName = "", CancellationToken token = default)
        {

            // Sequence form of the overload above, via the extension method with the transaction
            // name by name.
            return source.MapListAsync(contextGuid, this, destination, tranName:tranName);
        }
        
    }
}
