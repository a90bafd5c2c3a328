/*
 * Converts barcodes from BarcodeBusiness into WebBarcode and back, and copies BarcodeBusiness onto
 * BarcodeBusiness. Each MapAsync overload returns null for a null source; otherwise it fills the
 * supplied destination or a new one (business objects are built with the caller's contextGuid) and
 * returns it in a completed task. Exceptions are logged with Serilog and rethrown. The same twelve
 * barcode fields move in every direction, PrdGuid is added only between business objects, and a
 * null web Description is replaced with an empty string. The MapListAsync overloads route
 * sequences through MapperUtilities with this mapper.
 */
using EntityCache.Business;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers
{
    public class BarcodeMapper :
        IItemAsyncMapper<BarcodeBusiness, WebBarcode>,
        IItemAsyncMapper<BarcodeBusiness, BarcodeBusiness>,
        IItemAsyncMapper<WebBarcode, BarcodeBusiness>
    {
        /// <summary>
        /// Shared instance; the class declares no fields, so callers can use it concurrently
        /// without shared state.
        /// </summary>
        public static BarcodeMapper Instance { get; private set; } = new BarcodeMapper();

        /// <summary>
        /// Business-to-web: synchronous despite the Task signature, and contextGuid, tranName and
        /// token are not read.
        /// </summary>
        public Task<WebBarcode> MapAsync(
            string contextGuid,
            BarcodeBusiness source,
            WebBarcode destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                // A null source yields null, and any passed destination is left untouched.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // With a caller-supplied destination, that same object is returned, and anything
                // not assigned below keeps its value.
                if (destination == null)
                    destination = new WebBarcode();
                destination.BarCode = source.BarCode;
                destination.CreateDate = source.CreateDate;
                destination.DepotId = source.DepotId;
                destination.Description = source.Description;
                destination.ExpireDate = source.ExpireDate;
                destination.Name = source.Name;
                destination.Price = source.Price;
                destination.PriceType = source.PriceType;
                destination.Quantity = source.Quantity;
                destination.Type = source.Type;
                destination.DepotGuid = source.DepotGuid;
                destination.ChangeStatus = source.ChangeStatus;
                // Returned inside the try, so a failure in any setter is logged before it
                // propagates.
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                // Logged, then rethrown with throw; so the stack trace stays intact.
                Log.Error(ex, "");
                throw;
            }
        }

        public Task<List<WebBarcode>> MapListAsync(
            string contextGuid,
            IEnumerable<BarcodeBusiness> source,
            List<WebBarcode> destination = default,
            string tranName = "",
            CancellationToken token = default)
        {
            // Delegates the whole sequence, with context, destination list and tranName, to
            // MapperUtilities with explicit type arguments.
            return MapperUtilities.MapListAsync<BarcodeBusiness, WebBarcode>(source, contextGuid, this, destination, tranName, 20);
        }

        /// <summary>
        /// Business-to-business copy; the new destination is bound to the caller's context.
        /// </summary>
        public Task<BarcodeBusiness> MapAsync(
            string contextGuid,
            BarcodeBusiness source,
            BarcodeBusiness destination = null,
            string tranName = "",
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
                    destination = new BarcodeBusiness(contextGuid);
                // ContextGuid comes from the argument, so a reused destination moves to the
                // caller's context rather than keeping the source's.
                destination.ContextGuid = contextGuid;
                destination.BarCode = source.BarCode;
                destination.CreateDate = source.CreateDate;
                destination.DepotId = source.DepotId;
                destination.Description = source.Description;
                destination.ExpireDate = source.ExpireDate;
                destination.Name = source.Name;
                destination.Price = source.Price;
                destination.PriceType = source.PriceType;
                destination.Quantity = source.Quantity;
                destination.Type = source.Type;
                destination.DepotGuid = source.DepotGuid;
                destination.ChangeStatus = source.ChangeStatus;
                // PrdGuid is carried only in this business-to-business direction.
                destination.PrdGuid = source.PrdGuid;
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public Task<List<BarcodeBusiness>> MapListAsync(
            string contextGuid,
            IEnumerable<BarcodeBusiness> source,
            List<BarcodeBusiness> destination = default,
            string tranName = "",
            CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<BarcodeBusiness, BarcodeBusiness>(source, contextGuid, this, destination, tranName, 20);
        }

        /// <summary>
        /// Web-to-business: PrdGuid is not assigned, so a reused destination keeps its previous
        /// PrdGuid.
        /// </summary>
        public Task<BarcodeBusiness> MapAsync(
            string contextGuid,
            WebBarcode source,
            BarcodeBusiness destination = null,
            string tranName = "",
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
                    destination = new BarcodeBusiness(contextGuid);
                destination.ContextGuid = contextGuid;
                destination.BarCode = source.BarCode;
                destination.CreateDate = source.CreateDate;
                destination.DepotId = source.DepotId;
                // A null web Description becomes "", so the business object never receives null
                // here: null gives "", and "Box" gives "Box".
                destination.Description = source.Description ?? "";
                destination.ExpireDate = source.ExpireDate;
                destination.Name = source.Name;
                destination.Price = source.Price;
                destination.PriceType = source.PriceType;
                destination.Quantity = source.Quantity;
                destination.Type = source.Type;
                destination.DepotGuid = source.DepotGuid;
                destination.ChangeStatus = source.ChangeStatus;
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                // Logged and rethrown, so callers still see the original exception.
                Log.Error(ex, "");
                throw;
            }
        }

        public Task<List<BarcodeBusiness>> MapListAsync(
            string contextGuid,
            IEnumerable<WebBarcode> source,
            List<BarcodeBusiness> destination = default,
            string tranName = "",
            CancellationToken token = default)
        {
            // Web-to-business list mapping through MapperUtilities, with each element converted by
            // the item overload above.
            return MapperUtilities.MapListAsync<WebBarcode, BarcodeBusiness>(source, contextGuid, this, destination, tranName, 20);
        }
    }
}
