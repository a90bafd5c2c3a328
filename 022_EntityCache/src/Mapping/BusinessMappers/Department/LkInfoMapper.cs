/*
 * Converts license-info data among three shapes: the business object `LkInfoBusiness`, the web
 * entity `WebLkInfo`, and `LKInfo`. `WebLkInfo` sits between the other two, because the class maps
 * business to and from web, and web to and from `LKInfo`, but has no direct business-to-`LKInfo`
 * path. The overloads follow the same steps as the other business mappers: a null source yields
 * null, a missing destination is created, properties are assigned, and exceptions are logged and
 * rethrown. The paths differ in which properties they copy. The business and web overloads copy
 * the full set and stamp `ContextGuid`, while the `LKInfo` paths skip the server-status, delivery,
 * host-reference and change-status fields. Each list overload passes its collection to
 * `MapperUtilities.MapListAsync` with this mapper.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities.Department;
using PacketParser.Mapping;
using Serilog;

using EntityCache.Business.Department;

namespace EntityCache.Mapping.BusinessMappers.Department
{
	/// <summary>
	/// Implements five item-mapper interfaces. Overloads are chosen by the static source and
	/// destination types, so `WebLkInfo` to `LkInfoBusiness` and `WebLkInfo` to `LKInfo` are
	/// separate methods.
	/// </summary>
	public class LkInfoMapper :
		IItemAsyncMapper<LkInfoBusiness, WebLkInfo>
		, IItemAsyncMapper<LkInfoBusiness, LkInfoBusiness>
		, IItemAsyncMapper<WebLkInfo, LkInfoBusiness>
		, IItemAsyncMapper<WebLkInfo, LKInfo>
		, IItemAsyncMapper<LKInfo, WebLkInfo>
	{
		// Use Instance.MapAsync etc.
		public static LkInfoMapper Instance { get; private set; } = new LkInfoMapper();

		/// <summary>
		/// Business to web mapping. It copies every property listed below and also stamps the
		/// destination with the `contextGuid` argument rather than with the source's own context.
		/// </summary>
		public Task<WebLkInfo> MapAsync(string contextGuid, LkInfoBusiness source
			, WebLkInfo destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
		{
			try
			{
				// A null source returns a completed task holding null. A destination passed in is
				// not cleared or otherwise modified.
				if (source == null)
				{
					destination = null;
					return Task.FromResult(destination);
				}
				if (destination == null)
				{
					// Created without a context argument. The context is assigned further down
					// from the `contextGuid` parameter.
					destination = new WebLkInfo();
				}
				destination.AccountingPackage = source.AccountingPackage;
				destination.TypeAccounting = source.TypeAccounting;
				destination.HozoorType = source.HozoorType;
				destination.LKSerial = source.LKSerial;
				destination.TafsilGuid = source.TafsilGuid;
				destination.ExpireDate = source.ExpireDate;
				destination.StartDate = source.StartDate;
				destination.Description = source.Description;
				destination.Tolid = source.Tolid;
				destination.BarCode = source.BarCode;
				destination.Scale = source.Scale;
				destination.SpecialAccountingPackage = source.SpecialAccountingPackage;
				destination.Hozor_Hoghogh = source.Hozor_Hoghogh;
				destination.ScaleCount = source.ScaleCount;
				destination.MaxActivationDays = source.MaxActivationDays;
				destination.Net_Accounting = source.Net_Accounting;
				destination.Net_Hozor = source.Net_Hozor;
				destination.Net_Scales = source.Net_Scales;
				destination.CallerID = source.CallerID;
				destination.FailedDate = source.FailedDate;
				destination.FailedDescription = source.FailedDescription;
				destination.Modified = source.Modified;
				destination.Status = source.Status;
				destination.ServerStatus = source.ServerStatus;
				destination.DeliveryDate = source.DeliveryDate;
				destination.DeliveryId = source.DeliveryId;
				destination.DeliveryMessage = source.DeliveryMessage;
				destination.DeliveryShortMessage = source.DeliveryShortMessage;
				destination.HostRefrenced = source.HostRefrenced;
				destination.ChangeStatus = source.ChangeStatus;
				destination.DisableActivationCodeDate = source.DisableActivationCodeDate;
				// Overwrites whatever `ContextGuid` a supplied destination held. Mapping into an
				// existing object built for context A with `contextGuid` set to B leaves it with
				// context B.
				destination.ContextGuid = contextGuid;
				destination.MetaData = source.MetaData;
				destination.SpecialFacilities = source.SpecialFacilities;
			}
			catch (Exception ex)
			{
				// Logs the exception and rethrows it unchanged with `throw;`. Because the method
				// is not async, the exception reaches the caller synchronously.
				Log.Error(ex, "");
				throw;
			}

			return Task.FromResult(destination);
		}

		/// <summary>
		/// Business to web list mapping. It delegates to `MapperUtilities.MapListAsync` with this
		/// mapper, the optional destination list, `tranName` and the literal 20; element handling
		/// is left to that helper.
		/// </summary>
		public Task<List<WebLkInfo>> MapListAsync(string contextGuid,
			IEnumerable<LkInfoBusiness> source,
			List<WebLkInfo> destination = null,
			string tranName = "", CancellationToken token = default(CancellationToken))
		{
			return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
		}

		/// <summary>
		/// Copies one business object onto another. A new target is built with `contextGuid`, and
		/// `ContextGuid` is also assigned explicitly below. As a result, even a reused destination
		/// ends up in the requested context while taking every other listed field from the source.
		/// </summary>
		public Task<LkInfoBusiness> MapAsync(string contextGuid, LkInfoBusiness source,
			LkInfoBusiness destination = null, string tranName = "",
			CancellationToken token = default(CancellationToken))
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
					destination = new LkInfoBusiness(contextGuid);
				}
				destination.AccountingPackage = source.AccountingPackage;
				destination.TypeAccounting = source.TypeAccounting;
				destination.HozoorType = source.HozoorType;
				destination.LKSerial = source.LKSerial;
				destination.TafsilGuid = source.TafsilGuid;
				destination.ExpireDate = source.ExpireDate;
				destination.StartDate = source.StartDate;
				destination.Description = source.Description;
				destination.Tolid = source.Tolid;
				destination.BarCode = source.BarCode;
				destination.Scale = source.Scale;
				destination.SpecialAccountingPackage = source.SpecialAccountingPackage;
				destination.Hozor_Hoghogh = source.Hozor_Hoghogh;
				destination.ScaleCount = source.ScaleCount;
				destination.MaxActivationDays = source.MaxActivationDays;
				destination.Net_Accounting = source.Net_Accounting;
				destination.Net_Hozor = source.Net_Hozor;
				destination.Net_Scales = source.Net_Scales;
				destination.CallerID = source.CallerID;
				destination.FailedDate = source.FailedDate;
				destination.FailedDescription = source.FailedDescription;
				destination.Modified = source.Modified;
				destination.Status = source.Status;
				destination.ServerStatus = source.ServerStatus;
				destination.DeliveryDate = source.DeliveryDate;
				destination.DeliveryId = source.DeliveryId;
				destination.DeliveryMessage = source.DeliveryMessage;
				destination.DeliveryShortMessage = source.DeliveryShortMessage;
				destination.HostRefrenced = source.HostRefrenced;
				destination.ChangeStatus = source.ChangeStatus;
				destination.DisableActivationCodeDate = source.DisableActivationCodeDate;
				// This assignment makes the context explicit regardless of whether the destination
				// was freshly constructed or supplied by the caller.
				destination.ContextGuid = contextGuid;
				destination.MetaData = source.MetaData;
				destination.SpecialFacilities = source.SpecialFacilities;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				throw;
			}

			return Task.FromResult(destination);
		}

		public Task<List<LkInfoBusiness>> MapListAsync(string contextGuid,
			IEnumerable<LkInfoBusiness> source,
			List<LkInfoBusiness> destination = null,
			string tranName = "", CancellationToken token = default(CancellationToken))
		{
			return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
		}

		/// <summary>
		/// Web to business mapping. It copies the same full property set as the reverse overload
		/// above, so a business object mapped to web and back keeps all of these values, with
		/// `ContextGuid` set to the given `contextGuid`.
		/// </summary>
		public Task<LkInfoBusiness> MapAsync(string contextGuid, WebLkInfo source,
			LkInfoBusiness destination = null, string tranName = "",
			CancellationToken token = default(CancellationToken))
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
					destination = new LkInfoBusiness(contextGuid);
				}
				destination.AccountingPackage = source.AccountingPackage;
				destination.TypeAccounting = source.TypeAccounting;
				destination.HozoorType = source.HozoorType;
				destination.LKSerial = source.LKSerial;
				destination.TafsilGuid = source.TafsilGuid;
				destination.ExpireDate = source.ExpireDate;
				destination.StartDate = source.StartDate;
				destination.Description = source.Description;
				destination.Tolid = source.Tolid;
				destination.BarCode = source.BarCode;
				destination.Scale = source.Scale;
				destination.SpecialAccountingPackage = source.SpecialAccountingPackage;
				destination.Hozor_Hoghogh = source.Hozor_Hoghogh;
				destination.ScaleCount = source.ScaleCount;
				destination.MaxActivationDays = source.MaxActivationDays;
				destination.Net_Accounting = source.Net_Accounting;
				destination.Net_Hozor = source.Net_Hozor;
				destination.Net_Scales = source.Net_Scales;
				destination.CallerID = source.CallerID;
				destination.FailedDate = source.FailedDate;
				destination.FailedDescription = source.FailedDescription;
				destination.Modified = source.Modified;
				destination.Status = source.Status;
				destination.ServerStatus = source.ServerStatus;
				destination.DeliveryDate = source.DeliveryDate;
				destination.DeliveryId = source.DeliveryId;
				destination.DeliveryMessage = source.DeliveryMessage;
				destination.DeliveryShortMessage = source.DeliveryShortMessage;
				destination.HostRefrenced = source.HostRefrenced;
				destination.ChangeStatus = source.ChangeStatus;
				destination.DisableActivationCodeDate = source.DisableActivationCodeDate;
				destination.ContextGuid = contextGuid;
				destination.MetaData = source.MetaData;
				destination.SpecialFacilities = source.SpecialFacilities;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				throw;
			}

			return Task.FromResult(destination);
		}

		/// <summary>
		/// Web to business list mapping through the shared helper, using the same arguments as the
		/// other list overloads.
		/// </summary>
		public Task<List<LkInfoBusiness>> MapListAsync(string contextGuid,
			IEnumerable<WebLkInfo> source,
			List<LkInfoBusiness> destination = null,
			string tranName = "", CancellationToken token = default(CancellationToken))
		{
			return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
		}

		/// <summary>
		/// Maps an `LKInfo` into a web entity. It copies only a subset: `Status` and `ContextGuid`
		/// are set, but `ServerStatus`, the four delivery fields, `HostRefrenced` and
		/// `ChangeStatus` are not assigned. Those properties therefore keep the values of a
		/// supplied destination, or the defaults of a new `WebLkInfo`.
		/// </summary>
		public Task<WebLkInfo> MapAsync(string contextGuid, LKInfo source,
			WebLkInfo destination = null, string tranName = "",
			CancellationToken token = default(CancellationToken))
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
					destination = new WebLkInfo();
				}
				destination.AccountingPackage = source.AccountingPackage;
				destination.TypeAccounting = source.TypeAccounting;
				destination.HozoorType = source.HozoorType;
				destination.LKSerial = source.LKSerial;
				destination.TafsilGuid = source.TafsilGuid;
				destination.ExpireDate = source.ExpireDate;
				destination.StartDate = source.StartDate;
				destination.Description = source.Description;
				destination.Tolid = source.Tolid;
				destination.BarCode = source.BarCode;
				destination.Scale = source.Scale;
				destination.SpecialAccountingPackage = source.SpecialAccountingPackage;
				destination.Hozor_Hoghogh = source.Hozor_Hoghogh;
				destination.ScaleCount = source.ScaleCount;
				destination.MaxActivationDays = source.MaxActivationDays;
				destination.Net_Accounting = source.Net_Accounting;
				destination.Net_Hozor = source.Net_Hozor;
				destination.Net_Scales = source.Net_Scales;
				destination.CallerID = source.CallerID;
				destination.FailedDate = source.FailedDate;
				destination.FailedDescription = source.FailedDescription;
				destination.Modified = source.Modified;
				destination.Status = source.Status;
				// The delivery, server-status, host-reference and change-status assignments that
				// the business overloads make at this point are absent on this path.
				destination.DisableActivationCodeDate = source.DisableActivationCodeDate;
				destination.ContextGuid = contextGuid;
				destination.MetaData = source.MetaData;
				destination.SpecialFacilities = source.SpecialFacilities;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				throw;
			}

			return Task.FromResult(destination);
		}

		/// <summary>
		/// Maps a web entity into an `LKInfo`. No context is involved: `contextGuid` is not read,
		/// and neither `Status` nor `ContextGuid` is assigned. For example, a `WebLkInfo` whose
		/// `Status` was set arrives in `LKInfo` without that status, and mapping it back copies
		/// whatever `Status` the `LKInfo` already held.
		/// </summary>
		public Task<LKInfo> MapAsync(string contextGuid, WebLkInfo source,
			LKInfo destination = null, string tranName = "",
			CancellationToken token = default(CancellationToken))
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
					// Built with a parameterless constructor. Unlike the business paths, nothing
					// here ties the new object to the passed context.
					destination = new LKInfo();
				}
				destination.AccountingPackage = source.AccountingPackage;
				destination.TypeAccounting = source.TypeAccounting;
				destination.HozoorType = source.HozoorType;
				destination.LKSerial = source.LKSerial;
				destination.TafsilGuid = source.TafsilGuid;
				destination.ExpireDate = source.ExpireDate;
				destination.StartDate = source.StartDate;
				destination.Description = source.Description;
				destination.Tolid = source.Tolid;
				destination.BarCode = source.BarCode;
				destination.Scale = source.Scale;
				destination.SpecialAccountingPackage = source.SpecialAccountingPackage;
				destination.Hozor_Hoghogh = source.Hozor_Hoghogh;
				destination.ScaleCount = source.ScaleCount;
				destination.MaxActivationDays = source.MaxActivationDays;
				destination.Net_Accounting = source.Net_Accounting;
				destination.Net_Hozor = source.Net_Hozor;
				destination.Net_Scales = source.Net_Scales;
				destination.CallerID = source.CallerID;
				destination.FailedDate = source.FailedDate;
				destination.FailedDescription = source.FailedDescription;
				destination.Modified = source.Modified;
				// `Modified`, `DisableActivationCodeDate`, `MetaData` and `SpecialFacilities` are
				// the last fields shared by all five paths. The `LKInfo` direction ends here, with
				// no status or context assignments.
				destination.DisableActivationCodeDate = source.DisableActivationCodeDate;
				destination.MetaData = source.MetaData;
				destination.SpecialFacilities = source.SpecialFacilities;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				throw;
			}

			return Task.FromResult(destination);
		}

		/// <summary>
		/// List form of the `LKInfo`-to-web mapping. Every element receives the partial field copy
		/// described for the item overload.
		/// </summary>
		public Task<List<WebLkInfo>> MapListAsync(string contextGuid,
			IEnumerable<LKInfo> source,
			List<WebLkInfo> destination = null,
			string tranName = "", CancellationToken token = default(CancellationToken))
		{
			return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
		}

		/// <summary>
		/// List form of the web-to-`LKInfo` mapping, passed through the same shared helper with
		/// this mapper and the literal 20.
		/// </summary>
		public Task<List<LKInfo>> MapListAsync(string contextGuid,
			IEnumerable<WebLkInfo> source,
			List<LKInfo> destination = null,
			string tranName = "", CancellationToken token = default(CancellationToken))
		{
			return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
		}
	}
}
