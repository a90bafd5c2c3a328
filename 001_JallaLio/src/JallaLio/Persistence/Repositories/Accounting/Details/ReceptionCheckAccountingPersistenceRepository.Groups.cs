/*
 * Reads the received cheques of one report group and turns each into a report row. Every group
 * method passes a status and two flags to GetGroupAsync. GetGroupAsync builds one database query
 * from them, reads each matching cheque with a few fields from its reception item and
 * opening-balance tafsil, and maps the results in memory. The payer, date and name each come from
 * one of two sources, chosen by the cheque's Aval2re flag, both when filtering by tafsil and when
 * filling the row. Every call takes the caller's context and neither opens nor disposes one, so
 * the caller decides the context's lifetime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JallaLio.Model;
using EntityCache.Business;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;

namespace JallaLio.Persistence.Repositories.Accounting.Details
{
    /// <summary>
    /// The status groups the cheque report joins: received cheques of one status, either received in
    /// the period (DuringTheCource) or brought in as the period's opening (BeginningTheCource, Aval2re);
    /// the Entezami groups are the cheques held as security (a ReceptionChequeEntezami row), which the
    /// other groups leave out. A tafsil, when given, keeps only the cheques of that payer.
    /// </summary>
    partial class ReceptionCheckAccountingPersistenceRepository
    {
        /// <summary>
        /// The During groups pass aval2re false and entezami false. For example,
        /// GetAllMojodDuringTheCourceAsync keeps Mojod cheques whose Aval2re is false and that have
        /// no ReceptionChequeEntezami row.
        /// </summary>
        private Task<List<ReceptionCheckReportBusiness>> GetAllMojodDuringTheCourceAsync(Acc_ModelContext context, Guid? tafsilGuid) => GetGroupAsync(context, tafsilGuid, ENUMCheck.Mojod, false, false);
        private Task<List<ReceptionCheckReportBusiness>> GetAllBargashtiDuringTheCourceAsync(Acc_ModelContext context, Guid? tafsilGuid) => GetGroupAsync(context, tafsilGuid, ENUMCheck.bargashti, false, false);
        private Task<List<ReceptionCheckReportBusiness>> GetAllKharjShodeDuringTheCourceAsync(Acc_ModelContext context, Guid? tafsilGuid) => GetGroupAsync(context, tafsilGuid, ENUMCheck.kharjshode, false, false);
        private Task<List<ReceptionCheckReportBusiness>> GetAllVagozarShodeDuringTheCourceAsync(Acc_ModelContext context, Guid? tafsilGuid) => GetGroupAsync(context, tafsilGuid, ENUMCheck.vagozarshode, false, false);
        private Task<List<ReceptionCheckReportBusiness>> GetAllNaghdShodeDuringTheCourceAsync(Acc_ModelContext context, Guid? tafsilGuid) => GetGroupAsync(context, tafsilGuid, ENUMCheck.naghdshode, false, false);
        private Task<List<ReceptionCheckReportBusiness>> GetAllBatelShodeDuringTheCourceAsync(Acc_ModelContext context, Guid? tafsilGuid) => GetGroupAsync(context, tafsilGuid, ENUMCheck.batelshode, false, false);
        private Task<List<ReceptionCheckReportBusiness>> GetAllVosolShodeDuringTheCourceAsync(Acc_ModelContext context, Guid? tafsilGuid) => GetGroupAsync(context, tafsilGuid, ENUMCheck.vosolshode, false, false);
        private Task<List<ReceptionCheckReportBusiness>> GetAllOdatShodeDuringTheCourceAsync(Acc_ModelContext context, Guid? tafsilGuid) => GetGroupAsync(context, tafsilGuid, ENUMCheck.Odat, false, false);
        /// <summary>
        /// The Beginning groups differ from the During groups only in passing aval2re true. A
        /// cheque's Aval2re value therefore puts it in exactly one of the two sets for each status.
        /// </summary>
        private Task<List<ReceptionCheckReportBusiness>> GetAllMojodBeginningTheCourceAsync(Acc_ModelContext context, Guid? tafsilGuid) => GetGroupAsync(context, tafsilGuid, ENUMCheck.Mojod, true, false);
        private Task<List<ReceptionCheckReportBusiness>> GetAllBargashtiBeginningTheCourceAsync(Acc_ModelContext context, Guid? tafsilGuid) => GetGroupAsync(context, tafsilGuid, ENUMCheck.bargashti, true, false);
        private Task<List<ReceptionCheckReportBusiness>> GetAllKharjShodeBeginningTheCourceAsync(Acc_ModelContext context, Guid? tafsilGuid) => GetGroupAsync(context, tafsilGuid, ENUMCheck.kharjshode, true, false);
        private Task<List<ReceptionCheckReportBusiness>> GetAllVagozarShodeBeginningTheCourceAsync(Acc_ModelContext context, Guid? tafsilGuid) => GetGroupAsync(context, tafsilGuid, ENUMCheck.vagozarshode, true, false);
        private Task<List<ReceptionCheckReportBusiness>> GetAllNaghdShodeBeginningTheCourceAsync(Acc_ModelContext context, Guid? tafsilGuid) => GetGroupAsync(context, tafsilGuid, ENUMCheck.naghdshode, true, false);
        private Task<List<ReceptionCheckReportBusiness>> GetAllBatelShodeBeginningTheCourceAsync(Acc_ModelContext context, Guid? tafsilGuid) => GetGroupAsync(context, tafsilGuid, ENUMCheck.batelshode, true, false);
        private Task<List<ReceptionCheckReportBusiness>> GetAllVosolShodeBeginningTheCourceAsync(Acc_ModelContext context, Guid? tafsilGuid) => GetGroupAsync(context, tafsilGuid, ENUMCheck.vosolshode, true, false);
        private Task<List<ReceptionCheckReportBusiness>> GetAllOdatShodeBeginingTheCourceAsync(Acc_ModelContext context, Guid? tafsilGuid) => GetGroupAsync(context, tafsilGuid, ENUMCheck.Odat, true, false);
        /// <summary>
        /// Only the Mojod and Odat statuses have Entezami groups. A security cheque of any other
        /// status matches no group in this class, because every non-Entezami group excludes cheques
        /// that have an Entezami row.
        /// </summary>
        private Task<List<ReceptionCheckReportBusiness>> GetAllEntezamiMojodDuringTheCourceAsync(Acc_ModelContext context, Guid? tafsilGuid) => GetGroupAsync(context, tafsilGuid, ENUMCheck.Mojod, false, true);
        private Task<List<ReceptionCheckReportBusiness>> GetAllEntezamiMojodBeginningTheCourceAsync(Acc_ModelContext context, Guid? tafsilGuid) => GetGroupAsync(context, tafsilGuid, ENUMCheck.Mojod, true, true);
        private Task<List<ReceptionCheckReportBusiness>> GetAllEntezamiOdatDuringTheCourceAsync(Acc_ModelContext context, Guid? tafsilGuid) => GetGroupAsync(context, tafsilGuid, ENUMCheck.Odat, false, true);
        private Task<List<ReceptionCheckReportBusiness>> GetAllEntezamiOdatBeginningTheCourceAsync(Acc_ModelContext context, Guid? tafsilGuid) => GetGroupAsync(context, tafsilGuid, ENUMCheck.Odat, true, true);

        private async Task<List<ReceptionCheckReportBusiness>> GetGroupAsync(Acc_ModelContext context, Guid? tafsilGuid, ENUMCheck status, bool aval2re, bool entezami)
        {
            // All three conditions go to the database as one WHERE clause. Comparing Any to the
            // flag selects cheques with at least one Entezami row when entezami is true, and
            // cheques with none when it is false. A cheque with several Entezami rows is still
            // returned once.
            var q = context.ReceptionCheck.Where(c => c.Status == status && c.Aval2re == aval2re
                && context.ReceptionChequeEntezami.Any(e => e.ChequeGuid == c.Guid) == entezami);
            // Without a tafsilGuid every payer is kept. With one, opening cheques are matched on
            // A2re_PardazandeTafsilGuid and the others on their reception item's TafsilGuid. The
            // condition runs per row inside the query. The cast lets the Guid be compared with the
            // nullable argument.
            if (tafsilGuid != null)
                q = q.Where(c => c.Aval2re ? c.A2re_PardazandeTafsilGuid == tafsilGuid : (Guid?)c.ReceptionItem.TafsilGuid == tafsilGuid);
            // Only the needed navigation fields are fetched here, not whole related entities. The
            // nullable casts let a cheque whose reception item is absent still load, with null
            // date and tafsil, instead of failing when the value is read.
            var rows = await q.Select(c => new
            {
                Cheque = c,
                ReceptionDate = (DateTime?)c.ReceptionItem.Date,
                ReceptionTafsilGuid = (Guid?)c.ReceptionItem.TafsilGuid,
                ReceptionFullName = c.ReceptionItem.FullName,
                A2reTafsilName = c.A2re_TafsilItem.Name
            }).ToListAsync().ConfigureAwait(false);
            // Mapping runs in memory after the query, so SayadiNationalCode.ToString() is not
            // translated to SQL. The row's ContextGuid is the repository's own. An opening cheque
            // takes its date, tafsil and name from the A2re fields. Any other cheque takes them
            // from its reception item. For example, an Aval2re cheque gets A2re_ReceptionDate as
            // ReceptionDate even though its ReceptionItem date was read as well.
            return rows.Select(r => new ReceptionCheckReportBusiness
            {
                ContextGuid = ContextGuid,
                Guid = r.Cheque.Guid,
                MasterGuid = r.Cheque.MasterGuid,
                Aval2re = r.Cheque.Aval2re,
                IsEnteghali = r.Cheque.IsEnteghali,
                A2re_PardazandeTafsilGuid = r.Cheque.A2re_PardazandeTafsilGuid,
                A2re_ReceptionDate = r.Cheque.A2re_ReceptionDate,
                ReceptionDate = r.Cheque.Aval2re ? r.Cheque.A2re_ReceptionDate : r.ReceptionDate,
                TafsilGuid = r.Cheque.Aval2re ? r.Cheque.A2re_PardazandeTafsilGuid : r.ReceptionTafsilGuid,
                TafsilName = r.Cheque.Aval2re ? r.A2reTafsilName : r.ReceptionFullName,
                BankName = r.Cheque.BankName,
                Date = r.Cheque.Date,
                Description = r.Cheque.Description,
                HesabNum = r.Cheque.HesabNum,
                Number = r.Cheque.Number,
                Personal = r.Cheque.Personal,
                PoshtNomreh = r.Cheque.PoshtNomreh,
                Price = r.Cheque.Price,
                Status = r.Cheque.Status,
                DebitMoeinGuid = r.Cheque.DebitMoeinGuid,
                DebitTafsilGuid = r.Cheque.DebitTafsilGuid,
                CreditA2reMoeinGuid = r.Cheque.CreditA2reMoeinGuid,
                CreditA2reTafsilGuid = r.Cheque.CreditA2reTafsilGuid,
                VisitorGuid = r.Cheque.VisitorGuid,
                UserGuid = r.Cheque.UserGuid,
                SanadNo = r.Cheque.SanadNo,
                SayadiNationalCode = r.Cheque.SayadiNationalCode.ToString(),
                SayadiIdentity = r.Cheque.SayadiIdentity,
                SayadiName = r.Cheque.SayadiName,
                SayadiRegistered = r.Cheque.SayadiRegistered
            }).ToList();
        }
    }
}
