/*
 * Maps tax order log entries between TaxOrderLogBusiness and WebTaxOrderLog in both directions,
 * and between two TaxOrderLogBusiness objects. All three single-item mappings copy the same 24
 * fields. They differ only in the destination type and in whether ContextGuid is set. Each returns
 * null for a null source; otherwise it fills the supplied destination or a new one and returns it
 * in a completed task. Exceptions are logged through Serilog and rethrown, and the list methods
 * send whole sequences through MapperUtilities with this instance as the item mapper.
 */
using EntityCache.Business.OrderDepot;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Mapping;

namespace EntityCache.Mapping.BusinessMappers.OrderDepot
{
    public class TaxOrderLogMapper : IItemAsyncMapper<TaxOrderLogBusiness, TaxOrderLogBusiness>,
		IItemAsyncMapper<TaxOrderLogBusiness, WebTaxOrderLog>, IItemAsyncMapper<WebTaxOrderLog, TaxOrderLogBusiness>
    {    
        /// <summary>
        /// The mapper has no fields, so the one shared Instance can serve all callers.
        /// </summary>
        public static TaxOrderLogMapper Instance { get; private set; } = new TaxOrderLogMapper();
        /// <summary>
        /// Copies one business record onto another. The return is inside the try, so the catch
        /// covers both the constructor and the copy. When a destination is passed in, that same
        /// object is returned, so callers holding it see the changes.
        /// </summary>
        public Task<TaxOrderLogBusiness> MapAsync(string contextGuid, TaxOrderLogBusiness source, TaxOrderLogBusiness destination = default, string tranName = "", CancellationToken token = default)
        {
            try
			 {
                // A null source returns null even if a destination was supplied, and that
                // destination is left untouched.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A new record is built only when none was supplied. It is constructed with
                // contextGuid, which is also assigned on the next line, so a reused record gets
                // the same context.
                destination ??= new TaxOrderLogBusiness(contextGuid);

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.OrderGuid = source.OrderGuid;
                destination.TaxSendDate = source.TaxSendDate;
                destination.TaxRefrenceNumber = source.TaxRefrenceNumber;
                destination.TaxResultErrorCode = source.TaxResultErrorCode;
                destination.TaxResultMessage = source.TaxResultMessage;
                destination.TaxUid = source.TaxUid;
                destination.TaxOrderId = source.TaxOrderId;
                destination.InsertDate = source.InsertDate;
                destination.IsSystem = source.IsSystem;
                destination.OldState = source.OldState;
                destination.NewState = source.NewState;
                destination.Subject = source.Subject;
                destination.TaxDeliveryDate = source.TaxDeliveryDate;
                destination.DeliveryDate = source.DeliveryDate;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.Ordinal = source.Ordinal;
                destination.BaseTaxOrderId = source.BaseTaxOrderId;
                // Modified is taken from the source rather than refreshed, so the copy keeps the
                // source's modification stamp.
                destination.Modified = source.Modified;
                destination.InvoiceSeries = source.InvoiceSeries;
                return Task.FromResult(destination);
			}
            catch (Exception e)
			 {
                Serilog.Log.Error(e, "");
                throw;
			}
        }        

        /// <summary>
        /// Maps a business record to a web object. Nothing here assigns a context, so contextGuid
        /// matters only for the other two directions; the remaining fields match the
        /// business-to-business copy.
        /// </summary>
        public Task<WebTaxOrderLog> MapAsync(string contextGuid, TaxOrderLogBusiness source, WebTaxOrderLog destination = default, string tranName = "", CancellationToken token = default)
        {
            try
			 {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // WebTaxOrderLog is created without a context argument, unlike the business type.
                destination ??= new WebTaxOrderLog();

                destination.Guid = source.Guid;
                destination.OrderGuid = source.OrderGuid;
                destination.TaxSendDate = source.TaxSendDate;
                destination.TaxRefrenceNumber = source.TaxRefrenceNumber;
                destination.TaxResultErrorCode = source.TaxResultErrorCode;
                destination.TaxResultMessage = source.TaxResultMessage;
                destination.TaxUid = source.TaxUid;
                destination.TaxOrderId = source.TaxOrderId;
                destination.InsertDate = source.InsertDate;
                destination.IsSystem = source.IsSystem;
                destination.OldState = source.OldState;
                destination.NewState = source.NewState;
                destination.Subject = source.Subject;
                destination.TaxDeliveryDate = source.TaxDeliveryDate;
                destination.DeliveryDate = source.DeliveryDate;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.Ordinal = source.Ordinal;
                destination.BaseTaxOrderId = source.BaseTaxOrderId;
                destination.Modified = source.Modified;
                destination.InvoiceSeries = source.InvoiceSeries;
                return Task.FromResult(destination);
            }
            catch (Exception e)
			 {
                Serilog.Log.Error(e, "");
                throw;
			}
        }

        /// <summary>
        /// Maps a web object back to a business record with the same fields. ContextGuid is set
        /// from the argument because it is not read from the web object.
        /// </summary>
        public Task<TaxOrderLogBusiness> MapAsync(string contextGuid, WebTaxOrderLog source, TaxOrderLogBusiness destination = default, string tranName = "", CancellationToken token = default)
        {
            try
			 {
                // A null web source returns null even if a business destination was supplied, and
                // that destination is left untouched.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A supplied destination is updated in place, so any of its fields not listed
                // below keep their existing values.
                destination ??= new TaxOrderLogBusiness(contextGuid);

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.OrderGuid = source.OrderGuid;
                destination.TaxSendDate = source.TaxSendDate;
                destination.TaxRefrenceNumber = source.TaxRefrenceNumber;
                destination.TaxResultErrorCode = source.TaxResultErrorCode;
                destination.TaxResultMessage = source.TaxResultMessage;
                destination.TaxUid = source.TaxUid;
                destination.TaxOrderId = source.TaxOrderId;
                destination.InsertDate = source.InsertDate;
                destination.IsSystem = source.IsSystem;
                destination.OldState = source.OldState;
                destination.NewState = source.NewState;
                destination.Subject = source.Subject;
                destination.TaxDeliveryDate = source.TaxDeliveryDate;
                destination.DeliveryDate = source.DeliveryDate;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.Ordinal = source.Ordinal;
                destination.BaseTaxOrderId = source.BaseTaxOrderId;
                destination.Modified = source.Modified;
                destination.InvoiceSeries = source.InvoiceSeries;
                return Task.FromResult(destination);
            }
            catch (Exception e)
			 {
                Serilog.Log.Error(e, "");
                throw;
			}
        }

        /// <summary>
        /// The explicit type arguments select the business-to-business pairing out of the three
        /// this class implements.
        /// </summary>
        public Task<List<TaxOrderLogBusiness>> MapListAsync(string contextGuid, IEnumerable<TaxOrderLogBusiness> source, List<TaxOrderLogBusiness> destination = default, string tranName = "", CancellationToken token = default)
        {
	        return MapperUtilities.MapListAsync<TaxOrderLogBusiness, TaxOrderLogBusiness>(source, contextGuid, this, destination, tranName);
        }        

        /// <summary>
        /// Selects the business-to-web pairing.
        /// </summary>
        public Task<List<WebTaxOrderLog>> MapListAsync(string contextGuid, IEnumerable<TaxOrderLogBusiness> source, List<WebTaxOrderLog> destination = default, string tranName = "", CancellationToken token = default)
        {
	        return MapperUtilities.MapListAsync<TaxOrderLogBusiness, WebTaxOrderLog>(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Selects the web-to-business pairing.
        /// </summary>
        public Task<List<TaxOrderLogBusiness>> MapListAsync(string contextGuid, IEnumerable<WebTaxOrderLog> source, List<TaxOrderLogBusiness> destination = default, string tranName = "", CancellationToken token = default)
        {
	        return MapperUtilities.MapListAsync<WebTaxOrderLog, TaxOrderLogBusiness>(source, contextGuid, this, destination, tranName);
        }
    }
}
