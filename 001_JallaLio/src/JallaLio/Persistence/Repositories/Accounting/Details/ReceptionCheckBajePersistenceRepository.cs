/*
 * Builds reception-cheque business objects, either from the ReceptionCheck table or from cheque
 * rows read through a view repository, combined with the local coding settings. The class extends
 * ReceptionCheckMasterPersistenceRepository and creates its own ViewCheckMPersistenceRepository
 * over the same ContextHolder, disposing it together with the base. GetAsync looks up one cheque
 * by guid, and GetAllAsync maps every view row into a report object, optionally filtered by payer
 * tafsil guid. Both methods get a context for the transaction name and dispose it only when no
 * name is given. Errors whose message signals a cancelled operation or a closed connection become
 * OperationCanceledException; other errors are logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EntityCache.Business;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using JallaLio.Entities.Details;
using PacketParser.DefaultsCoding;
using Microsoft.EntityFrameworkCore;
using PacketParser.Filters;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Settings;
using System.Threading;
using EntityCache.Business.Accounting;
using System.Collections.Concurrent;
using EntityCache.Business.Core;

namespace JallaLio.Persistence.Repositories.Accounting.Details
{
    class ReceptionCheckBajePersistenceRepository : ReceptionCheckMasterPersistenceRepository
    {
        /// <summary>
        /// Shares the ContextHolder passed to the constructor, and is set to null once this
        /// repository is disposed.
        /// </summary>
        private ViewCheckMPersistenceRepository _viewRepo;

        /// <summary>
        /// Lets Dispose run its cleanup once; later calls return at once.
        /// </summary>
        bool _isDisposed = false;
        public ReceptionCheckBajePersistenceRepository(ContextHolder db) : base(db)
        {
            _viewRepo = new ViewCheckMPersistenceRepository(db);
        }

        public override void Dispose()
        {
            try
            {
                if (_isDisposed) return;
                // The flag is set before any cleanup, so a call that gets here again returns
                // immediately instead of disposing the view repository or the base a second time.
                _isDisposed = true;

                _viewRepo?.Dispose();
                _viewRepo = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                // Errors during disposal are logged and swallowed, so Dispose never throws to its
                // caller.
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// The lookup runs in order: a ReceptionCheck row with the guid is mapped and returned,
        /// otherwise the view repository is asked, and null is returned when neither has the guid.
        /// </summary>
        public override async Task<ReceptionCheckBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            // The context is fetched before the try block, so a failure here is neither logged nor
            // followed by the finally disposal.
            var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            using (var monitor = new JaegerMonitor())
            {
                ReceptionCheckBusiness accBusiness = null;
                try
                {
                    var cmd = db.ReceptionCheck;
                    var finded = await cmd.FirstOrDefaultAsync(p => p.Guid == guid, token).ConfigureAwait(false);
                    if (finded != null)
                        return await MapFromDatabase.MapAsync(ContextGuid, finded, null, tranName, token).ConfigureAwait(false);
                    var viewCheckMFetch = await _viewRepo.GetAsync(guid, token, tranName).ConfigureAwait(false);
                    if (viewCheckMFetch == null)
                        return null;

                    // The settings supply the debit moein and tafsil guids used for every cheque
                    // built from the view.
                    var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token).ConfigureAwait(false);

                    // The A2re fields are filled only when Aval2re is true. For a view row with
                    // Aval2re false, the payer moein, payer tafsil and reception date all stay
                    // null, while Aval2re itself is copied as false.
                    var accRow = new ReceptionCheckBusiness(ContextGuid)
                    {
                        ContextGuid = ContextGuid,
                        A2re_PardazandeMoeinGuid = viewCheckMFetch.Aval2re ? await viewCheckMFetch.GetPardazandeMoeinGuid(PacketParser.Entities.EnSystem.Khazane, token, tranName).ConfigureAwait(false) : (Guid?)null,
                        A2re_PardazandeTafsilGuid = viewCheckMFetch.Aval2re ? viewCheckMFetch.PardazandeTafsilGuid : (Guid?)null,
                        A2re_ReceptionDate = viewCheckMFetch.Aval2re ? viewCheckMFetch.DateSanadM : (DateTime?)null,
                        Aval2re = viewCheckMFetch.Aval2re,
                        BankName = viewCheckMFetch.BankName,
                        CreditA2reMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein15,
                        CreditA2reTafsilGuid = (Guid?)null,
                        Date = viewCheckMFetch.DateCheckM,
                        DebitMoeinGuid = setting.CodeSetting.CheckMCoding.Debit_MoeinGuid_Reception,
                        DebitTafsilGuid = setting.CodeSetting.CheckMCoding.Debit_TafsilGuid_Reception,
                        Description = viewCheckMFetch.Description,
                        Guid = viewCheckMFetch.Guid,
                        HesabNum = viewCheckMFetch.HesabNum,
                        MasterGuid = viewCheckMFetch.GuidSanad,
                        Modified = DateTime.Now,
                        Number = viewCheckMFetch.Number,
                        Personal = viewCheckMFetch.Personal,
                        PoshtNomreh = viewCheckMFetch.PoshtNomreh,
                        Status = viewCheckMFetch.Status,
                        VisitorGuid = viewCheckMFetch.VisitorGuid,
                        IsEnteghali = viewCheckMFetch.IsEnteghali
                    };
                    // Price goes through SetPrice rather than a plain property set, and that call
                    // completes before the object is returned.
                    accRow.SetPrice(EnSystem.Khazane, viewCheckMFetch.Price, default);

                    accBusiness = accRow;

                    // These values are assigned after the object initializer, so they are set on
                    // the same instance that SetPrice has already updated.
                    accBusiness.TafsilGuid = viewCheckMFetch.PardazandeTafsilGuid;
                    accBusiness.SayadiNationalCode = viewCheckMFetch.Sayadi_NationalCode;
                    accBusiness.SayadiIdentity = viewCheckMFetch.Sayadi_Identity;
                    accBusiness.SayadiName = viewCheckMFetch.Sayadi_Name;
                    accBusiness.SayadiRegistered = viewCheckMFetch.SayadiRegistered;
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    // Matching on these message texts turns driver-level cancellation or
                    // closed-connection failures into OperationCanceledException, so callers
                    // handle them like a cancelled token and no error log entry is written.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();

                    PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    // When tranName is given, the context is not disposed here, so its lifetime
                    // stays with whatever provided it for that transaction.
                    if (string.IsNullOrEmpty(tranName))
                        await db.DisposeAsync().ConfigureAwait(false);
                }
                // Reached only on the view path, where accBusiness holds the object built above.
                return accBusiness;
            }
        }
        public override async Task<IEnumerable<ReceptionCheckReportBusiness>> GetAllAsync(CancellationToken token, string tranName, Guid? tafsilGuid)
        {
            var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                // The four null arguments pass no filter, so every cheque in the view is read. The
                // tafsilGuid parameter, when given, is applied to the loaded rows below.
                var temp = await _viewRepo.GetAllAsync(null, null, null, null, token, tranName).ConfigureAwait(false);
                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token).ConfigureAwait(false);
                // Where and Select are deferred LINQ, so the filtering and mapping run when the
                // caller enumerates the result, using the captured settings. With tafsilGuid null
                // every row passes; with a guid G, only rows whose PardazandeTafsilGuid equals G
                // are kept.
                var queryResult = temp.Where(q => tafsilGuid == null || q.PardazandeTafsilGuid == tafsilGuid).Select(q => new ReceptionCheckReportBusiness()
                {
                    A2re_PardazandeTafsilGuid = q.Aval2re ? q.PardazandeTafsilGuid : (Guid?)null,
                    A2re_ReceptionDate = q.Aval2re ? q.DateSanadM : (DateTime?)null,
                    Aval2re = q.Aval2re,
                    BankName = q.BankName,
                    ContextGuid = q.ContextGuid,
                    CreditA2reMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein15,
                    CreditA2reTafsilGuid = (Guid?)null,
                    Date = q.DateCheckM,
                    DateBargashtOrVosol = q.DateBargashtORVosolM,
                    DateToPlace = PacketParser.Calendar.ShamsiToMiladi(q.DateToPlace),
                    DebitMoeinGuid = setting.CodeSetting.CheckMCoding.Debit_MoeinGuid_Reception,
                    DebitTafsilGuid = setting.CodeSetting.CheckMCoding.Debit_TafsilGuid_Reception,
                    Description = q.Description,
                    Guid = q.Guid,
                    HesabNum = q.HesabNum,
                    MasterGuid = q.GuidSanad,
                    Number = q.Number,
                    Place = q.Place,
                    PoshtNomreh = q.PoshtNomreh,
                    Price = q.Price,
                    ReceptionDate = q.DateSanadM,
                    Status = q.Status,
                    TafsilName = q.CustomerFullName,
                    VisitorGuid = q.VisitorGuid,
                    IsEnteghali = q.IsEnteghali,

                    TafsilGuid = q.PardazandeTafsilGuid,
                    SayadiNationalCode = q.Sayadi_NationalCode,
                    SayadiIdentity = q.Sayadi_Identity,
                    SayadiName = q.Sayadi_Name,
                    SayadiRegistered = q.SayadiRegistered
                });

                // The same method-level error handling and finally disposal apply here as in
                // GetAsync.
                return queryResult;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                // These are the same message checks as in GetAsync, so both methods turn these
                // failures into cancellations in the same way.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();

                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync().ConfigureAwait(false);
            }
        }

        public override Task<IEnumerable<BedehiTalabModel>> GetAllReportAsync(BedehiTalabReportFilter filter, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }
    }
}
