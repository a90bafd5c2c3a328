/*
 * Copies a Scale_ReceiptHeaderBusiness into a supplied or newly made object tagged with the
 * caller's context GUID. The copy includes its workstation IP and number, serial and receipt
 * numbers, receipt time, GhorfehName, user, invoice type and totals. Single headers go through
 * MapAsync, and MapListAsync hands sequences and this mapper to MapperUtilities.MapListAsync. Both
 * are used through the static Instance.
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
    public class Scale_ReceiptHeaderMapper : IItemAsyncMapper<Scale_ReceiptHeaderBusiness, Scale_ReceiptHeaderBusiness>
    {
        #region Singleton Property

        public static Scale_ReceiptHeaderMapper Instance { get; private set; } = new Scale_ReceiptHeaderMapper();

        #endregion Singleton Property
        /// <summary>
        /// Returns Task.FromResult rather than awaiting, so the result is ready at once and errors
        /// surface from the call, not from the task.
        /// </summary>
        public Task<Scale_ReceiptHeaderBusiness> MapAsync(string contextGuid, Scale_ReceiptHeaderBusiness source, Scale_ReceiptHeaderBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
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
                    // When a destination is passed in, that object is overwritten and returned, so
                    // every reference to it sees the new values.
                    destination = new Scale_ReceiptHeaderBusiness(contextGuid);
                }
                destination.WorkstationIp = source.WorkstationIp;
                destination.SerialNumber = source.SerialNumber;
                destination.ReceiptNumber = source.ReceiptNumber;
                destination.ReceiptTime = source.ReceiptTime;
                destination.GhorfehName = source.GhorfehName;
                destination.WorkstationNumber = source.WorkstationNumber;
                destination.UserName = source.UserName;
                destination.InvoiceType = source.InvoiceType;
                destination.DiscountSupercharge = source.DiscountSupercharge;
                destination.TotalAmounts = source.TotalAmounts;
                destination.TotalWeights = source.TotalWeights;
                // TotalAmounts, TotalWeights, TotalItems and TotalItemFromPlu are copied as they
                // are, not recalculated here.
                destination.TotalItems = source.TotalItems;
                destination.TotalItemFromPlu = source.TotalItemFromPlu;
                destination.Guid = source.Guid;
                // Set from the argument even when the source carried another context.
                destination.ContextGuid = contextGuid;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        public Task<List<Scale_ReceiptHeaderBusiness>> MapListAsync(string contextGuid, IEnumerable<Scale_ReceiptHeaderBusiness> source, List<Scale_ReceiptHeaderBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
