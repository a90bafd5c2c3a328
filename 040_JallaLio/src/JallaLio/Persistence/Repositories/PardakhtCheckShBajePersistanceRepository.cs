/*
 * Reads cheque records, falling back from the cheque table to a view repository. GetAllAsync turns
 * every view row into a report object and then narrows the sequence in memory by the filter fields
 * that are set. GetAsync looks in the PardakhtCheckSh table first and maps a hit through the
 * inherited mapper. Only when the table has no row does it build a business object from the view
 * row. Both methods take a context from dbContext and dispose it only when no transaction name was
 * given. The view repository shares the same ContextHolder and is disposed together with this
 * repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using PacketParser;
using JallaLio.Entities.Details;
using EntityCache.Core;
using PacketParser.Functions;
using PacketParser.Models;
using PacketParser.Entities.MetaData;
using PacketParser.Models.Accounting;
using Serilog;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using PelnodorEntityFramworkPersistence.Repository;
using PacketParser.Models.Core;
using EntityCache.Core.Repository.Public.Details;
using JallaLio.Persistence.Repositories.Public.Details;
using EntityCache.Core.Repository.Public;
using JallaLio.Persistence.Repositories.Public.Base;
using JallaLio.Persistence.Repositories.Accounting;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using PacketParser.Enums.ServerMsg.Accounting;
using JallaLio.Entities;
using PacketParser.Models.Core.Sent;
using PacketParser.BusinessLayer.Models;
using PacketParser.Filters;

namespace JallaLio.Persistence.Repositories
{
    internal class PardakhtCheckShBajePersistanceRepository : PardakhtCheckShMasterPersistanceRepository
    {
        /// <summary>
        /// Built in the constructor from the same ContextHolder and released by Dispose.
        /// </summary>
        private ViewCheckShPersistenceRepository _viewRepo;
        /// <summary>
        /// Guards against running the disposal logic twice.
        /// </summary>
        private bool _isDisposed;

        public PardakhtCheckShBajePersistanceRepository(ContextHolder db) : base(db)
        {
            _viewRepo = new ViewCheckShPersistenceRepository(db);
        }

        public override void Dispose()
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;
                // The view repository is disposed and cleared before the base class, and clearing
                // it keeps a repeated call from touching it again.
                _viewRepo?.Dispose();
                _viewRepo = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Returns cheque report rows from the view, with any filter applied after the unfiltered
        /// read.
        /// </summary>
        public override async Task<IEnumerable<PardakhtCheckShReportBusiness>> GetAllAsync(PardakhtChequeFilter filter,
            CancellationToken token, string tranName)
        {
            var context = await dbContext.GetContextAsync(tranName, 60 * 1000, nameof(GetAllAsync));
            var _context = (Acc_ModelContext)context;
            try
            {
                // The view is read in full here; none of the filter criteria are passed to it.
                var dr = await _viewRepo.GetAllAsync(token: token, tranName: tranName);
                // Select and the Where calls below are composed lazily. No row is projected until
                // the caller enumerates the result. The debit moein is always the fixed constant,
                // and TafsilGuid is always Guid.Empty.
                var en = dr?.Select(q =>
                    new PardakhtCheckShReportBusiness()
                    {
                        ContextGuid = ContextGuid,
                        Guid = q.Guid,
                        A2re_TafsilGuid = q.A2reTafsilGuid,
                        A2re_MoeinGuid = q.A2reMoeinGuid,
                        Aval2re = q.Aval2re,
                        CreditMoeinGuid = q.CreditMoeinGuid,
                        CreditTafsilGuid = q.CreditTafsilGuid,
                        DateSaresid = q.DateSarresidM,
                        DebitA2reMoeinGuid = PacketParser.DefaultsCoding.ParentDefaults.MoeinCoding.CLSMoein15,
                        DebitA2reTafsiGuid = null,
                        Description = q.AutoDescription,
                        Modified = q.Modified,
                        MasterGuid = q.GuidSanad,
                        Number = q.Number,
                        PardakhtDate = q.PardakhtDate.ShamsiToMiladi(),
                        Price = q.Price,
                        ServerStatus = q.ServerStatus,
                        Status = q.ChequeStatus,
                        BankName = q.BankName,
                        BankTafsilGuid = q.BankGuid,
                        TafsilName = q.CustomerFullName,
                        IsEnteghali = q.IsEnteghali,
                        TafsilGuid = Guid.Empty,
                    });

                // A null filter returns every row. Each set criterion is combined with AND; for
                // example, Number "12" plus a Status keeps only rows matching both.
                if (filter != null)
                {
                    // An empty Guid is treated the same as no cheque filter.
                    if (filter.ChequeGuid != null && filter.ChequeGuid != Guid.Empty)
                        en = en?.Where(x => x.Guid == filter.ChequeGuid);

                    if (!string.IsNullOrEmpty(filter.Number))
                        en = en?.Where(x => x.Number == filter.Number);

                    if (filter.Status != null)
                        en = en?.Where(x => x.Status == filter.Status);

                    // Both date bounds are inclusive and compare the due date (DateSaresid), not
                    // the payment date.
                    if (filter.DateFrom != null)
                        en = en?.Where(x => x.DateSaresid >= filter.DateFrom);

                    if (filter.DateTo != null)
                        en = en?.Where(x => x.DateSaresid <= filter.DateTo);
                }

                // Cancellation returns null rather than throwing. A null result can also come from
                // the view returning null, so callers must handle null.
                if (token.IsCancellationRequested)
                    return null;

                return en;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // A context obtained for a named transaction is left open because its lifetime
                // belongs to the caller. Only a context obtained without a name is disposed here.
                if (string.IsNullOrEmpty(tranName))
                    await _context.DisposeAsync(nameof(GetAllAsync));
            }
        }

        /// <summary>
        /// Returns one cheque, preferring the table row over the view row.
        /// </summary>
        public override async Task<PardakhtCheckShBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            var context = await dbContext.GetContextAsync(tranName, 60 * 1000, nameof(GetAsync));
             var _context = (Acc_ModelContext)context;

            using var monitor = new JaegerMonitor();
            try
            {
                // A row found in the table is mapped by the inherited mapper and returned, and the
                // view is never queried.
                var r = await _context.PardakhtCheckSh?.FirstOrDefaultAsync(x => x.Guid == guid, token);
                if (r != null)
                    return await MapFromDatabase.MapAsync(ContextGuid, r, tranName: tranName, token: token);

                // Fallback path. A Guid found in neither source yields null.
                var dr = await _viewRepo.GetAsync(guid: guid, token: token, tranName: tranName);
                if (dr == null)
                    return null;

                // Built by hand from the view row and marked FetchRemoteDb. Modified is set to the
                // current time rather than taken from the row, and the view's auto description
                // fills RowDesc.
                var en = new PardakhtCheckShBusiness(ContextGuid)
                {
                    ContextGuid = ContextGuid,
                    A2re_TafsilGuid = dr.A2reTafsilGuid,
                    A2re_MoeinGuid = dr.A2reMoeinGuid,
                    Aval2re = dr.Aval2re,
                    BankName = dr.BankName,
                    BankTafsilGuid = dr.BankGuid,
                    CreditMoeinGuid = dr.CreditMoeinGuid,
                    CreditTafsilGuid = dr.CreditTafsilGuid,
                    DateSaresid = dr.DateSarresidM,
                    DebitA2reMoeinGuid = PacketParser.DefaultsCoding.ParentDefaults.MoeinCoding.CLSMoein15,
                    DebitA2reTafsiGuid = null,
                    RowDesc = dr.AutoDescription,
                    Guid = dr.Guid,
                    MasterGuid = dr.GuidSanad,
                    Modified = DateTime.Now,
                    Number = dr.Number,
                    PardakhtDate = dr.PardakhtDate.ShamsiToMiladi(),
                    Price = dr.Price,
                    ServerStatus = dr.ServerStatus,
                    Status = dr.ChequeStatus,
                    IsEnteghali = dr.IsEnteghali,
                    TafsilName = dr.CustomerFullName,
                    ChangeStatus = EntityChangeSt.FetchRemoteDb,
                };
                return en;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await _context.DisposeAsync(nameof(GetAsync));
            }
        }
    }
}
