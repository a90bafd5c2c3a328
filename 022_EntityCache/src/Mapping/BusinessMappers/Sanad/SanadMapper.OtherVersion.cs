/*
 * Converts Sanad objects between SanadBusiness and WebSanad in both directions, and copies one
 * SanadBusiness onto another. The three MapAsync overloads are chosen by the static types of
 * source and destination, and each MapListAsync hands the matching overload to the shared list
 * helper. Every item conversion maps the detail rows through SanadDetMapper, and going to WebSanad
 * also reads the number through GetSanadNoAsync. Because of these awaited steps, all three item
 * methods are async.
 */
using EntityCache.Business;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;


namespace EntityCache.Mapping.BusinessMappers.Sanad
{
    public class SanadMapper : IItemAsyncMapper<SanadBusiness, WebSanad>, IItemAsyncMapper<SanadBusiness, SanadBusiness>, IItemAsyncMapper<WebSanad, SanadBusiness>
    {
			#region Singleton
			/// <summary>
			/// The shared single instance; the list methods pass it as the per-item mapper through
			/// this.
			/// </summary>
			public static SanadMapper Instance { get; private set; } = new SanadMapper();
			#endregion

			#region Interfaces
			/// <summary>
			/// انتقال داده از اسناد به اسناد وب
			/// </summary>
			public async Task<WebSanad> MapAsync(string contextGuid, SanadBusiness source, WebSanad destination = null, string tranName = "", CancellationToken token = default)
			{
				try
				{
					// A null source gives a null result, and the supplied destination is not
					// modified.
					if (source == null)
					{
						destination = null;
						return destination;
					}

					if (destination is null)
						destination = new WebSanad();

					destination.Guid = source.Guid;
					destination.Description = source.Description;
					// On the web form, Status is set to true whatever the source holds.
					destination.Status = true;
					destination.DateM = source.DateM;
					destination.SanadSt = source.SanadSt;
					// Modified gets the current local time of the mapping, not the source's
					// Modified value.
					destination.Modified = DateTime.Now;
					// The number is read through GetSanadNoAsync with the caller's token and
					// transaction name, then stored through SetSanadNo rather than a plain
					// property.
					destination.SetSanadNo(await source.GetSanadNoAsync(token, tranName));
					destination.UserGuid = source.UserGuid;
					destination.ChangeStatus = source.ChangeStatus;
					destination.SanadType = source.SanadType;
					// The [] collection expression gives each call a fresh empty destination list
					// for the mapped detail rows.
					destination.Lst = await SanadDetMapper.Instance.MapListAsync(contextGuid, source.ListSanad_Det, [], tranName, token);
					destination.ServerStatus = source.ServerStatus;
					destination.DeliveryId = source.DeliveryId;
					destination.DeliveryMessage = source.DeliveryMessage;
					destination.DeliveryShortMessage = source.DeliveryShortMessage;
					destination.HostRefrenced = source.HostRefrenced;
					destination.DeliveryDate = source.DeliveryDate;
					destination.StatusId = source.StatusId;
					destination.IsTemp = source.IsTemp;
					destination.MetaData = source.MetaData;
					// Returns inside the try, so any failure while awaiting the number or the
					// detail rows is logged before being rethrown.
					return destination;
				}
				catch (Exception exp)
				{
					Log.Error(exp, "");
					throw;
				}
			}
			/// <summary>
			/// انتقال داده از اسناد به اسناد وب
			/// </summary>
			public Task<List<WebSanad>> MapListAsync(string contextGuid, IEnumerable<SanadBusiness> source, List<WebSanad> destination = null, string tranName = "", CancellationToken token = default)
				=> MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
			/// <summary>
			/// انتقال داده از اسناد به اسناد
			/// </summary>
			public async Task<SanadBusiness> MapAsync(string contextGuid, SanadBusiness source, SanadBusiness destination = null, string tranName = "", CancellationToken token = default)
			{
				try
				{
					if (source == null)
					{
						destination = null;
						return destination;
					}

					// Only a newly created destination receives source.OldSanadNumber, through its
					// constructor; this method does not write that number on a supplied
					// destination.
					if (destination is null)
						destination = new SanadBusiness(contextGuid, source.OldSanadNumber);

					destination.ContextGuid = contextGuid;
					destination.DateM = source.DateM;
					destination.Description = source.Description;
					destination.SanadNo = source.SanadNo;
					destination.SanadSt = source.SanadSt;
					destination.UserGuid = source.UserGuid;
					destination.Guid = source.Guid;
					destination.Modified = source.Modified;
					// Id is carried over here, whereas the WebSanad overload below does not set
					// it.
					destination.Id = source.Id;
					destination.ChangeStatus = source.ChangeStatus;
					destination.SanadType = source.SanadType;

					// Detail rows are mapped and added only when the source has at least one; an
					// empty or null list leaves the destination's rows as they were.
					if (source?.ListSanad_Det?.Any() is true)
					{
						List<Sanad_DetBusiness> tempLst =
							await SanadDetMapper.Instance.MapListAsync(contextGuid, source.ListSanad_Det, [], tranName, token);
						// The mapped rows go in through AddRangeToListSanadAsync with
						// EnSystem.Service and false, rather than by assigning a list.
						await destination.AddRangeToListSanadAsync(tempLst, EnSystem.Service, false, token);
					}
					destination.ServerStatus = source.ServerStatus;
					destination.DeliveryId = source.DeliveryId;
					destination.DeliveryMessage = source.DeliveryMessage;
					destination.DeliveryShortMessage = source.DeliveryShortMessage;
					destination.HostRefrenced = source.HostRefrenced;
					destination.DeliveryDate = source.DeliveryDate;
					destination.StatusId = source.StatusId;
					destination.IsTemp = source.IsTemp;
					destination.MetaData = source.MetaData;

					return destination;
				}
				catch (Exception exp)
				{
					Log.Error(exp, "");
					throw;
				}
			}
			/// <summary>
			/// انتقال داده از اسناد به اسناد
			/// </summary>
			public Task<List<SanadBusiness>> MapListAsync(string contextGuid, IEnumerable<SanadBusiness> source, List<SanadBusiness> destination = null, string tranName = "", CancellationToken token = default)
				=> MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
			/// <summary>
			/// انتقال داده از اسناد وب به اسناد
			/// </summary>
			public async Task<SanadBusiness> MapAsync(string contextGuid, WebSanad source, SanadBusiness destination = null, string tranName = "", CancellationToken token = default)
			{
				try
				{
					if (source is null)
					{
						destination = null;
						return destination;
					}

					// When no destination is supplied, the new one gets 0 as its second
					// constructor argument instead of an old number taken from the source.
					if (destination == null)
						destination = new SanadBusiness(contextGuid, 0);

					destination.ContextGuid = contextGuid;
					destination.DateM = source.DateM;
					destination.Description = source.Description;
					destination.SanadNo = source.SanadNo;
					destination.SanadSt = source.SanadSt;
					destination.UserGuid = source.UserGuid;
					destination.Guid = source.Guid;
					destination.Modified = source.Modified;
					destination.ChangeStatus = source.ChangeStatus;
					destination.SanadType = source.SanadType;

					// Unlike the SanadBusiness overload, there is no emptiness check: the detail
					// mapping and AddRangeToListSanadAsync run for every non-null source, even one
					// with no rows.
					List<Sanad_DetBusiness> detailList =
						await SanadDetMapper.Instance.MapListAsync(contextGuid, source.Lst, [], tranName, token);
					await destination.AddRangeToListSanadAsync(detailList, EnSystem.Service, false, default);

					destination.ServerStatus = source.ServerStatus;
					destination.DeliveryId = source.DeliveryId;
					destination.DeliveryMessage = source.DeliveryMessage;
					destination.DeliveryShortMessage = source.DeliveryShortMessage;
					destination.HostRefrenced = source.HostRefrenced;
					destination.DeliveryDate = source.DeliveryDate;
					destination.StatusId = source.StatusId;

					return destination;
				}
				catch (Exception exp)
				{
					// Logs with an empty message template and rethrows with throw;, so callers see
					// the original exception and its stack trace.
					Log.Error(exp, "");
					throw;
				}
			}
			/// <summary>
			/// انتقال داده از اسناد وب به اسناد
			/// </summary>
			public Task<List<SanadBusiness>> MapListAsync(string contextGuid, IEnumerable<WebSanad> source, List<SanadBusiness> destination = null, string tranName = "", CancellationToken token = default)
				=> MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
			#endregion
		}
	}
