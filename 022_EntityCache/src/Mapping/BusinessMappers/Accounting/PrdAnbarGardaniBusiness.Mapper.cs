/*
 * Converts PrdAnbarGardani headers and their detail rows between the web types and the business
 * cache types in three directions: business to web, business to business, and web to business.
 * Each single-item MapAsync follows the same pattern. A null source gives null. Otherwise it fills
 * the destination it was given, or a new one if none was passed. Any exception is logged and
 * rethrown. The header mapper hands its detail rows to PrdAnbarGardaniDetMapper.Instance, so rows
 * inside a header are converted by the same rules as rows mapped alone. The list overloads pass
 * the mapper itself to MapperUtilities.MapListAsync, so list conversion reuses the single-item
 * code.
 */
using PacketParser.Entities;
using EntityCache.Business.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using PacketParser.Mapping;

namespace EntityCache.Mapping.BusinessMappers.Accounting
{
	//موجودی انبار گردانی همیشه به مرکز ارسال و از مرکز دزیافت می شود
	public class PrdAnbarGardaniDetMapper : IItemAsyncMapper<PrdAnbarGardaniDetBusiness, WebPrdAnbarGardaniDet>,
											IItemAsyncMapper<PrdAnbarGardaniDetBusiness, PrdAnbarGardaniDetBusiness>,
											IItemAsyncMapper<WebPrdAnbarGardaniDet, PrdAnbarGardaniDetBusiness>
	{
		/// <summary>
		/// Shared instance that PrdAnbarGardaniMapper uses for detail rows; the class has no
		/// instance fields, so one object serves every caller.
		/// </summary>
		public static PrdAnbarGardaniDetMapper Instance { get; private set; } = new PrdAnbarGardaniDetMapper();

		/// <summary>
		/// Business to web for one row. QtKasr and QtEzafe are cast to double for the web type, and
		/// the other fields are copied as they are. The work is synchronous, so the result is
		/// wrapped with Task.FromResult; contextGuid, tranName and token play no part here.
		/// </summary>
		public Task<WebPrdAnbarGardaniDet> MapAsync(
									string contextGuid,
									PrdAnbarGardaniDetBusiness source,
									WebPrdAnbarGardaniDet destination = null,
									string tranName = "",
									CancellationToken token = default)
		{
			try
			{
				// A null source gives a completed task holding null rather than an exception,
				// whatever destination was passed in.
				if (source == null)
				{
					destination = null;
					return Task.FromResult(destination);
				}

				// A destination supplied by the caller is updated in place; a new one is created
				// only when none was given.
				if (destination == null)
				{
					destination = new WebPrdAnbarGardaniDet();
				}

				destination.Guid = source.Guid;
				destination.Modified = source.Modified;

				destination.MasterGuid = source.MasterGuid;

				destination.DptGuid = source.DptGuid;//گردانی که انجام میشود اگر مربوط به مرکز دیگری باشد کسر و اضافه به مرکز دیگری می رود با دبرو گردانی هذا
				destination.QtKasr = (double)source.QtKasr;
				destination.QtEzafe = (double)source.QtEzafe;
				destination.UnitPrice = source.UnitPrice;
				destination.PrdGuid = source.PrdGuid;
				destination.Status = source.Status;
				destination.QtRealAmount = source.QtRealAmount;

				return Task.FromResult(destination);
			}
			catch (Exception ex)
			{
				// The exception is logged with an empty message and rethrown with throw, which
				// keeps the original stack trace for the caller.
				Log.Error(ex, "");
				throw;
			}
		}

		/// <summary>
		/// Business to business copy. Quantities are copied without a cast because both sides use
		/// the same type.
		/// </summary>
		public Task<PrdAnbarGardaniDetBusiness> MapAsync(
									string contextGuid,
									PrdAnbarGardaniDetBusiness source,
									PrdAnbarGardaniDetBusiness destination = null,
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
					destination = new PrdAnbarGardaniDetBusiness(contextGuid);
				}
				// ContextGuid is assigned even when the caller supplied the destination, so an
				// object taken from another context is moved into this one.
				destination.ContextGuid = contextGuid;
				destination.Guid = source.Guid;
				destination.Modified = source.Modified;

				destination.MasterGuid = source.MasterGuid;
				destination.DptGuid = source.DptGuid;//گردانی که انجام میشود اگر مربوط به مرکز دیگری باشد کسر و اضافه به مرکز دیگری می رود با دبرو گردانی هذا
				destination.UnitPrice = source.UnitPrice;
				destination.QtRealAmount = source.QtRealAmount;
				destination.PrdGuid = source.PrdGuid;
				destination.Status = source.Status;
				destination.QtKasr = source.QtKasr;
				destination.QtEzafe = source.QtEzafe;

				return Task.FromResult(destination);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				throw;
			}
		}
		/// <summary>
		/// Web to business for one row. The web quantities are cast to decimal and written through
		/// the ForDisplay properties, not through QtKasr, QtEzafe and QtRealAmount, which the
		/// business-to-web direction reads.
		/// </summary>
		public Task<PrdAnbarGardaniDetBusiness> MapAsync(string contextGuid, 
		                                          WebPrdAnbarGardaniDet source, 
		                                          PrdAnbarGardaniDetBusiness destination = null, 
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
					destination = new PrdAnbarGardaniDetBusiness(contextGuid);
				}
				destination.Guid = source.Guid;
				destination.Modified = source.Modified;

				destination.MasterGuid = source.MasterGuid;
				destination.DptGuid = source.DptGuid;//گردانی که انجام میشود اگر مربوط به مرکز دیگری باشد کسر و اضافه به مرکز دیگری می رود با دبرو گردانی هذا
				destination.QtKasrForDisplay = (decimal)source.QtKasr;
				destination.QtEzafeForDisplay = (decimal)source.QtEzafe;
				destination.UnitPrice = source.UnitPrice;
				destination.PrdGuid = source.PrdGuid;
				destination.Status = source.Status;
				destination.QtRealAmountForDisplay = source.QtRealAmount;
				// ContextGuid is set last here, after every other field; the other business-bound
				// mappings set it before the copies.
				destination.ContextGuid = contextGuid;
				return Task.FromResult(destination);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				throw;
			}
		}

		/// <summary>
		/// The three list overloads differ only in element types, and each passes this mapper to
		/// MapperUtilities.MapListAsync. tranName is passed on, but the token parameter is not.
		/// </summary>
		public Task<List<WebPrdAnbarGardaniDet>> MapListAsync(
												string contextGuid,
												IEnumerable<PrdAnbarGardaniDetBusiness> source,
												List<WebPrdAnbarGardaniDet> destination = null,
												string tranName = "",
												CancellationToken token = default)
		{
			return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
		}

		public Task<List<PrdAnbarGardaniDetBusiness>> MapListAsync(
												string contextGuid,
												IEnumerable<PrdAnbarGardaniDetBusiness> source,
												List<PrdAnbarGardaniDetBusiness> destination = null,
												string tranName = "",
												CancellationToken token = default)
		{
			return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName,20);
		}
		public Task<List<PrdAnbarGardaniDetBusiness>> MapListAsync(
											string contextGuid,
											IEnumerable<WebPrdAnbarGardaniDet> source,
											List<PrdAnbarGardaniDetBusiness> destination = null,
											string tranName = "",
											CancellationToken token = default)
		{
			return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
		}
	}


	//موجودی انبار گردانی همیشه به مرکز ارسال و از مرکز دزیافت می شود
	public class PrdAnbarGardaniMapper : IItemAsyncMapper<PrdAnbarGardaniBusiness, WebPrdAnbarGardani>,
										IItemAsyncMapper<PrdAnbarGardaniBusiness, PrdAnbarGardaniBusiness>,
											IItemAsyncMapper<WebPrdAnbarGardani, PrdAnbarGardaniBusiness>
	{
		/// <summary>
		/// Shared instance for header conversion; like the detail mapper, it has no instance
		/// fields.
		/// </summary>
		public static PrdAnbarGardaniMapper Instance { get; private set; } = new PrdAnbarGardaniMapper();

		/// <summary>
		/// Business to web for a header. Unlike the other directions, this one is async because
		/// SanadNo is looked up with GetSanadNumberAsync instead of being copied.
		/// </summary>
		public async Task<WebPrdAnbarGardani> MapAsync(string contextGuid, 
		                                         PrdAnbarGardaniBusiness source, 
		                                         WebPrdAnbarGardani destination = null, 
		                                         string tranName = "", 
		                                         CancellationToken token = default(CancellationToken))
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
					destination = new WebPrdAnbarGardani();
				}

				destination.Guid = source.Guid;
				destination.Modified = source.Modified;

				destination.DateM = source.DateM;
				destination.DateSabt = source.DateSabt;

				destination.Number = source.Number;
				// The only lookup in this method, and it uses the caller's token and transaction
				// name. If it fails, the whole mapping stops, and the error is logged and rethrown
				// below.
				destination.SanadNo = await source.GetSanadNumberAsync(token, tranName);
				destination.SanadSt = source.SanadSt;

				destination.KasrDebitTafsilGuid = source.KasrDebitTafsilGuid;
				destination.KasrDebitMoeinGuid = source.KasrDebitMoeinGuid;
				destination.KasrCreditTafsilGuid = source.KasrCreditTafsilGuid;
				destination.KasrCreditMoeinGuid = source.KasrCreditMoeinGuid;
				destination.EzafeDebitTafsilGuid = source.EzafeDebitTafsilGuid;
				destination.EzafeCreditTafsilGuid = source.EzafeCreditTafsilGuid;
				destination.EzafeDebitMoeinGuid = source.EzafeDebitMoeinGuid;
				destination.EzafeCreditMoeinGuid = source.EzafeCreditMoeinGuid;


				destination.UserGuid = source.UserGuid;
				destination.Description = source.Description;
				destination.StatusId = source.StatusId;

				// Detail rows are mapped into a fresh list and then appended to
				// destination.DetList, so a reused destination keeps its existing rows: 2 rows
				// already there plus 3 from the source gives 5. When the source list is null,
				// DetList is left unchanged.
				if (source.ListAnbarGardaniDet != null)
				{
					List<WebPrdAnbarGardaniDet> result = destination.DetList;
					result.AddRange(await PrdAnbarGardaniDetMapper.Instance.MapListAsync(contextGuid, source.ListAnbarGardaniDet, new List<WebPrdAnbarGardaniDet>(), tranName, token));
				}


				destination.Type = source.Type;

				destination.DateUtc = source.DateUtc;

				return destination;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				throw;
			}
		}

		/// <summary>
		/// Business to business copy for a header. SanadNo is copied as stored rather than looked
		/// up, and detail rows are passed on as business objects without going through the detail
		/// mapper.
		/// </summary>
		public Task<PrdAnbarGardaniBusiness> MapAsync(
		                                                    string contextGuid, 
		                                                    PrdAnbarGardaniBusiness source, 
		                                                    PrdAnbarGardaniBusiness destination = null, 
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
					destination = new PrdAnbarGardaniBusiness(contextGuid);
				}
				destination.ContextGuid = contextGuid;
				destination.Guid = source.Guid;
				destination.Modified = source.Modified;
				
				destination.DateM = source.DateM;
				destination.DateSabt = source.DateSabt;

				destination.Number = source.Number;
				destination.SanadNo = source.SanadNo;
				destination.SanadSt = source.SanadSt;

				destination.KasrDebitTafsilGuid = source.KasrDebitTafsilGuid;
				destination.KasrDebitMoeinGuid = source.KasrDebitMoeinGuid;
				destination.KasrCreditTafsilGuid = source.KasrCreditTafsilGuid;
				destination.KasrCreditMoeinGuid = source.KasrCreditMoeinGuid;
				destination.EzafeDebitTafsilGuid = source.EzafeDebitTafsilGuid;
				destination.EzafeCreditTafsilGuid = source.EzafeCreditTafsilGuid;
				destination.EzafeDebitMoeinGuid = source.EzafeDebitMoeinGuid;
				destination.EzafeCreditMoeinGuid = source.EzafeCreditMoeinGuid;


				destination.UserGuid = source.UserGuid;
				destination.Description = source.Description;
				destination.StatusId = source.StatusId;

				if (source.ListAnbarGardaniDet != null)
				{
					// ToList copies the sequence into a new list, so AddRangeToDetList never
					// receives the source's own collection object.
					destination.AddRangeToDetList(source.ListAnbarGardaniDet.ToList(), true);
				}

				destination.Type = source.Type;

				destination.DateUtc = source.DateUtc;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				throw;
			}
			// The result is returned after the try block; a null source has already returned
			// inside it.
			return Task.FromResult(destination);
		}

		/// <summary>
		/// Web to business for a header. Detail rows are converted first and then added, and
		/// DateUtc is derived from DateM instead of being copied from the web object.
		/// </summary>
		public async Task<PrdAnbarGardaniBusiness> MapAsync(
									string contextGuid,
									WebPrdAnbarGardani source,
									PrdAnbarGardaniBusiness destination = null,
									string tranName = "",
									CancellationToken token = default(CancellationToken))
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
					destination = new PrdAnbarGardaniBusiness(contextGuid);
				}
				destination.ContextGuid = contextGuid;
				destination.Guid = source.Guid;
				destination.Modified = source.Modified;

				destination.DateM = source.DateM;
				destination.DateSabt = source.DateSabt;

				destination.Number = source.Number;
				destination.SanadNo = source.SanadNo;
				destination.SanadSt = source.SanadSt;

				destination.KasrDebitTafsilGuid = source.KasrDebitTafsilGuid;
				destination.KasrDebitMoeinGuid = source.KasrDebitMoeinGuid;
				destination.KasrCreditTafsilGuid = source.KasrCreditTafsilGuid;
				destination.KasrCreditMoeinGuid = source.KasrCreditMoeinGuid;
				destination.EzafeDebitTafsilGuid = source.EzafeDebitTafsilGuid;
				destination.EzafeCreditTafsilGuid = source.EzafeCreditTafsilGuid;
				destination.EzafeDebitMoeinGuid = source.EzafeDebitMoeinGuid;
				destination.EzafeCreditMoeinGuid = source.EzafeCreditMoeinGuid;


				destination.UserGuid = source.UserGuid;
				destination.Description = source.Description;
				destination.StatusId = source.StatusId;


				if (source.DetList != null)
				{
					// Rows go through the detail mapper's web-to-business list overload with the
					// same contextGuid as the header, so each row lands in the header's context.
					destination.AddRangeToDetList(await PrdAnbarGardaniDetMapper.Instance.MapListAsync(contextGuid, source.DetList, new List<PrdAnbarGardaniDetBusiness>()), true);
				}

				destination.Type = source.Type;
				// Because of ToUniversalTime, the result depends on the machine's time zone when
				// DateM holds local time. For example, 12:00 at UTC+03:30 becomes 08:30 UTC.
				destination.DateUtc = source.DateM.ToUniversalTime();

				return destination;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				throw;
			}
		}

		/// <summary>
		/// The header list overloads match the detail ones: each hands this mapper to
		/// MapperUtilities.MapListAsync, and the token is not passed on.
		/// </summary>
		public Task<List<WebPrdAnbarGardani>> MapListAsync(
			string contextGuid, 
			IEnumerable<PrdAnbarGardaniBusiness> source,
			List<WebPrdAnbarGardani> destination=null,
			string tranName = "",
			CancellationToken token = default)
		{
			return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
		}

		public Task<List<PrdAnbarGardaniBusiness>> MapListAsync(
												string contextGuid,
												IEnumerable<PrdAnbarGardaniBusiness> source,
												List<PrdAnbarGardaniBusiness> destination = null,
												string tranName = "",
												CancellationToken token = default)
		{
			return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
		}
		public Task<List<PrdAnbarGardaniBusiness>> MapListAsync(
											string contextGuid,
											IEnumerable<WebPrdAnbarGardani> source,
											List<PrdAnbarGardaniBusiness> destination = null,
											string tranName = "",
											CancellationToken token = default)
		{
			return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
		}
	}
}
