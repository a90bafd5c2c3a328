/*
 * Copies chosen documents of the current fiscal year into another year's database.
 * StartTransferAsync drives the run: it settles the destination year, opens that year's cache if
 * needed, and checks the listed accounts there. It then transfers the documents one at a time,
 * reporting to an optional DataTransmitterHandleUi. TransferOneAsync reads a document under
 * ContextGuid, maps it to TargetContextGuid and saves it there. Every message is gathered into one
 * ReturnedSaveFuncInfo, and failures do not stop the loop.
 */
using AccountingDal.Configs.DataTransmitter;
using AccountingUi.TransferMali.Classes;
using AccountingUi.WizardForms;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Business.Accounting.TozieList;
using EntityCache.Mapping.BusinessMappers;
using EntityCache.Mapping.BusinessMappers.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting.Tolid;
using EntityCache.Mapping.BusinessMappers.Accounting.TozieList;
using EntityCache.Mapping.BusinessMappers.OrderDepot;
using EntityCache.Mapping.BusinessMappers.Sanad;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using SqlCompany = AccountingDal.SqlServerMaliYearClass.SqlCompany;

namespace AccountingUi
{
    /// <summary>
    /// Shows the run of a transfer to the user: a waiter over the owner window while the documents
    /// are copied, with the count done so far.
    /// </summary>
    public class DataTransmitterHandleUi : IDisposable
    {
        /// <summary>
        /// Null until Start is called with an owner, so Dispose must cope with a waiter that was
        /// never made.
        /// </summary>
        private Waiter _waiter;

        /// <summary>
        /// With no owner window nothing is shown. The label starts at 0 of count and is not updated
        /// afterwards.
        /// </summary>
        public virtual void Start(Control owner, int count)
        {
            if (owner == null) return;
            _waiter = new Waiter(Utilities.GetTranslate("درحال انتقال اسناد ...") + $" (0/{count})", owner);
            _waiter.Show();
        }

        /// <summary>
        /// Progress after each document goes only to the log. The waiter text stays as Start set
        /// it.
        /// </summary>
        public virtual void Step(int done, int count) =>
            Log.Information("DataTransmitter: {Done}/{Count}", done, count);

        /// <summary>
        /// Setting the field to null makes a second Dispose call do nothing.
        /// </summary>
        public void Dispose()
        {
            _waiter?.Dispose();
            _waiter = null;
        }
    }

    /// <summary>
    /// Copies documents (invoices, receipts, payments, warehouse transfers, stock counts, production, distribution lists, sanads)
    /// of the current fiscal year into another year's database: the year is the one the config
    /// names or the one the user chooses, its cache is started by clsTransferConfig, the listed
    /// accounts are checked there first, and each document is mapped into the new year and saved.
    /// </summary>
    public class DataTransmitter
    {
        /// <summary>
        /// Private, so instances come only from GetDataTransmitterAsync, which also replaces a null
        /// config.
        /// </summary>
        private DataTransmitter(string contextGuid, DataTransmitterConfing config)
        {
            ContextGuid = contextGuid;
            Config = config;
        }

        public string ContextGuid { get; }
        public DataTransmitterConfing Config { get; }

        /// <summary>The context of the destination year, set once its cache is started.</summary>
        public string TargetContextGuid { get; private set; }

        /// <summary>
        /// The task is already completed when returned, so awaiting it never waits.
        /// </summary>
        public static Task<DataTransmitter> GetDataTransmitterAsync(string contextGuid, DataTransmitterConfing config) =>
            Task.FromResult(new DataTransmitter(contextGuid, config ?? new DataTransmitterConfing()));

        /// <summary>
        /// Documents are handled in list order. Example: 3 valid entries produce 3 TransferOneAsync
        /// calls and Step calls 1/3, 2/3, 3/3. Each call's messages are added to res, and a failed
        /// document does not stop the next.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> StartTransferAsync(DataTransmitterHandleUi handleUi = null, CancellationToken token = default)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // Entries that are null or carry Guid.Empty are dropped. If none remain, the
                // method returns an empty result with no error and never asks for a year.
                var list = Config.ListData?.Where(q => q != null && q.Item2 != Guid.Empty).ToList();
                if (list == null || list.Count == 0) return res;

