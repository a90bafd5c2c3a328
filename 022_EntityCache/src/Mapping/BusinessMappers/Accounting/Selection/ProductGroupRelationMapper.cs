/*
 * Copies a product-to-group link into another business object under the caller's context, with
 * nullable annotations on the inputs. The item map is a synchronous copy of three properties plus
 * the context. The list map goes through a MapListAsync extension on the source sequence, which
 * receives this mapper.
 */
using EntityCache.Business.Accounting.Selection;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Selection
{
  public class ProductGroupRelationMapper: IItemAsyncMapper<ProductGroupRelationBusiness, ProductGroupRelationBusiness> {
        /// <summary>
        /// The target-typed new() creates the single shared instance when the type is initialised.
        /// </summary>
        public static ProductGroupRelationMapper Instance { get; private set; } = new();
      

        

        /// <summary>
        /// A null source gives a completed task holding null. Reassigning destination only affects
        /// the local copy, not the caller's object.
        /// </summary>
        public Task<ProductGroupRelationBusiness?> MapAsync(string contextGuid, ProductGroupRelationBusiness? source,
            ProductGroupRelationBusiness? destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }


                // The ??= operator keeps a caller-supplied object and fills it in place, and
                // builds a new one with the context only when none was given.
                destination ??= new ProductGroupRelationBusiness(contextGuid );

                destination.ContextGuid = contextGuid;
                destination.ProductGuid = source.ProductGuid;
                destination.GroupGuid = source.GroupGuid;
                destination.Ordinal = source.Ordinal;

                return Task.FromResult(destination);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                throw;
            }
        }
        
        public  Task<List<ProductGroupRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<ProductGroupRelationBusiness>? source,
            List<ProductGroupRelationBusiness>? destination = null, string tranName = "",
            CancellationToken token = default)
        {
            // This is an extension-method call. It compiles even though source is declared
            // nullable, so what happens on a null sequence depends on that extension.
            return source.MapListAsync(contextGuid, this, destination, tranName: tranName);
        }

      
        
       
    }
}
