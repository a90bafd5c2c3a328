/*
 * Runs a set of consistency checks for ContextGuid, covering checks 47 to 50, documents, Kol and
 * Moein, and for each one shows either a "no data" message or a maximized review form. The seven
 * public parameterless handlers share ContextGuid, Access and Owner from the rest of the partial
 * class and all use the same order. A waiter is created, the fetch is awaited, and the result is
 * tested. Then ShowMessage or ShowErrorForm is called, all inside the waiter's using block. Owner
 * is cast to both Form and CacheBaseForm, so it must be a CacheBaseForm or these casts throw.
 */
using AccountingDal.Fendador;
using AccountingUi.Moghayerat.Moghayerat48;
using DocumentWithoutSanadViewModel = AccountingUi.Moghayerat.DocumentError.DocumentWithoutSanadViewModel;
using frmDocumentError = AccountingUi.Moghayerat.DocumentError.frmDocumentError;
using KolErrorView = AccountingUi.EntitiesForDisplay.KolErrorView;
using MoeinErrorView = AccountingUi.EntitiesForDisplay.MoeinErrorView;
using AccountingUi.Hesab.ErrorForms;
using AccountingUi.Moghayerat.DocumentError;
using AccountingUi.Moghayerat.HesabError;
using AccountingUi.Moghayerat.Moghayerat47;
using AccountingUi.Moghayerat.Moghayerat49;
using EntityCache.Business;
using FormCustom.Cache;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Records.Kardex;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Moghayerat.Manager
{
    public partial class ConflictHolder
    {
        
        /// <summary>
        /// Every handler here follows the same steps: fetch findings for ContextGuid while a waiter
        /// is shown, log a failure and stop, else either say there is nothing to review or open the
        /// matching review form maximized through ShowErrorForm.
        /// </summary>
        public async Task btn47_OnClick()
        {
            // The waiter covers the fetch and the handling of its result, and it is disposed only
            // when this using block ends.
            using (var waiter = new Waiter(PacketParser.Utilities.GetTranslate("درحال پردازش ..."), (Form)Owner))
            {
                // Starting at null only matters if the fetch throws, and that path returns before
                // the variable is read.
                IEnumerable<KardexConflictRecord> allConflicts = null;

                try
                { 
                    // The result is typed as IEnumerable, so the Any test and the later ToList
                    // each enumerate it; a deferred sequence would be evaluated twice.
                    allConflicts = await EntityCache.Business.Accounting.KardexBusiness.GetAllConflictsAsync(ContextGuid);
                }
                catch (Exception ex)
                {
                    // A failure is logged, and the check ends with neither the message nor the
                    // form.
                    Serilog.Log.Error(ex, "");
                    // This return is inside the using block, so the waiter is still disposed on
                    // the failure path.
                    return;
                }

                // This test is true both when the fetch returned null and when it returned no
                // rows, so both cases show the same message.
                if (allConflicts?.Any() != true)
                {
                    ((CacheBaseForm)Owner).ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"));
                }
                else
                {

                    // ToList enumerates the sequence once here, and the form receives the
                    // resulting list.
                    var frm46 = new frmMoghayerat47(ContextGuid, allConflicts.ToList(), Access);

                    // Every handler passes the form, the value 1 and Maximized to ShowErrorForm as
                    // a single tuple of this shape.
                    ShowErrorForm(new Tuple<Form,
                        short,
                        PacketParser.Entities.ReturnedState>(frm46, 1, PacketParser.Entities.ReturnedState.Maximized));
                }
            }

           
        }

        /// <summary>
        /// Follows the same flow as btn47_OnClick. GetAllAsync already yields a List, so the form
        /// gets it without a ToList copy.
        /// </summary>
        public async Task btn48_OnClick()
        {
            using (var waiter = new Waiter(PacketParser.Utilities.GetTranslate("درحال پردازش ..."), (Form)Owner))
            {
                // The null-conditional check below covers a null returned by GetAllAsync.
                var allConflicts = new List<clsMoghayerat48>();

                try
                {
                    allConflicts = await clsMoghayerat48.GetAllAsync(ContextGuid);
                }
                catch (Exception ex)
                {
                    // The empty message template means the log entry carries only the exception
                    // itself.
                    Serilog.Log.Error(ex, "");
                    return;
                }

                if (allConflicts?.Any() != true)
                {
                    ((CacheBaseForm)Owner).ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"));
                }
                else
                {

                    // The list fetched above is handed to the form as the same instance.
                    var frm46 = new frmMoghayerat48(ContextGuid, allConflicts, Access);

                    ShowErrorForm(new Tuple<Form,
                        short,
                        PacketParser.Entities.ReturnedState>(frm46, 1, PacketParser.Entities.ReturnedState.Maximized));
                }
            }

         
        }

        /// <summary>
        /// Same flow as btn48_OnClick, with clsMoghayerat49 rows and frmMoghayerat49.
        /// </summary>
        public async Task btn49_OnClick()
        {
            using (var waiter = new Waiter(PacketParser.Utilities.GetTranslate("درحال پردازش ..."), (Form)Owner))
            {
                var allConflicts = new List<clsMoghayerat49>();
                try
                {
                    allConflicts = await clsMoghayerat49.GetAllAsync(ContextGuid);
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    return;
                }


                if (allConflicts?.Any() != true)
                {
                    ((CacheBaseForm)Owner).ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"));
                }
                else
                {

                    var frm46 = new frmMoghayerat49(ContextGuid, allConflicts, Access);

                    ShowErrorForm(new Tuple<Form,
                        short,
                        PacketParser.Entities.ReturnedState>(frm46, 1, PacketParser.Entities.ReturnedState.Maximized));
                }
            }

           
        }

        /// <summary>
        /// Same flow, with rows from OrderBusiness.GetAllMoghayerat50Async typed as
        /// OrderReportBusiness.
        /// </summary>
        public async Task btn50_OnClick()
        {
            using (var waiter = new Waiter(PacketParser.Utilities.GetTranslate("درحال پردازش ..."), (Form)Owner))
            {
                // The initial empty list is replaced by the awaited result on success and is never
                // read on failure.
                var allConflicts = new List<OrderReportBusiness>();
                try
                {
                    allConflicts = await OrderBusiness.GetAllMoghayerat50Async(ContextGuid);
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    return;
                }

                if (allConflicts?.Any() != true)
                {
                    ((CacheBaseForm)Owner).ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"));
                }
                else
                {

                    var frm46 = new frmMoghayerat50(ContextGuid, allConflicts, Access);

                    ShowErrorForm(new Tuple<Form,
                        short,
                        PacketParser.Entities.ReturnedState>(frm46, 1, PacketParser.Entities.ReturnedState.Maximized));
                }
            }
 
        }

        /// <summary>
        /// frmDocumentError and DocumentWithoutSanadViewModel resolve through the aliases at the
        /// top of the file, which pin them to the DocumentError namespace.
        /// </summary>
        public async Task btnDocumentError_OnClick()
        {
            using (var waiter = new Waiter(PacketParser.Utilities.GetTranslate("درحال پردازش ..."), (Form) Owner))

            {
                var allConflicts = new List<DocumentWithoutSanadViewModel>();

                try
                {
                    allConflicts = await DocumentWithoutSanadViewModel.GetAllAsync(ContextGuid);
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    return;
                }

                if (allConflicts?.Any() != true)
                {
                    ((CacheBaseForm)Owner).ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"));
                }
                else
                {

                    var frm46 = new frmDocumentError(ContextGuid, allConflicts, Access);

                    // The unqualified ReturnedState here is the PacketParser.Entities type that
                    // the earlier handlers spell out in full.
                    ShowErrorForm(new Tuple<Form, short, ReturnedState>(frm46, 1,
                        ReturnedState.Maximized));
                }
            }
            

        }
        /// <summary>
        /// Passes EnSystem.Accounting to the fetch. Unlike checks 47 to 50 and the document check,
        /// its form gets no Access value.
        /// </summary>
        public async Task btnKol_OnClick()
        {
            using (var waiter = new Waiter(PacketParser.Utilities.GetTranslate("درحال پردازش ..."), (Form) Owner))
            {
                var Data = new List<KolErrorView>();

                try
                {
                    // Only the value part of the returned result is kept.
                    Data = (await KolErrorView.KolErrorViewAsync(ContextGuid, EnSystem.Accounting)).value;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    return;
                }

                if (Data?.Any() != true)
                {
                    ((CacheBaseForm)Owner).ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"));
                }
                else
                {

                    // frmKolError is constructed from ContextGuid and the fetched rows only.
                    var frm46 = new frmKolError(ContextGuid, Data);

                    ShowErrorForm(new Tuple<Form, short, ReturnedState>(frm46, 1,
                        ReturnedState.Maximized));
                }
            }

         

        }
        /// <summary>
        /// Named differently from the button handlers, but follows the same flow for Moein views,
        /// with EnSystem.Accounting and without Access.
        /// </summary>
        public async Task ExecuteMoein()
        {
            // Here Owner is cast to CacheBaseForm for the waiter too, while the other handlers
            // cast it to Form.
            using (var waiter = new Waiter(PacketParser.Utilities.GetTranslate("درحال پردازش ..."), (CacheBaseForm) Owner))
            {
                var Data = new List<MoeinErrorView>();
                try
                {
                    // As in btnKol_OnClick, only the value part of the returned result is kept.
                    Data = (await MoeinErrorView.MoeinErrorViewAsync(ContextGuid, EnSystem.Accounting)).value;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    return;
                }


                if (!Data.Any())
                {
                    ((CacheBaseForm)Owner).ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"));
                }
                else
                {

                    // frmMoeinError is built from ContextGuid and the rows, like frmKolError.
                    var frm46 = new frmMoeinError(ContextGuid, Data);

                    ShowErrorForm(new Tuple<Form, short, ReturnedState>(frm46, 1,
                        ReturnedState.Maximized));
                }
            }

    

        }
    }
}
