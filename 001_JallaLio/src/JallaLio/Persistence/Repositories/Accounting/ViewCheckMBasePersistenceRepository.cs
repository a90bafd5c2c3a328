/*
 * Maps cheque records between the database entity ViewCheckM and the business model
 * ViewCheckMBusiness, reads them with optional filters, and forces a cheque's status. The nested
 * mapper converts one record in either direction and hands list conversion to a shared extension.
 * Reads go through MapFromDatabase. When no transaction name is given, each method opens its own
 * context and closes it itself. When a name is given, the context is left open for the caller to
 * close. Known cancellation messages become OperationCanceledException, and other failures are
 * logged before they are rethrown or returned.
 */
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Filters.Configs;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
namespace JallaLio.Persistence.Repositories.Accounting
{
    public abstract partial class ViewCheckMBasePersistenceRepository : PersistenceSyncRepository<ViewCheckMBusiness, ViewCheckM>,
        IViewCheckMRepository
    {
        #region Properties
        /// <summary>
        /// Both mapping directions return the single Mapper instance, so once Dispose clears it
        /// these properties return null.
        /// </summary>
        public override IItemAsyncMapper<ViewCheckM, ViewCheckMBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<ViewCheckMBusiness, ViewCheckM> MapToDatabase => Mapper;
        /// <summary>
        /// Reports that the entity has Status and Modified columns, which both mappers copy field
        /// by field.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;
        /// <summary>
        /// Set once by Dispose so that later calls return early.
        /// </summary>
        public bool IsDisposed { get; private set; }
        private mapper Mapper { get; set; } = new mapper();
        #endregion
        /// <summary>
        /// The ContextHolder goes to the base class, and the methods below get their contexts from
        /// it through dbContext.
        /// </summary>
        public ViewCheckMBasePersistenceRepository(ContextHolder db) : base(db)
        { }

        /// <summary>
        /// Holds no state, so one instance serves both directions. The overload is chosen by the
        /// static type of the source: a business object yields an entity, and an entity yields a
        /// business object.
        /// </summary>
        class mapper : IItemAsyncMapper<ViewCheckMBusiness, ViewCheckM>, IItemAsyncMapper<ViewCheckM, ViewCheckMBusiness>
        {
            /// <summary>
            /// تبدیل اطلاعات منبع از مدل کسب و کاری به مدل پایگاه داده
            /// </summary>
            /// <param name="contextGuid">نام محیط ذخیره داده ها</param>
            /// <param name="source">اطلاعات منبع</param>
            /// <param name="destination">اطلاعات مقصد; در صورت خالی بودن مقصد باید ایجاد شود - ورودی الزامی نیست</param> 
            /// <param name="tranName">نام تراکنش جاری - اختیاری</param> 
            /// <returns>اطلاعات مقصد</returns> 
            public Task<ViewCheckM> MapAsync(string contextGuid, ViewCheckMBusiness source, ViewCheckM destination = null, string tranName = "", CancellationToken token = new CancellationToken())
            {
                // Mapping runs synchronously and returns an already completed task, so any
                // exception surfaces from this call and not from awaiting it.
                try
                {
                    // A null source yields null even if a destination was passed, and that
                    // destination object is left unchanged.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    // A passed destination is updated in place, and every mapped field on it is
                    // overwritten.
                    if (destination == null)
                    {
                        destination = new ViewCheckM();
                    }

                    destination.Guid = source.Guid;
                    // Going to the database, the nullable text fields BankName, DateToPlace,
                    // Place, Description, Number, HesabNum and the three Sayadi strings are stored
                    // as "" instead of null. The remaining fields are copied as they are.
                    destination.BankName = source.BankName ?? "";
                    destination.Price = source.Price;
                    destination.Status = source.Status;
                    destination.DateSanadM = source.DateSanadM;
                    destination.DateCheckM = source.DateCheckM;
                    destination.DateBargashtORVosolM = source.DateBargashtORVosolM;
                    destination.DateToPlace = source.DateToPlace ?? "";
                    destination.Place = source.Place ?? "";
                    destination.Description = source.Description ?? "";
                    destination.Number = source.Number ?? "";
                    destination.IsEnteghali = source.IsEnteghali;
                    destination.GuidSanad = source.GuidSanad;
                    destination.PardakhtGuid = source.PardakhtGuid;
                    destination.Personal = source.Personal;
                    destination.HesabNum = source.HesabNum ?? "";
                    destination.PardazandeTafsilGuid = source.PardazandeTafsilGuid;
                    destination.Aval2re = source.Aval2re;
                    destination.PoshtNomreh = source.PoshtNomreh;
                    destination.VisitorGuid = source.VisitorGuid;
                    destination.Modified = source.Modified;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.Sayadi_Name = source.Sayadi_Name ?? "";
                    destination.Sayadi_Identity = source.Sayadi_Identity ?? "";
                    destination.Sayadi_NationalCode = source.Sayadi_NationalCode ?? "";
                    destination.SayadiRegistered = source.SayadiRegistered;
                    // DateUtc is derived from the value just copied. If DateCheckM is 10:00 with
                    // Kind Local or Unspecified on a machine at UTC+03:30, it becomes 06:30 UTC. A
                    // value with Kind Utc is kept unchanged.
                    destination.DateUtc = destination.DateCheckM.ToUniversalTime();
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    // Errors whose text reports a user cancellation or a closed connection are
                    // rethrown as plain cancellation and are not logged. All other errors are
                    // logged and then rethrown with their original stack.
                    if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
            }
            /// <summary>
            /// تبدیل اطلاعات منبع از مدل پایگاه داده به مدل کسب و کاری
            /// </summary>
            /// <param name="contextGuid">نام محیط ذخیره داده ها</param> 
            /// <param name="source">اطلاعات منبع</param> 
            /// <param name="destination">اطلاعات مقصد; در صورت خالی بودن مقصد باید ایجاد شود - ورودی الزامی نیست</param> 
            /// <param name="tranName">نام تراکنش جاری - اختیاری</param> 
            /// <returns>اطلاعات مقصد</returns> 
            public Task<ViewCheckMBusiness> MapAsync(string contextGuid, ViewCheckM source, ViewCheckMBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
            {
                try
                {
                    // Same rule as the other direction: a null entity maps to null.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                    {
                        // A reused destination also has ContextGuid set on the next line, so it
                        // becomes bound to the caller's context.
                        destination = new ViewCheckMBusiness(contextGuid);
                    }
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.BankName = source.BankName;
                    destination.Price = source.Price;
                    destination.Status = source.Status;
                    destination.DateSanadM = source.DateSanadM;
                    destination.DateCheckM = source.DateCheckM;
                    destination.DateBargashtORVosolM = source.DateBargashtORVosolM;
                    destination.DateToPlace = source.DateToPlace;
                    destination.Place = source.Place;
                    destination.Description = source.Description;
                    destination.Number = source.Number;
                    destination.IsEnteghali = source.IsEnteghali;
                    destination.GuidSanad = source.GuidSanad;
                    destination.PardakhtGuid = source.PardakhtGuid;
                    destination.Personal = source.Personal;
                    destination.HesabNum = source.HesabNum;
                    destination.Aval2re = source.Aval2re;
                    destination.PoshtNomreh = source.PoshtNomreh;
                    destination.VisitorGuid = source.VisitorGuid;
                    destination.Modified = source.Modified;
                    destination.PardazandeTafsilGuid = source.PardazandeTafsilGuid;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    // In this direction only Sayadi_Name and Sayadi_Identity are defaulted to "".
                    // Sayadi_NationalCode and the other strings carry null through.
                    destination.Sayadi_Name = source.Sayadi_Name ?? "";
                    destination.Sayadi_Identity = source.Sayadi_Identity ?? "";
                    destination.Sayadi_NationalCode = source.Sayadi_NationalCode;
                    destination.SayadiRegistered = source.SayadiRegistered;
                    // DateUtc is taken as stored and is not recomputed from DateCheckM.
                    destination.DateUtc = source.DateUtc;
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
            }

            public Task<List<ViewCheckM>> MapListAsync(string contextGuid, IEnumerable<ViewCheckMBusiness> source, List<ViewCheckM> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
            {
                // Hands every element of the sequence to this mapper through the shared list
                // extension.
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }
            public Task<List<ViewCheckMBusiness>> MapListAsync(string contextGuid, IEnumerable<ViewCheckM> source, List<ViewCheckMBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }
        }
        /// <summary>
        /// Returns cheques matching every filter that was supplied, mapped to business objects. A
        /// null filter is ignored.
        /// </summary>
        public async Task<IEnumerable<ViewCheckMBusiness>> GetAllAsync(ENUMCheck? status, Guid? pardazandeGuid, DateTime? dateSarresid1, DateTime? dateSarresid2, CancellationToken token, string tranName)
        {
            using (var monitor = new JaegerMonitor(nameof(GetAllAsync), 60000))
            {
                var context = (Acc_ModelContext)await dbContext
                                                 .GetContextAsync(tranName, 60000, nameof(GetAllAsync))
                                                 .ConfigureAwait(false);
                try
                {
                    // Filters are added as successive Where calls, so they combine with AND, and
                    // nothing runs until the query is enumerated.
                    IQueryable<ViewCheckM> query = context.ViewCheckM;

                    // For a nullable parameter, default is null, so a filter applies only when a
                    // value is given. A non-null Guid.Empty still filters.
                    if (status != default)
                    {
                        query = query.Where(q => q.Status == status);
                    }

                    if (pardazandeGuid != default)
                    {
                        query = query.Where(q => q.PardazandeTafsilGuid == pardazandeGuid);
                    }

                    if (dateSarresid1 != default)
                    {
                        // Both date bounds are inclusive. With dateSarresid1 = 1 March and
                        // dateSarresid2 null, cheques dated on or after 1 March are returned, with
                        // no upper limit.
                        query = query.Where(q => q.DateCheckM >= dateSarresid1);
                    }

                    if (dateSarresid2 != default)
                    {
                        query = query.Where(q => q.DateCheckM <= dateSarresid2);
                    }

                    // The query is enumerated inside the mapping call, so the context must stay
                    // open until this await completes. That is why disposal waits for the finally
                    // block.
                    var result = await MapFromDatabase.MapListAsync(ContextGuid, query, tranName: tranName, token: token).ConfigureAwait(false);
                    return result;
                }
                catch (ThreadAbortException)
                {
                    // Thread aborts and cancellations are rethrown untouched, so they are neither
                    // logged nor converted.
                    throw;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        // اگر تراکنشی بیرونی استفاده نشده کانتکس اینجا بسته می شود
                        // در غیر ایتصورت نمی بایست بسته شود ، که همان جای استداده متد وظیفه بستن با خود شخص است
                        await context.DisposeAsync("GetAllAsync").ConfigureAwait(false);
                    }
                }
            }
        }
        public abstract Task<IEnumerable<ChequeMSummaryViewModel>> GetSummaryAsync(DateTime? date1, DateTime? date2, CancellationToken token, string tranName);
        /// <summary>
        /// Forces a cheque's status and stamps Modified with local time. Place and placement date
        /// change only when given. Without a transaction name the change is saved and the context
        /// closed here; with one, the entity is only marked Modified and is written when that
        /// context is saved later.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ForceUpdateChecqueStatusAsync(ViewChequeMForceUpdateConfig config, CancellationToken token, string tranName)
        {
            // On success this is returned with no errors added. Failures are recorded in it
            // instead of being thrown.
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60 * 1000, nameof(ForceUpdateChecqueStatusAsync)).ConfigureAwait(false);
                // SingleAsync fails when no cheque, or more than one, has the given Guid. The
                // failure lands in the general catch and is returned in res.
                var cheque = await context.ViewCheckM.SingleAsync(q => q.Guid == config.ChequeGuid, token).ConfigureAwait(false);
                cheque.Status = config.Status;
                // Local time, unlike the DateUtc value that the mapper derives.
                cheque.Modified = DateTime.Now;
                // A null or empty Place keeps the stored value.
                if (!string.IsNullOrEmpty(config.Place))
                {
                    cheque.Place = config.Place;
                }
                if (config.DateToPlace != null)
                {
                    cheque.DateToPlace = config.DateToPlace.MiladiToCalture();
                }
                // Only when the cached source for this context is the server is the cheque's
                // server status reset to NotSent.
                if (ClsCache.GetCache(ContextGuid).Source == ENSource.Server)
                {
                    cheque.ServerStatus = ServerStatusForClient.NotSent;
                }

                // Marking the entry Modified makes Entity Framework write every column of the
                // cheque, not only the ones changed above.
                context.Entry(cheque).State = EntityState.Modified;
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.SaveChangesAsync(token).ConfigureAwait(false);
                    await context.DisposeAsync(nameof(ForceUpdateChecqueStatusAsync)).ConfigureAwait(false);
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is reported through the result rather than thrown, so callers must
                // inspect res.
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                // Other failures are logged and attached to res, and the method still returns
                // normally.
                res.AddReturnedValue(ex);
            }
            return res;
        }
        public override void Dispose()
        {
            try
            {
                // Repeat calls do nothing, because the flag is set before base disposal runs.
                if (IsDisposed)
                {
                    return;
                }
                IsDisposed = true;
                // After this, MapFromDatabase and MapToDatabase return null, so the repository
                // must not be used for mapping again.
                Mapper = null;
                base.Dispose();
            }
            catch (Exception e)
            {

                // Exceptions during disposal are logged and swallowed, so Dispose never throws.
                WebErrorLog.Instance.StartLog(e);
            }
        }
    }
}
