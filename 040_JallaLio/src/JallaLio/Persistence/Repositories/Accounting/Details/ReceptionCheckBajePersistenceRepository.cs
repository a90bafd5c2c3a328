/*
 * Reads reception checks for the business layer. The check table is tried first, and a check view
 * repository is used when no table row exists. GetAsync returns one check by guid: it maps a table
 * row if found, or otherwise builds a ReceptionCheckBusiness from the view row plus accounting
 * settings. GetAllAsync turns every view row into a report object. Both methods fetch a context
 * per call and dispose it only when tranName is null or empty. The view repository shares this
 * repository's ContextHolder and is disposed along with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.Details;
using JallaLio.Model;
using Accounting.BusinessLayer.Interfaces.Details.Reception;
using BusinessCore.Interfaces.Accounting.Details;
using DataAccessLayer.DbContextHelpers;
using DataAccessLayer.Repositories;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using static PacketParser.DefaultsCoding.ParentDefaults;
using PacketParser.Entities;
using PacketParser.Entities.Enums;
using PacketParser.Filters;
using PacketParser.Settings.Accounting;
using Serilog;

namespace JallaLio.Persistence.Repositories.Accounting.Details
{
    internal class ReceptionCheckBajePersistenceRepository : ReceptionCheckMasterPersistenceRepository
    {
        /// <summary>
        /// Built over the same ContextHolder in the constructor, so view reads go through the same
        /// context source; Dispose sets it to null.
        /// </summary>
        private ViewCheckMPersistenceRepository _viewRepo;
        /// <summary>
        /// Makes Dispose idempotent, so repeated calls do no further work.
        /// </summary>
        private bool _isDisposed;
        public ReceptionCheckBajePersistenceRepository(ContextHolder db) : base(db)
        {
            _viewRepo = new ViewCheckMPersistenceRepository(db);
        }

        public override void Dispose()
        {
            try
            {
                if (_isDisposed) return;
                // The flag is set before anything is disposed, so a later call returns early even
                // if disposing the view repository or the base throws.
                _isDisposed = true;
                _viewRepo?.Dispose();
                _viewRepo = null;

                base.Dispose();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                //نادیده گرفته شود
            }
        }

        public override async Task<ReceptionCheckBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            // Because the finally block disposes this context only when tranName is null or empty,
            // a caller passing a name keeps the context open and must dispose it.
            BaseModelContext db = await dbContext.GetContextAsync(tranName, 60000, "GetAsync");
            Acc_ModelContext context = (Acc_ModelContext)db;
            // The monitor is disposed when the method scope ends, after the finally block has run.
            using var monitor = new JaegerMonitor("GetAsync");
            try
            {
                var entity =
                    await context.ReceptionCheck.FirstOrDefaultAsync(p => p.Guid == guid, cancellationToken: token);
                ReceptionCheckBusiness b = default;
                // A real table row takes precedence, and the view is consulted only when the table
                // has no row for the guid.
                if (entity != null)
                    b = await MapFromDatabase.MapAsync(ContextGuid, entity,null,tranName:tranName, token: token);
                else
                {
                    // Returns null only when neither the table nor the view has the guid.
                    var view =await _viewRepo.GetAsync(guid, token, tranName);
                    if (view == null)
                        return null;
                    AccGlobalSettings setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token);
                    b = new ReceptionCheckBusiness(ContextGuid);
                    b.ContextGuid = this.ContextGuid;
                    
                    // The three A2re fields are filled only when Aval2re is true. A view row with
                    // Aval2re false yields null payer moein, null payer tafsil and a null
                    // reception date.
                    b.A2re_PardazandeMoeinGuid = view.Aval2re ? await view.GetPardazandeMoeinGuid(token,tranName) : null;
                    
                    b.A2re_PardazandeTafsilGuid = view.Aval2re ? view.PardazandeTafsilGuid : null;
                    
                    b.A2re_ReceptionDate = view.Aval2re ? view.DateSanadM : null;
                    
                    b.Aval2re = view.Aval2re;
                    
                    b.BankName = view.BankName;
                    
                    // The credit account is the fixed MoeinCoding.CLSMoein15 constant with no
                    // tafsil, while the debit pair comes from the settings loaded above.
                    b.CreditA2reMoeinGuid = MoeinCoding.CLSMoein15;
                    
                    b.CreditA2reTafsilGuid = null;
                    
                    b.Date = view.DateCheckM;
                    
                    b.DebitMoeinGuid = setting.CodeSetting.CheckMCoding.Debit_MoeinGuid_Reception;
                    
                    b.DebitTafsilGuid = setting.CodeSetting.CheckMCoding.Debit_TafsilGuid_Reception;
                    
                    b.Description = view.Description;
                    
                    b.Guid = view.Guid;
                    
                    b.HesabNum = view.HesabNum;
                    
                    b.MasterGuid = view.GuidSanad;
                    
                    // Modified is stamped with the current local time rather than taken from the
                    // view.
                    b.Modified = DateTime.Now;
                    
                    b.Number = view.Number;
                    
                    b.Personal=view.Personal;
                    
                    b.PoshtNomreh = view.PoshtNomreh;
                    
                    b.Price = view.Price;
                    
                    b.Status = view.Status;
                    
                    b.VisitorGuid = view.VisitorGuid;
                    
                    
                    b.IsEnteghali = view.IsEnteghali;
                }

                return b;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                // A bare throw rethrows after logging and keeps the original stack trace.
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync("GetAsync");
            }
        }

        public override async Task<IEnumerable<ReceptionCheckReportBusiness>> GetAllAsync(CancellationToken token, string tranName,
            Guid? tafsilGuid)
        {
            BaseModelContext db = await dbContext.GetContextAsync(tranName, 60000, "GetAllAsync");
            Acc_ModelContext context = (Acc_ModelContext)db;
            try
            {
                // Passes null for the four leading arguments and forwards the token and
                // transaction name.
                var t1 = await _viewRepo.GetAllAsync(
                    null, null, null, null, token,
                    tranName);

                // Settings are loaded once and shared by every mapped row.
                AccGlobalSettings x = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token);
                // Select is deferred, so this mapping runs when the caller enumerates the result.
                // ReceptionDate is the inverse of A2re_ReceptionDate: with Aval2re true it is null
                // and A2re_ReceptionDate gets DateSanadM, and with Aval2re false it is the other
                // way round. DateToPlace is converted through Calendar.ShamsiToMiladi.
                var m = t1.Select(q => new ReceptionCheckReportBusiness()
                    {
                        A2re_PardazandeTafsilGuid = q.Aval2re ? q.PardazandeTafsilGuid : null,
                        A2re_ReceptionDate = q.Aval2re ? q.DateSanadM : null,
                        Aval2re = q.Aval2re,
                        BankName = q.BankName,
                        ContextGuid = q.ContextGuid,
                        CreditA2reMoeinGuid = MoeinCoding.CLSMoein15,
                        CreditA2reTafsilGuid = null,
                        Date = q.DateCheckM,
                        DateBargashtOrVosol = q.DateBargashtORVosolM,
                        DateToPlace = Calendar.ShamsiToMiladi(q.DateToPlace),
                        DebitMoeinGuid = x.CodeSetting.CheckMCoding.Debit_MoeinGuid_Reception,
                        DebitTafsilGuid = x.CodeSetting.CheckMCoding.Debit_TafsilGuid_Reception,
                        Description = q.Description,
                        Guid = q.Guid,
                        HesabNum = q.HesabNum,
                        MasterGuid = q.GuidSanad,
                        Number = q.Number,
                        Place = q.Place,
                        PoshtNomreh = q.PoshtNomreh,
                        Price = q.Price,
                        ReceptionDate = q.Aval2re ? (DateTime?)null : q.DateSanadM,
                        Status = q.Status,
                        TafsilName = q.CustomerFullName,
                        VisitorGuid =q.VisitorGuid,
                        IsEnteghali = q.IsEnteghali,
                        TafsilGuid = q.PardazandeTafsilGuid,
                        SayadiNationalCode = q.Sayadi_NationalCode,
                        SayadiIdentity = q.Sayadi_Identity,
                        SayadiName = q.Sayadi_Name,
                        SayadiRegistered = q.SayadiRegistered
                    }
                );
                return m;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            finally
            {
                // This applies the same disposal rule as GetAsync: an unnamed call releases its
                // own context.
                if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync("GetAllAsync");
            }
        }
    }
}