                // A year set in the config is used as is. The picker appears only when none is set
                // and SelectMaliYear is true.
                var year = Config.SelectedMaliYear;
                if (year == null && Config.SelectMaliYear)
                {
                    // Lists the active desktop years of every company, newest first, for the
                    // picker.
                    var mals = SqlCompany.GetAll()?.Where(q => q.MaliYears != null).SelectMany(q => q.MaliYears)
                        .Where(p => p != null && p.ST && p.TypeApp == ENSource.Desktop).OrderByDescending(q => q.CreateTime).ToList();
                    using var frm = new frmValidMaliYearNew(ContextGuid, mals);
                    // Closing the picker without OK leaves year null, which ends the run with an
                    // error just below.
                    if (frm.ShowDialog(Config.Owner) == DialogResult.OK) year = frm.SelectdItem;
                }
                if (year == null)
                {
                    res.AddError(Utilities.GetTranslate("سال مالی انتخاب نشده است"));
                    return res;
                }

                // Answering No returns without any error, so the caller cannot tell it apart from
                // a finished empty run.
                if (Config.AskQuestion && MessageBox.Show(Config.Owner,
                        Utilities.GetTranslate("اسناد انتخاب شده به سال مالی") + $" {year.MaliYearName} " + Utilities.GetTranslate("منتقل شوند؟"),
                        Utilities.GetTranslate("پیغام سیستم"), MessageBoxButtons.YesNo) != DialogResult.Yes)
                    return res;

                // The year's own cache when it is already open (the document transfer window opens
                // it under the year's guid), else a new one started as the base-data transfer does.
                TargetContextGuid = year.Guid.ToString();
                // When a new cache has to be started, the destination context becomes the one
                // clsTransferConfig reports rather than the year guid.
                if (ClsCache.GetCache(TargetContextGuid) == null)
                {
                    var transfer = new clsTransferConfig(ContextGuid, Config.Owner) { NewYearConnectionString = year.ConnectionString };
                    res.AddReturnedValue(await transfer.InitNewCacheAsync(token));
                    if (res.HasError) return res;
                    TargetContextGuid = transfer.ContextGuidTransferMaliYear;
                }
                // This second check covers an init that reported no error yet left no cache under
                // the chosen context.
                if (ClsCache.GetCache(TargetContextGuid) == null)
                {
                    res.AddError(Utilities.GetTranslate("اتصال به پایگاه داده سال مالی انتخاب شده ممکن نیست"));
                    return res;
                }

                // Runs before any document is saved. A single missing account stops the whole
                // transfer.
                res.AddReturnedValue(await CheckValidationAsync(token));
                if (res.HasError) return res;

                // Called only after every check has passed, so a failed check never shows the
                // waiter.
                handleUi?.Start(Config.Owner, list.Count);
                var done = 0;
                foreach (var item in list)
                {
                    // Cancellation is checked only between documents. A document already being
                    // saved finishes, and the rest are skipped without a message.
                    if (token.IsCancellationRequested) break;
                    res.AddReturnedValue(await TransferOneAsync(item.Item1, item.Item2, item.Item3, token));
                    handleUi?.Step(++done, list.Count);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                // Also runs on the early returns above, before Start was called. Dispose handles a
                // null waiter, so this is harmless.
                handleUi?.Dispose();
            }
            return res;
        }

        /// <summary>Every listed account must stand in the destination year.</summary>
        private async Task<ReturnedSaveFuncInfo> CheckValidationAsync(CancellationToken token)
        {
            // Every missing account adds its own error, so the caller sees all of them at once.
            // Parts other than Tafsil, Moein and Kol are not looked up and always pass.
            var res = new ReturnedSaveFuncInfo();
            foreach (var item in Config.ListValidation ?? Enumerable.Empty<Tuple<EntityPart, Guid>>())
            {
                object found = item.Item1 switch
                {
                    EntityPart.Tafsil => await TafsilBusiness.GetAsync(TargetContextGuid, item.Item2, token),
                    EntityPart.Moein => await MoeinBusiness.GetAsync(TargetContextGuid, item.Item2, token: token),
                    EntityPart.Kol => await KolBusiness.GetAsync(TargetContextGuid, item.Item2, token),
                    _ => true
                };
                // Example: (Moein, g) with no Moein g in the destination adds one error naming
                // Moein and g.
                if (found == null)
                    res.AddError(Utilities.GetTranslate("حساب مورد استفاده در سال مالی مقصد وجود ندارد") + $" ({item.Item1}: {item.Item2})");
            }
            return res;
        }

