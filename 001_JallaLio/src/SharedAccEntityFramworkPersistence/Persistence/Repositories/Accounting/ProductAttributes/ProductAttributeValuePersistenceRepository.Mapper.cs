/*
 * Translates product attribute values between the stored row and the business object, copying six
 * fields in each direction. A null source gives a null result, and a missing destination is
 * created. The business side also receives the caller's context guid. Both methods run
 * synchronously behind Task.FromResult. They share one error path: a message matching the
 * user-cancel text becomes an OperationCanceledException, and any other exception is logged and
 * rethrown.
 */
using System;
using System.Threading.Tasks;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.ProductAttributes;
using EntityCache.Core.Repository;

using SharedAccEntityFramworkPersistence.Entities.Accounting.ProductAttributes;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Shared.Operation;
using EntityCache.Business.Accounting.ProductAttrebutes;
using EntityCache.Business.Shared.Operation;

using JallaLio.Persistence;

using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;


using System.Linq;
using System.Threading;
using Microsoft.EntityFrameworkCore;


namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.ProductAttributes
{
	/// <summary>
	/// Business definations and process for table ProductAttributeValue
	///</summary>
	internal class ProductAttributeValuePersistenceRepository : PersistenceMasterRepository<ProductAttributeValueBusiness, ProductAttributeValue>, IProductAttributeValueRepository

	{
		/// <summary>
		/// One nested type handles both directions, and the source parameter type selects the
		/// overload.
		/// </summary>
		class Mapper : IItemAsyncMapper<ProductAttributeValueBusiness, ProductAttributeValue>, IItemAsyncMapper<ProductAttributeValue, ProductAttributeValueBusiness>
		{
			/// <summary>
			/// Business to entity. The contextGuid, tranName and token parameters are not used, and
			/// the copy cannot be cancelled midway.
			/// </summary>
			public Task<ProductAttributeValue> MapAsync(string contextGuid, ProductAttributeValueBusiness source, ProductAttributeValue destination = null, string tranName = "", CancellationToken token = default)
			{
				try
				{
					if (source == null)
					{
						destination = null;
						return Task.FromResult(destination);
					}
					// A supplied destination is overwritten in place and returned as the same
					// instance.
					if (destination == null)
						destination = new ProductAttributeValue();


					destination.Guid = source.Guid;
					// MasterGuid is copied as given, with no check that it refers to an existing
					// master record.
					destination.MasterGuid = source.MasterGuid;
					destination.Modified = source.Modified;
					destination.Name = source.Name;
					destination.Status = source.Status;
					destination.Slug = source.Slug;
					return Task.FromResult(destination);
				}
				catch (OperationCanceledException)
				{
					throw;
				}
				catch (Exception ex)
				{
					// An exception carrying this cancel text is rethrown as
					// OperationCanceledException without being logged.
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
			/// Entity to business. This mirrors the fields above and also attaches the caller's
			/// context.
			/// </summary>
			public Task<ProductAttributeValueBusiness> MapAsync(string contextGuid, ProductAttributeValue source, ProductAttributeValueBusiness destination = null , string tranName = "", CancellationToken token = default)
			{
				try
				{
					if (source == null)
					{
						destination = null;
						return Task.FromResult(destination);
					}
					if (destination == null)
						destination = new ProductAttributeValueBusiness(contextGuid);

					// This is assigned even for a caller-supplied destination, so that object
					// takes on the current context.
					destination.ContextGuid = contextGuid;
					destination.Guid = source.Guid;
					destination.MasterGuid = source.MasterGuid;
					destination.Modified = source.Modified;
					destination.Name = source.Name;
					destination.Status = source.Status;
					destination.Slug = source.Slug;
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
		}
	}
}
