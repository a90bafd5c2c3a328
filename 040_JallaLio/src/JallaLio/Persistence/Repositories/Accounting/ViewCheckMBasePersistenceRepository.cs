/*
 * Stores and reads cheque view records, converting between the ViewCheckM database entity and
 * ViewCheckMBusiness through a private two-way mapper that the base repository reaches through
 * MapFromDatabase and MapToDatabase. GetAllAsync builds a filtered query on a context taken from
 * dbContext, maps the rows to business objects, and disposes the context only when no transaction
 * name was given. ForceUpdateChecqueStatusAsync loads one cheque by Guid and marks it modified
 * with a new status, plus an optional place and date. It reports failures through
 * ReturnedSaveFuncInfo instead of throwing. GetSummaryAsync is left to derived classes.
 */
using JallaLio.Entities.Accounting;
using EntityCache;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository;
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
using Acc_ModelContext = JallaLio.Model.Acc_ModelContext;

namespace JallaLio.Persistence.Repositories.Accounting;
public abstract class ViewCheckMBasePersistenceRepository :
        PersistenceSyncRepository<
            ViewCheckMBusiness,
            ViewCheckM>,
        IViewCheckMRepository
{
    /// <summary>
    /// One instance serves both directions, and the repository exposes it as both mappers, so
    /// clearing Mapper in Dispose removes both at once.
    /// </summary>
    private class mapper :
        IItemAsyncMapper<
            ViewCheckMBusiness,
            ViewCheckM>,
        IItemAsyncMapper<
            ViewCheckM,
            ViewCheckMBusiness>
    {
        public Task<ViewCheckM> MapAsync(string contextGuid, ViewCheckMBusiness source, ViewCheckM destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source yields a null result rather than an empty entity, so callers must
                // check the value the task returns.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // A destination that is passed in is overwritten field by field, so an existing
                // entity instance can be updated in place.
                if (destination == null)
                    destination = new ViewCheckM();

                destination.Guid = source.Guid;
                // Text columns are coalesced to empty strings on the way to the database.
                // DeliveryMessage and DeliveryShortMessage are copied as they are, so they can
                // still be null.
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
                destination.Sayadi_NationalCode = source.Sayadi_NationalCode;
                destination.SayadiRegistered = source.SayadiRegistered;

            }
            catch (Exception ex)
            {

                // The exception is logged and then rethrown with its original stack, so callers
                // still see the failure.
                Serilog.Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        public Task<ViewCheckMBusiness> MapAsync(string contextGuid, ViewCheckM source, ViewCheckMBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // The new business object gets the context Guid through its constructor. The next
                // line sets it again so that a destination passed in also carries the caller's
                // context.
                if (destination == null)
                    destination = new ViewCheckMBusiness(contextGuid);
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                // In this direction most strings pass through unchanged, so nulls from the
                // database reach the business object. Only the two Sayadi text fields are
                // coalesced to empty.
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
                destination.Sayadi_Name = source.Sayadi_Name ?? "";
                destination.Sayadi_Identity = source.Sayadi_Identity ?? "";
                destination.Sayadi_NationalCode = source.Sayadi_NationalCode;
                destination.SayadiRegistered = source.SayadiRegistered;
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        public Task<List<ViewCheckM>> MapListAsync(string contextGuid, IEnumerable<ViewCheckMBusiness> source, List<ViewCheckM> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Hands the sequence to the shared MapListAsync extension with this mapper and the
            // fixed argument 20. The token parameter is not forwarded.
            return source.MapListAsync(contextGuid, this, destination, tranName, 20);
        }

        public Task<List<ViewCheckMBusiness>> MapListAsync(string contextGuid, IEnumerable<ViewCheckM> source, List<ViewCheckMBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName, 20);
        }
    }

    private mapper Mapper { get; set; } = new mapper();
    public ViewCheckMBasePersistenceRepository(ContextHolder db) : base(db) { }
    /// <summary>
    /// Both flags are fixed to true for this entity. ForceUpdateChecqueStatusAsync also writes
    /// Status and Modified directly.
    /// </summary>
    public override bool HasStatus => true;

    public override bool HasModified => true;

    public bool IsDisposed
    {
        get;
        private set;
    }

    public override void Dispose()
    {
        try
        {
            // The flag makes Dispose run its body at most once, so base.Dispose is not called
            // twice. Any error is logged and not rethrown.
            if (IsDisposed)
                return;
            IsDisposed = true;
            Mapper = null;
            base.Dispose();
        }
        catch (Exception e)
        {
            Serilog.Log.Error(e, "");
        }
    }

    public async Task<IEnumerable<ViewCheckMBusiness>> GetAllAsync(ENUMCheck? status, Guid? pardazandeGuid, DateTime? dateSarresid1, DateTime? dateSarresid2, CancellationToken token, string tranName)
    {
        using var monitor = new JaegerMonitor();
        // The context is requested with tranName and 60000. The finally block disposes it only
        // when tranName is empty; otherwise it stays open for the surrounding transaction.
        var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000);

        IEnumerable<ViewCheckMBusiness> res = null;
        try
        {

            var q = db.ViewCheckM as IQueryable<ViewCheckM>;
            // Each filter is added only when its argument is non-null, so passing all nulls
            // returns every row. For example, dateSarresid1 = March 1 and dateSarresid2 = March 31
            // keep cheques whose DateCheckM lies between them, with both bounds inclusive. Passing
            // only dateSarresid2 applies just the upper bound.
            if (status != null)
                q = q.Where(q => q.Status == status);
            if (pardazandeGuid != null)
                q = q.Where(q => q.PardazandeTafsilGuid == pardazandeGuid);
            if (dateSarresid1 != null)
                q = q.Where(q => q.DateCheckM >= dateSarresid1);
            if (dateSarresid2 != null)
                q = q.Where(q => q.DateCheckM <= dateSarresid2);
            // The composed query is passed to the mapper without being enumerated here, together
            // with this repository's ContextGuid.
            res = await MapFromDatabase.MapListAsync(ContextGuid, q, tranName: tranName, token: token);

        }
        catch (ThreadAbortException)
        {
            // ThreadAbortException is rethrown without logging, while every other exception is
            // logged first and then rethrown.
            throw;
        }
        catch (Exception e)
        {
            Serilog.Log.Error(e, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await db.DisposeAsync("GetAllAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\ViewCheckMBasePersistenceRepository.cs");
        }
        return res;
    }

    /// <summary>
    /// Both properties return the same Mapper instance, typed for each direction.
    /// </summary>
    public override IItemAsyncMapper<ViewCheckM, ViewCheckMBusiness> MapFromDatabase => Mapper;

    public override IItemAsyncMapper<ViewCheckMBusiness, ViewCheckM> MapToDatabase => Mapper;

    /// <summary>
    /// Derived repositories supply the summary query for the optional date range.
    /// </summary>
    public abstract Task<IEnumerable<ChequeMSummaryViewModel>> GetSummaryAsync(DateTime? date1, DateTime? date2, CancellationToken token, string tranName);

    public async Task<ReturnedSaveFuncInfo> ForceUpdateChecqueStatusAsync(ViewChequeMForceUpdateConfig config, CancellationToken token, string tranName)
    {
        var res = new ReturnedSaveFuncInfo();
        try
        {
            var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000);
            // SingleAsync throws when no cheque, or more than one, has the Guid. The catch below
            // turns that exception into an error in res.
            var item = await db.ViewCheckM.SingleAsync(q => q.Guid == config.ChequeGuid, token);
            item.Status = config.Status;
            // Modified is stamped with local time, not UTC.
            item.Modified = DateTime.Now;
            // Place and DateToPlace change only when the config supplies them. DateToPlace is
            // stored as the text returned by MiladiToShamsi.
            if (!string.IsNullOrEmpty(config.Place))
                item.Place = config.Place;
            if (config.DateToPlace != null)
                item.DateToPlace = config.DateToPlace.MiladiToShamsi();
            // Only when the cache for this context reports a client source is ServerStatus set to
            // FreezRecord.
            if (ClsCache.GetCache(ContextGuid).Source == ENSource.Client)
                item.ServerStatus = ServerStatusForClient.FreezRecord;
            // The whole entry is marked Modified, but this method never calls SaveChanges, so it
            // only stages the change on the context.
            db.Entry(item).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
        }
        catch (Exception e)
        {
            Serilog.Log.Error(e, "");
            // The error is recorded in res rather than thrown, so callers must inspect the
            // returned info to detect a failure.
            res.AddReturnedValue(e);
        }
        return res;
    }
}
