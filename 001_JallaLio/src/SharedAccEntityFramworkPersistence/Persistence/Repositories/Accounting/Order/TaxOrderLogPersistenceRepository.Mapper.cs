/*
 * Maps tax submission log records between the stored entity, the business object and a flatter
 * report object. The entity and business object exchange the same 23 fields. The report view
 * copies a subset of the log and pulls totals, discount, tax, date and customer data from the
 * related order through OrderItem. Every direction returns null for a null source, fills a
 * supplied destination in place or creates a new one, and completes synchronously. Errors other
 * than cancellation go to the shared web error log and are rethrown.
 */
using System;
using System.Threading.Tasks;
using EntityCache.Core;

using SharedAccEntityFramworkPersistence.Entities.Accounting.OrderClass;
using EntityCache.Core.Repository.Accounting.Order;

using JallaLio.Persistence;

using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;


using System.Linq;
using System.Threading;
using Microsoft.EntityFrameworkCore;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Shared.Operation;
using EntityCache.Core.Repository;
using EntityCache.Business.OrderDepot;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Order
{
	/// <summary>
	/// Base repository definations and process for table TaxOrderLog
	///</summary>		
	internal class TaxOrderLogPersistenceRepository : PersistenceSyncRepository<TaxOrderLogBusiness, TaxOrderLog>, ITaxOrderLogRepository, IEditableDelivery
	{
		/// <summary>
		/// The business and report mappings share the TaxOrderLog source type and differ only in
		/// their destination type. A call made directly on this class therefore needs a typed
		/// destination argument to pick an overload. A call made through one of the interfaces does
		/// not.
		/// </summary>
		class mapper : IItemAsyncMapper<TaxOrderLogBusiness, TaxOrderLog>, IItemAsyncMapper<TaxOrderLog, TaxOrderLogBusiness>, IItemAsyncMapper<TaxOrderLog, TaxOrderLogReportBusiness>
		{
			/// <summary>
			/// Business to entity. The contextGuid, tranName and token parameters are ignored, and
			/// the returns sit inside the try, so the same handlers cover the copy.
			/// </summary>
			public Task<TaxOrderLog> MapAsync(string contextGuid, TaxOrderLogBusiness source, TaxOrderLog destination = null, string tranName = "", CancellationToken token = default)
			{
				try
				{
					// A null source yields a completed task with a null result rather than an
					// exception.
					if (source == null)
					{
						destination = null;
						return Task.FromResult(destination);
					}
					// A destination passed in is updated field by field, and the same instance is
					// returned.
					if (destination == null)
						destination = new TaxOrderLog();


					destination.Guid = source.Guid	;
					destination.OrderGuid = source.OrderGuid	;
					destination.TaxSendDate = source.TaxSendDate	;
					destination.TaxRefrenceNumber = source.TaxRefrenceNumber	;
					destination.TaxResultErrorCode = source.TaxResultErrorCode	;
					destination.TaxResultMessage = source.TaxResultMessage	;
					destination.TaxUid = source.TaxUid	;
					destination.TaxOrderId = source.TaxOrderId	;
					destination.InsertDate = source.InsertDate	;
					destination.IsSystem = source.IsSystem	;
					destination.OldState = source.OldState	;
					destination.NewState = source.NewState	;
					destination.Subject = source.Subject	;
					destination.TaxDeliveryDate = source.TaxDeliveryDate	;
					destination.DeliveryDate = source.DeliveryDate	;
					destination.ServerStatus = source.ServerStatus	;
					destination.DeliveryId = source.DeliveryId	;
					destination.DeliveryMessage = source.DeliveryMessage	;
					destination.DeliveryShortMessage = source.DeliveryShortMessage	;
					destination.HostRefrenced = source.HostRefrenced	;
					destination.Ordinal = source.Ordinal	;
					destination.BaseTaxOrderId = source.BaseTaxOrderId	;
					destination.InvoiceSeries = source.InvoiceSeries	;
					return Task.FromResult(destination);
				}
				catch (OperationCanceledException)
				{
					throw;
				}
				catch (Exception ex)
				{
					// Exceptions whose message contains this user-cancel text are reported as
					// cancellation, not as errors, so they bypass the log.
					if (ex.Message.Contains("Operation cancelled by user."))
					{
						throw new OperationCanceledException();
					}
					else
					{
						// Logging happens before the rethrow, so the error is recorded even if a
						// caller later swallows it. The bare throw keeps the original stack trace.
						PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
						throw ;
					}
				}
			}

			/// <summary>
			/// Entity to business. This copies the same 23 fields as the reverse direction and also
			/// stamps the caller's context on the result.
			/// </summary>
			public Task<TaxOrderLogBusiness> MapAsync(string contextGuid, TaxOrderLog source, TaxOrderLogBusiness destination = null , string tranName = "", CancellationToken token = default)
			{
				try
				{
					if (source == null)
					{
						destination = null;
						return Task.FromResult(destination);
					}
					// A new business object receives the context through its constructor, and the
					// assignment below covers destinations the caller supplied.
					if (destination == null)
						destination = new TaxOrderLogBusiness(contextGuid);

					


					// This is set unconditionally, so a reused destination is re-bound to the
					// current context.
					destination.ContextGuid = contextGuid;
					destination.Guid = source.Guid	;
					destination.OrderGuid = source.OrderGuid	;
					destination.TaxSendDate = source.TaxSendDate	;
					destination.TaxRefrenceNumber = source.TaxRefrenceNumber	;
					destination.TaxResultErrorCode = source.TaxResultErrorCode	;
					destination.TaxResultMessage = source.TaxResultMessage	;
					destination.TaxUid = source.TaxUid	;
					destination.TaxOrderId = source.TaxOrderId	;
					destination.InsertDate = source.InsertDate	;
					destination.IsSystem = source.IsSystem	;
					destination.OldState = source.OldState	;
					destination.NewState = source.NewState	;
					destination.Subject = source.Subject	;
					destination.TaxDeliveryDate = source.TaxDeliveryDate	;
					destination.DeliveryDate = source.DeliveryDate	;
					destination.ServerStatus = source.ServerStatus	;
					destination.DeliveryId = source.DeliveryId	;
					destination.DeliveryMessage = source.DeliveryMessage	;
					destination.DeliveryShortMessage = source.DeliveryShortMessage	;
					destination.HostRefrenced = source.HostRefrenced	;
					destination.Ordinal = source.Ordinal	;
					destination.BaseTaxOrderId = source.BaseTaxOrderId	;
					destination.InvoiceSeries = source.InvoiceSeries	;
					return Task.FromResult(destination);
				}
				catch (OperationCanceledException)
				{
					throw;
				}
				catch (Exception ex)
				{
					if (ex.Message.Contains("Operation cancelled by user."))
					{
						throw new OperationCanceledException();
					}
					else
					{
						PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
						throw ;
					}
				}


			}
			/// <summary>
			/// Entity to report. This copies the log fields needed for reporting and fills
			/// order-level values from the related OrderItem. IsSystem, the delivery fields,
			/// ServerStatus, HostRefrenced and InvoiceSeries are not carried over.
			/// </summary>
			public Task<TaxOrderLogReportBusiness> MapAsync(string contextGuid, TaxOrderLog source, TaxOrderLogReportBusiness destination = null, string tranName = "", CancellationToken token = default)
			{
				try
				{
					if (source == null)
					{
						destination = null;
						return Task.FromResult(destination);
					}
					// The report object is built with its parameterless constructor, and no
					// ContextGuid is assigned in this direction.
					if (destination == null)
						destination = new TaxOrderLogReportBusiness();
					destination.Guid = source.Guid;
					destination.OrderGuid = source.OrderGuid;
					destination.TaxSendDate = source.TaxSendDate;
					destination.TaxRefrenceNumber = source.TaxRefrenceNumber;
					destination.TaxDeliveryDate = source.TaxDeliveryDate;
					destination.TaxResultErrorCode = source.TaxResultErrorCode;
					destination.TaxResultMessage = source.TaxResultMessage;
					destination.TaxUid = source.TaxUid;
					destination.TaxOrderId = source.TaxOrderId;
					destination.InsertDate = source.InsertDate;
					destination.OldState = source.OldState;
					destination.NewState = source.NewState;
					destination.Subject = source.Subject;
					// This requires OrderItem to be present on the source. A null navigation
					// raises NullReferenceException, which the catch below logs and rethrows.
					destination.TotalSum = source.OrderItem.TotalSum;
					destination.Discount = source.OrderItem.Discount;
					destination.Tax = source.OrderItem.Tax;
					destination.OrderDate = source.OrderItem.Date;
					// The order's customer full name fills TafsilName, and the next line takes the
					// tafsil guid from the order as well.
					destination.TafsilName = source.OrderItem.CustomerFullName;
					destination.TafsilGuid = source.OrderItem.TafsilGuid;
					destination.Id2 = source.OrderItem.Id2;
					destination.BaseTaxOrderId = source.BaseTaxOrderId;
					destination.Ordinal = source.Ordinal;
					return Task.FromResult(destination);
				}
				catch (OperationCanceledException)
				{
					throw;
				}
				catch (Exception ex)
				{
					if (ex.Message.Contains("Operation cancelled by user."))
					{
						throw new OperationCanceledException();
					}
					else
					{
						PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
						throw;
					}
				}
			}

		}
	}
}
