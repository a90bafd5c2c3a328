/*
 * Copies a Scale_ProductBusiness onto a supplied or fresh object that then carries the caller's
 * context GUID. The copy includes its group and Vahed GUIDs, IsWeight flag, price, barcode and
 * Modified value. MapAsync does the per-object copy, and MapListAsync delegates sequences with
 * this mapper to MapperUtilities.MapListAsync. Both are reached through the static Instance.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Scale;
using PacketParser.Mapping;
using Serilog;
namespace EntityCache.Mapping.BusinessMappers.Scale
{
    public class Scale_ProductMapper : IItemAsyncMapper<Scale_ProductBusiness, Scale_ProductBusiness>
    {
        #region Singleton Property

        public static Scale_ProductMapper Instance { get; private set; } = new Scale_ProductMapper();

        #endregion Singleton Property
        public Task<Scale_ProductBusiness> MapAsync(string contextGuid, Scale_ProductBusiness source, Scale_ProductBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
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
                    // A fresh object is built with contextGuid only when the caller passed no
                    // destination.
                    destination = new Scale_ProductBusiness(contextGuid);
                }
                destination.Name = source.Name;
                destination.Code = source.Code;
                destination.GroupGuid = source.GroupGuid;
                destination.VahedGuid = source.VahedGuid;
                destination.IsWeight = source.IsWeight;
                destination.Price = source.Price;
                destination.Barcode = source.Barcode;
                // Modified is copied as is, so mapping does not mark the copy as changed.
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.Guid = source.Guid;
                destination.Description = source.Description;
                // Taken from the argument, not the source, so a product from context A mapped with
                // B ends up in B.
                destination.ContextGuid = contextGuid;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        public Task<List<Scale_ProductBusiness>> MapListAsync(string contextGuid, IEnumerable<Scale_ProductBusiness> source, List<Scale_ProductBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
