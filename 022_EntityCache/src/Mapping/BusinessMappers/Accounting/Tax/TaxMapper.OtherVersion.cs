/*
 * Converts tax records between the web form and the business form in three directions: web to
 * business, business to business, and business to web. Each direction carries the tax's nested
 * detail list through the tax detail mapper. Single items are mapped in the MapAsync overloads.
 * The MapListAsync overloads hand whole sequences to the shared list helper and pass this mapper,
 * which implements the pairing for those element types. Every MapAsync logs any exception and
 * rethrows it.
 */
using EntityCache.Business.Accounting.Tax;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Tax
{
	/// <summary>
	/// Implements three mapper pairings, so callers pick a direction through the static types of
	/// source and destination. The one shared Instance is used in every case.
	/// </summary>
	public class TaxMapper : IItemAsyncMapper<WebTax, TaxBusiness>,
		IItemAsyncMapper<Business.Accounting.Tax.TaxBusiness, Business.Accounting.Tax.TaxBusiness>,
		IItemAsyncMapper<Business.Accounting.Tax.TaxBusiness, WebTax>
	{
		public static TaxMapper Instance { get; private set; } = new TaxMapper();

		public async Task<TaxBusiness> MapAsync(string contextGuid, WebTax source, TaxBusiness destination = null, string tranName = "", CancellationToken token = default)
		{
			try
			{
				// A null source returns null even when a destination was passed. When no
				// destination is given, a new TaxBusiness bound to the context guid is created.
				if (source == null)
				{
					destination = null;
					return destination;
				}
				if (destination == null)
				{
					destination = new TaxBusiness(contextGuid);
				}

				destination.ContextGuid = contextGuid;
				destination.Guid = source.Guid;
				destination.Name = source.Name;
				destination.Slug = source.Slug;
				destination.Modified = source.Modified;
				destination.Status = source.Status;
				destination.ServerStatus = source.ServerStatus;
				destination.DeliveryId = source.DeliveryId;
				destination.DeliveryMessage = source.DeliveryMessage;
				destination.DeliveryShortMessage = source.DeliveryShortMessage;
				destination.HostRefrenced = source.HostRefrenced;
				destination.DeliveryDate = source.DeliveryDate;

				// Each web detail gets a business detail from the factory, which receives the
				// parent tax. The tax detail mapper then fills it, and it is added to the parent.
				// Details already on a supplied destination are not cleared here.
				if(source?.DetailList?.Any() == true)
				{
					foreach (WebTaxDetail detailItem in source.DetailList)
					{
						TaxDetailMapper TaxDetailMapperInstance = TaxDetailMapper.Instance;

						string taxDetailMapperContextGuid = contextGuid;
						WebTaxDetail taxDetailMapperSource = detailItem;

						Business.Accounting.Tax.TaxDetailBusiness taxDetailMapperDestination = await Business.Accounting.Tax.TaxDetailBusiness.GetFactoryAsync(destination, token, tranName);

						var taxDetailitem = await TaxDetailMapperInstance.MapAsync(taxDetailMapperContextGuid, taxDetailMapperSource, taxDetailMapperDestination, tranName, token).ConfigureAwait(false);

						await destination.AddDetailListAsync((TaxDetailBusiness)taxDetailitem).ConfigureAwait(false);
					}
				}

				return destination;
			}
			catch (Exception ex)
			{
				// Logs with the method name and a fixed location, then rethrows with a bare throw
				// so the original stack trace is kept.
				WebErrorLog.Instance.StartLog(ex, "", "MapAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Mapping\\BusinessMappers\\Accounting\\Tax\\TaxMapper.cs", 53);
				throw;
			}
		}

        public async Task<TaxBusiness> MapAsync(string contextGuid, TaxBusiness source, TaxBusiness destination = null, string tranName = "", CancellationToken token = default)
		{
			try
			{
				if (source == null)
				{
					destination = null;
					return destination;
				}
				if (destination == null)
				{
					destination = new TaxBusiness(contextGuid);
				}

				destination.ContextGuid = contextGuid;
				destination.Guid = source.Guid;
				destination.Name = source.Name;
				destination.Slug = source.Slug;
				destination.Modified = source.Modified;
				destination.Status = source.Status;
				destination.ServerStatus = source.ServerStatus;
				destination.DeliveryId = source.DeliveryId;
				destination.DeliveryMessage = source.DeliveryMessage;
				destination.DeliveryShortMessage = source.DeliveryShortMessage;
				destination.HostRefrenced = source.HostRefrenced;
				destination.DeliveryDate = source.DeliveryDate;

				// Follows the same steps as the web overload: each source detail is mapped onto a
				// factory-made destination detail rather than added directly.
				if (source?.DetailList?.Any() == true)
				{
					foreach (TaxDetailBusiness detailItem in source.DetailList)
					{
						TaxDetailMapper TaxDetailMapperInstance = TaxDetailMapper.Instance;

						string taxDetailMapperContextGuid = contextGuid;
						TaxDetailBusiness taxDetailMapperSource = detailItem;

						TaxDetailBusiness taxDetailMapperDestination = await Business.Accounting.Tax.TaxDetailBusiness.GetFactoryAsync(destination, token, tranName).ConfigureAwait(false);

						var taxDetailitem = await TaxDetailMapperInstance.MapAsync(taxDetailMapperContextGuid, taxDetailMapperSource, taxDetailMapperDestination, tranName, token).ConfigureAwait(false);

						await destination.AddDetailListAsync(taxDetailitem).ConfigureAwait(false);
					}
				}

				return destination;
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex, "", "MapAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Mapping\\BusinessMappers\\Accounting\\Tax\\TaxMapper.cs", 93);
				throw;
			}
		}

		public async Task<WebTax> MapAsync(string contextGuid, TaxBusiness source, WebTax destination = null, string tranName = "", CancellationToken token = default)
		{
			try
			{
				if (source == null)
				{
					destination = null;
					return destination;
				}
				// Creates a plain WebTax when none is given. The context guid is not copied onto
				// the web object; it is only passed on to the detail list mapping.
				if (destination == null)
				{
					destination = new WebTax();
				}

				destination.Guid = source.Guid;
				destination.Name = source.Name;
				destination.Slug = source.Slug;
				destination.Modified = source.Modified;
				destination.Status = source.Status;
				destination.ServerStatus = source.ServerStatus;
				destination.DeliveryId = source.DeliveryId;
				destination.DeliveryMessage = source.DeliveryMessage;
				destination.DeliveryShortMessage = source.DeliveryShortMessage;
				destination.HostRefrenced = source.HostRefrenced;
				destination.DeliveryDate = source.DeliveryDate;


				// Details are mapped as a whole list into a new list that replaces
				// destination.DetailList. When the source has no details, any existing DetailList
				// on the destination is left untouched.
				if (source?.DetailList?.Any() == true)
				{
					destination.DetailList = await TaxDetailMapper.Instance.
						MapListAsync(contextGuid, source.DetailList, new List<WebTaxDetail>(), tranName, token).ConfigureAwait(false);
				}

				return destination;
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex, "", "MapAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Mapping\\BusinessMappers\\Accounting\\Tax\\TaxMapper.cs", 125);
				throw;
			}
		}

		/// <summary>
		/// The list overloads differ only in element types. In every direction the helper receives
		/// this mapper and the same fixed value 20.
		/// </summary>
		public Task<List<Business.Accounting.Tax.TaxBusiness>> MapListAsync(
			string contextGuid,
			IEnumerable<WebTax> source,
			List<Business.Accounting.Tax.TaxBusiness> destination = null,
			string tranName = "",
			CancellationToken token = default)
		{
			return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
		}

		public Task<List<Business.Accounting.Tax.TaxBusiness>> MapListAsync(
			string contextGuid,
			IEnumerable<Business.Accounting.Tax.TaxBusiness> source,
			List<Business.Accounting.Tax.TaxBusiness> destination = null,
			string tranName = "",
			CancellationToken token = default)
		{
			return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
		}

		public Task<List<WebTax>> MapListAsync(
			string contextGuid,
			IEnumerable<Business.Accounting.Tax.TaxBusiness> source,
			List<WebTax> destination = null,
			string tranName = "",
			CancellationToken token = default)
		{
			return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
		}
	}
}
