/*
 * Copies one ShippingMarkBusiness onto another, either into an instance the caller passes or into
 * a new one built for the given context. Identity, status, dimensions, weights and tracking number
 * are copied. The result is returned as a completed task, and a null source returns null. The list
 * overload maps each element through the shared MapListAsync extension using this mapper.
 */
using EntityCache.Business.Accounting.ShippingMark;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting
{
    public class ShippingMarkMapper : IItemAsyncMapper<ShippingMarkBusiness, ShippingMarkBusiness>
    {
        #region Singleton
        public static ShippingMarkMapper Instance { get; private set; } = new ShippingMarkMapper();
        #endregion Singleton
        public Task<ShippingMarkBusiness> MapAsync(string contextGuid, ShippingMarkBusiness source, ShippingMarkBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A new copy is constructed with the caller's contextGuid rather than the
                // source's.
                if (destination == null)
                {
                    destination = new ShippingMarkBusiness(contextGuid);
                }

                // Also set on a supplied destination, so the copy always belongs to the caller's
                // context even if that object came from a different one.
                destination.ContextGuid = contextGuid;
                // Guid and Modified are copied too, so the result keeps the source's identity and
                // modification stamp.
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Name = source.Name;
                destination.Status = source.Status;
                destination.AsGuid = source.AsGuid;
                destination.AsType = source.AsType;
                destination.Length = source.Length;
                destination.Width = source.Width;
                destination.NetWeight = source.NetWeight;
                destination.GrossWeight = source.GrossWeight;
                destination.Height = source.Height;
                destination.TrackingNumber = source.TrackingNumber;

                return Task.FromResult(destination);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        public Task<List<ShippingMarkBusiness>> MapListAsync(string contextGuid, IEnumerable<ShippingMarkBusiness> source, List<ShippingMarkBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName, 20);
        }
    }
}
