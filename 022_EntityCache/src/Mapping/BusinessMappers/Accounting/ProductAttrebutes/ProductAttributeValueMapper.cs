/*
 * Converts product attribute values, each made of Guid, Modified, Name and Status, in three
 * directions: business to web, business to business, and web to business. Every MapAsync is
 * synchronous: it creates a destination when none is given, copies the four fields, and returns a
 * completed task. The business-bound directions also stamp the context. The BusinessEntities alias
 * names the same namespace as the using directive above it, so its qualified type is the same
 * ProductAttributeValueBusiness. Three MapListAsync overloads pass sequences to MapperUtilities
 * with this mapper, and Instance shares one object.
 */
using EntityCache.Business.Accounting.ProductAttrebutes;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BaseEntities = PacketParser.Entities;
using BusinessEntities = EntityCache.Business.Accounting.ProductAttrebutes;

namespace EntityCache.Mapping.BusinessMappers.Accounting.ProductAttrebutes
{
    public class ProductAttributeValueMapper : IItemAsyncMapper<ProductAttributeValueBusiness, WebProductAttributeValue>,
         IItemAsyncMapper<ProductAttributeValueBusiness, ProductAttributeValueBusiness>,
         IItemAsyncMapper<WebProductAttributeValue,ProductAttributeValueBusiness>

    {
        public ProductAttributeValueMapper()
        { }

        public Task<WebProductAttributeValue> MapAsync(string contextGuid,
            ProductAttributeValueBusiness source, WebProductAttributeValue destination = default, string tranName = "",
            CancellationToken token = default)
        {
            try
            {

                // A null source returns null straight from inside the try, skipping the return at
                // the end.
                if (source is null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination is null)
                {
                    // Web objects have no context, so only the four data fields are set.
                    destination = new WebProductAttributeValue();
                }

                destination.Guid= source.Guid;
                destination.Modified=source.Modified;
                destination.Name=source.Name;
                destination.Status = source.Status;    

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            // This return sits after the try block and runs only once the copies have finished
            // without throwing.
            return Task.FromResult(destination);

        }

        public Task<ProductAttributeValueBusiness> MapAsync(string contextGuid,
            ProductAttributeValueBusiness source, ProductAttributeValueBusiness destination = default, string tranName = "",
            CancellationToken token = default)
        {
            try
            {

                // A null source gives a null result regardless of any destination supplied.
                if (source is null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination is null)
                {
                    destination = new ProductAttributeValueBusiness(contextGuid);
                }

                // The context is replaced even on a reused destination.
                destination.ContextGuid = contextGuid;
                destination.Guid=source.Guid;
                destination.Modified=source.Modified;
                destination.Name=source.Name;
                destination.Status = source.Status;    


            }
            catch (Exception ex)
            {
                // The exception is logged with an empty message and rethrown with its stack trace.
                Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);

        }

        /// <summary>
        /// This is the web-to-business direction; the alias-qualified type is the same one used by
        /// the overload above.
        /// </summary>
        public Task<BusinessEntities.ProductAttributeValueBusiness> MapAsync(string contextGuid,
            WebProductAttributeValue source, BusinessEntities.ProductAttributeValueBusiness destination = default, string tranName = "",
            CancellationToken token = default)
        {
            try
            {

                if (source is null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination is null)
                {
                    destination = new BusinessEntities.ProductAttributeValueBusiness(contextGuid);
                }

                // The business object takes the caller's context, since the web source carries
                // none.
                destination.ContextGuid = contextGuid;
                destination.Guid=source.Guid;
                destination.Modified=source.Modified;
                destination.Name=source.Name;
                destination.Status = source.Status;    


            }
            catch (Exception ex)
            {
                // The exception is logged with an empty message, then rethrown unchanged.
                Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);

        }

        /// <summary>
        /// One shared, stateless mapper is created at type initialization.
        /// </summary>
        public static ProductAttributeValueMapper Instance { get; private set; } = new ProductAttributeValueMapper();

        /// <summary>
        /// This overload and the next both take business sources. Only the destination list type,
        /// web or business, decides which one the call binds to.
        /// </summary>
        public Task<List<WebProductAttributeValue>> MapListAsync(string contextGuid, IEnumerable<ProductAttributeValueBusiness> source,
            List<WebProductAttributeValue> destination = default, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

        }

        /// <summary>
        /// The business-list destination selects the business-to-business copy.
        /// </summary>
        public Task<List<BusinessEntities.ProductAttributeValueBusiness>>
            MapListAsync(string contextGuid, IEnumerable<ProductAttributeValueBusiness> source,
            List<BusinessEntities.ProductAttributeValueBusiness> destination = default, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

        }
        /// <summary>
        /// Web sources select the web-to-business overload, which stamps each item with the
        /// caller's context.
        /// </summary>
        public Task<List<BusinessEntities.ProductAttributeValueBusiness>>
            MapListAsync (string contextGuid, IEnumerable<WebProductAttributeValue> source,
            List<BusinessEntities.ProductAttributeValueBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

    }
}
