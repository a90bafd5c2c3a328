/*
 * Converts PrdSelectedDetList rows between the business cache type and the web type in three
 * directions, with the same null handling, destination reuse and log-and-rethrow pattern as the
 * other mappers. The product link is not a plain property on the business side. It is read with
 * GetPrdGuid and written with the awaited SetPrdGuid, tagged EnSystem.Acc. That write is why both
 * mappings into a business object are async, while the mapping to web is synchronous. The list
 * overloads pass this mapper to MapperUtilities.MapListAsync.
 */
using PacketParser.Entities;
using EntityCache.Business.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Mapping;

namespace EntityCache.Mapping.BusinessMappers.Accounting
{
	public class PrdSelectedDetListMapper : IItemAsyncMapper<PrdSelectedDetListBusiness, WebPrdSelectedDetList>,
											IItemAsyncMapper<PrdSelectedDetListBusiness, PrdSelectedDetListBusiness>,
											IItemAsyncMapper<WebPrdSelectedDetList, PrdSelectedDetListBusiness>
	{
		public static PrdSelectedDetListMapper Instance { get; private set; } = new PrdSelectedDetListMapper();

		/// <summary>
		/// Business to business copy. Here destination has no default value, unlike the other
		/// overloads, so a direct call must pass it, even as null. IsChecked is copied only in this
		/// direction; neither web mapping assigns it.
		/// </summary>
		public async Task<PrdSelectedDetListBusiness> MapAsync(
									string contextGuid,
									PrdSelectedDetListBusiness source,
									PrdSelectedDetListBusiness destination,
									string tranName = "",
									CancellationToken token = default)
		{
			try
			{
				if (source == null)
				{
					destination = null;
					return(destination);
				}

				if (destination == null)
				{
					destination = new PrdSelectedDetListBusiness(contextGuid);
				}
				destination.ContextGuid = contextGuid;
				
				
				destination.Guid = source.Guid;
				destination.Modified = source.Modified;
				// SetPrdGuid is awaited before the other fields are assigned. If it throws, the
				// remaining fields stay unset, and the error is logged and rethrown below.
				await destination.SetPrdGuid(source.GetPrdGuid(), EnSystem.Acc);
				destination.MasterGuid = source.MasterGuid;
				destination.Description = source.Description;

				destination.IsChecked = source.IsChecked;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				throw;
			}
			return(destination);
		}

		/// <summary>
		/// Business to web: the product Guid is read through GetPrdGuid, and the result is wrapped
		/// in a completed task because nothing is awaited.
		/// </summary>
		public Task<WebPrdSelectedDetList> MapAsync(
									string contextGuid,
									PrdSelectedDetListBusiness source,
									WebPrdSelectedDetList destination = null,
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
				{
					destination = new WebPrdSelectedDetList();
				}

				destination.Guid = source.Guid;
				destination.Modified = source.Modified;
				destination.PrdGuid = source.GetPrdGuid();
				
				destination.MasterGuid = source.MasterGuid;
				destination.Description = source.Description;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				throw;
			}
			return Task.FromResult(destination);
		}

		/// <summary>
		/// Web to business: the web object's PrdGuid property is passed to SetPrdGuid, the reverse
		/// of the business-to-web read above.
		/// </summary>
		public async Task<PrdSelectedDetListBusiness> MapAsync(string contextGuid, 
		                                                       WebPrdSelectedDetList source, 
		                                                       PrdSelectedDetListBusiness destination = null, 
		                                                       string tranName = "", 
		                                                       CancellationToken token = default)
		{
			try
			{
				if (source == null)
				{
					destination = null;
					return(destination);
				}

				if (destination == null)
				{
					destination = new PrdSelectedDetListBusiness(contextGuid);
				}
				destination.ContextGuid = contextGuid;


				destination.Guid = source.Guid;
				destination.Modified = source.Modified;
				// Tagged EnSystem.Acc, like the business-to-business copy, so both ways into a
				// business object set the product the same way.
				await destination.SetPrdGuid(source.PrdGuid, EnSystem.Acc);
				
				destination.MasterGuid = source.MasterGuid;
				destination.Description = source.Description;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				throw;
			}
			return(destination);
		}

		/// <summary>
		/// The list overloads delegate to MapperUtilities.MapListAsync with this mapper and
		/// tranName; the token is not forwarded.
		/// </summary>
		public Task<List<WebPrdSelectedDetList>> MapListAsync(
												string contextGuid,
												IEnumerable<PrdSelectedDetListBusiness> source,
												List<WebPrdSelectedDetList> destination = null,
												string tranName = "",
												CancellationToken token = default)
		{
			return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
		}

		public Task<List<PrdSelectedDetListBusiness>> MapListAsync(
												string contextGuid,
												IEnumerable<PrdSelectedDetListBusiness> source,
												List<PrdSelectedDetListBusiness> destination = null,
												string tranName = "",
												CancellationToken token = default)
		{
			return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName,20);
		}
		public Task<List<PrdSelectedDetListBusiness>> MapListAsync(
											string contextGuid,
											IEnumerable<WebPrdSelectedDetList> source,
											List<PrdSelectedDetListBusiness> destination = null,
											string tranName = "",
											CancellationToken token = default)
		{
			return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
		}
	}
}
