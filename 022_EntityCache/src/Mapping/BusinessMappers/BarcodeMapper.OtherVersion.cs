/*
 * Converts barcode records from the cached BarcodeBusiness into the web WebBarcode and back, and
 * copies BarcodeBusiness onto BarcodeBusiness. Every MapAsync overload follows one pattern: a null
 * source gives null, a missing destination is created (business objects bound to the caller's
 * context), barcode fields are copied, errors are logged and rethrown, and the result comes back
 * as a completed task. The overloads differ in a few fields. PrdGuid travels only between business
 * objects, and a null web Description becomes an empty string. Each MapListAsync overload feeds a
 * sequence to the shared extension with this mapper.
 */
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using PacketParser.Entities;

namespace EntityCache.Mapping.BusinessMappers
{
    public class BarcodeMapper :
        IItemAsyncMapper<BarcodeBusiness, WebBarcode>,
        IItemAsyncMapper<BarcodeBusiness, BarcodeBusiness>,
        IItemAsyncMapper<WebBarcode, BarcodeBusiness>

    {
        /// <summary>
        /// Shared instance created once at type initialization; the class declares no fields.
        /// </summary>
        public static BarcodeMapper Instance { get; private set; } = new BarcodeMapper();

        /// <summary>
        /// Business-to-web: only the listed barcode fields are assigned, so ContextGuid and PrdGuid
        /// do not reach the web object.
        /// </summary>
        public Task<WebBarcode> MapAsync(string contextGuid, BarcodeBusiness source, WebBarcode destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source gives null regardless of the destination argument.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A passed destination is filled in place and returned, and fields not assigned
                // below keep their old values.
                if (destination == null)
                {
                    destination = new WebBarcode();
                }

                destination.BarCode = source.BarCode;
                destination.CreateDate = source.CreateDate;
                destination.Ordinal = source.Ordinal;
                destination.Description = source.Description;
                destination.Name = source.Name;
                destination.Price = source.Price;
                destination.PriceTypeGuid = source.PriceTypeGuid;
                destination.Quantity = source.Quantity;
                destination.Type = source.Type;
                destination.DepotGuid = source.DepotGuid;
                destination.ChangeStatus = source.ChangeStatus;



            }
            catch (Exception e)
            {

                Serilog.Log.Error(e, "");
                throw;
            }

            return Task.FromResult(destination);

        }

        /// <summary>
        /// Passes the sequence, context, destination list and tranName to the shared extension with
        /// this mapper.
        /// </summary>
        public Task<List<WebBarcode>> MapListAsync(string contextGuid, IEnumerable<BarcodeBusiness> source, List<WebBarcode> destination = null, string tranName = "", CancellationToken token = default) => source.MapListAsync(contextGuid, this, destination, tranName);

        /// <summary>
        /// Business-to-business copy, the only direction in this class that carries PrdGuid.
        /// </summary>
        public Task<BarcodeBusiness> MapAsync(string contextGuid, BarcodeBusiness source, BarcodeBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                    destination = new BarcodeBusiness(contextGuid);
                }

                // ContextGuid is set from the argument, so a reused destination takes the caller's
                // context rather than the source's.
                destination.ContextGuid = contextGuid;
                destination.BarCode = source.BarCode;
                destination.CreateDate = source.CreateDate;
                destination.Ordinal = source.Ordinal;
                destination.Description = source.Description;
                destination.Name = source.Name;
                destination.Price = source.Price;
                destination.PriceTypeGuid = source.PriceTypeGuid;
                destination.Quantity = source.Quantity;
                destination.Type = source.Type;
                destination.DepotGuid = source.DepotGuid;
                destination.ChangeStatus = source.ChangeStatus;
                destination.PrdGuid = source.PrdGuid;


            }
            catch (Exception e)
            {

                // Logged, then rethrown unchanged so callers see the original exception.
                Serilog.Log.Error(e, "");
                throw;
            }

            return Task.FromResult(destination);

        }

        public Task<List<BarcodeBusiness>> MapListAsync(string contextGuid, IEnumerable<BarcodeBusiness> source, List<BarcodeBusiness> destination = null, string tranName = "", CancellationToken token = default) => source.MapListAsync(contextGuid, this, destination, tranName);

        /// <summary>
        /// Web-to-business: PrdGuid is not assigned, so a new destination keeps whatever the
        /// BarcodeBusiness constructor gives it, and a reused one keeps its earlier value.
        /// </summary>
        public Task<BarcodeBusiness> MapAsync(string contextGuid, WebBarcode source, BarcodeBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                    destination = new BarcodeBusiness(contextGuid);
                }

                destination.ContextGuid = contextGuid;
                destination.BarCode = source.BarCode;
                destination.CreateDate = source.CreateDate;
                // A null web Description is stored as "", so business objects built here get a
                // non-null Description: null becomes "", and "Box" stays "Box".
                destination.Description = source.Description ?? "";
                destination.Ordinal = source.Ordinal;
                destination.Name = source.Name;
                destination.Price = source.Price;
                destination.PriceTypeGuid = source.PriceTypeGuid;
                destination.Quantity = source.Quantity;
                destination.Type = source.Type;
                destination.DepotGuid = source.DepotGuid;
                destination.ChangeStatus = source.ChangeStatus;


            }
            catch (Exception e)
            {

                Serilog.Log.Error(e, "");
                throw;
            }

            return Task.FromResult(destination);

        }


        /// <summary>
        /// Web-to-business list overload; each element is converted by the item overload above
        /// through the shared extension.
        /// </summary>
        public Task<List<BarcodeBusiness>> MapListAsync(string contextGuid, IEnumerable<WebBarcode> source, List<BarcodeBusiness> destination = null, string tranName = "", CancellationToken token = default) => source.MapListAsync(contextGuid, this, destination, tranName);
    }
}