        /// <summary>
        /// Each case loads the source from ContextGuid and maps it into TargetContextGuid with no
        /// existing destination object. It returns the save result directly. A source that is not
        /// found breaks out to the not-found error. Exceptions are caught here, so one bad document
        /// does not end StartTransferAsync's loop.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> TransferOneAsync(Document type, Guid guid, object extra, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                switch (type)
                {
                    case Document.Reception:
                        {
                            var src = await ReceptionBusiness.GetAsync(ContextGuid, guid);
                            if (src == null) break;
                            var dst = await ReceptionMapper.Instance.MapAsync(TargetContextGuid, src, (ReceptionBusiness)null, token: token);
                            return await dst.SaveAsync(EnSystem.Cache, false);
                        }
                    case Document.Pardakht:
                        {
                            var src = await PardakhtBusiness.GetAsync(ContextGuid, guid, token: token);
                            if (src == null) break;
                            var dst = await PardakhtMapper.Instance.MapAsync(TargetContextGuid, src, (PardakhtBusiness)null, token: token);
                            return await dst.SaveAsync(EnSystem.Cache, token);
                        }
                    case Document.Sanad:
                        {
                            var src = await SanadBusiness.GetAsync(ContextGuid, guid, token);
                            if (src == null) break;
                            var dst = await SanadMapper.Instance.MapAsync(TargetContextGuid, src, (SanadBusiness)null, token: token);
                            // A sanad number passed as the entry's third item replaces the mapped
                            // number. Any other value keeps what the mapper set.
                            if (extra is int sanadNo) dst.SanadNo = sanadNo;
                            return await dst.SaveAsync(EnSystem.Cache, token, false);
                        }
                    case Document.Enteghal:
                        {
                            var src = await DepEnteghalBusiness.GetAsync(ContextGuid, guid, token);
                            if (src == null) break;
                            var dst = await DepEnteghalMapper.Instance.MapAsync(TargetContextGuid, src, (DepEnteghalBusiness)null, token: token);
                            return await dst.SaveAsync(EnSystem.Cache, token: token);
                        }
                    case Document.AnbarGardani:
                    case Document.Barname_Anbargardani:
                        {
                            // Both stock-count kinds are read through the source cache's
                            // repository rather than a business class.
                            var src = await ClsCache.GetCache(ContextGuid).CacheRepository.IPrdAnbarGardani.GetAsync(guid, token, "");
                            if (src == null) break;
                            var dst = await PrdAnbarGardaniMapper.Instance.MapAsync(TargetContextGuid, src, (PrdAnbarGardaniBusiness)null, token: token);
                            // An empty description in the config keeps the mapped one.
                            if (!string.IsNullOrEmpty(Config.AnbarGardaniDescription)) dst.Description = Config.AnbarGardaniDescription;
                            return await dst.SaveAsync(EnSystem.Cache);
                        }
                    case Document.Tolid:
                        {
                            var src = await TolidBusiness.GetAsync(ContextGuid, guid, token);
                            if (src == null) break;
                            var dst = await TolidMapper.Instance.MapAsync(TargetContextGuid, src, (TolidBusiness)null, token: token);
                            return await dst.SaveAsync(EnSystem.Cache, token);
                        }
                    case Document.ListTozie:
                        {
                            var src = await TozieListBusiness.GetAsync(ContextGuid, guid, token);
                            if (src == null) break;
                            var dst = await TozieListMapper.Instance.MapAsync(TargetContextGuid, src, (TozieListBusiness)null, token: token);
                            return await dst.SaveAsync(token: token);
                        }
                    // Cheque documents are refused with an error naming the type, and nothing is
                    // read.
                    case Document.ChequeM:
                    case Document.ChequeSh:
                        res.AddError(Utilities.GetTranslate("انتقال این نوع سند در این نسخه انجام نمی شود") + $" ({type})");
                        return res;
                    default:
                        {
                            // Every type not listed above is taken as an order, with the type
                            // passed so the right kind is loaded.
                            var src = await OrderBusiness.GetAsync(ContextGuid, guid, type);
                            if (src == null) break;
                            var dst = await OrderMapper.Instance.MapAsync(TargetContextGuid, src, (OrderBusiness)null, token: token);
                            return await dst.SaveAsync(EnSystem.Cache, token: token);
                        }
                }
                // Reached only by the breaks above, that is, when the source document was not
                // found.
                res.AddError(Utilities.GetTranslate("سند یافت نشد") + $" ({type}: {guid})");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
    }
}
